/*
 * Six undo classes with the same shape. Each filters the selection to one symbology through the
 * base constructor and records every object's current check-digit option from its symbology
 * object. Do then sets one new value on all of them, and Undo restores the recorded values by
 * index. The casts to the concrete symbology class rely on that filter having kept only barcodes
 * of the matching symbology.
 */
#region Code 11

namespace SynoDor
{
    /// <summary>
    /// The option here is a Code11CheckDigitOptions value rather than an on/off flag.
    /// </summary>
    internal class AddCode11CheckDigitUndo : AnUndo
    {
        private readonly Code11CheckDigitOptions _newValue;

        public override string Name => "Add Code 11 Check Digit(s)";

        private readonly System.Collections.Generic.List<Code11CheckDigitOptions> _oldValues = new System.Collections.Generic.List<Code11CheckDigitOptions>();

        /// <summary>
        /// Symbology.Code11 keeps only barcodes whose TheSymbology was Code11 at construction, so
        /// the Code11 casts below match them.
        /// </summary>
        public AddCode11CheckDigitUndo(MyCanvas canvas, Code11CheckDigitOptions newValue) : base(canvas, Symbology.Code11)
        {
            _newValue = newValue;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                // The symbology object is read on every call, so the option is set on whatever
                // object the barcode holds at that moment.
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                var oldValue = ((Code11)existing).Code11OptionalCheckDigits;
                _oldValues.Add(oldValue);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                ((Code11)existing).Code11OptionalCheckDigits = _newValue;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            // Undo restores each object's own old value, so a selection with mixed settings
            // returns to mixed.
            for (var i = 0; i < all.Count; i++)
            {
                var existing = ((ABarcodeObject)all[i])._theSymbologyBase;
                ((Code11)existing).Code11OptionalCheckDigits = _oldValues[i];
            }
        }
    }
}
#endregion

#region Code 39

namespace SynoDor
{
    /// <summary>
    /// Code 39's check digit is a plain on/off flag stored per object.
    /// </summary>
    internal class AddCode39CheckDigitUndo : AnUndo
    {
        private readonly bool _newValue;

        public override string Name => "Add Code 39 Check Digit";

        private readonly System.Collections.Generic.List<bool> _oldValues = new System.Collections.Generic.List<bool>();

        /// <summary>
        /// Only Symbology.Code39 barcodes are kept; Code 39 Extended barcodes in the same selection
        /// are unaffected.
        /// </summary>
        public AddCode39CheckDigitUndo(MyCanvas canvas, bool newValue) : base(canvas, Symbology.Code39)
        {
            _newValue = newValue;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                var oldValue = ((Code39)existing).AddOptionalCheckDigit;
                _oldValues.Add(oldValue);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            // Every object gets the same value, whatever it had before.
            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                ((Code39)existing).AddOptionalCheckDigit = _newValue;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            for (var i = 0; i < all.Count; i++)
            {
                var existing = ((ABarcodeObject)all[i])._theSymbologyBase;
                ((Code39)existing).AddOptionalCheckDigit = _oldValues[i];
            }
        }
    }
}
#endregion

#region Code 39 Extended

namespace SynoDor
{
    /// <summary>
    /// Same shape as the Code 39 class, but only Symbology.Code39Extended barcodes are kept.
    /// </summary>
    internal class AddCode39ExtendedCheckDigitUndo : AnUndo
    {
        private readonly bool _newValue;

        public override string Name => "Add Code 39 Extended Check Digit";

        private readonly System.Collections.Generic.List<bool> _oldValues = new System.Collections.Generic.List<bool>();

        public AddCode39ExtendedCheckDigitUndo(MyCanvas canvas, bool newValue) : base(canvas, Symbology.Code39Extended)
        {
            _newValue = newValue;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                var oldValue = ((Code39Extended)existing).AddOptionalCheckDigit;
                _oldValues.Add(oldValue);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                ((Code39Extended)existing).AddOptionalCheckDigit = _newValue;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            // _oldValues[i] belongs to the i-th object of the same GUID list.
            for (var i = 0; i < all.Count; i++)
            {
                var existing = ((ABarcodeObject)all[i])._theSymbologyBase;
                ((Code39Extended)existing).AddOptionalCheckDigit = _oldValues[i];
            }
        }
    }
}
#endregion

