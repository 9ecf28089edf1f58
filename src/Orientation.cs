namespace SynoDor;

/// <summary>
/// Page orientation of a label layout. Saved as an int in documents: never reorder.
/// </summary>
internal enum Orientation
{
    Portrait = 0,
    Landscape = 1,
}
