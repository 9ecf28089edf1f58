// SKELETON: compiling placeholder, to be replaced by the real implementation.
namespace SynoDor.DataMatrix;

internal enum DataMatrixSize
{
    Auto,
}
