/*
 * Applies one dash style to the outline of every shape object and restores each shape's previous
 * style on Undo.
 */
using System.Collections.Generic;


using System.Windows.Media;

namespace SynoDor
{
	class ShapeOutlineDashesUndo : AnUndo
	{
		private readonly DashStyle _dashAfter;
		private readonly List<DashStyle> _dashesBefore = new List<DashStyle>();

		public ShapeOutlineDashesUndo(MyCanvas canvas, DashStyle dashStyle)
			: base(canvas, FilterCanvasObjects.ShapeObject)
		{
			// Previous styles are captured here, before Do runs. Undo hands them back by index,
			// relying on GetCanvasObjects to return the shapes in the same order.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_dashesBefore.Add(item.OutlineDashStyle);
			}

			_dashAfter = dashStyle;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.OutlineDashStyle = _dashAfter;
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				items[i].OutlineDashStyle = _dashesBefore[i];
		}

		public override string Name => "Dash Style";
	}
}
