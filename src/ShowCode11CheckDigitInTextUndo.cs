/*
 * Turns display of the check digits in the text of Code 11 barcodes on or off. The constructor
 * records each object's current flag, Do applies the single new flag to all of them, and Undo
 * restores each recorded flag by position.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowCode11CheckDigitInTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public ShowCode11CheckDigitInTextUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.Code11)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Code11 assumes the base filter yields only Code 11 objects; any
                // other symbology would throw InvalidCastException.
                var sb = (Code11)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ShowCheckDigitInText);
            }
        }

        public override string Name => "Show Code 11 Check Digit(s)";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Code11)((ABarcodeObject)co)._theSymbologyBase;
                sb.ShowCheckDigitInText = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Flag i belongs to object i, which holds only while the filtered list keeps its
            // constructor order.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Code11)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ShowCheckDigitInText = _oldValues[i];
            }
        }
    }
}
