using System.Runtime.InteropServices;

namespace SynoDor;

/// <summary>
/// The XPS object model factory coclass (CLSID_XpsOMObjectFactory, XpsServices.dll). Printer casts
/// a new instance to Printer.IXpsOMObjectFactory.
/// </summary>
[ComImport, Guid("E974D26D-3D9B-4D47-88CC-3872F2DC3585")]
internal class XpsOMObjectFactory
{
}
