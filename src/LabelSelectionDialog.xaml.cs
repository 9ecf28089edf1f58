using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace SynoDor
{
    /// <summary>
    /// Interaction logic for LabelSelectionDialog.xaml
    /// </summary>
    internal partial class LabelSelectionDialog : Window
    {
        /// <summary>
        /// Starts as the layout passed to the constructor and is overwritten whenever a list row is
        /// selected or Add/Edit is pressed. After OK it holds the selected row, or null when
        /// nothing was selected, in which case DialogResult is left unset.
        /// </summary>
        public LabelLayout SelectedLabelLayout { get; private set; }

        // Private members ---------------------------
        private ICollectionView _collectionView;
        /// <summary>
        /// Created on the first keystroke and reused afterwards, so only one pending search exists
        /// at a time.
        /// </summary>
        private DispatcherTimer _timer;

        // Constructor(s)
        public LabelSelectionDialog(LabelLayout currentLayout)
        {
            InitializeComponent();

            // Only the Name is used, to preselect the matching row once the window has loaded. A
            // null layout would make that lookup throw.
            this.SelectedLabelLayout = currentLayout;
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadEverything();
        }

        private void LoadEverything()
        {
            var acrossSortedSet = new SortedSet<int>();
            var downSortedSet = new SortedSet<int>();
            var paperNameSortedSet = new SortedSet<string>();
            // LoadAllLabels returns null when the connection fails to open, and the loop below
            // would then throw.
            var labels = LabelsList.LoadAllLabels();

            // Get various sets for filtering
            foreach (var label in labels)
            {
                // Get list for labels across and labels down and paper sizes
                downSortedSet.Add(label.Down);
                // SortedSet drops duplicates, so each combo box lists every distinct value once,
                // in ascending order.
                acrossSortedSet.Add(label.Across);
                paperNameSortedSet.Add(label.PaperName);
            }

            // Finally, add stuff to listviews/comboboxes and filter
            _collectionView = CollectionViewSource.GetDefaultView(labels);
            // Binding to the default view lets both the combo filters and the text search replace
            // _collectionView.Filter without touching the underlying collection.
            this.labelsListBox.ItemsSource = _collectionView;
            this.cboLabelsAcross.ItemsSource = new ObservableCollection<int>(acrossSortedSet);
            this.cboLabelsDown.ItemsSource   = new ObservableCollection<int>(downSortedSet);
            this.cboPageSize.ItemsSource     = new ObservableCollection<string>(paperNameSortedSet);

            // Select existing item if it exists
            bool itemWasSelected = SelectCurrentItemIfFound();
            // With no match the preview pane shows a prompt instead of a stale drawing.
            if (!itemWasSelected) DrawEmptyText();
        }

        /// <summary>
        /// Finds current label and selects it, scrolling into view if need be
        /// </summary>
        /// <returns>True if the label was found and selected, False if it was not and therefore nothing was selected</returns>
        private bool SelectCurrentItemIfFound()
        {
            for (int i = 0; i < this.labelsListBox.Items.Count; i++)
            {
                var label = this.labelsListBox.Items[i] as LabelLayout;
                // A row that is not a LabelLayout also counts as a match and gets selected.
                if (label == null || label.Name == SelectedLabelLayout.Name)
                {
                    // Scrolling first brings the row into view before it is selected and focused.
                    this.labelsListBox.ScrollIntoView(this.labelsListBox.Items[i]);
                    labelsListBox.SelectedIndex = i;
                    this.labelsListBox.Focus();
                    return true;
                }
            }
            return false;
        }

        private void lstLabels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedLabelLayout = this.labelsListBox.SelectedItem as LabelLayout;

            // An empty label will be shown when user attempts a filter that doesn't have an associated label
            if (selectedLabelLayout == null)
            {
                // This happens when a filter leaves nothing selected, so the old preview is
                // cleared.
                DrawEmptyText();
                return;
            }
                
            SelectedLabelLayout = selectedLabelLayout;

            // Draw the preview
            DrawLabelPreview(selectedLabelLayout);

            // Update the description
            SetDescriptionText(selectedLabelLayout);

            // Show the edit/delete stuff
            if (selectedLabelLayout.MfgEnum == MfgEnum.Custom)
            {
                // Only custom layouts can be edited or deleted. Hidden, rather than Collapsed,
                // keeps the Add button in the same place.
                this.cmdEdit.Visibility = Visibility.Visible;
                this.cmdDelete.Visibility = Visibility.Visible;
            }
            else
            {
                this.cmdEdit.Visibility = Visibility.Hidden;
                this.cmdDelete.Visibility = Visibility.Hidden;
            }
        }

        private void DrawLabelPreview(LabelLayout layout)
        {
            // DrawEmptyText replaces the border's child, so the viewbox has to be put back before
            // drawing.
            theBorder.Child = theViewBox;

            // Draw the thing in the preview pane
            double ratio = this.labelPreviewCanvas.Height / MyMath.InchesToDiu(layout.PageHeight);
            // The canvas height stays at 300 and the width follows the page's aspect ratio. For
            // example, an 8.5 x 11 page gives a width of 300 * 8.5 / 11, about 232.
            this.labelPreviewCanvas.Width = MyMath.InchesToDiu(layout.PageWidth) * ratio;
            this.labelPreviewCanvas.Children.Clear();
            // The scale transform keeps the preview in full-size units, and the Viewbox then fits
            // the canvas into the pane.
            this.labelPreviewCanvas.Children.Add(new LabelPreview(layout, false) { LayoutTransform = new ScaleTransform(ratio, ratio) });
        }

        private void SetDescriptionText(LabelLayout layout)
        {
            description1.Text = layout.Mfg + " " + layout.Name + " " + layout.Description;
            description2.Text = layout.LabelsPerPage.ToString() + " Per Sheet";
            if (layout.LabelsPerPage > 1)
            {
                // The column count decides singular or plural; the row count is printed as is.
                string extra = layout.Across > 1 ? " Columns" : " Column";
                description2.Text += " (" + layout.Across.ToString() + extra + " of " + layout.Down.ToString() + ")";
            }
            // Sizes are rounded to three decimals for display and formatted with the current
            // culture.
            description3.Text = "Label Size: " + Math.Round(layout.LabelWidth, 3).ToString() + " x " + Math.Round(layout.LabelHeight, 3).ToString() + "\"";
            description4.Text = "Sheet Size: " + Math.Round(layout.PageWidth, 3).ToString() + " x " + Math.Round(layout.PageHeight, 3).ToString() + "\"";
        }

        private void DrawEmptyText()
        {
            var tb = new TextBlock() { Text = @"Select a label from the list to continue" };;

            theBorder.Child = tb;
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.HorizontalAlignment = HorizontalAlignment.Center;
        }

        private void cboPageSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void cboLabelsAcross_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void cboLabelsDown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            // Predicate for paper size filter
            bool paperIsFiltered = false;
            // Each combo box with a selection adds one condition, and together they combine as
            // AND. Combos left empty do not restrict anything.
            Predicate<object> predPaperSize = null;
            if (cboPageSize.SelectedItem != null)
            {
                predPaperSize = new Predicate<object>((object o) => { return ((o as LabelLayout).PaperName == (string)cboPageSize.SelectedItem); });
                paperIsFiltered = true;
            }

            // Predicate for across filter
            bool acrossIsFiltered = false;
            Predicate<object> predAcross = null;
            if (cboLabelsAcross.SelectedItem != null)
            {
                predAcross = new Predicate<object>((object o) => { return ((o as LabelLayout).Across == (int)cboLabelsAcross.SelectedItem); });
                acrossIsFiltered = true;
            }

            // Predicate for down filter
            bool downIsFiltered = false;
            Predicate<object> predDown = null;
            if (cboLabelsDown.SelectedItem != null)
            {
                predDown = new Predicate<object>((object o) => { return ((o as LabelLayout).Down == (int)cboLabelsDown.SelectedItem); });
                downIsFiltered = true;
            }

            // Determine which composite to return
            Predicate<Object> pred = null;
            if (paperIsFiltered && acrossIsFiltered && downIsFiltered)
            {
                // Every combination of the three flags has a branch. When none is set, pred stays
                // null, which clears the filter.
                pred = (object o) => { return predPaperSize(o) && predAcross(o) && predDown(o); };
            }
            else if (paperIsFiltered && acrossIsFiltered)
            {
                pred = (object o) => { return predPaperSize(o) && predAcross(o); };
            }
            else if (paperIsFiltered && downIsFiltered)
            {
                pred = (object o) => { return predPaperSize(o) && predDown(o); };
            }
            else if (paperIsFiltered)
            {
                pred = predPaperSize;
            }
            else if (acrossIsFiltered && downIsFiltered)
            {
                pred = (object o) => { return predAcross(o) && predDown(o); };
            }
            else if (acrossIsFiltered)
            {
                pred = predAcross;
            }
            else if (downIsFiltered)
            {
                pred = predDown;
            }

            // Assigning a new filter replaces any text search filter set by TimerOnTick, and the
            // reverse also holds.
            _collectionView.Filter = pred;
        }

        /// <summary>
        /// Handle the "OK" button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            SelectAndClose();
        }

        private void SelectAndClose()
        {
            this.SelectedLabelLayout = this.labelsListBox.SelectedItem as LabelLayout;
            if (SelectedLabelLayout != null) DialogResult = true;
            Close();
        }

        private void cmdAdd_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedLabelLayout = this.labelsListBox.SelectedItem as LabelLayout;

            var labelDialog = new CreateLabelDialog(SelectedLabelLayout, false) { Owner = this };
            if (labelDialog.ShowDialog() == true)
            {
                LoadEverything();
                // This assumes the new or edited row ends up last in the reloaded, unsorted list.
                // If a filter leaves the view empty, Items[-1] throws.
                this.labelsListBox.ScrollIntoView(this.labelsListBox.Items[this.labelsListBox.Items.Count - 1]);
                labelsListBox.SelectedIndex = this.labelsListBox.Items.Count - 1;
                this.labelsListBox.Focus();
            }
        }

        private void cmdEdit_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedLabelLayout = this.labelsListBox.SelectedItem as LabelLayout;
            var labelDialog = new CreateLabelDialog(SelectedLabelLayout, true) { Owner = this };
            if (labelDialog.ShowDialog() == true)
            {
                LoadEverything();
                this.labelsListBox.ScrollIntoView(this.labelsListBox.Items[this.labelsListBox.Items.Count - 1]);
                labelsListBox.SelectedIndex = this.labelsListBox.Items.Count - 1;
                this.labelsListBox.Focus();
            }
        }

        private void cmdDelete_Click(object sender, RoutedEventArgs e)
        {
            var itemToDelete = this.labelsListBox.SelectedItem as LabelLayout;
            if (itemToDelete == null) return;
            if (LabelsList.DeleteLabelLayout(itemToDelete.Id)) LoadEverything();
        }

        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_timer == null)
            {
                // The 300 ms debounce means filtering runs only after typing pauses.
                _timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, 300)};
                _timer.Tick += TimerOnTick;
            }

            // Stopping and restarting the timer resets the countdown on every keystroke.
            _timer.Stop();
            _timer.Tag = (sender as TextBox).Text;
            _timer.Start();
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            var searchStr = txtSearch.Text;
            // The search reads the box's current text, not Tag. Matching is a case-insensitive
            // substring test against each layout's ToString.
            _collectionView.Filter = o => (o as LabelLayout).ToString().Contains(searchStr, StringComparison.InvariantCultureIgnoreCase);

            _timer?.Stop();
        }
    }
}
