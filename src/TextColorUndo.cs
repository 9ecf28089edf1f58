/*
 * Sets one text color on every font-capable object and restores each object's previous text color
 * on Undo.
 */
using System.Collections.Generic;


using System.Windows.Media;

namespace SynoDor
{
	class TextColorUndo : AnUndo
	{
		private readonly Color _newColor;
		private readonly List<Color> _previousColors = new List<Color>();

		public TextColorUndo(MyCanvas canvas, Color newColor)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			_newColor = newColor;

			// Colors are collected before Do runs, so this undo must be created before the new
			// color is applied; Undo restores them by index.
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				_previousColors.Add(((IHaveFontProperties)item).TextColor);
			}
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
			{
				((IHaveFontProperties)item).TextColor = _newColor;
			}
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).TextColor = _previousColors[i];
		}

		public override string Name => "Text Color";
	}
}
