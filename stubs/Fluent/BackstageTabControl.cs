// Stand-in for Fluent.Ribbon's BackstageTabControl: a WPF TabControl with its tabs listed down the left side.
using System.Windows.Controls;

namespace Fluent
{
    public class BackstageTabControl : TabControl
    {
        public BackstageTabControl()
        {
            TabStripPlacement = Dock.Left;
        }
    }
}
