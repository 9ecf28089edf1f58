/*
 * Resizes a two-dimensional barcode object so that dragging a handle changes its X dimension by
 * one printer dot at a time, then sets Width and Height from the redrawn module counts plus the
 * text size. ResizeNew calls the dot-stepping helper and, when the left or top edge was dragged,
 * moves the Canvas position so that the opposite edge stays put.
 */
using SynoDor.Serialization;
using System;

namespace SynoDor
{
    internal class TwoDBarcodeObject : NormalBarcodeObject
    {
        public TwoDBarcodeObject(Symbology symbology)
            : base(symbology)
        { }

        public TwoDBarcodeObject(DbSerializeItemProperties info)
            : base(info)
        { }

        private System.Windows.Size? ResizeByOneDot(System.Windows.Size potentialSize)
        {
            // s is the width change caused by one more dot of X dimension. A request must pass the
            // current width by about two thirds of s to step. Example: with s 21 and width 63,
            // requests above about 77.1 grow and below about 48.9 shrink.
            double s = UserSettings.PrinterDotSize.Width * TheVisual.WidthInNarrowBars;

            if (potentialSize.Width <= s) return null;
            double bw = TheVisual.BarcodeWidth;

            var needsResizing = false;
            var xdim = GetXDimension();

            if (potentialSize.Width > bw + s * 0.67)
            {
                xdim = GetXDimension() + UserSettings.PrinterDotSize.Width;
                needsResizing = true;
            }

            else if (potentialSize.Width < bw - s * 0.67)
            {
                xdim = GetXDimension() - UserSettings.PrinterDotSize.Width;
                needsResizing = true;
            }

            if (!needsResizing) return null;

            TheVisual.RedrawGeometryWithNewXDim(xdim);

            bw = TheVisual.ModulesPerSideHorz * xdim;
            double bh = TheVisual.ModulesPerSideVert * xdim;

            double w = Math.Max(bw, TheText.SizeOfContent.Width);
            double h = bh + TheText.SizeOfContent.Height;
            return new System.Windows.Size(w, h);
        }

        public override void ResizeNew(System.Windows.Rect before, System.Windows.Rect after, ResizingDirection rd)
        {
            // ensure whole objects have even dimension: that is, at least one dot size
            var newSize = ResizeByOneDot(after.Size);
            if (!newSize.HasValue) return;
            double wdiff = Width - newSize.Value.Width;
            double hdiff = Height - newSize.Value.Height;
            Width = newSize.Value.Width;
            Height = newSize.Value.Height;

            // wdiff is the old width minus the new one, so an object that grows shifts left by the
            // amount it grew.
            if (rd.HasFlag(ResizingDirection.Left))
            {
                System.Windows.Controls.Canvas.SetLeft(this, System.Windows.Controls.Canvas.GetLeft(this) + wdiff);
            }

            if (rd.HasFlag(ResizingDirection.Top))
            {
                System.Windows.Controls.Canvas.SetTop(this, System.Windows.Controls.Canvas.GetTop(this) + hdiff);
            }
        }
    }
}
