/*
 * Snapshots the z-index of every canvas object, not just the selection, in a list parallel to
 * _guidsOfAllItems. Subclass constructors then compute a new ordering in ZIndexesAfter. Do writes
 * ZIndexesAfter to each object and Undo writes ZIndexesBefore, both by position in the resolved
 * list. Every write also sets the z-order of that object's moving adorner.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;

namespace SynoDor
{
    internal abstract class ArrangeUndo : AnUndo
    {
        /// <summary>
        /// Fixed after construction. The Move methods take their targets from it, so targets always
        /// refer to the original ordering.
        /// </summary>
        protected List<int> ZIndexesBefore { get; }
        /// <summary>
        /// Working copy that the Move methods shift and overwrite.
        /// </summary>
        private List<int> ZIndexesAfter { get; }
        protected readonly List<string> _guidsOfAllItems = new List<string>();

        protected ArrangeUndo(MyCanvas canvas) : base(canvas, FilterCanvasObjects.All)
        {
            var all = new List<ACanvasObject>(canvas.GetAllCanvasObjects());

            foreach (var item in all)
                _guidsOfAllItems.Add(item.Guid);

            ZIndexesBefore = new List<int>();
            foreach (var item in all)
                ZIndexesBefore.Add(Panel.GetZIndex(item));

            // A separate copy, so changes made by the Move methods leave the before-snapshot
            // intact.
            ZIndexesAfter = new List<int>(ZIndexesBefore);
        }

        private void SetZIndexes(ACanvasObject canvasObject, int zIndex)
        {
            Panel.SetZIndex(canvasObject, zIndex);

            var adornerLayer = AdornerLayer.GetAdornerLayer(canvasObject);
            // Calls the non-public SetAdornerZOrder of the WPF AdornerLayer through reflection, so
            // the moving adorner gets the same z-order as its object.
            var m = adornerLayer.GetType().GetMethod("SetAdornerZOrder", BindingFlags.Instance | BindingFlags.NonPublic);
            m.Invoke(adornerLayer, new object[] { canvasObject.TheMovingAdorner, zIndex });
        }

        public override void Do()
        {
            var all = GetCanvasObjects(_guidsOfAllItems);

            for (var i = 0; i < all.Count; i++)
                SetZIndexes(all[i], ZIndexesAfter[i]);
        }

        public override void Undo()
        {
            var all = GetCanvasObjects(_guidsOfAllItems);

            for (var i = 0; i < all.Count; i++)
                SetZIndexes(all[i], ZIndexesBefore[i]);
        }

        /// <summary>
        /// Example: z-indexes A0 B1 C2 D3, with B moved to the slot of D (3). The loop lowers every
        /// entry from 1 to 3, giving A0 B0 C1 D2. B is then set to 3, giving A0 B3 C1 D2.
        /// </summary>
        protected void MoveObjectUpToListPos(ACanvasObject selectedItem, int listPosOfItemAbove)
        {
            var zindexOfSelectedItem = Panel.GetZIndex(selectedItem);
            // Found by guid, because another object can share the selected object's z-index.
            var selectedItemListPos = _guidsOfAllItems.IndexOf(selectedItem.Guid);

            for (var i = 0; i < ZIndexesBefore.Count; ++i)
            {
                // The lower bound is the selected object's live z-index, and the upper bound is
                // the target's original z-index.
                if (ZIndexesAfter[i] >= zindexOfSelectedItem && ZIndexesAfter[i] <= ZIndexesBefore[listPosOfItemAbove])
                    --ZIndexesAfter[i];
            }

            // A GUID missing from the list means only the shift is applied.
            if (selectedItemListPos >= 0)
                ZIndexesAfter[selectedItemListPos] = ZIndexesBefore[listPosOfItemAbove];
        }

        /// <summary>
        /// Example: z-indexes A0 B1 C2 D3, with C moved to the slot of A (0). The loop raises every
        /// entry from 0 to 2, giving A1 B2 C3 D3. C is then set to 0, giving A1 B2 C0 D3.
        /// </summary>
        protected void MoveObjectDownToListPos(ACanvasObject selectedItem, int listPosOfItemBelow)
        {
            var zindexOfSelectedItem = Panel.GetZIndex(selectedItem);
            // Found by guid, because another object can share the selected object's z-index.
            var selectedItemListPos = _guidsOfAllItems.IndexOf(selectedItem.Guid);

            for (var i = 0; i < ZIndexesBefore.Count; ++i)
            {
                if (ZIndexesAfter[i] <= zindexOfSelectedItem && ZIndexesAfter[i] >= ZIndexesBefore[listPosOfItemBelow])
                    ++ZIndexesAfter[i];
            }

            if (selectedItemListPos >= 0)
                ZIndexesAfter[selectedItemListPos] = ZIndexesBefore[listPosOfItemBelow];
        }

        /// <summary>
        /// Returns the first list position whose original z-index matches. With duplicate values
        /// only the first object is found, and null is returned when none match.
        /// </summary>
        protected int? FindItemWithZIndexOf(int zIndex)
        {
            for (var i = 0; i < ZIndexesBefore.Count; ++i)
            {
                if (ZIndexesBefore[i] == zIndex)
                    return i;
            } 
            return null;
        }

        protected Rect GetObjectRect(ACanvasObject canvasObject)
        {
            // Uses the unrotated Canvas.Left and Canvas.Top with Width and Height. Subclasses use
            // it for overlap tests between objects.
            return new Rect(Canvas.GetLeft(canvasObject), Canvas.GetTop(canvasObject), canvasObject.Width, canvasObject.Height);
        }
    }
}
