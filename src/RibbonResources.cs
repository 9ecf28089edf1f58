using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Image = System.Windows.Controls.Image;

namespace SynoDor
{
    /// <summary>
    /// Shared lists for the ribbon drop-downs. The static constructor fills them all once, on first
    /// access to any member.
    /// </summary>
    static class RibbonResources
    {
        /// <summary>
        /// This is here for the DataContext binding that is used to control the drawing color of the items in the Drawing format tab
        /// Note that they are SRGB versions of the Color values from Color_Conversion.Colors
        /// defined to ensure that they will be somewhat close to the color the user may have been viewing when the file was created
        /// on another (unknown instrumented) device.
        /// </summary>

        static RibbonResources()
        {
            TheColors = new List<Color>
                            {
                                Color.FromRgb(255, 255, 255), //White
                                Color.FromRgb(0, 0, 2), //Black
                                Color.FromRgb(231, 231, 231), //LightGray
                                Color.FromRgb(66, 81, 104), //Slated blue
                                Color.FromRgb(90, 154, 215), //Cornflower Blue
                                Color.FromRgb(239, 123, 48), //Inferno orange
                                Color.FromRgb(165, 165, 165), //DarkGray
                                Color.FromRgb(255, 191, 6), //Cloth Gold(Golden Yellow)
                                Color.FromRgb(67, 118, 201), //Avatar
                                Color.FromRgb(111, 172, 77) //Piper( a pea)
                            };

            // The installed font families are sorted by name so the font list reads
            // alphabetically.
            SystemFonts = new List<FontFamily>(Fonts.SystemFontFamilies.OrderBy(f => f.ToString()));

            // The sizes are in points and in ascending order, and the size drop-down shows them in
            // this order.
            FontSizesInPoints = new List<double>
                                    {
                                        4, //Nobody should ever go down to here, but it could happen...
                                        5, 6, 7, 8, 9, 10, //The "usual suspects)
                                        11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 32, 36, 40, 44, 48, 60, 72, 84, 96, 108, 126, 144, //16 -144
                                    };

            // Each line weight carries a prebuilt 100 x 16 preview image, so opening the drop-down
            // draws nothing new.
            LineWeights = LoadLineWeights(); // we may as well load these as well as the colors as clicking on the drop down is 10 pixels
            LineDashes = LoadDashImages();

            //MRU list

           MruCollection mruCollection = new MruCollection();

            // The recent-files list is read once here. Later reads return this same list object.
            MruItemsList = mruCollection.RetrieveTheList();

        }

        /// <summary>
        /// The MRU List for placing on the Fluent Backstage
        /// </summary>

        public static List<MruItem> MruItemsList { get; }

        /// <summary>
        /// A list of color objects that will appear on the fly out list from the colors button
        /// </summary>
        public static List<Color> TheColors { get; private set; }

        /// <summary>
        /// All the fonts for the user to pick from
        /// </summary>
        public static List<FontFamily> SystemFonts { get; private set; }

        /// <summary>
        /// In all normally available sizes (odd ones are specifically added starting at 16 where it is most needed)
        /// </summary>
        public static List<double> FontSizesInPoints { get; private set; }

        /// <summary>
        /// Line weights for objects in the user defined encodable area
        /// </summary>
        public static List<LineWeight> LineWeights { get; private set; }

        /// <summary>
        /// Dash attributes are used on custom colored boxes around the Encodable Area
        /// </summary>
        public static List<LineDash> LineDashes { get; private set; }

        /// <summary>
        /// To allow visual differentiation
        /// </summary>
        /// <returns></returns>

        private static List<LineWeight> LoadLineWeights()
        {
            return new List<LineWeight>
                       {
                           //The users may not be "expert designers" (someone will post complaining shortly) so we only handle black

                           CreateLineWeight(1),
                           CreateLineWeight(1.5),
                           CreateLineWeight(2),
                           CreateLineWeight(2.5),
                           CreateLineWeight(3),
                           CreateLineWeight(3.5),
                           CreateLineWeight(4),
                           CreateLineWeight(4.5),
                           CreateLineWeight(5),
                           CreateLineWeight(5.5),
                           CreateLineWeight(6)
                       };
        }

