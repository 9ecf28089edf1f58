/*
 * Keeps the window's one open document: it creates, opens and saves label files and marks unsaved
 * changes with a star in the title. Each document lives unpacked in its own folder under the
 * system temp path, which Serializer reads on load and zips whole on save. Opening runs
 * Serializer.LoadFile, keeps the result in _synoDorFileInfo and hands it to
 * LoadSynoDorFileInfoIntoProgram, which rebuilds the canvas, merge table and grid. Only after that
 * succeeds are the path, name, dirty flag and recent files updated. New starts another instance of
 * the program, while NewFileContinue sets up a blank document in this window.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using SynoDor.Serialization;
#endregion

namespace SynoDor
{
    internal class Document
    {
        private const string FileExt = "onl";
        private readonly MyCanvas _canvas;
        private readonly TheMainWindow _window;
        /// <summary>
        /// Result of the last load or of NewFileContinue. A failed LoadFile sets it to null, and
        /// OpenFileFromMenu checks that to tell whether the canvas was already cleared.
        /// </summary>
        private SynoDorFileInfo _synoDorFileInfo;
        public FileSettings FileSettings => _fileSettings;
        /// <summary>
        /// Folder holding this document's unpacked contents. Save zips all of it, so any files
        /// stored there beside the database go into the saved file. New and Open each replace it.
        /// </summary>
        public string TempFileFolder { get; private set; }

        private string FileName { get; set; }
        private string FullFilePath { get; set; }
        private bool _isDirty;
        /// <summary>
        /// Taken from the loaded file info, so it stays null until a document has been loaded or
        /// created. Save writes the grid's column data into it before serializing.
        /// </summary>
        private FileSettings _fileSettings;
        // Set while a document's own table is put into the grid, which is no change to it.
        private bool _loadingTable;

        public bool IsDirty
        {
            get => _isDirty;
            set
            {
                // Assigning the same value again returns at once, so the title is only rebuilt on
                // a real change.
                if (value == _isDirty) return;
                _isDirty = value;
                SetWindowTitle();
            }
        }

        public Document(TheMainWindow window)
        {
            _window = window;
            _canvas = window.TheCanvas;
            // Imported, added or cleared merge data is saved with the document but has no undo
            // entry, so it marks the change here.
            DataGridData.TableChanged += () => { if (!_loadingTable) IsDirty = true; };
        }

        private static string CreateTempFolder()
        {
            string path;
            do
            {
                // GetTempPath ends with a directory separator, so appending a random name gives a
                // folder directly under the temp path. The loop draws again in the rare case that
                // the name is already taken.
                path = Path.GetTempPath() + Path.GetRandomFileName();
            } while (Directory.Exists(path));
            Directory.CreateDirectory(path);
            return path;
        }

        private static void DeleteTempFolder(string folder)
        {
            // Null or empty means no folder has been made yet, as on the first New or Open.
            if (string.IsNullOrEmpty(folder)) return;
            try
            {
                // The delete is recursive, so files extracted from the zip go too. Failures such
                // as a file still in use are swallowed and leave the folder behind.
                Directory.Delete(folder, true);
            }
            catch
            {
                // ignored
            }
        }

        private void SetWindowTitle()
        {
            var star = IsDirty ? "*" : "";
            var name = string.IsNullOrEmpty(FileName) ? "(new document)" : FileName;
            // Example: an edited file saved as Box.onl gives "Box.onl* - " followed by the program
            // name; a document never saved shows "(new document)" instead.
            _window.Title = name + star + " - " + AppConstants.ProgramName;
        }

        public void New()
        {
            // The window is dimmed while the layout dialog is open and restored afterwards,
            // whether or not a layout was chosen.
            _window.Opacity = 0.8;
            var labelSelectionWindow = new LabelSelectionDialog(_canvas.SelectedLabel) { Owner = _window };
            if (labelSelectionWindow.ShowDialog() == true)
            {
                using var p = new Process();
                p.StartInfo.FileName = Process.GetCurrentProcess().MainModule.FileName;
                p.StartInfo.UseShellExecute = false;
                // The chosen layout does not replace this document. Instead, the same executable
                // is started with "new", the layout id and this window's rounded position, e.g.
                // "new 12 100 80".
                p.StartInfo.Arguments =
                    $"new {labelSelectionWindow.SelectedLabelLayout.Id} {Convert.ToInt32(_window.Left)} {Convert.ToInt32(_window.Top)}";
                p.Start();
            }

            _window.Opacity = 1;
        }

        public void NewFileContinue(int layoutId)
        {
            // A blank document has no objects and no merge table, so loading it clears the canvas
            // and the table and adds nothing.
            _synoDorFileInfo = new SynoDorFileInfo { LabelLayout = LabelsList.FindLayout(layoutId), FileSettings = new FileSettings() };

            DeleteTempFolder(TempFileFolder);
            // The old temp folder is removed before a fresh, empty one is made for the blank
            // document.
            TempFileFolder = CreateTempFolder();

            LoadSynoDorFileInfoIntoProgram();

            // Path and name are cleared after loading, so the next Save goes through SaveAs.
            FullFilePath = null;
            FileName = null;
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(FullFilePath))
            {
                SaveAs();
            }
            else
            {
                // Grid column widths and visibilities are copied into _fileSettings first, because
                // the serializer writes only those settings.
                SaveDataGridColumnSizes();
                SaveDataGridColumnVisibilities();
                Serializer.SaveCanvasObjectsToFile(FullFilePath, TempFileFolder,
                    _canvas.GetAllCanvasObjects().ToList(), _canvas.SelectedLabel,
                    _fileSettings);
                // Clearing the flag removes the star from the title.
                IsDirty = false;
                SetWindowTitle();
            }
        }

        public void SaveAs()
        {
            // When the document has no name yet, the dialog proposes a fixed default file name.
            var name = string.IsNullOrEmpty(FileName) ? "RenlaLia1.onl" : FileName;
            var dlg = new SaveFileDialog
            {
                Filter = "SynoDor Documents(*.onl)|*.onl|All Files(*.*)|*.*",
                FileName = name,
                InitialDirectory = UserSettings.UserFilesFolder
            };
            if (dlg.ShowDialog(_window) == true)
            {
                var fileName = dlg.FileName;
                SaveDataGridColumnSizes();
                SaveDataGridColumnVisibilities();
                Serializer.SaveCanvasObjectsToFile(fileName, TempFileFolder,
                    _canvas.GetAllCanvasObjects().ToList(), _canvas.SelectedLabel,
                    _fileSettings);
                // The path is adopted only after the write returns; if SaveCanvasObjectsToFile
                // throws, the document keeps its previous path and dirty state.
                FullFilePath = fileName;
                FileName = Path.GetFileName(fileName);
                IsDirty = false;
                // Only a successful save adds the path to the recent-files list.
                _window.AddFileToMru(fileName);
                SetWindowTitle();
            }
        }

        private void SaveDataGridColumnSizes()
        {
            List<double> columnSizeList = _window.TheGrid.GetColumnSizes();
            // A null or empty list from the grid keeps the sizes stored earlier, e.g. those read
            // from the file.
            if (columnSizeList == null || columnSizeList.Count == 0) return;
            _fileSettings.DataTableColumnSizes = columnSizeList;
        }

        private void SaveDataGridColumnVisibilities()
        {
            List<int> columnVisibilityList = _window.TheGrid.GetColumnVisibilities();
            // Same rule as for sizes: when the grid gives nothing, the stored visibilities stay.
            if (columnVisibilityList == null || columnVisibilityList.Count == 0) return;
            _fileSettings.DataTableColumnVisibilities = columnVisibilityList;
        }

        public bool OpenFromCommandPrompt(string filePath)
        {
            // Unlike OpenFileFromMenu, the current temp folder is deleted before loading, so a
            // failed load has no shown document to fall back to.
            DeleteTempFolder(TempFileFolder);
            TempFileFolder = CreateTempFolder();

            // A FileNotFoundException rethrown by LoadFile is not caught in this method and
            // reaches the caller.
            _synoDorFileInfo = Serializer.LoadFile(filePath, TempFileFolder);
            bool worked = LoadSynoDorFileInfoIntoProgram();

            if (worked)
            {
                _window.TheBackstage.IsOpen = false;
                _window.AddFileToMru(filePath);

                FullFilePath = filePath;
                FileName = Path.GetFileName(filePath);
                IsDirty = false;
                SetWindowTitle();
                _window.Focus();
                return true;
            }

            // On failure, a blank document with a fixed layout id replaces whatever was partly
            // loaded. The error message is queued on the dispatcher, so it shows after this call
            // returns.
            NewFileContinue(824);
            _window.Dispatcher.BeginInvoke(
                (Action)(() => MessageBox.Show("There was an error opening the document " + filePath)));
            return false;
        }

        public void OpenFileFromMenu(string fileName = null)
        {
            try
            {
                // With no name given, the user picks a file; cancelling returns with nothing
                // changed.
                var fileToOpen = fileName ?? AskForFileNameToOpen();
                if (fileToOpen == null) return;

                // The file is unpacked into a new folder. The shown document's folder is deleted
                // only once the new one has loaded: after a failed load the shown document keeps
                // it, and so the pictures it saves.
                var shownTempFolder = TempFileFolder;
                TempFileFolder = CreateTempFolder();
                bool worked = false;
                try
                {
                    _synoDorFileInfo = Serializer.LoadFile(fileToOpen, TempFileFolder);
                    worked = LoadSynoDorFileInfoIntoProgram();
                }
                finally
                {
                    // Example: B is opened while A is shown. On success A's folder is deleted and
                    // B's is kept; on failure B's new folder is deleted and TempFileFolder points
                    // at A's again.
                    DeleteTempFolder(worked ? shownTempFolder : TempFileFolder);
                    if (!worked) TempFileFolder = shownTempFolder;
                }

                if (worked)
                {
                    // The backstage view is closed only after a successful load.
                    _window.TheBackstage.IsOpen = false;
                    _window.AddFileToMru(fileToOpen);

                    FullFilePath = fileToOpen;
                    FileName = Path.GetFileName(fileToOpen);
                    IsDirty = false;
                    SetWindowTitle();
                    _window.Focus();
                }
                else
                {
                    // A load that failed after clearing the canvas leaves it showing neither
                    // document, so Save must not write it over the previous file.
                    if (_synoDorFileInfo != null)
                    {
                        FullFilePath = null;
                        FileName = null;
                        IsDirty = true;
                        SetWindowTitle();
                    }
                    // LoadFile gives null for a file that no longer exists, so a recent-files
                    // entry that points to it is dropped here.
                    if (fileName != null && !File.Exists(fileName))
                        _window.RemoveFileFromMru(fileName);
                    _window.Dispatcher.BeginInvoke(
                        (Action)(() => MessageBox.Show("There was an error opening the document " + fileToOpen)));
                }
            }
            catch (FileNotFoundException)
            {
                // LoadFile shows its own message and rethrows this exception. The finally block
                // has already restored the temp folder, so only the recent-files entry is pruned
                // here.
                if (!File.Exists(fileName))
                    _window.RemoveFileFromMru(fileName);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private string AskForFileNameToOpen()
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = "SynoDor Documents(*.onl)|*.onl|All Files(*.*)|*.*",
                InitialDirectory = UserSettings.UserFilesFolder
            };

            var result = openFileDialog.ShowDialog(_window);
            // A cancelled dialog gives false and a dialog without a result gives null; both mean
            // no file.
            if (result == null || result == false) return null;
            return openFileDialog.FileName;
        }

        private bool LoadSynoDorFileInfoIntoProgram()
        {
            // A failed LoadFile gives null. Returning here, before anything is cleared, leaves the
            // shown document on the canvas.
            if (_synoDorFileInfo == null) return false;

            try
            {
                _canvas.Children.Clear();
                // Undo history refers to the objects just removed, so it is cleared together with
                // them.
                _window.ClearUndoHistory();
                _canvas.SetNewBackgroundLabel(_synoDorFileInfo.LabelLayout);
                _window.ResetQuantityColumnSource();
                // The flag is set only around the table load, so TableChanged raised by LoadTable
                // or ClearTable does not mark the document dirty. Any table change after that
                // does.
                _loadingTable = true;
                if (_synoDorFileInfo.DataTable != null)
                    DataGridData.LoadTable(_synoDorFileInfo.DataTable);
                else
                    DataGridData.ClearTable();
                _loadingTable = false;
                if (_synoDorFileInfo.CanvasObjects != null)
                {
                    foreach (var canvasObject in _synoDorFileInfo.CanvasObjects)
                    {
                        // Objects arrive in saved order, lowest z-index first, because
                        // SaveCanvasObjectsToFile sorts them that way before numbering.
                        _canvas.InsertObjectWithAdorners(canvasObject, null, true, false);
                    }
                }

                _fileSettings = _synoDorFileInfo.FileSettings;
                _window.TheGrid.SelectFirstRow();

                if (DataGridData.HasRecords)
                {
                    // Merge fields on the canvas are filled from the selected row; -1 is passed
                    // when no row is selected.
                    _canvas.UpdateDataItems(DataGridData.FirstSelectedRowNumber() ?? -1);

                    // Stored column sizes and visibilities are applied only when the table has
                    // records.
                    if (_fileSettings.DataTableColumnSizes != null)
                    {
                        _window.TheGrid.SetColumnSizes(_fileSettings.DataTableColumnSizes);
                    }
                    if (_fileSettings.DataTableColumnVisibilities != null)
                    {
                        _window.TheGrid.SetColumnVisibilities(_fileSettings.DataTableColumnVisibilities);
                    }
                }

                // The ribbon and the control-source box still showed the selection of the objects
                // just removed.
                _canvas.TheCanvasSelection.DoButtons();
            }
            catch (Exception)
            {
                // The flag is reset here too; otherwise an exception during the table load would
                // leave every later table change unmarked.
                _loadingTable = false;
                return false;
            }

            return true;
        }
    }
}
