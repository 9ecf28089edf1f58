/*
 * Drives the print options panel. Four combo boxes choose what to print (the current label, a full
 * page or a data merge), which records, how quantities are found, and the order labels fill a
 * page. Each choice is stored in the document's file settings. Every change persists its value,
 * re-runs ShowAndHideOptions to collapse grid rows that do not apply, and raises SelectionUpdated.
 * The _fireEvents flag silences the handlers while SetOptionsOnOpen loads saved settings into the
 * controls. CreatePrintJobInfo reads the final state, expands row ranges and quantity columns into
 * a flat list of zero-based rows with one entry per copy, and packages that with the canvas
 * objects and label layout.
 */
using Fluent;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;

namespace SynoDor
{
    /// <summary>
    /// Interaction logic for RecordSelectorControl.xaml
    /// </summary>
    internal partial class RecordSelectorControl
    {
        /// <summary>
        /// Uses an as-cast, so this is null when the main window is not a TheMainWindow; the
        /// handlers below dereference it without a check.
        /// </summary>
        public TheMainWindow TheAppWindow => Application.Current.MainWindow as TheMainWindow;
        /// <summary>
        /// Gate for the change handlers. It is false from construction until OnLoaded finishes, and
        /// again during SetOptionsOnOpen, so filling the controls in code does not write settings
        /// back or reload the preview. UpdatingEvent, the range box handlers and the import buttons
        /// check it. The merge, quantity, column and direction SelectionChanged handlers do not
        /// check it; only their final UpdatingEvent call is suppressed.
        /// </summary>
        private bool _fireEvents = true;

        /// <summary>
        /// Raised by ReloadPreview after option changes and when Enter is pressed in the range box.
        /// It carries no data, so subscribers read the current state, for example through
        /// CreatePrintJobInfo.
        /// </summary>
        public event RoutedEventHandler SelectionUpdated;

        /// <summary>
        /// Each entry holds display text, a description, an image path and the enum value.
        /// SetOptionsOnOpen matches saved settings against EnumValue, so every value a file setting
        /// can hold needs an entry here or First throws.
        /// </summary>
        private readonly List<BigComboWithLabelSelection> _labelSelectionOptionsList = new()
        {
            new("Current Label","Print one or more copies of current label", "32/labels_single.png", LabelSelection.SingleLabel),
            new("Page of Labels", "Print a full page of current label", "32/labels_full_page.png", LabelSelection.PageOfLabels),
            new("Data Merge", "Print labels using data in your table", "32/labels_merge.png", LabelSelection.Merge),
        };

        /// <summary>
        /// Shares the LabelSelection enum with the list above but uses only the three merge values,
        /// which ShowAndHideOptions and both GetRowNumbersWithPrintQuantities overloads switch on.
        /// </summary>
        private readonly List<BigComboWithLabelSelection> _mergeSelectionOptionsList = new()
        {
            new("Selected Records", "Print only records you have selected", "32/labels_merge_selected.png", LabelSelection.MergeLabelsSelected),
            new("All Records", "Print all records", "32/labels_merge_all.png", LabelSelection.MergeLabelsAll),
            new("Specify Records...", "Specify which records to print", "32/labels_merge_specify.png", LabelSelection.MergeLabelsSpecify),
        };

        /// <summary>
        /// The chosen direction decides how StartWithLabelPosition turns the start row and column
        /// into a single slot index.
        /// </summary>
        private readonly List<BigComboWithPrintDirection> _printOrderOptionsList = new()
        {
            new("Right Then Down", "", "32/right_then_down.png", PrintDirection.RightThenDown),
            new("Down Then Right", "", "32/down_then_right.png", PrintDirection.DownThenRight),
        };

        /// <summary>
        /// Specify shows the copies spinner; GetFromColumn shows the column picker and makes
        /// CreatePrintJobInfo read per-row quantities from that column.
        /// </summary>
        private readonly List<BigComboWithMergePrintQuantity> _mergeQuantityOptionsList = new()
        {
            new("Specify Quantity", "Set a specific quantity of each label", "32/control_ip_address.png", MergePrintQuantity.Specify),
            new("Quantity From Table", "Select a column which holds quantities to print", "32/table_column_qty.png", MergePrintQuantity.GetFromColumn),
        };

