/*
 * Gives each selected object the highest z-index recorded before the change, shifting the objects
 * in between down by one.
 */
using System.Linq;

namespace SynoDor
{
    internal class ArrangeBringToFrontUndo : ArrangeUndo
    {
        public override string Name => "Bring To Front";

        public ArrangeBringToFrontUndo(MyCanvas myCanvas) : base(myCanvas)
        {
            // Pull it up to the max
            var maxListPos = FindItemWithZIndexOf(ZIndexesBefore.Max());
            // Null here means no recorded index equals the maximum. An empty canvas makes Max
            // throw before this line.
            if (maxListPos == null)
                return;

            // Each call edits ZIndexesAfter in place, so with several selected objects the shifts
            // add up. The canvas is untouched until Do.
            foreach (var item in myCanvas.TheCanvasSelection.SelectedCanvasObjects)
                MoveObjectUpToListPos(item, maxListPos.Value);
        }
    }
}
