namespace SynoDor.QrCode;

/// <summary>
/// Facts about QR Code symbols.
/// </summary>
internal static class QrSymbolInfo
{
    /// <summary>
    /// Modules per side of a version 1-40 symbol, without the quiet zone: 21 for version 1, 177 for
    /// version 40.
    /// </summary>
    public static int ModuleSizeForVersion(int version) => 17 + 4 * version;
}
