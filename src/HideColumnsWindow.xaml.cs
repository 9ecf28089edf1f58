/*
 * Lets the user choose which columns of a DataControl's grid are visible. The constructor fills a
 * checklist with one item per column, checked when the column is shown. OK writes each item's
 * state back to its column, and Cancel leaves the grid unchanged.
 */
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.XlsIO;
using Microsoft.Win32;


namespace SynoDor
{
	/// <summary>
	/// Interaction logic for HideColumnsWindow.xaml
	/// </summary>
	public partial class HideColumnsWindow : Window
	{
		private DataControl _dataControl;
		
		public HideColumnsWindow(DataControl dataControl)
		{
			InitializeComponent();
			_dataControl = dataControl;
			LoadColumns();
        }

        private void LoadColumns()
        {
            foreach (GridColumn column in _dataControl.TheGrid.Columns)
            {
                var item = new Syncfusion.Windows.Tools.Controls.CheckListBoxItem();
                item.Content = column.HeaderText;
                // Checked means visible, so the hidden flag is inverted.
                item.IsSelected = !column.IsHidden;
                checkListBox.Items.Add(item);
            }
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            foreach (Syncfusion.Windows.Tools.Controls.CheckListBoxItem item in checkListBox.Items)
            {
                // The column is looked up by the item's content, which is the header text
                // LoadColumns stored.
                _dataControl.TheGrid.Columns[item.Content.ToString()].IsHidden = !item.IsSelected;
            }
            // This closes a window opened with ShowDialog and returns true to the caller.
            this.DialogResult = true;
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
