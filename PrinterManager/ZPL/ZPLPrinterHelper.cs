/*
 * Builds ZPL command strings for label elements: lines, boxes, rounded boxes, ellipses, images,
 * fixed-font and TrueType text, Code 128 barcodes and QR codes. Nearly every builder first turns
 * pixel positions and sizes into printer dots through MeasuringHelper with the given dpi, then
 * fills a ^FO field-origin template. Images are sent as a download command (~DG) followed by a
 * recall (^XG) of the same name, so the name in both parts must match. CreateGRF and ConvertGRF
 * turn a Bitmap into hex graphic data, and the settings methods pass converted sizes on to
 * ZebraHelper.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using Tools;
namespace PrinterManager.ZPL
{
    /// <summary>
    /// ZPL指令集
    /// </summary>
    public class ZPLPrinterHelper
    {
        /// <summary>
        /// 直线
        /// </summary>
        /// <param name="startx">起点x坐标</param>
        /// <param name="starty">起点y坐标</param>
        /// <param name="endx">终点x坐标</param>
        /// <param name="endy">终点y坐标</param>
        /// <param name="thickness">line thickness</param>
        /// <param name="name">图像名称</param>
        /// <param name="hex">图像数据</param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        public static string ZPL_DrawLine(int startx, int starty, int endx, int endy, int thickness, string name,string hex, int dpi)
        {
            // Stays empty only if neither branch assigns, which cannot happen, so a command string
            // is always returned.
            string cmd = "";
            // A horizontal or vertical line becomes a box whose width or height is the line
            // length, e.g. (10,20)-(110,20) gives width 100 and height 0.
            if (startx == endx || starty == endy)
            {

                cmd = ZPL_DrawRectangle(startx, starty, thickness, endx - startx, endy - starty, dpi);
            }
            else
            {

                // A sloped line is drawn from the caller's hex image at magnification 1,1, sized
                // by the end-minus-start distances.
                cmd = ZPL_DrawImage(startx, starty, 1, 1, name, endx - startx, endy - starty, hex, dpi);
            }
            return cmd;
        }
        /// <summary>
        /// 直线
        /// </summary>
        /// <param name="startx">起点x坐标</param>
        /// <param name="starty">起点y坐标</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="thickness">line thickness in dots</param>
        /// <param name="angle">直线的相对位置 R:\  
        /// L:/</param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        public static string ZPL_DrawLine(int startx, int starty, int width, int height, int thickness, string angle, int dpi)
        {
            // Position and size are converted, but thickness goes into the command unconverted, so
            // it is taken as dots.
            int x1 = Tools.MeasuringHelper.xPixel2pDot(startx, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(starty, dpi);

            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(height, dpi);

            // ^GD takes width, height, thickness, colour B and orientation, where angle is R or L
            // as in the parameter note.
            string _sTemp = @"^FO{0},{1}^GD{3},{4},{2},B,{5}^FS";
            return string.Format(_sTemp, x1, y1, thickness, w, h, angle);
        }
        /// <summary>
        /// 矩形
        /// </summary>
        /// <param name="px">外框左上角横坐标</param>
        /// <param name="py">外框左上角纵坐标</param>
        /// <param name="thickness">线宽</param>
        /// <param name="width">外框宽度</param>
        /// <param name="height">矩形高度</param>
        /// <param name="dpi">打印机分辨率</param>
        /// <returns></returns>
        public static string ZPL_DrawRectangle(int px, int py, int thickness, int width, int height, int dpi)
        {
            // Converts position and size with the axis-specific helpers so x and y may scale
            // differently.
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(height, dpi);

            // Thickness is converted with the vertical helper, unlike ZPL_DrawEllipse, which
            // passes it as given.
            int t = Tools.MeasuringHelper.yPixel2pDot(thickness, dpi);

            // ^GB takes width, height and thickness in that order, which is why placeholders 3 and
            // 4 come before 2.
            string _sTemp = @"^FO{0},{1}^GB{3},{4},{2}^FS";
            return string.Format(_sTemp, x1, y1, t, w, h);
        }
        /// <summary>
        /// 圆角矩形
        /// </summary>
        /// <param name="px">外框左上角横坐标</param>
        /// <param name="py">外框左上角纵坐标</param>
        /// <param name="thickness">线宽</param>
        /// <param name="width">外框宽度</param>
        /// <param name="height">矩形高度</param>
        /// <param name="dpi">打印机分辨率</param>
        /// <returns></returns>
        public static string ZPL_DrawRoundRectangle(int px, int py, int thickness, int width, int height, int dpi)
        {
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(height, dpi);

            int t = Tools.MeasuringHelper.yPixel2pDot(thickness, dpi);

            string _sTemp = @"^FO{0},{1}^GB{3},{4},{2},{5},{6}^FS";
            // Adds colour B and corner rounding 6 on ZPL's 0 to 8 rounding scale to the same ^GB
            // box.
            return string.Format(_sTemp, x1, y1, t, w, h, "B", 6);
        }
        /// <summary>
        /// 椭圆图形
        /// </summary>
        /// <param name="px">矩形边界框左上角横坐标</param>
        /// <param name="py">矩形边界框左上角纵坐标</param>
        /// <param name="thickness">外框线宽(dot)</param>
        /// <param name="width">矩形边框宽度</param>
        /// <param name="height">矩形边框高度</param>
        /// <param name="dpi">打印机分辨率</param>
        /// <returns>椭圆图形的ZPL命令</returns>
        public static string ZPL_DrawEllipse(int px, int py, int thickness, int width, int height, int dpi)
        {
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(height, dpi);

            // ^GE takes width, height and thickness; thickness is passed through as dots.
            string _sTemp = @"^FO{0},{1}^GE{3},{4},{2}^FS";
            return string.Format(_sTemp, x1, y1, thickness, w, h);
        }
        /// <summary>
        /// 图片
        /// </summary>
        /// <param name="px">图像左上角x坐标</param>
        /// <param name="py">图像左上角y坐标</param>
        /// <param name="factorx">图像放大x倍数</param>
        /// <param name="factory">图像放大y倍数</param>
        /// <param name="imagename">图像名称</param>
        /// <param name="imagewidth">图像宽度</param>
        /// <param name="imageheight">图像高度</param>
        /// <param name="strData">图像数据</param>
        /// <param name="dpi">分辨率</param>
        /// <returns></returns>
        public static string ZPL_DrawImage(int px, int py, int factorx, int factory, string imagename, int imagewidth, int imageheight, string strData,  int dpi)
        {
            // Only the position is converted; imagewidth and imageheight go to the download step
            // as given.
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);
           
                StringBuilder temp = new StringBuilder();
                // The graphic is downloaded first and then recalled by the same name at factorx
                // and factory magnification.
                temp.Append(ZPLCommandHelper._SetDownloadGraphic(imagename, imagewidth, imageheight, strData));
                temp.Append(string.Format("^FO{0},{1}^XG{2}.GRF,{3},{4}^FS", x1, y1, imagename, factorx, factory));
                return temp.ToString();
            }
        public static string ZPL_DrawImage(int px, int py, int factorx, int factory, Bitmap img,string imgname,int imagewidth, int imageheight, int dpi)
        {
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            StringBuilder temp = new StringBuilder();
            // The grayscale copy is disposed right after ConvertGRF has read it; the caller's
            // bitmap is not disposed here.
            using (Bitmap newBMP = ZebraUnity.MakeGrayScale(img))
                temp.Append(ConvertGRF(newBMP, imgname)); 
            // The graphic is recalled at a fixed magnification of 3 in each direction.
            temp.Append(string.Format("^FO{0},{1}^XG{2}.GRF,{3},{4}^FS", x1, y1, imgname, 3, 3));
            return temp.ToString();
        }

        /// <summary>
        /// 英文字体
        /// </summary>
        /// <param name="EnText">文本内容</param>
        /// <param name="ZebraFont">字体</param>
        /// <param name="px">文本左上角横坐标</param>
        /// <param name="py">文本左上角纵坐标</param>
        /// <param name="Orient">旋转方式N R I B</param>
        /// <param name="Height">字符高度</param>
        /// <param name="Width">字符宽度</param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        public static string ZPL_DrawENText(string EnText,string ZebraFont, int px,int py,string Orient, int Height, int Width, int dpi)
        {
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            // Width is divided by 3 with integer division before conversion, e.g. 10 becomes 3 and
            // 2 becomes 0.
            int w = Tools.MeasuringHelper.xPixel2pDot(Width/3, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(Height, dpi);

            // The font letter is spliced into ^A, giving ^A{font}{orientation},{height},{width},
            // with the text in placeholder 0.
            string _sTemp = @"^FO{1},{2}^A"+ ZebraFont +"{3},{4},{5}^FD{0}^FS";
            return string.Format(_sTemp, EnText, x1, y1,Orient,h,w);
        }
        /// <summary>
        /// 中文TrueType字体
        /// </summary>
        /// <param name="ChineseText"></param>
        /// <param name="FontName"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="Orient"></param>
        /// <param name="Height"></param>
        /// <param name="Width"></param>
        /// <param name="IsBold"></param>
        /// <param name="IsItalic"></param>
        /// <param name="dpi"></param>
        /// <returns></returns>
      
        public static string ZPL_DrawCHText(string ChineseText,string FontName, int startX,int startY, int Orient,int Height,int Width ,int IsBold,int IsItalic,int dpi)
        {
                int x1 = Tools.MeasuringHelper.xPixel2pDot(startX, dpi);
                int y1 = Tools.MeasuringHelper.yPixel2pDot(startY, dpi);

                int h = Tools.MeasuringHelper.yPixel2pDot(Height, dpi);

                StringBuilder sb = new StringBuilder();

                // Initial capacity 56*1024*3/8 = 21504 characters; it is only a sizing hint and
                // the builder grows as needed.
                StringBuilder hexString = new StringBuilder(56 * 1024 * 3 / 8);

                // Fills hexString with the rendered text as graphic data and returns its length; a
                // result of 0 or less means nothing was produced.
                int length = Model.ChFontHex.GETFONTHEX(ChineseText, FontName, Orient, h, Width, IsBold, IsItalic, hexString);
                if (length > 0)
                {
                    //文件名称为当前时间
                    string TempName = "OUTSTR" + System.DateTime.Now.ToString("ddhhmm");
                    string PrintStr = "^FO" + x1.ToString() + "," + y1.ToString() + "^XG" + TempName + ",1,1^FS ";  // 点阵输出    

                    // Renames the OUTSTR01 graphic in the generated data to TempName so that the
                    // download and the ^XG recall refer to the same graphic.
                    sb.AppendLine(hexString.ToString().Replace("OUTSTR01", TempName) + PrintStr);
                }
                // Returns an empty string when no font data was produced.
                return sb.ToString();
        }
        /// <summary>
        /// 条码
        /// </summary>
        /// <param name="px">条码左上角横坐标</param>
        /// <param name="py">条码左上角纵坐标</param>
        /// <param name="width">围绕打印的条码模块指定宽度模块</param>
        /// <param name="ratio">为条形码的两个宽度设置比例因子</param>
        /// <param name="barheight">条码局限值</param>
        /// <param name="barcode">条码内容</param>
        /// <param name="dpi"></param>
        /// <returns>条码的ZPL命令</returns>
        public static string ZPL_DrawBarcode(int px, int py, int width, int ratio, int barheight, string barcode, int dpi)
        {
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(barheight, dpi);

            // ^BY sets module width and wide-to-narrow ratio; ^BCN draws Code 128 upright at
            // height h with no text line printed below or above.
            string _sTemp = @"^FO{0},{1}^BY{2},{3}^BCN,{4},N,N^FD{5}^FS";
            return string.Format(_sTemp, x1, y1, w, ratio, h, barcode);
        }
        /// <summary>
        /// 矩阵码
        /// </summary>
        /// <param name="px">二维码左上角横坐标</param>
        /// <param name="py">二维码左上角纵坐标</param>
        /// <param name="width">水平模块的宽度</param>
        /// <param name="ratio">放大倍数</param>
        /// <param name="barheight">条码局限值</param>
        /// <param name="barcode">条码内容</param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        public static string ZPL_DrawQrcode(int px, int py, int width, int ratio, int barheight, string barcode, int dpi)
        {
            int x1 = Tools.MeasuringHelper.xPixel2pDot(px, dpi);
            int y1 = Tools.MeasuringHelper.yPixel2pDot(py, dpi);

            // ^BQN draws an upright QR code with "1" in the model field and ratio as the
            // magnification.
            string _sTemp = @"^FO{0},{1}^BQN,{2},{3}^FD{4}^FS";
            return string.Format(_sTemp, x1, y1,"1", ratio, barcode);
        }
        /// <summary>
        /// Locks the bitmap as 1 bit per pixel and writes each row's bytes as two hex digits,
        /// giving a ~DG command with total bytes and bytes per row.
        /// </summary>
        public static string CreateGRF(Bitmap bmp, string imagename)
        {
            BitmapData data = null;
            int stride;
            int height;
            StringBuilder strline;
            try
            {
                data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height),
                    ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed);
                // Bytes per row round up to whole bytes, e.g. width 20 gives (20+7)/8 = 3.
                stride = (bmp.Width + 7) / 8;
                byte[] bits=new byte[stride];
                
                strline = new StringBuilder(stride * bmp.Height * 2);
                IntPtr scan0 = data.Scan0;
                for (height = 0; height < bmp.Height; ++height)
                {

                    // Copy one data line from native memory to managed array.
                    Marshal.Copy(scan0, bits, 0, stride);

                    // Write array element to string builder.
                    int index;
                    for (index = 0; index < stride; ++index)
                    {
                        // Each byte is inverted, so set bits in the output are the pixels that
                        // were 0 in the locked 1-bit data.
                        strline.AppendFormat("{0:X2}", (byte)~bits[index]);
                    }
                    // Steps by data.Stride, the locked buffer's row pitch, which may exceed the
                    // stride bytes copied, so any row padding is skipped.
                    scan0 = (IntPtr)(scan0.ToInt64() + data.Stride);
                }
            }
            finally
            {
                // data stays null if LockBits throws, so unlocking happens only after a successful
                // lock.
                if (data != null)
                    bmp.UnlockBits(data);
            }
            // After the loop height equals bmp.Height, so a 20×10 image gives ~DG{name}.GRF,30,3,
            // followed by 60 hex characters.
            return String.Format("~DG{0}.GRF,{1},{2},", imagename, stride * height, stride) + strline;
        }
        #region INTERNAL METHODS
        /// <summary>
        /// Takes in a Bitmap and converts it to ZPL data
        /// </summary>
        /// <param name="bm">Bitmap</param>
        /// <param name="name">Filename</param>
        /// <returns>ZPL data string</returns>
        private static string ConvertGRF(Bitmap bm, string name)
        {

            // byteValue collects pixels most-significant bit first and bitCount counts how many
            // are in it.
            int byteValue = 0;
            long bitCount = 0;
            int totalBytes = 0;
            int BPRow = 0;

            StringBuilder output = new StringBuilder();

            output.Append("~DG:" + name + ".GRF,"); // 下载            

            // Bytes per row round the width up to whole bytes; a 20×10 image has 3 per row and 30
            // in all.
            totalBytes = (bm.Size.Width / 8 + ((bm.Size.Width % 8) == 0 ? 0 : 1)) * bm.Size.Height;
            BPRow = (bm.Size.Width / 8 + ((bm.Size.Width % 8) == 0 ? 0 : 1));

            // Header pads the totals to 5 and 3 digits, e.g. 00030,003, followed by a newline.
            output.Append(totalBytes.ToString().PadLeft(5, '0') + "," + BPRow.ToString().PadLeft(3, '0') + ",\n");

            for (int i = 0; i < bm.Size.Height; i++)
            {
                for (int j = 0; j < bm.Size.Width; j++)
                {
                    // Shifts earlier pixels left to make room for this one.
                    byteValue *= 2;

                    long argb = bm.GetPixel(j, i).ToArgb();
                    // At least eight hex digits are printed, so the last six are the RGB part
                    // compared below even for a transparent pixel.
                    string argbHex = argb.ToString("X8");

                    // The last six hex digits are compared as text with BBBBBB; a pixel counts as
                    // dark when it sorts lower, e.g. 808080 is dark and CCCCCC is not.
                    if (argbHex.Substring(argbHex.Length - 6, 6).CompareTo("BBBBBB") < 0)
                    { 
                        byteValue++;
                    }

                    bitCount++;
                    // At a row end with fewer than 8 pixels pending, the byte is shifted left to
                    // fill it, e.g. 4 leftover bits are multiplied by 16, so each row starts on a
                    // fresh byte.
                    if (j == bm.Size.Width - 1)
                    {
                        if (bitCount < 8)
                        {
                            byteValue *= (1 << (int)(8 - bitCount));
                            output.Append(byteValue.ToString("X").PadLeft(2, '0'));
                            byteValue = 0;
                            bitCount = 0;
                        }
                    }

                    // A full byte is emitted as two hex digits; for widths divisible by 8 the
                    // row's last byte is written here.
                    if (bitCount >= 8)
                    {
                        output.Append(byteValue.ToString("X").PadLeft(2, '0'));
                        byteValue = 0;
                        bitCount = 0;
                    }
                }
            }

            return output.ToString();
        }
        #endregion
        #region 打印机设置指令
        /// <summary>
        /// 标签纸设置命令
        /// </summary>
        /// <returns></returns>
        public static string ZPL_SetLabel(int width, int height, int dpi)
        {
            // Converts the label size to dots and leaves the command text to
            // ZebraHelper.ZPL_SetLabel.
            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(height,  dpi);
            return ZebraHelper.ZPL_SetLabel(w, h);
        }
        /// <summary>
        /// 打印页面设置面令
        /// </summary>
        /// <returns></returns>
        public static string ZPL_SetPage(int width, int height, int dpi)
        {
            // Same conversion as ZPL_SetLabel, passed on to ZebraHelper.ZPL_PageSet.
            int w = Tools.MeasuringHelper.xPixel2pDot(width, dpi);
            int h = Tools.MeasuringHelper.yPixel2pDot(height,  dpi);
            return ZebraHelper.ZPL_PageSet(w, h);
        }
        #endregion
        #region 命令描述
        /// <summary>
        /// Returns a fixed literal; the {2} and {3} markers are left as they are because no
        /// formatting is applied.
        /// </summary>
        public static string ZPLCommand1()
        {
            string result = "^XA..^RS,,,{2}^N,,,^RR{3}..^XZ";
            return result;
        }
        public static string ZPLCommand2()
        {
            string result = "^XA..^RS,,,{2}^N,,,^RR{3}..^XZ";
            return result;
        }

        #endregion
    }
}
