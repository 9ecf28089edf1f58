/*
 * Moves the selected objects so they line up, and can put them back where they were. The
 * constructor does no moving. It records each object's rotated top-left position and works out the
 * target positions. Do then writes the targets and Undo writes back the recorded positions. Both
 * pair an object with its point by index, so the lists must stay in the same order as the objects.
 * One constructor lines objects up along an edge or centre line of their combined extent. The
 * other centres them inside a label rectangle along one axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SynoDor
{
    internal class AlignObjectsUndo : AnUndo
    {
        /// <summary>
        /// One point per object, in the order of the object list. Undo writes these back.
        /// </summary>
        private readonly List<Point> _beforeAlignmentPoints = new List<Point>();
        /// <summary>
        /// Filled by exactly one alignment helper during construction. Do reads it by the same
        /// index as the object list.
        /// </summary>
        private readonly List<Point> _alignedPoints = new List<Point>();

        public override string Name => "Align Objects";

        /// <summary>
        /// Targets are computed from the objects' geometry at this moment. The before-points are
        /// recorded first, so an unknown position value throws only after they exist.
        /// </summary>
        public AlignObjectsUndo(MyCanvas canvas, AlignObjectsPosition position) : base(canvas, FilterCanvasObjects.All)
        {
            var canvasObjects = GetCanvasObjects();

            foreach (var item in canvasObjects)
                _beforeAlignmentPoints.Add(new Point(item.GetLeftRotated(), item.GetTopRotated()));

            switch (position)
            {
                case AlignObjectsPosition.Left:
                    AlignLeft(canvasObjects);
                    break;
                case AlignObjectsPosition.Center:
                    AlignCenter(canvasObjects);
                    break;
                case AlignObjectsPosition.Right:
                    AlignRight(canvasObjects);
                    break;
                case AlignObjectsPosition.Top:
                    AlignTop(canvasObjects);
                    break;
                case AlignObjectsPosition.Middle:
                    AlignMiddle(canvasObjects);
                    break;
                case AlignObjectsPosition.Bottom:
                    AlignBottom(canvasObjects);
                    break;
                default:
                    // Any AlignObjectsPosition value without a case above ends construction with
                    // this exception.
                    throw new ArgumentOutOfRangeException(nameof(position), position, null);
            }
        }

        /// <summary>
        /// Centres the selection inside the label rectangle.
        /// </summary>
        public AlignObjectsUndo(MyCanvas canvas, Rect labelRect, bool centerHorz) : base(canvas, FilterCanvasObjects.All)
        {
            // Reads the selection directly instead of through GetCanvasObjects, so these points
            // follow the selection's own order.
            var canvasObjects = canvas.TheCanvasSelection.SelectedCanvasObjects;

            foreach (var item in canvasObjects)
                _beforeAlignmentPoints.Add(new Point(item.GetLeftRotated(), item.GetTopRotated()));

            // Only one axis is changed. The other coordinate keeps the object's current value.
            if (centerHorz)
                CenterInLabelHorz(canvasObjects, labelRect);
            else
                CenterInLabelVert(canvasObjects, labelRect);
        }

        public override void Do()
        {
            // The count and order of this list must match what the constructor recorded, because
            // index i ties each object to its target.
            var canvasObjects = GetCanvasObjects();

            for (var i = 0; i < canvasObjects.Count; i++)
            {
                canvasObjects[i].SetLeftRotated(_alignedPoints[i].X);
                canvasObjects[i].SetTopRotated(_alignedPoints[i].Y);
            }
        }

        public override void Undo()
        {
            // Same pairing as Do, but with the recorded original positions.
            var canvasObjects = GetCanvasObjects();

            for (var i = 0; i < canvasObjects.Count; i++)
            {
                canvasObjects[i].SetLeftRotated(_beforeAlignmentPoints[i].X);
                canvasObjects[i].SetTopRotated(_beforeAlignmentPoints[i].Y);
            }
        }

        private void AlignLeft(List<ACanvasObject> canvasObjects)
        {
            // For an empty list, Min throws InvalidOperationException.
            var minLeft = canvasObjects.Select(a => a.GetLeftRotated()).Min();

            // Only X changes; every object keeps its recorded top.
            foreach (var item in _beforeAlignmentPoints)
                _alignedPoints.Add(new Point(minLeft, item.Y));
        }

        private void AlignCenter(List<ACanvasObject> canvasObjects)
        {
            var minLeft = canvasObjects.Select(a => a.GetLeftRotated()).Min();
            var maxRight = canvasObjects.Select(a => a.GetLeftRotated() + a.GetWidthRotated()).Max();

            // Example: minLeft 10 and maxRight 110 give a centre line at 60, so an object 20 wide
            // gets left 50.
            var centerLine = minLeft + (maxRight - minLeft) / 2;

            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var alignedPoint = centerLine - canvasObjects[i].GetWidthRotated() / 2;
                _alignedPoints.Add(new Point(alignedPoint, _beforeAlignmentPoints[i].Y));
            }
        }

        private void AlignRight(List<ACanvasObject> canvasObjects)
        {
            var maxRight = canvasObjects.Select(a => a.GetLeftRotated() + a.GetWidthRotated()).Max();

            for (var i = 0; i < canvasObjects.Count; i++)
            {
                // Example: maxRight 200 and width 50 give left 150, which puts that object's right
                // edge at 200.
                var alignedPoint = maxRight - canvasObjects[i].GetWidthRotated();
                _alignedPoints.Add(new Point(alignedPoint, _beforeAlignmentPoints[i].Y));
            }
        }

        private void AlignTop(List<ACanvasObject> canvasObjects)
        {
            var minTop = canvasObjects.Select(a => a.GetTopRotated()).Min();

            // Only Y changes; every object keeps its recorded left.
            foreach (var item in _beforeAlignmentPoints)
                _alignedPoints.Add(new Point(item.X, minTop));
        }

        private void AlignMiddle(List<ACanvasObject> canvasObjects)
        {
            var minTop = canvasObjects.Select(a => a.GetTopRotated()).Min();
            var maxBottom = canvasObjects.Select(a => a.GetTopRotated() + a.GetHeightRotated()).Max();

            // Example: minTop 0 and maxBottom 80 give 40, so an object 30 high gets top 25.
            var centerLine = minTop + (maxBottom - minTop) / 2;

            for (var i = 0; i < canvasObjects.Count; i++)
            {
                var alignedPoint = centerLine - canvasObjects[i].GetHeightRotated() / 2;
                _alignedPoints.Add(new Point(_beforeAlignmentPoints[i].X, alignedPoint));
            }
        }

        private void AlignBottom(List<ACanvasObject> canvasObjects)
        {
            var maxBottom = canvasObjects.Select(a => a.GetTopRotated() + a.GetHeightRotated()).Max();

            for (var i = 0; i < canvasObjects.Count; i++)
            {
                // Each object's bottom edge lands on the lowest bottom in the group.
                var alignedPoint = maxBottom - canvasObjects[i].GetHeightRotated();
                _alignedPoints.Add(new Point(_beforeAlignmentPoints[i].X, alignedPoint));
            }
        }

        private void CenterInLabelHorz(List<ACanvasObject> canvasObjects, Rect labelRect)
        {
            // Example: a label with Left 0 and Width 300 gives a centre line at 150, so an object
            // 100 wide gets left 100.
            var centerLine = labelRect.Left + labelRect.Width / 2;

            foreach (var item in canvasObjects)
                _alignedPoints.Add(new Point(centerLine - item.GetWidthRotated() / 2, item.GetTopRotated()));
        }
        
        private void CenterInLabelVert(List<ACanvasObject> canvasObjects, Rect labelRect)
        {
            // Vertical counterpart: each object's middle is placed on the label's horizontal
            // centre line.
            var centerLine = labelRect.Top + labelRect.Height / 2;

            foreach (var item in canvasObjects)
                _alignedPoints.Add(new Point(item.GetLeftRotated(), centerLine - item.GetHeightRotated() / 2));
        }
    }
}
