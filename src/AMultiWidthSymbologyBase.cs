using SynoDor.Serialization;
using System.Windows;
using System.Windows.Media;

namespace SynoDor
{
    /// <summary>
    /// Base class for all symbologies whose pattern digits give the element widths as multiples of the narrow bar
    /// </summary>
    internal abstract class AMultiWidthSymbologyBase : ASymbologyBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AMultiWidthSymbologyBase"/> class.
        /// </summary>
        /// <param name="bc">The barcode object.</param>
        protected AMultiWidthSymbologyBase(ABarcodeObject bc)
            : base(bc)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AMultiWidthSymbologyBase"/> class.
        /// </summary>
        /// <param name="copyFrom">The symbology to copy from</param>
        /// <param name="bc">The barcode object.</param>
        protected AMultiWidthSymbologyBase(AMultiWidthSymbologyBase copyFrom, ABarcodeObject bc)
            : base(copyFrom, bc)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AMultiWidthSymbologyBase" /> class.
        /// </summary>
        /// <param name="info">The deserialization information</param>
        protected AMultiWidthSymbologyBase(DbSerializeItemProperties info)
            : base(info)
        {
        }

        /// <summary>
        /// Gets the symbology information.
        /// </summary>
        /// <value>
        /// The symbology information.
        /// </value>
        public abstract override SymbologyInfo SymbologyInfo { get; }

        /// <summary>
        /// Builds the geometry.
        /// </summary>
        /// <returns>The geometry</returns>
        protected override Geometry BuildGeometry()
        {
            var ret = new StreamGeometry();
            using (StreamGeometryContext geometryContext = ret.Open())
            {
                double height = this.BarcodeHeight;
                double x = 0.0;
                // The pattern always begins with a bar.
                bool isBar = true;
                foreach (char c in ThePattern)
                {
                    var asdigit = MyMath.ToDigit(c);
                    double width = (XDimension * asdigit);
                    if (isBar)
                        DrawOneBarInStreamGeometry(geometryContext, x, width, height, 0.0d);

                    // Elements alternate bar, gap, bar, so the flag flips after every digit. Gaps
                    // are never drawn and only advance x.
                    isBar = !isBar;
                    // x moves by the full element width, whether bar or gap, so each bar starts
                    // where the previous element ended. For example, pattern "213" with XDimension
                    // 0.5 draws bars at 0 (width 1.0) and at 1.5 (width 1.5).
                    x += width;
                }
            }
            // Freezing makes the geometry read-only, so WPF can share it across threads without
            // change tracking.
            ret.Freeze();
            return ret;
        }

        /// <summary>
        /// Calculates the width in units of the narrow bar.
        /// </summary>
        /// <returns>The width</returns>
        protected override double CalculateWidthInNarrowBars()
        {
            double ret = 0;
            foreach (char c in ThePattern)
            {
                var nrNarrowBars = MyMath.ToDigit(c);
                // Bars and gaps both count, so "213" gives 6 narrow units and an empty pattern
                // gives 0.
                ret += (nrNarrowBars);
            }
            return ret;
        }
    }
}
