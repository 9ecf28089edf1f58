/*
 * Sets one outline color on every shape object and returns each shape to its own earlier outline
 * color on Undo.
 */
using System.Collections.Generic;

using System.Windows.Media;

namespace SynoDor
{
	class ShapeOutlineColorUndo : AnUndo
	{
		private readonly Color _colorAfter;
		private readonly List<Color> _colorsBefore = new List<Color>();

		public ShapeOutlineColorUndo(MyCanvas canvas, Color newColor)
			: base(canvas, FilterCanvasObjects.ShapeObject)
		{
			// The earlier colors are read when the undo is built, so it must be created before the
			// new color is applied; Undo pairs them by index.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_colorsBefore.Add(item.OutlineColor);
			}

			_colorAfter = newColor;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.OutlineColor = _colorAfter;
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				items[i].OutlineColor = _colorsBefore[i];
		}

		public override string Name => "Outline Color";
	}
}
