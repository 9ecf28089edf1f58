/*
 * Rotates every object from GetCanvasObjects one way on Do and the opposite way on Undo, keeping
 * no per-object state, so each call acts on whatever objects are present then.
 */
using System.Collections.Generic;


namespace SynoDor
{
	class RotateUndo : AnUndo
	{
		private readonly RotateDirection _doDirection;
		private readonly RotateDirection _undoDirection;

		public RotateUndo(MyCanvas canvas, RotateDirection direction)
			: base(canvas, FilterCanvasObjects.All)
		{
			_doDirection = direction;
			// Any direction other than Left is undone by rotating Left.
			_undoDirection = direction == RotateDirection.Left ? RotateDirection.Right : RotateDirection.Left;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.Rotate(_doDirection);
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				item.Rotate(_undoDirection);
		}

		public override string Name => "Rotate";
	}
}
