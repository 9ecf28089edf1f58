// Stand-in for Fluent.Ribbon's ToggleButton: a WPF ToggleButton showing its Header; buttons sharing a
// GroupName inside the same Ribbon (or the same window, outside a ribbon) behave as one radio group.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace Fluent
{
    [ContentProperty("Header")]
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(ToggleButton),
            new PropertyMetadata(null, (d, e) => ((ToggleButton)d).Content = e.NewValue));

        static ToggleButton()
        {
            FocusableProperty.OverrideMetadata(typeof(ToggleButton), new FrameworkPropertyMetadata(false));
        }

        public ToggleButton()
        {
            // Header-less buttons (e.g. reference-point grids) stay big enough to click.
            MinWidth = 20;
            MinHeight = 20;
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public RibbonControlSize Size { get; set; } = RibbonControlSize.Large;

        public string GroupName { get; set; }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            if (string.IsNullOrEmpty(GroupName)) return;

            // The group's scope is the nearest Ribbon ancestor, or the top of the tree.
            DependencyObject scope = this;
            for (var parent = ParentOf(this); parent != null; parent = ParentOf(parent))
            {
                scope = parent;
                if (parent is Ribbon) break;
            }
            UncheckOthers(scope);
        }

        private static DependencyObject ParentOf(DependencyObject d) =>
            LogicalTreeHelper.GetParent(d) ?? (d is Visual ? VisualTreeHelper.GetParent(d) : null);

        // Walks the logical tree so buttons on tabs that are not currently shown are found too.
        private void UncheckOthers(DependencyObject node)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(node))
            {
                if (child is not DependencyObject d) continue;
                if (d is ToggleButton other && other != this && other.GroupName == GroupName)
                    other.IsChecked = false;
                UncheckOthers(d);
            }
        }
    }
}
