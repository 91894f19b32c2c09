// Stand-in for the native Windows library that turns TrueType text into a printer graphic,
// which can't be had here. It draws the text with System.Drawing and returns a ~DG download.
using System;
using System.Drawing;
using System.Text;
using PrinterManager.ZPL;

namespace PrinterManager.Model
{
    public class ChFontHex
    {
        /// <summary>
        /// Appends a ~DG download named OUTSTR01 of the text drawn in the font, at height pixels,
        /// bold and italic where they are not 0, turned by orient degrees; returns its length.
        /// A width other than 0 is the character width: the text is scaled across by width / height.
        /// </summary>
        public static int GETFONTHEX(string text, string fontName, int orient, int height, int width, int bold, int italic, StringBuilder hexString)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            FontStyle style = (bold != 0 ? FontStyle.Bold : FontStyle.Regular) | (italic != 0 ? FontStyle.Italic : FontStyle.Regular);
            float scaleX = width == 0 ? 1f : (float)width / height;
            using (Font font = new Font(fontName, height, style, GraphicsUnit.Pixel))
            {
                Size size;
                using (Bitmap probe = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(probe))
                {
                    size = Size.Ceiling(g.MeasureString(text, font));
                }
                using (Bitmap bmp = new Bitmap((int)Math.Ceiling(size.Width * scaleX), size.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        g.ScaleTransform(scaleX, 1);
                        g.DrawString(text, font, Brushes.Black, 0, 0);
                    }
                    switch (orient)
                    {
                        case 90: bmp.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                        case 180: bmp.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                        case 270: bmp.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                    }
                    int totalBytes, hexLength;
                    string hex = ZebraUnity.BitmapToHex(bmp, out totalBytes, out hexLength);
                    string download = ZPLCommandHelper._SetDownloadGraphic("OUTSTR01", (bmp.Width + 7) / 8, bmp.Height, hex);
                    hexString.Append(download);
                    return download.Length;
                }
            }
        }
    }
}
