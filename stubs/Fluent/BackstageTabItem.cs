// Stand-in for Fluent.Ribbon's BackstageTabItem: a WPF TabItem (Header, IsSelected, Content).
using System.Windows.Controls;

namespace Fluent
{
    public class BackstageTabItem : TabItem
    {
    }
}
