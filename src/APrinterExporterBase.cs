using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace SynoDor;

/// <summary>
/// The shared part of printing and exporting: the progress window, the fixed document built on the
/// worker thread and its XPS file. The worker thread reaches the progress window only through the
/// dispatcher.
/// </summary>
internal abstract class APrinterExporterBase
{
    protected APrinterExporterBase()
    {
        // Printer and Exporter are created in click handlers, so the window belongs to the UI thread.
        PrintProgressWindow = new PrintProgressWindow { Owner = Application.Current.MainWindow };
        TempXpsFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xps");
    }

    protected PrintProgressWindow PrintProgressWindow { get; }

    /// <summary>
    /// The XPS file that printing sends to the printer; deleted when the job ends.
    /// </summary>
    protected string TempXpsFileName { get; }

    /// <summary>
    /// Builds one page per printed page on the calling (STA) thread and reports 0 to 50 %. Returns
    /// null when the user cancels.
    /// </summary>
    protected FixedDocument CreateFixedDocument(PrintJobInfo printJobInfo)
    {
        var pageSize = new Size(printJobInfo.LabelLayout.PageWidth.InchesToDiu(), printJobInfo.LabelLayout.PageHeight.InchesToDiu());
        var fixedDocument = new FixedDocument();
        fixedDocument.DocumentPaginator.PageSize = pageSize;
        for (var pageNum = 0; pageNum < printJobInfo.TotalPagesInDocument; pageNum++)
        {
            var cancel = false;
            Application.Current.Dispatcher.Invoke(new Action(() => ShouldICancel(out cancel)));
            if (cancel) return null;

            var fixedPage = PageCreator.CreateFixedPage(printJobInfo, pageNum);
            fixedPage.Measure(pageSize);
            fixedPage.Arrange(new Rect(pageSize));
            fixedDocument.Pages.Add(new PageContent { Child = fixedPage });

            ReportProgress((pageNum + 1) * 50 / printJobInfo.TotalPagesInDocument);
        }
        return fixedDocument;
    }

    /// <summary>
    /// Writes the document to fileName, or to TempXpsFileName when fileName is null, and reports
    /// progress from progressFrom to progressTo as the pages are written.
    /// </summary>
    protected void SaveFixedDocumentToXpsFile(FixedDocument fixedDocument, string fileName, int progressFrom, int progressTo)
    {
        var xpsFileName = fileName ?? TempXpsFileName;
        // An existing package would be opened and added to, so the file is written fresh.
        File.Delete(xpsFileName);
        var pageCount = fixedDocument.Pages.Count;
        using (var xpsDocument = new XpsDocument(xpsFileName, FileAccess.ReadWrite))
        {
            var xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
            xpsWriter.WritingProgressChanged += (sender, e) =>
            {
                if (e.WritingLevel == WritingProgressChangeLevel.FixedPageWritingProgress)
                    ReportProgress(progressFrom + (progressTo - progressFrom) * Math.Min(e.Number, pageCount) / pageCount);
            };
            xpsWriter.Write(fixedDocument);
        }
        ReportProgress(progressTo);
    }

    /// <summary>
    /// Called on the UI thread through the dispatcher.
    /// </summary>
    protected void ShouldICancel(out bool cancel)
    {
        cancel = PrintProgressWindow.CancelPrint;
    }

    /// <summary>
    /// Worker threads report progress here; the window is updated on the UI thread.
    /// </summary>
    protected void ReportProgress(int progress)
    {
        Application.Current.Dispatcher.BeginInvoke(new Action(() => PrintProgressWindow.SetProgress(progress)));
    }

    protected virtual void PrintingThreadCanceled()
    {
        EndJob();
    }

    protected virtual void PrintingThreadCompleted()
    {
        EndJob();
    }

    private void EndJob()
    {
        PrintProgressWindow.Close();
        File.Delete(TempXpsFileName);
    }
}
