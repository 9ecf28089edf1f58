using System.Data;
using System.Globalization;

namespace SynoDor;

/// <summary>
/// The merge table shown in the grid under the canvas. Everything here is read from the DataTable and from the
/// plain row indexes and column names DataControl pushes in, never from the grid, so the print thread can merge
/// rows while the grid belongs to the UI thread.
/// </summary>
internal static class DataGridData
{
    // 0-based table row indexes of the grid's selection, ascending; replaced whole, never changed in place.
    private static int[] _selectedRows = [];
    private static HashSet<string> _hiddenColumns = [];

    /// <summary>
    /// Raised after the table is replaced or gains columns or rows, so the grid shows it again.
    /// </summary>
    public static event Action TableChanged;

    /// <summary>
    /// Never null: a table with no columns stands for "no merge data", which the serializer then skips.
    /// </summary>
    public static DataTable CurrentDataTable { get; private set; } = new();

    public static bool HasRecords => CurrentDataTable.Rows.Count > 0;

    public static DataRowCollection AllItems => CurrentDataTable.Rows;

    public static IReadOnlyList<int> SelectedItems => _selectedRows;

    /// <summary>
    /// A null table (an import closed before anything loaded) leaves an empty table. The selection and hidden
    /// columns of the previous table are dropped.
    /// </summary>
    public static void LoadTable(DataTable table)
    {
        CurrentDataTable = table ?? new DataTable();
        _selectedRows = [];
        _hiddenColumns = [];
        TableChanged?.Invoke();
    }

    /// <summary>
    /// Drops the rows and the columns, so nothing of an earlier file stays behind.
    /// </summary>
    public static void ClearTable() => LoadTable(null);

    /// <summary>
    /// The grid has no filter, so every row is left after it.
    /// </summary>
    public static int FilteredRowsCount() => AllItems.Count;

    public static int? FirstSelectedRowNumber()
    {
        var rows = _selectedRows;
        return rows.Length > 0 ? rows[0] : null;
    }

    /// <summary>
    /// Column names in table order. Rows are addressed by their position, so the table carries no system
    /// record-number column and includeSystemRecordNumber adds none. includeHiddenColumns = false leaves out
    /// the columns hidden in the grid, as the quantity-column list does.
    /// </summary>
    public static IEnumerable<string> GetColumnNames(bool includeSystemRecordNumber = false, bool includeHiddenColumns = true)
    {
        var hidden = _hiddenColumns;
        return CurrentDataTable.Columns.Cast<DataColumn>()
            .Select(c => c.ColumnName)
            .Where(name => includeHiddenColumns || !hidden.Contains(name))
            .ToList();
    }

    /// <summary>
    /// The selected rows as 1-based runs, for example "1-4, 10, 20-25"; "" when nothing is selected.
    /// </summary>
    public static string GetSelectedRowsRangeAsText()
    {
        var rows = _selectedRows;
        var parts = new List<string>();
        for (var i = 0; i < rows.Length; i++)
        {
            var first = rows[i];
            while (i + 1 < rows.Length && rows[i + 1] == rows[i] + 1) i++;
            parts.Add(rows[i] == first
                ? (first + 1).ToString(CultureInfo.InvariantCulture)
                : (first + 1).ToString(CultureInfo.InvariantCulture) + "-" + (rows[i] + 1).ToString(CultureInfo.InvariantCulture));
        }
        return string.Join(", ", parts);
    }

    /// <summary>
    /// The cell as text for a 0-based row; a null row means the first selected row. A row outside the table
    /// (-1 stands for "no selection") or an unknown column gives "".
    /// </summary>
    public static string ValueForColumn(string columnName, int? rowNumber)
    {
        var table = CurrentDataTable;
        var row = rowNumber ?? FirstSelectedRowNumber();
        if (row is not int index || index < 0 || index >= table.Rows.Count || !table.Columns.Contains(columnName))
            return "";
        return Convert.ToString(table.Rows[index][columnName], CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Ignores case, as the imports do when they make column names unique.
    /// </summary>
    public static bool ColumnExists(string name) =>
        CurrentDataTable.Columns.Cast<DataColumn>()
            .Any(c => string.Equals(c.ColumnName, name, StringComparison.InvariantCultureIgnoreCase));

    /// <summary>
    /// Adds an empty text column named Column1, Column2, ... (the first name not taken).
    /// </summary>
    public static void AddColumn()
    {
        CurrentDataTable.Columns.Add(UniqueColumnName("Column"), typeof(string));
        TableChanged?.Invoke();
    }

    /// <summary>
    /// Adds a text column (AutoNumber1, ...) holding the sequence from the first row down, adding rows when the
    /// sequence is longer than the table. Rows past the end of the sequence stay empty.
    /// </summary>
    public static void AddAutonumberColumn(NumericSequence seq)
    {
        var table = CurrentDataTable;
        var column = table.Columns.Add(UniqueColumnName("AutoNumber"), typeof(string));
        // Holds back the per-row change notifications to the grid until the whole column is in.
        table.BeginLoadData();
        var i = 0;
        foreach (var value in seq.GetAllItems())
        {
            if (i == table.Rows.Count) table.Rows.Add(table.NewRow());
            table.Rows[i++][column] = value;
        }
        table.EndLoadData();
        TableChanged?.Invoke();
    }

    /// <summary>
    /// DataControl pushes the grid's selection here as 0-based table row indexes.
    /// </summary>
    public static void SetSelectedRows(IEnumerable<int> rows) => _selectedRows = rows.Distinct().Order().ToArray();

    /// <summary>
    /// DataControl pushes the names of the columns hidden in the grid here.
    /// </summary>
    public static void SetHiddenColumns(IEnumerable<string> names) => _hiddenColumns = new HashSet<string>(names);

    private static string UniqueColumnName(string baseName)
    {
        var n = 1;
        while (ColumnExists(baseName + n.ToString(CultureInfo.InvariantCulture))) n++;
        return baseName + n.ToString(CultureInfo.InvariantCulture);
    }
}
