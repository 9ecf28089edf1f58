// Stand-in for Fluent.Ribbon's GroupSeparatorMenuItem: a non-clickable caption line between menu entries.
using System.Windows;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Header")]
    public class GroupSeparatorMenuItem : MenuItem
    {
        static GroupSeparatorMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupSeparatorMenuItem), new FrameworkPropertyMetadata(typeof(GroupSeparatorMenuItem)));
            FocusableProperty.OverrideMetadata(typeof(GroupSeparatorMenuItem), new FrameworkPropertyMetadata(false));
        }
    }
}
