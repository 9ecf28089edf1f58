// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal static class NativeMethods
{
    public static IEnumerable<PrinterInfo> GetPrinterInfoList() => throw new NotImplementedException();
}
