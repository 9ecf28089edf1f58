/*
 * Lets the user edit a copy of a label layout through spinners, a paper-size combo and two radio
 * buttons, redraws a scaled preview as the values change, and saves the result as a custom row in
 * the all_labels SQLite table. Window_Loaded fills the controls from the copy and only then sets
 * _initialValuesLoaded, so control events raised while loading change neither the copy nor the
 * preview. After loading, spn_ValueChanged clamps spinner edits, UpdatePreviewFromValues copies
 * them into SelectedLabelLayout, and DrawLabelPreview redraws. Saving reads the copy, the name box
 * and _paperSizeId, and stores across and down counts computed from the dimensions.
 */
using System.Data.SQLite;
using System.Windows;
using System.Windows.Media;
using Fluent;

namespace SynoDor
{


    /// <summary>
    /// Dialog used to modify/create a new label layout definition
    /// </summary>
    internal partial class CreateLabelDialog : Window
    {
        /// <summary>
        /// The working copy: UpdatePreviewFromValues writes spinner values into it and
        /// SaveToDatabase reads from it.
        /// </summary>
        public LabelLayout SelectedLabelLayout { get; set; }
        /// <summary>
        /// Set only in EnableDisablePageSizeBoxes, so it stays 0 until a paper-size selection has
        /// been handled.
        /// </summary>
        private int _paperSizeId = 0; // used by a db insert to determine the predefined paper sizes - 1 is Letter, 9 is A4, 1001 is custom size
        /// <summary>
        /// Copied from the layout in LoadValuesFromLayout; only the REPLACE statement uses it.
        /// </summary>
        private int _labelId; // if editing, the id of the record in the label layout table to replace
        private bool _editExistingLabel = false;
        /// <summary>
        /// Stays false until Window_Loaded has filled every control, so that the control events
        /// raised while loading skip clamping and copying.
        /// </summary>
        private bool _initialValuesLoaded;

        public CreateLabelDialog(LabelLayout currentLayout, bool editExisting = false)
        {
            InitializeComponent();
            // The dialog edits a copy, so closing it without saving leaves the caller's layout as
            // it was.
            SelectedLabelLayout = new LabelLayout(currentLayout);
            _editExistingLabel = editExisting;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The order of this list matters: EnableDisablePageSizeBoxes treats index 0 as Letter,
            // index 1 as A4 and any other index as custom.
            cboPaperSize.ItemsSource = new List<string>() { "Letter", "A4", "Custom" };
            LoadValuesFromLayout();
            DrawLabelPreview(SelectedLabelLayout);
            // Set last, so values assigned in LoadValuesFromLayout are not clamped and do not copy
            // half-filled spinners back into the layout.
            _initialValuesLoaded = true;
        }

        private void LoadValuesFromLayout()
        {
            _labelId = SelectedLabelLayout.Id;
            // A 1 by 1 layout counts as continuous. radioContinuous_Checked makes the label equal
            // to the paper with no margins or spacing, which saves as 1 across and 1 down, so the
            // choice survives a save and reload.
            if (SelectedLabelLayout.Across == 1 && SelectedLabelLayout.Down == 1)
                radioContinuous.IsChecked = true;
            else
                radioMultiple.IsChecked = true;

            // Any other paper name, for example Legal, is shown as Custom.
            if (SelectedLabelLayout.PaperName == "Letter")
                cboPaperSize.SelectedItem = "Letter";
            else if (SelectedLabelLayout.PaperName == "A4")
                cboPaperSize.SelectedItem = "A4";
            else
                cboPaperSize.SelectedItem = "Custom";

            // Assigned after the radio button and paper combo, so these stored values replace
            // whatever those selections put into the spinners, such as the fixed Letter size or
            // zeroed margins.
            spnLabelWidth.Value = SelectedLabelLayout.LabelWidth;
            spnLabelHeight.Value = SelectedLabelLayout.LabelHeight;
            spnPaperWidth.Value = SelectedLabelLayout.PageWidth;
            spnPaperHeight.Value = SelectedLabelLayout.PageHeight;
            spnSideMargin.Value = SelectedLabelLayout.SideMargin;
            spnTopMargin.Value = SelectedLabelLayout.TopMargin;
            spnHorizontalSpacing.Value = SelectedLabelLayout.HorizontalSpacing;
            spnVerticalSpacing.Value = SelectedLabelLayout.VerticalSpacing;
            spnCornerRadius.Value = SelectedLabelLayout.CornerRadius;
            // The name is only shown here; SaveToDatabase reads it back from txtName, not from the
            // layout.
            txtName.Text = SelectedLabelLayout.Name;
        }

