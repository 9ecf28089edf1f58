/*
 * Paints the canvas with a light-grey grid. The grid is a frozen tiled DrawingBrush whose one-inch
 * cell has lines at its edges and at its quarter, half and three-quarter marks. Draw fills a
 * rectangle the size fixed at construction, so a resized canvas needs a new instance.
 */
using System.Windows;
using System.Windows.Media;

namespace SynoDor
{
  internal class GridLines
  {
    /// <summary>
    /// Cell side in drawing units; the tile viewport comes from MyMath.InchesToDiu(1), and
    /// Stretch.None keeps the drawing at this size inside each tile.
    /// </summary>
    private const double _squareSide = 96;
    private readonly Brush _brush;
    private Size _canvasSize;

    public GridLines(Size canvasSize)
    {
      _canvasSize = canvasSize;
      _brush = CreateGridBrush(new Size(MyMath.InchesToDiu(1), MyMath.InchesToDiu(1)));
    }

    private static Brush CreateGridBrush(Size tileSize)
    {
      var lightPenColor = new SolidColorBrush(Color.FromRgb(221, 221, 221));
      lightPenColor.Freeze();
      // Both names refer to one brush, so every line has the same grey. Only the thickness varies:
      // 0.5 at the edges and the half mark, 0.25 at the quarter marks.
      var darkPenColor = lightPenColor;

      var dg = new DrawingGroup();
      dg.Children.Add(CreateGeometryDrawing(0, darkPenColor, 0.5));
      dg.Children.Add(CreateGeometryDrawing(_squareSide/4, lightPenColor, 0.25));
      dg.Children.Add(CreateGeometryDrawing(_squareSide/2, lightPenColor, 0.5));
      dg.Children.Add(CreateGeometryDrawing(_squareSide/4*3, lightPenColor, 0.25));
      dg.Children.Add(CreateGeometryDrawing(_squareSide, darkPenColor, 0.5));

      var b = new DrawingBrush
      {
        Stretch = Stretch.None,
        TileMode = TileMode.Tile,
        Viewport = new Rect(tileSize),
        ViewportUnits = BrushMappingMode.Absolute,
        Drawing = dg
      };
      // Freezing makes the brush unmodifiable from here on, which lets one instance be reused for
      // every render.
      b.Freeze();
      return b;
    }

    /// <summary>
    /// Draws one vertical and one horizontal line at the same offset. An offset of 48 crosses the
    /// cell centre, and offsets 0 and 96 fall on the cell edge shared with the next tile.
    /// </summary>
    private static GeometryDrawing CreateGeometryDrawing(double posInSquare, SolidColorBrush penColor, double penThickness)
    {
      var p1 = new Point(posInSquare, 0);
      var p2 = new Point(posInSquare, _squareSide);
      var p3 = new Point(0, posInSquare);
      var p4 = new Point(_squareSide, posInSquare);

      GeometryCollection gc = new GeometryCollection { new LineGeometry(p1, p2), new LineGeometry(p3, p4) };
      var gd = new GeometryDrawing(null,
        new Pen(penColor, penThickness),
        new GeometryGroup { Children = gc });
      gd.Freeze();
      return gd;
    }
   
    public void Draw(DrawingContext dc)
    {
        dc.DrawRectangle(_brush, null, new Rect(0, 0, _canvasSize.Width, _canvasSize.Height));
    }
  }
}
