// Stand-in for Fluent.Ribbon's ComboBox: a WPF ComboBox whose template (Themes/Generic.xaml) shows a Header label to its left.
using System.Windows;

namespace Fluent
{
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(ComboBox), new PropertyMetadata(null));

        static ComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBox), new FrameworkPropertyMetadata(typeof(ComboBox)));
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }
}
