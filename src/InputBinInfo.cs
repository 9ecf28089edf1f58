namespace SynoDor;

/// <summary>
/// One paper source of a printer, read from its print capabilities (Printer.GetInputBinNames).
/// </summary>
internal class InputBinInfo
{
    /// <summary>
    /// The option name, e.g. "psk:AutoSelect" or "ns0000:Tray1".
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// The feature that holds the option: JobInputBin, PageInputBin or DocumentInputBin.
    /// </summary>
    public string JobPageOrDocumentInputBin { get; set; }
    public string DisplayName { get; set; }
    /// <summary>
    /// The namespace of a vendor prefix; null for psk options and names without a prefix.
    /// </summary>
    public string NamespaceUri { get; set; }
    /// <summary>
    /// The part of Name before ':'; null when there is none.
    /// </summary>
    public string Prefix { get; set; }

    /// <summary>
    /// The paper source combo shows this text.
    /// </summary>
    public override string ToString() => DisplayName;
}
