/*
 * Shifts every object from GetCanvasObjects by a fixed offset on Do and by its negation on Undo,
 * through the WPF Canvas Left and Top attached properties.
 */
using System.Collections.Generic;

using System.Windows;


namespace SynoDor
{
	class MoveUndo : AnUndo
	{
		private Point _moveBy;

		public override string Name => "Move";

		public MoveUndo(MyCanvas canvas, Point moveBy)
			: base(canvas, FilterCanvasObjects.All)
		{
			_moveBy = moveBy;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			MoveSelection(items, _moveBy.X, _moveBy.Y);
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			MoveSelection(items, -_moveBy.X, -_moveBy.Y);
		}

		/// <summary>
		/// With moveBy (10, -5), Do adds 10 to Left and -5 to Top, and Undo subtracts them again;
		/// an unset Left reads as NaN and stays NaN.
		/// </summary>
		private void MoveSelection(List<ACanvasObject> items, double horzChange, double vertChange)
		{
			foreach (ACanvasObject item in items)
			{
				System.Windows.Controls.Canvas.SetLeft(item, System.Windows.Controls.Canvas.GetLeft(item) + horzChange);
				System.Windows.Controls.Canvas.SetTop(item, System.Windows.Controls.Canvas.GetTop(item) + vertChange);
			}
		}
	}
}
