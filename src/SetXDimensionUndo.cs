/*
 * Sets the X dimension of each barcode the AnyBarcode filter yields. The constructor snapshots
 * each current value, Do applies one new value, and Undo restores the snapshots by index; both
 * redraw each barcode after changing it.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class SetXDimensionUndo : AnUndo
    {
        private readonly List<double> _oldValues = new List<double>();
        private readonly double _newValue;
        public SetXDimensionUndo(MyCanvas canvas, double newValue)
            : base(canvas, FilterCanvasObjects.AnyBarcode)
        {
            _newValue = newValue;
            
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            { 
                _oldValues.Add(((ABarcodeObject)co).XDimension);
            }
        }

        public override string Name => "Set X Dimension";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var cobo = (ABarcodeObject)co;
                cobo.SetXDimension(_newValue);
                // The redraw follows the setter so that the displayed barcode is rebuilt at the
                // new X dimension.
                cobo.RedrawBarcodeObject();
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Old values are matched by index, so the filtered list must come back in constructor
            // order.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var cobo = (ABarcodeObject) canvasObjects[i];
                cobo.SetXDimension(_oldValues[i]);
                cobo.RedrawBarcodeObject();
            }
        }
    }
}
