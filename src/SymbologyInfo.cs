namespace SynoDor;

/// <summary>
/// Describes a symbology for the user: the first line is its name, each further line is either
/// a "Label:|Value" pair or a plain sentence.
/// </summary>
internal class SymbologyInfo
{
    public SymbologyInfo(List<string> lines)
    {
        Name = lines.Count > 0 ? lines[0] : "";
        Lines = lines.Skip(1).ToList();
    }

    public string Name { get; }

    public List<string> Lines { get; }
}
