// Stand-in for Fluent.Ribbon's MenuItem: a plain WPF MenuItem whose XAML children are its Items.
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Items")]
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }
}