        private void UpdatePreviewFromValues()
        {
            if(!_initialValuesLoaded) return;
            // Label size must be assigned before the spacing setters, because those setters store
            // the pitch as the current label size plus the spacing. For example, with an old width
            // of 2, a new width of 2.5 and a spacing of 0.25, this order gives a pitch of 2.75;
            // the reverse order would give 2.25.
            SelectedLabelLayout.LabelWidth = spnLabelWidth.Value;
            SelectedLabelLayout.LabelHeight = spnLabelHeight.Value;
            SelectedLabelLayout.PageWidth = spnPaperWidth.Value;
            SelectedLabelLayout.PageHeight = spnPaperHeight.Value;
            SelectedLabelLayout.SideMargin = spnSideMargin.Value;
            SelectedLabelLayout.TopMargin = spnTopMargin.Value;
            SelectedLabelLayout.HorizontalSpacing = spnHorizontalSpacing.Value;
            SelectedLabelLayout.VerticalSpacing = spnVerticalSpacing.Value;
            SelectedLabelLayout.CornerRadius = spnCornerRadius.Value;
            DrawLabelPreview(SelectedLabelLayout);
        }

        private void DrawLabelPreview(LabelLayout layout)
        {
            theBorder.Child = theViewBox;

            // The page is fitted to the canvas's fixed height and the canvas width follows the
            // page's aspect ratio. For example, with a canvas height of 300 and an 8.5 by 11 page,
            // the width becomes 300 × 8.5 / 11 ≈ 232 when the inch conversion is proportional.
            var scaleFactor = labelPreviewCanvas.Height / MyMath.InchesToDiu(layout.PageHeight);

            labelPreviewCanvas.Width = MyMath.InchesToDiu(layout.PageWidth) * scaleFactor;
            // Clearing the canvas first keeps exactly one preview on it after each redraw.
            labelPreviewCanvas.Children.Clear();

            // With isCustom set, the preview draws AcrossCalculated by DownCalculated labels, the
            // same counts SaveToDatabase stores.
            var label = new LabelPreview(layout, isCustom: true);
            // LayoutTransform scales the element's layout size as well as its drawing, so the
            // full-size page drawn in device-independent units fits the canvas.
            label.LayoutTransform = new ScaleTransform(scaleFactor, scaleFactor);


            labelPreviewCanvas.Children.Add(label);
        }

        private void spn_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Values set in code while the window loads (LoadValuesFromLayout) skip the clamping
            // and preview refresh; for custom paper the paper spinners are still 0 then.
            if (_initialValuesLoaded)
            {
                // In continuous mode the label always equals the paper, so an edit to a label
                // spinner is overwritten with the paper size.
                if (radioContinuous.IsChecked == true)
                {
                    spnLabelWidth.Value = spnPaperWidth.Value;
                    spnLabelHeight.Value = spnPaperHeight.Value;
                }
                else
                {
                    // The label is shrunk to fit between equal margins on both sides. For example,
                    // paper 8.5, side margin 0.25 and label 9: 9.5 exceeds 8.5, so the label
                    // becomes 8.0.
                    if ((spnLabelWidth.Value + spnSideMargin.Value * 2) > spnPaperWidth.Value)
                        spnLabelWidth.Value = spnPaperWidth.Value - (spnSideMargin.Value * 2);
                    // The top margin is doubled because the same margin is reserved at the bottom,
                    // matching DownCalculated.
                    if ((spnLabelHeight.Value + (spnTopMargin.Value * 2)) > spnPaperHeight.Value)
                        spnLabelHeight.Value = spnPaperHeight.Value - (spnTopMargin.Value * 2);
                }

                UpdatePreviewFromValues();
            }
        }

