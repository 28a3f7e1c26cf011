/*
 * Turns a template's numbered JPEG pictures into one small contact-sheet thumbnail.
 * GetRoundedPictures loads each picture and returns a rounded-corner copy that the caller owns.
 * CombineImages then lays those copies out four to a row, saves one JPEG and disposes each copy as
 * it draws it. The list from GetRoundedPictures is therefore no longer usable once it has been
 * handed to CombineImages.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PhantomUI.Helpers
{
    public static class CreateThumbnail
    {
        private const int Columns = 4;
        private const int TileSize = 40;

        /// <summary>
        /// The template's pictures (Id_01.jpg to Id_20.jpg) in order, each with rounded corners.
        /// The files are read into memory, so none is left locked.
        /// </summary>
        public static List<Image> GetRoundedPictures(DirectoryInfo templateFolder)
        {
            List<Image> pictures = new List<Image>();
            // Names are ordered as strings, so two-digit suffixes such as _01 to _20 come out in
            // numeric order.
            foreach (FileInfo file in templateFolder.GetFiles("*_??.jpg").OrderBy(f => f.Name))
            {
                // The corner radius is a fifth of the shorter side: a 200 x 150 picture gets
                // radius 30, so each corner arc spans a 60-pixel square.
                using (Image picture = Image.FromStream(new MemoryStream(File.ReadAllBytes(file.FullName))))
                using (TextureBrush brush = new TextureBrush(picture))
                using (GraphicsPath corners = RoundedRectangle(picture.Width, picture.Height, System.Math.Min(picture.Width, picture.Height) / 5))
                {
                    // A new Bitmap starts fully transparent, so after the path is filled with the
                    // picture's texture only the cut-off corners stay clear.
                    Bitmap rounded = new Bitmap(picture.Width, picture.Height);
                    using (Graphics graphics = Graphics.FromImage(rounded))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.FillPath(brush, corners);
                    }
                    pictures.Add(rounded);
                }
            }
            return pictures;
        }

        /// <summary>
        /// Draws the pictures, four to a row, into one small JPEG at path, and disposes them.
        /// </summary>
        public static void CombineImages(List<Image> pictures, string path)
        {
            // Rows round up: 20 pictures give 5 rows and a 160 x 200 thumbnail, and 21 would give
            // 6. An empty list gives zero rows, which a Bitmap refuses with ArgumentException.
            int rows = (pictures.Count + Columns - 1) / Columns;
            using (Bitmap thumbnail = new Bitmap(Columns * TileSize, rows * TileSize))
            {
                using (Graphics graphics = Graphics.FromImage(thumbnail))
                {
                    graphics.Clear(Color.White);
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    for (int i = 0; i < pictures.Count; i++)
                    {
                        // Each 40-pixel tile holds a 36-pixel picture inset by 2, leaving a
                        // 4-pixel white gap between neighbours; picture i = 5 lands in column 1,
                        // row 1, at (42, 42).
                        graphics.DrawImage(pictures[i], (i % Columns) * TileSize + 2, (i / Columns) * TileSize + 2, TileSize - 4, TileSize - 4);
                        pictures[i].Dispose();
                    }
                }
                thumbnail.Save(path, ImageFormat.Jpeg);
            }
        }

        private static GraphicsPath RoundedRectangle(int width, int height, int radius)
        {
            // Max keeps the diameter at least 1 when the shorter side is under 5 pixels and the
            // radius rounds down to 0.
            int diameter = System.Math.Max(1, radius * 2);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(0, 0, diameter, diameter, 180, 90);
            path.AddArc(width - diameter, 0, diameter, diameter, 270, 90);
            path.AddArc(width - diameter, height - diameter, diameter, diameter, 0, 90);
            path.AddArc(0, height - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
