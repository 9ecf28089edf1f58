/*
 * Applies one font name to every font-capable object and restores each object's own previous name
 * on Undo.
 */
using System.Collections.Generic;


namespace SynoDor
{
	class SetFontNameUndo : AnUndo
	{
		private readonly string _newName;
		private readonly List<string> _previousNames = new List<string>();

		public SetFontNameUndo(MyCanvas canvas, string newName)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			_newName = newName;
			
			// Names are read before Do runs, so the undo must be built before the change is
			// applied; Undo matches them to objects by index.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_previousNames.Add(((IHaveFontProperties)item).FontName);
			}
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				((IHaveFontProperties)item).FontName = _newName;
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).FontName = _previousNames[i];
		}

		public override string Name => "Set Font Name";
	}
}
