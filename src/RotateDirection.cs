namespace SynoDor;

/// <summary>
/// Direction of a quarter turn; Right is clockwise.
/// </summary>
internal enum RotateDirection
{
    Left,
    Right,
}
