/*
 * Appends timestamped lines to a per-day text file in a logs folder beside the executable,
 * creating that folder when it is missing.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;
namespace MelmeTia.Update.Container
{
    #region Log
    /// <summary>
    /// Log 的摘要说明。
    /// </summary>
    public class Log
    {
        /// <summary>
        /// The date is fixed once, when the class is first used, so a process still running after
        /// midnight keeps writing to the file named for its start day.
        /// </summary>
        private static string _logFile = Application.StartupPath + "\\logs\\update" + DateTime.Today.ToString("yyyyMMdd") + ".txt";
        /// <summary>
        /// 记录系统日志。
        /// </summary>
        /// <param name="message">要记录的信息</param>
        public static void WriteLog(string message)
        {
            // Any failure is swallowed, so logging never throws into the caller.
            try
            {
                string logpath = Application.StartupPath + "\\logs\\";
                if (!Directory.Exists(logpath))
                {
                    Directory.CreateDirectory(logpath);
                }

                // Opened in append mode with GB2312 encoding; a tab separates the timestamp from
                // the message.
                using (StreamWriter sw = new StreamWriter(_logFile, true, Encoding.GetEncoding("GB2312")))
                {
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + message);
                    sw.Close();
                }

            }
            catch{}
        }
    }
    #endregion
}
