// SKELETON: compiling placeholder, to be replaced by the real implementation.
using System.Windows.Documents;

namespace SynoDor;

internal abstract class APrinterExporterBase
{
    protected PrintProgressWindow PrintProgressWindow { get; } = new();
    protected string TempXpsFileName { get; } = "";
    protected FixedDocument CreateFixedDocument(PrintJobInfo info) => throw new NotImplementedException();
    protected void SaveFixedDocumentToXpsFile(FixedDocument doc, string fileName, int progressFrom, int progressTo) => throw new NotImplementedException();
    protected void ShouldICancel(out bool cancel) => throw new NotImplementedException();
    protected virtual void PrintingThreadCanceled() => throw new NotImplementedException();
    protected virtual void PrintingThreadCompleted() => throw new NotImplementedException();
}
