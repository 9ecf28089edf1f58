// Internal: an IWorksheet over the cell values read from one sheet.
namespace Syncfusion.XlsIO;

internal sealed class Worksheet : IWorksheet
{
    // Rows top to bottom from row 1, each holding cell values from column A; null where a cell is empty.
    private readonly List<object[]> _rows;

    public Worksheet(int tabIndex, string name, string codeName, List<object[]> rows)
    {
        TabIndex = tabIndex;
        Name = name;
        CodeName = codeName;
        _rows = rows;

        var used = new List<IRange>();
        for (int r = 0; r < rows.Count; r++)
            for (int c = 0; c < rows[r].Length; c++)
                if (rows[r][c] is not (null or ""))
                    used.Add(new CellRange(r + 1, c + 1, r + 1, c + 1));
        UsedCells = used.ToArray();

        UsedRange = used.Count == 0
            ? new CellRange(1, 1, 1, 1)
            : new CellRange(used.Min(u => u.Row), used.Min(u => u.Column), used.Max(u => u.Row), used.Max(u => u.Column));
        MigrantRange = new MigrantRange(this);
    }

    public int TabIndex { get; }

    public string Name { get; }

    public string CodeName { get; }

    public bool UsedRangeIncludesFormatting { get; set; }

    public IRange[] UsedCells { get; }

    public IRange UsedRange { get; }

    public bool UseRangesCache { get; set; }

    public IMigrantRange MigrantRange { get; }

    // The value at a 1-based cell, or null outside the data read.
    internal object GetValue(int row, int column) =>
        row >= 1 && row <= _rows.Count && column >= 1 && column <= _rows[row - 1].Length
            ? _rows[row - 1][column - 1]
            : null;
}
