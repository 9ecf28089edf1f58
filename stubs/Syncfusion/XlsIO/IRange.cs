// Stands in for Syncfusion.XlsIO.IRange: a rectangular block of cells, with 1-based row and column numbers.
namespace Syncfusion.XlsIO;

public interface IRange
{
    // One range per column of the block, left to right.
    IRange[] Columns { get; }

    int Row { get; }

    int Column { get; }

    int LastRow { get; }

    int LastColumn { get; }
}
