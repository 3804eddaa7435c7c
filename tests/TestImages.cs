using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace COTApps.Tests
{
    /// <summary>
    /// Scanned pages made at run time: 1200 x 300 pixels at 300 dpi, scaled with the resolution,
    /// with words in large bold letters.
    /// </summary>
    static class TestImages
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "COTAppsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes a JPEG file; each word is placed at its x in 300 dpi pixels. The resolution is
        /// written into the JFIF header, since libgdiplus writes none.
        /// </summary>
        public static string Page(string folder, string name, int dpi, bool whiteOnBlack, params (string Word, int X)[] words)
        {
            int scale = dpi / 300;
            string path = Path.Combine(folder, name + ".jpg");
            using (var bitmap = new Bitmap(1200 * scale, 300 * scale))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (var font = new Font("DejaVu Sans", 60 * scale, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    graphics.Clear(whiteOnBlack ? Color.Black : Color.White);
                    foreach (var word in words)
                    {
                        graphics.DrawString(word.Word, font, whiteOnBlack ? Brushes.White : Brushes.Black, word.X * scale, 100 * scale);
                    }
                }
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            byte[] data = File.ReadAllBytes(path);
            data[13] = 1;
            data[14] = data[16] = (byte)(dpi >> 8);
            data[15] = data[17] = (byte)dpi;
            File.WriteAllBytes(path, data);
            return path;
        }
    }
}
