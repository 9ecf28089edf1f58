namespace SynoDor;

/// <summary>
/// Which resizing thumb of an object is being dragged; None when no thumb is recognised.
/// </summary>
internal enum ResizingThumbPosition
{
    None,
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
}
