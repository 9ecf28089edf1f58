// Stand-in for Fluent.Ribbon's RibbonGroupBox: a HeaderedItemsControl laying its items out in columns above its Header.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class RibbonGroupBox : HeaderedItemsControl
    {
        static RibbonGroupBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
            FocusableProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(false));
        }
    }
}
