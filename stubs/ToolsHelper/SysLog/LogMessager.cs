// Stand-in for the outside helper library ToolsHelper (namespace ToolsHelper.SysLog): the program's
// log. Lines go to <program data folder>\ErrorLog\TransferUI.log (see CommonTools.GetAPPDATAPath);
// writers on several threads are serialised by a lock.
using System;
using System.IO;
using ToolsHelper.Tool;

namespace ToolsHelper.SysLog
{
    public static class LogMessager
    {
        public enum LogMessageType
        {
            Info,
            Error,
            ERROR,
            FATAL
        }

        static readonly object _locker = new object();
        static string _logFile;

        /// <summary>
        /// 初始化日志目录
        /// </summary>
        public static void Init()
        {
            lock (_locker)
            {
                string appData = CommonTools.GetAPPDATAPath();
                if (string.IsNullOrEmpty(appData))
                {
                    return;
                }
                try
                {
                    string dir = Path.Combine(appData, "ErrorLog");
                    Directory.CreateDirectory(dir);
                    _logFile = Path.Combine(dir, "TransferUI.log");
                }
                catch (Exception)
                {
                    _logFile = null;
                }
            }
        }

        public static void WriteInfo(string message)
        {
            Write(message, LogMessageType.Info);
        }

        public static void Write(string message, LogMessageType type)
        {
            lock (_locker)
            {
                if (_logFile == null)
                {
                    Init();
                }
                if (_logFile == null)
                {
                    return;
                }
                try
                {
                    File.AppendAllText(_logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, type, message, Environment.NewLine));
                }
                catch (Exception)
                {
                    // A log that cannot be written is not an error of the caller.
                }
            }
        }
    }
}
