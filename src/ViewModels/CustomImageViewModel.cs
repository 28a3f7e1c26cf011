/*
 * Holds one image cell of a grid: its row and column, source path, loaded bitmap, crop rectangle
 * and rotation. Only InMemoryBitmap raises PropertyChanged, so bindings refresh when a bitmap is
 * swapped in, while the other properties change without notice.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PhantomUI.ViewModels
{
    public class CustomImageViewModel : INotifyPropertyChanged
    {

        private BitmapSource _inMemoryBitmap;

        public int Row { get; set; }

        public int Column { get; set; }

        public string OrigImagePath { get; set; }
        public BitmapSource InMemoryBitmap
        {
            get
            {
                return _inMemoryBitmap;
            }

            set
            {
                _inMemoryBitmap = value;
                OnPropertyChanged("InMemoryBitmap");
            }
        }

        public bool IsImageLoaded { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public Rect CurrentCropRect { get; set; }
        public int Rotation { get; set; }
    }
}
