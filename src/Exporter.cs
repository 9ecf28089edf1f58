// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class Exporter : APrinterExporterBase
{
    public void Export(PrintJobInfo info, PrintOutputType type, string fileName) => throw new NotImplementedException();
}
