/*
 * Applies one vertical text alignment to every font-capable object and restores each object's
 * previous alignment on Undo. Old values are captured in the constructor, before Do runs, and
 * restored by index in GetCanvasObjects order.
 */
using System.Collections.Generic;


namespace SynoDor
{
	class TextAlignVertUndo : AnUndo
	{
		private readonly MultiLineTextAlignVert _newAlignment;
		private readonly List<MultiLineTextAlignVert> _oldAlignment = new List<MultiLineTextAlignVert>();

		public TextAlignVertUndo(MyCanvas canvas, MultiLineTextAlignVert multiLineTextAlign)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			List<ACanvasObject> items = GetCanvasObjects();

			foreach (var item in items)
				_oldAlignment.Add(((IHaveFontProperties)item).TextAlignVert);

			_newAlignment = multiLineTextAlign;
		}

		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
			{
				((IHaveFontProperties)items[i]).TextAlignVert = _newAlignment;
				// Each alignment change, in Do and Undo alike, is followed by rearranging the
				// object's moving adorner thumb.
				items[i].TheMovingAdorner.ArrangeMovingThumbOverBarcode();
			}
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
			{
				((IHaveFontProperties)items[i]).TextAlignVert = _oldAlignment[i];
				items[i].TheMovingAdorner.ArrangeMovingThumbOverBarcode();
			}
		}

		public override string Name => "Text Align Vertical";
	}
}
