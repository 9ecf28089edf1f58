/*
 * Bundles a title, description, optional icon and value of type T as one item for a combo box. It
 * raises PropertyChanged only when the icon changes, so a bound view can refresh. Icons load from
 * a pack URI under the app's Resources/Icons folder.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace SynoDor
{
    class BigComboValueWithImage<T>: INotifyPropertyChanged
    {
        private BitmapSource _source;

        public BigComboValueWithImage(string title, string description, string imageFileInIconsFolder, T enumValue)
        {
            Title = title;
            Description = description;
            // A null or empty file name leaves Source null and raises no event.
            if (!String.IsNullOrEmpty(imageFileInIconsFolder))
                Source = new BitmapImage(new Uri("pack://application:,,,/SynoDor;component/Resources/Icons/" + imageFileInIconsFolder));
            EnumValue = enumValue;
        }

        public string Description { get; set; }

        public BitmapSource Source
        {
            get { return _source; }
            set
            {
                // Assigning an equal bitmap returns early, so no change notification fires.
                if (Equals(value, _source)) return;
                _source = value;
                OnPropertyChanged("Source");
            }
        }

        public string Title { get; private set; }
        public T EnumValue { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
