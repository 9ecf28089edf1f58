namespace SynoDor;

/// <summary>
/// The Code 128 code set: chosen automatically or forced. Saved as an int in documents: never reorder.
/// </summary>
internal enum Code128Subset
{
    Auto = 0,
    SubsetA = 1,
    SubsetB = 2,
    SubsetC = 3,
}
