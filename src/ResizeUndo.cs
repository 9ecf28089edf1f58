using System.Collections.Generic;


using System;
using System.Windows;

namespace SynoDor
{
	/// <summary>
	/// Swaps objects between their rectangles from before and after a resize, found by guid rather
	/// than by the current selection.
	/// </summary>
	class ResizeUndo : AnUndo
	{
		private readonly List<Rect> _oldRects;
		private readonly List<Rect> _newRects;
		private readonly List<string> _guidsHere = new List<string>();

		public ResizeUndo(MyCanvas canvas, Tuple<List<ACanvasObject>, List<Rect>> objectSizes)
			: base(canvas, FilterCanvasObjects.All)
		{
			// Item1 and Item2 are parallel lists: the rectangle at index i is the pre-resize
			// bounds of object i.
			List<ACanvasObject> resizedObjects = new List<ACanvasObject>(objectSizes.Item1);

			_oldRects = new List<Rect>(objectSizes.Item2);
			
			// We have to create our list of new rects now as this undo will only be added after the resize is done
			_newRects = new List<Rect>();

			foreach (var item in resizedObjects)
			{
				// Keeping guids lets Do and Undo act on these objects even after the selection has
				// changed.
				_guidsHere.Add(item.Guid);
				_newRects.Add(new Rect(System.Windows.Controls.Canvas.GetLeft(item), System.Windows.Controls.Canvas.GetTop(item), item.Width, item.Height));
			}
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects(_guidsHere);

			for (int i = 0; i < items.Count; i++)
			{
				ACanvasObject item = items[i];
				Rect newRect = _newRects[i];

				// Size is set before position, and each rectangle is matched to its object by
				// index.
				item.Width = newRect.Width;
				item.Height = newRect.Height;
				System.Windows.Controls.Canvas.SetLeft(item, newRect.Left);
				System.Windows.Controls.Canvas.SetTop(item, newRect.Top);
			}
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects(_guidsHere);

			for (int i = 0; i < items.Count; i++)
			{
				ACanvasObject item = items[i];
				Rect oldRect = _oldRects[i];

				item.Width = oldRect.Width;
				item.Height = oldRect.Height;
				System.Windows.Controls.Canvas.SetLeft(item, oldRect.Left);
				System.Windows.Controls.Canvas.SetTop(item, oldRect.Top);
			}
		}

		public override string Name => "Resize";
	}
}
