/*
 * Holds one label sheet's geometry in inches and derives from it label counts and label positions,
 * in device-independent units, on a page. Spacing is not stored: HorizontalSpacing and
 * VerticalSpacing are pitch minus label size, so the pitch stays fixed when the label size
 * changes. Across and Down are stored counts used by LabelsPerPage and LabelPositions, while
 * AcrossCalculated and DownCalculated count how many labels fit. A layout can be built from
 * values, copied, or read from and written to DbSerializeItemProperties under matching key names.
 */
using System.Windows;
using SynoDor.Serialization;

namespace SynoDor
{
    /// <summary>
    /// Defines the dimensions of a label. 
    /// </summary>
    internal class LabelLayout
    {
        public int Id { get; }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";

        public string Mfg { get; set; }

        public MfgEnum MfgEnum { get; set; }
        public UnitOfMeasure Units { get; set; }
        public Orientation OrientationEnum { get; set; }
        public PaperSize PaperSizeEnum { get; set; }
        public string PaperName { get; set; }

        public int Across { get; set; }
        public int Down { get; set; } = 1;

        public System.Printing.PageMediaSize ToPageMediaSize()
        {
            System.Printing.PageMediaSizeName paperSize = System.Printing.PageMediaSizeName.Unknown;
            // Paper names not listed here fall to Unknown.
            switch (PaperName)
            {
                case "Unknown": paperSize = System.Printing.PageMediaSizeName.Unknown; break;
                case "Letter": paperSize = System.Printing.PageMediaSizeName.NorthAmericaLetter; break;
                case "Legal": paperSize = System.Printing.PageMediaSizeName.NorthAmericaLegal; break;
                case "4 in x 6 in": paperSize = System.Printing.PageMediaSizeName.NorthAmerica4x6; break;
                case "A2": paperSize = System.Printing.PageMediaSizeName.ISOA2; break;
                case "A3": paperSize = System.Printing.PageMediaSizeName.ISOA3; break;
                case "A4": paperSize = System.Printing.PageMediaSizeName.ISOA4; break;
                case "A5": paperSize = System.Printing.PageMediaSizeName.ISOA5; break;
                case "A6": paperSize = System.Printing.PageMediaSizeName.ISOA6; break;
                case "A7": paperSize = System.Printing.PageMediaSizeName.ISOA7; break;
                // PageMediaSize measures in 1/96 inch, so the inch dimensions are multiplied by
                // 96.
                case "Custom": return new System.Printing.PageMediaSize(PageWidth * 96, PageHeight * 96);
                default: paperSize = System.Printing.PageMediaSizeName.Unknown; break;
            }

            return new System.Printing.PageMediaSize(paperSize);
        }

        /// <summary>
        /// Counts labels while the next one still fits inside the width left after two side
        /// margins. For example, page 8.5, margin 0.25, label 2.5, spacing 0.25: the checks give
        /// 2.5, then 5.25, then 8.0, all within 8.0, and then 10.75, which does not fit, so the
        /// result is 3.
        /// </summary>
        public int AcrossCalculated
        {
            get
            {
                // in horizontal direction (printer) - stop adding an extra label across one before we know it is too big
                int acrossCal = 0;
                // If label plus spacing is zero or less, the loop's left side would not grow, so
                // the method returns 0 instead of looping.
                if (LabelWidth + HorizontalSpacing <= 0)
                    return acrossCal;
                while (((acrossCal+1) * LabelWidth + acrossCal * HorizontalSpacing) <= (PageWidth - (SideMargin * 2)))
                    acrossCal++;

                return acrossCal;
            }
        }


        public int DownCalculated
        {
            get
            {
                int downCal = 0;
                if (LabelHeight + VerticalSpacing <= 0)
                    return downCal;

                // The top margin is doubled, which assumes an equal margin at the bottom.
                while (((downCal+1) * LabelHeight + downCal * VerticalSpacing) <= (PageHeight - (TopMargin * 2)))
                    downCal++;

                return downCal;
            }
        }

        public int LabelsPerPage
        {
            // This uses the stored counts, which can differ from AcrossCalculated and
            // DownCalculated.
            get => this.Across * this.Down;
        }

        public double LabelWidth { get; set; } = 0;
        public double LabelHeight { get; set; }

        public double PageWidth { get; set; }
        public double PageHeight { get; set; }

