/*
 * Changes the version number of QR Code barcodes. The constructor stores each object's current
 * version, Do assigns the single new version to all of them, and Undo restores each stored version
 * by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class SetQrCodeVersionUndo : AnUndo
    {
        private readonly List<int> _oldValues = new List<int>();
        private readonly int _newValue;

        public SetQrCodeVersionUndo(MyCanvas canvas, int newValue)
            :base(canvas, Symbology.QrCode)
        {
            _newValue = newValue;
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The class is qualified as QrCode.QrCode to tell it apart from the namespace of
                // the same name; the cast assumes the filter yields only QR codes.
                var sb = (QrCode.QrCode)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.QrCodeVersion);
            }
        }

        public override string Name => "QR Code Version";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (QrCode.QrCode)((ABarcodeObject)co)._theSymbologyBase;
                sb.QrCodeVersion = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Version i is restored to object i, so the object list must come back in constructor
            // order.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (QrCode.QrCode)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.QrCodeVersion = _oldValues[i];
            }
        }
    }
}
