/*
 * Starts the updater. It allows one instance machine-wide through a named global mutex, reads the
 * update settings from an encrypted first argument, and passes them to MainForm. Without a
 * resource address it shows a message and exits before any window opens.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Checksum;
using MelmeTia.Update.Shows;

namespace MelmeTia.Update
{
    static class Program
    {
        private static Mutex appMutex;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            const string appName = "EVMETORMelmeTia3Upgrade";
            string globalAppName = @"Global\" + appName;
            bool isAppRunning;
            // The out flag is false when another process already holds the name, and this instance
            // then quits. The static field keeps the mutex for the life of the process.
            appMutex = new Mutex(true, globalAppName, out isAppRunning);
            if (!isAppRunning)
            {
                appMutex.Close();
                appMutex = null;
                return;
            }

            var resourceUri = string.Empty;
            var resourceFilename = @"MelmeTia3.0.zip";//默认升级包
            var appProcessName = @"MelmeTia";//默认升级进程
            var cmdArgs = "";
            // args[0] is decrypted as Base64 DES text and parsed as JSON; any field the JSON lacks
            // becomes empty, so the defaults above survive only when no argument is given.
            if (args != null && args.Length > 0)
            {
                string apparam = Gfunc.DESDecrypt(args[0], "evmetorMelmeTia");

                dynamic data = JsonConvert.DeserializeObject(apparam);
                resourceUri = data.resourceUri ?? "";
                resourceFilename = data.resourceFilename ?? "";
                appProcessName = data.appProcessName ?? "";
                cmdArgs = data.cmdArgs ?? "";

            }

            // With no arguments resourceUri stays empty, so in that case the updater always stops
            // here.
            if (string.IsNullOrWhiteSpace(resourceUri))
            {
                MessageBox.Show("升级文件资源地址为空！", "思迅自动更新服务");
                Application.Exit();
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(resourceUri, resourceFilename, appProcessName, cmdArgs));
        }
    }
}
