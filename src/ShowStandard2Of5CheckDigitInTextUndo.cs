/*
 * Turns display of the check digit in the text of Standard 2 of 5 barcodes on or off. The
 * constructor snapshots each object's current flag, Do applies the single new flag to all of them,
 * and Undo writes each snapshot back by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class ShowStandard2Of5CheckDigitInTextUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public ShowStandard2Of5CheckDigitInTextUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.Standard2Of5)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Standard2Of5 assumes the base filter yields only Standard 2 of 5
                // objects; any other would throw InvalidCastException.
                var sb = (Standard2Of5)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ShowCheckDigitInText);
            }
        }

        public override string Name => "Show Standard 2 of 5 Check Digit";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Standard2Of5)((ABarcodeObject)co)._theSymbologyBase;
                sb.ShowCheckDigitInText = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Snapshot i belongs to object i, so GetCanvasObjects must return the objects in the
            // same order as in the constructor.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Standard2Of5)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ShowCheckDigitInText = _oldValues[i];
            }
        }
    }
}