        public double HorizontalPitch { get; set; }
        public double VerticalPitch { get; set; }

        public double HorizontalSpacing
        {
            // Negative values clamp to 0. For example, width 2.5 and pitch 2.75 give 0.25;
            // widening the label to 2.6 afterwards gives 0.15.
            get => Math.Max(0, this.HorizontalPitch - this.LabelWidth);
            // A negative value is stored as 0 spacing, and the pitch is built from the LabelWidth
            // at the time of the call.
            set => this.HorizontalPitch = this.LabelWidth + Math.Max(0, value);
        }
        public double VerticalSpacing
        {
            get => Math.Max(0, this.VerticalPitch - this.LabelHeight);
            set => this.VerticalPitch = this.LabelHeight + Math.Max(0, value);
        }

        public double TopMargin { get; set; }
        public double SideMargin  { get; set; }
        public double CornerRadius { get; set; }

        public LabelLayout(int id, string name, string description, string mfg, MfgEnum mfgEnum, PaperSize papersize, Orientation orientation, int across, int down, double labelWidth, double labelHeight, double horizontalPitch, double verticalPitch, double sideMargin, double topMargin, double cornerRadius, double paperWidth, double paperHeight, string paperName)
        {
            this.Id = id;
            this.Name = name;
            this.Description = description;
            this.Mfg = mfg;
            this.MfgEnum = mfgEnum;
            // Units is always set to Inch here, whatever the source of the values.
            this.Units = UnitOfMeasure.Inch;
            this.PaperSizeEnum = papersize;
            this.OrientationEnum = orientation;

            this.PageWidth = paperWidth;
            this.PageHeight = paperHeight;
            this.PaperName = paperName;
            this.Across = across;
            this.Down = down;
            this.LabelWidth = labelWidth;
            this.LabelHeight = labelHeight;
            this.HorizontalPitch = horizontalPitch;
            this.VerticalPitch = verticalPitch;
            this.SideMargin = sideMargin;
            this.TopMargin = topMargin;
            this.CornerRadius = cornerRadius;
        }

        public LabelLayout(LabelLayout copyFrom)
        {
            // The Id is copied too, so a copy saved by REPLACE overwrites the original's row.
            this.Id = copyFrom.Id;
            this.Name = copyFrom.Name;
            this.Description = copyFrom.Description;
            this.Mfg = copyFrom.Mfg;
            this.MfgEnum = copyFrom.MfgEnum;
            this.Units = copyFrom.Units;
            this.PaperSizeEnum = copyFrom.PaperSizeEnum;
            this.OrientationEnum = copyFrom.OrientationEnum;
            this.PaperName = copyFrom.PaperName;
            this.PageWidth = copyFrom.PageWidth;
            this.PageHeight = copyFrom.PageHeight;
            this.Across = copyFrom.Across;
            this.Down = copyFrom.Down;
            this.LabelWidth = copyFrom.LabelWidth;
            this.LabelHeight = copyFrom.LabelHeight;
            this.HorizontalPitch = copyFrom.HorizontalPitch;
            this.VerticalPitch = copyFrom.VerticalPitch;
            this.SideMargin = copyFrom.SideMargin;
            this.TopMargin = copyFrom.TopMargin;
            this.CornerRadius = copyFrom.CornerRadius;
        }

        public LabelLayout(DbSerializeItemProperties info)
        {
            // Missing keys fall back to the defaults given, for example Across and Down to 1.
            this.Id = info.GetInt32("Id", 0);
            this.Name = info.GetString("Name");
            this.Description = info.GetString("Description");
            this.Mfg = info.GetString("Mfg");
            this.MfgEnum = info.GetEnum<MfgEnum>("MfgEnum", MfgEnum.Other);
            this.Units = info.GetEnum<UnitOfMeasure>("Units", UnitOfMeasure.Inch);
            this.PaperSizeEnum = info.GetEnum<PaperSize>("PaperSizeEnum", PaperSize.Letter);
            this.OrientationEnum = info.GetEnum<Orientation>("OrientationEnum", Orientation.Portrait);
            this.PaperName = info.GetString("PaperName");
            this.PageWidth = info.GetDouble("PageWidth");
            this.PageHeight = info.GetDouble("PageHeight");
            this.Across = info.GetInt32("Across", 1);
            this.Down = info.GetInt32("Down", 1);
            this.LabelWidth = info.GetDouble("LabelWidth");
            this.LabelHeight = info.GetDouble("LabelHeight");
            this.HorizontalPitch = info.GetDouble("HorizontalPitch");
            this.VerticalPitch = info.GetDouble("VerticalPitch");
            this.SideMargin = info.GetDouble("SideMargin");
            this.TopMargin = info.GetDouble("TopMargin");
            this.CornerRadius = info.GetDouble("CornerRadius");
        }

