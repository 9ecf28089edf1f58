// Internal: an IRange given by its 1-based first and last row and column.
namespace Syncfusion.XlsIO;

internal sealed record CellRange(int Row, int Column, int LastRow, int LastColumn) : IRange
{
    public IRange[] Columns =>
        Enumerable.Range(Column, LastColumn - Column + 1).Select(c => (IRange)new CellRange(Row, c, LastRow, c)).ToArray();
}
