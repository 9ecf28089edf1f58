// Stand-in for Fluent.Ribbon's CheckBox: a WPF CheckBox that shows its Header as content and does not take keyboard focus.
using System.Windows;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Header")]
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(CheckBox),
            new PropertyMetadata(null, (d, e) => ((CheckBox)d).Content = e.NewValue));

        static CheckBox()
        {
            FocusableProperty.OverrideMetadata(typeof(CheckBox), new FrameworkPropertyMetadata(false));
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }
}
