// Stands in for Syncfusion.Windows.Tools.Controls.CheckListBoxItem: one entry of a CheckListBox, shown as a check
// box beside its Content; IsSelected is the ticked state.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Syncfusion.Windows.Tools.Controls;

public class CheckListBoxItem : ListBoxItem
{
    // A check box that mirrors the item's IsSelected; the list box handles the clicks.
    private static readonly DataTemplate CheckTemplate = CreateTemplate();

    public CheckListBoxItem()
    {
        ContentTemplate = CheckTemplate;
    }

    private static DataTemplate CreateTemplate()
    {
        var box = new FrameworkElementFactory(typeof(CheckBox));
        box.SetValue(UIElement.IsHitTestVisibleProperty, false);
        box.SetValue(UIElement.FocusableProperty, false);
        box.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsSelected))
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListBoxItem), 1),
            Mode = BindingMode.OneWay
        });
        box.SetBinding(ContentControl.ContentProperty, new Binding());
        var template = new DataTemplate { VisualTree = box };
        template.Seal();
        return template;
    }
}
