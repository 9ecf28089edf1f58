/*
 * Lets the user drag either end of a line object on a zoomable canvas. Two round thumbs sit
 * centred on the line's PointA and PointB. Each DragDelta may snap the moved end level or plumb
 * with the other end, turns the screen drag into canvas units and hands it to ResizeHorizontal and
 * ResizeVertical. Those helpers edit the points by ref and shift the object's Canvas Left/Top and
 * Width/Height, so the other end keeps its canvas place even when the ends cross.
 * GetDesiredTransform counter-scales the thumbs so they keep one screen size at any zoom.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SynoDor {
	class LineResizingAdorner : AResizingAdorner {
		private readonly LineObject _theLineObject;
		private readonly Thumb _thumbA;
		private readonly Thumb _thumbB;
		/// <summary>
		/// Zoom last applied to the thumb transforms; at 1.0 no counter-scale is set until the zoom
		/// first differs from 1.
		/// </summary>
		private double _prevZoom = 1.0;

		public LineResizingAdorner(ACanvasObject canvasObject) : base(canvasObject) {
			// The handlers read and write this object's PointA and PointB fields directly, through
			// ref parameters, so the edits land in the line object itself.
			_theLineObject = canvasObject as LineObject;

			_thumbA = new ResizingThumbRound(Cursors.Cross);
			_thumbB = new ResizingThumbRound(Cursors.Cross);

			TheVisualChildren.Add(_thumbA);
			TheVisualChildren.Add(_thumbB);

			// Both thumbs share one handler, which tells them apart by sender; UnhookEvents
			// removes the same subscriptions.
			foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
				thumb.DragDelta += ThumbDragDelta;
			}
		}

		public override void UnhookEvents() {
			foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
				thumb.DragDelta -= ThumbDragDelta;
			}
		}

		public override GeneralTransform GetDesiredTransform(GeneralTransform transform) {
			//we need these adorners to stay same size regardles of zoom
			if(!MyMath.AreEqual(TheCanvas.ZoomRatio, _prevZoom)) {
				// At zoom 2 the ratio is 0.5, so each thumb shows at its normal screen size; the
				// centred origin keeps it on its endpoint.
				double ratio = 1 / TheCanvas.ZoomRatio;
				foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
					thumb.RenderTransform = new ScaleTransform(ratio, ratio);
					thumb.RenderTransformOrigin = new Point(0.5, 0.5);
				}
				_prevZoom = TheCanvas.ZoomRatio;
			}
			return base.GetDesiredTransform(transform);
		}

		private void ThumbDragDelta(object sender, DragDeltaEventArgs args) {
			double minSnapThreshold = 10.0;    //because of zooming, we need to enlarge snap threshold on zoom
			Thumb thumb = sender as Thumb;
			if(thumb == null) return;

			double verticalChange = args.VerticalChange;
			double horizontalChange = args.HorizontalChange;

			double verticalDiff = _theLineObject.PointA.Y - _theLineObject.PointB.Y;
			double horizontalDiff = _theLineObject.PointA.X - _theLineObject.PointB.X;

			//snap to other vertical or horizontal
			if(thumb.Equals(_thumbA)) {
				// Snap only when the ends are already within 10 units and the drag step is small
				// in screen terms (10 × zoom), so a fast drag can still pull away from level. The
				// gap is in canvas units, so it is scaled to screen terms like the drag step.
				if(Math.Abs(verticalDiff) < minSnapThreshold && Math.Abs(verticalChange) < minSnapThreshold * TheCanvas.ZoomRatio)
					verticalChange = -verticalDiff * TheCanvas.ZoomRatio;
				if(Math.Abs(horizontalDiff) < minSnapThreshold && Math.Abs(horizontalChange) < minSnapThreshold * TheCanvas.ZoomRatio)
					horizontalChange = -horizontalDiff * TheCanvas.ZoomRatio;

				// The changes are treated as screen units, and dividing by ZoomRatio gives canvas
				// units. With A.Y = 103, B.Y = 100 at zoom 2, the snap sets the change to -6,
				// which becomes -3 and lands A level with B.
				ResizeVertical(ref _theLineObject.PointA, ref _theLineObject.PointB, verticalChange / TheCanvas.ZoomRatio);
				ResizeHorizontal(ref _theLineObject.PointA, ref _theLineObject.PointB, horizontalChange / TheCanvas.ZoomRatio);

			
			} else {
				// For thumb B the gap A minus B already points from B toward A, so it is used
				// without the sign flip.
				if(Math.Abs(verticalDiff) < minSnapThreshold && Math.Abs(verticalChange) < minSnapThreshold * TheCanvas.ZoomRatio)
					verticalChange = verticalDiff * TheCanvas.ZoomRatio;
				if(Math.Abs(horizontalDiff) < minSnapThreshold && Math.Abs(horizontalChange) < minSnapThreshold * TheCanvas.ZoomRatio)
					horizontalChange = horizontalDiff * TheCanvas.ZoomRatio;

				ResizeVertical(ref _theLineObject.PointB, ref _theLineObject.PointA, verticalChange / TheCanvas.ZoomRatio);
				ResizeHorizontal(ref _theLineObject.PointB, ref _theLineObject.PointA, horizontalChange / TheCanvas.ZoomRatio);


			}


		}

		/// <summary>
		/// Moves the dragged end by horzChange canvas units. If it is the left end, Left moves with
		/// it and the other end's local X shrinks to stay put; past the other end, the rest goes
		/// into the dragged end's X. E.g. ends at 0 and 100, width 100, drag +130: Left +100, other
		/// X 0, width 0, then dragged X 30, width 30. A right-hand end works the mirror way.
		/// </summary>
		private void ResizeHorizontal(ref Point currentPoint, ref Point otherPoint, double horzChange) {
			if(MyMath.EqualsZero(horzChange)) return;

			double currentDiff = otherPoint.X - currentPoint.X;

			if(currentDiff > 0) {
				//moving this thumb to the right
				if(horzChange < currentDiff) {
						MoveThumbHorzChangingLeft(ref otherPoint, horzChange);
				} else {
						MoveThumbHorzChangingLeft(ref otherPoint, currentDiff);
						MoveThumbHorzNotChangingLeft(ref currentPoint, horzChange - currentDiff);
				}
			} else {
				//moving this thumb to the left
				if(horzChange >= currentDiff)
				{
					MoveThumbHorzNotChangingLeft(ref currentPoint, horzChange);
				} else {
					MoveThumbHorzNotChangingLeft(ref currentPoint, currentDiff);
					MoveThumbHorzChangingLeft(ref otherPoint, horzChange - currentDiff);
				}
			}
		}

		/// <summary>
		/// Shifts Left by dist and pulls the other end's local X back by the same amount so it
		/// keeps its canvas place; the width shrinks by dist and is set only when it stays
		/// non-negative.
		/// </summary>
		private void MoveThumbHorzChangingLeft(ref Point otherPoint, double dist) {
			Canvas.SetLeft(_theLineObject, Canvas.GetLeft(_theLineObject) + dist);
			otherPoint.X -= dist;

			double width = _theLineObject.Width - dist;
			if(width >= 0) _theLineObject.SetWidth(width);
		}

		/// <summary>
		/// Moves only the dragged right-hand end and grows the width with it; Left stays.
		/// </summary>
		private void MoveThumbHorzNotChangingLeft(ref Point currentPoint, double dist) {
			currentPoint.X += dist;

			double width = _theLineObject.Width + dist;
			if(width >= 0) _theLineObject.SetWidth(width);
		}

		/// <summary>
		/// Same scheme as ResizeHorizontal on the Y axis, with Canvas Top and Height in place of
		/// Left and Width.
		/// </summary>
		private void ResizeVertical(ref Point currentPoint, ref Point otherPoint, double vertChange) {
			if(MyMath.EqualsZero(vertChange)) return;

			double currentDiff = otherPoint.Y - currentPoint.Y;

			if(currentDiff > 0) {
				//moving this thumb to the down
				if(vertChange < currentDiff) {
					MoveThumbVertChangingTop(ref otherPoint, vertChange);
				} else {
					MoveThumbVertChangingTop(ref otherPoint, currentDiff);
					MoveThumbVertNotChangingTop(ref currentPoint, vertChange - currentDiff);
				}
			} else {
				//moving this thumb to the up
				if(vertChange >= currentDiff) {
					MoveThumbVertNotChangingTop(ref currentPoint, vertChange);
				} else {
					MoveThumbVertNotChangingTop(ref currentPoint, currentDiff);
					MoveThumbVertChangingTop(ref otherPoint, vertChange - currentDiff);
				}
			}
		}

		private void MoveThumbVertChangingTop(ref Point otherPoint, double dist) {
			Canvas.SetTop(_theLineObject, Canvas.GetTop(_theLineObject) + dist);
			otherPoint.Y -= dist;

			double height = _theLineObject.Height - dist;
			if(height >= 0) _theLineObject.SetHeight(height);
		}

		private void MoveThumbVertNotChangingTop(ref Point currentPoint, double dist) {
			currentPoint.Y += dist;

			double height = _theLineObject.Height + dist;
			if(height >= 0) _theLineObject.SetHeight(height);
		}

		protected override Size ArrangeOverride(Size finalSize) {
			//this puts thumb in the middle of the point
			_thumbA.Arrange(new Rect(_theLineObject.PointA.X - RoundThumbWidth / 2, _theLineObject.PointA.Y - RoundThumbWidth / 2, RoundThumbWidth, RoundThumbWidth));
			_thumbB.Arrange(new Rect(_theLineObject.PointB.X - RoundThumbWidth / 2, _theLineObject.PointB.Y - RoundThumbWidth / 2, RoundThumbWidth, RoundThumbWidth));

			return finalSize;
		}
	}
}
