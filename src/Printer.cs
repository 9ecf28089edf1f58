/*
 * Prints a job on a background STA thread while the UI thread shows a progress window. The thread
 * builds the fixed document, saves it as the temporary XPS file, asks the UI thread whether to
 * cancel, and then sends the file. It tries the XpsPrint job API over COM first and falls back to
 * the System.Printing XPS writer where that returns false. Both routes apply the same print
 * ticket, built from the settings Print copies into fields, with the chosen input bin written into
 * the ticket XML. Static helpers open a queue on the local or a named print server to read its
 * capabilities, status and input bins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Xps.Packaging;
using Microsoft.Win32.SafeHandles;

namespace SynoDor {
  internal partial class Printer : APrinterExporterBase {
    /// <summary>
    /// Print copies these from the job before starting the thread, and PrintXps and PrintNative
    /// read them on that thread, so the instance holds the settings of the latest Print call.
    /// </summary>
    private LabelLayout _labelLayout;
    private int _printCopies;
    private string _printerName;
    private string _printerLocation;
    private InputBinInfo _inputBin;

    public Printer() {
    }

    public void Print(PrintJobInfo printJobInfo) {
      _printCopies = printJobInfo.PrintCopiesCount;
      _printerName = printJobInfo.PrinterName;
      _printerLocation = printJobInfo.PrinterLocation;
      _inputBin = printJobInfo.InputBin;
      _labelLayout = printJobInfo.LabelLayout;

      // A background thread does not keep the process alive when the application exits.
      var printingThread = new Thread(PrintThreadEntryPoint) {
        IsBackground = true,
        Name = "PrintingThread"
      };
      // WPF document and visual objects need a single-threaded apartment, so STA must be set
      // before Start.
      printingThread.SetApartmentState(ApartmentState.STA);
      // Print returns right after showing the progress window, and the thread reports back through
      // the dispatcher.
      printingThread.Start(printJobInfo);
      PrintProgressWindow.SetCaption("Printing...");
      PrintProgressWindow.Show();
    }

    private void PrintThreadEntryPoint(object printJobInfoObject) {
      var printJobInfo = (PrintJobInfo)printJobInfoObject;
      var fixedDocument = CreateFixedDocument(printJobInfo);
      // A missing or empty document ends the job on the cancel path, before any file is saved or
      // any queue is opened.
      if (fixedDocument == null || fixedDocument.Pages.Count == 0) {
        Application.Current.Dispatcher.BeginInvoke(new Action(PrintingThreadCanceled));
        return;
      }
      SaveFixedDocumentToXpsFile(fixedDocument, null, 50, 100);
      var cancel = false;
      // Invoke blocks until ShouldICancel has run on the UI thread, so cancel holds its answer
      // when it is tested.
      Application.Current.Dispatcher.Invoke(new Action(() => ShouldICancel(out cancel)));
      if (cancel) {
        Application.Current.Dispatcher.BeginInvoke(new Action(PrintingThreadCanceled));
      }
      else {
        // The actual printing happens in PrintingThreadCompleted, which sends the saved XPS file.
        // It runs here on the worker thread, because sending waits for the spooler, and hands its
        // messages and the end of the job to the UI thread.
        PrintingThreadCompleted();
      }
    }


    /// <summary>
    /// Fallback route: sends the saved XPS file through the System.Printing XPS writer.
    /// </summary>
    private void PrintXps() {
      PrintQueue printQueue;
      // An empty location means the local print server, and otherwise the location is a server
      // name, so "srv01" opens \\srv01. Each helper below opens the server this way.
      using (var ps = string.IsNullOrEmpty(_printerLocation) ? new PrintServer() : new PrintServer(@"\\" + _printerLocation)) {
        printQueue = ps.GetPrintQueue(_printerName);
      }
      printQueue.CurrentJobSettings.Description = "RenlaLia SynoDor";
      var printTicket = printQueue.UserPrintTicket;
      printTicket.CopyCount = _printCopies;
      // A scaling of 100, no borderless printing and one-sided output keep the pages unscaled, and
      // the media size comes from the label layout.
      printTicket.PageScalingFactor = 100;
      printTicket.PageBorderless = PageBorderless.None;
      printTicket.Duplexing = Duplexing.OneSided;
      printTicket.PageMediaSize = _labelLayout.ToPageMediaSize();
      var correctedPrintTicket = ModifyPrintTicketToCorrectInputBin(printTicket, _inputBin);
      using (var doc = new XpsDocument(TempXpsFileName, FileAccess.Read)) {
        var xpsWriter = PrintQueue.CreateXpsDocumentWriter(printQueue);
        var fixedDocSeq = doc.GetFixedDocumentSequence();
        // The writer gets the corrected ticket, so the bin choice applies without changing the
        // queue's own ticket.
        xpsWriter.Write(fixedDocSeq, correctedPrintTicket);
      }
      printQueue.Dispose();
    }

    public static PrintCapabilities GetPrintCapabilities(string printerLocation, string printerName) {
      PrintQueue printQueue;
      using (var ps = string.IsNullOrEmpty(printerLocation) ? new PrintServer() : new PrintServer(@"\\" + printerLocation)) {
        printQueue = ps.GetPrintQueue(printerName);
      }

      var printTicket = printQueue.UserPrintTicket;
      // The capabilities are computed against the queue's current user ticket.
      return printQueue.GetPrintCapabilities(printTicket);
    }

    public static PrintQueueStatus PrintQueueStatus(string printerLocation, string printerName) {
      using (var ps = string.IsNullOrEmpty(printerLocation) ? new PrintServer() : new PrintServer(@"\\" + printerLocation)) {
        // A PrintQueueException from opening or reading the queue is reported as Error, and any
        // other exception is logged with the location and name and then rethrown.
        try {
          using (var printQueue = ps.GetPrintQueue(printerName)) {
            return printQueue.QueueStatus;
          }
        }
        catch (PrintQueueException) {
          return System.Printing.PrintQueueStatus.Error;
        }
        catch (Exception) {
          MyDebug.DebugLog("PrinterLocation: " + printerLocation);
          MyDebug.DebugLog("PrinterName: " + printerName);
          throw;
        }
      }
    }

    /// <summary>
    /// Returns the options of the first bin feature that has any, checked in the order job, page,
    /// document. It returns null when the queue cannot be opened or when no such feature has
    /// options.
    /// </summary>
    public static System.Collections.ObjectModel.ObservableCollection<InputBinInfo> GetInputBinNames(string printerLocation,
      string printerName) {
      var printCapabilitiesAsXml = new System.Xml.XmlDocument();
      using (var ps = string.IsNullOrEmpty(printerLocation) ? new PrintServer() : new PrintServer(@"\\" + printerLocation)) {
        try {
          using (var printQueue = ps.GetPrintQueue(printerName)) {
            using (var printCapabilitiesAsXmlStream = printQueue.GetPrintCapabilitiesAsXml()) {
              printCapabilitiesAsXml.Load(printCapabilitiesAsXmlStream);
            }
          }
        }
        catch (PrintQueueException) {
          return null;
        }
        catch (Exception) {
          MyDebug.DebugLog("PrinterLocation: " + printerLocation);
          MyDebug.DebugLog("PrinterName: " + printerName);
          throw;
        }
      }

      var namespaceManager = new System.Xml.XmlNamespaceManager(printCapabilitiesAsXml.NameTable);
      // The XPaths resolve psf through the root element's prefix and namespace, as registered
      // here. The psk: inside the attribute values is literal text compared with the name
      // attribute.
      namespaceManager.AddNamespace(printCapabilitiesAsXml.DocumentElement.Prefix, printCapabilitiesAsXml.DocumentElement.NamespaceURI);
      var binNames = new List<string> { "JobInputBin", "PageInputBin", "DocumentInputBin" };
      foreach (var binName in binNames) {
        // For JobInputBin this gives //psf:Feature[@name='psk:JobInputBin']/psf:Option.
        var xpath = "//psf:Feature[@name='psk:" + binName + "']/psf:Option";
        var res = printCapabilitiesAsXml.SelectNodes(xpath, namespaceManager);
        if (res != null && res.Count > 0) {
          var retVal = new System.Collections.ObjectModel.ObservableCollection<InputBinInfo>();
          foreach (System.Xml.XmlNode option in res) {
            var optionName = option.Attributes["name"].Value;
            // Reads the psk:DisplayName value of this option. An option without one is shown by
            // its name.
            var displayNameXpath = $"//psf:Feature[@name='psk:{binName}']/psf:Option[@name='{optionName}']/psf:Property[@name='psk:DisplayName']/psf:Value/text()";
            var displayNode = option.SelectSingleNode(displayNameXpath, namespaceManager);
            // A name such as "ns0000:Tray3" gives prefix ns0000 and the namespace declared in
            // scope of the option. "psk:AutoSelect" keeps the prefix and leaves the namespace
            // null, and a name without a colon leaves both null.
            var colonSplits = optionName.Split(':');
            string ns = null;
            string prefix = null;
            if (colonSplits.Length > 1) {
              prefix = colonSplits[0];
              if (!prefix.Equals("psk", StringComparison.InvariantCultureIgnoreCase)) {
                ns = option.GetNamespaceOfPrefix(prefix);
              }
            }
            // JobPageOrDocumentInputBin records which feature the option came from, so the ticket
            // edit targets that same feature.
            retVal.Add(new InputBinInfo {
              Name = optionName,
              JobPageOrDocumentInputBin = binName,
              DisplayName = displayNode?.Value ?? optionName,
              NamespaceUri = ns,
              Prefix = prefix
            });
          }
          return retVal;
        }
      }
      return null;
    }

    /// <summary>
    /// Rewrites the first option of the same bin feature in the ticket to the chosen bin, and
    /// returns a new ticket built from the edited XML. Without a chosen bin (printers with one
    /// tray) the ticket is returned unchanged.
    /// </summary>
    private static PrintTicket ModifyPrintTicketToCorrectInputBin(PrintTicket ticket, InputBinInfo inputBinInfo) {
      if (inputBinInfo == null) return ticket;
      var ticketXml = new System.Xml.XmlDocument();
      ticketXml.Load(ticket.GetXmlStream());
      var namespaceManager = new System.Xml.XmlNamespaceManager(ticketXml.NameTable);
      namespaceManager.AddNamespace(ticketXml.DocumentElement.Prefix, ticketXml.DocumentElement.NamespaceURI);
      var xpath = "//psf:Feature[@name='psk:" + inputBinInfo.JobPageOrDocumentInputBin + "']/psf:Option";
      // Only the first option is renamed. If the ticket lacks this feature, the rebuilt ticket
      // carries the original settings.
      var res = ticketXml.SelectSingleNode(xpath, namespaceManager);
      if (res != null) {
        // A vendor prefix must be declared on the root, or the new option name would refer to an
        // undeclared prefix. A name without a colon has no prefix to declare.
        if (inputBinInfo.Prefix != null && !inputBinInfo.Prefix.Equals("psk", StringComparison.InvariantCultureIgnoreCase)) {
          // Adds a declaration such as xmlns:ns0000 to the root, using the namespace read from the
          // capabilities.
          var newAttribute = ticketXml.CreateAttribute("xmlns:" + inputBinInfo.Prefix);
          newAttribute.Value = inputBinInfo.NamespaceUri;
          ticketXml.DocumentElement.Attributes.Append(newAttribute);
        }
        res.Attributes["name"].Value = inputBinInfo.Name;
      }
      var stream = new MemoryStream();
      ticketXml.Save(stream);
      // The stream is rewound so the PrintTicket constructor reads the XML from its start.
      stream.Position = 0;

      return new PrintTicket(stream);
    }

    /// <summary>
    /// With InterfaceIsIUnknown, methods map to vtable slots in declaration order, and the
    /// parameterless stubs only hold places. CreatePackageFromFile must stay second and
    /// WriteToStream tenth, because removing or reordering a stub would call the wrong native
    /// method.
    /// </summary>
    [ComImport,
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
     Guid("F9B2A685-A50D-4FC2-B764-B56E093EA0CA")]
    internal interface IXpsOMObjectFactory {
      void CreatePackage();
      [return: MarshalAs(UnmanagedType.Interface)]
      IXpsOMPackage CreatePackageFromFile([MarshalAs(UnmanagedType.LPWStr)] string filename,
        bool reuseObjects); // put here to get a method pointer (ignore everything else)
      void CreatePackageFromStream();
      void CreateStoryFragmentsResource();
      void CreateDocumentStructureResource();
      void CreateSignatureBlockResource();
      void CreateRemoteDictionaryResource();
      void CreateRemoteDictionaryResourceFromStream();
      void CreatePartResources();
      void CreateDocumentSequence();
      void CreateDocument();
      void CreatePageReference();
      void CreatePage();
      void CreatePageFromStream();
      void CreateCanvas();
      void CreateGlyphs();
      void CreatePath();
      void CreateGeometry();
      void CreateGeometryFigure();
      void CreateMatrixTransform();
      void CreateSolidColorBrush();
      void CreateColorProfileResource();
      void CreateImageBrush();
      void CreateVisualBrush();
      void CreateImageResource();
      void CreatePrintTicketResource();
      void CreateFontResource();
      void CreateGradientStop();
      void CreateLinearGradientBrush();
      void CreateRadialGradientBrush();
      void CreateCoreProperties();
      void CreateDictionary();
      void CreatePartUriCollection();
      void CreatePackageWriterOnFile();
      void CreatePackageWriterOnStream();
      void CreatePartUri();
      void CreateReadOnlyStreamOnFile();
    }

    [ComImport,
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
     Guid("18C3DF65-81E1-4674-91DC-FC452F5A416F")]
    internal interface IXpsOMPackage {
      void GetDocumentSequence();
      void SetDocumentSequence();
      void GetCoreProperties();
      void SetCoreProperties();
      void GetDiscardControlPartName();
      void SetDiscardControlPartName();
      void GetThumbnailResource();
      void SetThumbnailResource();
      void WriteToFile();

      void WriteToStream([MarshalAs(UnmanagedType.Interface)] IXpsPrintJobStream stream, bool optimizeMarkupSize);
    }

    /// <summary>
    /// The job object returned by StartXpsPrintJob; this code only releases it.
    /// </summary>
    [ComImport,
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
     Guid("5AB89B06-8194-425F-AB3B-D7A96E350161")]
    internal interface IXpsPrintJob {
      void Cancel();
      IntPtr GetJobStatus();
    }

    /// <summary>
    /// Read, Write and Close follow IUnknown in this order, and only Write and Close are called
    /// here.
    /// </summary>
    [ComImport,
     InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
     Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
    internal interface IXpsPrintJobStream {
      void Read([MarshalAs(UnmanagedType.LPArray)] byte[] pv, uint cb, out uint pcbRead);
      void Write([MarshalAs(UnmanagedType.LPArray)] byte[] pv, uint cb, out uint pcbWritten);
      void Close();
    }

    internal static class NativeMethods {
      /// <summary>
      /// Returns an HRESULT, negative on failure. The caller writes and closes the returned ticket
      /// and document streams, and completionEvent is signaled when the job ends.
      /// </summary>
      [DllImport("XpsPrint.dll", EntryPoint = "StartXpsPrintJob", ExactSpelling = true, CharSet = CharSet.Unicode)]
      public static extern int StartXpsPrintJob(string printerName,
        string jobName,
        string outputFileName,
        IntPtr progressEvent,
        SafeWaitHandle completionEvent,
        [MarshalAs(UnmanagedType.LPArray)] byte[] printablePagesOn,
        int printablePagesOnCount,
        out IXpsPrintJob xpsPrintJob,
        out IXpsPrintJobStream documentStream,
        out IXpsPrintJobStream printTicketStream);
    }

    /// <summary>
    /// Returns true only when XpsPrint accepted the job and signaled completion. A COM failure, or
    /// a missing DLL or entry point, returns false so that PrintingThreadCompleted falls back to
    /// PrintXps.
    /// </summary>
    private bool PrintNative(string xpsFilePath) {
      PrintQueue printQueue;
      using (var ps = string.IsNullOrEmpty(_printerLocation) ? new PrintServer() : new PrintServer(@"\\" + _printerLocation)) {
        printQueue = ps.GetPrintQueue(_printerName);
      }
      printQueue.CurrentJobSettings.Description = "RenlaLia SynoDor";
      // These are the same ticket settings as PrintXps uses, so both routes print alike.
      printQueue.UserPrintTicket.CopyCount = _printCopies;
      printQueue.UserPrintTicket.PageScalingFactor = 100;
      printQueue.UserPrintTicket.PageBorderless = PageBorderless.None;
      printQueue.UserPrintTicket.Duplexing = Duplexing.OneSided;
      printQueue.UserPrintTicket.PageMediaSize = _labelLayout.ToPageMediaSize();
      var correctedPrintTicket = ModifyPrintTicketToCorrectInputBin(printQueue.UserPrintTicket, _inputBin);
      IXpsOMObjectFactory xpsOmObjectFactory = null;
      try {
        // If creating the factory fails, the queue is disposed and false is returned before
        // anything is sent.
        xpsOmObjectFactory = (IXpsOMObjectFactory)new XpsOMObjectFactory();
      }
      catch (COMException) {
        printQueue.Dispose();
        return false;
      }
      var completed = false;
      IXpsOMPackage xpsOmPackage = null;
      try {
        xpsOmPackage = xpsOmObjectFactory.CreatePackageFromFile(xpsFilePath, false);
        using (var completionEvent = new ManualResetEvent(false)) {
          // The full name is "\\server\queue" for a network queue, which XpsPrint needs.
          var result = NativeMethods.StartXpsPrintJob(printQueue.FullName,
            "RENLALIA",
            null, IntPtr.Zero, completionEvent.SafeWaitHandle,
            null, 0,
            out IXpsPrintJob job, out IXpsPrintJobStream printJobStream, out IXpsPrintJobStream printTicketStream);
          // The ticket is written and closed before the document is streamed, and the document
          // stream is then closed, so WaitOne returns only after both have been delivered.
          if (result >= 0) {
            var bytes = correctedPrintTicket.GetXmlStream().ToArray();
            printTicketStream.Write(bytes, (uint)bytes.Length, out _);
            printTicketStream.Close();
            xpsOmPackage.WriteToStream(printJobStream, false);
            printJobStream.Close();
            completionEvent.WaitOne();
            completed = true;
          }
          // The out values are checked for null because a failed start may leave any of them
          // unset.
          if (job != null) Marshal.FinalReleaseComObject(job);
          if (printJobStream != null) Marshal.FinalReleaseComObject(printJobStream);
          if (printTicketStream != null) Marshal.FinalReleaseComObject(printTicketStream);
        }
      }
      catch (COMException) {
        //  just silently catch this exception so that the returned value is false
      }
      catch (DllNotFoundException) {
        //  just silently catch this exception so that the returned value is false
      }
      catch (EntryPointNotFoundException) {
        //  just silently catch this exception so that the returned value is false
      }


      // The factory is non-null here, because a failed creation returned earlier.
      if (xpsOmPackage != null) Marshal.FinalReleaseComObject(xpsOmPackage);
      Marshal.FinalReleaseComObject(xpsOmObjectFactory);
      printQueue.Dispose();
      return completed;
    }

    /// <summary>
    /// Runs on the printing thread. Any exception from printing is shown to the user; the base
    /// completion always runs afterwards, on the UI thread. Where XpsPrint cannot print the file,
    /// the XPS writer of System.Printing does.
    /// </summary>
    protected override void PrintingThreadCompleted() {
      try {
        if (!PrintNative(TempXpsFileName)) PrintXps();
      }
      catch (Exception e) {
        // Invoke keeps the printing thread waiting while the modal box is open.
        Application.Current.Dispatcher.Invoke(() => MessageBox.Show(Application.Current.MainWindow, "Error: " + e.Message));
      }

      Application.Current.Dispatcher.BeginInvoke(new Action(base.PrintingThreadCompleted));
    }
  }
}
