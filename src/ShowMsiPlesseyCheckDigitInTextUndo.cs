/*
 * Turns display of the check digits in the text of MSI Plessey barcodes on or off. The constructor
 * stores each object's current flag, Do sets the single new flag on all of them, and Undo restores
 * each stored flag by position.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowMsiPlesseyCheckDigitInTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public ShowMsiPlesseyCheckDigitInTextUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.MsiPlessey)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to MsiPlessey assumes the base filter yields only MSI Plessey objects;
                // any other symbology would throw InvalidCastException.
                var sb = (MsiPlessey)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ShowCheckDigitInText);
            }
        }

        public override string Name => "Show MSI Plessey Check Digit(s)";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (MsiPlessey)((ABarcodeObject)co)._theSymbologyBase;
                sb.ShowCheckDigitInText = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Flag i goes back to object i, which relies on the filtered list keeping the
            // constructor's order.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (MsiPlessey)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ShowCheckDigitInText = _oldValues[i];
            }
        }
    }
}
