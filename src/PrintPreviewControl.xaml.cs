/*
 * Shows a zoomable preview of one page of a print job and lets the user move between its pages.
 * ReloadPreview rebuilds the canvas from the PrintJobInfo given to SetPrintInfo, so SetPrintInfo
 * must be called first. It clamps the current page through UpdatePaginators before PageCreator
 * draws that page. Zoom is kept as a scale factor applied as a LayoutTransform on the canvas. In
 * fit mode the factor is recomputed from the scroll viewer's size, and in manual mode it comes
 * from the slider or the 100% button.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SynoDor
{
    /// <summary>
    /// Interaktionslogik für PrintPreviewControl.xaml
    /// </summary>
    internal partial class PrintPreviewControl : UserControl
    {
        /// <summary>
        /// Layout last passed to SetLabelLayout; fit mode reads its page size, so it must be set
        /// before fit mode recomputes the zoom.
        /// </summary>
        private LabelLayout _labelLayout;
        /// <summary>
        /// Set while code moves the slider itself, so ValueChanged does not treat that as a user
        /// change and leave fit mode.
        /// </summary>
        private bool _ignoreSliderEvent;
        /// <summary>
        /// Scale factor for the canvas, where 1 is 100%; fit mode keeps it between 0.1 and 6.
        /// </summary>
        private double _zoomLevelPrintPreview = 1;
        private bool _zoomAutoPrintPreview = true;
        /// <summary>
        /// Zero-based; it may go out of range through NextPage, PrevPage or typed input until
        /// UpdatePaginators clamps it.
        /// </summary>
        private int _currentPageNumber;
        private PrintJobInfo _printJobInfo;

        public PrintPreviewControl()
        {
            InitializeComponent();
            SnapsToDevicePixels = false;
            UseLayoutRounding = false;
            // The zoom is first computed on Loaded, when the scroll viewer can report its actual
            // size.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // In the designer the method returns before reading the layout or setting any zoom.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            ReloadZoomPrintPreview();
        }

        /// <summary>
        /// Each opening of the backstage starts the preview on the first page.
        /// </summary>
        public void BackstageOpened()
        {
            _currentPageNumber = 0;
        }

        public void SetPrintInfo(PrintJobInfo pinfo)
        {
            _printJobInfo = pinfo;
        }

        /// <summary>
        /// Reload the preview of the current page.
        /// </summary>
        public void ReloadPreview()
        {
            // The canvas is cleared first, so SetLabelLayout finds no old LabelPreview and only
            // inserts the new one.
            labelPreviewCanvas.Children.Clear();
            SetLabelLayout(_printJobInfo.LabelLayout);
            // Clamping happens here, before the page index is handed to CreatePreviewPage.
            UpdatePaginators(_printJobInfo);
            PageCreator.CreatePreviewPage(_printJobInfo, _currentPageNumber, labelPreviewCanvas);
        }

        /// <summary>
        /// Set a new label layout.
        /// </summary>
        /// <param name="layout">The new label layout</param>
        public void SetLabelLayout(LabelLayout layout)
        {
            _labelLayout = layout;
            // Only one LabelPreview is kept; if one exists, the child at index 0 is removed, which
            // is where the insert below always puts it.
            if (labelPreviewCanvas.Children.OfType<LabelPreview>().Any())
            {
                labelPreviewCanvas.Children.RemoveAt(0);
            }

            // Index 0 puts the label background before every other child of the canvas.
            labelPreviewCanvas.Children.Insert(0, new LabelPreview(layout, false));
        }

        private void btnPrintPreviewNextPage_Click(object sender, RoutedEventArgs e)
        {
            NextPage();
        }

        private void btnPrintPreviewPrevPage_Click(object sender, RoutedEventArgs e)
        {
            PrevPage();
        }

        private void PageNumberTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Allow only numbers to be entered.
            if (!int.TryParse(e.Text, out _))
                e.Handled = true;
        }

        private void PageNumberTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The box shows a one-based number, so one is subtracted; out-of-range values are
            // clamped on reload.
            if (int.TryParse(PageNumberTextBox.Text, out var pageNumber))
                SetPageNumber(pageNumber - 1);
        }

        private void PageNumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter) return;

            if (int.TryParse(PageNumberTextBox.Text, out var pageNumber))
                SetPageNumber(pageNumber - 1);

            // Selecting the text lets the next number typed replace the old one.
            PageNumberTextBox.SelectAll();
        }

        private void PageNumberTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // For some reason, Up and Down cursor keys were ignored in the text box. So I replaced this with a custom treatment.
            if (e.Key == Key.Up)
                NextPage();
            else if (e.Key == Key.Down)
                PrevPage();
        }

        private void SetZoomAutoPrintPreview(bool setToAuto)
        {
            btnZoomToFitPreview.IsChecked = setToAuto;
            _zoomAutoPrintPreview = setToAuto;
        }

        /// <summary>
        /// Any slider move made by the user leaves fit mode; events before load or during
        /// code-driven updates are ignored.
        /// </summary>
        private void ZoomSliderPreview_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_ignoreSliderEvent || !IsLoaded) return;

            SetZoomAutoPrintPreview(false);
            _zoomLevelPrintPreview = ZoomSliderValueToZoomRatio(e.NewValue);
            ReloadZoomPrintPreview();
        }

        /// <summary>
        /// The slider has a logarithmic scale, so equal distances have the same zoom factor.
        /// This function returns the corresponding zoom ratio.
        /// </summary>
        /// <param name="fromSlider">A value 10-200.</param>
        private double ZoomSliderValueToZoomRatio(double fromSlider)
        {
            // Values are clamped, so the ratio always lies between 0.1 and 6.
            if (fromSlider < 10) fromSlider = 10;
            if (fromSlider > 200) fromSlider = 200;

            double zoomRatio;
            if (fromSlider <= 100)
                zoomRatio = fromSlider / 100;
            else
            {
                // Above 100 each slider step adds 5 percent, e.g. 150 gives (100 + 250) / 100 =
                // 3.5 and 200 gives 6.
                var steps = fromSlider - 100;
                steps = steps * 5;
                zoomRatio = (100 + steps) / 100;
            }

            return zoomRatio;
        }

        /// <summary>
        /// Inverse of ZoomSliderValueToZoomRatio, e.g. 3.5 gives (1 + 2.5 / 5) * 100 = 150.
        /// </summary>
        private double ZoomRatioToSliderValue(double ratio)
        {
            // Make sure ratio is between 10% and 600%
            if (ratio < 0.1) ratio = 0.1;
            if (ratio > 6) ratio = 6;

            if (ratio <= 1)
            {
                // Slider value is equal to zoom ratio
                return ratio * 100;
            }
            else
            {
                // Quintuplicate 
                return (1 + (ratio - 1) / 5) * 100;
            }
        }

        private void btnZoomToFitPreview_Click(object sender, RoutedEventArgs e)
        {
            // The toggle's new checked state selects the mode; when it is unchecked the current
            // zoom is simply reapplied.
            _zoomAutoPrintPreview = btnZoomToFitPreview.IsChecked == true;
            ReloadZoomPrintPreview();
        }

        /// <summary>
        /// Readjust the preview window's zoom factor and reload the preview.
        /// </summary>
        public void ReloadZoomPrintPreview()
        {
            if (_zoomAutoPrintPreview)
            {
                double scrollAreaHeight = MyMath.InchesToDiu(_labelLayout.PageHeight);
                double scrollAreaWidth = MyMath.InchesToDiu(_labelLayout.PageWidth);

                var actualHeight = printPreviewScrollViewer.ActualHeight;
                var actualWidth = printPreviewScrollViewer.ActualWidth;

                // Before layout the viewer's height is zero, so the page size itself is used and
                // the fit zoom comes out as 1; otherwise 48 units are left as margin.
                if (!MyMath.EqualsZero(actualHeight))
                {
                    scrollAreaHeight = actualHeight - 48;
                    scrollAreaWidth = actualWidth - 48;
                }

                // The smaller of the two ratios makes the whole page fit, e.g. a 576-high viewer
                // and a 1056-high page give (576 - 48) / 1056 = 0.5 for height.
                double zoomLevelHeight = scrollAreaHeight / MyMath.InchesToDiu(_labelLayout.PageHeight);
                double zoomLevelWidth = scrollAreaWidth / MyMath.InchesToDiu(_labelLayout.PageWidth);
                _zoomLevelPrintPreview = Math.Min(zoomLevelHeight, zoomLevelWidth);
                _zoomLevelPrintPreview = Math.Max(_zoomLevelPrintPreview, 0.1);
                _zoomLevelPrintPreview = Math.Min(_zoomLevelPrintPreview, 6);

                _ignoreSliderEvent = true;
                ZoomSliderPreview.Value = ZoomRatioToSliderValue(_zoomLevelPrintPreview);
                _ignoreSliderEvent = false;
            }

            labelPreviewCanvas.LayoutTransform = new ScaleTransform(_zoomLevelPrintPreview, _zoomLevelPrintPreview);

            // The "#" format gives a whole percent, e.g. 0.5 shows as "50%".
            btnZoom100PercPreview.Header = $"{_zoomLevelPrintPreview * 100.0:#}%";
        }

        private void printPreviewScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // In fit mode every scroll or viewport size change recomputes the zoom, so the page
            // stays fitted when the viewer is resized.
            if (IsLoaded && _zoomAutoPrintPreview) ReloadZoomPrintPreview();
        }

        private void btnZoom100PercPreview_Click(object sender, RoutedEventArgs e)
        {
            SetZoomAutoPrintPreview(false);
            _zoomLevelPrintPreview = 1;
            ReloadZoomPrintPreview();
            // Outside fit mode ReloadZoomPrintPreview leaves the slider alone, so it is moved here.
            _ignoreSliderEvent = true;
            ZoomSliderPreview.Value = ZoomRatioToSliderValue(_zoomLevelPrintPreview);
            _ignoreSliderEvent = false;
            e.Handled = true;
        }

        private void UpdatePaginators(PrintJobInfo pJobInfo)
        {
            // The top bound is applied first, so with zero pages it yields -1, which the bottom
            // bound then raises to 0.
            if (_currentPageNumber >= pJobInfo.TotalPagesInDocument - 1)
            {
                _currentPageNumber = pJobInfo.TotalPagesInDocument - 1;
                btnNextPage.IsEnabled = false;
            }
            else
            {
                btnNextPage.IsEnabled = true;
            }

            if (_currentPageNumber <= 0)
            {
                _currentPageNumber = 0;
                btnPrevPage.IsEnabled = false;
            }
            else
            {
                btnPrevPage.IsEnabled = true;
            }

            // Shown one-based, e.g. index 2 of 3 pages shows "3" with "of 3" and the next button
            // disabled.
            PageNumberTextBox.Text = (_currentPageNumber + 1).ToString();
            totalPagesTextBlock.Text = $"of {pJobInfo.TotalPagesInDocument}";
        }

        private void NextPage()
        {
            // No bounds check here; ReloadPreview clamps the index and updates the buttons.
            _currentPageNumber++;
            ReloadPreview();
        }

        private void PrevPage()
        {
            _currentPageNumber--;
            ReloadPreview();
        }

        /// <summary>
        /// Set the current page.
        /// </summary>
        /// <param name="pageNum">Zero-based index.</param>
        private void SetPageNumber(int pageNum)
        {
            _currentPageNumber = pageNum;
            ReloadPreview();
        }
    }
}
