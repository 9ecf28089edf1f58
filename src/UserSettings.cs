// SKELETON: compiling placeholder, to be replaced by the real implementation.
using System.Windows;

namespace SynoDor;

internal static class UserSettings
{
    public static string SqliteConnectionString => throw new NotImplementedException();
    public static string UserFilesFolder => throw new NotImplementedException();
    public static Size PrinterDotSize => new(96.0 / 300, 96.0 / 300);
    public static string WindowPlacement { get; set; }
    public static double GridRowHeight { get; set; } = 200;
    public static void CopyFilesOnFirstRun() => throw new NotImplementedException();
    public static void LoadSettingsFromDatabase() => throw new NotImplementedException();
    public static void SaveUserSettingsToDatabase() => throw new NotImplementedException();
}
