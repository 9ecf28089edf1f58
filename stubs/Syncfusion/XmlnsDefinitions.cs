// Stands in for the XAML namespace mapping of the Syncfusion WPF assemblies: "http://schemas.syncfusion.com/wpf"
// resolves to the grid and tools namespaces of this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]
