/*
 * Turns display of the check digit in the text of Interleaved 2 of 5 barcodes on or off. The
 * constructor records each object's current flag, Do applies the single new flag to all of them,
 * and Undo restores each recorded flag by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowInterleaved2Of5CheckDigitInTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public ShowInterleaved2Of5CheckDigitInTextUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.Interleaved2Of5)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Interleaved2Of5 assumes the base filter yields only Interleaved 2 of
                // 5 objects; any other would throw InvalidCastException.
                var sb = (Interleaved2Of5)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ShowCheckDigitInText);
            }
        }

        public override string Name => "Show Interleaved 2 of 5 Check Digit";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Interleaved2Of5)((ABarcodeObject)co)._theSymbologyBase;
                sb.ShowCheckDigitInText = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Pairs object i with _oldValues[i], which relies on the same objects coming back in
            // the same order as at construction.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Interleaved2Of5)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ShowCheckDigitInText = _oldValues[i];
            }
        }
    }
}
