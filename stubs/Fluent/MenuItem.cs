// Stand-in for Fluent.Ribbon's MenuItem: a plain WPF MenuItem whose XAML children are its Items.
// WPF opens a submenu only under a Menu or another MenuItem, so a header placed directly in a
// DropDownButton opens (and closes) its submenu on click here, closing the submenus of its siblings.
using System.Windows.Input;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Items")]
    public class MenuItem : System.Windows.Controls.MenuItem
    {
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (HasItems && ItemsControlFromItemContainer(this) is DropDownButton owner)
            {
                var open = !IsSubmenuOpen;
                owner.CloseSubmenus();
                IsSubmenuOpen = open;
                e.Handled = true;
                return;
            }
            base.OnMouseLeftButtonDown(e);
        }
    }
}
