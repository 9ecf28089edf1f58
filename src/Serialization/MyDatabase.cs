/*
 * Builds the text of a SQLite CREATE TABLE statement from the columns of an ADO.NET DataTable.
 * Each column name is quoted, its .NET type is mapped to a SQLite type, and the column gets NOT
 * NULL when AllowDBNull is false.
 */
using System;
using System.Data;
using System.Text;

namespace SynoDor.Serialization;

internal static class MyDatabase
{
    public static string CreateSqliteDdlFromDataTable(DataTable dt, string tableName)
    {
        var sb = new StringBuilder();
        sb.Append("CREATE TABLE " + QuoteIdentifier(tableName) + " (" + Environment.NewLine);

        foreach (DataColumn col in dt.Columns)
        {
            sb.Append(QuoteIdentifier(col.ColumnName) + " ");
            sb.Append(NetTypeToSqliteType(col.DataType) + " ");
            // SQLite numbers a column by itself only as an INTEGER PRIMARY KEY.
            if (col.AutoIncrement)
                sb.Append("PRIMARY KEY ");
            sb.Append((col.AllowDBNull ? "" : "NOT ") + "NULL," + Environment.NewLine);
        }

        // Removes the comma after the last column. The text ends with "NULL," plus a newline, so
        // the comma sits just before the newline.
        sb.Remove(sb.Length - (Environment.NewLine.Length + 1), 1);

        sb.Append(");" + Environment.NewLine + Environment.NewLine);

        return sb.ToString();
    }

    private static string QuoteIdentifier(string name)
    {
        // Doubles any embedded quotes, so a"b becomes "a""b"; a null name becomes an empty quoted
        // name.
        return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
    }

    private static string NetTypeToSqliteType(Type netType)
    {
        if (netType == typeof(byte) || netType == typeof(short) || netType == typeof(int) || netType == typeof(long))
            return "INTEGER";
        if (netType == typeof(char[]) || netType == typeof(string))
            return "TEXT";
        if (netType == typeof(double) || netType == typeof(float) || netType == typeof(decimal))
            return "REAL";
        if (netType == typeof(bool) || netType == typeof(DateTime))
            return "NUMERIC";
        if (netType == typeof(byte[]))
            return "BLOB";
        // Any type not listed here, such as Guid, falls back to TEXT.
        return "TEXT";
    }
}
