/*
 * Extension methods for IDataCapable and IHaveFontProperties. ParseData sets a control's parsed
 * value by replacing each bracketed column name in its ControlSource with that column's value from
 * DataGridData, matching names regardless of case; CopyFontPropertiesFrom copies nine font and
 * alignment properties from one object to another.
 */
using System.Text.RegularExpressions;

namespace SynoDor
{

    static class InterfaceExtensionMethods
    {
        public static void ParseData(this IDataCapable data, int? rowNum = null)
        {
            // look for [ColumnName] - Look up the mapping - See if [ColumnName] is present in the column list
            // If it is present, then replace with row.Field<name>
            //
            // Parse eg "Student: [student].[title] [student_last]" etc

            string controlSource = data.ControlSource;

            if (string.IsNullOrEmpty(controlSource))
            {
                data.SetParsedValue("");
                return;

            }
            else if (!DataGridData.HasRecords)
            {
                // With no records, the source text is passed through unchanged, brackets included.
                data.SetParsedValue(controlSource);
                return;
            }

            var columnNames = DataGridData.GetColumnNames(includeSystemRecordNumber: false).ToList();
            // The lazy match stops at the first closing bracket, so "[student].[title]" yields the
            // two names student and title.
            string regex = @"\[(.*?)\]";

            MatchCollection matches = Regex.Matches(controlSource, regex);

            foreach (Match m in matches)
            {
                string inputColumn = m.Groups[1].Value;
                var foundProperName = FindColumnProperName(inputColumn, columnNames);
                // A bracketed name that matches no column is left in the text as written.
                if (!string.IsNullOrEmpty(foundProperName))
                {
                    var replacedValue = DataGridData.ValueForColumn(foundProperName, rowNum);
                    // Replace swaps every occurrence of the token, so "[first] [First]" is filled
                    // on the first match. Later matches for the same token find nothing left to
                    // replace.
                    controlSource = controlSource.Replace(m.Groups[0].Value, replacedValue);
                }
            }
            data.SetParsedValue(controlSource);

        }

        /// <summary>
        /// Returns the first column name that equals the input under invariant, case-insensitive
        /// comparison, or an empty string, which ParseData treats as no match.
        /// </summary>
        static string FindColumnProperName(string inputColumn, List<string> properNames)
        {
            foreach (var p in properNames)
            {
                if (inputColumn.Equals(p, StringComparison.InvariantCultureIgnoreCase))
                {
                    return p;
                }
            }

            return string.Empty;
        }

        public static void CopyFontPropertiesFrom(this IHaveFontProperties thisOne, IHaveFontProperties copyFrom)
        {
            thisOne.FontName = copyFrom.FontName;
            thisOne.FontSizeInDIU = copyFrom.FontSizeInDIU;
            thisOne.FontBold = copyFrom.FontBold;
            thisOne.FontItalic = copyFrom.FontItalic;
            thisOne.FontUnderline = copyFrom.FontUnderline;
            thisOne.FontStrikethrough = copyFrom.FontStrikethrough;
            thisOne.TextColor = copyFrom.TextColor;
            thisOne.TextAlignVert = copyFrom.TextAlignVert;
            thisOne.TextAlignHorz = copyFrom.TextAlignHorz;
        }


    }
}
