/*
 * Changes the error correction level, held as an int, of QR Code barcodes. The constructor
 * snapshots each object's level, Do sets the one new level on all of them, and Undo writes the
 * snapshots back by position.
 */
using System.Collections.Generic;
using SynoDor.QrCode;

namespace SynoDor
{
    internal class SetQrCodeErrorCorrectionUndo : AnUndo
    {
        private readonly List<int> _oldValues = new List<int>();
        private readonly int _newValue;
        public SetQrCodeErrorCorrectionUndo(MyCanvas canvas, int newValue)
            :base(canvas, Symbology.QrCode)
        {
            _newValue = newValue;
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // Written as QrCode.QrCode because inside SynoDor the bare name QrCode resolves to
                // the namespace SynoDor.QrCode; the cast assumes the filter yields only QR codes.
                var sb = (QrCode.QrCode)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.ErrorCorrectionLevel);
            }
        }

        public override string Name => "QR Code Error Correction Level";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (QrCode.QrCode)((ABarcodeObject)co)._theSymbologyBase;
                sb.ErrorCorrectionLevel = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Level i goes back to object i, which relies on the filtered list keeping the
            // constructor's order.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (QrCode.QrCode)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.ErrorCorrectionLevel = _oldValues[i];
            }
        }
    }
}
