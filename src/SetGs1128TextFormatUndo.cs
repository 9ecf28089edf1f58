/*
 * Changes the human-readable text format of GS1-128 barcodes. The constructor records each
 * object's current Gs1AiTextFormat, Do applies the single new format to all of them, and Undo
 * restores each recorded format by index.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class SetGs1128TextFormatUndo : AnUndo
    {
        private readonly List<Gs1AiTextFormat> _oldValues = new List<Gs1AiTextFormat>();
        private readonly Gs1AiTextFormat _newValue;

        public SetGs1128TextFormatUndo(MyCanvas canvas, Gs1AiTextFormat newValue)
            :base(canvas, Symbology.Gs1128)
        {
            _newValue = newValue;

            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to Gs1128 assumes the base filter yields only GS1-128 objects; any
                // other symbology would throw InvalidCastException.
                var sb = (Gs1128)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.TheGs1TextFormat);
            }
        }

        public override string Name => "GS1-128 Text Format";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (Gs1128)((ABarcodeObject)co)._theSymbologyBase;
                sb.TheGs1TextFormat = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Relies on GetCanvasObjects returning the same objects in the same order as in the
            // constructor, so each format returns to its own barcode.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (Gs1128)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.TheGs1TextFormat = _oldValues[i];
            }
        }
    }
}
