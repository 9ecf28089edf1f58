/*
 * Checks the SQLite CREATE TABLE text that MyDatabase.CreateSqliteDdlFromDataTable builds from a
 * DataTable's columns, first as exact text and then by running it on an in-memory SQLite database.
 */
using System.Data;
using System.Data.SQLite;
using SynoDor.Serialization;
using Xunit;

namespace SynoDor.Tests;

public class MyDatabaseTests
{
    [Fact]
    public void DdlMapsTypesQuotesNamesAndMarksNotNull()
    {
        var table = new DataTable();
        table.Columns.Add("id", typeof(int)).AllowDBNull = false;
        table.Columns.Add("say \"hi\"", typeof(string));
        table.Columns.Add("price", typeof(decimal));
        table.Columns.Add("when", typeof(DateTime));
        table.Columns.Add("blob", typeof(byte[]));
        table.Columns.Add("other", typeof(Guid));

        // Names are wrapped in double quotes with inner quotes doubled, so da"ta becomes "da""ta".
        // The types map as int to INTEGER, string and Guid to TEXT, decimal to REAL, DateTime to
        // NUMERIC and byte[] to BLOB. The column with AllowDBNull false gets NOT NULL, and the
        // statement ends with a blank line.
        var ddl = MyDatabase.CreateSqliteDdlFromDataTable(table, "da\"ta");

        var nl = Environment.NewLine;
        Assert.Equal(
            "CREATE TABLE \"da\"\"ta\" (" + nl +
            "\"id\" INTEGER NOT NULL," + nl +
            "\"say \"\"hi\"\"\" TEXT NULL," + nl +
            "\"price\" REAL NULL," + nl +
            "\"when\" NUMERIC NULL," + nl +
            "\"blob\" BLOB NULL," + nl +
            "\"other\" TEXT NULL" + nl +
            ");" + nl + nl,
            ddl);
    }

    [Fact]
    public void AutoIncrementColumnNumbersTheRowsThatLeaveItOut()
    {
        var table = new DataTable();
        var id = table.Columns.Add("id", typeof(long));
        id.AutoIncrement = true;
        id.AllowDBNull = false;
        table.Columns.Add("name", typeof(string));

        using var connection = new SQLiteConnection("Data Source=:memory:");
        connection.Open();
        using var command = new SQLiteCommand(MyDatabase.CreateSqliteDdlFromDataTable(table, "data"), connection);
        command.ExecuteNonQuery();
        // Both inserts leave id out, so the ids are filled only if the generated DDL makes the
        // AutoIncrement column number rows, and group_concat must then read "1,2".
        command.CommandText = "INSERT INTO data (name) VALUES ('a'); INSERT INTO data (name) VALUES ('b'); SELECT group_concat(id) FROM data";

        Assert.Equal("1,2", command.ExecuteScalar());
    }
}
