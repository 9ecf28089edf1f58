// Stand-in for Fluent.Ribbon's Button: a WPF Button that shows its Header as content and does not take keyboard focus.
using System.Windows;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Header")]
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(Button),
            new PropertyMetadata(null, (d, e) => ((Button)d).Content = e.NewValue));

        static Button()
        {
            FocusableProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(false));
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public RibbonControlSize Size { get; set; } = RibbonControlSize.Large;
    }
}
