/*
 * Abstract base for adorners placed on a canvas object: it keeps the object, the object's parent
 * canvas and a child visual collection that derived adorners fill, and it reports that collection
 * to WPF as its visual children.
 */
using System.Windows.Documents;
using System.Windows.Media;

namespace SynoDor;

internal abstract class AResizingAdorner : Adorner
{
    // ReSharper disable once InconsistentNaming
    protected readonly ACanvasObject TheCanvasObject;
    // ReSharper disable once InconsistentNaming
    protected readonly MyCanvas TheCanvas;
    protected const double RoundThumbWidth = 10;

    protected readonly VisualCollection TheVisualChildren;

    public abstract void UnhookEvents();

    protected AResizingAdorner(ACanvasObject canvasObject) : base(canvasObject)
    {
        // Null when the object's visual parent is not a MyCanvas, since the cast uses as.
        TheCanvas = VisualTreeHelper.GetParent(canvasObject) as MyCanvas;
        TheCanvasObject = canvasObject;
        TheVisualChildren = new VisualCollection(this);
        SnapsToDevicePixels = false;
        UseLayoutRounding = false;
    }

    protected override int VisualChildrenCount => TheVisualChildren.Count;

    protected override Visual GetVisualChild(int index)
    {
        return TheVisualChildren[index];
    }
}
