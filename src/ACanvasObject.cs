using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SynoDor.Serialization;

namespace SynoDor;

#region " ACanvasObject Class "

/// <summary>
///     An abstract type class for any object which can be rendered on the canvas.
/// </summary>
[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = false)]
internal abstract class ACanvasObject : FrameworkElement
{
    #region " Public Properties "

    /// <summary>
    /// Written as "CanvasObjectType" by DbSerialize so a stored item records which derived type to
    /// rebuild.
    /// </summary>
    protected abstract CanvasObjectType ThisCanvasObjectType { get; }

    /// <summary>
    ///     Returns the object's top on the canvas.
    /// </summary>
    public double MyTheTop => Canvas.GetTop(this);

    /// <summary>
    ///     Returns the object's left on the canvas.
    /// </summary>
    public double MyTheLeft => Canvas.GetLeft(this);

    /// <summary>
    ///     Creates a deep copy of this object.
    /// </summary>
    public abstract ACanvasObject DeepCopy();

    /// <summary>
    ///     Returns or sets a GUID for this object.  Generated at runtime, not persisted to files.
    ///     This is useful for multi-select.
    /// </summary>
    public string Guid
    {
        // The GUID is created lazily on first read, so objects built by any constructor get one
        // without extra code, and it is never persisted.
        get
        {
            if (string.IsNullOrEmpty(_guid)) _guid = System.Guid.NewGuid().ToString();
            return _guid;
        }
        // Setting null or empty makes the next read generate a fresh GUID rather than return an
        // empty one.
        set => _guid = value;
    }

    /// <summary>
    ///     By default, we will show the resizing nubs on an object when it is added.  But for special case objects
    ///     (such as photos while user is placing corners), we can suppress it.
    /// </summary>
    public virtual bool ShowResizingNubs => true;

    /// <summary>
    ///     Some derived objects allow for editing of their content (mostly text boxes).  In those cases, on the ClickEditMode
    ///     which, will double-click into edit mode.  If we have single-click with Select, then we can return true here to get
    ///     single click edidit mode for certain objects.
    /// </summary>
    public virtual bool CanBeEditedOnClick => false;

    /// <summary>
    ///     Needs to be implemented in derived classes along with CanBeEditedOnClick if selecting a single object should cause
    ///     it to be in edit mode.
    /// </summary>
    public virtual void SetToEditMode()
    {
    }

    /// <summary>
    ///     The expected or ideal size for an object being dragged/placed.
    /// </summary>
    public Size DefaultSize { get; }

    /// <summary>
    ///     Whether the object is selected.
    /// </summary>
    public virtual bool Selected { get; set; }

    /// <summary>
    /// Rebuilt and frozen whenever BackColor changes; frozen brushes cannot be modified, so a new
    /// one is made each time.
    /// </summary>
    protected Brush BackgroundColorBrush { get; private set; }

