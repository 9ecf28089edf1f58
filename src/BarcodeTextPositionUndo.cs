/*
 * Records and reverses a change of barcode text position on the canvas objects the ShowBarcodeText
 * filter yields. The constructor snapshots each object's current position, Do applies one new
 * position to all of them and redraws each, and Undo writes the snapshots back by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class BarcodeTextPositionUndo : AnUndo
    {
        private readonly List<BarcodeTextPosition> _oldValues = new List<BarcodeTextPosition>();
        private readonly BarcodeTextPosition _newValue;

        public BarcodeTextPositionUndo(MyCanvas canvas, BarcodeTextPosition newValue)
            : base(canvas, FilterCanvasObjects.ShowBarcodeText)
        {
            _newValue = newValue;

            // Old positions are read here, so the command has to be built before the new position
            // is applied, or the snapshot would already hold the new value.
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                _oldValues.Add(((IShowBarcodeText)co).BarcodeTextPosition);
            }
        }

        public override string Name => "Set Barcode Text Position";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                ((IShowBarcodeText) co).BarcodeTextPosition = _newValue;
                ((ABarcodeObject) co).RedrawBarcodeObject();
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Object i gets _oldValues[i], which relies on GetCanvasObjects returning the same
            // objects in the same order as in the constructor.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                ((IShowBarcodeText) canvasObjects[i]).BarcodeTextPosition = _oldValues[i];
            }
        }
    }
}
