// Stand-in for Fluent.Ribbon's RibbonWindow: a plain WPF Window.
namespace Fluent
{
    public class RibbonWindow : System.Windows.Window
    {
    }
}
