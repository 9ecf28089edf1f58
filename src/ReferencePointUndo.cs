/*
 * Sets one reference point position on all objects and restores each object's previous position on
 * Undo.
 */
using System.Collections.Generic;


namespace SynoDor
{
	class ReferencePointUndo : AnUndo
	{
		private readonly ReferencePointPosition _newPosition;
		private readonly List<ReferencePointPosition> _oldPositions = new List<ReferencePointPosition>();

		public ReferencePointUndo(MyCanvas canvas, ReferencePointPosition newPosition)
			: base(canvas, FilterCanvasObjects.All)
		{
			// Old positions come from the current selection, while Do and Undo use
			// GetCanvasObjects. Undo pairs them by index, assuming both lists hold the same
			// objects in the same order.
			List<ACanvasObject> items = canvas.TheCanvasSelection.SelectedCanvasObjects;

			foreach (var item in items)
			{
				_oldPositions.Add(item.ReferencePointPosition);
			}

			_newPosition = newPosition;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.ReferencePointPosition = _newPosition;
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				items[i].ReferencePointPosition = _oldPositions[i];
		}

		public override string Name => "Set Reference Point";
	}
}
