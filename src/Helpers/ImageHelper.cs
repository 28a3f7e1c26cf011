using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace PhantomUI.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Scales the image, aspect kept, to fit within width x height. The result is frozen, so
        /// a worker thread can make it for the UI thread.
        /// </summary>
        public static BitmapSource ResizeToFit(System.Drawing.Image image, int width, int height)
        {
            double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
            using (System.Drawing.Bitmap resized = new System.Drawing.Bitmap(image,
                Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
            using (MemoryStream stream = new MemoryStream())
            {
                resized.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }
    }
}
