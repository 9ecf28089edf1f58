/*
 * Sets one fill color, through BackColor, on every shape object and restores each shape's previous
 * color on Undo.
 */
using System.Collections.Generic;


using System.Windows.Media;

namespace SynoDor
{
	class ShapeFillColorUndo : AnUndo
	{
		private readonly Color _colorAfter;
		private readonly List<Color> _colorsBefore = new List<Color>();

		public ShapeFillColorUndo(MyCanvas canvas, Color newColor)
			: base(canvas, FilterCanvasObjects.ShapeObject)
		{
			// Colors are captured at construction, before the change is applied, and Undo restores
			// them by index in GetCanvasObjects order.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_colorsBefore.Add(item.BackColor);
			}

			_colorAfter = newColor;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.BackColor = _colorAfter;
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				items[i].BackColor = _colorsBefore[i];
		}

		public override string Name => "Fill Color";
	}
}
