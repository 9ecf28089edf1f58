// Stands in for Syncfusion.XlsIO.IMigrantRange: a single-cell cursor that is moved around a sheet to read cells.
namespace Syncfusion.XlsIO;

public interface IMigrantRange
{
    // Moves the cursor to a cell; row and column are 1-based.
    void ResetRowColumn(int row, int column);

    // The cell's value as text; "" when the cell is empty.
    string DisplayText { get; }
}
