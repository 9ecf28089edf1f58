namespace SynoDor;

/// <summary>
/// Horizontal alignment of text. Saved as an int in documents: never reorder.
/// </summary>
internal enum MultiLineTextAlignHorz
{
    Left = 0,
    Center = 1,
    Right = 2,
}
