/*
 * Inserts objects from stored creation infos and removes them by guid on Undo. The first Do
 * records each new object's guid. Each redo inserts fresh objects and gives them those recorded
 * guids, so Undo still finds them.
 */
using System.Collections.Generic;

using System.Windows.Controls;


namespace SynoDor
{
	class InsertUndoNew : AnUndo
	{
		private readonly List<string> _guids;
		private readonly MyCanvas _canvas;
		private readonly CanvasObjectCreationInfo[] _oInfos;

		private bool _created = false;

		public InsertUndoNew(MyCanvas canvas, CanvasObjectCreationInfo[] info)
			: base(canvas, FilterCanvasObjects.All)
		{
			_canvas = canvas;

			_oInfos = new CanvasObjectCreationInfo[info.Length];
			_guids = new List<string>(info.Length);

			System.Array.Copy(info, _oInfos, info.Length);
		}

		public override void Do()
		{
			for (int i = 0; i < _oInfos.Length; i++)
			{
				CanvasObjectCreationInfo oInfo = _oInfos[i];
				string guid = _canvas.NewInsertObjectWithAdorners(oInfo, false, true);

				if (!_created)
				{
					_guids.Add(guid);
				}
				else
				{
					List<ACanvasObject> guidObjects = _canvas.TheCanvasSelection.GetObjectsByGuid(new List<string> { guid });

					// Index i pairs this redo's object with the guid recorded for the same
					// creation info on the first run.
					guidObjects[0].Guid = _guids[i];
				}
			}

			_created = true;
		}

		public override void Undo()
		{
			foreach (string guid in _guids)
				_canvas.RemoveObjectWithAdorners(guid);
		}

		public override string Name => "Insert Object";
	}
}
