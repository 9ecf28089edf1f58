namespace SynoDor;

/// <summary>
/// Where the human-readable text sits around a barcode. Saved as an int in documents: never reorder.
/// </summary>
internal enum BarcodeTextPosition
{
    TopLeft = 0,
    TopCenter = 1,
    TopRight = 2,
    BottomLeft = 3,
    BottomCenter = 4,
    BottomRight = 5,
    AboveBarcode = 6,
}
