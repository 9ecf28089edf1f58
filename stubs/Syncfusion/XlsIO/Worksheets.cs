// Internal: the IWorksheets of a Workbook, a plain list in tab order.
namespace Syncfusion.XlsIO;

internal sealed class Worksheets : List<IWorksheet>, IWorksheets
{
}
