/*
 * Deletes canvas objects and can restore them because it serializes them to a temporary file
 * stream first. Objects are sorted by z-index and their Guids kept in that order; Do removes each
 * by Guid, and Undo reloads the stream and reinserts the objects under their original Guids.
 */
using System.Collections.Generic;
using System.IO;

namespace SynoDor
{
    internal class DeleteUndo : AnUndo
    {
        private readonly MyCanvas _canvas;
        private readonly List<string> _guids = new List<string>();
        private readonly FileStream _stream;
        private readonly string _tempFolder;

        public DeleteUndo(MyCanvas canvas, List<ACanvasObject> canvasObjects)
            :base(canvas, FilterCanvasObjects.All)
        {
            _canvas = canvas;
            var sortedObjects = Serializer.SortByZIndex(canvasObjects);
            foreach (var co in sortedObjects)
            {
                _guids.Add(co.Guid);
            }

            _stream = Serializer.SaveToTempFileStream(sortedObjects, false);
            _tempFolder = _canvas.TheAppWindow.TheDocument.TempFileFolder;
        }

        public override string Name => "Delete";

        public override void Do()
        {
            foreach (var guid in _guids)
            {
                _canvas.RemoveObjectWithAdorners(guid);
            }
        }

        public override void Undo()
        {
            var objects = Serializer.LoadFromTempFileStream(_stream, _tempFolder);
            for (var i = 0; i < objects.Count; i++)
            {
                var co = objects[i];
                // Restoring the saved Guid lets a later redo find the object again by Guid;
                // pairing by index relies on the loaded list keeping the saved order.
                co.Guid = _guids[i];
                _canvas.InsertObjectWithAdorners(co, null, true, false);
            }
        }
    }
}
