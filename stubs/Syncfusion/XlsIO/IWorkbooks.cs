// Stands in for Syncfusion.XlsIO.IWorkbooks: opens a workbook from a stream.
using System.IO;

namespace Syncfusion.XlsIO;

public interface IWorkbooks
{
    IWorkbook Open(Stream stream);
}