        public RecordSelectorControl()
        {
            InitializeComponent();
            // Events are silenced before the item sources are assigned, since the window, document
            // and table are only read once the control has loaded; OnLoaded turns them back on.
            _fireEvents = false;

            LabelSelectionComboBox.ItemsSource = _labelSelectionOptionsList;
            MergeSelectionComboBox.ItemsSource = _mergeSelectionOptionsList;
            PrintDirectionComboBox.ItemsSource = _printOrderOptionsList;
            MergeQuantityComboBox.ItemsSource = _mergeQuantityOptionsList;
            // Setup that needs the document, canvas and table data is deferred to Loaded.
            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Direct cast, so this throws InvalidCastException, rather than returning null, if the
        /// main window has another type.
        /// </summary>
        private static MyCanvas TheCanvas => ((TheMainWindow)Application.Current.MainWindow).TheCanvas;

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Skips setup in the designer, where there is no running main window or document.
            if (DesignerProperties.GetIsInDesignMode(this)) return; //Not on design surface...

            //Column for carton quantity can only be one column, get names of all columns
            qtyColumnCombo.ItemsSource = DataGridData.GetColumnNames(false, false).ToList();
            SetOptionsOnOpen();
            // The start row is bounded by the number of labels down the page and the start column
            // by the number across.
            startLabelRowSpinner.Maximum = TheCanvas.SelectedLabel.Down;
            startLabelColumnSpinner.Maximum = TheCanvas.SelectedLabel.Across;
            _fireEvents = true;
            // With events enabled, one explicit refresh persists the label choice, lays out the
            // rows and reloads the preview.
            UpdatingEvent(null, null);
        }

        /// <summary>
        /// Can be called again later to reload the saved choices. It disables events while
        /// assigning selections and raises a single preview reload at the end.
        /// </summary>
        public void SetOptionsOnOpen()
        {
            _fireEvents = false;
            //Column for carton quantity can only be one column, get names of all columns
            var columns = DataGridData.GetColumnNames(false, false).ToList();
            qtyColumnCombo.ItemsSource = columns;

            //Use column quantity in file settings if it still exists
            var qtyColumn = TheAppWindow.TheDocument.FileSettings.PrintQuantityColumn;
            // A saved column name that no longer exists in the table is ignored and the picker
            // stays unselected; with no selection, CreatePrintJobInfo falls back to the spinner
            // quantity.
            if (columns.Contains(qtyColumn))
            {
                qtyColumnCombo.SelectedValue = qtyColumn;
            }

            // First throws InvalidOperationException if the saved setting matches no option in the
            // list.
            LabelSelectionComboBox.SelectedValue = _labelSelectionOptionsList.First(x => x.EnumValue == TheAppWindow.TheDocument.FileSettings.PrintLabelSelection);
            MergeSelectionComboBox.SelectedValue = _mergeSelectionOptionsList.First(x => x.EnumValue == TheAppWindow.TheDocument.FileSettings.PrintMergeSelection);
            MergeQuantityComboBox.SelectedValue = _mergeQuantityOptionsList.First(x => x.EnumValue == TheAppWindow.TheDocument.FileSettings.PrintMergeQuantitySelection);
            PrintDirectionComboBox.SelectedValue = _printOrderOptionsList.First(x => x.EnumValue == TheAppWindow.TheDocument.FileSettings.PrintDirectionSelection);

            // Runs after all four selections are set, because it casts each SelectedItem and reads
            // its EnumValue.
            ShowAndHideOptions();

            // Seeds the specify-records box from the rows currently selected in the table.
            rangeTextBox.Text = DataGridData.GetSelectedRowsRangeAsText();
            _fireEvents = true;
            ReloadPreview();
        }

