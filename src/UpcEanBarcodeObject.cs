/*
 * Builds a UPC/EAN barcode object from two children, a CommonBarcodeVisual for the bars and an
 * UpcEanBarcodeText for the digits, both driven by one symbology that also supplies the digit
 * layout options. The new, copy and deserialization constructors each end in
 * CommonConstructorProps, which hosts the two children and subscribes to the text's size,
 * edit-mode and edit events. The width is the narrow-bar count without the outside digits times
 * the X dimension, plus the outside digit widths. The height is the bar height plus the text
 * height minus GuardBarHeight, so the digit row overlaps the bottom of the bars.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SynoDor.Serialization;

namespace SynoDor
{
    [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = false)]
    internal class UpcEanBarcodeObject : ABarcodeObject, IShowBarcodeText
    {
        private UpcEanBarcodeText TheTextAsUpcEan => (UpcEanBarcodeText) TheText;

        public UpcEanBarcodeObject(Symbology symbology)
        {
            // description symbology must come first in the chain!
            _theSymbologyBase = Factory.CreateSymbology(symbology, this);

            SetBarcodeDefaults();

            TheBarcodeData = new BarcodeData(_theSymbologyBase.DefaultBarcode);

            TheVisual = new CommonBarcodeVisual(_theSymbologyBase);
            // The digit options come through an as-cast, and TotalBarcodeWidth and ArrangeOverride
            // read them directly, so the symbology must implement IBarcodeDigitOptions.
            TheText = new UpcEanBarcodeText(TheBarcodeData) {BarcodeDigitOptions = _theSymbologyBase as IBarcodeDigitOptions};
            TheText.SetOwner(this);
            BarcodeTextPosition = BarcodeTextPosition.BottomCenter;

            BarcodeColor = Colors.Black;
            _controlSource = _theSymbologyBase.DefaultBarcode;

            CommonConstructorProps();

            RedrawBarcodeObject();
        }

        /// <summary>
        /// Reached through DeepCopy and DeepCopyForPrint, which pass forPrintOnly on to the text so
        /// that a print copy hosts only its TextBlock.
        /// </summary>
        private UpcEanBarcodeObject(UpcEanBarcodeObject objectCopyFrom, bool forPrintOnly)
            : base(objectCopyFrom)
        {
            // The symbology copy is given this object as its owner, and the new visual is built
            // from that copy rather than from the source's symbology.
            _theSymbologyBase = objectCopyFrom._theSymbologyBase.DeepCopy(this);
            TheBarcodeData = new BarcodeData(objectCopyFrom.TheBarcodeData);
            TheVisual = new CommonBarcodeVisual(_theSymbologyBase);
            TheText = new UpcEanBarcodeText(TheBarcodeData, objectCopyFrom.TheText as UpcEanBarcodeText, forPrintOnly) {BarcodeDigitOptions = _theSymbologyBase as IBarcodeDigitOptions};
            TheText.SetOwner(this);
            BarcodeTextPosition = objectCopyFrom.BarcodeTextPosition;
            _controlSource = objectCopyFrom._controlSource;

            CommonConstructorProps();
        }

        public UpcEanBarcodeObject(DbSerializeItemProperties info)
            : base(info)
        {
            _theSymbologyBase = Factory.CreateSymbology(info);
            // The owner is set before the geometry is rebuilt, the same order the other
            // constructors get by passing the owner at creation.
            _theSymbologyBase.SetReferenceToOwner(this);
            _theSymbologyBase.BuildGeometryAfterDeserialization();

            TheBarcodeData = new BarcodeData(info);
            TheVisual = new CommonBarcodeVisual(_theSymbologyBase);
            TheText = new UpcEanBarcodeText(TheBarcodeData, info);
            TheText.SetOwner(this);
            ((UpcEanBarcodeText)TheText).BarcodeDigitOptions = _theSymbologyBase as IBarcodeDigitOptions;

            // A stored format number below 4.2 holds a bare column name under DataBoundColumn,
            // which becomes a bracketed control source: Price becomes [Price]. An empty name falls
            // back to the input text.
            if (info.GetVersion() < 4.2)
            {
                // Up to synoDor V4.1, this was dataBoundColumn, without brackets
                // and only binding to a text box. Now, it can bind to a text block and
                // the brackets are always added, so, they're no longer explicit.
                string cs = info.GetString("DataBoundColumn");
                _controlSource = string.IsNullOrEmpty(cs) ? TheBarcodeData.InputText : "[" + cs + "]";
            }
            else
            {
                _controlSource = info.GetString("ControlSource");
            }

            CommonConstructorProps();
        }

        private void CommonConstructorProps()
        {
            VisualChildren = new VisualCollection(this)
            {
                TheVisual,
                TheText
            };

            // Each constructor calls this once after TheText is set; calling it again would
            // subscribe every handler a second time.
            TheTextAsUpcEan.SizeChanged += TextVisualHost_SizeChanged;
            TheTextAsUpcEan.TextEditModeChanged += TextVisualHost_TextEditModeChanged;
            TheTextAsUpcEan.TextEdited += TextVisualHost_TextEdited;
        }

        public override ACanvasObject DeepCopy()
        {
            return new UpcEanBarcodeObject(this, false);
        }

        public override ACanvasObject DeepCopyForPrint()
        {
            return new UpcEanBarcodeObject(this, true);
        }

        private void TextVisualHost_TextEdited(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Update the Moving Adorner Hit Test Visible so that it goes through only (the text must be editable!)
        /// See the MovingAdorner class for more information
        /// </summary>
        private void TextVisualHost_TextEditModeChanged(object sender, TextEditModeEventArgs e)
        {
            TheMovingAdorner?.SetHitTestVisibleForRect(e.TextEditMode == TextEditMode.ReadOnly);

            RefreshRibbonDoButtons();
        }

        /// <summary>
        /// This is called from the events TextVisualHost.SizeChanged and _selectedBarcodeObject.TextChanged
        /// Fires when the text has changed due to the user editing it (not other changes in properties get this far)
        /// </summary>
        private void TextVisualHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateMeasure();
            InvalidateArrange();

            // The proposed width is the larger of the barcode width and the text's new width. The
            // proposed height adds the new text height to the bars minus GuardBarHeight, matching
            // GetObjectSize.
            var potentialNewObjectSize = new Size(Math.Max(TotalBarcodeWidth(), e.NewSize.Width), TheVisual.BarcodeHeight - TheVisual.GuardBarHeight + e.NewSize.Height);
            RepositionNew(potentialNewObjectSize);
        }

        /// <summary>
        /// Each handle is mapped through the rotation to the unrotated edge it moves. At 90 degrees
        /// the on-screen width is the unrotated height, so a right-handle drag sends after.Width to
        /// ResizeToTop. Right wins over Left and Top over Bottom when both flags are set, and an
        /// unknown rotation throws.
        /// </summary>
        public override void ResizeNew(Rect before, Rect after, ResizingDirection rd)
        {
            // adjusting the Width
            if (rd.HasFlag(ResizingDirection.Right))
            {
                switch (RotatedDegrees)
                {
                    case RotateDegrees.None:
                        ResizeToRight(after.Width);
                        break;
                    case RotateDegrees.Rotate90:
                        ResizeToTop(after.Width);
                        break;
                    case RotateDegrees.Rotate180:
                        ResizeToLeft(after.Width);
                        break;
                    case RotateDegrees.Rotate270:
                        ResizeToBottom(after.Width);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (rd.HasFlag(ResizingDirection.Left))
            {
                switch (RotatedDegrees)
                {
                    case RotateDegrees.None:
                        ResizeToLeft(after.Width);
                        break;
                    case RotateDegrees.Rotate90:
                        ResizeToBottom(after.Width);
                        break;
                    case RotateDegrees.Rotate180:
                        ResizeToRight(after.Width);
                        break;
                    case RotateDegrees.Rotate270:
                        ResizeToTop(after.Width);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // adjusting the Height
            if (rd.HasFlag(ResizingDirection.Top))
            {
                switch (RotatedDegrees)
                {
                    case RotateDegrees.None:
                        ResizeToTop(after.Height);
                        break;
                    case RotateDegrees.Rotate90:
                        ResizeToLeft(after.Height);
                        break;
                    case RotateDegrees.Rotate180:
                        ResizeToBottom(after.Height);
                        break;
                    case RotateDegrees.Rotate270:
                        ResizeToRight(after.Height);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (rd.HasFlag(ResizingDirection.Bottom))
            {
                switch (RotatedDegrees)
                {
                    case RotateDegrees.None:
                        ResizeToBottom(after.Height);
                        break;
                    case RotateDegrees.Rotate90:
                        ResizeToRight(after.Height);
                        break;
                    case RotateDegrees.Rotate180:
                        ResizeToTop(after.Height);
                        break;
                    case RotateDegrees.Rotate270:
                        ResizeToLeft(after.Height);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override void ResizeToLeft(double newWidth)
        {
            ResizeHorizontal(newWidth, ReferencePointPosition.MiddleRight);
        }

        public override void ResizeToRight(double newWidth)
        {
            ResizeHorizontal(newWidth, ReferencePointPosition.MiddleLeft);
        }

        private void ResizeHorizontal(double newWidth, ReferencePointPosition referencePoint)
        {
            // s is the width change from adding one printer dot to the X dimension; the drag must
            // pass the current total width by s/1.5 to step. Example: dot 1, WidthInNarrowBars 95
            // and width 190 give s 95, so widths above about 253.3 grow and below about 126.7
            // shrink. Anything between them, or at most s, returns with no change.
            double s = UserSettings.PrinterDotSize.Width * TheVisual.WidthInNarrowBars;

            if (newWidth <= s) return;
            double bw = TotalBarcodeWidth();
            double xdim;

            if (newWidth > bw + s / 1.5)
                xdim = GetXDimension() + UserSettings.PrinterDotSize.Width;
            else if (newWidth < bw - s / 1.5)
                xdim = GetXDimension() - UserSettings.PrinterDotSize.Width;
            else
                return;

            TheVisual.RedrawGeometryWithNewXDim(xdim);

            // The text gets the same X dimension so its digit sizes match the new bars before the
            // width is recomputed from them.
            TheTextAsUpcEan.SetXDimension(xdim);

            TheText.InvalidateMeasure();
            TheText.InvalidateArrange();

            bw = TotalBarcodeWidth();

            // Only the width changes; the current Height is passed through.
            ResizeAndPositionToRefPoint(new Size(bw, Height), referencePoint);
        }

        public override void ResizeToTop(double newHeight, Rect? rect = null)
        {
            // This inverts the height formula of GetObjectSize: bar height is the new total minus
            // the text height plus GuardBarHeight, clamped at 0. Example: height 100, text 12 and
            // guard 5 give bars of 93, and 93 + 12 - 5 = 100. ResizeToBottom uses the same formula
            // with the other reference point.
            double barHeight = Math.Max(newHeight - TheText.SizeOfContent.Height + TheVisual.GuardBarHeight, 0);
            TheVisual.RedrawGeometryWithNewHeight(barHeight);
            ResizeAndPositionToRefPoint(new Size(Width, newHeight), ReferencePointPosition.BottomCenter);
        }

        public override void ResizeToBottom(double newHeight)
        {
            double barHeight = Math.Max(newHeight - TheText.SizeOfContent.Height + TheVisual.GuardBarHeight, 0);
            TheVisual.RedrawGeometryWithNewHeight(barHeight);
            ResizeAndPositionToRefPoint(new Size(Width, newHeight), ReferencePointPosition.TopCenter);
        }

        private double TotalBarcodeWidth()
        {
            IBarcodeDigitOptions options = TheTextAsUpcEan.BarcodeDigitOptions;
            // The first digit position's DigitSize decides whether the outside digits are measured
            // at the small size ('S').
            bool outsideDigitIsSmall = options.DigitPositionsFromTo[0].DigitSize == 'S';
            Size singleDigitSize = TheTextAsUpcEan.GetDigitSize(outsideDigitIsSmall);

            int digitCount = 0;
            // One outside digit counts when there is at least one. A second counts only when there
            // are exactly two and no add-on. Example: two outside digits add two digit widths
            // without an add-on and one with an add-on.
            if (options.NumOutsideDigits >= 1)
            {
                digitCount = 1;
            }

            // This cast, and the one in the return, throws if the symbology is not an
            // AUpcEanSymbologyBase.
            var upcEanSymbology = (AUpcEanSymbologyBase) _theSymbologyBase;
            if (options.NumOutsideDigits == 2)
            {
                if (upcEanSymbology.AddOnType == AddOnOptions.None)
                {
                    digitCount++;
                }
            }

            return ((AUpcEanSymbologyBase) _theSymbologyBase).TheWidthInNarrowBarsExcludingOutsideDigits * GetXDimension()
                   + singleDigitSize.Width * digitCount;
        }

        public override Size GetObjectSize()
        {
            double bw = TotalBarcodeWidth();

            var availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            TheVisual.Measure(availableSize);

            // The text's X dimension is set before it is measured, so digit sizes follow the
            // current bars.
            TheTextAsUpcEan.SetXDimension(GetXDimension());
            TheText.Measure(availableSize);

            double bh = TheVisual.BarcodeHeight + TheText.SizeOfContent.Height - TheVisual.GuardBarHeight;

            return new Size(bw, bh);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return GetObjectSize();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double bw = TheVisual.BarcodeWidth;
            double bh = TheVisual.BarcodeHeight;

            IBarcodeDigitOptions options = TheTextAsUpcEan.BarcodeDigitOptions;
            bool outsideDigitIsSmall = options.DigitPositionsFromTo[0].DigitSize == 'S';
            Size singleDigitSize = TheTextAsUpcEan.GetDigitSize(outsideDigitIsSmall);

            // The bars start after the left outside digit plus a gap of
            // SpaceBetweenLeftDigitAndBarcode X dimensions; with no outside digits they start at
            // 0.
            double spaceGuardWidth = TheVisual.XDimension * options.SpaceBetweenLeftDigitAndBarcode;
            double barcodeXStart = 0;

            if (options.NumOutsideDigits > 0)
                barcodeXStart = singleDigitSize.Width + spaceGuardWidth;

            double textWidth = TotalBarcodeWidth();
            // The text row starts GuardBarHeight above the bottom of the bars and spans the total
            // width, so that part of the bars overlaps it.
            double barcodeYEnd = bh - TheVisual.GuardBarHeight;

            TheVisual.Arrange(new Rect(barcodeXStart, 0, bw, bh));
            TheText.Arrange(new Rect(0, barcodeYEnd, textWidth, TheText.SizeOfContent.Height));
            
            // The returned size is recomputed through GetObjectSize instead of echoing finalSize.
            return GetObjectSize();
        }
    }
}
