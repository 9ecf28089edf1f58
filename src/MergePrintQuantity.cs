namespace SynoDor;

/// <summary>
/// Where the number of copies of each merged record comes from. Saved as an int in documents: never reorder.
/// </summary>
internal enum MergePrintQuantity
{
    Specify = 0,
    GetFromColumn = 1,
}