    /// <summary>
    ///     Back ground color for the object.  Not used for all objects, depending on the object's appearance.
    ///     Updating this property does cause a redraw of the object.
    /// </summary>
    public Color BackColor
    {
        get => _backColor;
        set
        {
            // Skipping equal values avoids an unneeded brush allocation and redraw.
            if (value == _backColor) return;
            _backColor = value;
            BackgroundColorBrush = new SolidColorBrush(value);
            BackgroundColorBrush.Freeze();
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Created on first use by any of the outline setters, so it is non-null once the constructor
    /// has set the outline properties.
    /// </summary>
    protected Pen OutlinePen { get; private set; }

    /// <summary>
    ///     Outline color for the object.  Not used for all objects, depending on their appearance.
    ///     Updating this property does cause a redraw of the object, so use sparingly.
    /// </summary>
    public Color OutlineColor
    {
        get => _outlineColor;
        set
        {
            if (value == _outlineColor) return;
            _outlineColor = value;
            // The pen is shared across color, thickness and dash setters, so each setter changes
            // only its own part of it.
            if (OutlinePen == null) OutlinePen = new Pen();
            OutlinePen.Brush = new SolidColorBrush(value);
            InvalidateVisual();
        }
    }

    /// <summary>
    ///     Outline thickness for the object.  Not used for all objects, depending on their appearance.
    ///     Updating this property does cause a redraw of the object, so use sparingly.
    /// </summary>
    public double OutlineThickness
    {
        get => _outlineThickness;
        set
        {
            // Compared with a tolerance because thickness is a double, and against both the field
            // and the pen, because a new pen starts at thickness 1 while the field starts at 0.
            if (OutlinePen != null && MyMath.AreEqual(value, _outlineThickness) && MyMath.AreEqual(value, OutlinePen.Thickness)) return;
            _outlineThickness = value;
            if (OutlinePen == null) OutlinePen = new Pen();
            OutlinePen.Thickness = value;
            InvalidateVisual();
        }
    }

    /// <summary>
    ///     Outline dash style for the object.  Not used for all objects, depending on their appearance.
    ///     Updating this property does cause a redraw of the object, so use sparingly.
    /// </summary>
    public DashStyle OutlineDashStyle
    {
        get => _outlineDashStyle;
        set
        {
            // The first call compares against a null field, so value must be non-null or this
            // throws.
            if (value.Equals(_outlineDashStyle)) return;
            _outlineDashStyle = value;
            if (OutlinePen == null) OutlinePen = new Pen();
            OutlinePen.DashStyle = value;
            InvalidateVisual();
        }
    }

    /// <summary>
    ///     Holds the object's moving adorner, which is to give the object a visible and draggable rectangle
    ///     overlay.
    /// </summary>
    public MovingAdorner TheMovingAdorner { get; protected set; }

    /// <summary>
    ///     Holds the object's resizing adorner, which has a visible rectangle and nubs for resizing solid
    ///     objects.
    /// </summary>
    protected AResizingAdorner TheResizingAdorner { get; set; }

    /// <summary>
    /// Always the same regular outline brush from AppConstants; not per-object state.
    /// </summary>
    public SolidColorBrush AdornerBrush => AppConstants.AdornerOutlineBrushRegular;

    #endregion

    #region " Private Members and Properties "

    private string _guid;
    private SolidColorBrush _currentHighlightBrush;
    private Color _backColor;
    private Color _outlineColor;
    private double _outlineThickness;
    private DashStyle _outlineDashStyle;
    /// <summary>
    /// Decides which point stays fixed when the object is resized through the one-argument resize
    /// and reposition helpers.
    /// </summary>
    public ReferencePointPosition ReferencePointPosition { get; set; }

    private RotateDegrees _rotatedDegrees;

    /// <summary>
    ///     Holds the rotation for this object.
    /// </summary>
    public RotateDegrees RotatedDegrees
    {
        // The private setter applies the render transform before storing the value, so the
        // transform and the field stay in step.
        get => _rotatedDegrees;
        private set
        {
            SetRotation(value);
            _rotatedDegrees = value;
        }
    }

    #endregion

    #region " Constructors "

    /// <summary>
    ///     Constructor for this object.  This is a bare-bones constructor, which creates an object very quickly, but without
    ///     most of its properties initialized.
    /// </summary>
    protected ACanvasObject()
    {
        // Drawing is clipped to the element's own bounds.
        ClipToBounds = true;

        // Default placement size of 1 x 0.5 inches, converted to device-independent units.
        DefaultSize = new Size(MyMath.InchesToDiu(1), MyMath.InchesToDiu(0.5));

        BackColor = AppConstants.CanvasObjectDefaultBackColor;
        OutlineColor = AppConstants.CanvasObjectDefaultOutlineColor;
        OutlineDashStyle = AppConstants.CanvasObjectDefaultOutlineDashStyle;
        OutlineThickness = AppConstants.CanvasObjectDefaultOutlineThickness;
        ReferencePointPosition = ReferencePointPosition.TopLeft;
    }

    /// <summary>
    ///     Copy constructor.  This allows for an object instance to be copied to a new object with all of its properties, much
    ///     as if someone
    ///     could clone the original object.  This is essentially a deep copy operation.
    /// </summary>
    /// <param name="copyFrom">The original object from which this one is to be created.</param>
    protected ACanvasObject(ACanvasObject copyFrom)
    {
        // This path sets every field explicitly; the default-value constructor is not run.
        ClipToBounds = true;

        // Rotation is applied first so the copy gets the same render transform as the source.
        RotatedDegrees = copyFrom.RotatedDegrees;
        ReferencePointPosition = copyFrom.ReferencePointPosition;

        // The highlight state is copied too, so a copy of a highlighted object draws its outline
        // in the highlight brush.
        _currentHighlightBrush = copyFrom._currentHighlightBrush;
        DefaultSize = copyFrom.DefaultSize;
        Width = copyFrom.Width;
        Height = copyFrom.Height;
        Canvas.SetLeft(this, Canvas.GetLeft(copyFrom));
        Canvas.SetTop(this, Canvas.GetTop(copyFrom));
        BackColor = copyFrom.BackColor;
        OutlineColor = copyFrom.OutlineColor;
        OutlineDashStyle = copyFrom.OutlineDashStyle;
        OutlineThickness = copyFrom.OutlineThickness;
    }

    /// <summary>
    ///     Constructor with serialized data.
    /// </summary>
    protected ACanvasObject(DbSerializeItemProperties items)
    {
        // Every stored field, including ClipToBounds, is set inside DbDeserialize.
        DbDeserialize(items);
    }

    #endregion

    #region " Public Methods "

    /// <summary>
    ///     Basically a copy constructor with returned value instead of inplace.
    /// </summary>
    public virtual ACanvasObject DeepCopyForPrint()
    {
        return DeepCopy();
    }

    /// <summary>
    ///     Serialize this object to a serialized item.
    /// </summary>
    public virtual void DbSerialize(DbSerializeItemProperties info)
    {
        // These keys must match those read in DbDeserialize. Renaming one breaks loading of
        // existing stored data.
        info.AddValue("CanvasObjectType", ThisCanvasObjectType);
        info.AddValue("VERSION", AppConstants.ProgramVersion);
        info.AddValue("ReferencePointPosition", ReferencePointPosition);
        info.AddValue("Width", Width);
        info.AddValue("Height", Height);
        info.AddValue("Left", Canvas.GetLeft(this));
        info.AddValue("Top", Canvas.GetTop(this));
        info.AddValue("ZIndex", Panel.GetZIndex(this));
        info.AddValue("BackColor", BackColor);
        info.AddValue("OutlineColor", OutlineColor);
        // Only the dash array is written; the dash offset is not kept and is restored as 0.
        info.AddValue("OutlineDashStyle", OutlineDashStyle.Dashes.ToArray());
        info.AddValue("OutlineThickness", OutlineThickness);
        info.AddValue("RotatedDegrees", RotatedDegrees);
    }

    /// <summary>
    ///     Reconstitute an object from a serialized item.
    /// </summary>
    private void DbDeserialize(DbSerializeItemProperties info)
    {
        ClipToBounds = true;

        // Items without a stored reference point get BottomCenter, which differs from the TopLeft
        // default of new objects.
        ReferencePointPosition = info.GetEnum("ReferencePointPosition", ReferencePointPosition.BottomCenter);
        Width = info.GetDouble("Width");
        Height = info.GetDouble("Height");
        Canvas.SetLeft(this, info.GetDouble("Left"));
        Canvas.SetTop(this, info.GetDouble("Top"));
        // ZIndex defaults to 0 when absent.
        Panel.SetZIndex(this, info.GetInt32("ZIndex", 0));
        BackColor = info.GetColor("BackColor");
        OutlineColor = info.GetColor("OutlineColor");
        // The offset is fixed at 0 to match what DbSerialize writes.
        OutlineDashStyle = new DashStyle(info.GetDoubleArray("OutlineDashStyle"), 0);
        OutlineThickness = info.GetDouble("OutlineThickness");
        // Items without a stored rotation load unrotated.
        RotatedDegrees = info.GetEnum("RotatedDegrees", RotateDegrees.None);
    }

    /// <summary>
    ///     Rotate this object left or right.
    /// </summary>
    public virtual void Rotate(RotateDirection direction)
    {
        // Left and right step through the four quarter turns cyclically; four steps in one
        // direction return to the start.
        switch (direction)
        {
            case RotateDirection.Left:
                switch (RotatedDegrees)
                {
                    case RotateDegrees.None:
                        RotatedDegrees = RotateDegrees.Rotate270;
                        break;
                    case RotateDegrees.Rotate90:
                        RotatedDegrees = RotateDegrees.None;
                        break;
                    case RotateDegrees.Rotate180:
                        RotatedDegrees = RotateDegrees.Rotate90;
                        break;
                    case RotateDegrees.Rotate270:
                        RotatedDegrees = RotateDegrees.Rotate180;
                        break;
                }

                break;
            case RotateDirection.Right:
                switch (RotatedDegrees)
                {
                    case RotateDegrees.None:
                        RotatedDegrees = RotateDegrees.Rotate90;
                        break;
                    case RotateDegrees.Rotate90:
                        RotatedDegrees = RotateDegrees.Rotate180;
                        break;
                    case RotateDegrees.Rotate180:
                        RotatedDegrees = RotateDegrees.Rotate270;
                        break;
                    case RotateDegrees.Rotate270:
                        RotatedDegrees = RotateDegrees.None;
                        break;
                }

                break;
        }
    }

    /// <summary>
    ///     Method to set the new rotation, and update the rotate transform accordingly.
    /// </summary>
    /// <param name="newRotation">The new rotation on the object.</param>
    private void SetRotation(RotateDegrees newRotation)
    {
        // Rotating about the centre keeps the object's centre fixed, which the *Rotated helpers
        // below rely on.
        RenderTransformOrigin = new Point(0.5, 0.5);
        switch (newRotation)
        {
            case RotateDegrees.None:
                RenderTransform = new RotateTransform(0);
                break;
            case RotateDegrees.Rotate90:
                RenderTransform = new RotateTransform(90);
                break;
            case RotateDegrees.Rotate180:
                RenderTransform = new RotateTransform(180);
                break;
            case RotateDegrees.Rotate270:
                RenderTransform = new RotateTransform(270);
                break;
            default:
                // Only the four quarter-turn values are accepted.
                throw new ArgumentException();
        }

        // Only the rectangle resizing adorner is told, so its nub cursors match the rotated edges.
        if (TheResizingAdorner is RectangleResizingAdorner a) a.AdjustCursorsForRotation(newRotation);
    }

    /// <summary>
    ///     Returns the current bounding rect for the object, taking its rotation into account.
    /// </summary>
    public Rect GetRectRotated()
    {
        // Canvas.Left and Top describe the unrotated box. At 90/270 the visible box is the same
        // centre with width and height swapped.
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                return new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                // Example: with Width 100, Height 40 and Left 0, the visible box starts at x 30
                // and is 40 wide; y moves by -30 and it is 100 tall.
                return new Rect(Canvas.GetLeft(this) + (Width - Height) / 2, Canvas.GetTop(this) + (Height - Width) / 2,
                    Height, Width);
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    ///     If the object is rotated, Canvas.SetLeft() really sets the center of the object.
    ///     So we calculate the left to set appropriately.
    /// </summary>
    public void SetLeftRotated(double newLeft)
    {
        // This is the inverse of GetLeftRotated. newLeft is the visible left edge, converted back
        // to the unrotated Canvas.Left.
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                Canvas.SetLeft(this, newLeft);
                break;
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                Canvas.SetLeft(this, newLeft - (Width - Height) / 2);
                break;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    ///     If the object is rotated, Canvas.SetTop() really sets the center of the object.
    ///     So we calculate the top to set appropriately.
    /// </summary>
    public void SetTopRotated(double newTop)
    {
        // This is the inverse of GetTopRotated, using the same centre-preserving shift.
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                Canvas.SetTop(this, newTop);
                break;
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                Canvas.SetTop(this, newTop - (Height - Width) / 2);
                break;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    ///     If the object is rotated, Canvas.GetLeft() really gets the center of the object.
    ///     So we calculate the inset appropriately to return the left edge of the bounding rectangle.
    /// </summary>
    public double GetLeftRotated()
    {
        // The visible left edge equals Canvas.Left plus half the width-height difference when
        // turned a quarter.
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                return Canvas.GetLeft(this);
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                return Canvas.GetLeft(this) + (Width - Height) / 2;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    ///     If the object is rotated, Canvas.GetTop() really gets the center of the object.
    ///     So we calculate the inset appropriately to return the top edge of the bounding rectangle.
    /// </summary>
    public double GetTopRotated()
    {
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                return Canvas.GetTop(this);
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                return Canvas.GetTop(this) + (Height - Width) / 2;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    ///     Returns the width of the object if it were unrotated.
    /// </summary>
    public double GetWidthRotated()
    {
        // This returns the on-canvas visible width, which swaps to Height at 90/270.
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                return Width;
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                return Height;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    ///     Returns the height of the object if it were unrotated.
    /// </summary>
    public double GetHeightRotated()
    {
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                return Height;
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                return Width;
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    /// Converts a visible (rotated) rect back to the unrotated layout rect about the same centre;
    /// at 0/180 it returns the rect as given.
    /// </summary>
    protected Rect UnrotateRect(Rect after)
    {
        var centerOfTransform = new Point(after.Width / 2 + after.X, after.Height / 2 + after.Y);
        double x = 0, y = 0, width = 0, height = 0;
        switch (RotatedDegrees)
        {
            case RotateDegrees.None:
            case RotateDegrees.Rotate180:
                x = after.X;
                y = after.Y;
                width = after.Width;
                height = after.Height;
                break;
            case RotateDegrees.Rotate90:
            case RotateDegrees.Rotate270:
                // Example: a visible rect at (30,-30) sized 40x100 has centre (50,20), giving the
                // layout rect (0,0) sized 100x40.
                x = centerOfTransform.X - after.Height / 2;
                y = centerOfTransform.Y - after.Width / 2;
                width = after.Height;
                height = after.Width;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return new Rect(x, y, width, height);
    }


    /// <summary>
    /// before and rd are not used here; only the target visible rect decides the new position and
    /// size.
    /// </summary>
    public virtual void ResizeNew(Rect before, Rect after, ResizingDirection rd)
    {
        var ra = UnrotateRect(after);
        Canvas.SetLeft(this, ra.X);
        Canvas.SetTop(this, ra.Y);
        Width = ra.Width;
        Height = ra.Height;
    }

    public virtual void ResizeToLeft(double newWidth)
    {
        // Growing leftward keeps the right edge fixed, so the anchor is MiddleRight.
        ResizeAndPositionToRefPoint(new Size(newWidth, Height), ReferencePointPosition.MiddleRight);
    }

    public virtual void ResizeToRight(double width)
    {
        ResizeAndPositionToRefPoint(new Size(width, Height), ReferencePointPosition.MiddleLeft);
    }

    public virtual void ResizeToTop(double newHeight, Rect? rect = null)
    {
        ResizeAndPositionToRefPoint(new Size(Width, newHeight), ReferencePointPosition.BottomCenter);
    }

    public virtual void ResizeToBottom(double height)
    {
        ResizeAndPositionToRefPoint(new Size(Width, height), ReferencePointPosition.TopCenter);
    }

    protected void ResizeAndPositionToRefPoint(Size newSize)
    {
        ResizeAndPositionToRefPoint(newSize, ReferencePointPosition);
    }

    /// <summary>
    /// The reposition reads the current Width and Height as the old size, so it must run before the
    /// new size is assigned.
    /// </summary>
    protected void ResizeAndPositionToRefPoint(Size newSize, ReferencePointPosition refPoint)
    {
        RepositionObjectToRefPoint(new Size(Width, Height), newSize, refPoint);
        Width = newSize.Width;
        Height = newSize.Height;
    }

    // set the new size and reposition the object to keep its reference point in place
    protected void RepositionNew(Size newSize)
    {
        // The original geometry is captured before Width and Height are overwritten.
        var orgLeft = Canvas.GetLeft(this);
        var orgTop = Canvas.GetTop(this);
        var orgWidth = Width;
        var orgHeight = Height;
        Width = newSize.Width;
        Height = newSize.Height;
        var oldOffset = CalculateObjectPositionOffset(new Size(orgWidth, orgHeight), newSize,
            ReferencePointPosition);
        Canvas.SetLeft(this, orgLeft + oldOffset.X);
        Canvas.SetTop(this, orgTop + oldOffset.Y);
        // The rendered size may already be the new one (a barcode is as large as its bars and
        // text), and then layout alone would not draw the outline rect at the new size.
        InvalidateVisual();
    }

    /// <summary>
    ///     Resets the left and top of an object given a new size.  It assumes width and height are already set in the object.
    /// </summary>
    protected void RepositionObjectToRefPoint(Size oldSize, Size newSize)
    {
        RepositionObjectToRefPoint(oldSize, newSize, ReferencePointPosition);
    }

    /// <summary>
    /// The offset moves Left and Top so the reference point stays put visually, taking rotation
    /// into account.
    /// </summary>
    private void RepositionObjectToRefPoint(Size oldSize, Size newSize, ReferencePointPosition refPoint)
    {
        var oldOffset = CalculateObjectPositionOffset(oldSize, newSize, refPoint);
        Canvas.SetLeft(this, Canvas.GetLeft(this) + oldOffset.X);
        Canvas.SetTop(this, Canvas.GetTop(this) + oldOffset.Y);
    }

    /// <summary>
    ///     Calculate the position of an object to keep it at its reference point based on a new size, and if that object is
    ///     rotated
    ///     by 90 or 270 degrees.
    /// </summary>
    private Point CalculateObjectPositionOffset(Size oldSize, Size newSize, ReferencePointPosition refPoint)
    {
        // Width and height changes are handled separately; the height shift is added to the width
        // shift, so both hold when both change.
        var offset = new Point(0, 0);

        var deltaWidth = newSize.Width - oldSize.Width;
        // No shift happens when the width did not change or was 0 before, for example on first
        // sizing.
        if (!deltaWidth.EqualsZero() && !oldSize.Width.EqualsZero())
            switch (refPoint)
            {
                case ReferencePointPosition.TopLeft:
                case ReferencePointPosition.MiddleLeft:
                case ReferencePointPosition.BottomLeft:
                    switch (RotatedDegrees)
                    {
                        case RotateDegrees.None:
                            break;
                        case RotateDegrees.Rotate90:
                            // Example: at 90 degrees with a left anchor, widening by 20 gives
                            // offset (-10, +10), which keeps the anchored edge that is now on top
                            // in place.
                            offset.X = -deltaWidth / 2; // need to move 1/2 the delta.
                            offset.Y = deltaWidth / 2; // restore to original, then move down by 1/2
                            break;
                        case RotateDegrees.Rotate180:
                            offset.X = -deltaWidth;
                            break;
                        case RotateDegrees.Rotate270:
                            offset.X = -deltaWidth / 2;
                            offset.Y = -deltaWidth / 2;
                            break;
                    }

                    break;
                case ReferencePointPosition.TopCenter:
                case ReferencePointPosition.MiddleCenter:
                case ReferencePointPosition.BottomCenter:
                    // Center anchors split the change evenly. Because rotation is about the
                    // centre, this holds for any angle.
                    offset.X = -deltaWidth / 2;
                    break;
                case ReferencePointPosition.TopRight:
                case ReferencePointPosition.MiddleRight:
                case ReferencePointPosition.BottomRight:
                    switch (RotatedDegrees)
                    {
                        case RotateDegrees.None:
                            offset.X = -deltaWidth;
                            break;
                        case RotateDegrees.Rotate90:
                            offset.X = -deltaWidth / 2;
                            offset.Y = -deltaWidth / 2;
                            break;
                        case RotateDegrees.Rotate180:
                            break;
                        case RotateDegrees.Rotate270:
                            offset.X = -deltaWidth / 2;
                            offset.Y = deltaWidth / 2;
                            break;
                    }

                    break;
            }

        var deltaHeight = newSize.Height - oldSize.Height;
        // Same guards as for width: no shift when the height is unchanged or was 0 before.
        if (!deltaHeight.EqualsZero() && !oldSize.Height.EqualsZero())
            switch (refPoint)
            {
                case ReferencePointPosition.TopLeft:
                case ReferencePointPosition.TopCenter:
                case ReferencePointPosition.TopRight:
                    switch (RotatedDegrees)
                    {
                        case RotateDegrees.None:
                            break;
                        case RotateDegrees.Rotate90:
                            offset.X -= deltaHeight / 2;
                            offset.Y -= deltaHeight / 2;
                            break;
                        case RotateDegrees.Rotate180:
                            offset.Y -= deltaHeight;
                            break;
                        case RotateDegrees.Rotate270:
                            offset.X += deltaHeight / 2;
                            offset.Y -= deltaHeight / 2;
                            break;
                    }

                    break;
                case ReferencePointPosition.MiddleLeft:
                case ReferencePointPosition.MiddleCenter:
                case ReferencePointPosition.MiddleRight:
                    // Middle anchors stay vertically centred at any rotation.
                    offset.Y -= deltaHeight / 2;
                    break;
                case ReferencePointPosition.BottomLeft:
                case ReferencePointPosition.BottomCenter:
                case ReferencePointPosition.BottomRight:
                    switch (RotatedDegrees)
                    {
                        case RotateDegrees.None:
                            offset.Y -= deltaHeight;
                            break;
                        case RotateDegrees.Rotate90:
                            offset.X += deltaHeight / 2;
                            offset.Y -= deltaHeight / 2;
                            break;
                        case RotateDegrees.Rotate180:
                            break;
                        case RotateDegrees.Rotate270:
                            offset.X -= deltaHeight / 2;
                            offset.Y -= deltaHeight / 2;
                            break;
                    }

                    break;
            }

        return offset;
    }

    /// <summary>
    /// Measures the current desired size and returns the shift that keeps the reference point in
    /// place when going from oldSize to that size.
    /// </summary>
    public Point GetOffsetForPrint(Size oldSize)
    {
        var newSize = GetObjectSize();
        return CalculateObjectPositionOffset(oldSize, newSize, ReferencePointPosition);
    }

    protected void RefreshRibbonDoButtons()
    {
        ((TheMainWindow)Application.Current.MainWindow).TheCanvas.TheCanvasSelection.DoButtons();
    }

    /// <summary>
    /// Measures with unbounded space and forces a layout pass, so DesiredSize reflects current
    /// content; this can be costly.
    /// </summary>
    public virtual Size GetObjectSize()
    {
        Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        UpdateLayout();
        return DesiredSize;
    }

    /// <summary>
    /// Expects the object to already be in a tree that has an adorner layer; otherwise layer is
    /// null.
    /// </summary>
    public virtual void AddAdorners(bool showResizingAdorner)
    {
        // add the moving adorner
        TheMovingAdorner = new MovingAdorner(this);
        var layer = AdornerLayer.GetAdornerLayer(this);
        layer.Add(TheMovingAdorner);

        // add the resizing adorner to the Decorator window on top of the canvas, since it can step outside
        // a canvas object's DesiredSize
        TheResizingAdorner = new RectangleResizingAdorner(this);
        ((TheMainWindow)Application.Current.MainWindow).upperAdornerDecorator.AdornerLayer.Add(TheResizingAdorner);
        // The resizing adorner is still created and added when hidden, so it can be shown later
        // through SetResizingAdornerVisibility.
        if (!showResizingAdorner) TheResizingAdorner.Visibility = Visibility.Hidden;

        // zorder hack, since the fact that we put the resizing adorner on a Decorator window above the canvas
        // messes up the adorner order from RectangleResizingAdorner (since we're making it not visible, it gets the highest
        // overall ZIndex
        var mi = layer.GetType().GetMethod("SetAdornerZOrder", BindingFlags.NonPublic | BindingFlags.Instance);
        // Gives the moving adorner the object's own ZIndex so the adorners stack in the same order
        // as the objects.
        mi.Invoke(layer, new object[] { TheMovingAdorner, Panel.GetZIndex(this) });
    }

    public void RemoveAdorners()
    {
        var layer = AdornerLayer.GetAdornerLayer(this);
        // Expects AddAdorners to have run; otherwise TheMovingAdorner is null and the unhook call
        // throws.
        layer.Remove(TheMovingAdorner);
        TheMovingAdorner.UnhookEvents();
        TheMovingAdorner = null;
        // A barcode's error adorner sits on the same layer and goes with the object.
        foreach (var errorAdorner in (layer.GetAdorners(this) ?? Array.Empty<Adorner>()).OfType<ErrorAdorner>())
            layer.Remove(errorAdorner);

        ((TheMainWindow)Application.Current.MainWindow).upperAdornerDecorator.AdornerLayer.Remove(TheResizingAdorner);
        // TheResizingAdorner remains referenced after removal, so SetResizingAdornerVisibility can
        // still change it.
        TheResizingAdorner.UnhookEvents();
    }

    public void SetResizingAdornerVisibility(Visibility visibility)
    {
        if (TheResizingAdorner == null) return; // no shame in being null

        TheResizingAdorner.Visibility = visibility;
    }

    /// <summary>
    ///     Highlight an object, and place a visible outline for it.  If it's already highlighted no-op.
    /// </summary>
    public void HighlightObject(bool highlight)
    {
        // no-op if we're already in the highlight state
        if (highlight)
        {
            // Reference comparison against the shared brush constants detects the current state
            // and avoids redundant redraws.
            if (_currentHighlightBrush == AppConstants.CanvasObjectHighlightBrush) return;
        }
        else
        {
            if (_currentHighlightBrush == AppConstants.CanvasObjectNonHighlightBrush) return;
        }

        _currentHighlightBrush =
            highlight ? AppConstants.CanvasObjectHighlightBrush : AppConstants.CanvasObjectNonHighlightBrush;
        InvalidateVisual();
    }

    /// <summary>
    ///     Some objects will need to override this to do a custom-drawn hit-test for mouse click and move operations.
    /// </summary>
    public virtual bool HitTest(Point mousePosition)
    {
        // Local coordinates: the point is inside when it lies within the unrotated Width x Height
        // box, edges included.
        return mousePosition.X >= 0 && mousePosition.X <= Width && mousePosition.Y >= 0 && mousePosition.Y <= Height;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        // Transparent fill makes the whole rectangle hit-testable; the 1-unit outline shows the
        // highlight state. Before any highlight call the pen brush is null, so no outline is
        // drawn.
        drawingContext.DrawRectangle(Brushes.Transparent, new Pen(_currentHighlightBrush, 1), new Rect(0, 0, Width, Height));
        base.OnRender(drawingContext);
    }

    #endregion
}

#endregion
