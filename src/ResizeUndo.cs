using System.Collections.Generic;


using System;
using System.Windows;

namespace SynoDor
{
	/// <summary>
	/// Swaps objects between their rectangles from before and after a resize, found by guid rather
	/// than by the current selection. A barcode also gets back its X dimension and bar height, which
	/// a thumb drag changes.
	/// </summary>
	class ResizeUndo : AnUndo
	{
		private readonly List<Rect> _oldRects;
		private readonly List<Rect> _newRects;
		private readonly List<string> _guidsHere = new List<string>();
		private readonly List<Point> _oldBarcodeSizes;
		private readonly List<Point> _newBarcodeSizes = new List<Point>();

		public ResizeUndo(MyCanvas canvas, Tuple<List<ACanvasObject>, List<Rect>, List<Point>> objectSizes)
			: base(canvas, FilterCanvasObjects.All)
		{
			// Item1, Item2 and Item3 are parallel lists: the rectangle at index i is the pre-resize
			// bounds of object i, and the point its X dimension and bar height if it is a barcode.
			List<ACanvasObject> resizedObjects = new List<ACanvasObject>(objectSizes.Item1);

			_oldRects = new List<Rect>(objectSizes.Item2);
			_oldBarcodeSizes = new List<Point>(objectSizes.Item3);
			
			// We have to create our list of new rects now as this undo will only be added after the resize is done
			_newRects = new List<Rect>();

			foreach (var item in resizedObjects)
			{
				// Keeping guids lets Do and Undo act on these objects even after the selection has
				// changed.
				_guidsHere.Add(item.Guid);
				_newRects.Add(new Rect(System.Windows.Controls.Canvas.GetLeft(item), System.Windows.Controls.Canvas.GetTop(item), item.Width, item.Height));
				_newBarcodeSizes.Add(item is ABarcodeObject barcode ? new Point(barcode.XDimension, barcode.BarcodeHeight) : new Point());
			}
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects(_guidsHere);

			for (int i = 0; i < items.Count; i++)
			{
				ACanvasObject item = items[i];
				Rect newRect = _newRects[i];
				if (item is ABarcodeObject barcode) SetBarcodeSize(barcode, _newBarcodeSizes[i]);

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
				if (item is ABarcodeObject barcode) SetBarcodeSize(barcode, _oldBarcodeSizes[i]);

				item.Width = oldRect.Width;
				item.Height = oldRect.Height;
				System.Windows.Controls.Canvas.SetLeft(item, oldRect.Left);
				System.Windows.Controls.Canvas.SetTop(item, oldRect.Top);
			}
		}

		/// <summary>
		/// A 2D symbol has no bar height of its own, so only its X dimension is set.
		/// </summary>
		private static void SetBarcodeSize(ABarcodeObject barcode, Point xDimensionAndHeight)
		{
			barcode.SetXDimension(xDimensionAndHeight.X);
			if (!(barcode is TwoDBarcodeObject)) barcode.SetBarcodeHeight(xDimensionAndHeight.Y);
			barcode.RedrawBarcodeObject();
		}

		public override string Name => "Resize";
	}
}
