#region Using Directives

using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace SynoDor
{
    /// <summary>
    /// Provides public access to the fields held for each LineDash item.
    /// </summary>
    internal class LineDash
    {
        #region Properties

        public DashStyle DashStyle { get; set; }

        public Image Image { get; set; }

        /// <summary>
        /// Image must be set before the gallery template binds this, or reading Source fails.
        /// </summary>
        public ImageSource DashImageSource => Image.Source;

        #endregion
    }
}
