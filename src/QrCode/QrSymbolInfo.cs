// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor.QrCode;

internal static class QrSymbolInfo
{
    public static int ModuleSizeForVersion(int version) => throw new NotImplementedException();
}
