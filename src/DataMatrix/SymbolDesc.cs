namespace SynoDor.DataMatrix;

/// <summary>
/// One Data Matrix symbol size: an item of the size combo, which shows ToString().
/// </summary>
internal class SymbolDesc
{
    public SymbolDesc(DataMatrixSize size, int rows, int columns)
    {
        Size = size;
        Rows = rows;
        Columns = columns;
    }

    public DataMatrixSize Size { get; }

    /// <summary>
    /// Modules from top to bottom, finder pattern included, quiet zone not.
    /// </summary>
    public int Rows { get; }

    /// <summary>
    /// Modules from left to right, finder pattern included, quiet zone not.
    /// </summary>
    public int Columns { get; }

    public override string ToString() => Rows + " x " + Columns;
}