        /// <summary>
        /// Gathers everything the print job needs from the current control state. The copies
        /// spinner supplies the per-label quantity, except for a full page, where the quantity
        /// becomes the number of slots left after the start position.
        /// </summary>
        public PrintJobInfo CreatePrintJobInfo()
        {
            var hasTableData = DataGridData.AllItems.Count > 0;
            var qtyEachLabel = (int)copiesOfLabelSpinner.Value;
            string quantityFieldName = null;
            var startFromDirection = (PrintDirectionComboBox.SelectedItem as BigComboValueWithImage<PrintDirection>).EnumValue;
            var startingLabelPosition = StartWithLabelPosition(startFromDirection);

            var labelSelection = (LabelSelectionComboBox.SelectedItem as BigComboWithLabelSelection).EnumValue;

            if (labelSelection == LabelSelection.PageOfLabels)
            {
                // Example: with 3 across, 10 down and 30 labels per page, starting at row 2,
                // column 1 right then down gives position 3, so 27 labels fill the rest of the
                // page.
                qtyEachLabel = TheCanvas.SelectedLabel.LabelsPerPage - startingLabelPosition;
            }
            else if (labelSelection == LabelSelection.Merge)
            {
                //merge -  could be quantity from a selected column in table
                var comboValue = MergeQuantityComboBox.SelectedItem as BigComboValueWithImage<MergePrintQuantity>;
                if (comboValue.EnumValue == MergePrintQuantity.GetFromColumn)
                {
                    // Stays null when no column is chosen, so the spinner quantity is used
                    // instead.
                    quantityFieldName = qtyColumnCombo.SelectedValue?.ToString();
                }
            }

            // A non-empty column name selects the overload that reads each row's quantity from the
            // table; otherwise every chosen row is repeated qtyEachLabel times.
            var printRowNumbersWithQty = string.IsNullOrEmpty(quantityFieldName) ? GetRowNumbersWithPrintQuantities(qtyEachLabel) : GetRowNumbersWithPrintQuantities(quantityFieldName);

            var tempFolder = (Application.Current.MainWindow as TheMainWindow).TheDocument.TempFileFolder;

            return new PrintJobInfo(TheCanvas.GetAllCanvasObjects(), tempFolder, TheCanvas.SelectedLabel, TheCanvas.GetLabelRectOnCanvas(),
                hasTableData, printRowNumbersWithQty, startFromDirection, startingLabelPosition, qtyEachLabel, quantityFieldName);
        }

        /// <summary>
        /// Converts the 1-based start row and column from the spinners into a 0-based slot index in
        /// the order labels are filled. Right then down counts across each row first; down then
        /// right counts down each column first. Example with 3 across and 10 down, starting at row
        /// 2, column 3: right then down gives 1*3+2 = 5, and down then right gives 2*10+1 = 21.
        /// </summary>
        private int StartWithLabelPosition(PrintDirection pd)
        {
            int position;
            if (pd == PrintDirection.RightThenDown)
            {
                var labelRow = ((int)startLabelRowSpinner.Value) - 1;
                var labelCol = ((int)startLabelColumnSpinner.Value) - 1;
                position = labelRow * TheCanvas.SelectedLabel.Across + labelCol;
            }
            else
            {
                var labelRow = ((int)startLabelRowSpinner.Value) - 1;
                var labelCol = ((int)startLabelColumnSpinner.Value) - 1;
                position = labelCol * TheCanvas.SelectedLabel.Down + labelRow;
            }

            return position;
        }

