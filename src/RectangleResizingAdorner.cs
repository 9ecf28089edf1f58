/*
 * Resizes the whole canvas selection from eight handles around one adorned object. At drag start
 * every selected object is snapshotted, and its rectangle and barcode sizes are saved for the
 * completion command. Each drag step takes the total mouse offset since mouse-down and maps the
 * grabbed handle through the adorned object's rotation to the sides being moved. It then sends
 * each object's new shown rectangle to ResizeNew. Drag completion hands the selection and the
 * saved values to ResizeObjectsComplete. Zoom changes counter-scale the handles and outline so
 * they keep their screen size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SynoDor {
	/// <summary>
	/// Snapshot of one selected object taken at drag start, so every drag step works from the same
	/// starting rectangle, not from the previous step's result.
	/// </summary>
	class CanvasObjectForResizing {
		public ACanvasObject ACanvasObject { get; private set; }
		public Rect OriginalPosition { get; }
		/// <summary>
		/// Rectangle as it appears on screen: for 90° and 270° width and height swap about the same
		/// centre, e.g. 40 × 20 at (0, 0) becomes 20 × 40 at (10, -10).
		/// </summary>
		public Rect OriginalPositionAsShown { get; }
		public Point OriginalCenterPoint { get; }

		public CanvasObjectForResizing(ACanvasObject aco) {
			ACanvasObject = aco;
			OriginalPosition =  new Rect(Canvas.GetLeft(aco), Canvas.GetTop(aco), aco.Width, aco.Height);
			OriginalCenterPoint = new Point(OriginalPosition.Left + OriginalPosition.Width/2, OriginalPosition.Top + OriginalPosition.Height/2);
			switch (aco.RotatedDegrees) {
				case RotateDegrees.None:
				case RotateDegrees.Rotate180:
					OriginalPositionAsShown = OriginalPosition;
					break;
				case RotateDegrees.Rotate90:
				case RotateDegrees.Rotate270:
					OriginalPositionAsShown = new Rect(OriginalCenterPoint.X - OriginalPosition.Height/2,
					                                   OriginalCenterPoint.Y - OriginalPosition.Width/2,
					                                   OriginalPosition.Height,
					                                   OriginalPosition.Width);
					break;
				// Any other rotation value has no shown rectangle and throws.
				default:
					throw new ArgumentOutOfRangeException();
			}

			
		}
	}

	class RectangleResizingAdorner : AResizingAdorner {
		/// <summary>
		/// Handle grabbed in the current drag, set at drag start and read on every step.
		/// </summary>
		private ResizingThumbPosition _resizingThumbPosition;
		private List<CanvasObjectForResizing> _canvasObjectsForResizing;


		private Rectangle _outlineRect;

		private Thumb _topLeftThumb;
		private Thumb _topRightThumb;
		private Thumb _bottomLeftThumb;
		private Thumb _bottomRightThumb;
		private Thumb _topThumb;
		private Thumb _rightThumb;
		private Thumb _bottomThumb;
		private Thumb _leftThumb;

		//for pixel  - based adorners there will be tiny spacing between adorner outline and object for easier resizing
		private const double MarginAt100Perc = 0.0;
		/// <summary>
		/// Gap between the object and its outline and handles; scaled by 1/zoom so it holds a fixed
		/// screen size.
		/// </summary>
		private double _margin = MarginAt100Perc;

		private Point _mouseDownPoint;
		/// <summary>
		/// Rectangle of each selected object at drag start, in selection order, for the completion
		/// command.
		/// </summary>
		private readonly List<Rect> _oldPositions = new List<Rect>();
		/// <summary>
		/// X dimension (X) and bar height (Y) of each object at drag start, in the same order; a drag
		/// changes these on a barcode, and (0, 0) stands for any other object.
		/// </summary>
		private readonly List<Point> _oldBarcodeSizes = new List<Point>();

		private double _prevZoom = 1.0;

		public RectangleResizingAdorner(ACanvasObject canvasObject) : base(canvasObject) {
			// A 2D barcode gets only the four corner handles as visual children, so the hookup
			// below and SetRegularStyle, which walk the children, skip the side handles.
			BuildThumbs(canvasObject is TwoDBarcodeObject);

			foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
				thumb.DragStarted += ThumbDragStarted;
				thumb.DragCompleted += ThumbDragCompleted;
				thumb.DragDelta += ThumbDragDelta;

				//hide if necessary
				thumb.Visibility = canvasObject.ShowResizingNubs ? Visibility.Visible : Visibility.Hidden;
			}

			// Runs after BuildThumbs because it sets the stroke of the outline that BuildThumbs
			// creates.
			SetRegularStyle();
		}

		public override void UnhookEvents() {
			foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
				thumb.DragStarted -= ThumbDragStarted;
				thumb.DragCompleted -= ThumbDragCompleted;
				thumb.DragDelta -= ThumbDragDelta;
			}
		}

		public void SetRegularStyle() {
			foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
				if(thumb is ResizingThumbSquare)
					thumb.Style = FindResource("ResizingThumbSquare") as Style;
				else if(thumb is ResizingThumbRound)
					thumb.Style = FindResource("ResizingThumbRound") as Style;
				
			}

			_outlineRect.Stroke = AppConstants.AdornerOutlineBrushRegular;
		}

		private void BuildThumbs(bool cornerThumbsOnly) {
			SolidColorBrush brush = TheCanvasObject.AdornerBrush;

			// The outline is not hit-testable, so it never takes mouse input meant for the handles
			// or the object.
			_outlineRect = new Rectangle {
				Stroke = brush,
				StrokeThickness = 1.0,
				SnapsToDevicePixels = true,
				IsHitTestVisible = false
			};
			TheVisualChildren.Add(_outlineRect);

			_topLeftThumb = new ResizingThumbRound(Cursors.SizeNWSE);
			_topRightThumb = new ResizingThumbRound(Cursors.SizeNESW);
			_bottomLeftThumb = new ResizingThumbRound(Cursors.SizeNESW);
			_bottomRightThumb = new ResizingThumbRound(Cursors.SizeNWSE);
			_topThumb = new ResizingThumbSquare(Cursors.SizeNS);
			_bottomThumb = new ResizingThumbSquare(Cursors.SizeNS);
			_leftThumb = new ResizingThumbSquare(Cursors.SizeWE);
			_rightThumb = new ResizingThumbSquare(Cursors.SizeWE);

			TheVisualChildren.Add(_topLeftThumb);
			TheVisualChildren.Add(_topRightThumb);
			TheVisualChildren.Add(_bottomLeftThumb);
			TheVisualChildren.Add(_bottomRightThumb);

			if (!cornerThumbsOnly) {
				TheVisualChildren.Add(_topThumb);
				TheVisualChildren.Add(_bottomThumb);
				TheVisualChildren.Add(_leftThumb);
				TheVisualChildren.Add(_rightThumb);
			}
		}

		public void AdjustCursorsForRotation(RotateDegrees degrees) {
			// For quarter turns each handle gets the cursor of the other orientation: the diagonal
			// cursors NWSE and NESW swap, and so do the side cursors NS and WE.
			switch(degrees) {
				case  RotateDegrees.None:
				case  RotateDegrees.Rotate180:
					_topLeftThumb.Cursor = Cursors.SizeNWSE;
					_bottomRightThumb.Cursor = Cursors.SizeNWSE;
					_topRightThumb.Cursor = Cursors.SizeNESW;
					_bottomLeftThumb.Cursor = Cursors.SizeNESW;
					_topThumb.Cursor = Cursors.SizeNS;
					_bottomThumb.Cursor = Cursors.SizeNS;
					_leftThumb.Cursor = Cursors.SizeWE;
					_rightThumb.Cursor = Cursors.SizeWE;
					break;
				case RotateDegrees.Rotate90:
				case RotateDegrees.Rotate270:
					_topLeftThumb.Cursor = Cursors.SizeNESW;
					_bottomRightThumb.Cursor = Cursors.SizeNESW;
					_topRightThumb.Cursor = Cursors.SizeNWSE;
					_bottomLeftThumb.Cursor = Cursors.SizeNWSE;
					_topThumb.Cursor = Cursors.SizeWE;
					_bottomThumb.Cursor = Cursors.SizeWE;
					_leftThumb.Cursor = Cursors.SizeNS;
					_rightThumb.Cursor = Cursors.SizeNS;
					break;
				default:
					throw new ArgumentException();
			}
		}

		public override GeneralTransform GetDesiredTransform(GeneralTransform transform) {
			//we need these adorners to stay same size regardles of zoom
			if(!MyMath.AreEqual(TheCanvas.ZoomRatio, _prevZoom)) {
				// At zoom 2 the margin and the ratio are halved in canvas units, keeping the
				// outline, margin and handles the same on screen as at zoom 1.
				_margin = MarginAt100Perc / TheCanvas.ZoomRatio;

				double ratio = 1 / TheCanvas.ZoomRatio;
				// BuildThumbs adds the outline before any handle, so child 0 is that rectangle.
				if(TheVisualChildren[0] is Rectangle rect)
					rect.StrokeThickness = ratio;

				foreach(Thumb thumb in TheVisualChildren.OfType<Thumb>()) {
					thumb.RenderTransform = new ScaleTransform(ratio, ratio);
					thumb.RenderTransformOrigin = new Point(0.5, 0.5);
				}
				_prevZoom = TheCanvas.ZoomRatio;
			}
			return base.GetDesiredTransform(transform);
		}

		

		/// <summary>
		/// Maps the grabbed handle to its screen position; a thumb matching none of the eight
		/// leaves None, which GetResizingDirection turns into no size or position change.
		/// </summary>
		private void SaveResizingThumbPos(Thumb thumb) {
			ResizingThumbPosition thumbPosition = ResizingThumbPosition.None;

			if(thumb.Equals(_topLeftThumb)) thumbPosition = ResizingThumbPosition.TopLeft;
			else if(thumb.Equals(_topThumb)) thumbPosition = ResizingThumbPosition.TopCenter;
			else if(thumb.Equals(_topRightThumb)) thumbPosition = ResizingThumbPosition.TopRight;
			else if(thumb.Equals(_leftThumb)) thumbPosition = ResizingThumbPosition.MiddleLeft;
			else if(thumb.Equals(_rightThumb)) thumbPosition = ResizingThumbPosition.MiddleRight;
			else if(thumb.Equals(_bottomLeftThumb)) thumbPosition = ResizingThumbPosition.BottomLeft;
			else if (thumb.Equals(_bottomThumb)) thumbPosition = ResizingThumbPosition.BottomCenter;
			else if(thumb.Equals(_bottomRightThumb)) thumbPosition = ResizingThumbPosition.BottomRight;

			_resizingThumbPosition = thumbPosition;
		}

		private void ThumbDragStarted(object sender, DragStartedEventArgs args) {
			Thumb thumb = sender as Thumb;
			if(thumb == null) return;

			SaveResizingThumbPos(thumb);
			// Resize measures the whole drag from this point, so each step recomputes from the
			// snapshots rather than adding up deltas.
			_mouseDownPoint = Mouse.GetPosition(TheCanvas);
			_oldPositions.Clear();
			_oldBarcodeSizes.Clear();
			_canvasObjectsForResizing = new List<CanvasObjectForResizing>();

			// Every selected object is recorded, not only the adorned one, and the three lists
			// stay index-aligned with the selection.
			foreach(ACanvasObject aco in TheCanvas.TheCanvasSelection.SelectedCanvasObjects) {
				Rect rect = new Rect(Canvas.GetLeft(aco), Canvas.GetTop(aco), aco.Width, aco.Height);
				_oldPositions.Add(rect);
				_oldBarcodeSizes.Add(aco is ABarcodeObject barcode ? new Point(barcode.XDimension, barcode.BarcodeHeight) : new Point());

				_canvasObjectsForResizing.Add(new CanvasObjectForResizing(aco));
			}
		}

		private void ThumbDragCompleted(object sender, DragCompletedEventArgs args) {
				// The tuple holds this adorner's own lists, not copies, paired by index with
				// SelectedCanvasObjects; the next ThumbDragStarted clears and refills those lists.
				Tuple<List<ACanvasObject>, List<Rect>, List<Point>> tuple = new Tuple<List<ACanvasObject>, List<Rect>, List<Point>>(TheCanvas.TheCanvasSelection.SelectedCanvasObjects, _oldPositions, _oldBarcodeSizes);
				TheMainWindow.ResizeObjectsComplete.Execute(tuple, null);
		}

		private void ThumbDragDelta(object sender, DragDeltaEventArgs args) {
			// The drag arguments go unused; Resize reads the mouse and keyboard itself.
			if(!(sender is Thumb)) return;

			Resize();	
		}

		private void Resize() {
			bool shiftDown = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
			bool ctrlDown = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;


			Point currentPosition = Mouse.GetPosition(TheCanvas);
			// Total offset since mouse-down, measured relative to TheCanvas.
			double fullHorzChange = currentPosition.X - _mouseDownPoint.X;
			double fullVertChange = currentPosition.Y - _mouseDownPoint.Y;

			double widthChange = 0;
			double heightChange = 0;
			double leftChange = 0;
			double topChange = 0;

			ResizingDirection resizingDirection = GetResizingDirection(_resizingThumbPosition, TheCanvasObject.RotatedDegrees);

			// Dragging the left side 15 to the left gives widthChange 15 and leftChange 15, so the
			// left edge goes 15 left while the right edge stays.
			if(resizingDirection.HasFlag(ResizingDirection.Left)) {
				widthChange = -fullHorzChange;
				leftChange = widthChange;
			} else if(resizingDirection.HasFlag(ResizingDirection.Right)) {
				widthChange = fullHorzChange;
			}

			if(resizingDirection.HasFlag(ResizingDirection.Top)) {
				heightChange = -fullVertChange;
				topChange = heightChange;
			} else if(resizingDirection.HasFlag(ResizingDirection.Bottom)) {
				heightChange = fullVertChange;
			}

			// Every snapshot gets the same width, height and edge offsets, so the whole selection
			// grows or shrinks alike, each object from its own shown rectangle.
			foreach (var coResizing in _canvasObjectsForResizing) {
				//calculating properties for canvas object
				double newLeft = coResizing.OriginalPositionAsShown.Left - leftChange;
				double newTop = coResizing.OriginalPositionAsShown.Top - topChange;
				double newWidth = Math.Max(coResizing.OriginalPositionAsShown.Width + widthChange, 0);
				double newHeight = Math.Max(coResizing.OriginalPositionAsShown.Height + heightChange, 0);


				//now adjusting
				if (shiftDown) {
					newWidth = newHeight;
					if (resizingDirection.HasFlag(ResizingDirection.Left)) {
						newLeft = coResizing.OriginalPositionAsShown.Left - heightChange +
						          (coResizing.OriginalPositionAsShown.Width - coResizing.OriginalPositionAsShown.Height);
					}
				}
				else if (ctrlDown && !MyMath.EqualsZero(coResizing.OriginalPositionAsShown.Height)) {
					// Ctrl keeps the original aspect ratio, e.g. 40 × 20 stretched to height 30
					// gives width 60; a zero original height has no ratio, so it resizes freely.
					newWidth = newHeight * coResizing.OriginalPositionAsShown.Width / coResizing.OriginalPositionAsShown.Height;
					// Places the left so the right edge stays: 40 × 20 at left 0 with heightChange
					// 10 gives left -20, and the 60-wide result still ends at 40.
					if (resizingDirection.HasFlag(ResizingDirection.Left)) {
						newLeft = coResizing.OriginalPositionAsShown.Left -
						          (heightChange * coResizing.OriginalPositionAsShown.Width / coResizing.OriginalPositionAsShown.Height);
					}
				}

				// Dragging past the opposite edge pins the moved edge there: left 0, width 40,
				// left side dragged right by 60 gives width 0 and left 40, not 60.
				if(resizingDirection.HasFlag(ResizingDirection.Left))
					newLeft = Math.Min(coResizing.OriginalPositionAsShown.Left + coResizing.OriginalPositionAsShown.Width, newLeft);

				if(resizingDirection.HasFlag(ResizingDirection.Top))
					newTop = Math.Min(coResizing.OriginalPositionAsShown.Top + coResizing.OriginalPositionAsShown.Height, newTop);


				// ResizeNew receives the unrotated layout rectangle from the snapshot and the new
				// rectangle in shown terms, with the sides moved.
				coResizing.ACanvasObject.ResizeNew(coResizing.OriginalPosition, new Rect(newLeft, newTop, newWidth, newHeight), resizingDirection);
			}
		}


		//NOTE: this is "degrees" we check the current Canvas Object Degrees, since the other ones are being destroyed...
		private ResizingDirection GetResizingDirection(ResizingThumbPosition thumbPosition, RotateDegrees degrees) {
			ResizingDirection returnVal = ResizingDirection.None;
			switch(degrees) {
				case RotateDegrees.None:
					switch(thumbPosition) {
						case ResizingThumbPosition.TopLeft:
							returnVal = ResizingDirection.Left | ResizingDirection.Top;
							break;
						case ResizingThumbPosition.TopCenter:
							returnVal = ResizingDirection.Top;
							break;
						case ResizingThumbPosition.TopRight:
							returnVal = ResizingDirection.Top | ResizingDirection.Right;
							break;
						case ResizingThumbPosition.MiddleLeft:
							returnVal = ResizingDirection.Left;
							break;
						case ResizingThumbPosition.MiddleRight:
							returnVal = ResizingDirection.Right;
							break;
						case ResizingThumbPosition.BottomLeft:
							returnVal = ResizingDirection.Left | ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.BottomCenter:
							returnVal = ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.BottomRight:
							returnVal = ResizingDirection.Right | ResizingDirection.Bottom;
							break;
					}
					break;
				case RotateDegrees.Rotate90:
					switch(thumbPosition) {
						case ResizingThumbPosition.TopLeft:
							returnVal = ResizingDirection.Top | ResizingDirection.Right;
							break;
						case ResizingThumbPosition.TopCenter:
							returnVal = ResizingDirection.Right;
							break;
						case ResizingThumbPosition.TopRight:
							returnVal = ResizingDirection.Right | ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.MiddleLeft:
							returnVal = ResizingDirection.Top;
							break;
						case ResizingThumbPosition.MiddleRight:
							returnVal = ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.BottomLeft:
							returnVal = ResizingDirection.Left | ResizingDirection.Top;
							break;
						case ResizingThumbPosition.BottomCenter:
							returnVal = ResizingDirection.Left;
							break;
						case ResizingThumbPosition.BottomRight:
							returnVal = ResizingDirection.Left | ResizingDirection.Bottom;
							break;
					}
					break;
				case RotateDegrees.Rotate180:
					switch(thumbPosition) {
						case ResizingThumbPosition.TopLeft:
							returnVal = ResizingDirection.Right | ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.TopCenter:
							returnVal = ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.TopRight:
							returnVal = ResizingDirection.Left | ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.MiddleLeft:
							returnVal = ResizingDirection.Right;
							break;
						case ResizingThumbPosition.MiddleRight:
							returnVal = ResizingDirection.Left;
							break;
						case ResizingThumbPosition.BottomLeft:
							returnVal = ResizingDirection.Top | ResizingDirection.Right;
							break;
						case ResizingThumbPosition.BottomCenter:
							returnVal = ResizingDirection.Top;
							break;
						case ResizingThumbPosition.BottomRight:
							returnVal = ResizingDirection.Left | ResizingDirection.Top;
							break;
					}
					break;
				case RotateDegrees.Rotate270:
					switch(thumbPosition) {
						case ResizingThumbPosition.TopLeft:
							returnVal = ResizingDirection.Left | ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.TopCenter:
							returnVal = ResizingDirection.Left;
							break;
						case ResizingThumbPosition.TopRight:
							returnVal = ResizingDirection.Left | ResizingDirection.Top;
							break;
						case ResizingThumbPosition.MiddleLeft:
							returnVal = ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.MiddleRight:
							returnVal = ResizingDirection.Top;
							break;
						case ResizingThumbPosition.BottomLeft:
							returnVal = ResizingDirection.Right | ResizingDirection.Bottom;
							break;
						case ResizingThumbPosition.BottomCenter:
							returnVal = ResizingDirection.Right;
							break;
						case ResizingThumbPosition.BottomRight:
							returnVal = ResizingDirection.Top | ResizingDirection.Right;
							break;
					}
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(degrees));
			}

			return returnVal;
		}


		protected override Size ArrangeOverride(Size finalSize) {
			// Layout is in the adorned element's own coordinates: corner handles centre on the
			// corners pushed out by _margin, and side handles centre on the edge midpoints.
			double width = AdornedElement.DesiredSize.Width;
			double height = AdornedElement.DesiredSize.Height;

			// Width is the unscaled handle size; the zoom counter-scale acts about the handle's
			// centre, so the centre stays on the computed point.
			double thumbCornerSize = _topLeftThumb.Width;
			_topLeftThumb.Arrange(new Rect(-_margin - thumbCornerSize / 2, -_margin - thumbCornerSize / 2,
				thumbCornerSize, thumbCornerSize));
			_topRightThumb.Arrange(new Rect(width + _margin - thumbCornerSize / 2, -_margin - thumbCornerSize / 2,
				thumbCornerSize, thumbCornerSize));
			_bottomLeftThumb.Arrange(new Rect(-_margin - thumbCornerSize / 2, height + _margin - thumbCornerSize / 2,
				thumbCornerSize, thumbCornerSize));
			_bottomRightThumb.Arrange(new Rect(width + _margin - thumbCornerSize / 2, height + _margin - thumbCornerSize / 2,
				thumbCornerSize, thumbCornerSize));

			double thumbMiddleSize = _topThumb.Width;
			_topThumb.Arrange(new Rect((width - thumbMiddleSize) / 2, -_margin - thumbMiddleSize / 2,
				thumbMiddleSize, thumbMiddleSize));
			_bottomThumb.Arrange(new Rect((width - thumbMiddleSize) / 2, height + _margin - thumbMiddleSize / 2,
				thumbMiddleSize, thumbMiddleSize));
			_leftThumb.Arrange(new Rect(-_margin - thumbMiddleSize / 2, (height - thumbMiddleSize) / 2,
				thumbMiddleSize, thumbMiddleSize));
			_rightThumb.Arrange(new Rect(width + _margin - thumbMiddleSize / 2, (height - thumbMiddleSize) / 2,
				thumbMiddleSize, thumbMiddleSize));
				
			// The outline encloses the object with _margin on every side.
			_outlineRect.Arrange(new Rect(-_margin, -_margin, width + _margin * 2, height + _margin * 2));

			return finalSize;
		}
	}
}
