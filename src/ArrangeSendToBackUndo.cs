/*
 * Gives each selected object the lowest z-index recorded before the change, shifting the objects
 * in between up by one.
 */
using System.Linq;

namespace SynoDor
{
    internal class ArrangeSendToBackUndo : ArrangeUndo
    {
        public override string Name => "Send To Back";

        public ArrangeSendToBackUndo(MyCanvas myCanvas) : base(myCanvas)
        {
            // Pull it down to the min
            var minListPos = FindItemWithZIndexOf(ZIndexesBefore.Min());
            // Null here means no recorded index equals the minimum. An empty canvas makes Min
            // throw first.
            if (minListPos == null)
                return;

            // The moves accumulate in ZIndexesAfter; nothing is applied until Do.
            foreach (var item in myCanvas.TheCanvasSelection.SelectedCanvasObjects)
                MoveObjectDownToListPos(item, minListPos.Value);
        }
    }
}
