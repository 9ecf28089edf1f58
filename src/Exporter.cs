using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace SynoDor;

/// <summary>
/// Writes the pages that printing would send to the printer into a PDF or XPS file.
/// </summary>
internal class Exporter : APrinterExporterBase
{
    /// <summary>
    /// Resolution of the page images in a PDF, in dots per inch.
    /// </summary>
    private const double PdfImageDpi = 300;

    private PrintOutputType _printOutputType;
    private string _fileName;

    /// <summary>
    /// Copies the job settings into fields, then builds and writes the pages on an STA worker
    /// thread while the progress window shows.
    /// </summary>
    public void Export(PrintJobInfo printJobInfo, PrintOutputType printOutputType, string fileName)
    {
        _printOutputType = printOutputType;
        _fileName = fileName;

        var exportingThread = new Thread(ExportThreadEntryPoint) {
            IsBackground = true,
            Name = "ExportingThread"
        };
        // WPF documents and visuals need a single-threaded apartment.
        exportingThread.SetApartmentState(ApartmentState.STA);
        exportingThread.Start(printJobInfo);
        PrintProgressWindow.SetCaption("Exporting...");
        PrintProgressWindow.Show();
    }

    private void ExportThreadEntryPoint(object printJobInfoObject)
    {
        var printJobInfo = (PrintJobInfo)printJobInfoObject;
        try
        {
            var fixedDocument = CreateFixedDocument(printJobInfo);
            // A null or empty document is reported as a cancel, and no file is written.
            if (fixedDocument == null || fixedDocument.Pages.Count == 0)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(PrintingThreadCanceled));
                return;
            }
            if (_printOutputType == PrintOutputType.ExportToPdf)
                SaveFixedDocumentToPdfFile(fixedDocument, _fileName, 50, 100);
            else
                SaveFixedDocumentToXpsFile(fixedDocument, _fileName, 50, 100);
        }
        catch (Exception e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                PrintingThreadCanceled();
                MessageBox.Show(Application.Current.MainWindow, "Error: " + e.Message);
            }));
            return;
        }

        var cancel = false;
        Application.Current.Dispatcher.Invoke(new Action(() => ShouldICancel(out cancel)));
        if (cancel)
            Application.Current.Dispatcher.BeginInvoke(new Action(PrintingThreadCanceled));
        else
            Application.Current.Dispatcher.BeginInvoke(new Action(PrintingThreadCompleted));
    }

    /// <summary>
    /// Each page becomes one PDF page of the same size, holding the page rendered as a
    /// PdfImageDpi image. Reports progress from progressFrom to progressTo.
    /// </summary>
    private void SaveFixedDocumentToPdfFile(FixedDocument fixedDocument, string fileName, int progressFrom, int progressTo)
    {
        var pageCount = fixedDocument.Pages.Count;
        using (var pdfDocument = new PdfDocument())
        {
            for (var pageNum = 0; pageNum < pageCount; pageNum++)
            {
                // A cancel stops before the next page, and no file is saved.
                var cancel = false;
                Application.Current.Dispatcher.Invoke(new Action(() => ShouldICancel(out cancel)));
                if (cancel) return;

                var fixedPage = fixedDocument.Pages[pageNum].Child;
                var pageSize = new Size(fixedPage.Width, fixedPage.Height);
                // Without a background the unprinted paper would be transparent in the image.
                fixedPage.Background = Brushes.White;
                fixedPage.Measure(pageSize);
                fixedPage.Arrange(new Rect(pageSize));
                fixedPage.UpdateLayout();

                var bitmap = new RenderTargetBitmap(
                    (int)Math.Round(pageSize.Width / 96.0 * PdfImageDpi),
                    (int)Math.Round(pageSize.Height / 96.0 * PdfImageDpi),
                    PdfImageDpi, PdfImageDpi, PixelFormats.Pbgra32);
                bitmap.Render(fixedPage);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));

                var pdfPage = pdfDocument.AddPage();
                // 96 DIU and 72 points are both one inch.
                pdfPage.Width = XUnit.FromPoint(pageSize.Width * 72.0 / 96.0);
                pdfPage.Height = XUnit.FromPoint(pageSize.Height * 72.0 / 96.0);
                using (var pngStream = new MemoryStream())
                {
                    encoder.Save(pngStream);
                    pngStream.Position = 0;
                    using (var image = XImage.FromStream(pngStream))
                    using (var gfx = XGraphics.FromPdfPage(pdfPage))
                    {
                        // Smoothing would blur the bar edges of barcodes.
                        image.Interpolate = false;
                        gfx.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
                    }
                }

                ReportProgress(progressFrom + (progressTo - progressFrom) * (pageNum + 1) / pageCount);
            }
            pdfDocument.Save(fileName);
        }
    }

    /// <summary>
    /// Closes the progress window, then tells the user where the file is.
    /// </summary>
    protected override void PrintingThreadCompleted()
    {
        base.PrintingThreadCompleted();
        MessageBox.Show(Application.Current.MainWindow, "The labels were exported to " + _fileName);
    }
}
