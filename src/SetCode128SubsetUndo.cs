/*
 * Changes the subset of Code 128 barcodes. The constructor captures each object's current subset,
 * Do sets the one new subset on each, and Undo puts every stored subset back on its object.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class SetCode128SubsetUndo : AnUndo
    {
        private readonly List<Code128Subset> _oldValues = new List<Code128Subset>();
        private readonly Code128Subset _newValue;

        public SetCode128SubsetUndo(MyCanvas canvas, Code128Subset newValue)
            :base(canvas, Symbology.Code128)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast assumes the Code128 filter in the base call returns only objects whose
                // symbology is Code128; any other would throw InvalidCastException.
                var sb = (Code128)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.TheSubset);
            }
        }

        public override string Name => "Code 128 Subset";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Code128)((ABarcodeObject)co)._theSymbologyBase;
                sb.TheSubset = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Old value i belongs to object i, which holds only while the filtered list keeps its
            // constructor order.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Code128) ((ABarcodeObject) canvasObjects[i])._theSymbologyBase;
                sb.TheSubset = _oldValues[i];
            }
        }
    }
}
