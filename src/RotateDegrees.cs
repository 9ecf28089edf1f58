namespace SynoDor;

/// <summary>
/// The rotation of an object in quarter turns. Saved as an int in documents: never reorder.
/// </summary>
internal enum RotateDegrees
{
    None = 0,
    Rotate90 = 1,
    Rotate180 = 2,
    Rotate270 = 3,
}
