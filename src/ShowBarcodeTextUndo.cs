/*
 * Shows or hides the human-readable text of objects the ShowBarcodeText filter yields. The
 * constructor records each object's current visibility, Do sets one visibility on all of them, and
 * Undo restores each recorded flag by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowBarcodeTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _showText;
        public ShowBarcodeTextUndo(MyCanvas canvas, bool showText)
            :base(canvas, FilterCanvasObjects.ShowBarcodeText)
        {
            var canvasObjects = GetCanvasObjects(null);
            // Visibility is captured before any change, so the command has to be built before the
            // new setting is applied.
            foreach (var co in canvasObjects)
                _oldValues.Add(((IShowBarcodeText)co).BarcodeTextVisible);
            _showText = showText;
        }

        public override string Name => "Show Barcode Text";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
                ((IShowBarcodeText) co).BarcodeTextVisible = _showText;
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Flag i goes back to object i, which relies on the same objects in the same order as
            // in the constructor.
            for (var i = 0; i < canvasObjects.Count; i++)
                ((IShowBarcodeText) canvasObjects[i]).BarcodeTextVisible = _oldValues[i];
        }
    }
}
