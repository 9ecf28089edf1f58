// SKELETON: compiling placeholder, to be replaced by the real implementation.
using System.Runtime.InteropServices;

namespace SynoDor;

[ComImport, Guid("E974D26D-3D9B-4D47-88CC-3872F2DC3585")]
internal class XpsOMObjectFactory
{
}
