using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SynoDor
{
    /// <summary>
    /// Raises each selected object above the nearest higher object it overlaps, or above the next
    /// higher one if none overlaps.
    /// </summary>
    internal class ArrangeBringForwardUndo : ArrangeUndo
    {
        public override string Name => "Bring Forward";

        public ArrangeBringForwardUndo(MyCanvas myCanvas) : base(myCanvas)
        {
            foreach (var item in myCanvas.TheCanvasSelection.SelectedCanvasObjects)
            {
                var listPosOfItemAbove = ListPositionOfFirstItemAbove(item);
                if (listPosOfItemAbove != null)
                    MoveObjectUpToListPos(item, listPosOfItemAbove.Value);
            }
        }

        private int? ListPositionOfFirstItemAbove(ACanvasObject item)
        {
            // We have to go through the ZIndexes rather than the selected canvas items, because they might be in any z-order
            var zindex = Panel.GetZIndex(item);
            // Ascending, so the closest higher z-index is tried first.
            var aboveZIndexes = ZIndexesBefore.Where(e => e > zindex).OrderBy(e => e).ToList();

            // Indexed by list position, matching ZIndexesBefore, because both come from the same
            // ordered guid list.
            var all = GetCanvasObjects(_guidsOfAllItems);

            var itemRect = GetObjectRect(item);
            foreach (var up in aboveZIndexes)
            {
                var intersectionPos = FindItemWithZIndexOf(up);
                if (intersectionPos == null)
                    continue;

                // See if they intersect, because we don't want items that have the same ZIndex but don't slide over each other.
                if (itemRect.IntersectsWith(GetObjectRect(all[intersectionPos.Value])))
                    return intersectionPos;
            }

            // If no item above intersects it, just return the first item above regardless of intersection. Or null.
            return aboveZIndexes.Any() ? FindItemWithZIndexOf(aboveZIndexes[0]) : null;
        }
    }
}
