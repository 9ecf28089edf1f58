/*
 * Draws a label sheet preview as two DrawingVisuals: the page with a drop shadow, then the labels
 * as rounded rectangles, all at full size in device-independent units. The element exposes the
 * visuals through VisualChildrenCount and GetVisualChild, so their list order sets the drawing
 * order and the labels appear over the page.
 */
using System.Windows;
using System.Windows.Media;

namespace SynoDor
{
    internal class LabelPreview : FrameworkElement
    {
        private readonly bool _isCustomLayout;
        List<DrawingVisual> _visuals = new List<DrawingVisual>();

        public LabelPreview(LabelLayout label, bool isCustom)
        {
            // This flag must be set before CreateLabelsVisual reads it.
            _isCustomLayout = isCustom;
            _visuals.Add(CreatePageOutlineVisual(label));
            _visuals.Add(CreateLabelsVisual(label));
        }

        DrawingVisual CreatePageOutlineVisual(LabelLayout label)
        {
            LinearGradientBrush brush = new LinearGradientBrush(
                       Color.FromRgb(235, 235, 235),
                       Color.FromRgb(247, 247, 247),
                       new System.Windows.Point(0, 0),
                       new System.Windows.Point(1, 1));
            // Freezing makes the brush read-only.
            brush.Freeze();

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {

                var pageWidth = label.PageWidth;
                var pageHeight = label.PageHeight;

                Rect rect = new Rect(0, 0, MyMath.InchesToDiu(pageWidth), MyMath.InchesToDiu(pageHeight));
                drawingContext.DrawRectangle(brush, new Pen(Brushes.Gray, 1), rect);
                visual.Effect = new System.Windows.Media.Effects.DropShadowEffect { BlurRadius = 18, ShadowDepth = 0, Opacity = 0.5, Color = Colors.DimGray };
            }
            return visual;
        }

        DrawingVisual CreateLabelsVisual(LabelLayout label)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {

                // Custom layouts draw as many labels as fit, computed from the dimensions; others
                // use the stored counts.
                int downCount = this._isCustomLayout ? label.DownCalculated : label.Down;
                int acrossCount = this._isCustomLayout ? label.AcrossCalculated : label.Across;
                for (int row = 0; row < downCount; row++)
                {
                    for (int col = 0; col < acrossCount; col++)
                    {
                        // These are the same positions LabelLayout.LabelLeftTopOnPage computes.
                        double left = MyMath.InchesToDiu(label.SideMargin) + col * MyMath.InchesToDiu(label.HorizontalPitch);
                        double top = MyMath.InchesToDiu(label.TopMargin) + row * MyMath.InchesToDiu(label.VerticalPitch);
                        Rect rect = new Rect(left, top, MyMath.InchesToDiu(label.LabelWidth), MyMath.InchesToDiu(label.LabelHeight));
                        // The corner radius is kept in inches and converted here for both axes.
                        context.DrawRoundedRectangle(Brushes.White, new Pen(Brushes.Gray, 1), rect, label.CornerRadius * MyMath.InchesToDiu(1), label.CornerRadius * MyMath.InchesToDiu(1));
                    }
                }
            }
            return visual;
        }

        // Provide a required override for the VisualChildrenCount property.
        protected override int VisualChildrenCount => _visuals.Count;

        // Provide a required override for the GetVisualChild method.
        protected override Visual GetVisualChild(int index)
        {
            // Index 0 is the page and index 1 is the labels, in the order the constructor added
            // them.
            return _visuals[index];
        }
    }
}
