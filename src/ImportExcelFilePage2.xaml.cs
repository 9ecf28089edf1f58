/*
 * Shows an Excel workbook's worksheets so the user can pick one and import it as a table of
 * strings. Loading is queued on the dispatcher at background priority: StartHere opens the file
 * and fills the sheet combo box, and selecting a sheet reads its used range into _dataTable and
 * keeps a detached copy of its first row. Toggling the first-row-as-headers box removes or
 * restores that row and renames the columns either from it or as Column1, Column2 and so on. OK
 * hands _dataTable to DataGridData.LoadTable, and closing releases the workbook, its stream and
 * the engine through Cleanup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;

namespace SynoDor
{
    using IWorkbook = Syncfusion.XlsIO.IWorkbook;
    using IWorksheets = Syncfusion.XlsIO.IWorksheets;

    public partial class ImportExcelFilePage2: IDisposable
    {
        private string FileName { get; }
        /// <summary>
        /// Holds every cell as its display text; after each reload, the sheet's first row is in the
        /// table only while the headers box is unchecked.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Detached copy of the sheet's first row made by DeepCopyRow, so it survives RemoveAt(0)
        /// and supplies both the header names and the row to put back.
        /// </summary>
        private DataRow _firstDataRow;
        /// <summary>
        /// Engine, application, workbook and stream are created together in OpenFile and released
        /// together in Cleanup.
        /// </summary>
        private ExcelEngine _excelEngine;
        private IApplication _application;
        private IWorkbook _workbook;
        private System.IO.FileStream _fileStream;

        public ImportExcelFilePage2(string fileName): this()
        {
            FileName = fileName;
        }

        /// <summary>
        /// The public constructor chains here, so InitializeComponent and the Loaded hook run
        /// before FileName is set.
        /// </summary>
        private ImportExcelFilePage2()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // OK stays disabled and the content hidden until StartHere has the workbook and its
            // sheet list.
            OKButton.IsEnabled = false;
            contentGrid.Visibility= Visibility.Hidden;

            // Wait a bit, to make the page animate, give the dispatcher time to load excel
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => StartHere()));
        }

        bool StartHere()
        {
            // Either failure shows the same message and closes the window, which runs OnClosed and
            // so Cleanup.
            if (!OpenFile())
            {
                MessageBox.Show(this, "There was an error opening this file.");
                Close();
                return false;
            }

            if (!LoadWorksheetNames(_workbook.Worksheets))
            {
                MessageBox.Show(this, "There was an error opening this file.");
                Close();
                return false;
            }

            // Setting the index raises cboWorksheet_SelectionChanged, which does the actual sheet
            // import.
            if (cboWorksheet.Items.Count > 0) cboWorksheet.SelectedIndex = 0;
            contentGrid.Visibility = Visibility.Visible;
            OKButton.IsEnabled = true;

            return true;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Cleanup();
        }

        bool OpenFile()
        {
            // Releases any engine, workbook and stream from an earlier open before new ones
            // replace them.
            Cleanup();

            _excelEngine = new ExcelEngine();
            _application = _excelEngine.Excel;
            _application.DataProviderType = ExcelDataProviderType.ByteArray;
            // Both handlers show the GetPassword dialog while Workbooks.Open is reading a
            // protected file.
            _application.OnPasswordRequired += ApplicationOnOnPasswordRequired;
            _application.OnWrongPassword += ApplicationOnOnWrongPassword;
            // ReSharper disable RedundantCatchClause
            try
            {
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing.
                _fileStream = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                _workbook = _application.Workbooks.Open(_fileStream); 
            }
            catch (ArgumentException)
            {
                // All three handlers do the same thing: any failure to open or parse the file
                // comes back to StartHere as false instead of an exception.
                return false;
            }
            catch (System.IO.FileNotFoundException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            // ReSharper restore RedundantCatchClause

            return _workbook != null;
        }

        /// <summary>
        /// Runs on each open and on close. Unhooks the password handler, closes the workbook and
        /// its file, disposes the engine and detaches OnLoaded so the page loads only once.
        /// </summary>
        private void Cleanup()
        {
            if (_application != null)
                _application.OnPasswordRequired -= ApplicationOnOnPasswordRequired;

            // ReSharper disable once MethodHasAsyncOverload
            _workbook?.Close();
            _fileStream?.Dispose();

            // ReSharper disable once MethodHasAsyncOverload
            _excelEngine?.Dispose();

            Loaded -= OnLoaded;
        }

        /// <summary>
        /// If the dialog is cancelled, NewPassword is left unset.
        /// </summary>
        private void ApplicationOnOnPasswordRequired(object sender, PasswordRequiredEventArgs passwordRequiredEventArgs)
        {
            var dlg = new GetPassword() { Owner = Application.Current.MainWindow };
            if (dlg.ShowDialog() == true)
            {
                passwordRequiredEventArgs.NewPassword = dlg.Password;
            }
        }

        /// <summary>
        /// Runs when a supplied password is rejected; same as the handler above, but the dialog
        /// title says the last password was wrong.
        /// </summary>
        private void ApplicationOnOnWrongPassword(object sender, PasswordRequiredEventArgs passwordRequiredEventArgs)
        {
            var dlg = new GetPassword() { Owner = Application.Current.MainWindow };
            dlg.SetTitle("The password you entered is not correct.");
            if (dlg.ShowDialog() == true)
            {
                passwordRequiredEventArgs.NewPassword = dlg.Password;
            }
        }

        bool LoadWorksheet(int sheetIndex, bool firstRowAsHeaderChecked)
        {
            // sheetIndex is the TabIndex stored in the SheetNameIndex picked in the combo box.
            var workSheet = _workbook.Worksheets[sheetIndex];
            // Leaves cells that hold only formatting out of the used range, so blank formatted
            // cells do not add rows or columns.
            workSheet.UsedRangeIncludesFormatting = false;

            try
            {
                // An empty sheet returns before _dataTable or _firstDataRow is replaced, so the
                // previous sheet's data stays in place.
                if (!workSheet.UsedCells.Any())
                    return false;

                // Read the data into the first gridView, and buffer the data
                _dataTable = DataTableFromSheet(workSheet);

                // And save off row 0 for easy insertion later
                _firstDataRow = DeepCopyRow(_dataTable.Rows[0]);

                // firstLoad is true because the new table still holds every row, so the unchecked
                // case must not insert a second copy of row 0.
                ReloadDataWithNewHeaders(firstRowAsHeaderChecked, true);
                DoneWaiting();
            }
            catch (Exception)
            {
                // Any failure, including one raised during the reload, returns false, and the
                // caller shows a message.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Combo box item. Index holds the sheet's TabIndex, which LoadWorksheet uses as the
        /// worksheet index.
        /// </summary>
        struct SheetNameIndex
        {
            public int Index;
            public string Name;
            public string CodeName;

            /// <summary>
            /// This is the text the combo box shows; a sheet named Sales with code name Sheet1
            /// appears as "Sales (Sheet1)".
            /// </summary>
            public override string ToString()
            {
                return Name + " (" + CodeName + ")";
            }
        };

        bool LoadWorksheetNames(IWorksheets worksheets)
        {
            // A null or empty collection fails, so StartHere shows an error and closes the window.
            if (worksheets is null || worksheets.Count == 0) return false;

            cboWorksheet.Items.Clear();

            // Items are added in the collection's order, so index 0, which StartHere selects, is
            // the first sheet listed.
            foreach (var item in worksheets)
            {
                cboWorksheet.Items.Add(
                    new SheetNameIndex
                    {
                        Index = item.TabIndex,
                        Name = item.Name,
                        CodeName = item.CodeName
                    }
                );
            }

            return true;
        }

        private DataTable DataTableFromSheet(IWorksheet sheet)
        {
            // Builds one unnamed string column per used-range column and one row per used-range
            // row; for a used range of B2:D5, the table gets 3 columns and 4 rows, with sheet row
            // 2 as table row 0.
            DataTable dt = new DataTable();

            // This code taken entirely from:
            // https://help.syncfusion.com/file-formats/xlsio/known-issues#how-can-you-convert-a-worksheet-into-a-datatable-with-pagebreak-record-in-the-xlsio

            //Creating dynamic column names
            foreach (var column in sheet.UsedRange.Columns)
                dt.Columns.Add(null, typeof(string));

            //Gets the current row index and column index- B row index starts as 2 if header row is on.
            int FirstRow = sheet.UsedRange.Row;
            int FirstColumn = sheet.UsedRange.Column;
            //Gets the last row index and last column index - To limit the loop
            //for performance improvement while migration
            int LastRow = sheet.UsedRange.LastRow;
            int LastColumn = sheet.UsedRange.LastColumn;
            int numRows = LastRow - FirstRow + 1;

            //Updates worksheet cached property value to true
            sheet.UseRangesCache = true;

            // row runs from FirstRow through LastRow inclusive.
            for (int row = FirstRow; row < FirstRow + numRows; row++)
            {
                DataRow newRow = dt.NewRow();
                int col = 0;
                // col counts from 0 while column walks the sheet's column numbers; the single
                // MigrantRange is moved to each cell in turn and its DisplayText, the cell's
                // formatted text, is stored.
                for (int column = FirstColumn; column <= LastColumn; column++)
                {
                    //Set the row and column indices using MigrantRange
                    sheet.MigrantRange.ResetRowColumn(row, column);
                    //Gets cell value with DisplayText property using MigrantRange
                    newRow[col++] = sheet.MigrantRange.DisplayText;
                }

                dt.Rows.Add(newRow);
            }

            return dt;
        }

        /// <summary>
        /// Makes names unique, ignoring case: an empty name at position e becomes "Column" plus e +
        /// 1, then underscores are appended until the name is unused. For "Id", "" and "ID" the set
        /// gets Id, Column2 and ID_.
        /// </summary>
        private List<string> FixColumnNames(IList<string> colNames)
        {
            var newNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            int cnt = colNames.Count;
            for (int e = 0; e < cnt; e++)
            {
                string s = colNames[e];
                if (string.IsNullOrEmpty(s))
                    s = "Column" + (e + 1);

                while (newNames.Contains(s))
                    s += "_";

                newNames.Add(s);
            }

            return newNames.ToList();
        }

        private void ReloadDataWithNewHeaders(bool firstRowAsColumnNames, bool firstLoad = false)
        {
            // The grid is detached while rows and names change and reattached at the end, so it
            // binds to the finished table. With headers on, row 0 is removed.
            TheGrid.ItemsSource = null;

            // Confusing logic here.
            if (firstRowAsColumnNames)
                _dataTable.Rows.RemoveAt(0);
            else
            {
                // Unchecking after the first load puts a fresh copy of the saved first row back at
                // index 0; on the first load the row was never removed, so nothing is inserted.
                if (!firstLoad)
                    _dataTable.Rows.InsertAt(DeepCopyRow(_firstDataRow), 0);
            }

            // With headers on, the names come from the saved first row's values; with headers off
            // every name is null, and FixColumnNames turns them into Column1, Column2 and so on.
            int colCount = _dataTable.Columns.Count;
            var colList = new List<string>();
            for (int i = 0; i < colCount; i++)
                colList.Add(firstRowAsColumnNames ? _firstDataRow.ItemArray[i].ToString() : null);

            var newColumnNames = FixColumnNames(colList);

            // Names are assigned by position; FixColumnNames makes them unique, so each column
            // gets a distinct name.
            for (int i = 0; i < colCount; i++)
                _dataTable.Columns[i].ColumnName = newColumnNames[i];

            TheGrid.ItemsSource = _dataTable;

            DoneWaiting();
        }

        /// <summary>
        /// Copies values by column index into a new row of the same table; the row is not added, so
        /// it stays detached until InsertAt.
        /// </summary>
        private DataRow DeepCopyRow(DataRow source)
        {
            DataRow row = source.Table.NewRow();

            for (int k = 0; k < source.Table.Columns.Count; k++)
                row[k] = source[k];

            return row;
        }

        private void chkFirstRowHasColumnNames_Checked(object sender, RoutedEventArgs e)
        {
            // PleaseWait hides the grid and disables OK at once, and the reload is queued at
            // background priority so the UI can update first.
            PleaseWait();
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background, new Action(() => ReloadDataWithNewHeaders(true)));
        }

        private void chkFirstRowHasColumnNames_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same as the Checked handler, but the reload puts the first row back into the data.
            PleaseWait();
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background, new Action(() => ReloadDataWithNewHeaders(false)));
        }

        private void cboWorksheet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboWorksheet.SelectedItem == null) return;
            PleaseWait();
            var sni = (SheetNameIndex)cboWorksheet.SelectedItem;
            // IsChecked is read now, before the work is queued; a null state counts as unchecked
            // through the true == comparison.
            var useFirstRowAsHeaders = chkFirstRowHasColumnNames.IsChecked;
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action(() =>
                {
                    // An empty or unreadable sheet loads nothing, and OK stays disabled.
                    if (!LoadWorksheet(sni.Index, true == useFirstRowAsHeaders))
                        MessageBox.Show(this, "This sheet has no data, or it could not be read.");
                }));
        }

        // Delays and visibility are there just to make the UI look smooth
        private void PleaseWait()
        {
            // The grid goes transparent here, and ShowGrid fades it back in.
            TheGrid.Opacity = 0;
            OKButton.IsEnabled = false;
        }

        private void DoneWaiting()
        {
            OKButton.IsEnabled = true;
            ShowGrid();
        }

        private void ShowGrid()
        {
            // FillBehavior.Stop drops the animated value when the 0.5 second fade ends, so the
            // Completed handler sets Opacity to 1 itself; otherwise the grid would fall back to
            // the 0 set by PleaseWait.
            DoubleAnimation fadeInAnimation = new DoubleAnimation
            {
                To = 1,
                FillBehavior = FillBehavior.Stop,
                BeginTime = TimeSpan.FromSeconds(0),
                Duration = new Duration(TimeSpan.FromSeconds(.5))
            };

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(fadeInAnimation);

            // Specify which object and property to animate
            //
            Storyboard.SetTarget(fadeInAnimation, TheGrid);
            Storyboard.SetTargetProperty(fadeInAnimation, new PropertyPath(OpacityProperty));
            storyboard.Completed += (a, b) =>
            {
                TheGrid.Opacity = 1;
            };

            // Start the animation.
            storyboard.Begin();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Hands over the table with the rows and column names from the last reload.
            DataGridData.LoadTable(_dataTable);
            Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Releases the table and the engine only on an explicit Dispose call.
            if (!disposing) return;
            _dataTable?.Dispose();
            _excelEngine?.Dispose();
        }
    }
}
