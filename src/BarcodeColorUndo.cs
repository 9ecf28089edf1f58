/*
 * Sets one colour on every selected barcode and remembers each one's previous colour by index, so
 * Undo restores each object individually.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SynoDor
{
    internal class BarcodeColorUndo : AnUndo
    {
        private readonly Color _newColor;

        public override string Name => "Barcode Color";

        private readonly List<Color> _previousColors = new List<Color>();

        /// <summary>
        /// The AnyBarcode filter keeps only ABarcodeObject GUIDs, which the casts below rely on.
        /// </summary>
        public BarcodeColorUndo(MyCanvas canvas, Color newColor) : base(canvas, FilterCanvasObjects.AnyBarcode)
        {
            _newColor = newColor;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                _previousColors.Add(((ABarcodeObject) item).BarcodeColor);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                ((ABarcodeObject)item).BarcodeColor = _newColor;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            // _previousColors[i] was recorded for the i-th object of the same GUID list.
            for (var i = 0; i < all.Count; i++)
                ((ABarcodeObject)all[i]).BarcodeColor = _previousColors[i];
        }
    }
}
