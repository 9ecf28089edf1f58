/*
 * Keeps the ribbon in step with the canvas selection by reading every selected object, folding its
 * properties into one ButtonStates value, and then writing that value into toggle buttons, combos,
 * spinners and color galleries on the main window. Each property is tracked as a pair: a flag that
 * stays true until two objects disagree, and a nullable value seeded by the first object that has
 * the property. A value reaches a control only while its flag is still true. A separate pass,
 * GetButtonConditions, records which kinds of objects are selected and how many.
 * EnableDisableButtons and ShowCorrectContextTab use that result to enable controls, show the
 * symbology tabs and pick a tab, all through the window captured from the canvas at construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SynoDor
{
    /// <summary>
    /// Class to actually change the button toggle states on the ribbon
    /// </summary>
    internal class RibbonToggler
    {
        /// <summary>
        /// Source of the selection. Each pass reads TheCanvasSelection from it again, so
        /// SelectedCanvasObjects and AllCanvasObjects always reflect the selection at the moment of
        /// the call rather than a list kept by this class.
        /// </summary>
        private readonly MyCanvas _canvas;
        /// <summary>
        /// Every ribbon control this class writes is reached through this window. That includes the
        /// SuppressButtonEvents flag, the shared font and color controls, and the per-symbology tab
        /// objects such as CodabarTab and QrCodeTab.
        /// </summary>
        private readonly TheMainWindow _window;

        // ===================================

        public RibbonToggler(MyCanvas canvas)
        {
            _canvas = canvas;
            // The window is read from the canvas once, here, so the canvas passed in must already
            // have TheAppWindow set. Passing a null canvas fails on this line with a
            // NullReferenceException before either field can be used.
            _window = _canvas.TheAppWindow;
        }

        // ===================================

        /// <summary>
        /// Reads the selected objects and sets the ribbon controls to match
        /// </summary>
        public void SetButtonToggles()
        {
            // The work runs in two phases in a fixed order. First the whole selection is folded
            // into one finished ButtonStates value, then that value is pushed to the controls.
            // Because nothing is written while objects are still being read, a later object can
            // still clear an AllSame flag before any control shows the value seeded by an earlier
            // object.
            SetButtonStates(GetPreferredButtonStates());
        }

        // ===================================

        private ButtonStates GetPreferredButtonStates()
        {
            // Set button states to not toggled
            ButtonStates bs = new ButtonStates();
            // Call this so that all buttons: are initially toggled for checking
            bs.SetDefaultsTrue();

            // For each selected object
            foreach (ACanvasObject o in _canvas.TheCanvasSelection.SelectedCanvasObjects)
            {
                // Using the selected canvas object, update ButtonStates object appropriately
                // NOTE: must call all of these every loop
                bs = CheckRefPoints(bs, o);
                // ButtonStates is a struct, so each checker receives its own copy, changes it and
                // hands it back. Assigning the result back to bs is what carries the changes into
                // the next call and the next object; dropping the "bs =" on any of these lines
                // would discard that checker's updates. The checks are independent, and an object
                // that passes several type tests updates each matching set of fields.
                // CheckRefPoints, called just above, takes its arguments as (bs, o), the reverse
                // of these four.
                bs = CheckIDataCapable(o, bs);
                // Only objects implementing IHaveFontProperties change anything in this call.
                // Every other object gets bs back untouched, so it neither seeds nor breaks the
                // font, text color and alignment flags.
                bs = CheckIHaveFontProperties(o, bs);
                // Barcode objects update the shared barcode color and then only the fields of
                // their own symbology. A barcode of one symbology therefore never clears a flag
                // that belongs to another symbology.
                bs = CheckIfABarcodeObject(o, bs);
                // Shapes update only the fill and outline color pairs. Because of that, selecting
                // text or barcodes alongside shapes cannot make the shape colors look mixed.
                bs = CheckIfAShapeObject(o, bs);
            }

            // Return the updated ButtonStates for display
            return bs;
        }

        // ===================================

        private static ButtonStates CheckIfAShapeObject(ACanvasObject o, ButtonStates bs)
        {
            // All checkers follow the same pattern. While an AllSame flag is true, an empty value
            // is seeded from the current object and then compared with it. Trace for back colors
            // red, red, blue: the first shape seeds red and compares equal; the second compares
            // equal; the third compares unequal and sets the flag false, after which this block is
            // skipped for every later shape. BackColor keeps red, but SetButtonStates ignores it
            // because the flag is false. Objects that aren't AShapeObject return at once with bs
            // unchanged.
            if (!(o is AShapeObject shape)) return bs; // Not our object

            // If they are all the same (so far)
            if (bs.BackColorAllSame)
            {
                // If not valued
                if (!bs.BackColor.HasValue) bs.BackColor = shape.BackColor;
                // Update
                bs.BackColorAllSame = (bs.BackColor == shape.BackColor);
            }
            // If they are all the same (so far)
            if (bs.OutlineColorAllSame)
            {
                // If not valued
                if (!bs.OutlineColor.HasValue) bs.OutlineColor = shape.OutlineColor;
                // Update
                bs.OutlineColorAllSame = (bs.OutlineColor == shape.OutlineColor);
            }

            // The two colors are folded independently. One shape can clear the outline flag while
            // the back color flag stays true, and SetButtonStates reads each flag on its own when
            // it decides whether to set the fill gallery and the outline gallery.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckIfABarcodeObject(ACanvasObject o, ButtonStates bs)
        {
            // The barcode color is compared for every barcode regardless of symbology. A Code39
            // and a QR code selected together are therefore checked against each other on color,
            // while every other barcode property lives in fields specific to one symbology.
            // Non-barcode objects return here with bs unchanged.
            if (!(o is ABarcodeObject barcode)) return bs; // Not our object

            // If they are all the same (so far)
            if (bs.BarcodeColorAllSame)
            {
                // If not valued
                if (!bs.BarcodeColor.HasValue) bs.BarcodeColor = barcode.BarcodeColor;
                // Update
                bs.BarcodeColorAllSame = (bs.BarcodeColor == barcode.BarcodeColor);
            }

            // Each branch updates only the fields named for its symbology, so a Code39 height and
            // a Code128 height never conflict. Trace: a Code39 at height h1 and a Code128 at
            // height h2 leave both BarcodeCode39HeightAllSame and BarcodeCode128HeightAllSame
            // true, each holding its own value, and both tabs can show a height. A symbology value
            // not listed here falls through the switch, and only the shared color above is folded
            // for it.
            switch (barcode.TheSymbology)
            {
                case Symbology.Codabar:
                    bs = CheckBarcodeCodabarSpecific(barcode, bs);
                    break;

                case Symbology.Code11:
                    bs = CheckBarcodeCode11Specific(barcode, bs);
                    break;

                case Symbology.Code39:
                    bs = CheckBarcodeCode39Specific(barcode, bs);
                    break;

                case Symbology.Code39Extended:
                    bs = CheckBarcodeCode39ExtendedSpecific(barcode, bs);
                    break;

                case Symbology.Code93:
                    bs = CheckBarcodeCode93Specific(barcode, bs);
                    break;

                case Symbology.Code128:
                    bs = CheckBarcodeCode128Specific(barcode, bs);
                    break;

                case Symbology.Gs1128:
                    bs = CheckBarcodeGs1128Specific(barcode, bs);
                    break;

                case Symbology.Standard2Of5:
                    bs = CheckBarcodeStandard2Of5Specific(barcode, bs);
                    break;

                case Symbology.Interleaved2Of5:
                    bs = CheckBarcodeInterleaved2Of5Specific(barcode, bs);
                    break;

                case Symbology.MsiPlessey:
                    bs = CheckBarcodeMsiPlesseySpecific(barcode, bs);
                    break;

                case Symbology.UpcA:
                    bs = CheckBarcodeUpcASpecific(barcode, bs);
                    break;

                case Symbology.UpcE:
                    bs = CheckBarcodeUpcESpecific(barcode, bs);
                    break;

                case Symbology.Ean13:
                    bs = CheckBarcodeEan13Specific(barcode, bs);
                    break;

                case Symbology.Ean8:
                    bs = CheckBarcodeEan8Specific(barcode, bs);
                    break;

                // The QR code and Data Matrix branches fold an X dimension but no bar height. The
                // UPC-A, UPC-E, EAN-13 and EAN-8 branches fold no text position or text
                // visibility. The remaining linear symbologies fold all four shared properties.
                case Symbology.QrCode:
                    bs = CheckBarcodeQrCodeSpecific(barcode, bs);
                    break;

                case Symbology.DataMatrix:
                    bs = CheckBarcodeDataMatrixSpecific(barcode, bs);
                    break;
            }

            // The returned value holds both the color update made above and whatever the symbology
            // branch produced, because every branch result was assigned back to bs before the
            // break.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeCodabarSpecific(ABarcodeObject barcode, ButtonStates bs)
        {
            // If they are all the same (so far)
            if (bs.BarcodeCodabarTextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeCodabarTextPosition.HasValue) bs.BarcodeCodabarTextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeCodabarTextPositionAllSame = (bs.BarcodeCodabarTextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCodabarTextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeCodabarTextVisible.HasValue) bs.BarcodeCodabarTextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeCodabarTextVisibleAllSame = (bs.BarcodeCodabarTextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCodabarXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeCodabarXDim.HasValue) bs.BarcodeCodabarXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeCodabarXDimAllSame = MyMath.AreEqual(bs.BarcodeCodabarXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCodabarHeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeCodabarHeight.HasValue) bs.BarcodeCodabarHeight = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeCodabarHeightAllSame = MyMath.AreEqual(bs.BarcodeCodabarHeight.Value, barcode.GetBarcodeHeight());
            }

            // Codabar has no symbology-specific options in this class. Only the four properties
            // every barcode exposes through ABarcodeObject are folded: X dimension and height are
            // compared with MyMath.AreEqual rather than ==, and the text position and visibility
            // are compared with ==. Each property keeps its own flag, so a difference in height
            // alone still lets the text position be shown.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeCode11Specific(ABarcodeObject barcode, ButtonStates bs)
        {
            // An as-cast reaches the Code11-specific options used in the last two blocks. This
            // relies on _theSymbologyBase being a Code11 whenever TheSymbology is Code11, because
            // a null result would be dereferenced when Code11OptionalCheckDigits is read. The
            // first four blocks use only ABarcodeObject members and don't touch code11.
            var code11 = (barcode._theSymbologyBase as Code11);

            // If they are all the same (so far)
            if (bs.BarcodeCode11TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode11TextPosition.HasValue) bs.BarcodeCode11TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeCode11TextPositionAllSame = (bs.BarcodeCode11TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode11TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode11TextVisible.HasValue) bs.BarcodeCode11TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeCode11TextVisibleAllSame = (bs.BarcodeCode11TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode11XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode11XDim.HasValue) bs.BarcodeCode11XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeCode11XDimAllSame = MyMath.AreEqual(bs.BarcodeCode11XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode11HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode11Height.HasValue) bs.BarcodeCode11Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeCode11HeightAllSame = MyMath.AreEqual(bs.BarcodeCode11Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode11CheckDigitAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode11CheckDigit.HasValue) bs.BarcodeCode11CheckDigit = code11.Code11OptionalCheckDigits;
                // Update
                bs.BarcodeCode11CheckDigitAllSame = (bs.BarcodeCode11CheckDigit == code11.Code11OptionalCheckDigits);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode11ShowCheckDigitInTextAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode11ShowCheckDigitInText.HasValue) bs.BarcodeCode11ShowCheckDigitInText = code11.ShowCheckDigitInText;
                // Update
                bs.BarcodeCode11ShowCheckDigitInTextAllSame = (bs.BarcodeCode11ShowCheckDigitInText == code11.ShowCheckDigitInText);
            }

            // Six properties are folded for Code11: the four shared barcode properties, the check
            // digit option enum, and whether the check digit appears in the text. One differing
            // property clears only its own flag, so the other five can still be shown on the
            // Code11 tab.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeCode39Specific(ABarcodeObject barcode, ButtonStates bs)
        {

            // The cast gives access to AddOptionalCheckDigit and ShowCheckDigitInText. Here the
            // check digit option is a bool rather than an enum, so the Code39 tab shows it as a
            // checkbox instead of a combo. The same rule applies as for Code11: _theSymbologyBase
            // must be a Code39 whenever TheSymbology is Code39.
            var code39 = (barcode._theSymbologyBase as Code39);

            // If they are all the same (so far)
            if (bs.BarcodeCode39TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39TextPosition.HasValue) bs.BarcodeCode39TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeCode39TextPositionAllSame = (bs.BarcodeCode39TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39TextVisible.HasValue) bs.BarcodeCode39TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeCode39TextVisibleAllSame = (bs.BarcodeCode39TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39XDim.HasValue) bs.BarcodeCode39XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeCode39XDimAllSame = MyMath.AreEqual(bs.BarcodeCode39XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39Height.HasValue) bs.BarcodeCode39Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeCode39HeightAllSame = MyMath.AreEqual(bs.BarcodeCode39Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39AddCheckDigitAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39AddCheckDigit.HasValue) bs.BarcodeCode39AddCheckDigit = code39.AddOptionalCheckDigit;
                // Update
                bs.BarcodeCode39AddCheckDigitAllSame = (bs.BarcodeCode39AddCheckDigit == code39.AddOptionalCheckDigit);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39ShowCheckDigitInTextAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ShowCheckDigitInText.HasValue) bs.BarcodeCode39ShowCheckDigitInText = code39.ShowCheckDigitInText;
                // Update
                bs.BarcodeCode39ShowCheckDigitInTextAllSame = (bs.BarcodeCode39ShowCheckDigitInText == code39.ShowCheckDigitInText);
            }

            // A Code39 barcode that adds a check digit and one that doesn't leave
            // BarcodeCode39AddCheckDigitAllSame false, and SetButtonStatesForCode39Tab then shows
            // that checkbox unchecked while the other Code39 controls still reflect any values the
            // barcodes agree on.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeCode39ExtendedSpecific(ABarcodeObject barcode, ButtonStates bs)
        {

            // The same six properties as Code39 are folded, but into separate Code39Extended
            // fields. A Code39 and a Code39 Extended barcode selected together therefore never
            // affect each other's flags, even though both casts read the same kinds of options.
            var code39Extended = (barcode._theSymbologyBase as Code39Extended);

            // If they are all the same (so far)
            if (bs.BarcodeCode39ExtendedTextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ExtendedTextPosition.HasValue) bs.BarcodeCode39ExtendedTextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeCode39ExtendedTextPositionAllSame = (bs.BarcodeCode39ExtendedTextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39ExtendedTextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ExtendedTextVisible.HasValue) bs.BarcodeCode39ExtendedTextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeCode39ExtendedTextVisibleAllSame = (bs.BarcodeCode39ExtendedTextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39ExtendedXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ExtendedXDim.HasValue) bs.BarcodeCode39ExtendedXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeCode39ExtendedXDimAllSame = MyMath.AreEqual(bs.BarcodeCode39ExtendedXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39ExtendedHeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ExtendedHeight.HasValue) bs.BarcodeCode39ExtendedHeight = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeCode39ExtendedHeightAllSame = MyMath.AreEqual(bs.BarcodeCode39ExtendedHeight.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39ExtendedAddCheckDigitAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ExtendedAddCheckDigit.HasValue) bs.BarcodeCode39ExtendedAddCheckDigit = code39Extended.AddOptionalCheckDigit;
                // Update
                bs.BarcodeCode39ExtendedAddCheckDigitAllSame = (bs.BarcodeCode39ExtendedAddCheckDigit == code39Extended.AddOptionalCheckDigit);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode39ExtendedShowCheckDigitInTextAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode39ExtendedShowCheckDigitInText.HasValue) bs.BarcodeCode39ExtendedShowCheckDigitInText = code39Extended.ShowCheckDigitInText;
                // Update
                bs.BarcodeCode39ExtendedShowCheckDigitInTextAllSame = (bs.BarcodeCode39ExtendedShowCheckDigitInText == code39Extended.ShowCheckDigitInText);
            }

            // The returned copy carries all six Code39 Extended pairs back to
            // GetPreferredButtonStates, which assigns it to its own bs before the next object is
            // read.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeCode93Specific(ABarcodeObject barcode, ButtonStates bs)
        {
            // If they are all the same (so far)
            if (bs.BarcodeCode93TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode93TextPosition.HasValue) bs.BarcodeCode93TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeCode93TextPositionAllSame = (bs.BarcodeCode93TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode93TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode93TextVisible.HasValue) bs.BarcodeCode93TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeCode93TextVisibleAllSame = (bs.BarcodeCode93TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode93XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode93XDim.HasValue) bs.BarcodeCode93XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeCode93XDimAllSame = MyMath.AreEqual(bs.BarcodeCode93XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode93HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode93Height.HasValue) bs.BarcodeCode93Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeCode93HeightAllSame = MyMath.AreEqual(bs.BarcodeCode93Height.Value, barcode.GetBarcodeHeight());
            }

            // Like Codabar, Code93 folds only the four shared barcode properties and needs no cast
            // of _theSymbologyBase, since every value comes from ABarcodeObject members.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeCode128Specific(ABarcodeObject barcode, ButtonStates bs)
        {

            // Besides the shared four, Code128 folds TheSubset, an enum compared with ==.
            // SetButtonStatesForCode128Tab later turns the agreed subset into a combo index. The
            // cast assumes _theSymbologyBase is a Code128 whenever TheSymbology is Code128.
            var code128 = (barcode._theSymbologyBase as Code128);

            // If they are all the same (so far)
            if (bs.BarcodeCode128TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode128TextPosition.HasValue) bs.BarcodeCode128TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeCode128TextPositionAllSame = (bs.BarcodeCode128TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode128TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode128TextVisible.HasValue) bs.BarcodeCode128TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeCode128TextVisibleAllSame = (bs.BarcodeCode128TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode128XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode128XDim.HasValue) bs.BarcodeCode128XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeCode128XDimAllSame = MyMath.AreEqual(bs.BarcodeCode128XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode128HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode128Height.HasValue) bs.BarcodeCode128Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeCode128HeightAllSame = MyMath.AreEqual(bs.BarcodeCode128Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeCode128SubsetAllSame)
            {
                // If not valued
                if (!bs.BarcodeCode128Subset.HasValue) bs.BarcodeCode128Subset = code128.TheSubset;
                // Update
                bs.BarcodeCode128SubsetAllSame = (bs.BarcodeCode128Subset == code128.TheSubset);
            }

            // With three Code128 barcodes where two use one subset and the third another,
            // BarcodeCode128SubsetAllSame ends false and the subset combo is left as it was, while
            // height and X dimension are still shown if all three agree on them.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeGs1128Specific(ABarcodeObject barcode, ButtonStates bs)
        {
            // GS1-128 folds the shared four plus TheGs1TextFormat, the enum that
            // SetButtonStatesForGs1128Tab maps to the text format combo. The cast assumes
            // _theSymbologyBase is a Gs1128 whenever TheSymbology is Gs1128.
            var gs1128 = (barcode._theSymbologyBase as Gs1128);

            // If they are all the same (so far)
            if (bs.BarcodeGs1128TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeGs1128TextPosition.HasValue) bs.BarcodeGs1128TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeGs1128TextPositionAllSame = (bs.BarcodeGs1128TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeGs1128TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeGs1128TextVisible.HasValue) bs.BarcodeGs1128TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeGs1128TextVisibleAllSame = (bs.BarcodeGs1128TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeGs1128XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeGs1128XDim.HasValue) bs.BarcodeGs1128XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeGs1128XDimAllSame = MyMath.AreEqual(bs.BarcodeGs1128XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeGs1128HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeGs1128Height.HasValue) bs.BarcodeGs1128Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeGs1128HeightAllSame = MyMath.AreEqual(bs.BarcodeGs1128Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeGs1128TextFormatAllSame)
            {
                // If not valued
                if (!bs.BarcodeGs1128TextFormat.HasValue) bs.BarcodeGs1128TextFormat = gs1128.TheGs1TextFormat;
                // Update
                bs.BarcodeGs1128TextFormatAllSame = (bs.BarcodeGs1128TextFormat == gs1128.TheGs1TextFormat);
            }

            // The returned copy is the only way these five GS1-128 pairs reach the caller, because
            // ButtonStates is passed and returned by value.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeStandard2Of5Specific(ABarcodeObject barcode, ButtonStates bs)
        {

            // Standard 2 of 5 folds the same six properties as Code39: the shared four plus the
            // add-check-digit bool and the show-check-digit-in-text bool, read through the
            // Standard2Of5 cast.
            var standard2Of5 = (barcode._theSymbologyBase as Standard2Of5);

            // If they are all the same (so far)
            if (bs.BarcodeStandard2Of5TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeStandard2Of5TextPosition.HasValue) bs.BarcodeStandard2Of5TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeStandard2Of5TextPositionAllSame = (bs.BarcodeStandard2Of5TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeStandard2Of5TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeStandard2Of5TextVisible.HasValue) bs.BarcodeStandard2Of5TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeStandard2Of5TextVisibleAllSame = (bs.BarcodeStandard2Of5TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeStandard2Of5XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeStandard2Of5XDim.HasValue) bs.BarcodeStandard2Of5XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeStandard2Of5XDimAllSame = MyMath.AreEqual(bs.BarcodeStandard2Of5XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeStandard2Of5HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeStandard2Of5Height.HasValue) bs.BarcodeStandard2Of5Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeStandard2Of5HeightAllSame = MyMath.AreEqual(bs.BarcodeStandard2Of5Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeStandard2Of5AddCheckDigitAllSame)
            {
                // If not valued
                if (!bs.BarcodeStandard2Of5AddCheckDigit.HasValue) bs.BarcodeStandard2Of5AddCheckDigit = standard2Of5.AddOptionalCheckDigit;
                // Update
                bs.BarcodeStandard2Of5AddCheckDigitAllSame = (bs.BarcodeStandard2Of5AddCheckDigit == standard2Of5.AddOptionalCheckDigit);
            }

            // If they are all the same (so far)
            if (bs.BarcodeStandard2Of5ShowCheckDigitInTextAllSame)
            {
                // If not valued
                if (!bs.BarcodeStandard2Of5ShowCheckDigitInText.HasValue) bs.BarcodeStandard2Of5ShowCheckDigitInText = standard2Of5.ShowCheckDigitInText;
                // Update
                bs.BarcodeStandard2Of5ShowCheckDigitInTextAllSame = (bs.BarcodeStandard2Of5ShowCheckDigitInText == standard2Of5.ShowCheckDigitInText);
            }

            // Each of the six flags is independent, so two Standard 2 of 5 barcodes that differ
            // only in whether the check digit is shown still let their X dimension, height and
            // text settings appear on the tab.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeInterleaved2Of5Specific(ABarcodeObject barcode, ButtonStates bs)
        {

            // Interleaved 2 of 5 folds seven properties: the shared four, both check digit bools,
            // and InsertLeadingZero. All three symbology-specific values are read from the cast
            // object, which must be an Interleaved2Of5 whenever TheSymbology says so.
            var interleaved2Of5 = (barcode._theSymbologyBase as Interleaved2Of5);

            // If they are all the same (so far)
            if (bs.BarcodeInterleaved2Of5TextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeInterleaved2Of5TextPosition.HasValue) bs.BarcodeInterleaved2Of5TextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeInterleaved2Of5TextPositionAllSame = (bs.BarcodeInterleaved2Of5TextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeInterleaved2Of5TextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeInterleaved2Of5TextVisible.HasValue) bs.BarcodeInterleaved2Of5TextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeInterleaved2Of5TextVisibleAllSame = (bs.BarcodeInterleaved2Of5TextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeInterleaved2Of5XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeInterleaved2Of5XDim.HasValue) bs.BarcodeInterleaved2Of5XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeInterleaved2Of5XDimAllSame = MyMath.AreEqual(bs.BarcodeInterleaved2Of5XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeInterleaved2Of5HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeInterleaved2Of5Height.HasValue) bs.BarcodeInterleaved2Of5Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeInterleaved2Of5HeightAllSame = MyMath.AreEqual(bs.BarcodeInterleaved2Of5Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeInterleaved2Of5AddCheckDigitAllSame)
            {
                // If not valued
                if (!bs.BarcodeInterleaved2Of5AddCheckDigit.HasValue) bs.BarcodeInterleaved2Of5AddCheckDigit = interleaved2Of5.AddOptionalCheckDigit;
                // Update
                bs.BarcodeInterleaved2Of5AddCheckDigitAllSame = (bs.BarcodeInterleaved2Of5AddCheckDigit == interleaved2Of5.AddOptionalCheckDigit);
            }

            // If they are all the same (so far)
            if (bs.BarcodeInterleaved2Of5ShowCheckDigitInTextAllSame)
            {
                // If not valued
                if (!bs.BarcodeInterleaved2Of5ShowCheckDigitInText.HasValue) bs.BarcodeInterleaved2Of5ShowCheckDigitInText = interleaved2Of5.ShowCheckDigitInText;
                // Update
                bs.BarcodeInterleaved2Of5ShowCheckDigitInTextAllSame = (bs.BarcodeInterleaved2Of5ShowCheckDigitInText == interleaved2Of5.ShowCheckDigitInText);
            }

            // The leading-zero pair follows the same seed-then-compare steps as the blocks above.
            // With two interleaved barcodes, one inserting a leading zero and one not, the flag
            // ends false and SetButtonStatesForInterleaved2Of5Tab shows the leading-zero checkbox
            // unchecked.
            if (bs.BarcodeInterleaved2Of5InsertLeadingZeroAllSame)
            {
                if (!bs.BarcodeInterleaved2Of5InsertLeadingZero.HasValue) bs.BarcodeInterleaved2Of5InsertLeadingZero = interleaved2Of5.InsertLeadingZero;
                bs.BarcodeInterleaved2Of5InsertLeadingZeroAllSame = (bs.BarcodeInterleaved2Of5InsertLeadingZero == interleaved2Of5.InsertLeadingZero);
            }

            // This is the largest per-symbology fold. Its seven flags are all set true in
            // SetDefaultsTrue, so each block runs for the first Interleaved 2 of 5 barcode in the
            // selection.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeMsiPlesseySpecific(ABarcodeObject barcode, ButtonStates bs)
        {

            // MSI Plessey folds the shared four plus MsiPlesseyCheckDigit, an enum shown through a
            // combo, and ShowCheckDigitInText, a bool shown as a checkbox. The cast assumes
            // _theSymbologyBase is a MsiPlessey whenever TheSymbology is MsiPlessey.
            var msiPlessey = (barcode._theSymbologyBase as MsiPlessey);

            // If they are all the same (so far)
            if (bs.BarcodeMsiPlesseyTextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeMsiPlesseyTextPosition.HasValue) bs.BarcodeMsiPlesseyTextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeMsiPlesseyTextPositionAllSame = (bs.BarcodeMsiPlesseyTextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeMsiPlesseyTextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeMsiPlesseyTextVisible.HasValue) bs.BarcodeMsiPlesseyTextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeMsiPlesseyTextVisibleAllSame = (bs.BarcodeMsiPlesseyTextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeMsiPlesseyXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeMsiPlesseyXDim.HasValue) bs.BarcodeMsiPlesseyXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeMsiPlesseyXDimAllSame = MyMath.AreEqual(bs.BarcodeMsiPlesseyXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeMsiPlesseyHeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeMsiPlesseyHeight.HasValue) bs.BarcodeMsiPlesseyHeight = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeMsiPlesseyHeightAllSame = MyMath.AreEqual(bs.BarcodeMsiPlesseyHeight.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeMsiPlesseyCheckDigitAllSame)
            {
                // If not valued
                if (!bs.BarcodeMsiPlesseyCheckDigit.HasValue) bs.BarcodeMsiPlesseyCheckDigit = msiPlessey.MsiPlesseyCheckDigit;
                // Update
                bs.BarcodeMsiPlesseyCheckDigitAllSame = (bs.BarcodeMsiPlesseyCheckDigit == msiPlessey.MsiPlesseyCheckDigit);
            }

            // If they are all the same (so far)
            if (bs.BarcodeMsiPlesseyShowCheckDigitInTextAllSame)
            {
                // If not valued
                if (!bs.BarcodeMsiPlesseyShowCheckDigitInText.HasValue) bs.BarcodeMsiPlesseyShowCheckDigitInText = msiPlessey.ShowCheckDigitInText;
                // Update
                bs.BarcodeMsiPlesseyShowCheckDigitInTextAllSame = (bs.BarcodeMsiPlesseyShowCheckDigitInText == msiPlessey.ShowCheckDigitInText);
            }

            // The check digit enum and the show-in-text bool have separate flags, so barcodes that
            // agree on the method but not on showing it still select the combo entry and leave
            // only the checkbox unchecked.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeQrCodeSpecific(ABarcodeObject barcode, ButtonStates bs)
        {
            // QR codes fold X dimension, text position, text visibility, error correction level
            // and version, but no bar height. ErrorCorrectionLevel and QrCodeVersion are read from
            // the cast object, which must be a QrCode whenever TheSymbology is QrCode.
            var qrCode = (barcode._theSymbologyBase as SynoDor.QrCode.QrCode);

            // If they are all the same (so far)
            if (bs.BarcodeQrCodeXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeQrCodeXDim.HasValue) bs.BarcodeQrCodeXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeQrCodeXDimAllSame = MyMath.AreEqual(bs.BarcodeQrCodeXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeQrCodeTextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeQrCodeTextPosition.HasValue) bs.BarcodeQrCodeTextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeQrCodeTextPositionAllSame = (bs.BarcodeQrCodeTextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeQrCodeTextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeQrCodeTextVisible.HasValue) bs.BarcodeQrCodeTextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeQrCodeTextVisibleAllSame = (bs.BarcodeQrCodeTextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeQrCodeErrorCorrectionAllSame)
            {
                // If not valued
                if (!bs.BarcodeQrCodeErrorCorrection.HasValue) bs.BarcodeQrCodeErrorCorrection = qrCode.ErrorCorrectionLevel;
                // Update
                bs.BarcodeQrCodeErrorCorrectionAllSame = (bs.BarcodeQrCodeErrorCorrection == qrCode.ErrorCorrectionLevel);
            }

            // If they are all the same (so far)
            if (bs.BarcodeQrCodeSizeVersionAllSame)
            {
                // If not valued
                if (!bs.BarcodeQrCodeSizeVersion.HasValue) bs.BarcodeQrCodeSizeVersion = qrCode.QrCodeVersion;
                // Update
                bs.BarcodeQrCodeSizeVersionAllSame = (bs.BarcodeQrCodeSizeVersion == qrCode.QrCodeVersion);
            }

            // Error correction and version are kept as int? and compared as plain integers. They
            // become combo positions only in SetButtonStatesForQrCodeTab, where one is subtracted
            // from each.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeDataMatrixSpecific(ABarcodeObject barcode, ButtonStates bs)
        {
            // Data Matrix folds X dimension, text position, text visibility and DataMatrixVersion,
            // a DataMatrixSize enum. The tab later matches the size by its description rather than
            // by index.
            var dataMatrix = (barcode._theSymbologyBase as SynoDor.DataMatrix.DataMatrix);

            // If they are all the same (so far)
            if (bs.BarcodeDataMatrixXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeDataMatrixXDim.HasValue) bs.BarcodeDataMatrixXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeDataMatrixXDimAllSame = MyMath.AreEqual(bs.BarcodeDataMatrixXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeDataMatrixTextPositionAllSame)
            {
                // If not valued
                if (!bs.BarcodeDataMatrixTextPosition.HasValue) bs.BarcodeDataMatrixTextPosition = barcode.BarcodeTextPosition;
                // Update
                bs.BarcodeDataMatrixTextPositionAllSame = (bs.BarcodeDataMatrixTextPosition == barcode.BarcodeTextPosition);
            }

            // If they are all the same (so far)
            if (bs.BarcodeDataMatrixTextVisibleAllSame)
            {
                // If not valued
                if (!bs.BarcodeDataMatrixTextVisible.HasValue) bs.BarcodeDataMatrixTextVisible = barcode.BarcodeTextVisible;
                // Update
                bs.BarcodeDataMatrixTextVisibleAllSame = (bs.BarcodeDataMatrixTextVisible == barcode.BarcodeTextVisible);
            }

            // If they are all the same (so far)
            if (bs.BarcodeDataMatrixSizeVersionAllSame)
            {
                // If not valued
                if (!bs.BarcodeDataMatrixSizeVersion.HasValue) bs.BarcodeDataMatrixSizeVersion = dataMatrix.DataMatrixVersion;
                // Update
                bs.BarcodeDataMatrixSizeVersionAllSame = (bs.BarcodeDataMatrixSizeVersion == dataMatrix.DataMatrixVersion);
            }

            // No bar height is folded for Data Matrix, so its tab has no height spinner to update
            // from this value.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeUpcASpecific(ABarcodeObject barcode, ButtonStates bs)
        {
            // UPC-A folds X dimension, bar height and AddOnType. Text position and visibility are
            // not folded for this symbology, and its tab method writes no text controls.
            var upcA = (barcode._theSymbologyBase as UpcA);

            // If they are all the same (so far)
            if (bs.BarcodeUpcAXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeUpcAXDim.HasValue) bs.BarcodeUpcAXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeUpcAXDimAllSame = MyMath.AreEqual(bs.BarcodeUpcAXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeUpcAHeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeUpcAHeight.HasValue) bs.BarcodeUpcAHeight = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeUpcAHeightAllSame = MyMath.AreEqual(bs.BarcodeUpcAHeight.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeUpcAAddOnAllSame)
            {
                // If not valued
                if (!bs.BarcodeUpcAAddOn.HasValue) bs.BarcodeUpcAAddOn = upcA.AddOnType;
                // Update
                bs.BarcodeUpcAAddOnAllSame = (bs.BarcodeUpcAAddOn == upcA.AddOnType);
            }

            // Two UPC-A barcodes with different add-on types leave BarcodeUpcAAddOnAllSame false,
            // and the add-on combo keeps whatever selection it had before.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeUpcESpecific(ABarcodeObject barcode, ButtonStates bs)
        {
            // UPC-E folds the same three properties as UPC-A into its own fields, so a UPC-A and a
            // UPC-E barcode selected together don't compare their add-ons with each other.
            var upcE = (barcode._theSymbologyBase as UpcE);

            // If they are all the same (so far)
            if (bs.BarcodeUpcEXDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeUpcEXDim.HasValue) bs.BarcodeUpcEXDim = barcode.GetXDimension();
                // Update
                bs.BarcodeUpcEXDimAllSame = MyMath.AreEqual(bs.BarcodeUpcEXDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeUpcEHeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeUpcEHeight.HasValue) bs.BarcodeUpcEHeight = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeUpcEHeightAllSame = MyMath.AreEqual(bs.BarcodeUpcEHeight.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeUpcEAddOnAllSame)
            {
                // If not valued
                if (!bs.BarcodeUpcEAddOn.HasValue) bs.BarcodeUpcEAddOn = upcE.AddOnType;
                // Update
                bs.BarcodeUpcEAddOnAllSame = (bs.BarcodeUpcEAddOn == upcE.AddOnType);
            }

            // The returned copy carries the three UPC-E pairs back to the caller through the
            // assignment in CheckIfABarcodeObject.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeEan13Specific(ABarcodeObject barcode, ButtonStates bs)
        {
            // EAN-13 folds X dimension, bar height and AddOnType through an Ean13 cast.
            // SetButtonStatesForEan13Tab maps the agreed add-on to the same indices as the UPC
            // tabs.
            var ean13 = (barcode._theSymbologyBase as Ean13);

            // If they are all the same (so far)
            if (bs.BarcodeEan13XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeEan13XDim.HasValue) bs.BarcodeEan13XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeEan13XDimAllSame = MyMath.AreEqual(bs.BarcodeEan13XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeEan13HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeEan13Height.HasValue) bs.BarcodeEan13Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeEan13HeightAllSame = MyMath.AreEqual(bs.BarcodeEan13Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeEan13AddOnAllSame)
            {
                // If not valued
                if (!bs.BarcodeEan13AddOn.HasValue) bs.BarcodeEan13AddOn = ean13.AddOnType;
                // Update
                bs.BarcodeEan13AddOnAllSame = (bs.BarcodeEan13AddOn == ean13.AddOnType);
            }

            // Like the other UPC and EAN folds, this one has no text fields, so EAN-13 objects
            // leave every text position and visibility flag of the other symbologies untouched.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckBarcodeEan8Specific(ABarcodeObject barcode, ButtonStates bs)
        {
            // EAN-8 folds X dimension, bar height and AddOnType into its own fields through an
            // Ean8 cast that must match TheSymbology.
            var ean8 = (barcode._theSymbologyBase as Ean8);

            // If they are all the same (so far)
            if (bs.BarcodeEan8XDimAllSame)
            {
                // If not valued
                if (!bs.BarcodeEan8XDim.HasValue) bs.BarcodeEan8XDim = barcode.GetXDimension();
                // Update
                bs.BarcodeEan8XDimAllSame = MyMath.AreEqual(bs.BarcodeEan8XDim.Value, barcode.GetXDimension());
            }

            // If they are all the same (so far)
            if (bs.BarcodeEan8HeightAllSame)
            {
                // If not valued
                if (!bs.BarcodeEan8Height.HasValue) bs.BarcodeEan8Height = barcode.GetBarcodeHeight();
                // Update
                bs.BarcodeEan8HeightAllSame = MyMath.AreEqual(bs.BarcodeEan8Height.Value, barcode.GetBarcodeHeight());
            }

            // If they are all the same (so far)
            if (bs.BarcodeEan8AddOnAllSame)
            {
                // If not valued
                if (!bs.BarcodeEan8AddOn.HasValue) bs.BarcodeEan8AddOn = ean8.AddOnType;
                // Update
                bs.BarcodeEan8AddOnAllSame = (bs.BarcodeEan8AddOn == ean8.AddOnType);
            }

            // The returned copy carries the three EAN-8 pairs back to the caller through the
            // assignment in CheckIfABarcodeObject.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckIHaveFontProperties(ACanvasObject o, ButtonStates bs)
        {
            // If our object type
            if (o is IHaveFontProperties)
            {
                // The as-cast follows a successful is test, so ihave can't be null here. Nine
                // properties are folded. The font name uses string.IsNullOrEmpty as its unset
                // test, because a string has no HasValue, so a null or empty FontName counts as
                // not yet seeded. The font size stays in DIU and is compared with
                // MyMath.IsEqualTo, not with the AreEqual used for barcode sizes. Colors and the
                // alignment enums are compared with ==.
                var ihave = (o as IHaveFontProperties);

                // If they are all the same (so far)
                if (bs.FontNameAllSame)
                {
                    // If not valued
                    if (string.IsNullOrEmpty(bs.FontName)) bs.FontName = ihave.FontName;
                    // Update
                    bs.FontNameAllSame = bs.FontName == ihave.FontName;
                }

                // If they are all the same (so far)
                if (bs.FontSizeAllSame)
                {
                    // If not valued
                    if (!bs.FontSizeDIU.HasValue) bs.FontSizeDIU = ihave.FontSizeInDIU;
                    // Update
                    bs.FontSizeAllSame = MyMath.IsEqualTo(ihave.FontSizeInDIU, bs.FontSizeDIU.Value);
                }

                // If they are all the same (so far)
                if (bs.FontBoldAllSame)
                {
                    // If not valued
                    if (!bs.FontBold.HasValue) bs.FontBold = ihave.FontBold;
                    // Update
                    bs.FontBoldAllSame = (bs.FontBold == ihave.FontBold);
                }

                // If they are all the same (so far)
                if (bs.FontItalicAllSame)
                {
                    // If not valued
                    if (!bs.FontItalic.HasValue) bs.FontItalic = ihave.FontItalic;
                    // Update
                    bs.FontItalicAllSame = (bs.FontItalic == ihave.FontItalic);
                }

                // If they are all the same (so far)
                if (bs.FontUnderlineAllSame)
                {
                    // If not valued
                    if (!bs.FontUnderline.HasValue) bs.FontUnderline = ihave.FontUnderline;
                    // Update
                    bs.FontUnderlineAllSame = (bs.FontUnderline == ihave.FontUnderline);
                }

                // If they are all the same (so far)
                if (bs.FontStrikethroughAllSame)
                {
                    // If not valued
                    if (!bs.FontStrikethrough.HasValue) bs.FontStrikethrough = ihave.FontStrikethrough;
                    // Update
                    bs.FontStrikethroughAllSame = (bs.FontStrikethrough == ihave.FontStrikethrough);
                }

                // If they are all the same (so far)
                if (bs.TextColorAllSame)
                {
                    // If not valued
                    if (!bs.TextColor.HasValue) bs.TextColor = ihave.TextColor;
                    // Update
                    bs.TextColorAllSame = (bs.TextColor == ihave.TextColor);
                }

                // If they are all the same (so far)
                if (bs.TextAlignHorzAllSame)
                {
                    // If not valued
                    if (!bs.TextAlignHorz.HasValue) bs.TextAlignHorz = ihave.TextAlignHorz;
                    // Update
                    bs.TextAlignHorzAllSame = (bs.TextAlignHorz == ihave.TextAlignHorz);
                }

                // If they are all the same (so far)
                if (bs.TextAlignVertAllSame)
                {
                    // If not valued
                    if (!bs.TextAlignVert.HasValue) bs.TextAlignVert = ihave.TextAlignVert;
                    // Update
                    bs.TextAlignVertAllSame = (bs.TextAlignVert == ihave.TextAlignVert);
                }
            }

            // Objects without font properties come straight here, so a selection of only shapes
            // and barcodes leaves every font flag true with null values, and SetButtonStates shows
            // unchecked style buttons and an empty size.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckIDataCapable(ACanvasObject o, ButtonStates bs)
        {
            // If our object type
            if (o is IDataCapable)
            {
                // Only ControlSource is folded for data-capable objects. Like the font name, it
                // treats null and empty alike as not yet seeded. With no data-capable object
                // selected, ControlSourceAllSame stays true with a null value, and that null is
                // what SetButtonStates passes to the text box.
                var idc = (IDataCapable)o;

                // If they are all the same (so far)
                if (bs.ControlSourceAllSame)
                {
                    // If not valued
                    if (string.IsNullOrEmpty(bs.ControlSource)) bs.ControlSource = idc.ControlSource;
                    // Update
                    bs.ControlSourceAllSame = (bs.ControlSource == idc.ControlSource);
                }
            }

            // Objects that don't implement IDataCapable return bs unchanged, so they never make
            // the control source look mixed.
            return bs;
        }

        // ===================================

        private static ButtonStates CheckRefPoints(ButtonStates bs, ACanvasObject o)
        {
            // If they are all the same (so far)
            if (bs.RefPointAllSame)
            {
                // If not valued
                if (!bs.RefPoint.HasValue) bs.RefPoint = o.ReferencePointPosition;
                // Update
                bs.RefPointAllSame = (bs.RefPoint == o.ReferencePointPosition);
            }

            // This check applies to every selected object with no type test, since
            // ReferencePointPosition is read from ACanvasObject itself. Two objects with different
            // reference points clear RefPointAllSame, and SetButtonStates then clears all nine
            // reference point buttons.
            return bs;
        }

        // ===================================

        private void SetButtonStates(ButtonStates bs)
        {
            // Suppress the ribbon button events while the states are set here
            _window.SuppressButtonEvents = true;

            // Text object Control Source
            _window.ControlSourceTextBox.SetText(bs.ControlSourceAllSame ? bs.ControlSource : "", false);

            // Font align horizontal
            if (bs.TextAlignHorzAllSame && bs.TextAlignHorz.HasValue)
            {
                // The horizontal alignment is shown only when every font-bearing object agrees and
                // at least one of them supplied a value. Exactly one of the three buttons is set
                // checked. Any value outside Left, Center and Right reaches the default branch and
                // throws ArgumentOutOfRangeException.
                switch (bs.TextAlignHorz.Value)
                {
                    case MultiLineTextAlignHorz.Left:
                        _window.buttonTextAlignHorzLeft.IsChecked = true;
                        break;
                    case MultiLineTextAlignHorz.Center:
                        _window.buttonTextAlignHorzCenter.IsChecked = true;
                        break;
                    case MultiLineTextAlignHorz.Right:
                        _window.buttonTextAlignHorzRight.IsChecked = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // When the objects disagree, or no object supplied an alignment (with an empty
                // selection the flag is still true but the value is null), all three buttons are
                // unchecked through ClearAllToggleButtonValues rather than by setting IsChecked on
                // each button directly.
                var list = new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.buttonTextAlignHorzLeft, _window.buttonTextAlignHorzCenter, _window.buttonTextAlignHorzRight };
                ClearAllToggleButtonValues(list);
            }
            // Font align vertical
            if (bs.TextAlignVertAllSame && bs.TextAlignVert.HasValue)
            {
                // The vertical alignment uses the same scheme: Top, Middle and Bottom each map to
                // one button, and any other value throws ArgumentOutOfRangeException.
                switch (bs.TextAlignVert.Value)
                {
                    case MultiLineTextAlignVert.Top:
                        _window.buttonTextAlignVertTop.IsChecked = true;
                        break;
                    case MultiLineTextAlignVert.Middle:
                        _window.buttonTextAlignVertMiddle.IsChecked = true;
                        break;
                    case MultiLineTextAlignVert.Bottom:
                        _window.buttonTextAlignVertBottom.IsChecked = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // The same group clearing as for horizontal alignment, applied to the three
                // vertical buttons when their values disagree or are absent.
                var list = new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.buttonTextAlignVertTop, _window.buttonTextAlignVertMiddle, _window.buttonTextAlignVertBottom };
                ClearAllToggleButtonValues(list);
            }

            // Font bold
            _window.buttonBold.IsChecked = bs.FontBoldAllSame && bs.FontBold == true;
            // Font italic
            _window.buttonItalic.IsChecked = bs.FontItalicAllSame && bs.FontItalic == true;
            // Font underline
            _window.buttonUnderline.IsChecked = bs.FontUnderlineAllSame && bs.FontUnderline == true;
            // Font strikethrough
            _window.buttonStrikethrough.IsChecked = bs.FontStrikethroughAllSame && bs.FontStrikethrough == true;
            // Font size
            double? fontSizePoints = null;
            // The font size is held in DIU and converted to rounded points only for display. Trace
            // with no font-bearing object selected: FontSizeDIU is null, so fontSizePoints stays
            // null while FontSizeAllSame is still true. A null double? formats as an empty string,
            // so both the combo text and the selected item become empty.
            if (bs.FontSizeDIU.HasValue) fontSizePoints = MyMath.DiuToPointSizeRounded(bs.FontSizeDIU.Value);
            // When sizes differ, the text is forced empty. When they agree, the rounded point
            // value is formatted with the default ToString of double, which follows the current
            // culture.
            string fontSizeText = bs.FontSizeAllSame ? fontSizePoints.ToString() : "";
            _window.FontSizeCombo.Text = fontSizeText;
            // SelectedItem is assigned only when all sizes agree, and it receives the same string
            // as Text. When sizes differ, only the text is blanked and SelectedItem is not
            // written.
            if (bs.FontSizeAllSame) _window.FontSizeCombo.SelectedItem = fontSizeText;
            // Font name
            string fontNameString = bs.FontNameAllSame ? bs.FontName : "";
            // The font name text is blank when names differ. With no font-bearing object selected,
            // FontNameAllSame is still true and FontName is null, so Text receives null.
            _window.FontNameCombo.Text = fontNameString;

            // Text object font color
            if (bs.TextColorAllSame)
                _window.buttonFontColor.TheColorGallery.SelectedColor = bs.TextColor;
            // Shape object back color
            if (bs.BackColorAllSame)
                _window.buttonShapeFillColor.TheColorGallery.SelectedColor = bs.BackColor;
            // Shape object outline color
            if (bs.OutlineColorAllSame)
                _window.buttonShapeOutlineColor.TheColorGallery.SelectedColor = bs.OutlineColor;
            // Barcode color
            if (bs.BarcodeColorAllSame)
                _window.buttonBarcodeColor.TheColorGallery.SelectedColor = bs.BarcodeColor;

            // Common Reference Point
            if (bs.RefPointAllSame && bs.RefPoint.HasValue)
            {
                // Each of the nine ReferencePointPosition values maps to its own button. There is
                // no default branch, so any other value leaves all nine buttons as they were
                // instead of throwing as the alignment switches do.
                switch (bs.RefPoint.Value)
                {
                    case ReferencePointPosition.TopLeft:
                        _window.RefPointTopLeft.IsChecked = true;
                        break;
                    case ReferencePointPosition.TopCenter:
                        _window.RefPointTopCenter.IsChecked = true;
                        break;
                    case ReferencePointPosition.TopRight:
                        _window.RefPointTopRight.IsChecked = true;
                        break;
                    case ReferencePointPosition.MiddleLeft:
                        _window.RefPointMiddleLeft.IsChecked = true;
                        break;
                    case ReferencePointPosition.MiddleCenter:
                        _window.RefPointMiddleCenter.IsChecked = true;
                        break;
                    case ReferencePointPosition.MiddleRight:
                        _window.RefPointMiddleRight.IsChecked = true;
                        break;
                    case ReferencePointPosition.BottomLeft:
                        _window.RefPointBottomLeft.IsChecked = true;
                        break;
                    case ReferencePointPosition.BottomCenter:
                        _window.RefPointBottomCenter.IsChecked = true;
                        break;
                    case ReferencePointPosition.BottomRight:
                        _window.RefPointBottomRight.IsChecked = true;
                        break;
                }
            }
            else
            {
                // All nine reference point buttons are cleared together when objects disagree or
                // none supplied a position. An empty selection leaves RefPoint null, so this
                // branch runs in that case as well.
                var list = new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.RefPointTopLeft, _window.RefPointTopCenter, _window.RefPointTopRight, _window.RefPointMiddleLeft, _window.RefPointMiddleCenter, _window.RefPointMiddleRight, _window.RefPointBottomLeft, _window.RefPointBottomCenter, _window.RefPointBottomRight };
                ClearAllToggleButtonValues(list);
            }

            // For each barcode tab
            SetButtonStatesForCodabarTab(bs);
            // Every symbology tab is updated on each call, whether or not a barcode of that kind
            // is selected. Spinners get X dimension through MyMath.DiuToMils and height through
            // MyMath.DiuToInches, but only when the barcodes agree. Trace with no Code11 barcode
            // selected: its flags are still true from SetDefaultsTrue but every value is null, so
            // the spinners keep their old values, the checkboxes come out unchecked, and the text
            // position buttons are cleared.
            SetButtonStatesForCode11Tab(bs);
            SetButtonStatesForCode39Tab(bs);
            SetButtonStatesForCode39ExtendedTab(bs);
            SetButtonStatesForCode93Tab(bs);
            SetButtonStatesForCode128Tab(bs);
            SetButtonStatesForGs1128Tab(bs);
            SetButtonStatesForStandard2Of5Tab(bs);
            SetButtonStatesForInterleaved2Of5Tab(bs);
            SetButtonStatesForMsiPlesseyTab(bs);
            SetButtonStatesForUpcATab(bs);
            SetButtonStatesForUpcETab(bs);
            SetButtonStatesForEan13Tab(bs);
            SetButtonStatesForEan8Tab(bs);
            SetButtonStatesForQrCodeTab(bs);
            // These tab updates run while SuppressButtonEvents, raised at the start of this
            // method, is still true. It is set back to false only after the Data Matrix tab, so
            // every spinner, checkbox, combo and toggle write in the tab methods happens with the
            // flag raised.
            SetButtonStatesForDataMatrixTab(bs);

            // Set back to false so that other events can set button states
            _window.SuppressButtonEvents = false;
        }

        // ===================================

        private void SetButtonStatesForCodabarTab(ButtonStates bs)
        {
            // For each button on Codabar tab, set controls

            // X Dim
            if (bs.BarcodeCodabarXDimAllSame && bs.BarcodeCodabarXDim.HasValue)
                _window.CodabarTab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeCodabarXDim.Value);
            // Height
            if (bs.BarcodeCodabarHeightAllSame && bs.BarcodeCodabarHeight.HasValue)
                _window.CodabarTab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeCodabarHeight.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.CodabarTab.ShowTextCheckbox.IsChecked = (bs.BarcodeCodabarTextVisibleAllSame && bs.BarcodeCodabarTextVisible == true);
            // Align text
            var group = new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.CodabarTab.BarcodeTextAlignTopLeft, _window.CodabarTab.BarcodeTextAlignTopCenter, _window.CodabarTab.BarcodeTextAlignTopRight, _window.CodabarTab.BarcodeTextAlignBottomLeft, _window.CodabarTab.BarcodeTextAlignBottomCenter, _window.CodabarTab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeCodabarTextPositionAllSame && bs.BarcodeCodabarTextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeCodabarTextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);
        }

        // ===================================

        private void SetButtonStatesForCode11Tab(ButtonStates bs)
        {
            // For each button on Code11 tab, set controls

            // X Dim
            if (bs.BarcodeCode11XDimAllSame && bs.BarcodeCode11XDim.HasValue)
                _window.Code11Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeCode11XDim.Value);
            // Height
            if (bs.BarcodeCode11HeightAllSame && bs.BarcodeCode11Height.HasValue)
                _window.Code11Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeCode11Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Code11Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeCode11TextVisibleAllSame && bs.BarcodeCode11TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Code11Tab.BarcodeTextAlignTopLeft, _window.Code11Tab.BarcodeTextAlignTopCenter, _window.Code11Tab.BarcodeTextAlignTopRight, _window.Code11Tab.BarcodeTextAlignBottomLeft, _window.Code11Tab.BarcodeTextAlignBottomCenter, _window.Code11Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeCode11TextPositionAllSame && bs.BarcodeCode11TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeCode11TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Check Digit combo
            if (bs.BarcodeCode11CheckDigitAllSame && bs.BarcodeCode11CheckDigit.HasValue)
            {
                // The combo index follows the order None, Automatic, One, Two as indices 0 to 3,
                // which relies on the combo items being in that order. When the Code11 barcodes
                // disagree, or none is selected, nothing is written and the combo keeps its
                // previous selection.
                switch (bs.BarcodeCode11CheckDigit)
                {
                    case Code11CheckDigitOptions.None:
                        _window.Code11Tab.Code11Tab_CheckDigitCombo.SelectedIndex = 0;
                        break;
                    case Code11CheckDigitOptions.Automatic:
                        _window.Code11Tab.Code11Tab_CheckDigitCombo.SelectedIndex = 1;
                        break;
                    case Code11CheckDigitOptions.One:
                        _window.Code11Tab.Code11Tab_CheckDigitCombo.SelectedIndex = 2;
                        break;
                    case Code11CheckDigitOptions.Two:
                        _window.Code11Tab.Code11Tab_CheckDigitCombo.SelectedIndex = 3;
                        break;
                }
            }
            // Show Check Digit in Text checkbox
            _window.Code11Tab.Code11Tab_ShowCheckDigitInText.IsChecked = (bs.BarcodeCode11ShowCheckDigitInTextAllSame && bs.BarcodeCode11ShowCheckDigitInText == true);
        }

        // ===================================

        private void SetButtonStatesForCode39Tab(ButtonStates bs)
        {
            // For each button on Code39 tab, set controls

            // X Dim
            if (bs.BarcodeCode39XDimAllSame && bs.BarcodeCode39XDim.HasValue)
                _window.Code39Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeCode39XDim.Value);
            // Height
            if (bs.BarcodeCode39HeightAllSame && bs.BarcodeCode39Height.HasValue)
                _window.Code39Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeCode39Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Code39Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeCode39TextVisibleAllSame && bs.BarcodeCode39TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Code39Tab.BarcodeTextAlignTopLeft, _window.Code39Tab.BarcodeTextAlignTopCenter, _window.Code39Tab.BarcodeTextAlignTopRight, _window.Code39Tab.BarcodeTextAlignBottomLeft, _window.Code39Tab.BarcodeTextAlignBottomCenter, _window.Code39Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeCode39TextPositionAllSame && bs.BarcodeCode39TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeCode39TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Add Check Digit
            _window.Code39Tab.Code39CheckDigit.IsChecked = bs.BarcodeCode39AddCheckDigitAllSame && bs.BarcodeCode39AddCheckDigit == true;
            // Show check digit
            _window.Code39Tab.Code39ShowCheckDigit.IsChecked = (bs.BarcodeCode39ShowCheckDigitInTextAllSame && bs.BarcodeCode39ShowCheckDigitInText == true);
        }

        // ===================================

        private void SetButtonStatesForCode39ExtendedTab(ButtonStates bs)
        {
            // For each button on Code39 Extended tab, set controls

            // X Dim
            if (bs.BarcodeCode39ExtendedXDimAllSame && bs.BarcodeCode39ExtendedXDim.HasValue)
                _window.Code39ExtendedTab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeCode39ExtendedXDim.Value);
            // Height
            if (bs.BarcodeCode39ExtendedHeightAllSame && bs.BarcodeCode39ExtendedHeight.HasValue)
                _window.Code39ExtendedTab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeCode39ExtendedHeight.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Code39ExtendedTab.ShowTextCheckbox.IsChecked = (bs.BarcodeCode39ExtendedTextVisibleAllSame && bs.BarcodeCode39ExtendedTextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Code39ExtendedTab.BarcodeTextAlignTopLeft, _window.Code39ExtendedTab.BarcodeTextAlignTopCenter, _window.Code39ExtendedTab.BarcodeTextAlignTopRight, _window.Code39ExtendedTab.BarcodeTextAlignBottomLeft, _window.Code39ExtendedTab.BarcodeTextAlignBottomCenter, _window.Code39ExtendedTab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeCode39ExtendedTextPositionAllSame && bs.BarcodeCode39ExtendedTextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeCode39ExtendedTextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Add Check Digit
            _window.Code39ExtendedTab.Code39ExtendedCheckDigit.IsChecked = bs.BarcodeCode39ExtendedAddCheckDigitAllSame && bs.BarcodeCode39ExtendedAddCheckDigit == true;
            // Show check digit
            _window.Code39ExtendedTab.Code39ExtendedShowCheckDigit.IsChecked = (bs.BarcodeCode39ExtendedShowCheckDigitInTextAllSame && bs.BarcodeCode39ExtendedShowCheckDigitInText == true);
        }

        // ===================================

        private void SetButtonStatesForCode93Tab(ButtonStates bs)
        {
            // For each button on Code93 tab, set controls

            // X Dim
            if (bs.BarcodeCode93XDimAllSame && bs.BarcodeCode93XDim.HasValue)
                _window.Code93Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeCode93XDim.Value);
            // Height
            if (bs.BarcodeCode93HeightAllSame && bs.BarcodeCode93Height.HasValue)
                _window.Code93Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeCode93Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Code93Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeCode93TextVisibleAllSame && bs.BarcodeCode93TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Code93Tab.BarcodeTextAlignTopLeft, _window.Code93Tab.BarcodeTextAlignTopCenter, _window.Code93Tab.BarcodeTextAlignTopRight, _window.Code93Tab.BarcodeTextAlignBottomLeft, _window.Code93Tab.BarcodeTextAlignBottomCenter, _window.Code93Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeCode93TextPositionAllSame && bs.BarcodeCode93TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeCode93TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);
        }

        // ===================================

        private void SetButtonStatesForCode128Tab(ButtonStates bs)
        {
            // For each button on Code128 tab, set controls

            // X Dim
            if (bs.BarcodeCode128XDimAllSame && bs.BarcodeCode128XDim.HasValue)
                _window.Code128Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeCode128XDim.Value);
            // Height
            if (bs.BarcodeCode128HeightAllSame && bs.BarcodeCode128Height.HasValue)
                _window.Code128Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeCode128Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Code128Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeCode128TextVisibleAllSame && bs.BarcodeCode128TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Code128Tab.BarcodeTextAlignTopLeft, _window.Code128Tab.BarcodeTextAlignTopCenter, _window.Code128Tab.BarcodeTextAlignTopRight, _window.Code128Tab.BarcodeTextAlignBottomLeft, _window.Code128Tab.BarcodeTextAlignBottomCenter, _window.Code128Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeCode128TextPositionAllSame && bs.BarcodeCode128TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeCode128TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Subset
            if (bs.BarcodeCode128SubsetAllSame && bs.BarcodeCode128Subset.HasValue)
            {
                // The subset maps Auto, SubsetA, SubsetB and SubsetC to indices 0 to 3. The switch
                // is on the nullable itself, which is safe because HasValue was checked just
                // above. When subsets differ, the combo is left unchanged.
                switch (bs.BarcodeCode128Subset)
                {
                    case Code128Subset.Auto:
                        _window.Code128Tab.Code128Tab_SubsetCombo.SelectedIndex = 0;
                        break;
                    case Code128Subset.SubsetA:
                        _window.Code128Tab.Code128Tab_SubsetCombo.SelectedIndex = 1;
                        break;
                    case Code128Subset.SubsetB:
                        _window.Code128Tab.Code128Tab_SubsetCombo.SelectedIndex = 2;
                        break;
                    case Code128Subset.SubsetC:
                        _window.Code128Tab.Code128Tab_SubsetCombo.SelectedIndex = 3;
                        break;
                }
            }
        }

        // ===================================

        private void SetButtonStatesForGs1128Tab(ButtonStates bs)
        {
            // For each button on Gs1128 tab, set controls

            // X Dim
            if (bs.BarcodeGs1128XDimAllSame && bs.BarcodeGs1128XDim.HasValue)
                _window.Gs1128Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeGs1128XDim.Value);
            // Height
            if (bs.BarcodeGs1128HeightAllSame && bs.BarcodeGs1128Height.HasValue)
                _window.Gs1128Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeGs1128Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Gs1128Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeGs1128TextVisibleAllSame && bs.BarcodeGs1128TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Gs1128Tab.BarcodeTextAlignTopLeft, _window.Gs1128Tab.BarcodeTextAlignTopCenter, _window.Gs1128Tab.BarcodeTextAlignTopRight, _window.Gs1128Tab.BarcodeTextAlignBottomLeft, _window.Gs1128Tab.BarcodeTextAlignBottomCenter, _window.Gs1128Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeGs1128TextPositionAllSame && bs.BarcodeGs1128TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeGs1128TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Text format
            if (bs.BarcodeGs1128TextFormatAllSame && bs.BarcodeGs1128TextFormat.HasValue)
            {
                // The text format maps None, Parentheses and ParenthesesAndSpaces to indices 0, 1
                // and 2 of the GS1-128 text format combo. Any other value writes nothing, and the
                // combo is also left alone when the barcodes disagree.
                switch (bs.BarcodeGs1128TextFormat)
                {
                    case Gs1AiTextFormat.None:
                        _window.Gs1128Tab.Gs1128Tab_TextFormat.SelectedIndex = 0;
                        break;
                    case Gs1AiTextFormat.Parentheses:
                        _window.Gs1128Tab.Gs1128Tab_TextFormat.SelectedIndex = 1;
                        break;
                    case Gs1AiTextFormat.ParenthesesAndSpaces:
                        _window.Gs1128Tab.Gs1128Tab_TextFormat.SelectedIndex = 2;
                        break;
                }
            }
        }

        // ===================================

        private void SetButtonStatesForStandard2Of5Tab(ButtonStates bs)
        {
            // For each button on Standard2Of5 tab, set controls

            // X Dim
            if (bs.BarcodeStandard2Of5XDimAllSame && bs.BarcodeStandard2Of5XDim.HasValue)
                _window.Standard2Of5Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeStandard2Of5XDim.Value);
            // Height
            if (bs.BarcodeStandard2Of5HeightAllSame && bs.BarcodeStandard2Of5Height.HasValue)
                _window.Standard2Of5Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeStandard2Of5Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Standard2Of5Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeStandard2Of5TextVisibleAllSame && bs.BarcodeStandard2Of5TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Standard2Of5Tab.BarcodeTextAlignTopLeft, _window.Standard2Of5Tab.BarcodeTextAlignTopCenter, _window.Standard2Of5Tab.BarcodeTextAlignTopRight, _window.Standard2Of5Tab.BarcodeTextAlignBottomLeft, _window.Standard2Of5Tab.BarcodeTextAlignBottomCenter, _window.Standard2Of5Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeStandard2Of5TextPositionAllSame && bs.BarcodeStandard2Of5TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeStandard2Of5TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Add Check Digit
            _window.Standard2Of5Tab.Standard2Of5CheckDigit.IsChecked = bs.BarcodeStandard2Of5AddCheckDigitAllSame && bs.BarcodeStandard2Of5AddCheckDigit == true;
            // Show check digit
            _window.Standard2Of5Tab.Standard2Of5ShowCheckDigit.IsChecked = (bs.BarcodeStandard2Of5ShowCheckDigitInTextAllSame && bs.BarcodeStandard2Of5ShowCheckDigitInText == true);
        }

        // ===================================

        private void SetButtonStatesForInterleaved2Of5Tab(ButtonStates bs)
        {
            // For each button on Interleaved2Of5 tab, set controls

            // X Dim
            if (bs.BarcodeInterleaved2Of5XDimAllSame && bs.BarcodeInterleaved2Of5XDim.HasValue)
                _window.Interleaved2Of5Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeInterleaved2Of5XDim.Value);
            // Height
            if (bs.BarcodeInterleaved2Of5HeightAllSame && bs.BarcodeInterleaved2Of5Height.HasValue)
                _window.Interleaved2Of5Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeInterleaved2Of5Height.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.Interleaved2Of5Tab.ShowTextCheckbox.IsChecked = (bs.BarcodeInterleaved2Of5TextVisibleAllSame && bs.BarcodeInterleaved2Of5TextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.Interleaved2Of5Tab.BarcodeTextAlignTopLeft, _window.Interleaved2Of5Tab.BarcodeTextAlignTopCenter, _window.Interleaved2Of5Tab.BarcodeTextAlignTopRight, _window.Interleaved2Of5Tab.BarcodeTextAlignBottomLeft, _window.Interleaved2Of5Tab.BarcodeTextAlignBottomCenter, _window.Interleaved2Of5Tab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeInterleaved2Of5TextPositionAllSame && bs.BarcodeInterleaved2Of5TextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeInterleaved2Of5TextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Add Check Digit
            _window.Interleaved2Of5Tab.Interleaved2Of5CheckDigit.IsChecked = bs.BarcodeInterleaved2Of5AddCheckDigitAllSame && bs.BarcodeInterleaved2Of5AddCheckDigit == true;
            // Show check digit
            _window.Interleaved2Of5Tab.Interleaved2Of5ShowCheckDigit.IsChecked = (bs.BarcodeInterleaved2Of5ShowCheckDigitInTextAllSame && bs.BarcodeInterleaved2Of5ShowCheckDigitInText == true);
            // Leading zero
            _window.Interleaved2Of5Tab.Interleaved2Of5LeadingZero.IsChecked = bs.BarcodeInterleaved2Of5InsertLeadingZeroAllSame && bs.BarcodeInterleaved2Of5InsertLeadingZero == true;
        }

        // ===================================

        private void SetButtonStatesForMsiPlesseyTab(ButtonStates bs)
        {
            // For each button on MsiPlessey tab, set controls

            // X Dim
            if (bs.BarcodeMsiPlesseyXDimAllSame && bs.BarcodeMsiPlesseyXDim.HasValue)
                _window.MsiPlesseyTab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeMsiPlesseyXDim.Value);
            // Height
            if (bs.BarcodeMsiPlesseyHeightAllSame && bs.BarcodeMsiPlesseyHeight.HasValue)
                _window.MsiPlesseyTab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeMsiPlesseyHeight.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.MsiPlesseyTab.ShowTextCheckbox.IsChecked = (bs.BarcodeMsiPlesseyTextVisibleAllSame && bs.BarcodeMsiPlesseyTextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.MsiPlesseyTab.BarcodeTextAlignTopLeft, _window.MsiPlesseyTab.BarcodeTextAlignTopCenter, _window.MsiPlesseyTab.BarcodeTextAlignTopRight, _window.MsiPlesseyTab.BarcodeTextAlignBottomLeft, _window.MsiPlesseyTab.BarcodeTextAlignBottomCenter, _window.MsiPlesseyTab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeMsiPlesseyTextPositionAllSame && bs.BarcodeMsiPlesseyTextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeMsiPlesseyTextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Check Digit combo
            if (bs.BarcodeMsiPlesseyCheckDigitAllSame && bs.BarcodeMsiPlesseyCheckDigit.HasValue)
            {
                // The check digit method maps None, Mod10 and Mod1010 to indices 0, 1 and 2. As
                // with the Code11 combo, differing or absent values leave the current selection in
                // place.
                switch (bs.BarcodeMsiPlesseyCheckDigit)
                {
                    case MsiPlesseyCheckDigitOptions.None:
                        _window.MsiPlesseyTab.MsiPlesseyTab_CheckDigitCombo.SelectedIndex = 0;
                        break;
                    case MsiPlesseyCheckDigitOptions.Mod10:
                        _window.MsiPlesseyTab.MsiPlesseyTab_CheckDigitCombo.SelectedIndex = 1;
                        break;
                    case MsiPlesseyCheckDigitOptions.Mod1010:
                        _window.MsiPlesseyTab.MsiPlesseyTab_CheckDigitCombo.SelectedIndex = 2;
                        break;
                }
            }
            // Show Check Digit in Text checkbox
            _window.MsiPlesseyTab.MsiPlesseyTab_ShowCheckDigitInText.IsChecked = (bs.BarcodeMsiPlesseyShowCheckDigitInTextAllSame && bs.BarcodeMsiPlesseyShowCheckDigitInText == true);
        }

        // ===================================

        private void SetButtonStatesForUpcATab(ButtonStates bs)
        {
            // For each button on UpcA tab, set controls

            // X Dim
            if (bs.BarcodeUpcAXDimAllSame && bs.BarcodeUpcAXDim.HasValue)
                _window.UpcATab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeUpcAXDim.Value);
            // Height
            if (bs.BarcodeUpcAHeightAllSame && bs.BarcodeUpcAHeight.HasValue)
                _window.UpcATab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeUpcAHeight.Value);

            // Add On combo
            if (bs.BarcodeUpcAAddOnAllSame && bs.BarcodeUpcAAddOn.HasValue)
            {
                // The add-on option maps None, Add2 and Add5 to indices 0, 1 and 2 on the UPC-A
                // tab's own UpcEanTab_UpcEanAddOnCombo. The UPC-E and EAN-13 tabs below use the
                // same mapping on their own combos.
                switch (bs.BarcodeUpcAAddOn)
                {
                    case AddOnOptions.None:
                        _window.UpcATab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 0;
                        break;
                    case AddOnOptions.Add2:
                        _window.UpcATab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 1;
                        break;
                    case AddOnOptions.Add5:
                        _window.UpcATab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 2;
                        break;
                }
            }
        }

        // ===================================

        private void SetButtonStatesForUpcETab(ButtonStates bs)
        {
            // For each button on UpcE tab, set controls

            // X Dim
            if (bs.BarcodeUpcEXDimAllSame && bs.BarcodeUpcEXDim.HasValue)
                _window.UpcETab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeUpcEXDim.Value);
            // Height
            if (bs.BarcodeUpcEHeightAllSame && bs.BarcodeUpcEHeight.HasValue)
                _window.UpcETab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeUpcEHeight.Value);

            // Add On combo
            if (bs.BarcodeUpcEAddOnAllSame && bs.BarcodeUpcEAddOn.HasValue)
            {
                // Same add-on mapping as UPC-A, written to the UPC-E tab's combo from the UPC-E
                // fields only.
                switch (bs.BarcodeUpcEAddOn)
                {
                    case AddOnOptions.None:
                        _window.UpcETab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 0;
                        break;
                    case AddOnOptions.Add2:
                        _window.UpcETab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 1;
                        break;
                    case AddOnOptions.Add5:
                        _window.UpcETab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 2;
                        break;
                }
            }
        }

        // ===================================

        private void SetButtonStatesForEan13Tab(ButtonStates bs)
        {
            // For each button on Ean13 tab, set controls

            // X Dim
            if (bs.BarcodeEan13XDimAllSame && bs.BarcodeEan13XDim.HasValue)
                _window.Ean13Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeEan13XDim.Value);
            // Height
            if (bs.BarcodeEan13HeightAllSame && bs.BarcodeEan13Height.HasValue)
                _window.Ean13Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeEan13Height.Value);

            // Add On combo
            if (bs.BarcodeEan13AddOnAllSame && bs.BarcodeEan13AddOn.HasValue)
            {
                // Same add-on mapping again, written to the EAN-13 tab's combo from the EAN-13
                // fields only.
                switch (bs.BarcodeEan13AddOn)
                {
                    case AddOnOptions.None:
                        _window.Ean13Tab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 0;
                        break;
                    case AddOnOptions.Add2:
                        _window.Ean13Tab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 1;
                        break;
                    case AddOnOptions.Add5:
                        _window.Ean13Tab.UpcEanTab_UpcEanAddOnCombo.SelectedIndex = 2;
                        break;
                }
            }
        }

        // ===================================

        private void SetButtonStatesForEan8Tab(ButtonStates bs)
        {
            // For each button on Ean8 tab, set controls

            // X Dim
            if (bs.BarcodeEan8XDimAllSame && bs.BarcodeEan8XDim.HasValue)
                _window.Ean8Tab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeEan8XDim.Value);
            // Height
            if (bs.BarcodeEan8HeightAllSame && bs.BarcodeEan8Height.HasValue)
                _window.Ean8Tab.BarHeightSpinner.Value = MyMath.DiuToInches(bs.BarcodeEan8Height.Value);
        }

        // ===================================

        private void SetButtonStatesForQrCodeTab(ButtonStates bs)
        {
            // For each button on QrCode tab, set controls

            // X Dim
            if (bs.BarcodeQrCodeXDimAllSame && bs.BarcodeQrCodeXDim.HasValue)
                _window.QrCodeTab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeQrCodeXDim.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.QrCodeTab.ShowTextCheckbox.IsChecked = (bs.BarcodeQrCodeTextVisibleAllSame && bs.BarcodeQrCodeTextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.QrCodeTab.BarcodeTextAlignTopLeft, _window.QrCodeTab.BarcodeTextAlignTopCenter, _window.QrCodeTab.BarcodeTextAlignTopRight, _window.QrCodeTab.BarcodeTextAlignBottomLeft, _window.QrCodeTab.BarcodeTextAlignBottomCenter, _window.QrCodeTab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeQrCodeTextPositionAllSame && bs.BarcodeQrCodeTextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeQrCodeTextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Error Correction
            if (bs.BarcodeQrCodeErrorCorrectionAllSame && bs.BarcodeQrCodeErrorCorrection.HasValue)
            {
                // The stored value minus one is used as the combo index: a stored level of 1
                // selects index 0 and a stored level of 4 selects index 3. This assumes the combo
                // lists the levels in the same order as their stored values.
                _window.QrCodeTab.QrCodeErrorCorrection.SelectedIndex = bs.BarcodeQrCodeErrorCorrection.Value - 1;
            }

            // Size (version)
            if (bs.BarcodeQrCodeSizeVersionAllSame && bs.BarcodeQrCodeSizeVersion.HasValue)
            {
                // The version uses the same offset: version 1 selects index 0 and version 10
                // selects index 9, so the combo items must run in version order starting from
                // version 1.
                _window.QrCodeTab.QrCodeSize.SelectedIndex = bs.BarcodeQrCodeSizeVersion.Value - 1;
            }
        }

        // ===================================

        private void SetButtonStatesForDataMatrixTab(ButtonStates bs)
        {
            // For each button on Data Matrix tab, set controls

            // X Dim
            if (bs.BarcodeDataMatrixXDimAllSame && bs.BarcodeDataMatrixXDim.HasValue)
                _window.DataMatrixTab.XDimensionSpinner.Value = MyMath.DiuToMils(bs.BarcodeDataMatrixXDim.Value);

            // Show text and Align text have to be set together
            // Show text
            _window.DataMatrixTab.ShowTextCheckbox.IsChecked = (bs.BarcodeDataMatrixTextVisibleAllSame && bs.BarcodeDataMatrixTextVisible == true);
            // Align text
            var group =
                new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.DataMatrixTab.BarcodeTextAlignTopLeft, _window.DataMatrixTab.BarcodeTextAlignTopCenter, _window.DataMatrixTab.BarcodeTextAlignTopRight, _window.DataMatrixTab.BarcodeTextAlignBottomLeft, _window.DataMatrixTab.BarcodeTextAlignBottomCenter, _window.DataMatrixTab.BarcodeTextAlignBottomRight };
            // If they are all the same
            if (bs.BarcodeDataMatrixTextPositionAllSame && bs.BarcodeDataMatrixTextPosition.HasValue)
                SetBarcodeTextPosition(group, bs.BarcodeDataMatrixTextPosition.Value);
            // They are not all the same
            else
                ClearAllToggleButtonValues(group);

            // Size (version)
            if (bs.BarcodeDataMatrixSizeVersionAllSame && bs.BarcodeDataMatrixSizeVersion.HasValue)
            {
                // The Data Matrix size is matched by value, not by index. The enum is turned into
                // the description returned by DataMatrix.FindSymbolDesc, and that description is
                // assigned as SelectedValue. Differing sizes leave the combo unchanged.
                _window.DataMatrixTab.DataMatrixSizeCombo.SelectedValue = SynoDor.DataMatrix.DataMatrix.FindSymbolDesc(bs.BarcodeDataMatrixSizeVersion.Value);
            }
        }

        // ===================================

        private void SetBarcodeTextPosition(System.Collections.Generic.List<Fluent.ToggleButton> buttons, BarcodeTextPosition position)
        {
            // The index mapping depends on the caller's list order: TopLeft, TopCenter, TopRight,
            // BottomLeft, BottomCenter and BottomRight at indices 0 to 5, as every tab method
            // builds it. The list must hold at least six buttons. Only the matching button is set
            // checked; the other five are not written here, and a value outside these six changes
            // nothing.
            switch (position)
            {
                case BarcodeTextPosition.TopLeft:
                    buttons[0].IsChecked = true;
                    break;
                case BarcodeTextPosition.TopCenter:
                    buttons[1].IsChecked = true;
                    break;
                case BarcodeTextPosition.TopRight:
                    buttons[2].IsChecked = true;
                    break;
                case BarcodeTextPosition.BottomLeft:
                    buttons[3].IsChecked = true;
                    break;
                case BarcodeTextPosition.BottomCenter:
                    buttons[4].IsChecked = true;
                    break;
                case BarcodeTextPosition.BottomRight:
                    buttons[5].IsChecked = true;
                    break;
            }
        }

        // ===================================

        private static void ClearAllToggleButtonValues(System.Collections.Generic.IList<Fluent.ToggleButton> buttonsInGroup)
        {
            // The group name is read from the first button before any names are cleared, and that
            // one name is given back to every button afterwards. The list must therefore be
            // non-empty, and buttons that started in different groups all end up in the first
            // button's group. Clearing the names, then unchecking, then restoring means each
            // IsChecked = false is applied while no button belongs to the group, so grouping can't
            // stop all of them from ending unchecked.
            var groupToRestore = buttonsInGroup[0].GroupName;

            // Null all out
            foreach (var button in buttonsInGroup)
                button.GroupName = null;

            // Set IsChecked = false on all of them (deselect any currently selected radio button)
            foreach (var button in buttonsInGroup)
                button.IsChecked = false;

            // Restore all
            foreach (var button in buttonsInGroup)
                button.GroupName = groupToRestore;
        }

        // ===================================

        /// <summary>
        /// Uses the button conditions struct to enable and disable ribbon buttons
        /// </summary>
        /// <param name="cnd"></param>
        public void EnableDisableButtons(EnabledButtonConditions cnd)
        {
            // Control source editing is enabled only when a barcode or text object is selected.
            // The label beside it is dimmed to half opacity rather than disabled.
            _window.ControlSourceTextBox.IsEnabled = cnd.HasBarcodeObject || cnd.HasTextObject;
            _window.ControlSourceLabel.Opacity = (cnd.HasBarcodeObject || cnd.HasTextObject) ? 1.0 : 0.5;
            // Cut and copy require at least one selected object. With an empty selection,
            // GetButtonConditions leaves OneOrMoreSelected unset.
            _window.CutButton.IsEnabled = cnd.OneOrMoreSelected;
            _window.CopyButton.IsEnabled = cnd.OneOrMoreSelected;

            // The font controls follow HasFontProperties. That flag is set by any selected object
            // implementing IHaveFontProperties and is independent of HasTextObject.
            _window.FontSizeCombo.IsEnabled = cnd.HasFontProperties;
            _window.FontNameCombo.IsEnabled = cnd.HasFontProperties;
            _window.buttonFontColor.IsEnabled = cnd.HasFontProperties;
            // The fill and outline color buttons depend only on a shape being present, and the
            // barcode color button only on a barcode, so a mixed selection enables all three.
            _window.buttonShapeFillColor.IsEnabled = cnd.HasAShapeObject;
            _window.buttonShapeOutlineColor.IsEnabled = cnd.HasAShapeObject;
            _window.buttonBarcodeColor.IsEnabled = cnd.HasBarcodeObject;

            // Align requires at least two selected objects.
            _window.AlignDropDownButton.IsEnabled = cnd.TwoOrMoreSelected;
            // Bring forward and send backward need a selection that doesn't cover every canvas
            // object: 2 selected of 5 enables them, 5 of 5 disables them. Both IsEnabled and
            // IsButtonEnabled are set on each split button, so the whole control and its button
            // part follow the same condition.
            _window.BringForwardSplitButton.IsEnabled = cnd.OneOrMoreSelectedButFewerSelectedThanTotalCanvasObjects;
            _window.BringForwardSplitButton.IsButtonEnabled = cnd.OneOrMoreSelectedButFewerSelectedThanTotalCanvasObjects;
            _window.SendBackwardSplitButton.IsEnabled = cnd.OneOrMoreSelectedButFewerSelectedThanTotalCanvasObjects;
            _window.SendBackwardSplitButton.IsButtonEnabled = cnd.OneOrMoreSelectedButFewerSelectedThanTotalCanvasObjects;
            // Center and the two rotate buttons need only a non-empty selection. Center, like the
            // split buttons, sets both IsEnabled and IsButtonEnabled.
            _window.CenterButton.IsEnabled = cnd.OneOrMoreSelected;
            _window.CenterButton.IsButtonEnabled = cnd.OneOrMoreSelected;
            _window.RotateLeftButton.IsEnabled = cnd.OneOrMoreSelected;
            _window.RotateRightButton.IsEnabled = cnd.OneOrMoreSelected;

            // The style, grow and shrink buttons all follow HasFontProperties, the same flag as
            // the font combos above.
            _window.buttonBold.IsEnabled = cnd.HasFontProperties;
            _window.buttonItalic.IsEnabled = cnd.HasFontProperties;
            _window.buttonUnderline.IsEnabled = cnd.HasFontProperties;
            _window.buttonStrikethrough.IsEnabled = cnd.HasFontProperties;
            _window.buttonGrowFont.IsEnabled = cnd.HasFontProperties;
            _window.buttonShrinkFont.IsEnabled = cnd.HasFontProperties;
            // This chained assignment evaluates from right to left, so all six alignment buttons
            // receive the HasFontProperties value.
            _window.buttonTextAlignHorzLeft.IsEnabled = _window.buttonTextAlignHorzCenter.IsEnabled = _window.buttonTextAlignHorzRight.IsEnabled = _window.buttonTextAlignVertTop.IsEnabled = _window.buttonTextAlignVertMiddle.IsEnabled = _window.buttonTextAlignVertBottom.IsEnabled = cnd.HasFontProperties;

            // The reference point buttons are enabled only for barcode or text objects, so a
            // selection of only shapes disables all nine.
            var enabledRefPointButtons = cnd.HasBarcodeObject || cnd.HasTextObject;
            _window.RefPointTopLeft.IsEnabled = enabledRefPointButtons;
            _window.RefPointTopCenter.IsEnabled = enabledRefPointButtons;
            _window.RefPointTopRight.IsEnabled = enabledRefPointButtons;
            _window.RefPointMiddleLeft.IsEnabled = enabledRefPointButtons;
            _window.RefPointMiddleCenter.IsEnabled = enabledRefPointButtons;
            _window.RefPointMiddleRight.IsEnabled = enabledRefPointButtons;
            _window.RefPointBottomLeft.IsEnabled = enabledRefPointButtons;
            _window.RefPointBottomCenter.IsEnabled = enabledRefPointButtons;
            _window.RefPointBottomRight.IsEnabled = enabledRefPointButtons;
            // When the buttons are disabled they are also cleared, so a position checked for an
            // earlier selection doesn't stay shown on a disabled group.
            if (!enabledRefPointButtons)
            {
                var list = new System.Collections.Generic.List<Fluent.ToggleButton>() { _window.RefPointTopLeft, _window.RefPointTopCenter, _window.RefPointTopRight, _window.RefPointMiddleLeft, _window.RefPointMiddleCenter, _window.RefPointMiddleRight, _window.RefPointBottomLeft, _window.RefPointBottomCenter, _window.RefPointBottomRight };
                ClearAllToggleButtonValues(list);
            }

            // Hide/Show tabs which only apply to specific symbologies
            _window.barcodeTabGroup.Visibility = cnd.HasBarcodeObject ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // Each symbology tab is visible only for its own flag, while barcodeTabGroup is
            // visible for any barcode. A selection with a Code39 and a QR code therefore shows
            // both tabs at once. Collapsed, unlike Hidden, also removes the tab from layout.
            _window.CodabarTab.Visibility = cnd.HasBarcodeObjectCodabar ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Code11Tab.Visibility = cnd.HasBarcodeObjectCode11 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Code39Tab.Visibility = cnd.HasBarcodeObjectCode39 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Code39ExtendedTab.Visibility = cnd.HasBarcodeObjectCode39Extended ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Code93Tab.Visibility = cnd.HasBarcodeObjectCode93 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Code128Tab.Visibility = cnd.HasBarcodeObjectCode128 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Gs1128Tab.Visibility = cnd.HasBarcodeObjectGs1128 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Interleaved2Of5Tab.Visibility = cnd.HasBarcodeObjectInterleaved2Of5 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.MsiPlesseyTab.Visibility = cnd.HasBarcodeObjectMsiPlessey ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Standard2Of5Tab.Visibility = cnd.HasBarcodeObjectStandard2Of5 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.UpcATab.Visibility = cnd.HasBarcodeObjectUpcA ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.UpcETab.Visibility = cnd.HasBarcodeObjectUpcE ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Ean13Tab.Visibility = cnd.HasBarcodeObjectEan13 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.Ean8Tab.Visibility = cnd.HasBarcodeObjectEan8 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.QrCodeTab.Visibility = cnd.HasBarcodeObjectQrCode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _window.DataMatrixTab.Visibility = cnd.HasBarcodeObjectDataMatrix ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // The text box tab group depends on HasTextObject, which only MultiLineTextObject
            // sets, not on HasFontProperties.
            _window.textBoxTabGroup.Visibility = cnd.HasTextObject ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        // ===================================

        /// <summary>
        /// Loops over selected objects to determine which buttons are enabled
        /// </summary>
        /// <returns></returns>
        public EnabledButtonConditions GetButtonConditions()
        {
            // Flags are only ever set to true in this method, never back to false, so one matching
            // object is enough to turn a flag on for the whole selection.
            var conditions = new EnabledButtonConditions();

            // For each selected canvas object
            foreach (ACanvasObject o in _canvas.TheCanvasSelection.SelectedCanvasObjects)
            {
                // Font capability is tested on its own, before the type chain, so it is recorded
                // for any object implementing IHaveFontProperties whatever its other type.
                if (o is IHaveFontProperties) conditions.HasFontProperties = true;

                // The type tests form an if / else-if chain: an ABarcodeObject is never also
                // counted as a text or shape object, and a MultiLineTextObject is never tested for
                // AShapeObject.
                if (o is ABarcodeObject)
                {
                    conditions.HasBarcodeObject = true;
                    // Each symbology sets its own flag, and several can be true together when
                    // barcodes of different symbologies are selected. A symbology not listed sets
                    // only HasBarcodeObject.
                    switch (((ABarcodeObject)o).TheSymbology)
                    {
                        case Symbology.UpcA:
                            conditions.HasBarcodeObjectUpcA = true;
                            break;
                        case Symbology.UpcE:
                            conditions.HasBarcodeObjectUpcE = true;
                            break;
                        case Symbology.Ean13:
                            conditions.HasBarcodeObjectEan13 = true;
                            break;
                        case Symbology.Ean8:
                            conditions.HasBarcodeObjectEan8 = true;
                            break;
                        case Symbology.Codabar:
                            conditions.HasBarcodeObjectCodabar = true;
                            break;
                        case Symbology.Code11:
                            conditions.HasBarcodeObjectCode11 = true;
                            break;
                        case Symbology.Code128:
                            conditions.HasBarcodeObjectCode128 = true;
                            break;
                        case Symbology.Gs1128:
                            conditions.HasBarcodeObjectGs1128 = true;
                            break;
                        case Symbology.Code39:
                            conditions.HasBarcodeObjectCode39 = true;
                            break;
                        case Symbology.Code39Extended:
                            conditions.HasBarcodeObjectCode39Extended = true;
                            break;
                        case Symbology.Code93:
                            conditions.HasBarcodeObjectCode93 = true;
                            break;
                        case Symbology.Interleaved2Of5:
                            conditions.HasBarcodeObjectInterleaved2Of5 = true;
                            break;
                        case Symbology.MsiPlessey:
                            conditions.HasBarcodeObjectMsiPlessey = true;
                            break;
                        case Symbology.Standard2Of5:
                            conditions.HasBarcodeObjectStandard2Of5 = true;
                            break;
                        case Symbology.QrCode:
                            conditions.HasBarcodeObjectQrCode = true;
                            break;
                        case Symbology.DataMatrix:
                            conditions.HasBarcodeObjectDataMatrix = true;
                            break;
                    }
                }
                else if (o is MultiLineTextObject) conditions.HasTextObject = true;
                else if (o is AShapeObject)
                {
                    conditions.HasAShapeObject = true;
                    // HasLine is set only for LineObject instances, and only when they also pass
                    // the AShapeObject test above.
                    if (o is LineObject) conditions.HasLine = true;
                }
            }

            // Get count
            var count = _canvas.TheCanvasSelection.SelectedCanvasObjects.Count;
            // If any canvas objects are selected
            if (count >= 1)
            {
                // Trace: 3 selected of 3 on the canvas sets OneOrMoreSelected and
                // TwoOrMoreSelected but not the fewer-than-total flag; 1 selected of 4 sets
                // OneOrMoreSelected and the fewer-than-total flag only; 0 selected skips this
                // block and leaves all three unset.
                conditions.OneOrMoreSelected = true;
                // If more than one canvas object is selected 
                if (count >= 2)
                {
                    conditions.TwoOrMoreSelected = true;
                }

                // If there are more canvas objects than there are selected objects
                if (_canvas.TheCanvasSelection.AllCanvasObjects.Count > count)
                    conditions.OneOrMoreSelectedButFewerSelectedThanTotalCanvasObjects = true;
            }

            // The returned conditions feed EnableDisableButtons and ShowCorrectContextTab. Nothing
            // in this method writes to the window.
            return conditions;
        }

        // ===================================

        /// <summary>
        /// When an object is inserted, this is called to quickly perform a check of the object type and show the matching tab on the ribbon
        /// </summary>
        /// <param name="buttonConditions"></param>
        /// <param name="isNewlyInsertedObject"></param>
        public void ShowCorrectContextTab(EnabledButtonConditions buttonConditions, bool isNewlyInsertedObject = false)
        {
            // If not newly inserted barcode object, leave current tab selected
            if (!isNewlyInsertedObject) return;

            // When several symbologies are selected, the first matching flag in this chain wins: a
            // selection with a Code39 and a QR code selects the Code39 tab. If no symbology flag
            // is set, no tab is selected here and the current tab stays.
            if (buttonConditions.HasBarcodeObjectCodabar) _window.CodabarTab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectCode11) _window.Code11Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectCode39) _window.Code39Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectCode39Extended) _window.Code39ExtendedTab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectCode93) _window.Code93Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectCode128) _window.Code128Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectGs1128) _window.Gs1128Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectInterleaved2Of5) _window.Interleaved2Of5Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectMsiPlessey) _window.MsiPlesseyTab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectStandard2Of5) _window.Standard2Of5Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectUpcA) _window.UpcATab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectUpcE) _window.UpcETab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectEan13) _window.Ean13Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectEan8) _window.Ean8Tab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectQrCode) _window.QrCodeTab.IsSelected = true;
            else if (buttonConditions.HasBarcodeObjectDataMatrix) _window.DataMatrixTab.IsSelected = true;
        }

        // ===================================
        // Structure that holds all toggle button / radio button / dropdown button / etc values

        private struct ButtonStates
        {
            /// <summary>
            /// The fields come in pairs: an AllSame flag, true until two objects disagree, and a
            /// nullable value seeded by the first object that has the property. A null value with a
            /// true flag means no selected object supplied that property.
            /// </summary>
            public bool TextAlignHorzAllSame;
            public MultiLineTextAlignHorz? TextAlignHorz;
            public bool TextAlignVertAllSame;
            public MultiLineTextAlignVert? TextAlignVert;
            public bool ControlSourceAllSame;
            /// <summary>
            /// ControlSource and FontName are strings, so null or empty stands for unseeded, and
            /// the checkers test them with string.IsNullOrEmpty instead of HasValue.
            /// </summary>
            public string ControlSource;
            public bool FontBoldAllSame;
            public bool? FontBold;
            public bool FontItalicAllSame;
            public bool? FontItalic;
            public bool FontUnderlineAllSame;
            public bool? FontUnderline;
            public bool FontStrikethroughAllSame;
            public bool? FontStrikethrough;
            public bool FontSizeAllSame;
            /// <summary>
            /// The font size is kept in DIU as read from the objects; SetButtonStates converts it
            /// to rounded points only for display.
            /// </summary>
            public double? FontSizeDIU;
            public bool FontNameAllSame;
            public string FontName;
            // Shared between several controls
            public bool TextColorAllSame;
            public Color? TextColor;
            public bool RefPointAllSame;
            /// <summary>
            /// The reference point is folded for every selected object, not for one kind only.
            /// </summary>
            public ReferencePointPosition? RefPoint;
            public bool BackColorAllSame;
            /// <summary>
            /// The back and outline colors are filled only from AShapeObject instances.
            /// </summary>
            public Color? BackColor;
            public bool OutlineColorAllSame;
            public Color? OutlineColor;
            public bool BarcodeColorAllSame;
            /// <summary>
            /// The barcode color is shared by all symbologies, unlike the per-symbology fields
            /// below.
            /// </summary>
            public Color? BarcodeColor;

            // Codabar tab
            public bool BarcodeCodabarTextPositionAllSame;
            /// <summary>
            /// Each symbology has its own copies of the shared barcode properties, so barcodes of
            /// different symbologies selected together don't clear each other's flags.
            /// </summary>
            public BarcodeTextPosition? BarcodeCodabarTextPosition;
            public bool BarcodeCodabarTextVisibleAllSame;
            public bool? BarcodeCodabarTextVisible;
            public bool BarcodeCodabarXDimAllSame;
            public double? BarcodeCodabarXDim;
            public bool BarcodeCodabarHeightAllSame;
            public double? BarcodeCodabarHeight;
            // Code11 tab
            public bool BarcodeCode11TextPositionAllSame;
            public BarcodeTextPosition? BarcodeCode11TextPosition;
            public bool BarcodeCode11TextVisibleAllSame;
            public bool? BarcodeCode11TextVisible;
            public bool BarcodeCode11XDimAllSame;
            public double? BarcodeCode11XDim;
            public bool BarcodeCode11HeightAllSame;
            public double? BarcodeCode11Height;
            public bool BarcodeCode11CheckDigitAllSame;
            public Code11CheckDigitOptions? BarcodeCode11CheckDigit;
            public bool BarcodeCode11ShowCheckDigitInTextAllSame;
            public bool? BarcodeCode11ShowCheckDigitInText;
            // Code39 tab
            public bool BarcodeCode39TextPositionAllSame;
            public BarcodeTextPosition? BarcodeCode39TextPosition;
            public bool BarcodeCode39TextVisibleAllSame;
            public bool? BarcodeCode39TextVisible;
            public bool BarcodeCode39XDimAllSame;
            public double? BarcodeCode39XDim;
            public bool BarcodeCode39HeightAllSame;
            public double? BarcodeCode39Height;
            public bool BarcodeCode39AddCheckDigitAllSame;
            public bool? BarcodeCode39AddCheckDigit;
            public bool BarcodeCode39ShowCheckDigitInTextAllSame;
            public bool? BarcodeCode39ShowCheckDigitInText;
            // Code39 Extended tab
            public bool BarcodeCode39ExtendedTextPositionAllSame;
            public BarcodeTextPosition? BarcodeCode39ExtendedTextPosition;
            public bool BarcodeCode39ExtendedTextVisibleAllSame;
            public bool? BarcodeCode39ExtendedTextVisible;
            public bool BarcodeCode39ExtendedXDimAllSame;
            public double? BarcodeCode39ExtendedXDim;
            public bool BarcodeCode39ExtendedHeightAllSame;
            public double? BarcodeCode39ExtendedHeight;
            public bool BarcodeCode39ExtendedAddCheckDigitAllSame;
            public bool? BarcodeCode39ExtendedAddCheckDigit;
            public bool BarcodeCode39ExtendedShowCheckDigitInTextAllSame;
            public bool? BarcodeCode39ExtendedShowCheckDigitInText;
            // Code93 tab
            public bool BarcodeCode93TextPositionAllSame;
            public BarcodeTextPosition? BarcodeCode93TextPosition;
            public bool BarcodeCode93TextVisibleAllSame;
            public bool? BarcodeCode93TextVisible;
            public bool BarcodeCode93XDimAllSame;
            public double? BarcodeCode93XDim;
            public bool BarcodeCode93HeightAllSame;
            public double? BarcodeCode93Height;
            // Code128 tab
            public bool BarcodeCode128TextPositionAllSame;
            public BarcodeTextPosition? BarcodeCode128TextPosition;
            public bool BarcodeCode128TextVisibleAllSame;
            public bool? BarcodeCode128TextVisible;
            public bool BarcodeCode128XDimAllSame;
            public double? BarcodeCode128XDim;
            public bool BarcodeCode128HeightAllSame;
            public double? BarcodeCode128Height;
            public bool BarcodeCode128SubsetAllSame;
            public Code128Subset? BarcodeCode128Subset;
            // Gs1128 tab
            public bool BarcodeGs1128TextPositionAllSame;
            public BarcodeTextPosition? BarcodeGs1128TextPosition;
            public bool BarcodeGs1128TextVisibleAllSame;
            public bool? BarcodeGs1128TextVisible;
            public bool BarcodeGs1128XDimAllSame;
            public double? BarcodeGs1128XDim;
            public bool BarcodeGs1128HeightAllSame;
            public double? BarcodeGs1128Height;
            public bool BarcodeGs1128TextFormatAllSame;
            public Gs1AiTextFormat? BarcodeGs1128TextFormat;
            // Standard2Of5 tab
            public bool BarcodeStandard2Of5TextPositionAllSame;
            public BarcodeTextPosition? BarcodeStandard2Of5TextPosition;
            public bool BarcodeStandard2Of5TextVisibleAllSame;
            public bool? BarcodeStandard2Of5TextVisible;
            public bool BarcodeStandard2Of5XDimAllSame;
            public double? BarcodeStandard2Of5XDim;
            public bool BarcodeStandard2Of5HeightAllSame;
            public double? BarcodeStandard2Of5Height;
            public bool BarcodeStandard2Of5AddCheckDigitAllSame;
            public bool? BarcodeStandard2Of5AddCheckDigit;
            public bool BarcodeStandard2Of5ShowCheckDigitInTextAllSame;
            public bool? BarcodeStandard2Of5ShowCheckDigitInText;
            // Interleaved2Of5 tab
            public bool BarcodeInterleaved2Of5TextPositionAllSame;
            public BarcodeTextPosition? BarcodeInterleaved2Of5TextPosition;
            public bool BarcodeInterleaved2Of5TextVisibleAllSame;
            public bool? BarcodeInterleaved2Of5TextVisible;
            public bool BarcodeInterleaved2Of5XDimAllSame;
            public double? BarcodeInterleaved2Of5XDim;
            public bool BarcodeInterleaved2Of5HeightAllSame;
            public double? BarcodeInterleaved2Of5Height;
            public bool BarcodeInterleaved2Of5AddCheckDigitAllSame;
            public bool? BarcodeInterleaved2Of5AddCheckDigit;
            public bool BarcodeInterleaved2Of5ShowCheckDigitInTextAllSame;
            public bool? BarcodeInterleaved2Of5ShowCheckDigitInText;
            public bool BarcodeInterleaved2Of5InsertLeadingZeroAllSame;
            public bool? BarcodeInterleaved2Of5InsertLeadingZero;
            // MsiPlessey tab
            public bool BarcodeMsiPlesseyTextPositionAllSame;
            public BarcodeTextPosition? BarcodeMsiPlesseyTextPosition;
            public bool BarcodeMsiPlesseyTextVisibleAllSame;
            public bool? BarcodeMsiPlesseyTextVisible;
            public bool BarcodeMsiPlesseyXDimAllSame;
            public double? BarcodeMsiPlesseyXDim;
            public bool BarcodeMsiPlesseyHeightAllSame;
            public double? BarcodeMsiPlesseyHeight;
            public bool BarcodeMsiPlesseyCheckDigitAllSame;
            public MsiPlesseyCheckDigitOptions? BarcodeMsiPlesseyCheckDigit;
            public bool BarcodeMsiPlesseyShowCheckDigitInTextAllSame;
            public bool? BarcodeMsiPlesseyShowCheckDigitInText;
            // UpcA tab
            public bool BarcodeUpcAXDimAllSame;
            public double? BarcodeUpcAXDim;
            public bool BarcodeUpcAHeightAllSame;
            public double? BarcodeUpcAHeight;
            public bool BarcodeUpcAAddOnAllSame;
            public AddOnOptions? BarcodeUpcAAddOn;
            // UpcE tab
            public bool BarcodeUpcEXDimAllSame;
            public double? BarcodeUpcEXDim;
            public bool BarcodeUpcEHeightAllSame;
            public double? BarcodeUpcEHeight;
            public bool BarcodeUpcEAddOnAllSame;
            public AddOnOptions? BarcodeUpcEAddOn;
            // Ean13 tab
            public bool BarcodeEan13XDimAllSame;
            public double? BarcodeEan13XDim;
            public bool BarcodeEan13HeightAllSame;
            public double? BarcodeEan13Height;
            public bool BarcodeEan13AddOnAllSame;
            public AddOnOptions? BarcodeEan13AddOn;
            // Ean8 tab
            public bool BarcodeEan8XDimAllSame;
            public double? BarcodeEan8XDim;
            public bool BarcodeEan8HeightAllSame;
            public double? BarcodeEan8Height;
            public bool BarcodeEan8AddOnAllSame;
            public AddOnOptions? BarcodeEan8AddOn;
            // QrCode tab
            public bool BarcodeQrCodeXDimAllSame;
            public double? BarcodeQrCodeXDim;
            public bool BarcodeQrCodeTextVisibleAllSame;
            public bool? BarcodeQrCodeTextVisible;
            public bool BarcodeQrCodeTextPositionAllSame;
            public BarcodeTextPosition? BarcodeQrCodeTextPosition;
            public bool BarcodeQrCodeErrorCorrectionAllSame;
            /// <summary>
            /// The error correction level and version are held as int and shown by subtracting one
            /// to get the combo index.
            /// </summary>
            public int? BarcodeQrCodeErrorCorrection;
            public bool BarcodeQrCodeSizeVersionAllSame;
            public int? BarcodeQrCodeSizeVersion;
            // DataMatrix tab
            public bool BarcodeDataMatrixXDimAllSame;
            public double? BarcodeDataMatrixXDim;
            public bool BarcodeDataMatrixTextVisibleAllSame;
            public bool? BarcodeDataMatrixTextVisible;
            public bool BarcodeDataMatrixTextPositionAllSame;
            public BarcodeTextPosition? BarcodeDataMatrixTextPosition;
            public bool BarcodeDataMatrixSizeVersionAllSame;
            /// <summary>
            /// This enum is turned into a description by DataMatrix.FindSymbolDesc before being
            /// shown.
            /// </summary>
            public SynoDor.DataMatrix.DataMatrixSize? BarcodeDataMatrixSizeVersion;

            /// <summary>
            /// This must run before any checker. A new ButtonStates has every flag false, and a
            /// false flag makes each checker skip its block, so without this call nothing would
            /// ever be seeded and every control would be shown as mixed. The values are not touched
            /// here and stay null from the new struct.
            /// </summary>
            public void SetDefaultsTrue()
            {
                // Text Font tab
                TextAlignHorzAllSame = true;
                TextAlignVertAllSame = true;
                ControlSourceAllSame = true;
                FontBoldAllSame = true;
                FontItalicAllSame = true;
                FontUnderlineAllSame = true;
                FontStrikethroughAllSame = true;
                FontSizeAllSame = true;
                FontNameAllSame = true;

                TextColorAllSame = true;
                RefPointAllSame = true;
                BackColorAllSame = true;
                OutlineColorAllSame = true;
                BarcodeColorAllSame = true;

                // Every AllSame flag declared above is set here. A flag added to the struct must
                // also be set here, or its checker block never runs.
                BarcodeCodabarTextVisibleAllSame = true;
                BarcodeCodabarTextPositionAllSame = true;
                BarcodeCodabarXDimAllSame = true;
                BarcodeCodabarHeightAllSame = true;
                BarcodeCode11TextVisibleAllSame = true;
                BarcodeCode11TextPositionAllSame = true;
                BarcodeCode11XDimAllSame = true;
                BarcodeCode11HeightAllSame = true;
                BarcodeCode11CheckDigitAllSame = true;
                BarcodeCode11ShowCheckDigitInTextAllSame = true;
                BarcodeCode39TextVisibleAllSame = true;
                BarcodeCode39TextPositionAllSame = true;
                BarcodeCode39XDimAllSame = true;
                BarcodeCode39HeightAllSame = true;
                BarcodeCode39AddCheckDigitAllSame = true;
                BarcodeCode39ShowCheckDigitInTextAllSame = true;
                BarcodeCode39ExtendedTextVisibleAllSame = true;
                BarcodeCode39ExtendedTextPositionAllSame = true;
                BarcodeCode39ExtendedXDimAllSame = true;
                BarcodeCode39ExtendedHeightAllSame = true;
                BarcodeCode39ExtendedAddCheckDigitAllSame = true;
                BarcodeCode39ExtendedShowCheckDigitInTextAllSame = true;
                BarcodeCode93TextVisibleAllSame = true;
                BarcodeCode93TextPositionAllSame = true;
                BarcodeCode93XDimAllSame = true;
                BarcodeCode93HeightAllSame = true;
                BarcodeCode128TextVisibleAllSame = true;
                BarcodeCode128TextPositionAllSame = true;
                BarcodeCode128XDimAllSame = true;
                BarcodeCode128HeightAllSame = true;
                BarcodeCode128SubsetAllSame = true;
                BarcodeGs1128TextVisibleAllSame = true;
                BarcodeGs1128TextPositionAllSame = true;
                BarcodeGs1128XDimAllSame = true;
                BarcodeGs1128HeightAllSame = true;
                BarcodeGs1128TextFormatAllSame = true;
                BarcodeStandard2Of5TextVisibleAllSame = true;
                BarcodeStandard2Of5TextPositionAllSame = true;
                BarcodeStandard2Of5XDimAllSame = true;
                BarcodeStandard2Of5HeightAllSame = true;
                BarcodeStandard2Of5AddCheckDigitAllSame = true;
                BarcodeStandard2Of5ShowCheckDigitInTextAllSame = true;
                BarcodeInterleaved2Of5TextVisibleAllSame = true;
                BarcodeInterleaved2Of5TextPositionAllSame = true;
                BarcodeInterleaved2Of5XDimAllSame = true;
                BarcodeInterleaved2Of5HeightAllSame = true;
                BarcodeInterleaved2Of5AddCheckDigitAllSame = true;
                BarcodeInterleaved2Of5ShowCheckDigitInTextAllSame = true;
                BarcodeInterleaved2Of5InsertLeadingZeroAllSame = true;
                BarcodeMsiPlesseyTextVisibleAllSame = true;
                BarcodeMsiPlesseyTextPositionAllSame = true;
                BarcodeMsiPlesseyXDimAllSame = true;
                BarcodeMsiPlesseyHeightAllSame = true;
                BarcodeMsiPlesseyCheckDigitAllSame = true;
                BarcodeMsiPlesseyShowCheckDigitInTextAllSame = true;
                BarcodeUpcAXDimAllSame = true;
                BarcodeUpcAHeightAllSame = true;
                BarcodeUpcAAddOnAllSame = true;
                BarcodeUpcEXDimAllSame = true;
                BarcodeUpcEHeightAllSame = true;
                BarcodeUpcEAddOnAllSame = true;
                BarcodeEan13XDimAllSame = true;
                BarcodeEan13HeightAllSame = true;
                BarcodeEan13AddOnAllSame = true;
                BarcodeEan8XDimAllSame = true;
                BarcodeEan8HeightAllSame = true;
                BarcodeEan8AddOnAllSame = true;
                BarcodeQrCodeXDimAllSame = true;
                BarcodeQrCodeTextVisibleAllSame = true;
                BarcodeQrCodeTextPositionAllSame = true;
                BarcodeQrCodeErrorCorrectionAllSame = true;
                BarcodeQrCodeSizeVersionAllSame = true;
                BarcodeDataMatrixXDimAllSame = true;
                BarcodeDataMatrixTextVisibleAllSame = true;
                BarcodeDataMatrixTextPositionAllSame = true;
                BarcodeDataMatrixSizeVersionAllSame = true;
            }
        }
    }
}
