// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor;

internal class InputBinInfo
{
    public string Name { get; set; }
    public string JobPageOrDocumentInputBin { get; set; }
    public string DisplayName { get; set; }
    public string NamespaceUri { get; set; }
    public string Prefix { get; set; }
    public override string ToString() => DisplayName;
}
