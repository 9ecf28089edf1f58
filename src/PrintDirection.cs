namespace SynoDor;

/// <summary>
/// The order in which labels fill a page. Saved as an int in documents: never reorder.
/// </summary>
internal enum PrintDirection
{
    RightThenDown = 0,
    DownThenRight = 1,
}
