/*
 * Declares the shared numeric vocabulary of the printer layer: integer return codes where 0 is
 * success and negatives are failures, IO-control selectors, the DeviceType ports whose values 0 to
 * 2 also serve as LabelPage preset modes, log kinds, command languages, a group of timeout
 * settings and the label shapes. Everything here is constants or plain data with no behaviour.
 */
namespace PrinterManager
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Constants
    {
        #region some constants returned by the functions
        /// <summary>
        /// General failures run from -1 to -9 in steps of one.
        /// </summary>
        public const int E_SUCCESS = 0;
        public const int E_INVALID_PARAMETER = -1;
        public const int E_NO_ENOUGH_BUFFER = -2;
        public const int E_INVALID_MODEL_TYPE = -3;
        public const int E_NOT_SUPPORT = -4;
        public const int E_NOT_OPEN = -5;
        public const int E_BAD_HANDLE = -6;
        public const int E_NOT_IMPLEMENTED = -7;
        public const int E_INVALID_MODEL = -8; // not support this language or device;
        public const int E_NOT_ENOUGH_MEMORY = -9; // allocating memory failed

        /// <summary>
        /// Separate base value, apart from the general codes and the -300 IO range.
        /// </summary>
        public const int E_BASE = -100;

        /// <summary>
        /// IO errors sit in the -300 range, with -300 itself as the generic IO failure and the more
        /// specific codes below it.
        /// </summary>
        public const int E_IO_ERROR = -300;	// base error
        public const int E_IO_INVALID_SETTING = -301;
        public const int E_IO_NAME_TOO_LONG = -302;
        public const int E_IO_OS_VERSION_TOO_LOW = -304;
        public const int E_IO_INVALID_HANDLE = -308;
        public const int E_IO_PORT_NOT_OPEN = -309;	// cannot use the handle read/write etc, because the handle is not open
        public const int E_PORT_ALREADY_OPEN = -310;
        public const int E_IO_PORT_OPEN_FAILED = -311;
        public const int E_IO_GETATTR_ERROR = -312;
        public const int E_IO_SETATTR_ERROR = -313;
        public const int E_IO_WRITE_FAILED = -321;
        public const int E_IO_WRITE_TIMEOUT = -322;
        public const int E_IO_READ_FAILED = -331;
        public const int E_IO_READ_TIMEOUT = -332;	//received number is less than expected
        public const int E_IO_USB_DEVICE_NOT_FOUND = -372;
        #endregion
        #region others constants
        /// <summary>
        /// Selector values for IO-control requests, kept apart from the error codes.
        /// </summary>
        public const int IO_CONTROL_LPT_GETREADSUPPORT = 2;

        public const int IO_CONTROL_USB_ISUSBLPT = 5;
        public const int IO_CONTROL_USB_USBLPTGETREADSUPPORT = 7;
        #endregion
    }
    /// <summary>
    /// 设备类型
    /// </summary>
    public enum DeviceType:int
    {
        //COM:串口
        COM=0,
        //LPT:并口
        LPT=1,
        //DRV:USB口
        DRV=2
    }
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType:int
    {
        //Print
        Print=0,
        //Error
        Error=1
    }
    /// <summary>
    /// 描述语言
    /// </summary>
    public enum ProgrammingLanguage : int
    {
        //ZPL：ZEBRA命令打印系统
        ZPL=0,
        //EPL：EPSON命令打印系统
        EPL=1
    }
    /// <summary>
    /// Six int timeout settings for reads, writes and opening; the type only holds them.
    /// </summary>
    public struct Timeout
    {
        public int read_interval_Timeout;
        public int read_total_timeout_multiplier;
        public int read_total_timeout_constant;
        public int write_total_timeout_multiplier;
        public int write_total_timeout_constant;
        public int open_timeout_constant;
    }

}

namespace PrinterManager.Model
{
    /// <summary>
    /// Members are 0, 1 and 2 in declaration order; LabelPage stores its shape as the string
    /// "Rectangle", which equals the first member's name.
    /// </summary>
    public enum LabelShape
    {
        Rectangle,//矩形
        Ellipse,//椭圆形
        RoundRectangle,//圆角矩形
    }
}
