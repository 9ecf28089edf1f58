/*
 * Defines the shapes and the picture that sit on the design canvas; each paints itself in OnRender
 * from its render size and the outline pen and background brush of its base class. Each type has a
 * private copy constructor that DeepCopy calls, and a constructor that rebuilds it from stored
 * properties. LineObject and PictureObject also write their own keys in DbSerialize, and their
 * constructors read those keys back. The closed shapes fill the whole box and inset the outline by
 * half the pen thickness. The line keeps its two endpoints at corners of its box and moves them on
 * resize and rotation.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SynoDor.Serialization;

namespace SynoDor
{
  /// <summary>
  /// Common base for the closed shapes and the line; it adds no state and only passes the new, copy
  /// and stored-properties construction paths on to ACanvasObject.
  /// </summary>
  internal abstract class AShapeObject : ACanvasObject
  {
    protected abstract override CanvasObjectType ThisCanvasObjectType { get; }
    public abstract override ACanvasObject DeepCopy();

    protected AShapeObject() {}

    protected AShapeObject(AShapeObject objectCopyFrom) :
      base(objectCopyFrom) {}

    protected AShapeObject(DbSerializeItemProperties info) : base(info) {}
  }

  [Obfuscation(Exclude = true, Feature = "renaming")]
  internal class EllipseObject : AShapeObject
  {
    protected override CanvasObjectType ThisCanvasObjectType =>
      CanvasObjectType.Ellipse;

    public EllipseObject() {}

    public EllipseObject(DbSerializeItemProperties info) : base(info) {}

    private EllipseObject(EllipseObject objectCopyFrom) :
      base(objectCopyFrom) {}

    public override ACanvasObject DeepCopy() => new EllipseObject(this);

    protected override void OnRender(DrawingContext dc)
    {
      base.OnRender(dc);

      // Draw the elipse geometry
      Rect rect = new Rect(0, 0, RenderSize.Width, RenderSize.Height);

      if (rect.IsEmpty) return;

      // A stroke straddles its geometry, so insetting the outline by half the pen thickness keeps
      // the whole stroke inside the box; for a 100x50 box and a 4-wide pen, the outline ellipse
      // uses the rectangle (2, 2, 96, 46).
      double adjustment = OutlinePen.Thickness / 2;

      dc.DrawGeometry(BackgroundColorBrush, null, new EllipseGeometry(rect));

      rect.Inflate(-adjustment, -adjustment);
      // A pen thicker than the shape can make the inset rectangle empty; the outline is skipped
      // then, and the fill stays.
      if (rect.IsEmpty) return;

      dc.DrawGeometry(null, OutlinePen, new EllipseGeometry(rect));
    }
  }

  [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = false)]
  internal class LineObject : AShapeObject
  {
    protected override CanvasObjectType ThisCanvasObjectType =>
      CanvasObjectType.Line;

    private const double LineHitTestTolerance = 2.0;

    /// <summary>
    /// Endpoints in the object's own coordinates, changed in place by SetWidth, SetHeight and
    /// Rotate; because they are public fields, the shared geometry is reloaded from them before
    /// every hit test and render.
    /// </summary>
    public Point PointA, PointB;
    private readonly LineGeometry _geometry;

    public LineObject()
    {
      ClipToBounds = false;
      // PointA stays at the origin, so a new line runs from the top-left to the bottom-right
      // corner of the default box.
      PointB = new Point(DefaultSize.Width, DefaultSize.Height);
      _geometry = new LineGeometry(PointA, PointB);
    }

    public LineObject(DbSerializeItemProperties info) : base(info)
    {
      ClipToBounds = false;
      PointA = info.GetPoint("PointA");
      PointB = info.GetPoint("PointB");
      _geometry = new LineGeometry(PointA, PointB);
    }

    public override void DbSerialize(DbSerializeItemProperties info)
    {
      base.DbSerialize(info);
      info.AddValue("PointA", PointA);
      info.AddValue("PointB", PointB);
    }

    private LineObject(LineObject copyFrom) : base(copyFrom)
    {
      ClipToBounds = false;
      PointA = new Point(copyFrom.PointA.X, copyFrom.PointA.Y);
      PointB = new Point(copyFrom.PointB.X, copyFrom.PointB.Y);
      _geometry = new LineGeometry(PointA, PointB);
    }

    public override ACanvasObject DeepCopy() => new LineObject(this);

    public override void AddAdorners(bool showResizingAdorner)
    {
      // The moving adorner goes in this object's own adorner layer, and the resizing adorner goes
      // in the main window's upper decorator layer.
      AdornerLayer myAdornerLayerLower = 
        AdornerLayer.GetAdornerLayer(this);

      TheMovingAdorner = new MovingAdorner(this);
      myAdornerLayerLower.Add(TheMovingAdorner);

      TheResizingAdorner = new LineResizingAdorner(this);
      ((TheMainWindow) Application.Current.MainWindow)
        .upperAdornerDecorator
        .AdornerLayer.Add(TheResizingAdorner);

      if (!showResizingAdorner)
        TheResizingAdorner.Visibility = Visibility.Hidden;

      // correct order
      MethodInfo dynMethod = 
        myAdornerLayerLower.GetType().GetMethod(
          "SetAdornerZOrder", 
          BindingFlags.NonPublic | BindingFlags.Instance);
      // Calls the adorner layer's non-public SetAdornerZOrder through reflection to give the
      // moving adorner this element's Panel.ZIndex, so the adorners stack in the same order as
      // their canvas objects.
      dynMethod.Invoke(
        myAdornerLayerLower, 
        new object[] {TheMovingAdorner, Panel.GetZIndex(this)});
    }

    /// <summary>
    /// The endpoint whose X is zero stays on the left edge, and the other endpoint takes the new
    /// width: with A = (0, 0) and B = (100, 50), SetWidth(80) gives B = (80, 50); with A = (100, 0)
    /// and B = (0, 50), it gives A = (80, 0).
    /// </summary>
    public void SetWidth(double width)
    {
      Width = width;

      if (MyMath.EqualsZero(PointA.X))
        PointB.X = width;
      else
        PointA.X = width;
    }

    public void SetHeight(double height)
    {
      Height = height;

      if (MyMath.EqualsZero(PointA.Y))
        PointB.Y = height;
      else
        PointA.Y = height;
    }

    public override bool HitTest(Point mousePosition)
    {
      _geometry.StartPoint = PointA;
      _geometry.EndPoint = PointB;

      return _geometry.StrokeContains(
        OutlinePen, 
        mousePosition, 
        LineHitTestTolerance,
        ToleranceType.Absolute);
    }

    protected override void OnRender(DrawingContext dc)
    {
      _geometry.StartPoint = PointA;
      _geometry.EndPoint = PointB;

      dc.DrawGeometry(null, OutlinePen, _geometry);
    }

    /// <summary>
    /// A quarter turn about the center swaps width and height and shifts left and top by half their
    /// difference: for a 100x40 box, left grows by 30 and top shrinks by 30, so the new 40x100 box
    /// keeps the same center.
    /// </summary>
    public override void Rotate(RotateDirection direction)
    {
      double oldWidth = Width;
      double oldHeight = Height;
      double newWidth = Height;
      double newHeight = Width;

      Canvas.SetLeft(this, Canvas.GetLeft(this) + (oldWidth - oldHeight) / 2);
      Canvas.SetTop(this, Canvas.GetTop(this) - (oldWidth - oldHeight) / 2);

      // Each branch picks the endpoint at a left corner and remaps the points, and SetWidth and
      // SetHeight below move the rest; A = (0, 0), B = (100, 40) becomes A = (40, 0), B = (0,
      // 100). A line matching no branch is changed only by the two resize calls.
      if (MyMath.IsEqualTo(PointA.X, 0) && MyMath.IsEqualTo(PointA.Y, 0))
      {
        PointB.X = 0;
        PointB.Y = newHeight;
        PointA.X = newWidth;
      }
      else if (MyMath.IsEqualTo(PointA.X, 0) && MyMath.IsEqualTo(PointA.Y, oldHeight))
      {
        PointB.Y = newHeight;
        PointA.Y = 0;
      }
      else if (MyMath.IsEqualTo(PointB.X, 0) && MyMath.IsEqualTo(PointB.Y, 0))
      {
        PointA.X = 0;
        PointA.Y = newHeight;
        PointB.X = newWidth;
      }
      else if (MyMath.IsEqualTo(PointB.X, 0) && MyMath.IsEqualTo(PointB.Y, oldHeight))
      {
        PointA.Y = newHeight;
        PointB.Y = 0;
      }

      // These must follow the branches, because they choose which endpoint to move by testing for
      // a zero coordinate.
      this.SetWidth(newWidth);
      this.SetHeight(newHeight);
    }
  }

  /// <summary>
  /// A picture loaded from the file named by ImageName inside a folder; a saved design holds only
  /// the name, and on load the folder comes from the caller.
  /// </summary>
  internal class PictureObject : ACanvasObject
  {
    private readonly string _imageFolder;

    protected override CanvasObjectType ThisCanvasObjectType =>
      CanvasObjectType.Picture;

    private string ImageName { get; }
    public string TempFilePath { get; }
    public BitmapImage Image { get; set; }

    public PictureObject(string tempFilePath)
    {
      TempFilePath = tempFilePath;
      ImageName = System.IO.Path.GetFileName(tempFilePath);
      _imageFolder = System.IO.Path.GetDirectoryName(tempFilePath);

      this.LoadImageFile();
    }

    private PictureObject(PictureObject objectCopyFrom, string tempFolder) :
      base(objectCopyFrom)
    {
      ImageName = objectCopyFrom.ImageName;
      _imageFolder = objectCopyFrom._imageFolder;

      this.LoadImageFile();
    }

    public PictureObject(
      DbSerializeItemProperties info,
      string tempFolderPath
    ) : base(info)
    {
      ImageName = info.GetString("ImageName");
      _imageFolder = tempFolderPath;

      this.LoadImageFile();
    }

    public override void DbSerialize(DbSerializeItemProperties info)
    {
      base.DbSerialize(info);
      info.AddValue("ImageName", ImageName);
    }

    public override ACanvasObject DeepCopy() =>
      new PictureObject(this, _imageFolder);

    /// <summary>
    /// Freezing the bitmap after EndInit makes it unmodifiable and lets WPF share it across
    /// threads.
    /// </summary>
    private void LoadImageFile()
    {
      string correctImageFile = System.IO.Path.Combine(_imageFolder, ImageName);

      Image = new BitmapImage();
      Image.BeginInit();
      Image.UriSource = new System.Uri(correctImageFile, System.UriKind.Relative);
      Image.EndInit();
      Image.Freeze();
    }

    protected override void OnRender(DrawingContext dc)
    {
      // The image is stretched to the full render size without keeping its aspect ratio.
      Rect rectangle =
        new Rect(0, 0, RenderSize.Width, RenderSize.Height);

      dc.DrawImage(
        Image,
        rectangle);
    }
  }

  [Obfuscation(Exclude = true, Feature = "renaming")]
  internal class RectangleObject : AShapeObject
  {
    protected override CanvasObjectType ThisCanvasObjectType =>
      CanvasObjectType.Rectangle;

    public RectangleObject() {}

    public RectangleObject(DbSerializeItemProperties info) : base(info) {}

    private RectangleObject(RectangleObject objectCopyFrom) :
      base(objectCopyFrom) {}

    public override ACanvasObject DeepCopy() => new RectangleObject(this);

    protected override void OnRender(DrawingContext dc)
    {
      base.OnRender(dc);
      Rect rect =
        new Rect(0, 0, RenderSize.Width, RenderSize.Height);
      
      double adjustment = OutlinePen.Thickness / 2;

      RectangleGeometry fillGeometry = new RectangleGeometry(rect);

      rect.Inflate(-adjustment, -adjustment);
      RectangleGeometry outlineGeometry = new RectangleGeometry(rect);

      dc.DrawGeometry(BackgroundColorBrush, null, fillGeometry);
      dc.DrawGeometry(null, OutlinePen, outlineGeometry);
    }
  }

  [Obfuscation(Exclude = true, Feature = "renaming")]
  internal class RoundedRectangleObject : AShapeObject
  {
    protected override CanvasObjectType ThisCanvasObjectType =>
      CanvasObjectType.RoundedRectangle;

    public RoundedRectangleObject() {}

    public RoundedRectangleObject(DbSerializeItemProperties info) : base(info) {}

    private RoundedRectangleObject(RoundedRectangleObject objectCopyFrom)
      : base(objectCopyFrom) {}

    public override ACanvasObject DeepCopy() =>
      new RoundedRectangleObject(this);

    protected override void OnRender(DrawingContext dc)
    {
      base.OnRender(dc);

      Rect rect = new Rect(0, 0, RenderSize.Width, RenderSize.Height);

      double adjustment = OutlinePen.Thickness / 2;

      RectangleGeometry fillGeometry = new RectangleGeometry(rect, 25, 25);

      rect.Inflate(-adjustment, -adjustment);
      // The outline's corner radius shrinks by the same amount as the inset, so its curves share
      // centers with the fill's; with a 4-wide pen, the outline has radius 23 on a rectangle inset
      // by 2.
      RectangleGeometry outlineGeometry = new RectangleGeometry(rect, 25 - adjustment, 25 - adjustment);

      dc.DrawGeometry(BackgroundColorBrush, null, fillGeometry);
      dc.DrawGeometry(null, OutlinePen, outlineGeometry);
    }
  }
}
