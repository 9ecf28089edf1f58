/*
 * Switches the insert-leading-zero option on Interleaved 2 of 5 barcodes. The constructor records
 * each object's current setting, Do applies the single new value to all of them, and Undo restores
 * each recorded value by position.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class InsertInterleaved2Of5LeadingZeroUndo : AnUndo
    {
        private readonly List<bool> _oldValues = new List<bool>();
        private readonly bool _newValue;

        public InsertInterleaved2Of5LeadingZeroUndo(MyCanvas canvas, bool newValue)
            :base(canvas, Symbology.Interleaved2Of5)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Interleaved2Of5 assumes the base filter yields only objects of that
                // symbology; any other would throw InvalidCastException.
                var sb = (Interleaved2Of5)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.InsertLeadingZero);
            }
        }

        public override string Name => "Interleaved 2 of 5 Insert Zero";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Interleaved2Of5)((ABarcodeObject)co)._theSymbologyBase;
                sb.InsertLeadingZero = _newValue;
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
                sb.InsertLeadingZero = _oldValues[i];
            }
        }
    }
}