        private void cboPaperSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            EnableDisablePageSizeBoxes();
        }

        private void EnableDisablePageSizeBoxes()
        {
            switch (cboPaperSize.SelectedIndex)
            {
                case 0:
                    spnPaperHeight.IsEnabled = false;
                    spnPaperWidth.IsEnabled = false;
                    // During loading, LoadValuesFromLayout assigns the stored page size after
                    // setting the combo, so the stored size replaces these fixed values.
                    spnPaperWidth.Value = 8.5;
                    spnPaperHeight.Value = 11;
                    _paperSizeId = (int)PaperSize.Letter;
                    break;

                case 1:
                    spnPaperHeight.IsEnabled = false;
                    spnPaperWidth.IsEnabled = false;
                    spnPaperWidth.Value = 8.26771653;
                    spnPaperHeight.Value = 11.6929133;
                    _paperSizeId = (int)PaperSize.A4;
                    break;

                default:
                    // Custom leaves the current paper size in the spinners and lets the user
                    // change it.
                    spnPaperHeight.IsEnabled = true;
                    spnPaperWidth.IsEnabled = true;
                    // id 1001 corresponds to 'Custom' for paper size.
                    _paperSizeId = 1001;
                    break;
            }
        }

        private void ShowHideAllTextboxes(Visibility vis)
        {
            spnHorizontalSpacing.Visibility = vis;
            spnVerticalSpacing.Visibility = vis;

            GridLength rowHeight = GridLength.Auto;

            if (vis == Visibility.Visible)
                rowHeight = new GridLength(1, GridUnitType.Auto);
            else
                rowHeight = new GridLength(0);

            rowSideMargin.Height = rowHeight;
            rowTopMargin.Height = rowHeight;
            rowHorizontalPitch.Height = rowHeight;
            rowVerticalPitch.Height = rowHeight;
            rowLabelWidth.Height = rowHeight;
            rowLabelHeight.Height = rowHeight;
        }

        private void radioContinuous_Checked(object sender, RoutedEventArgs e)
        {
            ShowHideAllTextboxes(Visibility.Hidden);
            // With zero margins and spacing and the label equal to the paper, AcrossCalculated and
            // DownCalculated both come out as 1: one 8.5 label fits in 8.5, and no room is left
            // for a second.
            spnSideMargin.Value = 0;
            spnTopMargin.Value = 0;
            spnHorizontalSpacing.Value = 0;
            spnVerticalSpacing.Value = 0;
            spnLabelWidth.Value = spnPaperWidth.Value;
            spnLabelHeight.Value = spnPaperHeight.Value;
        }

        private void radioMultiple_Checked(object sender, RoutedEventArgs e)
        {
            ShowHideAllTextboxes(Visibility.Visible);
        }

        private void spnPaperWidth_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void SaveToDatabase()
        {
            using (var connection = new SQLiteConnection(UserSettings.SqliteConnectionString))
            {
                connection.Open();
                // A new row gets its id from the database.
                string sqlInsert = "INSERT INTO all_labels (mfg, label_name,paper_sizes_id,page_width,page_height, across, down, horz_pitch, vert_pitch, label_width,label_height,side_margin,top_margin,corner_radius,orientation_is_portrait) VALUES ( @mfg, @label_name, @paper_sizes_id, @page_width, @page_height, @across, @down, @horz_pitch, @vert_pitch, @label_width, @label_height, @side_margin, @top_margin, @corner_radius,@orientation_is_portrait)";

                if (_editExistingLabel)
                {
                    // In SQLite, REPLACE deletes any existing row with the same id before
                    // inserting, so the edited layout keeps its id.
                    sqlInsert = "REPLACE INTO all_labels (id, mfg, label_name,paper_sizes_id,page_width,page_height, across, down, horz_pitch, vert_pitch, label_width,label_height,side_margin,top_margin,corner_radius,orientation_is_portrait) VALUES (@id, @mfg, @label_name, @paper_sizes_id, @page_width, @page_height, @across, @down, @horz_pitch, @vert_pitch, @label_width, @label_height, @side_margin, @top_margin, @corner_radius,@orientation_is_portrait)";
                }

                using (SQLiteCommand command = new SQLiteCommand(sqlInsert, connection))
                {
                    // This parameter is bound for both statements, but only the REPLACE text
                    // refers to it.
                    command.Parameters.AddWithValue("id", _labelId);
                    // Every row saved from this dialog is recorded under the Custom manufacturer.
                    command.Parameters.AddWithValue("@mfg", (int)MfgEnum.Custom);
                    command.Parameters.AddWithValue("@label_name", txtName.Text);
                    command.Parameters.AddWithValue("@paper_sizes_id", _paperSizeId); 
                    command.Parameters.AddWithValue("@page_width", SelectedLabelLayout.PageWidth);
                    command.Parameters.AddWithValue("@page_height", SelectedLabelLayout.PageHeight);
                    // The counts are computed from the current dimensions, not taken from Across
                    // and Down, which UpdatePreviewFromValues never changes.
                    command.Parameters.AddWithValue("@across", SelectedLabelLayout.AcrossCalculated);
                    command.Parameters.AddWithValue("@down", SelectedLabelLayout.DownCalculated );
                    // The pitch values here were built by the spacing setters in
                    // UpdatePreviewFromValues.
                    command.Parameters.AddWithValue("@horz_pitch", SelectedLabelLayout.HorizontalPitch);
                    command.Parameters.AddWithValue("@vert_pitch", SelectedLabelLayout.VerticalPitch);
                    command.Parameters.AddWithValue("@label_width", SelectedLabelLayout.LabelWidth);
                    command.Parameters.AddWithValue("@label_height", SelectedLabelLayout.LabelHeight);
                    command.Parameters.AddWithValue("@side_margin", SelectedLabelLayout.SideMargin);
                    command.Parameters.AddWithValue("@top_margin", SelectedLabelLayout.TopMargin);
                    command.Parameters.AddWithValue("@corner_radius", SelectedLabelLayout.CornerRadius);
                    // custom labels are always stored as portrait
                    command.Parameters.AddWithValue("@orientation_is_portrait", 1);
                    command.ExecuteNonQuery();
                }

            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // If SaveToDatabase throws, DialogResult is never set and the dialog stays open.
            SaveToDatabase();
            DialogResult = true;
            this.Close();
        }
    }
}
