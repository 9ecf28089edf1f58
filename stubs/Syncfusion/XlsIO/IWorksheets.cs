// Stands in for Syncfusion.XlsIO.IWorksheets: the sheets of a workbook in tab order, indexed from 0.
namespace Syncfusion.XlsIO;

public interface IWorksheets : IEnumerable<IWorksheet>
{
    int Count { get; }

    IWorksheet this[int index] { get; }
}
