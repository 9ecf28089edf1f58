/*
 * A Fluent ribbon drop-down button that picks a colour for one of four targets: text, shape fill,
 * shape outline or barcode. The WhichGallery property decides the target. Once the control has
 * loaded, the target sets the button icon and whether the outline-only menu entries appear. Each
 * colour the user picks is shown in the swatch and passed to the matching command on
 * TheMainWindow. Dash and line-weight picks go to the outline dash and thickness commands.
 */
#region Using Directives

using Fluent;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Button = Fluent.Button;
using DropDownButton = Fluent.DropDownButton;
using Window = System.Windows.Window;

#endregion

namespace SynoDor
{
    /// <summary>
    /// Interaction logic for ColorDropDownButton.xaml
    /// </summary>
    internal partial class ColorDropDownButton : DropDownButton
    {
        #region Properties

        /// <summary>
        /// This value is read when the control loads, to choose the icon and menu entries, and
        /// again on every colour change, to choose the command.
        /// </summary>
        public WhichColorGallery WhichGallery { get; set; }

        #endregion

        #region Constructor

        public ColorDropDownButton()
        {
            InitializeComponent();
            // Waiting for Loaded means properties assigned after the constructor runs, such as
            // WhichGallery set from XAML attributes, are already in place when the icon is chosen.
            Loaded += OnLoaded;
        }

        #endregion

        #region Private Methods

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Only OutlineColor shows the separator, thickness and dash entries; the other three
            // targets collapse them. Any value outside the four cases throws.
            switch (WhichGallery)
            {
                case WhichColorGallery.TextColor:
                    // The pack URI points at an image resource compiled into the SynoDor assembly.
                    imageIcon.Source =
                        new BitmapImage(new Uri($"pack://application:,,,/SynoDor;component/Resources/Icons/16/character_font_color.png"));
                    GroupSeparatorMenuItem.Visibility = Visibility.Collapsed;
                    ThicknessMenuItem.Visibility = Visibility.Collapsed;
                    DashesMenuItem.Visibility = Visibility.Collapsed;
                    break;
                case WhichColorGallery.BackgroundColor:
                    imageIcon.Source =
                        new BitmapImage(new Uri($"pack://application:,,,/SynoDor;component/Resources/Icons/16/tool_color_fill_A_16.png"));
                    GroupSeparatorMenuItem.Visibility = Visibility.Collapsed;
                    ThicknessMenuItem.Visibility = Visibility.Collapsed;
                    DashesMenuItem.Visibility = Visibility.Collapsed;
                    break;
                case WhichColorGallery.OutlineColor:
                    imageIcon.Source =
                        new BitmapImage(new Uri($"pack://application:,,,/SynoDor;component/Resources/Icons/16/tool_color_outline_A_16.png"));
                    GroupSeparatorMenuItem.Visibility = Visibility.Visible;
                    ThicknessMenuItem.Visibility = Visibility.Visible;
                    DashesMenuItem.Visibility = Visibility.Visible;
                    break;
                case WhichColorGallery.BarcodeColor:
                    imageIcon.Source =
                        new BitmapImage(new Uri($"pack://application:,,,/SynoDor;component/Resources/Icons/16/barcode_linear_16.png"));
                    GroupSeparatorMenuItem.Visibility = Visibility.Collapsed;
                    ThicknessMenuItem.Visibility = Visibility.Collapsed;
                    DashesMenuItem.Visibility = Visibility.Collapsed;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        private void ColorGallery_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            // When no colour is selected, SelectedColor is null and becomes Transparent. The
            // swatch then shows nothing, and the command still receives a colour value.
            Color color = TheColorGallery.SelectedColor ?? Colors.Transparent;

            var brush = new SolidColorBrush(color);
            // Freezing makes the brush immutable, so WPF does not track changes to it.
            brush.Freeze();

            colorRect.Fill = brush;

            // Each target maps to exactly one command, which gets the colour as its parameter and
            // a null command target.
            switch (WhichGallery)
            {
                case WhichColorGallery.TextColor:
                    TheMainWindow.SetTextColor.Execute(color, null);
                    break;
                case WhichColorGallery.BackgroundColor:
                    TheMainWindow.SetShapeFillColor.Execute(color, null);
                    break;
                case WhichColorGallery.OutlineColor:
                    TheMainWindow.SetShapeOutlineColor.Execute(color, null);
                    break;
                case WhichColorGallery.BarcodeColor:
                    TheMainWindow.SetBarcodeColor.Execute(color, null);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void DashesGallery_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is cleared. The type test skips any item that
            // is not a LineDash, so no command runs in either case.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is LineDash lineDash)
            {
                TheMainWindow.SetShapeOutlineDashes.Execute(lineDash.DashStyle, null);
            }
        }

        private void LineWeight_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is LineWeight lineWeight)
            {
                // The weight is sent as a plain double in points, matching the "pt" shown by
                // LineWeight.WeightFormatted.
                TheMainWindow.SetShapeOutlineThickness.Execute(lineWeight.Weight, null);
            }
        }


        #endregion
    }
}
