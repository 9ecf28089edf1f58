/*
 * A Thumb laid over a canvas object that paints the object through a VisualBrush and adds a dashed
 * outline. It turns mouse input into selection changes (Ctrl toggles), a hover adorner for
 * unselected objects, and edit mode when an already selected object is clicked without dragging.
 * Its context menu carries the clipboard and delete commands, and a Control Source submenu for
 * data-capable objects whose items are rebuilt from the grid's column names each time the menu
 * opens. ArrangeOverride lays out the three child rectangles from the object's size, and it fits a
 * transparent rectangle to the bar area of barcodes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Fluent;
using MenuItem = Fluent.MenuItem;
using ContextMenu = Fluent.ContextMenu;
using Separator = System.Windows.Controls.Separator;

namespace SynoDor;

internal class MovingThumb : Thumb
{
    private readonly ACanvasObject _canvasObject;
    /// <summary>
    /// Renders the live canvas object into _backgroundRect, so the thumb shows the object itself;
    /// UnrotateVisualBrush sets its transform and SetBrushOpacity its opacity.
    /// </summary>
    private readonly VisualBrush _visualBrush;
    /// <summary>
    /// Mouse-down position in the object's coordinates, compared on mouse up to tell a click from a
    /// drag.
    /// </summary>
    private Point _mouseLeftButtonDownPoint;
    /// <summary>
    /// True only when the object was already selected at a plain left press; only then can the
    /// mouse up enter edit mode.
    /// </summary>
    private bool _wasObjectSelectedBeforeMouseDown;

    /// <summary>
    /// Resolved on every access through the application's main window, so the cast requires
    /// MainWindow to be a TheMainWindow.
    /// </summary>
    private static CanvasSelection CanvasSelection => ((TheMainWindow)Application.Current.MainWindow).TheCanvas.TheCanvasSelection;

    private readonly Rectangle _backgroundRect = new();
    private readonly Rectangle _backgroundRectOverBarcode = new();
    private readonly Rectangle _outlineRect = new();

    public MovingThumb(ACanvasObject canvasObject)
    {
        Cursor = Cursors.SizeAll;
        SnapsToDevicePixels = false;
        UseLayoutRounding = false;

        _canvasObject = canvasObject;

        _visualBrush = new VisualBrush(_canvasObject);

        _backgroundRect.Fill = _visualBrush;
        _backgroundRectOverBarcode.Fill = Brushes.Transparent;

        _outlineRect.StrokeThickness = 1;
        _outlineRect.Stroke = AppConstants.MovingThumbOutlineBrush;
        _outlineRect.StrokeDashArray = AppConstants.MovingThumbOutlineDashArray;

        // Later children draw over earlier ones, so the outline is on top. The transparent barcode
        // rectangle sits at the bottom, where it still catches hits over the bars after
        // SetHitTestVisibleForBackground(false).
        _visualCollection = new VisualCollection(this)
        {
            _backgroundRectOverBarcode,
            _backgroundRect,
            _outlineRect
        };
        BuildContextMenu();
    }

    private MenuItem _controlSourceMenuItem;

    private readonly VisualCollection _visualCollection;
    
    private void BuildContextMenu()
    {
        // Kept as a field so that OnContextMenuOpening can refill its items each time the menu
        // opens.
        _controlSourceMenuItem = new MenuItem
        {
            Header = "Control Source"
        };

        var contextMenu = new ContextMenu
        {
            Items =
            {
                new MenuItem
                {
                    // CommandTarget is the thumb, so the command is raised from here rather than
                    // from whatever element has focus.
                    Command = ApplicationCommands.Cut,
                    CommandTarget = this
                },
                new MenuItem
                {
                    Command = ApplicationCommands.Copy,
                    CommandTarget = this
                },
                new MenuItem
                {
                    Command = ApplicationCommands.Paste,
                    CommandTarget = this
                }
            }
        };
        contextMenu.Items.Add(new Separator());

        contextMenu.Items.Add(new MenuItem
        {
            Command = ApplicationCommands.Delete,
            CommandTarget = this
        });
        
        // Only data-capable objects get the submenu, matching the early return in
        // OnContextMenuOpening.
        if (_canvasObject is IDataCapable)
        {
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(_controlSourceMenuItem);
        }

        ContextMenu = contextMenu;
    }

    /// <summary>
    /// Rebuilds the submenu so it shows the current columns and checks the current source. For
    /// example, with source "[Age]" and columns Name and Age, the items are None, a separator,
    /// Name, and Age checked.
    /// </summary>
    protected override void OnContextMenuOpening(ContextMenuEventArgs e)
    {
        if (!(_canvasObject is IDataCapable))
            return;

        var controlSource = (_canvasObject as IDataCapable)!.ControlSource;

        if (string.IsNullOrEmpty(controlSource))
            controlSource = "None";

        // Its empty parameter is read back as None on the next opening, by the check above.
        var none = new MenuItem
        {
            Header = "None",
            IsCheckable = true,
            Command = TheMainWindow.SetControlSource,
            CommandParameter = "",
            CommandTarget = this
        };
        
        _controlSourceMenuItem.Items.Clear();
        _controlSourceMenuItem.Items.Add(none);
        
        if (DataGridData.GetColumnNames().Any())
        {
            _controlSourceMenuItem.Items.Add(new Separator());
            foreach (var columnName in DataGridData.GetColumnNames())
            {
                var columnMenuItem = new MenuItem
                {
                    Header = columnName,
                    IsCheckable = true,
                    Command = TheMainWindow.SetControlSource,
                    CommandParameter = $"[{columnName}]",
                    CommandTarget = this
                };

                if (controlSource == $"[{columnName}]")
                    columnMenuItem.IsChecked = true;

                _controlSourceMenuItem.Items.Add(columnMenuItem);
            }
        }

        // Checked after the loop, so it applies only when no source is set.
        if (controlSource == "None")
            none.IsChecked = true;

    }

    /// <summary>
    /// Each rotation maps to its negative angle about the brush centre (relative 0.5, 0.5);
    /// Rotate90 gives -90. Any other value leaves 0, which clears an earlier turn once the object
    /// is no longer rotated.
    /// </summary>
    public void UnrotateVisualBrush()
    {
        // rotate visual brush back because the canvas object is rotated
        var angle = 0d;

        switch (_canvasObject.RotatedDegrees)
        {
            case RotateDegrees.Rotate90:
                angle = -90;
                break;
            case RotateDegrees.Rotate180:
                angle = -180;
                break;
            case RotateDegrees.Rotate270:
                angle = -270;
                break;
        }

        _visualBrush.RelativeTransform = new RotateTransform(angle, 0.5, 0.5);
    }

    public void SetHitTestVisibleForBackground(bool visible)
    {
        _backgroundRect.IsHitTestVisible = visible;
    }

    /// <summary>
    /// The thickness is the given factor times one unit, so 0.5 gives 0.5. ArrangeOverride reads it
    /// back to grow the outline by that amount on every side.
    /// </summary>
    public void SetOutlineThickness(double zoomScaleReverse)
    {
        _outlineRect.StrokeThickness = zoomScaleReverse * 1;
    }

    /// <summary>
    /// The transparent barcode rectangle is not touched, so it keeps catching hits at any opacity.
    /// </summary>
    public void SetBrushOpacity(double opacity)
    {
        _visualBrush.Opacity = opacity;
        _outlineRect.Opacity = opacity;
    }

    private bool _hoverVisible;

    /// <summary>
    /// Hover feedback is given only for unselected objects. _hoverVisible makes add and remove
    /// happen once per change of state, so adorners do not stack while the mouse moves.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if(_canvasObject.Selected)
            return;
        
        // Uses the object's own hit test rather than the thumb's bounds, so the hover shows only
        // over the parts the object reports as hit.
        var hit = _canvasObject.HitTest(e.GetPosition(_canvasObject));
        if (!_hoverVisible & hit)
        {
            ShowHoverAdorner();
            _hoverVisible = true;
        }
        else if (_hoverVisible && !hit)
        {
            RemoveHoverAdorner();
            _hoverVisible = false;
        }
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
        base.OnMouseLeave(e);
        RemoveHoverAdorner();
        _hoverVisible = false;
    }

    /// <summary>
    /// An unselected object becomes the only selection so the menu commands act on it. An already
    /// selected object keeps the whole selection.
    /// </summary>
    protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
    {
        RemoveHoverAdorner();
        if (!_canvasObject.Selected)
        {
            CanvasSelection.SelectSingleItem(_canvasObject);
            CanvasSelection.DoButtons();
        }
    }

    /// <summary>
    /// The Ctrl path skips the base call, so the Thumb does not start a drag for a toggle click.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        RemoveHoverAdorner();
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
            // A Ctrl-click is no edit click, so the mouse up that follows must not start editing.
            _wasObjectSelectedBeforeMouseDown = false;
            if (_canvasObject.Selected)
                CanvasSelection.RemoveFromSelection(_canvasObject);
            else
                CanvasSelection.AddToSelection(_canvasObject);
            CanvasSelection.DoButtons();
        }
        else
        {
            // Recorded before the base call, which starts the Thumb drag.
            _wasObjectSelectedBeforeMouseDown = _canvasObject.Selected;
            _mouseLeftButtonDownPoint = e.GetPosition(_canvasObject);
            base.OnMouseLeftButtonDown(e);
        }

    }

    /// <summary>
    /// Edit mode needs the object to have been selected before the press and to support click
    /// editing. The pointer must also move less than the system drag distance on both axes. With a
    /// minimum of 4, a press at (10,10) and release at (11,12) edits, while a release at (20,10)
    /// counts as a drag.
    /// </summary>
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
    {
        var mouseUpPoint = Mouse.GetPosition(_canvasObject);

        if (_wasObjectSelectedBeforeMouseDown && _canvasObject.CanBeEditedOnClick &&
            Math.Abs(_mouseLeftButtonDownPoint.X - mouseUpPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
            Math.Abs(_mouseLeftButtonDownPoint.Y - mouseUpPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
        {
            _canvasObject.SetToEditMode();
        }

        // Runs in every case so the Thumb can finish its drag.
        base.OnMouseLeftButtonUp(e);
    }

    /// <summary>
    /// Placed in the thumb's own adorner layer, sized to the object and coloured with its
    /// AdornerBrush; without a layer nothing is shown.
    /// </summary>
    private void ShowHoverAdorner()
    {
        var adornerLayer = AdornerLayer.GetAdornerLayer(this);
        if (adornerLayer == null) return;

        adornerLayer.Add(new HoverAdorner(this, new Size(_canvasObject.Width, _canvasObject.Height))
        {
            OutlineColor = _canvasObject.AdornerBrush
        });
    }

    /// <summary>
    /// Removes every HoverAdorner on this thumb, so any duplicates are cleared as well.
    /// </summary>
    private void RemoveHoverAdorner()
    {
        var adornerLayer = AdornerLayer.GetAdornerLayer(this);
        if (adornerLayer == null) return;

        var adorners = adornerLayer.GetAdorners(this);
        if (adorners == null) return;

        foreach (var hoverAdorner in adorners.OfType<HoverAdorner>())
            adornerLayer.Remove(hoverAdorner);
    }

    /// <summary>
    /// Only barcodes arrange the transparent rectangle; for other objects it keeps its earlier
    /// arrangement.
    /// </summary>
    public void ArrangeMovingThumbOverBarcode()
    {
        if (_canvasObject is ABarcodeObject canvasBarcodeObject)
        {
            // Nonzero only when visible text sits above the bars (AboveBarcode, TopCenter or
            // TopRight), so the rectangle starts below the text.
            var textHeight = 0d;

            // calc text height offset
            if (canvasBarcodeObject.BarcodeTextVisible &&
                (!(canvasBarcodeObject.BarcodeTextPosition != BarcodeTextPosition.AboveBarcode &&
                   canvasBarcodeObject.BarcodeTextPosition != BarcodeTextPosition.TopCenter) ||
                 canvasBarcodeObject.BarcodeTextPosition == BarcodeTextPosition.TopRight))
            {
                textHeight = canvasBarcodeObject.TheText.SizeOfContent.Height;
            }

            Rect rect;

            if (canvasBarcodeObject is TwoDBarcodeObject)
            {
                // for 2D Barcodes the rectangle is calculated from the width and the size of the matrix
                var width = _canvasObject.Width;
                // For example, 21 modules times an X dimension of 2 gives a 42-unit square height
                // at the full object width.
                var symbolSide = canvasBarcodeObject.TheVisual.ModulesPerSideVert *
                                 canvasBarcodeObject.TheVisual.XDimension;
                rect = new Rect(0, textHeight, width, symbolSide);
            }
            else
            {
                // The guard bar height is taken off the bar height and clamped at zero; a height
                // of 50 with guard bars of 5 gives 45.
                rect = new Rect(0, textHeight, _canvasObject.Width,
                    Math.Max(canvasBarcodeObject.BarcodeHeight - canvasBarcodeObject.TheVisual.GuardBarHeight, 0));
            }

            _backgroundRectOverBarcode.Arrange(rect);
        }
    }

    /// <summary>
    /// Each child is arranged directly, and finalSize is returned unchanged. The outline extends
    /// one stroke width past the object on each side, so a 100x40 object with a stroke of 0.5 gets
    /// an outline at (-0.5,-0.5) sized 101x41.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
        ArrangeMovingThumbOverBarcode();

        var rect = CalculateBounds();
        _backgroundRect.Arrange(rect);
        var strokeThickness = _outlineRect.StrokeThickness;
        _outlineRect.Width = _canvasObject.Width + 2 * strokeThickness;
        _outlineRect.Height = _canvasObject.Height + 2 * strokeThickness;

        _outlineRect.Arrange(new Rect(-strokeThickness, -strokeThickness, _canvasObject.Width + 2 * strokeThickness,
            _canvasObject.Height + 2 * strokeThickness));

        return finalSize;
    }

    private Rect CalculateBounds()
    {
        if (_canvasObject is LineObject)
        {
            var totalThickness = _canvasObject.OutlineThickness;
            var angle = Math.Atan2(_canvasObject.Height, _canvasObject.Width);
            var yAbsolute = Math.Sin(Math.PI / 2 - angle) * totalThickness / 2;
            var xAbsolute = Math.Sin(angle) * totalThickness / 2;

            return new Rect(-xAbsolute, -yAbsolute, _canvasObject.Width + xAbsolute * 2,
                _canvasObject.Height + yAbsolute * 2);
        }

        return new Rect(0, 0, _canvasObject.Width, _canvasObject.Height);

    }

    protected override Visual GetVisualChild(int index)
    {
        return _visualCollection[index];
    }

    protected override int VisualChildrenCount => _visualCollection.Count;
}
