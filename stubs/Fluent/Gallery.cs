// Stand-in for Fluent.Ribbon's Gallery: a plain WPF ListBox whose items get some room around them,
// so that thin previews (a dashed line is 3 units high) stay apart and can be picked.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Items")]
    public class Gallery : ListBox
    {
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is ListBoxItem container) container.Padding = new Thickness(4);
        }
    }
}