        private void ReloadPreview()
        {
            SelectionUpdated?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Works out which option rows apply to the current choices, then applies every flag at
        /// once so no row keeps a stale height.
        /// </summary>
        private void ShowAndHideOptions()
        {
            var showCopiesOfLabel = false;
            var showPagesOfLabel = false;
            var showMergeSelectionCombo = false;
            var showMergeSpecifyQtyOrQtyFromTable = false;
            var showMergeSpecifyRecords = false;
            var showMergeQtyFromTableCombo = false;
            var showTableHasNoDataWarning = false;

            switch (((BigComboWithLabelSelection)LabelSelectionComboBox.SelectedItem).EnumValue)
            {
                case LabelSelection.SingleLabel:
                    showCopiesOfLabel = true;
                    break;
                case LabelSelection.PageOfLabels:
                    showPagesOfLabel = true;
                    break;
                case LabelSelection.Merge:
                    // A merge with an empty table shows only the warning; the block further down
                    // clears every other flag.
                    if (!DataGridData.HasRecords) showTableHasNoDataWarning= true;
                    showMergeSelectionCombo = true;
                    showMergeSpecifyQtyOrQtyFromTable = true;
                    break;
                default:
                    // Reached only if a selected item carries an enum value that no case lists.
                    throw new ArgumentOutOfRangeException();
            }

            if (showMergeSelectionCombo)
            {
                //selected all but specify...
                if (((BigComboWithLabelSelection)MergeSelectionComboBox.SelectedItem).EnumValue == LabelSelection.MergeLabelsSpecify) showMergeSpecifyRecords = true;

                // For a merge, the quantity mode decides whether the copies spinner or the column
                // picker is shown.
                switch (((BigComboWithMergePrintQuantity)MergeQuantityComboBox.SelectedItem).EnumValue)
                {
                    case MergePrintQuantity.Specify:
                        showCopiesOfLabel = true;
                        break;
                    case MergePrintQuantity.GetFromColumn:
                        showMergeQtyFromTableCombo = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // The start row, start column and direction rows are hidden only in the no-data case,
            // since a merge with nothing to print needs no layout.
            var showPrintLayout = true;
            if (showTableHasNoDataWarning)
            {
                showMergeSelectionCombo = false;
                showMergeSpecifyQtyOrQtyFromTable = false;
                showMergeSpecifyRecords = false;
                showMergeQtyFromTableCombo = false;
                showCopiesOfLabel = false;
                showPagesOfLabel = false;
                showPrintLayout = false;
            }
            ShowTableHasNoDataWarning(showTableHasNoDataWarning);
            ShowCopiesOfLabel(showCopiesOfLabel);
            ShowPagesOfLabel(showPagesOfLabel);
            ShowMergeSelectionComboSelectedAllorSpecify(showMergeSelectionCombo);
            ShowMergeSpecifyQtyOrQtyFromTableCombo(showMergeSpecifyQtyOrQtyFromTable);
            ShowSpecifyRecords(showMergeSpecifyRecords);
            ShowSelectQuantityColumn(showMergeQtyFromTableCombo);
            ShowLayoutBeginWithRowColumn(showPrintLayout);
        }

        private void ShowLayoutBeginWithRowColumn(bool show)
        {
            // A height of 0 collapses the grid row while its controls stay in the tree; Auto sizes
            // it to its content.
            rowLayout.Height = show ? GridLength.Auto : new GridLength(0);
            rowBeginWithRow.Height = show ? GridLength.Auto : new GridLength(0);
            rowPrintDirection.Height = show ? GridLength.Auto : new GridLength(0);
        }

        private void ShowTableHasNoDataWarning(bool showWarning)
        {
            rowTableHasNoData.Height = showWarning ? GridLength.Auto : new GridLength(0);
        }

        private void ShowPagesOfLabel(bool showPagesOfLabel)
        {
        }

        private void ShowCopiesOfLabel(bool show)
        {
            rowCopiesOfLabel.Height = show ? GridLength.Auto : new GridLength(0);
        }

        private void ShowMergeSelectionComboSelectedAllorSpecify(bool show)
        {
            rowMergeSelection.Height = show ? GridLength.Auto : new GridLength(0);
        }

        private void ShowMergeSpecifyQtyOrQtyFromTableCombo(bool show)
        {
            rowSpecifyQtyOrTable.Height = show ? GridLength.Auto : new GridLength(0);
        }

        private void ShowSpecifyRecords(bool show)
        {
            rowSpecifyRecords.Height = show ? GridLength.Auto : new GridLength(0);
        }

        private void ShowSelectQuantityColumn(bool show)
        {
            rowQuantityColumn.Height = show ? GridLength.Auto : new GridLength(0);
        }

        /// <summary>
        /// Shared refresh used by the combo handlers, the import buttons and OnLoaded. It persists
        /// only the label choice, because the other combos save their own values before calling
        /// here. The IsLoaded check stops work when a handler fires before the control is in the
        /// visual tree.
        /// </summary>
        private void UpdatingEvent(object sender, RoutedEventArgs e)
        {
            if (!_fireEvents) return;
            if (!this.IsLoaded) return;
            TheAppWindow.TheDocument.FileSettings.PrintLabelSelection = ((BigComboWithLabelSelection)LabelSelectionComboBox.SelectedItem).EnumValue;
            ShowAndHideOptions();
            ReloadPreview();
        }

        private void rangeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_fireEvents) return;
            //strip out any invalid characters
            int originalCaretPosition = rangeTextBox.SelectionStart;
            // Keeps only digits, dashes, commas and spaces, the characters GetRange can use. Each
            // removed character moves the caret back one place, so typing a letter after "1-4"
            // leaves "1-4" with the caret at 3.
            var sb = new StringBuilder();
            var str = rangeTextBox.Text;
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if (char.IsDigit(ch) || ch == '-' || ch == ',' || ch == ' ')
                {
                    sb.Append(ch);
                }
                else
                {
                    if (originalCaretPosition > 0) originalCaretPosition -= 1;
                }
            }
            // Assigning Text raises TextChanged again when something was stripped; that pass finds
            // only allowed characters, so the text settles after one extra pass.
            rangeTextBox.Text = sb.ToString();
            rangeTextBox.SelectionStart = originalCaretPosition;

        }

