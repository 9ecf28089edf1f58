/*
 * Raises each font-capable object's size one step along the ribbon's size list and restores it on
 * Undo. The constructor converts every current size to points and works out the new one, so Do and
 * Undo only write stored values back, matched by index to the objects from GetCanvasObjects.
 */
using System.Collections.Generic;
using System;

namespace SynoDor
{
	class IncreaseFontSizeUndo : AnUndo
	{
		public override string Name => "Increase Font Size";

		private readonly List<double> _previousSizesPoints = new List<double>();
		private readonly List<double> _newSizesPoints = new List<double>();

		public IncreaseFontSizeUndo(MyCanvas canvas)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				// Increase font size by one step
				IHaveFontProperties haveFontProperties = item as IHaveFontProperties;
				if (haveFontProperties != null)
				{
					double pointSize = MyMath.DiuToPointSizeRounded(haveFontProperties.FontSizeInDIU);
					_previousSizesPoints.Add(pointSize);
					_newSizesPoints.Add(GetNextSizeUp(pointSize));
				}
			}
		}

		/// <summary>
		/// Returns the first list entry larger than the given size. Past the list's end, a size of
		/// 1595 gives Math.Min(1605, 1600) = 1600.
		/// </summary>
		private double GetNextSizeUp(double fromSizePoints)

		{
			foreach (var size in RibbonResources.FontSizesInPoints)
			{
				if (size > fromSizePoints)
					return size;
			}

			// We reached the end... in the rare case the size is larger than largest size
			return Math.Min(fromSizePoints + 10, 1600);
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).FontSizeInDIU = MyMath.PointSizeToDiu(_newSizesPoints[i]);
		}

		public override void Undo()
		{
			// Action the object(s) 
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).FontSizeInDIU = MyMath.PointSizeToDiu(_previousSizesPoints[i]);
		}
	}
}
