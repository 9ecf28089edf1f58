/*
 * Sets one font size on every font-capable object and puts back each object's exact previous size
 * on Undo.
 */
using System.Collections.Generic;


namespace SynoDor
{
	class SetFontSizeDiuUndo : AnUndo
	{
		private readonly double _newSizePoints;
		private readonly List<double> _previousSizesDiu = new List<double>();

		public SetFontSizeDiuUndo(MyCanvas canvas, double newSizeDiu)
			: base(canvas, FilterCanvasObjects.HaveFontProperties)
		{
			// The new size is stored in points and turned back into DIU in Do, so the size applied
			// is the DIU for that point value rather than newSizeDiu as passed.
			_newSizePoints = MyMath.DiuToPointSizeRounded(newSizeDiu);

			List<ACanvasObject> items = GetCanvasObjects();

			// The old sizes are kept exactly, so Undo restores them unrounded.
			foreach (var item in items)
				_previousSizesDiu.Add(((IHaveFontProperties)item).FontSizeInDIU);
		}
		
		public override void Do()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).FontSizeInDIU = MyMath.PointSizeToDiu(_newSizePoints);
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
				((IHaveFontProperties)items[i]).FontSizeInDIU = _previousSizesDiu[i];
		}

		public override string Name => "Set Font Size";
	}
}
