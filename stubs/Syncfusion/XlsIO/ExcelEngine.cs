// Stands in for Syncfusion.XlsIO.ExcelEngine: the entry point that hands out the IApplication used to open workbooks.
namespace Syncfusion.XlsIO;

public class ExcelEngine : IDisposable
{
    public IApplication Excel { get; } = new Application();

    // Workbooks are read fully into memory on open, so nothing is held here.
    public void Dispose()
    {
    }
}
