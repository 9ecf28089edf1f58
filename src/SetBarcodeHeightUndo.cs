/*
 * Sets the bar height of each barcode the AnyBarcode filter yields. The constructor snapshots each
 * current height, Do applies one new height, and Undo restores the snapshots by index; both redraw
 * each object after changing it.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class SetBarcodeHeightUndo : AnUndo
    {
        private readonly List<double> _oldValues = new List<double>();
        private readonly double _newValue;

        public SetBarcodeHeightUndo(MyCanvas canvas, double newValue)
            : base(canvas, FilterCanvasObjects.AnyBarcode)
        {
            _newValue = newValue;
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                _oldValues.Add(((ABarcodeObject)co).BarcodeHeight);
            }
        }

        public override string Name => "Set Barcode Height";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach( var co in canvasObjects)
            {
                var cobo = (ABarcodeObject)co;
                cobo.SetBarcodeHeight(_newValue);
                // The redraw follows the setter so that the displayed barcode reflects the new
                // height.
                cobo.RedrawBarcodeObject();
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Old heights are matched by index, so the object list must come back in constructor
            // order.
            for( var i  = 0 ; i < canvasObjects.Count ; i++)
            {
                var cobo = (ABarcodeObject)canvasObjects[i];
                cobo.SetBarcodeHeight(_oldValues[i]);
                cobo.RedrawBarcodeObject();
            }
        }
    }
}
