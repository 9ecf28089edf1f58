// Stands in for Syncfusion.UI.Xaml.Grid.Columns: the column list of an SfDataGrid, looked up by MappingName.
using System.Collections.ObjectModel;

namespace Syncfusion.UI.Xaml.Grid;

public class Columns : ObservableCollection<GridColumn>
{
    // The column whose MappingName matches, or null.
    public GridColumn this[string mappingName] => this.FirstOrDefault(c => c.MappingName == mappingName);
}
