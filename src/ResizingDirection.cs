namespace SynoDor;

/// <summary>
/// The edges that move during a resize; combined as flags.
/// </summary>
[Flags]
internal enum ResizingDirection
{
    None = 0,
    Left = 1,
    Top = 2,
    Right = 4,
    Bottom = 8,
}