#region InterleavedTwoOfFive

namespace SynoDor
{
    /// <summary>
    /// On/off check-digit flag for Interleaved 2 of 5 barcodes only.
    /// </summary>
    internal class AddInterleaved2Of5CheckDigitUndo : AnUndo
    {
        private readonly bool _newValue;

        public override string Name => "Add Interleaved 2 of 5 Check Digit";

        private readonly System.Collections.Generic.List<bool> _oldValues = new System.Collections.Generic.List<bool>();

        public AddInterleaved2Of5CheckDigitUndo(MyCanvas canvas, bool newValue) : base(canvas, Symbology.Interleaved2Of5)
        {
            _newValue = newValue;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                var oldValue = ((Interleaved2Of5)existing).AddOptionalCheckDigit;
                _oldValues.Add(oldValue);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                ((Interleaved2Of5)existing).AddOptionalCheckDigit = _newValue;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            // Restores each barcode's own recorded flag by index.
            for (var i = 0; i < all.Count; i++)
            {
                var existing = ((ABarcodeObject)all[i])._theSymbologyBase;
                ((Interleaved2Of5)existing).AddOptionalCheckDigit = _oldValues[i];
            }
        }
    }
}
#endregion

#region MsiPlessey

namespace SynoDor
{
    /// <summary>
    /// Like Code 11, this stores an options value rather than a bool: MsiPlesseyCheckDigitOptions.
    /// </summary>
    internal class AddMsiPlesseyCheckDigitUndo : AnUndo
    {
        private readonly MsiPlesseyCheckDigitOptions _newValue;

        public override string Name => "Add MSI Plessey Check Digit";

        private readonly System.Collections.Generic.List<MsiPlesseyCheckDigitOptions> _oldValues = new System.Collections.Generic.List<MsiPlesseyCheckDigitOptions>();

        public AddMsiPlesseyCheckDigitUndo(MyCanvas canvas, MsiPlesseyCheckDigitOptions newValue) : base(canvas, Symbology.MsiPlessey)
        {
            _newValue = newValue;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                var oldValue = ((MsiPlessey)existing).MsiPlesseyCheckDigit;
                _oldValues.Add(oldValue);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                ((MsiPlessey)existing).MsiPlesseyCheckDigit = _newValue;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            // _oldValues[i] pairs with the i-th resolved object.
            for (var i = 0; i < all.Count; i++)
            {
                var existing = ((ABarcodeObject)all[i])._theSymbologyBase;
                ((MsiPlessey)existing).MsiPlesseyCheckDigit = _oldValues[i];
            }
        }
    }
}
#endregion

#region Standard 2 of 5

namespace SynoDor
{
    /// <summary>
    /// On/off check-digit flag for Standard 2 of 5 barcodes only.
    /// </summary>
    internal class AddStandard2Of5CheckDigitUndo : AnUndo
    {
        private readonly bool _newValue;

        public override string Name => "Add Standard 2 of 5 Check Digit";

        private readonly System.Collections.Generic.List<bool> _oldValues = new System.Collections.Generic.List<bool>();

        public AddStandard2Of5CheckDigitUndo(MyCanvas canvas, bool newValue) : base(canvas, Symbology.Standard2Of5)
        {
            _newValue = newValue;

            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                var oldValue = ((Standard2Of5)existing).AddOptionalCheckDigit;
                _oldValues.Add(oldValue);
            }
        }

        public override void Do()
        {
            var all = GetCanvasObjects();

            foreach (var item in all)
            {
                var existing = ((ABarcodeObject)item)._theSymbologyBase;
                ((Standard2Of5)existing).AddOptionalCheckDigit = _newValue;
            }
        }

        public override void Undo()
        {
            var all = GetCanvasObjects();

            // Restores each barcode's own recorded flag by index.
            for (var i = 0; i < all.Count; i++)
            {
                var existing = ((ABarcodeObject)all[i])._theSymbologyBase;
                ((Standard2Of5)existing).AddOptionalCheckDigit = _oldValues[i];
            }
        }
    }
}
#endregion
