using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;

namespace SynoDor
{
    internal static class LabelsList
    {
        public static LabelLayout FindLayout(int id)
        {
            using (var conn = new SQLiteConnection(UserSettings.SqliteConnectionString))
            {
                conn.Open();
                // The connection state is checked as a guard after Open.
                if (conn.State != ConnectionState.Open) return null;
                using (var command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // The id is an int, so it can only add digits to the query text. Only portrait
                    // rows are found, so a landscape id returns null.
                    command.CommandText = "SELECT * " +
                                          "FROM all_labels " +
                                          "LEFT JOIN PaperSizes ON all_labels.paper_sizes_id = PaperSizes.ID " +
                                          "LEFT JOIN Manufacturers ON all_labels.mfg = Manufacturers.ID " +
                                          "WHERE orientation_is_portrait =  1 " +
                                          "AND all_labels.ID = " + id;

                    // CloseConnection closes the connection as soon as the reader is disposed.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        // Only the first row is used. The id matches all_labels.ID, and the joins
                        // are LEFT, so other rows could only come from duplicate join keys.
                        if (reader.HasRows)
                        {
                            reader.Read();
                            return CreateLabelLayout(reader);
                        }

                        reader.Close();
                    }
                }
            }
            return null;
        }

        public static ObservableCollection<LabelLayout> LoadAllLabels()
        {
            using (var conn = new SQLiteConnection(UserSettings.SqliteConnectionString))
            {
                conn.Open();
                if (conn.State != ConnectionState.Open) return null;
                using (var command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT * " +
                                          "FROM all_labels " +
                                          "LEFT JOIN PaperSizes ON all_labels.paper_sizes_id = PaperSizes.ID " +
                                          "LEFT JOIN Manufacturers ON all_labels.mfg = Manufacturers.ID " +
                                          "WHERE orientation_is_portrait =  1";

                    // This returns an empty collection, not null, when no rows match.
                    using (var reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        var labels = new ObservableCollection<LabelLayout>();
                        while (reader.Read())
                        {
                            labels.Add(CreateLabelLayout(reader));
                        }

                        reader.Close();
                        return labels;
                    }
                }
            }
        }

        private static LabelLayout CreateLabelLayout(IDataReader reader)
        {
            // Needed to convert from ID to actual enum
            int paperIdInt = Convert.ToInt32(reader["paper_sizes_id"]);
            PaperSize paperSize;
            switch (paperIdInt)
            {
                case (int)PaperSize.Letter:
                    paperSize = PaperSize.Letter;
                    break;
                case (int)PaperSize.A4:
                    paperSize = PaperSize.A4;
                    break;
                case (int)PaperSize.A5:
                    paperSize = PaperSize.A5;
                    break;
                case (int)PaperSize.Custom4X6:
                    paperSize = PaperSize.Custom4X6;
                    break;
                default:
                    paperSize = PaperSize.Letter;
                    break;
            }

            // Columns are read by name from SELECT *. If both joined tables had a column with the
            // same name, the reader could return the wrong table's value. The order of the
            // arguments must match the LabelLayout constructor.
            return new LabelLayout(Convert.ToInt32(reader["id"], NumberFormatInfo.InvariantInfo),
                                reader["label_name"].ToString(),
                                reader["description"].ToString(),
                                reader["mfg_name"].ToString(),
                                (MfgEnum)Convert.ToInt32(reader["mfg"]),
                                paperSize,
                                BoolToOrientation(Convert.ToBoolean(reader["orientation_is_portrait"], NumberFormatInfo.InvariantInfo)),
                                Convert.ToInt32(reader["across"], NumberFormatInfo.InvariantInfo),
                                Convert.ToInt32(reader["down"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["label_width"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["label_height"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["horz_pitch"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["vert_pitch"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["side_margin"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["top_margin"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["corner_radius"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["page_width"], NumberFormatInfo.InvariantInfo),
                                Convert.ToDouble(reader["page_height"], NumberFormatInfo.InvariantInfo),
                                Convert.ToString(reader["page_name"]));
        }

        private static Orientation BoolToOrientation(bool isPortrait)
        {
            return isPortrait ? Orientation.Portrait : Orientation.Landscape;
        }

        public static bool DeleteLabelLayout(int labelId)
        {
            bool isOK = false;
            using (var conn = new SQLiteConnection(UserSettings.SqliteConnectionString))
            {
                conn.Open();
                if (conn.State != ConnectionState.Open) return false;
                using (var command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // Returns false when no row has that id, and the caller then skips reloading.
                    command.CommandText = "DELETE FROM all_labels WHERE ID = " + labelId;

                    isOK = command.ExecuteNonQuery() > 0;
                }
            }

            return isOK;
        }
    }
}
