using System.Data;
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
        table.Columns.Add("blob", typeof(bool[]));
        table.Columns.Add("other", typeof(Guid));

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
}
