using System;
using System.Drawing;
using System.Text;

namespace PrinterManager.ZPL
{
    public class ZebraUnity
    {
        /// <summary>
        /// 灰度图
        /// </summary>
        public static Bitmap MakeGrayScale(Bitmap original)
        {
            Bitmap gray = new Bitmap(original.Width, original.Height);
            for (int y = 0; y < original.Height; y++)
            {
                for (int x = 0; x < original.Width; x++)
                {
                    Color c = original.GetPixel(x, y);
                    // Grey as if the pixel lay on white, so transparent pixels come out white.
                    int g = (int)((c.R * 0.3 + c.G * 0.59 + c.B * 0.11) * c.A / 255 + 255 - c.A);
                    gray.SetPixel(x, y, Color.FromArgb(g, g, g));
                }
            }
            return gray;
        }

        /// <summary>
        /// 1-bit hex of the bitmap, most significant bit first: dark pixels are set bits, and each
        /// row is padded to whole bytes.
        /// </summary>
        public static string BitmapToHex(Bitmap bmp, out int totalBytes, out int hexLength)
        {
            int rowBytes = (bmp.Width + 7) / 8;
            StringBuilder hex = new StringBuilder(rowBytes * bmp.Height * 2);
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int b = 0; b < rowBytes; b++)
                {
                    int value = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int x = b * 8 + bit;
                        if (x < bmp.Width && bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                            value |= 0x80 >> bit;
                    }
                    hex.Append(value.ToString("X2"));
                }
            }
            totalBytes = rowBytes * bmp.Height;
            hexLength = hex.Length;
            return hex.ToString();
        }
    }
}
