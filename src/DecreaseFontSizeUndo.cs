/*
 * Steps the font size of each object the HaveFontProperties filter yields down to a smaller entry
 * of the ribbon's size list. Sizes are converted from DIU to rounded points, both the old and the
 * new size are stored per object, and Do and Undo convert the stored points back to DIU.
 */
using System.Collections.Generic;
using System.Linq;

namespace SynoDor
{
    internal class DecreaseFontSizeUndo : AnUndo
    {
        private readonly List<double> _previousSizesPoints = new List<double>();
        private readonly List<double> _newSizesPoints = new List<double>();

        public DecreaseFontSizeUndo(MyCanvas canvas)
            : base(canvas, FilterCanvasObjects.HaveFontProperties)
        {
            var objects = GetCanvasObjects(null);
            foreach (var co in objects)
            {
                var s = MyMath.DiuToPointSizeRounded(((IHaveFontProperties)co).FontSizeInDIU);
                _previousSizesPoints.Add(s);
                // New sizes are computed once here, so a redo reapplies the same sizes instead of
                // stepping down again.
                _newSizesPoints.Add(GetNextSizeDown(s));
            }
        }

        private double GetNextSizeDown( double fromSizePoints)
        {
            var copyFontSizes = new List<double>(RibbonResources.FontSizesInPoints);
            copyFontSizes.Reverse();
            var max = copyFontSizes.Max();
            var min = copyFontSizes.Min();

            // Returns the first entry below the given size in the reversed list; with an ascending
            // list such as 8, 10, 12, a size of 11 gives 10.
            foreach (var f in copyFontSizes)
            {
                if (f < fromSizePoints)
                    return f;
            }

            if (fromSizePoints > max)
                return fromSizePoints + 10;
            // Reached only when no entry is smaller: a size below the smallest entry is raised to
            // it, and a size equal to it is returned unchanged.
            if (fromSizePoints < min)
                return min;

            return fromSizePoints;
        }

        public override string Name => "Decrease Font Size";

        public override void Do()
        {
            var objects = GetCanvasObjects(null);
            for (var i = 0; i < objects.Count; i++)
                ((IHaveFontProperties)objects[i]).FontSizeInDIU = MyMath.PointSizeToDiu(_newSizesPoints[i]);
        }

        public override void Undo()
        {
            var objects = GetCanvasObjects(null);
            for (var i = 0; i < objects.Count; i++)
                ((IHaveFontProperties)objects[i]).FontSizeInDIU = MyMath.PointSizeToDiu(_previousSizesPoints[i]);
        }
    }
}
