using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SynoDor
{
	/// <summary>
	/// The rubberband - the element that allows the user to select multiple objects
	/// by dragging the mouse over the Canvas, selecting everything within the bounds of the rubberband.
	/// </summary>
	internal class RubberbandAdorner : Adorner
	{
		//
		// _allObjectRects are all rectangular bounding boxes of every object on the Canvas (CanvasObjects).
		// This is a find-struct to find the selected CanvasObjects.
		// (The list starts with 0-based index, matching the index of the _canvasObjects list which is the index in the Canvas's "_myCanvas.Children")
		//
		private List<IdAndRect>									_allObjectRects;

		//
		// At any point in time, the rubberband knows all objects within its area and lists the IdAndRect's in _selectedObjectRects.
		// The observable collection triggers this element to update the UI constantly.
		//
		private readonly ObservableCollection<IdAndRect>		_selectedObjectRects;

		//
		// The mouse cursor starts dragging the rubberband at _startPoint. 
		//
		// When the user releases the mouse button, the final rubberband size is save the _endPoint,
		// and the rubberband is removed from the _myCanvas and therefore disappears from the screen.
		//
		private Point? 											_startPoint;
		private Point? 											_endPoint;
		private readonly MyCanvas 								_myCanvas;                              

		//
		//_visualChildren, _outlineRectangle, _outlineRectangleWhite are used to draw the rubberband to select objects.
		//
		private readonly VisualCollection 						_visualChildren;
		private readonly Rectangle 								_outlineRectangleWhite;
		private readonly Rectangle 								_outlineRectangle;

		//
		// Store all available CanvasObjects on the Canvas to avoid calling _myCanvas.GetAllCanvasObjects()
		// every time the mouse is moved.
		//
		private readonly List<ACanvasObject> 					_canvasObjects;

		/// <summary>
		/// Index of a CanvasObject in _canvasObjects together with its bounding box.
		/// </summary>
		private struct IdAndRect

		{
			public int Id;
			public Rect Rect;
		}

		public RubberbandAdorner(MyCanvas myCanvas, Point? startPoint) : base(myCanvas)
		{
			//
			// Store all available CanvasObjects on the Canvas to avoid calling _myCanvas.GetAllCanvasObjects()
			// every time the mouse is moved.
			//
			_myCanvas = myCanvas;
			_canvasObjects = new List<ACanvasObject>();

			//
			// Setup and draw the drag-rubberband to select multiple objects at once.
			//
			_outlineRectangleWhite = new Rectangle
			{
				Stroke          = AppConstants.RubberbandAdornerOutlineColorLight,
				StrokeThickness = 2.0 / myCanvas.ZoomRatio
			};

			// This dashed dark rectangle is arranged on top of the solid light one, so the gaps
			// show light and the frame stays visible on both light and dark content.
			_outlineRectangle = new Rectangle
			{
				Stroke          = AppConstants.RubberbandAdornerOutlineColorDark,
				StrokeThickness = 2.0 / myCanvas.ZoomRatio,
				StrokeDashArray = AppConstants.RubberBandAdornerOutlineDashArray
			};

			// The object list is taken once, when the drag starts. Objects added to the canvas
			// during the drag are not considered, and the indices stored in IdAndRect refer to
			// this list.
			_canvasObjects.AddRange(_myCanvas.GetAllCanvasObjects());

			//
			// Very simple visual for white-strictly-dashed rubberband during the mouse-move while user is selecting objects.
			// Visible until the user releases the mouse button.
			//
			_startPoint     = startPoint;
			_visualChildren = new VisualCollection(this)
			{
				_outlineRectangleWhite,
				_outlineRectangle
			};
            
			//
			// Create a new function (callback) that should be called whenever _selectedObjectRects changes at any point in time,
			// then start collecting the rects of selected objects. Changes to collection is triggered by mouse-move in OnMouseMove().
			//
			_selectedObjectRects                       = new ObservableCollection<IdAndRect>();
			// Subscribe before any items can be added, so every change to the collection reaches
			// the canvas selection.
			_selectedObjectRects.CollectionChanged    += SelectedObjectRectsOnCollectionChanged;

			// Object bounds are captured once here rather than on each mouse move. This relies on
			// objects not moving while the drag is in progress.
			SaveObjectRects();
			
			InvalidateVisual();
		}

		/// <summary>
		/// Called whenever a collection of selected objects within the rubberband-area changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectedObjectRectsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			//
			// Add every individually selected object to the global collection - this will show anchor points around the objects.
			//
			if(e.NewItems != null)
				foreach(IdAndRect idAndRect in e.NewItems)
					_myCanvas.TheCanvasSelection.AddToSelection(_canvasObjects[idAndRect.Id]);
			
			if(e.OldItems != null)
				foreach(IdAndRect idAndRect in e.OldItems)
					_myCanvas.TheCanvasSelection.RemoveFromSelection(_canvasObjects[idAndRect.Id]);
		}

		private void SaveObjectRects()
		{
			//
			// The initial list starts with 0-based index, matching the index of the _canvasObjects list which is the index in the Canvas's "_myCanvas.Children"
			//
			int count = _canvasObjects.Count();
			_allObjectRects = new List<IdAndRect>(count);

			for(int i = 0; i < count; i++)
			{
				ACanvasObject element = _canvasObjects[i];
				
				// Written as negated ">=" so that NaN sizes are skipped as well as negative ones.
				// Skipped objects can never be selected by the rubberband.
				if(!(element.DesiredSize.Width >= 0) || !(element.DesiredSize.Height >= 0))
					continue;

				_allObjectRects.Add(new IdAndRect
				{
					Id	 = i,
					Rect = element.GetRectRotated()
				});
			}
		}

		//
		// Draw the background - transparent because this is an Adorner.
		//
		protected override void OnRender(DrawingContext dc) 
		{
			base.OnRender(dc);
			DrawBackgroundTransparentRect(dc);
		}
        
		private void DrawBackgroundTransparentRect(DrawingContext dc) 
		{
			// A transparent fill, rather than no fill, makes the whole adorner area hit-testable,
			// so mouse moves and the release reach this element.
			dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
		}

		//
		// Called continuously while the mouse moves after the left button is pressed.
		//
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// If the button was released without an OnMouseUp reaching this element, stop tracking
			// and do not change the selection.
			if(!IsLeftButtonPressed(e))
			{
				ReleaseMouseIfCaptured();
                return;
			}

			//
			// If the user continues to press and drag - continue displaying the rubberband.
			//
			CaptureMouseIfNotCaptured();
			_endPoint = e.GetPosition(this);

			//
			// Only if everything is possible - user did start and did end dragging, in the right places, then highlight selected objects.
			//
			if(!_startPoint.HasValue || !_endPoint.HasValue) 
				return;

			// The Rect constructor that takes two points normalizes the corners, so dragging up or
			// to the left gives the same rectangle as dragging down or to the right.
			Rect rubberbandRect = new Rect(_startPoint.Value, _endPoint.Value);
				
			//
			// For each mouse-move, iterate all objects and check if they are 
			// "in" (inside or touch) the rubberband. If so, add them to the selection.
			//
			// Note that the selection in Canvas is not added "in" here - it is added within
			// the callback function "SelectedObjectRectsOnCollectionChanged()".
			//
			foreach(IdAndRect idAndRect in _allObjectRects)
			{
				// Contains only succeeds when the object lies entirely within the rubberband,
				// including its edges; partly overlapped objects are not selected.
				if(rubberbandRect.Contains(idAndRect.Rect))
				{
					//
					// Object is fully inside.
					//
					if(!_selectedObjectRects.Contains(idAndRect))
						_selectedObjectRects.Add(idAndRect);
				}
				else
				{
					//
					// Object is not fully inside - remove if it is selected.
					//
					if(_selectedObjectRects.Contains(idAndRect))
						_selectedObjectRects.Remove(idAndRect);
				}
			}

			//
			// This forces ArrangeOverride() to be called everytime the mouse moves.
			//
			InvalidateArrange();
		}

		protected override void OnMouseUp(MouseButtonEventArgs e) 
		{
			base.OnMouseUp(e);

			ReleaseMouseIfCaptured();
			// The adorner is removed from the layer only after mouse capture is released.
			RemoveAdorner();

			e.Handled = true;

			//
			// Unsubscribe the selection-changed handler.
			//
			_selectedObjectRects.CollectionChanged -= SelectedObjectRectsOnCollectionChanged;
			
			//
			// End timer, after the final box size of the rubberband was determined.
			//
			_myCanvas.TheCanvasSelection.EndTimer();
		}

		private void ReleaseMouseIfCaptured()
		{
			if(IsMouseCaptured) 
				ReleaseMouseCapture();
		}
		
		private void CaptureMouseIfNotCaptured()
		{
			if(!IsMouseCaptured)
			{
				// StartTimer runs only when capture is first taken, so it runs once per drag
				// rather than on every move.
				CaptureMouse();

				//
				// Start rectangle-of-selected-objects timer when start dragging.
				//
				_myCanvas.TheCanvasSelection.StartTimer();
            }
		}

		private static bool IsLeftButtonPressed(MouseEventArgs e)
		{
			return e.LeftButton == MouseButtonState.Pressed;
		}

		private void RemoveAdorner()
		{
			AdornerLayer.GetAdornerLayer(_myCanvas)?.Remove(this);
		}

		protected override int VisualChildrenCount => _visualChildren.Count;

		protected override Visual GetVisualChild(int index)
		{
			return _visualChildren[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (_startPoint.HasValue && _endPoint.HasValue)
			{
				//
				// While the user drags the rubberband, visualize it until mouse button is released.
				//
				Rect rect = new Rect(_startPoint.Value, _endPoint.Value);
				_outlineRectangleWhite.Arrange(rect);
				_outlineRectangle.Arrange(rect);
			}
			return finalSize;
		}
	}
}
