using System;
using System.Drawing;

namespace Tools
{
    /// <summary>
    /// 屏幕像素与打印机点数的换算
    /// </summary>
    public class MeasuringHelper
    {
        /// <summary>
        /// Pixels at the screen's horizontal resolution to printer dots at dpi.
        /// </summary>
        public static int xPixel2pDot(int pixels, int dpi)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)Math.Round(pixels * dpi / g.DpiX);
            }
        }

        /// <summary>
        /// Pixels at the screen's vertical resolution to printer dots at dpi.
        /// </summary>
        public static int yPixel2pDot(int pixels, int dpi)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)Math.Round(pixels * dpi / g.DpiY);
            }
        }
    }
}
