namespace SynoDor;

/// <summary>
/// How the selected objects are aligned with each other.
/// </summary>
internal enum AlignObjectsPosition
{
    Left,
    Center,
    Right,
    Top,
    Middle,
    Bottom,
}
