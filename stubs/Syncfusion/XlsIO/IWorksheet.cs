// Stands in for Syncfusion.XlsIO.IWorksheet: one sheet, its used cells and a movable cell cursor (MigrantRange).
namespace Syncfusion.XlsIO;

public interface IWorksheet
{
    // 0-based position among the workbook's sheets, usable as the IWorksheets index.
    int TabIndex { get; }

    string Name { get; }

    string CodeName { get; }

    // Only cell values are read, so formatting never widens the used range whatever this is set to.
    bool UsedRangeIncludesFormatting { get; set; }

    // One single-cell range per non-empty cell; empty for an empty sheet.
    IRange[] UsedCells { get; }

    // The smallest block holding every non-empty cell (A1 for an empty sheet).
    IRange UsedRange { get; }

    // Accepted and ignored: the sheet is already in memory.
    bool UseRangesCache { get; set; }

    IMigrantRange MigrantRange { get; }
}
