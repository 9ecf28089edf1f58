using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace SynoDor;

/// <summary>
///     Provides visuals for a label background.
/// </summary>
internal class BackgroundLabel : FrameworkElement
{
    // label the user has currently selected
    private readonly LabelLayout _selectedLabel;

    // claim our visual children
    private readonly List<DrawingVisual> _visuals = new();

    /// <summary>
    ///     Constructor goes away and publicly does its thing.  Can be made as many instances as you want.
    /// </summary>
    /// <param name="label">Label to use for layout.</param>
    public BackgroundLabel(LabelLayout label)
    {
        // The label must be set before drawing, because the drawing reads its size and corner
        // radius.
        _selectedLabel = label;
        DrawBackgroundLabel();

        // let user click through this object to those beneath it on the canvas
        IsHitTestVisible = false;

        // Size comes from the label dimensions in inches converted to device-independent units,
        // matching the drawn rectangle.
        Width = MyMath.InchesToDiu(_selectedLabel.LabelWidth);
        Height = MyMath.InchesToDiu(_selectedLabel.LabelHeight);
    }

    /// <summary>
    ///     Draws the background rectangle taking into account the corner radius if there is one.
    /// </summary>
    private void DrawBackgroundLabel()
    {
        var drawingVisual = new DrawingVisual();
        // ShadowDepth 0 spreads the shadow evenly on all sides instead of offsetting it.
        drawingVisual.Effect = new DropShadowEffect { BlurRadius = 16, ShadowDepth = 0, Opacity = 0.30 };
        using (var visualDC = drawingVisual.RenderOpen())
        {
            // background item border
            var rcBackItem = new Rect(0, 0, MyMath.InchesToDiu(_selectedLabel.LabelWidth),
                MyMath.InchesToDiu(_selectedLabel.LabelHeight));
            // A corner radius of 0 gives square corners.
            visualDC.DrawRoundedRectangle(Brushes.White, null, rcBackItem,
                MyMath.InchesToDiu(_selectedLabel.CornerRadius), MyMath.InchesToDiu(_selectedLabel.CornerRadius));
        }

        // Each call adds another visual, so this is called once, from the constructor. The visual
        // is also made a child of this element, so WPF renders and invalidates it with it.
        _visuals.Add(drawingVisual);
        AddVisualChild(drawingVisual);
    }

    // Provide a required override for the VisualChildrenCount property.
    protected override int VisualChildrenCount => _visuals.Count;

    // Provide a required override for the GetVisualChild method.
    protected override Visual GetVisualChild(int index)
    {
        // Together with VisualChildrenCount, this exposes the drawn visual to WPF for rendering.
        return _visuals[index];
    }
}
