/*
 * Static logger that appends one stamped line per message, or per exception's full ToString, to
 * Log.txt in the program's base directory.
 */
using System;
using System.IO;
namespace MultiLingual
{
    /// <summary>
    /// Appends time-stamped lines to a log file beside the program.
    /// </summary>
    public class SimpleLog
    {
        private static readonly object locker = new object();
        private static string LogFile = AppDomain.CurrentDomain.BaseDirectory + "Log.txt";

        public static void Log(string message)
        {
            // The lock keeps concurrent callers in this process from interleaving their appends.
            lock (locker)
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }

        public static void Log(Exception ex)
        {
            Log(ex.ToString());
        }
    }
}
