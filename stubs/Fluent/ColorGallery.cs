// Stand-in for Fluent.Ribbon's ColorGallery: a grid of colour swatches; clicking one sets SelectedColor,
// and every change of SelectedColor raises the routed SelectedColorChanged event.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Fluent
{
    public class ColorGallery : Control
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color?), typeof(ColorGallery),
            new PropertyMetadata(null, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorGallery));

        private static readonly Color[] Palette =
        {
            Colors.Transparent, Colors.White, Colors.Silver, Colors.Gray, Colors.DimGray,
            Colors.Black, Colors.SaddleBrown, Colors.Maroon, Colors.Navy, Colors.Indigo,
            Colors.Red, Colors.Orange, Colors.Gold, Colors.Yellow, Colors.LimeGreen,
            Colors.Green, Colors.Teal, Colors.DeepSkyBlue, Colors.Blue, Colors.Purple
        };

        static ColorGallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorGallery), new FrameworkPropertyMetadata(typeof(ColorGallery)));
            FocusableProperty.OverrideMetadata(typeof(ColorGallery), new FrameworkPropertyMetadata(false));
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add => AddHandler(SelectedColorChangedEvent, value);
            remove => RemoveHandler(SelectedColorChangedEvent, value);
        }

        public Color? SelectedColor
        {
            get => (Color?)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((ColorGallery)d).RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, d));

        // The template provides PART_Palette, a panel that receives one swatch per palette colour.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_Palette") is not Panel panel) return;
            panel.Children.Clear();
            foreach (var color in Palette)
            {
                var swatch = new Border
                {
                    Width = 14,
                    Height = 14,
                    Margin = new Thickness(1),
                    Background = new SolidColorBrush(color),
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1),
                    ToolTip = color == Colors.Transparent ? "No colour" : color.ToString()
                };
                swatch.MouseLeftButtonUp += (s, e) =>
                {
                    Pick(color);
                    e.Handled = true;
                };
                panel.Children.Add(swatch);
            }
        }

        // Picking the colour that is already selected still reports it, so the user can re-apply it.
        private void Pick(Color color)
        {
            if (SelectedColor == color) RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, this));
            else SelectedColor = color;
        }
    }
}
