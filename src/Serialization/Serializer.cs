/*
 * Turns canvas objects into lists of name/value properties and back, for the clipboard as JSON, a
 * binary temp-file stream and the saved document. A document is a zip of its temp folder. Inside
 * it, database.db is a SQLite file with a filesettings table, a canvasobjectdetails table and,
 * when merge data exists, a data table copied from DataGridData.CurrentDataTable. In
 * canvasobjectdetails the label layout has id 0 and the objects, in z-order, ids 1 upward. Saving
 * builds a new database, copies it into the folder and zips the folder. Loading extracts into a
 * folder, reads the tables and rebuilds objects through Factory.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace SynoDor.Serialization
{
    internal static class Serializer
    {
        /// <summary>
        /// Fixed names found in every saved document: the merge table and the database file inside
        /// the zip.
        /// </summary>
        private static string DataTableName => "data";
        private static string DatabaseName => "database.db";

        public static void CopyCanvasObjectsToClipboard(IEnumerable<ACanvasObject> objectList)
        {
            // Objects are copied lowest z-index first, so the list keeps their stacking order.
            List<ACanvasObject> orderedList = objectList.OrderBy(Panel.GetZIndex).ToList();
            List<DbSerializeItemProperties> returnList = CanvasObjectsListToDbSerializeItemPropertiesList(orderedList);
            // The clipboard takes the property lists as JSON, since it no longer stores [Serializable] objects.
            Clipboard.SetDataAsJson("RenlaLiaCanvasObjects", returnList.Select(p => p.AllProperties().ToList()).ToList());
        }

        public static List<ACanvasObject> GetCanvasObjectsFromClipboard(string tempFileFolder)
        {
            // Returns null when the clipboard holds no data in this format.
            if (!Clipboard.TryGetData("RenlaLiaCanvasObjects", out List<List<DbSerializeItem>> itemLists)) return null;
            // Each property list gets its position as id, the same numbering the copy used.
            var propsList = itemLists.Select((items, i) =>
            {
                DbSerializeItemProperties props = new(i);
                foreach (var item in items) props.AddValue(item.PropertyName, item.PropertyValue);
                return props;
            }).ToList();
            return DbSerializeItemPropertiesListToCanvasObjectsList(propsList, tempFileFolder);
        }
        public static List<ACanvasObject> SortByZIndex(List<ACanvasObject> input)
        {
            return input.OrderBy(Panel.GetZIndex).ToList();
        }

        /// <summary>
        /// The data goes to a temp file on disk. The caller owns the returned
        /// stream and must dispose it. The file itself is not deleted here.
        /// </summary>
        public static FileStream SaveToTempFileStream(IEnumerable<ACanvasObject> objectList, bool sortByZIndex = true)
        {
            // GetTempFileName creates an empty file, which OpenOrCreate then opens for reading and
            // writing.
            var stream = new FileStream(Path.GetTempFileName(), FileMode.OpenOrCreate);

            // With sortByZIndex false, the caller's order is kept.
            var orderedList = sortByZIndex ? objectList.OrderBy(Panel.GetZIndex).ToList() : objectList.ToList();
            List<DbSerializeItemProperties> propsList = CanvasObjectsListToDbSerializeItemPropertiesList(orderedList);

            // Layout: object count, then for each object its id, property count and name/value
            // string pairs. LoadFromTempFileStream reads it back in this exact order. Null strings
            // are written as empty.
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                // Example: two objects with 3 and 1 properties give the Int32 2, then 0, 3 and
                // three string pairs, then 1, 1 and one pair. BinaryWriter prefixes each string
                // with its length.
                writer.Write(propsList.Count);
                foreach (var props in propsList)
                {
                    var properties = props.AllProperties().ToList();
                    writer.Write(props.Id);
                    writer.Write(properties.Count);
                    foreach (var prop in properties)
                    {
                        writer.Write(prop.PropertyName ?? "");
                        writer.Write(prop.PropertyValue ?? "");
                    }
                }
            }
            // The writer was closed with leaveOpen set, so the stream is still open and positioned
            // after the data.
            return stream;
        }

        public static List<ACanvasObject> LoadFromTempFileStream(FileStream stream, string tempFolder)
        {
            // The stream is rewound first, because SaveToTempFileStream leaves it positioned at
            // the end.
            stream.Seek(0, SeekOrigin.Begin);

            List<DbSerializeItemProperties> propsList;
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                // Reads must mirror the write order exactly; a stream shorter than the counts
                // claim makes BinaryReader throw EndOfStreamException.
                int count = reader.ReadInt32();
                propsList = new List<DbSerializeItemProperties>(count);
                for (var i = 0; i < count; i++)
                {
                    // Ids are taken as stored, not renumbered.
                    DbSerializeItemProperties props = new(reader.ReadInt32());
                    int propertyCount = reader.ReadInt32();
                    for (var j = 0; j < propertyCount; j++)
                        props.AddValue(reader.ReadString(), reader.ReadString());
                    propsList.Add(props);
                }
            }
            return DbSerializeItemPropertiesListToCanvasObjectsList(propsList, tempFolder);
        }

        private static List<DbSerializeItemProperties> CanvasObjectsListToDbSerializeItemPropertiesList(
            List<ACanvasObject> canvasObjects)
        {
            int c = canvasObjects.Count;
            List<DbSerializeItemProperties> propsList = new(c);
            for (int i = 0; i < c; i++)
            {
                ACanvasObject item = canvasObjects[i];
                // Ids are list positions from 0, so they follow whatever order the caller sorted
                // into.
                DbSerializeItemProperties props = new(i);
                item.DbSerialize(props);
                propsList.Add(props);
            }
            return propsList;
        }

        private static List<ACanvasObject> DbSerializeItemPropertiesListToCanvasObjectsList(
            List<DbSerializeItemProperties> propsList, string tempFileFolder)
        {
            List<ACanvasObject> list = new();
            for (var i = 0; i < propsList.Count; i++)
            {
                var props = propsList[i];
                // The factory may give null for a property list it cannot turn into an object.
                // Such entries are skipped, so the result can be shorter than the input.
                var item = Factory.CreateACanvasObject(props, tempFileFolder);
                if (item != null) list.Add(item);
            }
            return list;
        }

        public static void SaveCanvasObjectsToFile(string zippedFileName, string tempFileFolder,
            IEnumerable<ACanvasObject> objectList, LabelLayout labelLayout, FileSettings fileSettings)
        {
            // Objects are written lowest z-index first, so their ids follow stacking order.
            List<ACanvasObject> orderedList = objectList.OrderBy(Panel.GetZIndex).ToList();
            List<DbSerializeItemProperties> propsList = new();
            // The label layout always takes id 0 and the objects ids 1 upward; LoadFile builds the
            // layout from entry 0. Example: three objects become ids 1, 2 and 3 under layout 0.
            DbSerializeItemProperties firstItem = new(0);
            labelLayout.DbSerialize(firstItem);
            propsList.Add(firstItem);
            for (int i = 0; i < orderedList.Count; i++)
            {
                ACanvasObject item = orderedList[i];
                DbSerializeItemProperties props = new(i + 1);
                item.DbSerialize(props);
                propsList.Add(props);
            }

            // The database is built in a separate system temp file and copied in afterwards, so
            // the document's folder only receives the finished file.
            var databasePath = Path.GetTempFileName();
            SQLiteConnection.CreateFile(databasePath);
            var connectionString = "Data Source=" + databasePath + "; Version=3;";
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                // If the connection does not open, nothing is copied or zipped and the target file
                // is left as it was.
                if (connection.State != ConnectionState.Open) return;

                // All three tables are written in one transaction and committed together.
                using var transaction = connection.BeginTransaction();

                SaveFileSettingsToDatabase(connection, fileSettings.GetSettings());
                SaveCanvasObjectsToDatabase(connection, propsList);
                SaveDataTableToDatabase(connection, DataGridData.CurrentDataTable);

                transaction.Commit();
            }

            var dbfile = Path.Combine(tempFileFolder, DatabaseName);
            // This removes the database left by the previous save or load; File.Delete does
            // nothing when the file is absent.
            File.Delete(dbfile);
            File.Copy(databasePath, dbfile);
            File.Delete(databasePath);

            // The whole temp folder is zipped, so files extracted beside database.db go into the
            // document too.
            ZipTempFolder(tempFileFolder, zippedFileName);
        }

        public static SynoDorFileInfo LoadFile(string fileName, string tempFolderPath)
        {
            try
            {
                // Any extraction error gives null. ExtractToDirectory also fails if the folder
                // already holds a file of the same name, and callers pass a freshly created
                // folder.
                var worked = ExtractZipToTempFolder(fileName, tempFolderPath);
                if (!worked) return null;

                var path = Path.Combine(tempFolderPath, DatabaseName);
                var connectionString = "Data Source=" + path + "; Version=3;";

                using var connection = new SQLiteConnection(connectionString);
                connection.Open();

                FileSettings fileSettings = LoadFileSettingsFromDatabase(connection);
                var propsArray = LoadPropertiesFromDatabase(connection);
                DataTable dataTable = LoadDataTableFromDatabase(connection);

                List<ACanvasObject> list = new();
                // Entry 0 is the label layout written first by SaveCanvasObjectsToFile; canvas
                // objects start at 1.
                var layout = new LabelLayout(propsArray[0]);

                for (int i = 1; i < propsArray.Length; i++)
                {
                    var props = propsArray[i];
                    var item = Factory.CreateACanvasObject(props, tempFolderPath);
                    if (item != null)
                    {
                        if (item is IDataCapable)
                        {
                            (item as IDataCapable).ParseData();
                        }
                        list.Add(item);
                    }
                }
                return new SynoDorFileInfo
                {
                    LabelLayout = layout,
                    CanvasObjects = list,
                    DataTable = dataTable,
                    FileSettings = fileSettings
                };
            }
            catch (FileNotFoundException)
            {
                // A FileNotFoundException raised while reading is shown to the user and rethrown;
                // every other exception gives null.
                MessageBox.Show("Could not find file " + fileName);
                throw;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void SaveFileSettingsToDatabase(SQLiteConnection connection, DbSerializeItemProperties item)
        {
            using (var command = connection.CreateCommand())
            {
                // Each save starts from a new, empty database file, so the CREATE TABLE statements
                // never meet an existing table.
                command.CommandText =
                    @"CREATE TABLE [filesettings] ( [PropertyName] VARCHAR(50)  NULL, [PropertyValue] TEXT  NULL )";
                command.ExecuteNonQuery();
            }

            using var command2 = connection.CreateCommand();
            command2.CommandText =
                @"INSERT INTO filesettings  (PropertyName, PropertyValue)  VALUES (@PropertyName, @PropertyValue) ";
            // One insert command is reused for every row, with only the parameter values changing.
            SQLiteParameter parameter1 = new(@"@PropertyName");
            SQLiteParameter parameter2 = new(@"@PropertyValue");
            command2.Parameters.Add(parameter1);
            command2.Parameters.Add(parameter2);

            foreach (var prop in item.AllProperties())
            {
                parameter1.Value = prop.PropertyName;
                parameter2.Value = prop.PropertyValue;
                command2.ExecuteNonQuery();
            }
        }

        private static void SaveCanvasObjectsToDatabase(SQLiteConnection connection, List<DbSerializeItemProperties> items)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText =
                    @"CREATE TABLE [canvasobjectdetails] ( [CanvasObjectID] INTEGER  NOT NULL, [PropertyName] VARCHAR(50)  NULL, [PropertyValue] TEXT  NULL, [PropertyType] INTEGER  NULL )";
                command.ExecuteNonQuery();
            }

            using var command2 = connection.CreateCommand();
            command2.CommandText =
                @"INSERT INTO canvasobjectdetails  (CanvasObjectID, PropertyName, PropertyValue)  VALUES (@CanvasObjectID, @PropertyName, @PropertyValue) ";
            SQLiteParameter parameter1 = new(@"@CanvasObjectID");
            SQLiteParameter parameter2 = new(@"@PropertyName");
            SQLiteParameter parameter3 = new(@"@PropertyValue");
            command2.Parameters.Add(parameter1);
            command2.Parameters.Add(parameter2);
            command2.Parameters.Add(parameter3);

            foreach (var item in items)
            {
                foreach (var prop in item.AllProperties())
                {
                    // Every property row carries its object's id; LoadPropertiesFromDatabase
                    // groups the rows back by that id.
                    parameter1.Value = item.Id;
                    parameter2.Value = prop.PropertyName;
                    parameter3.Value = prop.PropertyValue;
                    command2.ExecuteNonQuery();
                }
            }
        }

        private static bool SaveDataTableToDatabase(SQLiteConnection connection, DataTable dataTable)
        {
            // A null or column-less table writes no data table at all; on load
            // LoadDataTableFromDatabase then finds none and returns null.
            if (dataTable == null || dataTable.Columns.Count == 0)
                return false;

            // AcceptChanges commits pending edits and drops rows marked deleted, whose values
            // row[i] could not read. It acts on the grid's own table.
            dataTable.AcceptChanges();

            using (SQLiteCommand command = new(connection))
            {
                command.CommandText = MyDatabase.CreateSqliteDdlFromDataTable(dataTable, DataTableName);
                command.ExecuteNonQuery();
            }

            int fields = dataTable.Columns.Count;
            var parameterList = new SQLiteParameter[fields];
            // Example: three columns give "INSERT INTO data VALUES(@param0, @param1, @param2)".
            // Values are bound by column position, not by name.
            var insertCommandText = new System.Text.StringBuilder("INSERT INTO " + DataTableName + " VALUES(");
            for (var i = 0; i < fields; i++)
            {
                var paraName = "@param" + i;
                parameterList[i] = new SQLiteParameter(paraName);
                insertCommandText.Append(paraName);
                if (i < fields - 1) insertCommandText.Append(", ");
            }
            insertCommandText.Append(")");

            using SQLiteCommand command2 = new(connection);
            command2.CommandText = insertCommandText.ToString();
            command2.Parameters.AddRange(parameterList);

            foreach (DataRow row in dataTable.Rows)
            {
                for (var i = 0; i < fields; i++) parameterList[i].Value = row[i];
                command2.ExecuteNonQuery();
            }
            return true;
        }

        private static void ZipTempFolder(string tempFolder, string newZipFile)
        {
            // CreateFromDirectory throws if the target exists, so any older file at that path is
            // deleted first.
            File.Delete(newZipFile);
            ZipFile.CreateFromDirectory(tempFolder, newZipFile);
        }

        private static bool ExtractZipToTempFolder(string zipFilePath, string tempFolderPath)
        {
            try
            {
                ZipFile.ExtractToDirectory(zipFilePath, tempFolderPath);
            }
            catch (Exception ex)
            {
                // Failures such as a missing or non-zip file are written to the console and
                // reported as false.
                Console.WriteLine(ex);
                return false;
            }
            return true;
        }

        private static FileSettings LoadFileSettingsFromDatabase(SQLiteConnection connection)
        {
            var retval = new FileSettings();
            var fileSettings = retval.GetSettings();

            // Files without a filesettings table keep the default settings
            using (var checkTableCommand = new SQLiteCommand(connection))
            {
                checkTableCommand.CommandText =
                    "SELECT name FROM sqlite_master WHERE type='table' AND name='filesettings'";
                var result = checkTableCommand.ExecuteScalar();
                // ExecuteScalar gives null when no row matches, which means the table is absent.
                if (result == null) return retval;
            }

            using var command = new SQLiteCommand(connection);
            command.CommandText = "SELECT * FROM filesettings";

            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                // DBNull.ToString gives an empty string, so a NULL value is stored as "".
                var name = reader["PropertyName"].ToString();
                var value = reader["PropertyValue"].ToString();
                fileSettings.AddValue(name, value);
            }
            return retval;
        }

        private static DbSerializeItemProperties[] LoadPropertiesFromDatabase(SQLiteConnection connection)
        {
            var numberOfCanvasObjects = 0;
            using (var command = new SQLiteCommand(connection))
            {
                command.CommandText = "SELECT Max(CanvasObjectID) FROM canvasobjectdetails";
                // Ids start at 0, so the highest id plus one is the slot count; e.g. ids 0 to 4
                // give 5 slots.
                numberOfCanvasObjects = Convert.ToInt32(command.ExecuteScalar()) + 1;
            }

            long numberOfRows;
            using (var countCommand = new SQLiteCommand(connection))
            {
                countCommand.CommandText = "SELECT COUNT(*) FROM canvasobjectdetails";
                numberOfRows = Convert.ToInt64(countCommand.ExecuteScalar());
            }

            // Every object id from 0 to the highest id has at least one property row
            if (numberOfCanvasObjects <= 0 || numberOfCanvasObjects > numberOfRows)
                throw new InvalidDataException("Invalid canvas object ids in document.");

            // Example: a highest id of 5 needs 6 slots, so a table with fewer than 6 rows is
            // rejected before the array is made.
            var propsArray = new DbSerializeItemProperties[numberOfCanvasObjects];

            using var command2 = new SQLiteCommand(connection);
            command2.CommandText = "SELECT * FROM canvasobjectdetails ORDER BY CanvasObjectID";

            using var reader = command2.ExecuteReader();
            while (reader.Read())
            {
                var id = Convert.ToInt32(reader["CanvasObjectID"]);
                if (id < 0 || id >= propsArray.Length)
                    throw new InvalidDataException("Invalid canvas object id in document.");
                var name = reader["PropertyName"].ToString();
                var value = reader["PropertyValue"].ToString();
                // The first row of an id creates its property bag; an id without rows leaves its
                // slot null.
                if (propsArray[id] == null) propsArray[id] = new DbSerializeItemProperties(id);
                propsArray[id].AddValue(name, value);
            }
            return propsArray;
        }

        private static DataTable LoadDataTableFromDatabase(SQLiteConnection connection)
        {
            using SQLiteCommand command = new(connection);
            command.CommandText = "SELECT * FROM " + DataTableName;
            using var adapter = new SQLiteDataAdapter(command);
            DataSet dataSet = new();
            // The table is filled only when it exists; documents saved without merge data have
            // none and give null.
            if (CheckTableExists(connection, DataTableName))
            {
                adapter.Fill(dataSet, DataTableName);
                return dataSet.Tables[DataTableName];
            }
            return null;
        }

        private static bool CheckTableExists(SQLiteConnection connection, string table)
        {
            using var command = new SQLiteCommand(connection);
            // The table name is passed as a parameter and compared only with table entries.
            command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name";
            command.Parameters.AddWithValue("@name", table);
            var result = command.ExecuteScalar();
            if (result == null) return false;
            return Convert.ToInt32(result) > 0;
        }
    }
}
