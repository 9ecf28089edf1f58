/*
 * Describes one entry of the printer list: its name, an optional server location, a default flag,
 * an icon and the queue status. It also gives a readable status text and a full name in
 * \\server\queue form. The parameterless constructor builds an ordinary entry, and passing true
 * builds the placeholder entry.
 */
using System;
using System.Windows.Media.Imaging;

namespace SynoDor;

class PrinterInfo {
  /// <summary>
  /// Chains with false, so NullPrinter is false and the name, icon and default flag stay unset.
  /// </summary>
  public PrinterInfo() : this(false) {
  }

  /// <summary>
  /// A null printer stands in for an empty printer list. It is marked default and given the generic
  /// print icon; the printer combo shows its PrinterName.
  /// </summary>
  public PrinterInfo(bool isNullPrinter = false) {
    NullPrinter = isNullPrinter;
    // Only the placeholder gets a name, a default flag and an icon here, and an ordinary entry
    // leaves them null or false.
    if (isNullPrinter) {
      PrinterName = "No Printers Installed";
      IsDefault = true;
      // The icon is loaded from a pack URI that points into the SynoDor assembly's resources.
      Source = new BitmapImage(new Uri("pack://application:,,,/SynoDor;component/Resources/Icons/32/print.png"));
    }
  }
  public bool NullPrinter { get; set; }
  /// <summary>
  /// This is a flags value, and PrintStatusForDisplay turns it into text.
  /// </summary>
  public System.Printing.PrintQueueStatus PrintStatus { get; set; }

  public string PrintStatusForDisplay {
    get {
      // Each status maps to exactly one flag value. A combined-flag status has no case here and
      // is shown by its flag names, e.g. "Paused, Error".
      switch (PrintStatus) {
        // None has no flags set, so a queue that reports no condition reads as Ready.
        case System.Printing.PrintQueueStatus.None:
          return "Ready";
        case System.Printing.PrintQueueStatus.PowerSave:
          return "Power Save";
        case System.Printing.PrintQueueStatus.ServerUnknown:
          return "Server Unknown";
        case System.Printing.PrintQueueStatus.DoorOpen:
          return "Door Open";
        case System.Printing.PrintQueueStatus.OutOfMemory:
          return "Out Of Memory";
        case System.Printing.PrintQueueStatus.UserIntervention:
          return "User Intervention";
        case System.Printing.PrintQueueStatus.PagePunt:
          return "Page Punt";
        case System.Printing.PrintQueueStatus.NoToner:
          return "No Toner";
        case System.Printing.PrintQueueStatus.TonerLow:
          return "Toner Low";
        case System.Printing.PrintQueueStatus.WarmingUp:
          return "Warming Up";
        case System.Printing.PrintQueueStatus.Initializing:
          return "Initializing";
        case System.Printing.PrintQueueStatus.Processing:
          return "Processing";
        case System.Printing.PrintQueueStatus.Waiting:
          return "Waiting";
        case System.Printing.PrintQueueStatus.NotAvailable:
          return "Not Available";
        case System.Printing.PrintQueueStatus.OutputBinFull:
          return "Output Bin Full";
        case System.Printing.PrintQueueStatus.Busy:
          return "Busy";
        case System.Printing.PrintQueueStatus.IOActive:
          return "I/O Active";
        case System.Printing.PrintQueueStatus.Offline:
          return "Offline";
        case System.Printing.PrintQueueStatus.PaperProblem:
          return "Paper Problem";
        case System.Printing.PrintQueueStatus.ManualFeed:
          return "Manual Feed";
        case System.Printing.PrintQueueStatus.PaperOut:
          return "Paper Out";
        case System.Printing.PrintQueueStatus.PaperJam:
          return "Paper Jam";
        case System.Printing.PrintQueueStatus.PendingDeletion:
          return "Pending Deletion";
        case System.Printing.PrintQueueStatus.Paused:
          return "Paused";
        case System.Printing.PrintQueueStatus.Printing:
          return "Printing";
        case System.Printing.PrintQueueStatus.Error:
          return "Error";
        default:
          return PrintStatus.ToString();
      }
    }
  }

  public string PrinterName { get; set; }
  public string Location { get; set; }
  public bool IsDefault { get; set; }
  public BitmapSource Source { get; set; }
  /// <summary>
  /// Example: Location "srv01" and PrinterName "Labels" give \\srv01\Labels, and a null or empty
  /// location gives only the name. This matches the \\ plus location server path that Printer
  /// opens.
  /// </summary>
  public string NameWithLocation => string.IsNullOrEmpty(Location) ? PrinterName : @"\\" + Location + @"\" + PrinterName;
}
