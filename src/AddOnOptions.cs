namespace SynoDor;

/// <summary>
/// The 2- or 5-digit add-on of a UPC or EAN barcode. Saved as an int in documents: never reorder.
/// </summary>
internal enum AddOnOptions
{
    None = 0,
    Add2 = 1,
    Add5 = 2,
}
