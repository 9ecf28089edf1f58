// Stands in for Syncfusion.UI.Xaml.Grid.GridColumn: one column of an SfDataGrid, tied to the WPF DataGrid column
// that shows it, so IsHidden hides or shows that column.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid;

public class GridColumn
{
    private bool _isHidden;
    private DataGridColumn _column;

    public string HeaderText { get; set; } = "";

    public string MappingName { get; set; } = "";

    public bool IsHidden
    {
        get => _isHidden;
        set
        {
            _isHidden = value;
            Apply();
        }
    }

    // The WPF column this entry controls; set by SfDataGrid when it syncs its columns.
    internal DataGridColumn Column
    {
        get => _column;
        set
        {
            _column = value;
            Apply();
        }
    }

    private void Apply()
    {
        if (_column != null)
            _column.Visibility = _isHidden ? Visibility.Collapsed : Visibility.Visible;
    }
}
