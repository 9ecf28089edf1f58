/*
 * Represents one recently used file, storing its full path and last-used time and splitting the
 * path into name and folder once at construction; only FullFilePath raises change notifications.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace SynoDor
{
    internal sealed class MruItem: INotifyPropertyChanged
    {
        string _fullFilePath;

        public MruItem(string fullPath, DateTime lastUsedDate)
        {
            FullFilePath = fullPath;
            LastUsedDate = lastUsedDate;
            // Name and folder are derived only here, so "C:\docs\a.txt" gives "a.txt" and
            // "C:\docs".
            FileName = Path.GetFileName(fullPath);
            FileFolder = Path.GetDirectoryName(fullPath);
        }

        public string FileFolder { get; set; }
        public string FileName { get; set; }

        public string FullFilePath
        {
            get { return _fullFilePath; }
            private set
            {
                // Assigning the same path raises no event, so listeners hear only real changes.
                if (value == _fullFilePath) return;
                _fullFilePath = value;
                OnPropertyChanged("FullFilePath");
            }
        }

        public DateTime LastUsedDate { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, raising the event does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
