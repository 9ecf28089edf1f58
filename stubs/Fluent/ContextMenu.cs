// Stand-in for Fluent.Ribbon's ContextMenu: a plain WPF ContextMenu.
namespace Fluent
{
    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
    }
}
