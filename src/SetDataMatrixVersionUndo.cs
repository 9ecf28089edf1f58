/*
 * Changes the DataMatrixSize version setting of Data Matrix barcodes. The constructor stores each
 * object's current version, Do assigns the single new version to all of them, and Undo restores
 * the stored versions in order.
 */
using System.Collections.Generic;
using SynoDor.DataMatrix;

namespace SynoDor
{
    internal class SetDataMatrixVersionUndo : AnUndo
    {
        private readonly List<DataMatrixSize> _oldValues = new List<DataMatrixSize>();
        private readonly DataMatrixSize _newValue;
        public SetDataMatrixVersionUndo(MyCanvas canvas, DataMatrixSize newValue)
            :base(canvas, Symbology.DataMatrix)
        {
            _newValue = newValue;
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // Written as DataMatrix.DataMatrix because inside SynoDor the bare name DataMatrix
                // resolves to the namespace SynoDor.DataMatrix; the cast assumes the filter yields
                // only this symbology.
                var sb = (DataMatrix.DataMatrix)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.DataMatrixVersion);
            }
        }

        public override string Name => "Data Matrix Version";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (DataMatrix.DataMatrix)((ABarcodeObject)co)._theSymbologyBase;
                sb.DataMatrixVersion = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Stored version i is put back on object i, so the filtered objects must come back in
            // the order the constructor saw.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (DataMatrix.DataMatrix)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.DataMatrixVersion = _oldValues[i];
            }
        }
    }
}
