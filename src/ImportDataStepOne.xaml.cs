/*
 * Step-one import dialog that sets its title and open-file filter from the chosen file type, lets
 * the user type or browse a path, and exposes that path as FileName after OK.
 */
using Microsoft.Win32;
using System.Windows;

namespace SynoDor;

public partial class ImportDataStepOne
{
    public enum TypeOfDataFile { Excel, Csv, Access }

    public string FileName { get; private set; }
    private string _filter;

    public ImportDataStepOne(TypeOfDataFile typeOfDataFile)
    {
        InitializeComponent();
        switch (typeOfDataFile)
        {
            case TypeOfDataFile.Excel:
                TitleLineTextBlock.Text = "Import Excel Spreadsheet";
                // Each filter pairs a label with semicolon-separated patterns, all joined by bars;
                // the Excel choice also offers CSV files.
                _filter = "Excel spreadsheet (.xls;.xlsx;.xlsm)|*.xls;*.xlsx;*.xlsm|Comma Separated Values (.csv)|*.csv|All files (*.*)|*.*";
                break;
            case TypeOfDataFile.Csv:
                TitleLineTextBlock.Text = "Import CSV";
                _filter = "Comma Separated Values (.csv)|*.csv|All files (*.*)|*.*";
                break;
            case TypeOfDataFile.Access:
                TitleLineTextBlock.Text = "Import Access Table or Query";
                _filter = "Access databases (.accdb;.mdb;.mda;.accda;.mde;.accde)|*.accdb;*.mdb;*.mda;*.accda;*.mde;*.accde|All files (*.*)|*.*";
                break;
        }
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
        // The text box is taken as it stands, so a typed path is returned even if the user never
        // browsed.
        FileName = txtFileName.Text;
        DialogResult = true;
    }

    private void browseButton_Click(object sender, RoutedEventArgs e)
    {
        OpenFileDialog dlg = new OpenFileDialog
        {
            InitialDirectory = "C:\\_SetupFiles\\RenlaLia SynoDor\\SynoDorCore\\database",
            Filter = _filter
        };
        var result = dlg.ShowDialog();

        // ShowDialog returns a nullable bool; cancelling or closing the dialog leaves the existing
        // path untouched.
        if (result != true) return;
        txtFileName.Text = dlg.FileName;
    }
}
