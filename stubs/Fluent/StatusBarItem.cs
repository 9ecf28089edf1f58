// Stand-in for Fluent.Ribbon's StatusBarItem: a plain WPF StatusBarItem.
namespace Fluent
{
    public class StatusBarItem : System.Windows.Controls.Primitives.StatusBarItem
    {
    }
}
