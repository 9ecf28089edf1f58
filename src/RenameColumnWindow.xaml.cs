/*
 * Edits a column name. OK with the name unchanged closes with DialogResult false, a name
 * DataGridData.ColumnExists reports as taken shows an error and keeps the window open, and any
 * other name closes with true.
 */
using System.Windows;

namespace SynoDor
{
    public partial class RenameColumnWindow
    {
        private readonly string _oldColName;

        public RenameColumnWindow(string columnName)
        {
            InitializeComponent();

            _oldColName = columnName;
            ColumnNameTextBox.Text = columnName;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (_oldColName == ColumnNameTextBox.Text)
            {
                DialogResult = false;
                return;
            }

            if (DataGridData.ColumnExists(ColumnNameTextBox.Text))
            {
                MessageBox.Show("Error: Duplicate Column.");
                e.Handled = false;
                return;
            }

            DialogResult = true;
        }
    }
}