        /// <summary>
        /// Creates a line weight image for eventual display on a current menu
        /// </summary>
        /// <param name="weight"></param>
        /// <returns></returns>
        private static LineWeight CreateLineWeight(double weight)
        {
            // The pen width is the weight itself, so a 2.5 entry previews as a 2.5-unit stroke.
            var blackPen = new Pen(Brushes.Black, weight);

            // The pen, drawing and image are frozen, which makes them read-only and lets them be
            // shared by every menu that uses the list.
            blackPen.Freeze();

            // The line runs at y = 8, which centres it vertically in the 16-high image.
            var theGeometryDrawing = new GeometryDrawing(null, blackPen, new LineGeometry(new Point(0, 8), new Point(100, 8)));

            theGeometryDrawing.Freeze();

            var theImage = new DrawingImage(theGeometryDrawing);

            theImage.Freeze();

            var theImageObject = new Image
                                     {
                                         Height = 16,
                                         Width = 100,
                                         Source = theImage
                                     };

            return new LineWeight {Weight = weight, LineImage = theImageObject};
        }

        /// <summary>
        /// I was unable to find a more direct way to implement this - wpf does not allow setting a different pen, or modifying the
        /// existing one.
        /// </summary>
        /// <returns></returns>

        private static List<LineDash> LoadDashImages()
        {
            var result = new List<LineDash>();

            result.Add(CreateImageWithDashStyle(DashStyles.Solid));
            result.Add(CreateImageWithDashStyle(DashStyles.Dash));
            result.Add(CreateImageWithDashStyle(DashStyles.Dot));
            result.Add(CreateImageWithDashStyle(DashStyles.DashDot));
            result.Add(CreateImageWithDashStyle(DashStyles.DashDotDot));
            // Dash array entries are multiples of the pen thickness. With the width 3 used below,
            // {5, 4} draws 15-unit dashes with 12-unit gaps.
            result.Add(CreateImageWithDashStyle(new double[] {5, 4}));
            result.Add(CreateImageWithDashStyle(new double[] {8, 3}));
            result.Add(CreateImageWithDashStyle(new double[] {4, 2, 0, 2}));
            result.Add(CreateImageWithDashStyle(new double[] {4, 2, 0, 2, 0, 2}));
            result.Add(CreateImageWithDashStyle(new double[] {8, 2, 0, 2}));
            return result;
        }

        /// <summary>
        /// Do the work of allowing us to actually have the dash array as an image
        /// </summary>
        /// <param name="dashes"></param>
        /// <returns></returns>

        static LineDash CreateImageWithDashStyle(double[] dashes)
        {
            // An offset of 0 starts each preview with the first dash. The style is frozen before
            // it is shared by the pen and the stored LineDash.
            var dashStyle = new DashStyle(dashes, 0);

            dashStyle.Freeze();

            return CreateImageWithDashStyle(dashStyle);
        }

        static LineDash CreateImageWithDashStyle(DashStyle dashStyle)
        {
            // Every dash preview uses the same 3-wide black pen, so the previews differ only in
            // dash pattern.
            var blackPen = new Pen(Brushes.Black, 3) {DashStyle = dashStyle};

            blackPen.Freeze();

            // The line is 120 long at y = 8, matching the 120 x 16 image that holds it.
            var theGeometryDrawing = new GeometryDrawing(null, blackPen, new LineGeometry(new Point(0, 8), new Point(120, 8)));

            theGeometryDrawing.Freeze();

            var theImage = new DrawingImage(theGeometryDrawing);

            theImage.Freeze();

            var theImageObject = new Image
                                     {
                                         Height = 16,
                                         Width = 120,
                                         Source = theImage
                                     };

            // The stored DashStyle is the same frozen instance the preview uses, so the chosen
            // style matches what was shown.
            return new LineDash {DashStyle = dashStyle, Image = theImageObject};
        }
    }
}
