using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SynoDor
{
    /// <summary>
    /// Lowers each selected object below the nearest lower object it overlaps, or below the next
    /// lower one if none overlaps.
    /// </summary>
    internal class ArrangeSendBackwardUndo : ArrangeUndo
    {
        public override string Name => "Send Backward";

        public ArrangeSendBackwardUndo(MyCanvas myCanvas) : base(myCanvas)
        {
            foreach (var item in myCanvas.TheCanvasSelection.SelectedCanvasObjects)
            {
                var listPosOfItemUnder = ListPositionOfFirstItemUnder(item);
                if (listPosOfItemUnder != null)
                    MoveObjectDownToListPos(item, listPosOfItemUnder.Value);
            }
        }

        private int? ListPositionOfFirstItemUnder(ACanvasObject item)
        {
            // We have to go through the ZIndexes rather than the selected canvas items, because they might be in any z-order
            var zindex = Panel.GetZIndex(item);
            // Descending, so the closest lower z-index is tried first.
            var belowZIndexes = ZIndexesBefore.Where(e => e < zindex).OrderByDescending(e => e).ToList();

            var itemRect = GetObjectRect(item);
            var all = GetCanvasObjects(_guidsOfAllItems);
            foreach (var down in belowZIndexes)
            {
                var intersectionPos = FindItemWithZIndexOf(down);
                if (intersectionPos == null)
                    continue;

                // See if they intersect, because we don't want items that have the same ZIndex but don't slide over each other.
                if (itemRect.IntersectsWith(GetObjectRect(all[intersectionPos.Value])))
                    return intersectionPos;
            }

            // If no item below intersects it, just return the first item below regardless of intersection. Or null.
            return belowZIndexes.Any() ? FindItemWithZIndexOf(belowZIndexes[0]) : null;
        }
    }
}
