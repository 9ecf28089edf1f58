using System.Diagnostics;
using System.IO;
using System.Text;

namespace SynoDor.Classes;

/// <summary>
/// Collects debug lines in memory; DebugWriteAll appends them to a log file in the temp folder.
/// </summary>
internal static class MyDebug
{
    private static readonly StringBuilder Log = new();

    public static string LogFileName => Path.Combine(Path.GetTempPath(), "SynoDor.log");

    public static void DebugLog(string message)
    {
        var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
        Debug.WriteLine(line);
        lock (Log) Log.AppendLine(line);
    }

    /// <summary>
    /// Writes what was collected so far and starts afresh. Never throws.
    /// </summary>
    public static void DebugWriteAll()
    {
        try
        {
            lock (Log)
            {
                File.AppendAllText(LogFileName, Log.ToString());
                Log.Clear();
            }
        }
        catch (Exception)
        {
            // ignored: logging must not fail the caller
        }
    }
}
