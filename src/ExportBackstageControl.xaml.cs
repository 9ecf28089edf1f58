using System;
using System.ComponentModel;
using Microsoft.Win32;
using SynoDor;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace SynoDor
{
    /// <summary>
    /// Interaction logic for ExportBackstageControl.xaml
    /// </summary>
    public partial class ExportBackstageControl : UserControl
    {
        public ExportBackstageControl()
        {
            InitializeComponent();
            // PDF is the default format; checking it also sets the button's icon.
            radioExportPDF.IsChecked = true;
            Loaded += OnLoaded;
            // Every record selection change rebuilds the print info and refreshes the preview.
            RecordSelectorControl.SelectionUpdated += (sender, args) => ReloadPreview();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // In the designer there is no TheMainWindow to read the selected label from.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            ThePrintPreviewUserControl.SetLabelLayout(((TheMainWindow) Application.Current.MainWindow).TheCanvas.SelectedLabel);
        }

        /// <summary>
        /// Restores the saved print options, as the print tab does, which reloads the preview.
        /// </summary>
        public void BackstageOpened()
        {
            ThePrintPreviewUserControl.BackstageOpened();
            RecordSelectorControl.SetOptionsOnOpen();
        }

        public void ReloadPreview()
        {
            // Until the record selector has loaded, its combos may have no selection yet; its
            // OnLoaded restores the options and then asks for the preview.
            if (!RecordSelectorControl.IsLoaded) return;
            RecordSelectorControl.SetLabelLayout(((TheMainWindow)Application.Current.MainWindow).TheCanvas.SelectedLabel);
            ThePrintPreviewUserControl.SetPrintInfo(LoadPrintInfo());
            ThePrintPreviewUserControl.ReloadPreview();
        }

        private PrintJobInfo LoadPrintInfo()
        {
            return RecordSelectorControl.CreatePrintJobInfo();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            ExportToFile();
        }

        private void ExportToFile()
        {
            PrintOutputType printOutputType;
            var dlg = new SaveFileDialog();
            // Anything other than PDF being checked, including neither button, exports XPS.
            if (radioExportPDF.IsChecked == true)
            {
                dlg.DefaultExt = ".pdf";
                dlg.FileName = "Labels";
                dlg.Filter = "PDF Documents (.pdf)|*.pdf";
                printOutputType = PrintOutputType.ExportToPdf;
            }
            else
            {
                dlg.DefaultExt = ".xps";
                dlg.FileName = "Labels";
                dlg.Filter = "XPS Documents (.xps)|*.xps";
                printOutputType = PrintOutputType.ExportToXps;
            }

            // Show save file dialog box
            var result = dlg.ShowDialog(App.Current.MainWindow);

            // Process save file dialog box results
            if (result == true)
            {
                if (FileIsInUse(dlg.FileName))
                {
                    MessageBox.Show(App.Current.MainWindow, "The file is used in another program or cannot be written. Please use a different file name.");
                    // Reopens the dialog for another name; this repeats until the user picks a
                    // usable file or cancels.
                    ExportToFile();
                }
                else
                {
                    var exporter = new Exporter();
                    // Print info is rebuilt here so the export uses the record selection as it
                    // stands at save time.
                    exporter.Export(LoadPrintInfo(), printOutputType, dlg.FileName);
                }
            }
        }

        private static bool FileIsInUse(string filePath)
        {
            try
            {
                // OpenOrCreate creates the file when it does not exist; any IOException, such as
                // another program holding a lock, counts as in use, and so does a read-only file
                // or folder.
                using (new FileStream(filePath, FileMode.OpenOrCreate))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        private void radioExportPDF_Checked(object sender, RoutedEventArgs e)
        {
            IconImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SynoDor;component/Resources/Icons/32/export_pdf.png", UriKind.Relative));
        }

        private void radioExportXPS_Checked(object sender, RoutedEventArgs e)
        {
            IconImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SynoDor;component/Resources/Icons/32/export_xps.png", UriKind.Relative));
        }

        public void ResetQuantityColumnSource()
        {
            RecordSelectorControl.qtyColumnCombo.ItemsSource = null;
        }
    }
}
