// Internal: the IMigrantRange of a Worksheet, a cursor that reads one cell at a time as text.
using System.Globalization;

namespace Syncfusion.XlsIO;

internal sealed class MigrantRange(Worksheet sheet) : IMigrantRange
{
    private int _row = 1;
    private int _column = 1;

    public void ResetRowColumn(int row, int column)
    {
        _row = row;
        _column = column;
    }

    // Numbers show up to 15 significant digits, as Excel's General format does; cell number formats are not applied.
    public string DisplayText => sheet.GetValue(_row, _column) switch
    {
        null => "",
        bool b => b ? "TRUE" : "FALSE",
        double d => d.ToString("G15", CultureInfo.CurrentCulture),
        DateTime t when t.TimeOfDay == TimeSpan.Zero => t.ToShortDateString(),
        var value => Convert.ToString(value, CultureInfo.CurrentCulture) ?? ""
    };
}
