// Stands in for Syncfusion.Windows.Tools.Controls.CheckListBox: a list box whose CheckListBoxItem entries are
// ticked or unticked by clicking them; a ticked item is a selected one.
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls;

public class CheckListBox : ListBox
{
    public CheckListBox()
    {
        // Clicking toggles one item without clearing the others.
        SelectionMode = SelectionMode.Multiple;
    }
}
