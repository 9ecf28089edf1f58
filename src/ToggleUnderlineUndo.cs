/*
 * Turns underline on or off for every font-capable object and restores each object's earlier
 * underline state on Undo.
 */
using System.Collections.Generic;

namespace SynoDor
{
	class ToggleUnderlineUndo : AnUndo
	{
		private readonly bool _isChecked;
		private readonly List<bool> _oldIsChecked = new List<bool>();

		public ToggleUnderlineUndo(MyCanvas canvas, bool isChecked)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			_isChecked = isChecked;

			// States are read at construction, before the change is applied. Undo hands them back
			// by index, so the objects must come back in the same order.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_oldIsChecked.Add(((IHaveFontProperties)item).FontUnderline);
			}
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				((IHaveFontProperties)item).FontUnderline = _isChecked;
			}
		}

		public override void Undo() 
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).FontUnderline = _oldIsChecked[i];
		}

		public override string Name => "Set Underline";
	}
}
