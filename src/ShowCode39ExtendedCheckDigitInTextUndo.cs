/*
 * Turns display of the check digit in the text of Code 39 Extended barcodes on or off. The
 * constructor snapshots each object's current flag, Do applies the single new flag to all of them,
 * and Undo writes the snapshots back by position.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowCode39ExtendedCheckDigitInTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public ShowCode39ExtendedCheckDigitInTextUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.Code39Extended)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Code39Extended assumes the base filter yields only objects of that
                // symbology; any other would throw InvalidCastException.
                var sb = (Code39Extended)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ShowCheckDigitInText);
            }
        }

        public override string Name => "Show Code 39 Extended Check Digit";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Code39Extended)((ABarcodeObject)co)._theSymbologyBase;
                sb.ShowCheckDigitInText = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Snapshot i is restored to object i, so the filtered objects must come back in the
            // order the constructor saw.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Code39Extended)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ShowCheckDigitInText = _oldValues[i];
            }
        }
    }
}
