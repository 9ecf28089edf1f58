namespace SynoDor;

/// <summary>
/// The point of an object's visible box that stays fixed when the object is resized. Saved as an int in documents: never reorder.
/// </summary>
internal enum ReferencePointPosition
{
    TopLeft = 0,
    TopCenter = 1,
    TopRight = 2,
    MiddleLeft = 3,
    MiddleCenter = 4,
    MiddleRight = 5,
    BottomLeft = 6,
    BottomCenter = 7,
    BottomRight = 8,
}
