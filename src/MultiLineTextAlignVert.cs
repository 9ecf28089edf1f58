namespace SynoDor;

/// <summary>
/// Vertical alignment of text. Saved as an int in documents: never reorder.
/// </summary>
internal enum MultiLineTextAlignVert
{
    Top = 0,
    Middle = 1,
    Bottom = 2,
}
