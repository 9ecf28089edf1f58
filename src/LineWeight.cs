#region Using Directives

using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace SynoDor
{
    /// <summary>
    /// Provides public access to the fields held for each LineWeight item.
    /// </summary>

    internal class LineWeight
    {
        #region Properties

        public double Weight { get; set; }
        /// <summary>
        /// The "#" digits drop zeros, so 0.5 shows as ".5 pt", 2 as "2 pt" and 1.255 as "1.26 pt".
        /// </summary>
        public string WeightFormatted => Weight.ToString("#.## pt");

        public Image LineImage { get; set; }
        /// <summary>
        /// LineImage must be set before the template binds to this property.
        /// </summary>
        public ImageSource LineImageSource => LineImage.Source;

        #endregion
    }
}
