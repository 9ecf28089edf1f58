// Internal: the IApplication (and its IWorkbooks) of an ExcelEngine. Open reads every sheet of an .xls, .xlsx or
// .csv stream into memory through ExcelDataReader, asking for a password through the events when needed.
using System.IO;
using System.Text;
using ExcelDataReader;
using ExcelDataReader.Exceptions;

namespace Syncfusion.XlsIO;

internal sealed class Application : IApplication, IWorkbooks
{
    static Application()
    {
        // ExcelDataReader needs code page 1252 and the old code pages of .xls files.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    public ExcelDataProviderType DataProviderType { get; set; }

    public IWorkbooks Workbooks => this;

    public event PasswordRequiredEventHandler OnPasswordRequired;

    public event PasswordRequiredEventHandler OnWrongPassword;

    public IWorkbook Open(Stream stream)
    {
        // Copied once so each password attempt reads from the start.
        var bytes = new MemoryStream();
        stream.CopyTo(bytes);
        string password = null;
        while (true)
        {
            try
            {
                return Read(bytes.ToArray(), password);
            }
            catch (InvalidPasswordException)
            {
                var args = new PasswordRequiredEventArgs();
                (password == null ? OnPasswordRequired : OnWrongPassword)?.Invoke(this, args);
                if (string.IsNullOrEmpty(args.NewPassword))
                    throw;
                password = args.NewPassword;
            }
        }
    }

    private static IWorkbook Read(byte[] bytes, string password)
    {
        var config = new ExcelReaderConfiguration { Password = password };
        IExcelDataReader reader;
        try
        {
            reader = ExcelReaderFactory.CreateReader(new MemoryStream(bytes), config);
        }
        catch (HeaderException)
        {
            // Neither an .xls nor an .xlsx, so read it as comma (or other) separated text.
            reader = ExcelReaderFactory.CreateCsvReader(new MemoryStream(bytes), config);
        }

        using (reader)
        {
            var sheets = new Worksheets();
            do
            {
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.GetValue(i);
                    rows.Add(row);
                }
                // A .csv sheet has no name and many files store no code name, so both fall back to Sheet1, Sheet2, ...
                var fallback = "Sheet" + (sheets.Count + 1);
                var name = string.IsNullOrEmpty(reader.Name) ? fallback : reader.Name;
                var codeName = string.IsNullOrEmpty(reader.CodeName) ? fallback : reader.CodeName;
                sheets.Add(new Worksheet(sheets.Count, name, codeName, rows));
            } while (reader.NextResult());
            return new Workbook(sheets);
        }
    }
}
