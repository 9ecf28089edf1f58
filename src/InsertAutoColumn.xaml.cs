/*
 * Generates a column of labels from a start number, a step, a count, a repeat count, a zero-pad
 * width and text before and after. InsertAutoColumn builds a new NumericSequence from its inputs
 * after each change, shows the result of GetPreviewItems, and on OK closes with DialogResult true,
 * leaving the sequence in TheSequence. NumericSequence works out any position directly, so the
 * preview computes only the items it shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace SynoDor
{
    partial class InsertAutoColumn 
    {
        /// <summary>
        /// Null whenever an input fails to convert, which also clears the preview.
        /// </summary>
        public NumericSequence? TheSequence { get; private set; }

        public InsertAutoColumn()
        {
            InitializeComponent();

            // Quantity defaults to the table's current row count when the table has rows.
            var number = DataGridData.AllItems.Count;
            lblQuantity.Content = $"Quantity (There are {number} rows in your table):";
            if (number > 0)
                spnQuantity.Value = number;
            // Built once now, so OK has a sequence even when no input is changed (an empty table).
            Recalculate();
        }

        private void Any_TextChanged(object sender, RoutedEventArgs e)
        {
            // Recalculate is deferred to background priority, so it runs after the current input
            // event finishes.
            Application.Current.Dispatcher.BeginInvoke(new Action(Recalculate), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void ChkPadWithZeros_OnCheckChanged(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(Recalculate), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void Recalculate()
        {
            int repeatEach = 0;
            try
            {
                var startingNumber = Convert.ToInt64(spnStartingNumber.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                // With padding off, a width of 1 adds no zeros, since every number has at least
                // one character.
                var zerosPadded = chkPadWithZeros.IsChecked == true ? Convert.ToInt32(spnPadWithZeros.Value, System.Globalization.NumberFormatInfo.InvariantInfo) : 1;
                 repeatEach = Convert.ToInt32(spnRepeatEach.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                var incBy = Convert.ToInt64(spnIncrementBy.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                var quantity = Convert.ToInt64(spnQuantity.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                var prefix = txtTextBefore.Text;
                var suffix = txtTextAfter.Text;

                TheSequence = new NumericSequence(
                    startingNumber,
                    quantity,
                    incBy,
                    repeatEach,
                    zerosPadded,
                    prefix,
                    suffix);
            }
            catch (Exception)
            {
                // A failed conversion drops the sequence, and the ?. below then sets the preview
                // source to null.
                TheSequence = null;
            }

            PreviewListBox.ItemsSource = TheSequence?.GetPreviewItems();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // An input that does not convert leaves no sequence, so there is nothing to add yet.
            if (TheSequence == null) return;
            // For example, 5000 numbers repeated 3 times gives 15000 rows, which is over 10000, so
            // the user is asked to confirm; answering No leaves the dialog open.
            var totalAdded = TheSequence.Quantity * TheSequence.RepeatTimes;
            if (totalAdded > 10000)
                if (MessageBox.Show(this, $"This will create {totalAdded} rows.  Are you sure?", "Are you sure?",
                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

            DialogResult = true;
        }
    }

    class NumericSequence
    {
        public string Prefix { get; set; }
        public string Suffix { get; set; }

        public long StartingNumber { get; set; }
        public long IncrementBy { get; set; }
        public long Quantity { get; set; }
        public int RepeatTimes { get; set; }
        public int ZerosPadded { get; set; }

        public NumericSequence(long startingNumber, long quantity, long incrementBy = 1, int repeatTimes = 1,
            int zerosPadded = 1, string prefix = "", string suffix = "")
        {
            Prefix = prefix;
            Suffix = suffix;
            StartingNumber = startingNumber;
            IncrementBy = incrementBy;
            Quantity = quantity;
            RepeatTimes = repeatTimes;
            ZerosPadded = zerosPadded;
        }

        public NumericSequence(NumericSequence copyFrom)
        {
            Prefix = copyFrom.Prefix;
            Suffix = copyFrom.Suffix;
            StartingNumber = copyFrom.StartingNumber;
            IncrementBy = copyFrom.IncrementBy;
            Quantity = copyFrom.Quantity;
            RepeatTimes = copyFrom.RepeatTimes;
            ZerosPadded = copyFrom.ZerosPadded;
        }

        public IEnumerable<string> GetAllItems()
        {
            // With start 5, step 10, quantity 3, repeat 2, width 3 and prefix "A", this yields
            // A005, A005, A015, A015, A025, A025.
            for (long i = 0; i < Quantity; i++)
            {
                var working = Prefix + ZeroPadNumber(StartingNumber + (i * IncrementBy)) + Suffix;
                for (int j = 0; j < RepeatTimes; j++)
                    yield return working;
            }
        }

        public IEnumerable<string> GetPreviewItems()
        {
            var count = Quantity * RepeatTimes;
            // More than nine items shows the first four, "...", then the last four; quantity 5
            // with repeat 2 gives a count of 10, so positions 0 to 3 and 6 to 9 are shown.
            if (count > 9)
            {
                yield return GetItem(0);
                yield return GetItem(1);
                yield return GetItem(2);
                yield return GetItem(3);
                yield return "...";
                yield return GetItem(count - 4);
                yield return GetItem(count - 3);
                yield return GetItem(count - 2);
                yield return GetItem(count - 1);
            }
            else
            {
                for (int i = 0; i < count; i++)
                    yield return GetItem(i);
            }
        }

        string GetItem(long pos)
        {
            if (pos > Quantity * RepeatTimes)
                return "";

            // Integer division maps each run of RepeatTimes positions to one number; position 7
            // with repeat 2 is number index 3, so StartingNumber plus 3 times IncrementBy.
            var number = StartingNumber + (pos / RepeatTimes) * IncrementBy;
            return Prefix + ZeroPadNumber(number) + Suffix;
        }

        /// <summary>
        /// Adds leading zeros up to ZerosPadded characters and never truncates. For example, 42
        /// with width 5 gives "00042". A minus sign counts toward the length, and the zeros go
        /// after it: -42 with width 5 gives "-0042".
        /// </summary>
        private string ZeroPadNumber(long numberToPad)
        {
            var builder = new System.Text.StringBuilder(numberToPad.ToString(System.Globalization.CultureInfo.InvariantCulture), ZerosPadded);
            // Math.Max makes the zero count 0 when the text is already at least ZerosPadded
            // characters long.
            builder.Insert(numberToPad < 0 ? 1 : 0, "0", Math.Max(0, ZerosPadded - builder.Length));

            return builder.ToString();
        }
    }
}
