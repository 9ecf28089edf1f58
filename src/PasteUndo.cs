using System.Collections.Generic;




using System;

namespace SynoDor
{
	/// <summary>
	/// Pastes the clipboard's objects, shifted by the offset in both directions, and selects them.
	/// </summary>
	class PasteUndo : AnUndo
	{
		private readonly MyCanvas _canvas;
		private readonly double _offset;

		public override string Name => "Paste";

		private readonly List<string> _guids = new List<string>();


		private bool _firstRun = true;
		// The pasted objects as first read from the clipboard, so a redo pastes them again
		// whatever the clipboard holds by then.
		private System.IO.FileStream _pasted;

		public PasteUndo(MyCanvas canvas, double offset)
			: base(canvas, FilterCanvasObjects.All)
		{
			_canvas = canvas;
			_offset = offset;
		}

		public override void Do()
		{
			var tempFolder = _canvas.TheAppWindow.TheDocument.TempFileFolder;
			List<ACanvasObject> loaded = _firstRun
				? Serializer.GetCanvasObjectsFromClipboard(tempFolder)
				: Serializer.LoadFromTempFileStream(_pasted, tempFolder);

			// If it's an invalid clipboard then we may have failed to get our items
			if (loaded == null) return;
			if (_firstRun) _pasted = Serializer.SaveToTempFileStream(loaded, false);

			for (int i = 0; i < loaded.Count; i++)
			{
				OffsetObjectPosition(loaded[i]);

				_canvas.InsertObjectWithAdorners(loaded[i], null, false, false);

				// Redo reloads the first paste and inserts new objects, so they take its guids,
				// matched by index.
				if (_firstRun)
				{
					_guids.Add(loaded[i].Guid);
				}
				else
				{
					loaded[i].Guid = _guids[i];
				}
			}

			_canvas.TheCanvasSelection.SelectItems(loaded);
			_canvas.TheCanvasSelection.DoButtons();
			_firstRun = false;
		}

		public override void Undo()
		{
			// The selection is cleared before removal so it does not keep references to deleted
			// objects.
			_canvas.TheCanvasSelection.ClearSelection();
			_canvas.TheCanvasSelection.DoButtons();

			foreach(string item in _guids)
			{
				_canvas.RemoveObjectWithAdorners(item);
				
			}
		}

		private void OffsetObjectPosition(ACanvasObject canvasObject)
		{
			System.Windows.Controls.Canvas.SetLeft(canvasObject, System.Windows.Controls.Canvas.GetLeft(canvasObject) + _offset);
			System.Windows.Controls.Canvas.SetTop(canvasObject, System.Windows.Controls.Canvas.GetTop(canvasObject) + _offset);
		}
	}
}
