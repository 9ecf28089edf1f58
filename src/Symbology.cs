namespace SynoDor;

/// <summary>
/// The barcode symbologies. Saved as an int in documents: never reorder.
/// </summary>
internal enum Symbology
{
    Codabar = 0,
    Code11 = 1,
    Code39 = 2,
    Code39Extended = 3,
    Code93 = 4,
    Code128 = 5,
    Gs1128 = 6,
    Interleaved2Of5 = 7,
    MsiPlessey = 8,
    Standard2Of5 = 9,
    UpcA = 10,
    UpcE = 11,
    Ean13 = 12,
    Ean8 = 13,
    QrCode = 14,
    DataMatrix = 15,
}
