// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor.DataMatrix;

internal class SymbolDesc
{
    public DataMatrixSize Size { get; }
}