        private void rangeTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter reloads the preview, so a typed range can be seen without changing another
            // option.
            if (!_fireEvents) return;
            //Reload preview pane
            if (e.Key == System.Windows.Input.Key.Enter) ReloadPreview();
        }

        /// <summary>
        /// Get row numbers with each row modified with qty to print from column
        /// </summary>
        /// <param name="columnNameWithQuantity"></param>
        /// <returns></returns>
        private IEnumerable<RowNumberWithPrintQuantity> GetRowNumbersWithPrintQuantities(string columnNameWithQuantity)
        {
            // The rows come from the merge choice: the table selection, every row, or the typed
            // range. Each is parsed by GetRange as 1-based numbers bounded by the table's row
            // count.
            var mergeSelection = (MergeSelectionComboBox.SelectedItem as BigComboWithLabelSelection).EnumValue;
            var rows = new List<RowNumberWithPrintQuantity>();
            List<int> printRows;

            switch (mergeSelection)
                {
                    case LabelSelection.PageOfLabels:
                    case LabelSelection.SingleLabel:
                        //don't need quantities with a single label as only one page and we set the quantity from the slider
                        return rows;
                    case LabelSelection.MergeLabelsSelected:
                        //get selected rows
                        printRows = GetRange(DataGridData.GetSelectedRowsRangeAsText(), 1, DataGridData.AllItems.Count);
                        break;
                    case LabelSelection.MergeLabelsAll:
                        //get all rows
                        printRows = GetRange($"1-{DataGridData.AllItems.Count}", 1, DataGridData.AllItems.Count);
                        break;
                    case LabelSelection.MergeLabelsSpecify:
                        //get specified rows in range
                        printRows = GetRange(rangeTextBox.Text, 1, DataGridData.AllItems.Count);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            // Null also comes from any invalid or out-of-range entry, such as a typed row past the
            // end of the table, and then nothing is printed.
            if (printRows == null) return rows; //There are zero records

            foreach (var row in printRows)
            {
                // ValueForColumn takes a 0-based row, while printRows holds 1-based numbers.
                var quantityText = DataGridData.ValueForColumn(columnNameWithQuantity, (row - 1));
                // Rows with a blank quantity are skipped. A zero or negative quantity adds
                // nothing, because the loop below does not run.
                if (string.IsNullOrEmpty(quantityText)) continue;
                if (int.TryParse(quantityText, out var qtyToPrint)) { if (qtyToPrint > 1000000) continue; }
                else
                {
                    if (!double.TryParse(quantityText, out var parsedVal)) continue; //Not a valid number?
                    if (parsedVal > 1000000) continue; //Protect against crazy numbers
                    // Whole numbers parse as int first; other numeric text is read as a double and
                    // rounded by Convert.ToInt32, so "2.6" prints 3 copies. Values above 1000000,
                    // whole or not, are skipped.
                    qtyToPrint = System.Convert.ToInt32(parsedVal);
                }

                // Each copy becomes its own entry carrying the row's total quantity; table row 4
                // with quantity 3 adds three entries of (3, 3).
                for (var n = 0; n < qtyToPrint; n++) rows.Add(new RowNumberWithPrintQuantity(row - 1, qtyToPrint));
            }

            return rows;
        }

        /// <summary>
        /// Get row numbers with print qty equal to each row
        /// </summary>
        /// <param name="qtyEachLabel"></param>
        /// <returns>Row numbers which are 0 based so Excel row 10 should be entered as 9</returns>
        private IEnumerable<RowNumberWithPrintQuantity> GetRowNumbersWithPrintQuantities(int qtyEachLabel)
        {
            // On this path every entry carries quantity 1, and each row is repeated qtyEachLabel
            // times.
            var labelSelection = (LabelSelectionComboBox.SelectedItem as BigComboWithLabelSelection).EnumValue;
            // A default only: it is replaced by the merge combo's value when a merge is chosen and
            // is not read otherwise.
            var mergeSelection = LabelSelection.Merge;
            if (labelSelection == LabelSelection.Merge)
            {
                mergeSelection = (MergeSelectionComboBox.SelectedItem as BigComboWithLabelSelection).EnumValue;
            }

            //records is list of row + printing quantity (10 copies)
            var records = new List<RowNumberWithPrintQuantity>();

            if (labelSelection == LabelSelection.SingleLabel || labelSelection == LabelSelection.PageOfLabels)
            {
                // The current label and a full page both print the first selected table row, or
                // nothing when no row is selected; a full page repeats it LabelsPerPage minus the
                // start position times.
                var selected = DataGridData.FirstSelectedRowNumber();
                if (selected != null)
                {
                    for (var n = 0; n < qtyEachLabel; n++) records.Add(new RowNumberWithPrintQuantity(selected.Value, 1));
                }

                return records;
            }

            //If we are here, qty column is null and we have a merge selection, so we need to determine rows to print

            //All
            if (mergeSelection == LabelSelection.MergeLabelsAll)
            {
                // Rows here are produced directly as 0-based indexes, unlike the GetRange paths,
                // which subtract 1. Example: 2 rows at 3 copies each give rows 0, 0, 0, 1, 1, 1.
                var total = DataGridData.AllItems.Count;
                if (total == 0) return records;
                for (var n = 0; n < total; n++)
                {
                    for (var i = 0; i < qtyEachLabel; i++)
                    {
                        records.Add(new RowNumberWithPrintQuantity(n, 1));
                    }
                }

            }
            else if (mergeSelection == LabelSelection.MergeLabelsSelected)
            {
                //Selected
                var listRowNumbers = GetRange(DataGridData.GetSelectedRowsRangeAsText(), 1, DataGridData.AllItems.Count);
                if (listRowNumbers == null) return records;

                foreach (var rowNumber in listRowNumbers)
                {
                    for (var i = 0; i < qtyEachLabel; i++) records.Add(new RowNumberWithPrintQuantity(rowNumber - 1, 1));
                }
            }
            else if (mergeSelection == LabelSelection.MergeLabelsSpecify)
            {
                //Specify
                var listRowNumbers = GetRange(rangeTextBox.Text, 1, DataGridData.AllItems.Count);
                if (listRowNumbers == null) return records;

                // Empty or blank text parses to an empty list rather than null, so this check is
                // what makes an empty box return null to the caller instead of an empty list.
                if (string.IsNullOrWhiteSpace(rangeTextBox.Text))
                {
                    //return null as no range specified
                    return null;
                }

                foreach (var rowNumber in listRowNumbers)
                {
                    for (var i = 0; i < qtyEachLabel; i++)
                        records.Add(new RowNumberWithPrintQuantity(rowNumber - 1, 1));
                }
            }

            return records;
        }

        /// <summary>
        /// Yields every integer from start to end inclusive, counting down when start is greater:
        /// (5, 3) gives 5, 4, 3, and (2, 2) gives only 2. The end test follows the yield so that
        /// the end value itself is produced.
        /// </summary>
        private static IEnumerable<int> GetRange(int start, int end)
        {
            int step = start > end ? -1 : 1;

            for (int i = start; ; i += step)
            {
                yield return i;
                if (i == end) break;
            }
        }
        private static bool IsWithinValidRange(int theNumber, int minNumber, int maxNumber)
        {
            return theNumber >= minNumber && theNumber <= maxNumber;
        }

        /// <summary>
        /// Parses a comma list of row numbers and dash ranges into a flat list, in typed order with
        /// duplicates kept. Any part that is neither a number nor a range, or any bound outside
        /// minNumber to maxNumber, makes the whole result null. Example with max 20: "1-3, 10, 5-4"
        /// gives 1, 2, 3, 10, 5, 4; "1-30" gives null; empty text gives an empty list.
        /// </summary>
        private static List<int> GetRange(string numbers, int minNumber, int maxNumber)
        {
            var rangeList = new List<int>();
            string[] splitList = numbers.Split(new[] { ',' });
            // The optional minus signs let negative bounds be read, so they are rejected by the
            // range check instead of failing the match.
            // Anchored, so a part must be exactly two numbers joined by one dash.
            var regViaRange = new Regex(@"^(-?\d+)-(-?\d+)$");
            foreach (string s in splitList)
            {
                if (string.IsNullOrWhiteSpace(s)) { continue; }
                string trimmedString = s.Trim();
                // A single number is tried first, so "-3" parses here as an int and is then
                // rejected by the range check.
                if (int.TryParse(trimmedString, out int singleNumber))
                {
                    if (!IsWithinValidRange(singleNumber, minNumber, maxNumber)) return null;
                    rangeList.Add(singleNumber);
                }
                else if (regViaRange.IsMatch(trimmedString))
                {
                    Match mRange = regViaRange.Match(trimmedString);
                    // A bound too long for an int is out of range like any other.
                    if (!int.TryParse(mRange.Groups[1].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out int start) ||
                        !int.TryParse(mRange.Groups[2].Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out int stop)) return null;

                    if (!IsWithinValidRange(start, minNumber, maxNumber) || !IsWithinValidRange(stop, minNumber, maxNumber)) return null;

                    // A descending range is added in descending order.
                    rangeList.AddRange(GetRange(start, stop));
                }
                else return null;
            }

            return rangeList;
        }

        private void LabelSelectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while events are off and when nothing is selected yet.
            if (!_fireEvents) return;
            BigComboWithLabelSelection selected = LabelSelectionComboBox.SelectedItem as BigComboWithLabelSelection;
            if (selected is null) return;
            var labelSelection = selected.EnumValue;
            // Switching to a merge that specifies records fills the range box from the rows
            // selected in the table.
            if (labelSelection == LabelSelection.Merge &&
                ((BigComboWithLabelSelection)MergeSelectionComboBox.SelectedItem).EnumValue == LabelSelection.MergeLabelsSpecify)
                rangeTextBox.Text = DataGridData.GetSelectedRowsRangeAsText();
            UpdatingEvent(null, null);
        }

