/*
 * Turns display of the check digit in the text of Code 39 barcodes on or off. The constructor
 * stores each object's current flag, Do sets the single new flag on all of them, and Undo puts
 * each stored flag back by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowCode39CheckDigitInTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public ShowCode39CheckDigitInTextUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.Code39)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Code39 assumes the base filter yields only Code 39 objects; any
                // other symbology would throw InvalidCastException.
                var sb = (Code39)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ShowCheckDigitInText);
            }
        }

        public override string Name => "Show Code 39 Check Digit";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Code39)((ABarcodeObject)co)._theSymbologyBase;
                sb.ShowCheckDigitInText = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Relies on GetCanvasObjects returning the objects in the same order as in the
            // constructor, so each flag returns to its own barcode.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Code39)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ShowCheckDigitInText = _oldValues[i];
            }
        }
    }
}