        public void DbSerialize(DbSerializeItemProperties info)
        {
            // The key names must match those read by the DbSerializeItemProperties constructor for
            // a layout to round-trip.
            info.AddValue("Id", this.Id);
            info.AddValue("Name", this.Name);
            info.AddValue("Description", this.Description);
            info.AddValue("Mfg", this.Mfg);
            info.AddValue("MfgEnum", MfgEnum);
            info.AddValue("Units", Units);
            info.AddValue("PaperSizeEnum", PaperSizeEnum);
            info.AddValue("OrientationEnum", OrientationEnum);
            info.AddValue("PaperName", this.PaperName);
            info.AddValue("PageWidth", this.PageWidth);
            info.AddValue("PageHeight", this.PageHeight);
            info.AddValue("Across", this.Across);
            info.AddValue("Down", this.Down);
            info.AddValue("LabelWidth", this.LabelWidth);
            info.AddValue("LabelHeight", this.LabelHeight);
            info.AddValue("HorizontalPitch", this.HorizontalPitch);
            info.AddValue("VerticalPitch", this.VerticalPitch);
            info.AddValue("SideMargin", this.SideMargin);
            info.AddValue("TopMargin", this.TopMargin);
            info.AddValue("CornerRadius", this.CornerRadius);
        }


        /// <summary>
        /// Takes the column first, unlike LabelRect, which takes the row first.
        /// </summary>
        public Point LabelLeftTopOnPage(int col, int row)
        {
            return new Point(MyMath.InchesToDiu(this.SideMargin) + col * MyMath.InchesToDiu(this.HorizontalPitch), MyMath.InchesToDiu(this.TopMargin) + row * MyMath.InchesToDiu(this.VerticalPitch));
        }

        private Rect LabelRect(int row, int column)
        {
            return new Rect(MyMath.InchesToDiu(this.SideMargin + column * this.HorizontalPitch), MyMath.InchesToDiu(this.TopMargin + row * this.VerticalPitch), MyMath.InchesToDiu(this.LabelWidth), MyMath.InchesToDiu(this.LabelHeight));
        }

        public override string ToString()
        {
            return this.Mfg + " " + this.Name + " " + this.Description;
        }

        /// <summary>
        /// return the rectangle positions of each label on the page 
        /// </summary>
        /// <param name="printDirection"></param>
        /// <param name="startWith">0 to start with label top left,Across - 0 to start with label across,1 down</param>
        /// <returns></returns>
        public IEnumerable<Rect> LabelPositions(PrintDirection printDirection, int startWith = 0)
        {
            // Because this method is an iterator, this check runs on the first MoveNext, not when
            // the method is called.
            if (startWith >= this.LabelsPerPage) throw new ArgumentOutOfRangeException(startWith.ToString());

            if (printDirection == PrintDirection.RightThenDown)
            {
                // Row-major start index. For example, Across 3, Down 4 and startWith 4 give row 1,
                // column 1; the method yields two rectangles in that row and six in rows 2 and 3,
                // eight in all, which is 12 − 4.
                int startCol = startWith % this.Across;
                int startRow = startWith / this.Across;
                for (int row = startRow; row < this.Down; row++)
                {
                    for (int col = startCol; col < this.Across; col++)
                    {
                        yield return LabelRect(row, col);
                    }
                    // Only the first row starts part-way along; later rows start at column 0.
                    startCol = 0;
                }
            }
            else
            {
                // print column by column
                int startCol = startWith / this.Down;
                // Column-major start index. For example, Down 4 and startWith 5 give column 1, row
                // 1.
                int startRow = startWith % this.Down;
                for (int col = startCol; col < this.Across; col++)
                {
                    for (int row = startRow; row < this.Down; row++)
                    {
                        yield return LabelRect(row, col);
                    }
                    // Only the first column starts part-way down.
                    startRow = 0;
                }
            }
        }
    }
}
