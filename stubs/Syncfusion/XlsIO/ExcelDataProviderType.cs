// Stands in for Syncfusion.XlsIO.ExcelDataProviderType: how cell data is held. Accepted and ignored here.
namespace Syncfusion.XlsIO;

public enum ExcelDataProviderType
{
    Native,
    ByteArray
}
