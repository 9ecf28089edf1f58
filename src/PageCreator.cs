/*
 * Builds the pages of a label print job, either as a FixedPage for printing or by filling a
 * preview Canvas. For a page index it works out which labels land on that page and clones each
 * design-time canvas object once per label. Data-capable clones are filled from the label's table
 * row, and each clone is placed at its design offset inside that label's rectangle on the paper.
 * Both entry points share GetAllObjectsOnPage and differ only in which attached Left/Top
 * properties are set. Every label also gets a centered "Trial" text block laid over its content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SynoDor
{
    internal static class PageCreator
    {
        #region Get Trial Brush
        private static SolidColorBrush _trialBrush;

        private static SolidColorBrush TrialBrush
        {
            get
            {
                if (_trialBrush is null)
                {
                    // White at alpha 220 of 255 is mostly opaque, so label content under the trial
                    // block shows only faintly.
                    _trialBrush = new SolidColorBrush(Color.FromArgb(220, 255, 255, 255));
                    // Freezing makes the brush immutable, so the one cached instance can be shared
                    // by every trial block without change tracking.
                    _trialBrush.Freeze();
                }
                return _trialBrush;
            }
        }
        #endregion
        #region Make Paper Page And Preview Page
        public static FixedPage CreateFixedPage(PrintJobInfo pinfo, int pageNum)
        {
            var pageWidth = pinfo.LabelLayout.PageWidth.InchesToDiu();
            var pageHeight = pinfo.LabelLayout.PageHeight.InchesToDiu();

            var fixedPage = new FixedPage
            {
                Width = pageWidth,
                Height = pageHeight,
            };

            var labels = GetAllObjectsOnPage(pinfo, SurfaceForLabel.FixedPage, pageNum);
            foreach (var label in labels)
            {
                fixedPage.Children.Add(label);
            }

            // Forces a measure and arrange pass so the children have their layout before the
            // caller uses the page.
            fixedPage.UpdateLayout();
            return fixedPage;
        }

        public static void CreatePreviewPage(PrintJobInfo printJobInfo, int pageNum, Canvas previewCanvas)
        {
            // Existing children of the caller's canvas are not removed here; the page's labels are
            // added after them.
            previewCanvas.Background = Brushes.White;
            previewCanvas.Width = printJobInfo.LabelLayout.PageWidth.InchesToDiu();
            previewCanvas.Height = printJobInfo.LabelLayout.PageHeight.InchesToDiu();

            var labels = GetAllObjectsOnPage(printJobInfo, SurfaceForLabel.Canvas, pageNum);
            foreach (var label in labels)
            {
                previewCanvas.Children.Add(label);
            }
        }

        private enum SurfaceForLabel
        {
            FixedPage,
            Canvas
        }

        private static IEnumerable<UIElement> GetAllObjectsOnPage(PrintJobInfo printJobInfo, SurfaceForLabel surfaceForLabel, int pageNum)
        {
            var startingLabelPosition = printJobInfo.StartingLabelPosition;
            // With table data there is one label per selected row; otherwise the job's fixed
            // quantity is used.
            var qtyEachLabel = printJobInfo.TableHasData ? printJobInfo.CustomRowIndexes.Count : printJobInfo.QtyEachLabel;
            var labelPrintedSoFar = 0;
            if (pageNum > 0)
            {
                // Only page 0 starts at the chosen starting position. With 30 labels per page and
                // start 5, page 0 holds positions 5–29, which is 25 labels. So page 1 starts with
                // 30·1−5 = 25 labels already done, page 2 with 55, and later pages start at
                // position 0.
                labelPrintedSoFar += printJobInfo.LabelLayout.LabelsPerPage * pageNum - startingLabelPosition;
                startingLabelPosition = 0;
            }

            // Called before any copying so CreateLabel reads the job's CanvasObjects after the
            // reload.
            printJobInfo.ReloadCanvasObjectsFromStream();
            
            var printedLabels = new List<UIElement>();

            // Positions come in the job's print direction from the starting slot. The loop stops
            // once the quantity is reached, so the last page can be partly filled.
            foreach (var labelPosOnPaperRect in printJobInfo.LabelLayout.LabelPositions(printJobInfo.PrintDirection, startingLabelPosition))
            {
                // This check also keeps the index into CustomRowIndexes below its Count when table
                // data is used.
                if (labelPrintedSoFar >= qtyEachLabel)
                    break;
                
                // -1 marks a label with no data row, which makes CreateLabel skip data parsing.
                var rowNumber = printJobInfo.TableHasData ? printJobInfo.CustomRowIndexes[labelPrintedSoFar].RowNumber : -1;
                CreateLabel(printJobInfo, surfaceForLabel, labelPosOnPaperRect, rowNumber, printedLabels);
                labelPrintedSoFar++;
            }
            return printedLabels;
        }
        #endregion
        #region Make Each Label
        /// <summary>
        /// Appends this label's positioned copies and its trial block to canvasObjects. If the job
        /// has no canvas objects, nothing is added for the label, not even the trial block.
        /// </summary>
        private static void CreateLabel(PrintJobInfo pinfo, SurfaceForLabel surfaceForLabel, Rect labelPosOnPaperRect, int rowNumber, ICollection<UIElement> canvasObjects)
        {
            //The objects loaded from stream are design-time version.
            //For printing different pieces of data in each label, we need to recreate the objects.
            var designTimeCanvasObjects = pinfo.CanvasObjects;
            if (designTimeCanvasObjects is null) return;
            
            foreach (var designTimeCanvasObject in designTimeCanvasObjects)
            {
                var offsetFromDataPrint = new Point(0, 0);
                // A fresh copy is needed for each label because a UIElement can have only one
                // parent, and each label may carry different data.
                var printTimeCanvasObject = designTimeCanvasObject.DeepCopyForPrint();
                //parse data if the object is data-capable (text, cmd, barcode, etc.)
                if (rowNumber != -1 && printTimeCanvasObject is IDataCapable dataCapableObject)
                {
                    dataCapableObject.ParseData(rowNumber);
                    var designTimeCanvasObjectSize = designTimeCanvasObject.GetObjectSize();
                    // Parsing can change the object's content, so the offset is derived from the
                    // design-time size and added to the position below.
                    offsetFromDataPrint = printTimeCanvasObject.GetOffsetForPrint(designTimeCanvasObjectSize);
                }

                if (printTimeCanvasObject is ABarcodeObject printTimeBarcodeObject)
                {
                    //If the barcode is not valid, don't print it
                    var symbology = printTimeBarcodeObject._theSymbologyBase;
                    // An invalid barcode is left out of this label entirely while the label's
                    // other objects are still placed.
                    if (!symbology.CheckValid())
                    {
                        continue;
                    }
                }

                var designTimeLabelArea = pinfo.LabelRectInDesignCanvas;
                switch (surfaceForLabel)
                {
                    case SurfaceForLabel.Canvas:
                        // Position inside the label plus the label's place on paper. An object at
                        // 150 in the design canvas, with the label area at 100 and the label rect
                        // at 400, lands at 150−100+0+400 = 450 when there is no data offset.
                        Canvas.SetLeft(printTimeCanvasObject, 
                            Canvas.GetLeft(designTimeCanvasObject) - designTimeLabelArea.Left +
                            offsetFromDataPrint.X +
                            labelPosOnPaperRect.X);
                        Canvas.SetTop(printTimeCanvasObject, 
                            Canvas.GetTop(designTimeCanvasObject) - designTimeLabelArea.Top +
                            offsetFromDataPrint.Y +
                            labelPosOnPaperRect.Y);
                        break;
                    case SurfaceForLabel.FixedPage:
                        // Same formula, but set through FixedPage's attached properties, which
                        // FixedPage uses for placement.
                        FixedPage.SetLeft(printTimeCanvasObject, 
                            Canvas.GetLeft(designTimeCanvasObject) - designTimeLabelArea.Left +
                            offsetFromDataPrint.X +
                            labelPosOnPaperRect.X);
                        FixedPage.SetTop(printTimeCanvasObject, 
                            Canvas.GetTop(designTimeCanvasObject) - designTimeLabelArea.Top +
                            offsetFromDataPrint.Y +
                            labelPosOnPaperRect.Y);
                        break;
                }

                canvasObjects.Add(printTimeCanvasObject);
            }
            // Added after the label's objects so it draws above them in the panel's default child
            // order.
            AddTrialTextBlock(canvasObjects, pinfo, surfaceForLabel, labelPosOnPaperRect);
        }
        #endregion
        #region Trial Message Block
        private static void AddTrialTextBlock(ICollection<UIElement> canvasObjects, PrintJobInfo pinfo, SurfaceForLabel surfaceForLabel, Rect labelPosOnPaperRect)
        {
            var trialBlock = new TextBlock
            {
                Text = " Trial ",
                Background = TrialBrush,
                Foreground = Brushes.Black,
                FontSize = 18,
                FontWeight = FontWeights.Normal
            };
            // The block is not yet in a visual tree, so its size is measured from the text
            // directly instead of from ActualWidth.
            var textSize = GetTextSize(trialBlock);

            switch (surfaceForLabel)
            {
                case SurfaceForLabel.Canvas:
                    // Centers the block in the label. A label 192 units wide with text 52 wide
                    // puts the block at X + (192−52)/2 = X + 70.
                    Canvas.SetLeft(trialBlock, labelPosOnPaperRect.X +
                                               (pinfo.LabelLayout.LabelWidth.InchesToDiu() - textSize.Width) / 2.0);
                    Canvas.SetTop(trialBlock, labelPosOnPaperRect.Y +
                                              (pinfo.LabelLayout.LabelHeight.InchesToDiu() - textSize.Height) / 2.0);
                    break;
                case SurfaceForLabel.FixedPage:
                    FixedPage.SetLeft(trialBlock, labelPosOnPaperRect.X +
                                                  (pinfo.LabelLayout.LabelWidth.InchesToDiu() - textSize.Width) / 2.0);
                    FixedPage.SetTop(trialBlock, labelPosOnPaperRect.Y +
                                                 (pinfo.LabelLayout.LabelHeight.InchesToDiu() - textSize.Height) / 2.0);
                    break;
            }

            canvasObjects.Add(trialBlock);
        }
        private static Size GetTextSize(TextBlock textBlock)
        {
            var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight,
                textBlock.FontStretch, textBlock.FontFamily);
            var formattedText = new FormattedText(textBlock.Text,
                CultureInfo.InvariantCulture, FlowDirection.LeftToRight, typeface, textBlock.FontSize, Brushes.Black);
            // Includes trailing whitespace so the padding spaces in " Trial " count toward the
            // width used for centering.
            var actualTextWidth = formattedText.WidthIncludingTrailingWhitespace;

            var measuredRectSize = new Size(Math.Max(0d, actualTextWidth), Math.Max(0d, formattedText.Height));
            return measuredRectSize;
        }
        #endregion
    }
}
