// Stands in for Syncfusion.UI.Xaml.Grid.SfDataGrid, built on the WPF DataGrid: it takes a DataTable (or any list)
// as ItemsSource and keeps a Syncfusion-shaped Columns list in step with the WPF columns.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Syncfusion.UI.Xaml.Grid;

public class SfDataGrid : DataGrid
{
    private object _itemsSource;

    public SfDataGrid()
    {
        // Editing is off unless AllowEditing is set.
        IsReadOnly = true;
        base.Columns.CollectionChanged += OnGridColumnsChanged;
    }

    public bool AllowEditing
    {
        get => !IsReadOnly;
        set => IsReadOnly = !value;
    }

    // A DataTable is not a list, so it is shown through its DefaultView; the getter returns what was set.
    public new object ItemsSource
    {
        get => _itemsSource;
        set
        {
            _itemsSource = value;
            base.ItemsSource = value is DataTable table ? table.DefaultView : value as IEnumerable;
        }
    }

    public new Columns Columns { get; } = new Columns();

    // Binds through the property descriptor rather than a path, so column names with '.', '/' or '[' still show.
    // SortMemberPath (sorting, and MappingName below) keeps the plain column name.
    protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
    {
        if (e.Column is DataGridBoundColumn bound && e.PropertyDescriptor is PropertyDescriptor descriptor)
        {
            bound.Binding = new Binding { Path = new PropertyPath("(0)", descriptor) };
            bound.SortMemberPath = e.PropertyName;
        }
        base.OnAutoGeneratingColumn(e);
    }

    // Rebuilds Columns from the WPF columns, keeping existing entries (and their IsHidden) for columns still there.
    private void OnGridColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        var kept = Columns.Where(c => c.Column != null).ToDictionary(c => c.Column);
        Columns.Clear();
        foreach (var column in base.Columns)
        {
            if (!kept.TryGetValue(column, out var entry))
            {
                entry = new GridColumn
                {
                    HeaderText = column.Header?.ToString() ?? "",
                    MappingName = column.SortMemberPath ?? ""
                };
                entry.Column = column;
            }
            Columns.Add(entry);
        }
    }
}
