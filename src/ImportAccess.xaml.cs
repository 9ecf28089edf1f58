/*
 * Lists the tables and views of an Access file through OLE DB, previews the selected one in a grid
 * and, on OK, passes its rows to DataGridData.LoadTable. Loading the schema is deferred from the
 * Loaded event through the dispatcher. Choosing a combo box entry queues a preview that fills
 * _dataTable. PleaseWait and DoneWaiting bracket each preview by hiding the grid and disabling OK,
 * then fading the grid back in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SynoDor
{
    public partial class ImportAccess : IDisposable
    {
        private enum TableType { Table, Query }
        /// <summary>
        /// One combo box entry per schema row; TableType is Query for views and Table otherwise.
        /// </summary>
        private struct AccessTableInfo
        {
            public string TableName { get; set; }
            public TableType TableType { get; set; }
            public string TableDescription { get; set; }
        }

        private string FileName { get; }
        private DataTable _dataTable;

        public ImportAccess(string fileName) : this()
        {
            FileName = fileName;
        }
        private ImportAccess()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            OKButton.IsEnabled = false;
            contentGrid.Visibility = Visibility.Hidden;
            // Queues the schema load on the dispatcher instead of running it inside the Loaded
            // handler, so the handler returns before the file is opened.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => StartHere()));
        }

        private bool StartHere()
        {
            if (!LoadTableAndQueryNames())
            {

                MessageBox.Show(this, "There was an error opening this file.");
                Close();
                return false;
            }
            // Setting index 0 raises SelectionChanged, which starts the preview of the first
            // entry; a file with no tables or views leaves nothing selected.
            if (cboTableOrQuery.Items.Count > 0) cboTableOrQuery.SelectedIndex = 0;
            contentGrid.Visibility = Visibility.Visible;

            OKButton.IsEnabled = true;
            return true;
        }

        private bool LoadTableAndQueryNames()
        {
            DataTable schemaTable;
            var connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + FileName;

            try
            {
                using (var connection = new OleDbConnection(connectionString))
                {
                    connection.Open();
                    schemaTable = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    connection.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (schemaTable == null) return false;

            schemaTable.DefaultView.RowFilter = "TABLE_TYPE = 'VIEW' or TABLE_TYPE = 'TABLE'";
            // Sorting by type first puts TABLE rows ahead of VIEW rows, each group ordered by
            // name.
            schemaTable.DefaultView.Sort = "TABLE_TYPE, TABLE_NAME";

            var infoList = new List<AccessTableInfo>();
            for (var i = 0; i < schemaTable.DefaultView.Count; i++)
            {
                var r = schemaTable.DefaultView[i].Row;
                // TABLE_TYPE is compared after ToUpper; anything but TABLE, which after the row
                // filter means VIEW, becomes Query.
                infoList.Add(new AccessTableInfo
                {
                    TableName = r["TABLE_NAME"].ToString(),
                    TableDescription = r["DESCRIPTION"].ToString(),
                    TableType = r["TABLE_TYPE"].ToString().ToUpper() == "TABLE" ? TableType.Table : TableType.Query
                });
            }
            cboTableOrQuery.ItemsSource = infoList;
            ShowGrid();
            return true;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Cleanup();
        }

        private void Cleanup()
        {
            Loaded -= OnLoaded;

        }

        private void cboTableOrQuery_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboTableOrQuery.SelectedItem == null) return;
            PleaseWait();
            // SelectedItem holds a boxed AccessTableInfo, so the cast unboxes a copy of the
            // struct, and the lambda captures that copy.
            var info = (AccessTableInfo)cboTableOrQuery.SelectedItem;
            // The preview is queued so this handler returns before the table is read, with the
            // grid already hidden and OK disabled by PleaseWait.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => PreviewTableData(info.TableName)));
        }

        private bool PreviewTableData(string tableName)
        {
            var connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + FileName;

            using (var conn = new OleDbConnection(connectionString))
            {
                // Closing brackets are removed so the name stays inside one bracketed identifier;
                // for example, Orders becomes SELECT * FROM [Orders].
                var query = "SELECT * FROM [" + tableName.Replace("]", string.Empty) + "]";

                using (var cmd = new OleDbCommand(query, conn))
                {
                    DataSet ds;
                    using (var dataAdapter = new OleDbDataAdapter(cmd))
                    {
                        ds = new DataSet();
                        // Fill names the resulting DataTable after tableName, which is how the
                        // next line finds it in the DataSet.
                        dataAdapter.Fill(ds, tableName);
                    }
                    _dataTable = ds.Tables[tableName];
                }
            }

            TheGrid.ItemsSource = _dataTable;
            DoneWaiting();
            return true;
        }

        private void PleaseWait()
        {
            // Opacity 0 hides the grid until ShowGrid's animation fades it back in.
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
            // No From value is set, so the fade starts at the grid's current opacity and rises to
            // 1 over half a second.
            var ani = new DoubleAnimation
            {
                To = 1,
                FillBehavior = FillBehavior.Stop,
                BeginTime = TimeSpan.FromSeconds(0),
                Duration = new Duration(TimeSpan.FromSeconds(.5)),
            };

            var storyboard = new Storyboard();
            storyboard.Children.Add(ani);
            Storyboard.SetTarget(ani, TheGrid);
            Storyboard.SetTargetProperty(ani, new PropertyPath(OpacityProperty));
            // The animation stops when done, so a later PleaseWait can hide the grid again; Opacity
            // is set directly on completion so the grid stays visible.
            storyboard.Completed += (a, b) => { TheGrid.Opacity = 1; };
            storyboard.Begin();

        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Hands over the table already loaded by the last preview instead of querying the file
            // again.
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
            if (disposing)
            {
                _dataTable?.Dispose();
            }
        }

    }
}
