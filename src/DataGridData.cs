// SKELETON: compiling placeholder, to be replaced by the real implementation.
using System.Data;

namespace SynoDor;

internal static class DataGridData
{
    public static DataTable CurrentDataTable { get; private set; }
    public static bool HasRecords => throw new NotImplementedException();
    public static List<DataRowView> AllItems => throw new NotImplementedException();
    public static List<DataRowView> SelectedItems => throw new NotImplementedException();
    public static void LoadTable(DataTable table) => throw new NotImplementedException();
    public static void ClearTable() => throw new NotImplementedException();
    public static int FilteredRowsCount() => throw new NotImplementedException();
    public static int? FirstSelectedRowNumber() => throw new NotImplementedException();
    public static IEnumerable<string> GetColumnNames(bool includeSystemRecordNumber = true, bool includeHidden = true) => throw new NotImplementedException();
    public static string GetSelectedRowsRangeAsText() => throw new NotImplementedException();
    public static string ValueForColumnNew(string columnName, int? rowNumber) => throw new NotImplementedException();
    public static bool ColumnExists(string name) => throw new NotImplementedException();
    public static void AddColumn() => throw new NotImplementedException();
    public static void AddAutonumberColumn(NumericSequence seq) => throw new NotImplementedException();
}
