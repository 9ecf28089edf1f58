using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Windows;

namespace SynoDor;

/// <summary>
/// Per-user settings and the label catalog database. The catalog ships as a SQL script
/// (database/labels.sql, embedded in the assembly); the first run builds the user's own writable
/// copy from it, which also holds the recent-files list and the settings table.
/// </summary>
internal static class UserSettings
{
    private const string CatalogScriptResource = "SynoDor.database.labels.sql";
    private const string DatabaseFileName = "labels.db";
    private const double PrinterDotsPerInch = 300;
    private const double DefaultGridRowHeight = 200;

    /// <summary>
    /// Folder of the user's database, %LocalAppData%\SynoDor.
    /// </summary>
    internal static string DataFolder { get; set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppConstants.ProgramName);

    private static string DatabasePath => Path.Combine(DataFolder, DatabaseFileName);

    public static string SqliteConnectionString => "Data Source=" + DatabasePath + "; Version=3;";

    /// <summary>
    /// Where the Open and Save As dialogs start, Documents\SynoDor.
    /// </summary>
    public static string UserFilesFolder { get; internal set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AppConstants.ProgramName);

    /// <summary>
    /// One dot of a 300 dpi printer in device-independent units (1/96 in), the step of barcode
    /// X-dimensions. Built on each call so the class holds no WPF value.
    /// </summary>
    public static Size PrinterDotSize => new(96.0 / PrinterDotsPerInch, 96.0 / PrinterDotsPerInch);

    /// <summary>
    /// Main window position, size and state as written by WindowPlacement.GetPlacement; null
    /// until the window has been closed once.
    /// </summary>
    public static string WindowPlacement { get; set; }

    /// <summary>
    /// Height of the data grid row below the canvas.
    /// </summary>
    public static double GridRowHeight { get; set; } = DefaultGridRowHeight;

    /// <summary>
    /// Creates the user files folder and, when the user has no database yet, builds it from the
    /// shipped catalog script. An existing database is never replaced, so custom layouts, recent
    /// files and settings survive.
    /// </summary>
    public static void CopyFilesOnFirstRun()
    {
        Directory.CreateDirectory(UserFilesFolder);
        Directory.CreateDirectory(DataFolder);
        if (File.Exists(DatabasePath)) return;

        string script;
        using (var stream = typeof(UserSettings).Assembly.GetManifestResourceStream(CatalogScriptResource))
        using (var reader = new StreamReader(stream))
        {
            script = reader.ReadToEnd();
        }

        using var connection = new SQLiteConnection(SqliteConnectionString);
        connection.Open();
        using var transaction = connection.BeginTransaction();
        using (var command = new SQLiteCommand(script, connection, transaction))
        {
            command.ExecuteNonQuery();
        }
        transaction.Commit();
    }

    /// <summary>
    /// Reads the settings table; settings without a row keep their defaults (no placement, grid
    /// row 200 high).
    /// </summary>
    public static void LoadSettingsFromDatabase()
    {
        WindowPlacement = null;
        GridRowHeight = DefaultGridRowHeight;

        using var connection = new SQLiteConnection(SqliteConnectionString);
        connection.Open();
        using var command = new SQLiteCommand("SELECT name, value FROM settings", connection);
        using var reader = command.ExecuteReader();
        while (reader.Read())
        {
            var value = reader["value"] as string;
            switch (reader["name"] as string)
            {
                case nameof(WindowPlacement):
                    WindowPlacement = value;
                    break;
                case nameof(GridRowHeight):
                    GridRowHeight = double.Parse(value, CultureInfo.InvariantCulture);
                    break;
            }
        }
    }

    /// <summary>
    /// Writes (inserts or replaces) the window placement and the grid row height.
    /// </summary>
    public static void SaveUserSettingsToDatabase()
    {
        using var connection = new SQLiteConnection(SqliteConnectionString);
        connection.Open();
        using var command = new SQLiteCommand("INSERT OR REPLACE INTO settings (name, value) VALUES (@name, @value)", connection);
        var name = command.Parameters.Add("@name", DbType.String);
        var value = command.Parameters.Add("@value", DbType.String);

        name.Value = nameof(WindowPlacement);
        value.Value = (object)WindowPlacement ?? DBNull.Value;
        command.ExecuteNonQuery();

        name.Value = nameof(GridRowHeight);
        value.Value = GridRowHeight.ToString(CultureInfo.InvariantCulture);
        command.ExecuteNonQuery();
    }
}
