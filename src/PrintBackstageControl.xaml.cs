/*
 * Drives the print backstage page, where the user picks a printer, copy count and paper source and
 * sees a preview before printing. On first load it points the preview at the label selected on the
 * main window's canvas, fills the printer list and shows the bins for the chosen printer. When the
 * record selector's selection changes, a PrintJobInfo is rebuilt from the record selector and
 * these settings, then the preview is reloaded. The Print button builds the same PrintJobInfo and
 * passes it to a new Printer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SynoDor
{
    /// <summary>
    /// Interaction logic for PrintBackstageControl.xaml
    /// </summary>
    internal partial class PrintBackstageControl : UserControl
    {
        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, so this flag keeps the
        /// printer list and bins from being rebuilt each time.
        /// </summary>
        private bool alreadyLoaded = false;

        public PrintBackstageControl()
        {
            MyDebug.DebugLog("PrintBackstageControl ctor");
            InitializeComponent();

            this.Loaded += OnLoaded;
            TheRecordSelectorControl.SelectionUpdated += (sender, args) => ReloadPreview();
            MyDebug.DebugLog("PrintBackstageControl ctor complete");
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (alreadyLoaded)
            {
                MyDebug.DebugLog("PrintBackstageControl Already Loaded, skipping");
            }
            else
            {
                // The flag is set before the design-mode check, so in the designer later loads are
                // skipped too.
                alreadyLoaded = true;

                MyDebug.DebugLog("PrintBackstageControl OnLoaded");
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                ThePrintPreviewUserControl.SetLabelLayout(((TheMainWindow)Application.Current.MainWindow).TheCanvas.SelectedLabel);

                // Order matters: LoadPaperSources reads the printer that ListPrintersComboBox has
                // just selected.
                ListPrintersComboBox();
                LoadPaperSources();
                MyDebug.DebugLog("PrintBackstageControl OnLoaded complete");
            }
        }

        public void BackstageOpened()
        {
            ThePrintPreviewUserControl.BackstageOpened();
            TheRecordSelectorControl.SetOptionsOnOpen();
        }

        public void ReloadPreview()
        {
            //Called when record selector changes toggle (to reload it).
            // Until the record selector has loaded, its combos may have no selection yet; its
            // OnLoaded restores the options and then asks for the preview.
            if (!TheRecordSelectorControl.IsLoaded) return;

            // The canvas label is read again on every reload, so edits made since the backstage
            // opened reach the record selector.
            TheRecordSelectorControl.SetLabelLayout(((TheMainWindow)Application.Current.MainWindow).TheCanvas.SelectedLabel);
            ThePrintPreviewUserControl.SetPrintInfo(LoadPrintInfo());
            ThePrintPreviewUserControl.ReloadPreview();
        }

        /// <summary>
        /// Starts from the record selector's job. The printer name and location are left as created
        /// when no printer is selected. The bin is set only when the combo holds an InputBinInfo,
        /// so a cleared combo sends no bin.
        /// </summary>
        private PrintJobInfo LoadPrintInfo()
        {
            PrintJobInfo printInfo = TheRecordSelectorControl.CreatePrintJobInfo();

            PrinterInfo printerInfo = PrintersComboBox.SelectedItem as PrinterInfo;
            if (printerInfo != null)
            {
                printInfo.PrinterName = printerInfo.PrinterName;
                printInfo.PrinterLocation = printerInfo.Location;
            }
            printInfo.PrintCopiesCount = (int)qtySpinner.Value;

            if (PaperSourceComboBox.SelectedItem is InputBinInfo)
            {
                printInfo.InputBin = (InputBinInfo)PaperSourceComboBox.SelectedItem;
            }

            return printInfo;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            Printer printer = new Printer();
            printer.Print(LoadPrintInfo());
        }

        private void ListPrintersComboBox()
        {
            List<PrinterInfo> printers = NativeMethods.GetPrinterInfoList().ToList();
            // With no installed printers, a single placeholder built with PrinterInfo(true) fills
            // the combo and Print is disabled.
            if (printers.Count == 0)
            {
                printers = new List<PrinterInfo> { new PrinterInfo(true) };
                btnPrint.IsEnabled = false;
            }
            else
            {
                btnPrint.IsEnabled = true;
            }

            // Each printer's queue status is looked up once, before binding.
            LoadPrinterStatus(printers);

            //Fill Printers ComboBox
            PrintersComboBox.ItemsSource = printers;

            // Only the first printer marked as default is selected. If none is, nothing is
            // selected, and LoadPaperSources then returns early.
            for (int i = 0; i < printers.Count; i++)
            {
                PrinterInfo printerInfo = printers[i];
                if (printerInfo.IsDefault == true)
                {
                    PrintersComboBox.SelectedIndex = i;
                    break;
                }
            }
        }

        private void LoadPrinterStatus(List<PrinterInfo> printers)
        {
            foreach (var pi in printers)
            {
                pi.PrintStatus = Printer.PrintQueueStatus(pi.Location, pi.PrinterName);
            }
        }

        private void LoadPaperSources()
        {
            PrinterInfo printerInfo = PrintersComboBox.SelectedItem as PrinterInfo;
            if (printerInfo == null) { return; }

            if (printerInfo.NullPrinter)
            {
                MyDebug.DebugLog("LoadPaperSources: Null Printer");
                return;
            }

            var inputBins = Printer.GetInputBinNames(printerInfo.Location, printerInfo.PrinterName);
            // The chooser is shown only when there is a real choice: with 3 bins the first is
            // preselected, while with 1 bin or null it is hidden.
            if (inputBins != null && inputBins.Count > 1)
            {
                PaperSourceComboBox.ItemsSource = inputBins;

                PaperSourceComboBox.SelectedIndex = 0;

                PaperSourceGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // The bins of a previously chosen printer must not be sent with this printer's job.
                PaperSourceComboBox.ItemsSource = null;
                PaperSourceGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void PrintersComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadPaperSources();
        }

        public void ResetQuantityColumnSource()
        {
            //this is necessary to reload the column source after the User has loaded new data
            TheRecordSelectorControl.qtyColumnCombo.ItemsSource = null;
        }
    }
}
