namespace SynoDor;

/// <summary>
/// Paper sizes of the label catalog; the values are the PaperSizes ids. Saved as an int in documents.
/// </summary>
internal enum PaperSize
{
    Letter = 1,
    A4 = 9,
    A5 = 11,
    Custom4X6 = 302,
}
