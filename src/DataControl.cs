// SKELETON: compiling placeholder, to be replaced by the real implementation.
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid;

namespace SynoDor;

public class DataControl : UserControl
{
    public event SelectionChangedEventHandler CurrentOrderSelectionChanged;
    public SfDataGrid TheGrid { get; } = new();
    public List<double> GetColumnSizes() => throw new NotImplementedException();
    public void SetColumnSizes(List<double> sizes) => throw new NotImplementedException();
    public List<int> GetColumnVisibilities() => throw new NotImplementedException();
    public void SetColumnVisibilities(List<int> visibilities) => throw new NotImplementedException();
    public void SelectFirstRow() => throw new NotImplementedException();
}
