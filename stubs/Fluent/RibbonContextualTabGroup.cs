// Stand-in for Fluent.Ribbon's RibbonContextualTabGroup: a coloured caption shown in the Ribbon's tab row.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class RibbonContextualTabGroup : Control
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(string), typeof(RibbonContextualTabGroup), new PropertyMetadata(null));

        static RibbonContextualTabGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonContextualTabGroup), new FrameworkPropertyMetadata(typeof(RibbonContextualTabGroup)));
            FocusableProperty.OverrideMetadata(typeof(RibbonContextualTabGroup), new FrameworkPropertyMetadata(false));
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }
}
