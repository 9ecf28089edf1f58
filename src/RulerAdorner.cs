/*
 * Draws a horizontal ruler along the top and a vertical ruler along the left of a scroll viewer's
 * viewport, with a shared corner square. Both rulers read the canvas zoom at render time to pick
 * their tick spacing, and both are shifted by the offsets that SetPosition stores. After a change
 * to the offsets or the zoom, only an invalidation is needed, so that OnRender redraws both
 * rulers.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SynoDor
{
	/// <summary>
	/// An addorner that draws 
	///		1) a horizontal and 
	///		2) a vertical ruler, 
	/// that both surround a target element (in our case the Canvas is surrounded by the rulers).
	/// </summary>
	class RulerAdorner : Adorner
	{
		private double 				_horzOffset;
		private double 				_vertOffset;
	
		/// <summary>
		/// Tick lengths by level: index 0 marks every minor-th tick, which is the numbered one, and
		/// each later index marks ticks at half the previous interval. Six entries cover the
		/// deepest case, minor 32, whose levels are 32, 16, 8, 4, 2 and 1.
		/// </summary>
		private readonly double[] 	_tickLengths = { 20, 14, 10, 7, 4, 2 };
		private readonly Pen 		_pen;
        
		private readonly Typeface 	_digitTypeface = new Typeface(new FontFamily("Microsoft Sans Serif"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

		private readonly ScrollViewer 	_scroller;
        private readonly MyCanvas 		_canvas;
        
		private readonly Brush 			_rulerBackBrush;
		
		/// <summary>
		/// Thickness of both rulers and side of the corner square; ticks and digits are drawn only
		/// beyond this distance from the viewport edge.
		/// </summary>
		public static readonly double 	RulerHeight = 22.5;

		public RulerAdorner(ScrollViewer theElementUnder, MyCanvas canvas) : base(theElementUnder)
		{
			SnapsToDevicePixels = true;

			_scroller 		= theElementUnder;
			_canvas 		= canvas;
			_pen 			= new Pen { Brush = Brushes.Gray, Thickness = 1.0 };
			_pen.Freeze();

			_rulerBackBrush	= new SolidColorBrush(Color.FromArgb(255, 241, 241, 241));
			_rulerBackBrush.Freeze();
        }
        
		#region RulerDrawing

		protected override void OnRender(DrawingContext dc)
		{
			DrawHorizontalRuler(dc);
			DrawVerticalRuler(dc);
			
			base.OnRender(dc);
		}

        /// <summary>
        /// Draws the horizontal ruler from top left to right.
        /// 
        ///     (1) draw rect
        ///     (2) draw lines and digits
        /// </summary>
		/// <param name="dc"></param>
		private void DrawHorizontalRuler(DrawingContext dc)
		{
			double w 		= _scroller.ViewportWidth;
			
			// Nothing is drawn when the viewport is no wider than the corner square.
			if(w <= RulerHeight)
				return;

			Rect rctop 		= new Rect(RulerHeight, 0, w - RulerHeight, RulerHeight);
			double zoomRatio 	= _canvas.ZoomRatio;

			// Number of ticks per 96-unit major interval, doubling as zoom grows: at zoom 1.5,
			// minor is 16, so tickSpacing is 144 / 16 = 9.
			int   minor = zoomRatio > 2 ? 32 : (zoomRatio > 1 ? 16 : (zoomRatio > 0.75 ? 8 : (zoomRatio > 0.5 ? 4 : zoomRatio > 0.2 ? 2 : 1)));

			double tickSpacing = (96.0 * zoomRatio) / minor;

			// Guidelines at half-unit positions align the 1-unit gray lines to device pixels, so
			// they render sharp instead of spread over two pixels.
			GuidelineSet guidelineSet = new GuidelineSet();

			guidelineSet.GuidelinesY.Add(RulerHeight + 0.5);
			guidelineSet.GuidelinesX.Add(RulerHeight + 0.5);

			for(double x = 0.5; x < w; x += tickSpacing)
				guidelineSet.GuidelinesX.Add(x);

			dc.PushGuidelineSet(guidelineSet);

			dc.DrawRectangle(_rulerBackBrush, null, rctop);
			dc.DrawLine(_pen, rctop.BottomLeft, rctop.BottomRight);

			//
			// From top-left to the right.
			//

			// Draw square in the corner
			dc.DrawRectangle(_rulerBackBrush, null, new Rect(0, 0, RulerHeight, RulerHeight));
			// Steps back from the offset by whole major intervals, so the first tick lies before
			// the left edge and labels count up from -digits. With offset 30, spacing 9 and minor
			// 16, digits is 4 and the start is -546, giving major ticks at -546, -402, -258, -114
			// and 30, labeled 4, 3, 2, 1 and 0.
			int digits = Math.Max((int)(_horzOffset / tickSpacing) + 1, 0);
			int digitsInit = -digits;
			double xPos = _horzOffset - tickSpacing * digits * minor ;
			int cnt = 0;

			// Drawing strokes
			for(double x = xPos; x < w; x += tickSpacing)
			{
				int strokeIndex = 0;

				// Picks the longest tick whose interval divides cnt: j halves from minor, and
				// strokeIndex counts the halvings into _tickLengths. Because j == 1 divides every
				// cnt, every tick gets a length.
				for(int j = minor; j > 0; j /= 2)
				{
					if(cnt % j == 0)
					{
						// from scroll line
						if(x > RulerHeight)
						{
							// Draw marks
							double tickLength = _tickLengths[strokeIndex];
							DrawTickHorizontal(dc, tickLength, x);

							// Draw digits
							if(j == minor)
								DrawDigitHorizontal(dc, digitsInit, x);
						}
						
						// The label counter advances even for ticks hidden under the corner, which
						// keeps each label tied to its distance from the offset.
						if(j == minor) 
                            digitsInit++;

                        break;
					}
					if(j == 1)
						break;
					
					strokeIndex++;
				}
				cnt++;
			}
		}

		private void DrawTickHorizontal(DrawingContext dc, double tickLength, double xpos)
		{
			Point tickStart = new Point(xpos, RulerHeight - tickLength);
			Point tickEnd = new Point(xpos, RulerHeight);
			dc.DrawLine(_pen, tickStart, tickEnd);
		}

		private void DrawTickVertical(DrawingContext dc, double tickLength, double ypos)
		{
			Point tickStart = new Point(RulerHeight - tickLength, ypos);
			Point tickEnd = new Point(RulerHeight, ypos);
			dc.DrawLine(_pen, tickStart, tickEnd);
		}

		private void DrawDigitHorizontal(DrawingContext dc, int digits, double xPos)
		{
			// Digits sit at the top of the longest tick, 2 units past it. The sign is dropped, so
			// positions before the origin show positive numbers.
			double yPos = RulerHeight - _tickLengths[0];
			xPos += 2;
			FormattedText digitalText = new FormattedText(Math.Abs(digits).ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, _digitTypeface, 9, Brushes.Black);
			dc.DrawText(digitalText, new Point(xPos, yPos));
		}

		private void DrawDigitVertical(DrawingContext dc, int digits, double yPos)
		{
			double xPos = RulerHeight - _tickLengths[0];
			yPos += 2;
			FormattedText digitalText = new FormattedText(Math.Abs(digits).ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, _digitTypeface, 9, Brushes.Black);
			dc.DrawText(digitalText, new Point(xPos, yPos));
		}
		
		/// <summary>
		/// Mirrors DrawHorizontalRuler along the y axis, with the same minor, spacing and labeling.
		/// The corner square is drawn only by the horizontal ruler.
		/// </summary>
		private void DrawVerticalRuler(DrawingContext dc)
		{
			double h = _scroller.ViewportHeight;
			
			if(h <= RulerHeight)
				return;
			
			Rect rcleft 		= new Rect(0, 0 + RulerHeight, RulerHeight, h - RulerHeight);
			double zoomRatio 	= _canvas.ZoomRatio;

			int minor = zoomRatio > 2 ? 32 : (zoomRatio > 1 ? 16 : (zoomRatio > 0.75 ? 8 : (zoomRatio > 0.5 ? 4 : zoomRatio > 0.2 ? 2 : 1)));

			double tickSpacing = (96.0 * zoomRatio) / minor;

			GuidelineSet guidelineSet = new GuidelineSet();
			guidelineSet.GuidelinesY.Add(RulerHeight + 0.5);

			for(double y = 0.5; y < h; y += tickSpacing)
				guidelineSet.GuidelinesY.Add(y);
			dc.PushGuidelineSet(guidelineSet);

			dc.DrawRectangle(_rulerBackBrush, null, rcleft);
			dc.DrawLine(_pen, rcleft.TopRight, rcleft.BottomRight);

			int digits = Math.Max((int)(_vertOffset / tickSpacing) + 1, 0);
			int digitsInit = -digits;
			double yPos = _vertOffset - tickSpacing * digits * minor;
			int cnt = 0;

			for(double y = yPos; y < h; y += tickSpacing)
			{
				int strokeIndex = 0;

				for(int j = minor; j > 0; j /= 2)
				{
					if(cnt % j == 0)
					{
						double tickLength = _tickLengths[strokeIndex];
						
						if(y > RulerHeight)
						{
							DrawTickVertical(dc, tickLength, y);

							if(j == minor)
								DrawDigitVertical(dc, digitsInit, y);
                        }
						
                        if(j == minor) 
                            digitsInit++;

						break;
					}
					if(j == 1)
						break;
					strokeIndex++;
				}
				
				cnt++;
			}
		}

        protected override Size ArrangeOverride(Size finalSize)
		{
			return finalSize;
		}
        
		/// <summary>
		/// Zoom is read from the canvas during rendering, so invalidating is enough to redraw with
		/// the new spacing.
		/// </summary>
		public void RedrawWithNewZoomLevel()
		{
			InvalidateVisual();
		}

		/// <summary>
		/// The offsets are the viewport positions where label 0 appears on each ruler.
		/// </summary>
		public void SetPosition(double labelPosX, double labelPosY)
		{
			_horzOffset = labelPosX;
			_vertOffset = labelPosY;
			InvalidateVisual();
		}

		#endregion
	}
}
