using System.Printing;

namespace SynoDor;

internal static class NativeMethods
{
    /// <summary>
    /// The installed printers: local queues and connections to network queues. PrinterName is the
    /// queue name on its server, Location the server name without the leading "\\" ("" for a
    /// local queue), as Printer builds "\\" + Location for the print server.
    /// </summary>
    public static IEnumerable<PrinterInfo> GetPrinterInfoList()
    {
        var printers = new List<PrinterInfo>();
        using (var printServer = new LocalPrintServer())
        {
            string defaultFullName = null;
            try
            {
                defaultFullName = printServer.DefaultPrintQueue?.FullName;
            }
            catch (PrintSystemException)
            {
                // No default printer is set; then no entry is marked default.
            }

            using (var printQueues = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
            {
                foreach (var printQueue in printQueues)
                {
                    // A connection's full name is "\\server\queue"; a local queue's is its name.
                    var fullName = printQueue.FullName;
                    var location = "";
                    var printerName = fullName;
                    if (fullName.StartsWith(@"\\"))
                    {
                        var serverEnd = fullName.IndexOf('\\', 2);
                        location = fullName.Substring(2, serverEnd - 2);
                        printerName = fullName.Substring(serverEnd + 1);
                    }
                    printers.Add(new PrinterInfo {
                        PrinterName = printerName,
                        Location = location,
                        IsDefault = fullName == defaultFullName
                    });
                    printQueue.Dispose();
                }
            }
        }
        return printers;
    }
}
