// Stands in for Syncfusion.XlsIO.IWorkbook: an opened workbook and its sheets.
namespace Syncfusion.XlsIO;

public interface IWorkbook
{
    IWorksheets Worksheets { get; }

    void Close();
}
