// Stand-in for Fluent.Ribbon's StatusBar: a plain WPF StatusBar.
namespace Fluent
{
    public class StatusBar : System.Windows.Controls.Primitives.StatusBar
    {
    }
}
