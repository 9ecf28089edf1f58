/*
 * Changes the add-on option of barcodes the SupportsUpcEanAddOn filter yields. The constructor
 * records each object's current AddOnOptions value, Do applies the single new option to all of
 * them, and Undo restores each recorded option by position.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class SetUpcEanAddonUndo : AnUndo
    {
        private readonly List<AddOnOptions> _oldValues = new List<AddOnOptions>();
        private readonly AddOnOptions _newValue;

        public SetUpcEanAddonUndo(MyCanvas canvas, AddOnOptions newValue)
            :base(canvas, FilterCanvasObjects.SupportsUpcEanAddOn)
        {
            _newValue = newValue;
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                // The cast to AUpcEanSymbologyBase assumes every object the filter yields carries
                // a UPC/EAN symbology; any other would throw InvalidCastException.
                var sb = (AUpcEanSymbologyBase)((ABarcodeObject)co)._theSymbologyBase;
                _oldValues.Add(sb.AddOnType);
            }
        }

        public override string Name => "UPC EAN Add-on";

        public override void Do()
        {
            var canvasObjects = GetCanvasObjects(null);
            foreach (var co in canvasObjects)
            {
                var sb = (AUpcEanSymbologyBase)((ABarcodeObject)co)._theSymbologyBase;
                sb.AddOnType = _newValue;
            }
        }

        public override void Undo()
        {
            var canvasObjects = GetCanvasObjects(null);
            // Pairs object i with _oldValues[i], which relies on the same objects coming back in
            // the same order as at construction.
            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var sb = (AUpcEanSymbologyBase)((ABarcodeObject)canvasObjects[i])._theSymbologyBase;
                sb.AddOnType = _oldValues[i];
            }
        }
    }
}
