/*
 * Builds ZPL label-size commands as strings.
 */
namespace PrinterManager.ZPL
{
    public class ZebraHelper
    {
        /// <summary>
        /// 打印宽度和标签长度(点)
        /// </summary>
        public static string ZPL_SetLabel(int width, int height)
        {
            // ZPL_SetLabel(812, 1218) returns ^PW812^LL1218.
            return string.Format("^PW{0}^LL{1}", width, height);
        }

        public static string ZPL_PageSet(int width, int height)
        {
            // Returns the same string as ZPL_SetLabel.
            return ZPL_SetLabel(width, height);
        }
    }
}