        /// <summary>
        /// Updates the spinner limits when another label layout is chosen, in the same way as
        /// OnLoaded: row up to Down, column up to Across.
        /// </summary>
        public void SetLabelLayout(LabelLayout selectedLabel)
        {
            startLabelRowSpinner.Maximum = selectedLabel.Down ;
            startLabelColumnSpinner.Maximum = selectedLabel.Across ;
        }

        private void btnImportExcel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the backstage before importing, then refreshes so the no-data warning and the
            // options reflect the new table.
            if (!_fireEvents) return;
            ((TheMainWindow)Application.Current.MainWindow).TheBackstage.IsOpen = false;
            ((TheMainWindow)Application.Current.MainWindow).ImportFromExcel();
            UpdatingEvent(null, null);
        }

        private void btnImportAccess_Click(object sender, RoutedEventArgs e)
        {
            if (!_fireEvents) return;
            ((TheMainWindow)Application.Current.MainWindow).TheBackstage.IsOpen = false;
            ((TheMainWindow)Application.Current.MainWindow).ImportFromAccess();
            UpdatingEvent(null, null);
        }

        private void rangeTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Validates the range when the box loses focus. An empty box, or text GetRange
            // rejects, shows the expected format and is then reset to the table's selected rows.
            if (!_fireEvents) return;
            //verify text is correct
            var listRowNumbers = GetRange(rangeTextBox.Text, 1, DataGridData.AllItems.Count);
            if (!string.IsNullOrWhiteSpace(rangeTextBox.Text)&& listRowNumbers != null) return;
            MessageBox.Show($"Please enter a valid range between {1} and {DataGridData.AllItems.Count} in the following format: \n1-4, 10, 20-25");
            rangeTextBox.Text = DataGridData.GetSelectedRowsRangeAsText();
        }

        private void MergeSelectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike UpdatingEvent, this handler and the three below save the choice even while
            // _fireEvents is false.
            TheAppWindow.TheDocument.FileSettings.PrintMergeSelection = ((BigComboWithLabelSelection)MergeSelectionComboBox.SelectedItem).EnumValue;
            UpdatingEvent(null, null);
        }

        private void MergeQuantityComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TheAppWindow.TheDocument.FileSettings.PrintMergeQuantitySelection = ((BigComboWithMergePrintQuantity)MergeQuantityComboBox.SelectedItem).EnumValue;
            UpdatingEvent(null, null);
        }

        private void QtyColumnCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores null when the selection is cleared.
            TheAppWindow.TheDocument.FileSettings.PrintQuantityColumn = qtyColumnCombo.SelectedItem?.ToString();
            UpdatingEvent(null, null);
        }

        private void PrintDirectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TheAppWindow.TheDocument.FileSettings.PrintDirectionSelection = ((BigComboWithPrintDirection)PrintDirectionComboBox.SelectedItem).EnumValue;
            UpdatingEvent(null, null);
        }
    }
}
