/*
 * Sets one outline thickness on every shape object and restores each shape's previous thickness on
 * Undo.
 */
using System.Collections.Generic;

namespace SynoDor
{
	class ShapeOutlineThicknessUndo : AnUndo
	{
		private readonly double _thicknessAfter;
		private readonly List<double> _thicknessesBefore = new List<double>();

		public ShapeOutlineThicknessUndo(MyCanvas canvas, double newThickness)
			: base(canvas, FilterCanvasObjects.ShapeObject)
		{
			// Thicknesses are read at construction, so they are the values from before the change.
			// Undo matches them to shapes by position in the list from GetCanvasObjects.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_thicknessesBefore.Add(item.OutlineThickness);
			}

			_thicknessAfter = newThickness;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.OutlineThickness = _thicknessAfter;
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				items[i].OutlineThickness = _thicknessesBefore[i];
		}

		public override string Name => "Outline Thickness";
	}
}
