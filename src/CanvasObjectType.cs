namespace SynoDor;

/// <summary>
/// The kinds of object a label can hold. Saved as an int in documents: never reorder.
/// </summary>
internal enum CanvasObjectType
{
    Text = 0,
    Rectangle = 1,
    RoundedRectangle = 2,
    Ellipse = 3,
    Line = 4,
    Barcode = 5,
    Picture = 6,
}
