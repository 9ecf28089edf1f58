/*
 * Base for every undoable edit. At construction it captures the GUIDs of the selected canvas
 * objects, optionally filtered by type or symbology. Later it resolves those GUIDs back to live
 * objects through the canvas selection. Subclasses snapshot old values in their own constructors,
 * in the order of the resolved list. They then implement Do and Undo against that same order, and
 * Name supplies the label.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal abstract class AnUndo
    {
        /// <summary>
        /// Subclass value lists are indexed in parallel with the objects these GUIDs resolve to.
        /// </summary>
        private readonly List<string> _guids = new List<string>();

        private readonly MyCanvas _canvas;

        protected AnUndo(MyCanvas canvas, Symbology symbology)
        {
            _canvas = canvas;

            var all = canvas.TheCanvasSelection.SelectedCanvasObjects;

            // A non-barcode gives null from the as cast, and null never equals a Symbology value,
            // so only barcodes of that symbology are kept.
            foreach (var item in all)
                if ((item as ABarcodeObject)?.TheSymbology == symbology)
                    _guids.Add(item.Guid);
        }

        protected AnUndo(MyCanvas canvas, FilterCanvasObjects guidFilter)
        {
            _canvas = canvas;

            var all = canvas.TheCanvasSelection.SelectedCanvasObjects;

            // A filter value with no case below leaves the list empty, so Do and Undo then touch
            // nothing.
            switch (guidFilter)
            {
                case FilterCanvasObjects.All:
                    foreach (var item in all)
                        _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.HaveFontProperties:
                    foreach (var item in all)
                        if (item is IHaveFontProperties)
                            _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.TextObjectOnly:
                    foreach (var item in all)
                        if (item is MultiLineTextObject)
                            _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.DataCapable:
                    foreach (var item in all)
                        if (item is IDataCapable)
                            _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.ShapeObject:
                    foreach (var item in all)
                        if (item is AShapeObject)
                            _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.AnyBarcode:
                    foreach (var item in all)
                        if (item is ABarcodeObject)
                            _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.ShowBarcodeText:
                    foreach (var item in all)
                        if (item is IShowBarcodeText)
                            _guids.Add(item.Guid);
                    break;
                case FilterCanvasObjects.SupportsUpcEanAddOn:
                    // Among barcodes, only UPC-A, UPC-E and EAN-13 are kept; every other symbology
                    // is skipped.
                    foreach (var item in all)
                        if (item is ABarcodeObject theCanvasObject)
                        {
                            switch (theCanvasObject.TheSymbology)
                            {
                                case Symbology.UpcA:
                                case Symbology.UpcE:
                                case Symbology.Ean13:
                                    _guids.Add(theCanvasObject.Guid);
                                    break;
                            }
                        }
                    break;
            }
        }

        public abstract void Do();

        public abstract void Undo();

        public abstract string Name { get; }

        /// <summary>
        /// Passing a list resolves those GUIDs instead of this undo's own. ArrangeUndo uses this to
        /// reach every canvas object.
        /// </summary>
        protected List<ACanvasObject> GetCanvasObjects(List<string> guids = null)
        {
            return _canvas.TheCanvasSelection.GetObjectsByGuid(guids ?? _guids);
        }
    }
}
