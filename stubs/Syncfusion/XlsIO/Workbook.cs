// Internal: an IWorkbook whose sheets were read into memory on open.
namespace Syncfusion.XlsIO;

internal sealed class Workbook(IWorksheets worksheets) : IWorkbook
{
    public IWorksheets Worksheets => worksheets;

    // Nothing is held open, so there is nothing to release.
    public void Close()
    {
    }
}
