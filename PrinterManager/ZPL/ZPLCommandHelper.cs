namespace PrinterManager.ZPL
{
    public class ZPLCommandHelper
    {
        /// <summary>
        /// ~DG 下载图像：width 为每行字节数，height 为行数，总字节数为 width × height。
        /// </summary>
        public static string _SetDownloadGraphic(string name, int width, int height, string hex)
        {
            return string.Format("~DG{0}.GRF,{1},{2},", name, width * height, width) + hex;
        }
    }
}
