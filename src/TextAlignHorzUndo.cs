/*
 * Applies one horizontal text alignment to every font-capable object and restores each object's
 * previous alignment on Undo. The previous values are read in the constructor, before Do runs.
 */
using System.Collections.Generic;

namespace SynoDor
{
	class TextAlignHorzUndo : AnUndo
	{
		private readonly MultiLineTextAlignHorz _newAlignment;
		private readonly List<MultiLineTextAlignHorz> _oldAlignment = new List<MultiLineTextAlignHorz>();

		public TextAlignHorzUndo(MyCanvas canvas, MultiLineTextAlignHorz multiLineTextAlign)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				_oldAlignment.Add(((IHaveFontProperties)item).TextAlignHorz);

			_newAlignment = multiLineTextAlign;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
			{
				((IHaveFontProperties)items[i]).TextAlignHorz = _newAlignment;
			}
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			// Index i must refer to the same object as when the old alignments were recorded, or
			// alignments land on the wrong objects.
			for (int i = 0; i < items.Count; i++)
			{
				((IHaveFontProperties)items[i]).TextAlignHorz = _oldAlignment[i];
			}
		}

		public override string Name => "Text Align Horizontal";
	}
}
