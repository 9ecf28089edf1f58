namespace SynoDor;

/// <summary>
/// A barcode whose human-readable text can be shown or hidden and placed around it.
/// </summary>
internal interface IShowBarcodeText
{
    bool BarcodeTextVisible { get; set; }
    BarcodeTextPosition BarcodeTextPosition { get; set; }
}
