// Stand-in for Fluent.Ribbon's Gallery: a plain WPF ListBox.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    [ContentProperty("Items")]
    public class Gallery : ListBox
    {
    }
}
