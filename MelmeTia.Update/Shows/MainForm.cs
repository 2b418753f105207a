/*
 * Runs a self-update for another program. On load it kills every process with the given name. On a
 * worker thread it then backs up the top-level .dll and .exe files, downloads the update archive,
 * extracts it over the startup folder, keeps a copy of the archive and relaunches the program. The
 * uri value "restoreUpgrade" instead copies the backup back and relaunches. Progress reaches the
 * form through ShowMessageProg, and StartTool ends by killing the current process, so a successful
 * run never returns to the form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MelmeTia.Update.Container;
using System.IO;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Sockets;

namespace MelmeTia.Update.Shows
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region 变量

        /// <summary>
        /// Download address; the literal "restoreUpgrade" switches UpdateToolFile to restore mode,
        /// and null or empty makes the update fail.
        /// </summary>
        private string _resourceUri;
        private string _appProcessName;
        /// <summary>
        /// Name of the downloaded archive, saved and unzipped relative to the startup folder.
        /// </summary>
        private string _resourceFilename;
        /// <summary>
        /// Command line passed on to the relaunched program.
        /// </summary>
        private string _cmdArgs;
        private Thread _thread;

        /// <summary>
        /// Folder holding both this updater and the program being updated; download, extraction and
        /// relaunch all resolve against it.
        /// </summary>
        private string _startPath = Application.StartupPath;
        #endregion

        #region 初始化
        public MainForm(string uri, string toolFilename, string processName, string cmdArgs)
        {
            InitializeComponent();
            _resourceUri = uri;
            _resourceFilename = toolFilename;
            _appProcessName = processName;
            _cmdArgs = cmdArgs;
        }
        #endregion

        #region 自动更新控制（流程）模块
        /// <summary>
        /// 自动更新启动后，显示本程序，立即执行更新操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {           
            // Re-queries by name until none remain, so instances started while earlier ones are
            // being killed are also stopped before files are replaced.
            Process[] processes = System.Diagnostics.Process.GetProcessesByName(_appProcessName);
            while (processes.Length>0)
            {
                processes[0].Kill();
                processes[0].WaitForExit();
                processes[0].Close();
                processes = System.Diagnostics.Process.GetProcessesByName(_appProcessName);
            }

            // The update runs off the UI thread so the form keeps painting; progress comes back
            // via BeginInvoke in ShowMessageProg.
            _thread = new Thread(UpdateTool);
            _thread.Start();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void UpdateTool()
        {
            string message;
            // Only the failure path gets past this call; on success StartTool kills this process
            // before UpdateToolFile returns.
            bool flag = UpdateToolFile(ShowMessageProg, out message);
            if (flag == false)
            {
                // Shown from the worker thread, after which the whole application exits.
                MessageBox.Show(string.Format("升级失败，确定失败原因后再升级！{0}", message), "远航自动更新服务");
                Application.Exit();
            }
        }

        /// <summary>
        /// 更新工具
        /// </summary>
        /// <param name="showMsgProg">进度信息回调</param>
        /// <param name="message">失败原因</param>
        private bool UpdateToolFile(MyThreadMessageProg showMsgProg, out string message)
        {
            message = string.Empty;
            // Restore mode skips the download and reports success, because Restore logs its own
            // errors instead of throwing.
            if (_resourceUri == "restoreUpgrade")
            {
                Restore();
                StartTool();
                return true;
            }

            try
            {
                string pth = _startPath + "\\";
                if (string.IsNullOrEmpty(_resourceUri))
                {
                    // Thrown into the catch below so the text reaches the user through UpdateTool.
                    throw new Exception("获取升级资源地址失败！");
                }


                showMsgProg("正在备份文件...", 10);
                // Backup swallows its own exceptions, so a failed backup does not stop the update.
                Backup();

                #region 下载更新文件
                showMsgProg("正在下载更新文件...", 30);
                using (var webClient = new WebClient())
                {
                    // The whole archive is buffered in memory, then written in one go;
                    // FileMode.Create truncates any earlier file with the same name.
                    var bytes = webClient.DownloadData(_resourceUri);
                    using (var stream = new FileStream(Application.StartupPath + "\\" + _resourceFilename, FileMode.Create))
                    {
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Close();
                    }
                }
                #endregion

                #region 解压文件
                showMsgProg("正在解压替换文件...", 80);

                // Extracts into the startup folder, overwriting the current program files with the
                // archive contents.
                UnZipClass.UnZip(_resourceFilename, pth, "<ZIP_PASSWORD>");
                Thread.Sleep(500);
                #endregion


                showMsgProg("更新完成，正在启动主程序...", 100);


                showMsgProg("保留更新文件...", 100);

                #region 保留更新包文件
                // The archive is moved, not copied, into bak under a fixed name, and only when
                // that name is free; if a copy already exists, the new download stays in the
                // startup folder.
                string bakPath = Path.Combine(pth, "bak");
                string fileName = Path.Combine(bakPath, "MelmeTia3.zip");

                if (!Directory.Exists(bakPath))
                {
                    Directory.CreateDirectory(bakPath);
                }
                if (!System.IO.File.Exists(fileName))
                {
                    System.IO.File.Move(Path.Combine(pth, _resourceFilename), fileName);
                }
                #endregion

                // Launches the updated program and ends this process.
                StartTool();
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception text is shown to the user; the full trace goes to the log.
                message = ex.Message;
                Log.WriteLog("前台报错" + ex.ToString());
                return false;
            }
        }
        #endregion

        #region 备份还原
        /// <summary>
        /// 备份
        /// </summary>
        private void Backup()
        {
            try
            {
                string procDir = AppDomain.CurrentDomain.BaseDirectory;
                // Each backup replaces the previous one: the folder is deleted and recreated so it
                // holds only files from this run.
                string dstPath = Path.Combine(procDir, "upgradebak");

                if (Directory.Exists(dstPath))
                {
                    Directory.Delete(dstPath, true);
                }
                if (!Directory.Exists(dstPath))
                {
                    Directory.CreateDirectory(dstPath);
                }

                // Only top-level .dll and .exe files are saved, so subfolders and other file types
                // are not backed up and cannot be restored.
                var filesArr = Directory.GetFiles(procDir, "*.dll", SearchOption.TopDirectoryOnly);
                string dstFileName;
                foreach (var s in filesArr)
                {
                    dstFileName = Path.GetFileName(s);
                    dstFileName = Path.Combine(dstPath, dstFileName);

                    // Copying without overwrite works because the target folder was just emptied.
                    File.Copy(s, dstFileName);
                }

                filesArr = Directory.GetFiles(procDir, "*.exe", SearchOption.TopDirectoryOnly);
                foreach (var s in filesArr)
                {
                    dstFileName = Path.GetFileName(s);
                    dstFileName = Path.Combine(dstPath, dstFileName);

                    File.Copy(s, dstFileName);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("备份异常," + ex);
            }
        }

        /// <summary>
        /// 还原
        /// </summary>
        private void Restore()
        {
            try
            {
                string procDir = AppDomain.CurrentDomain.BaseDirectory;
                string dstPath = Path.Combine(procDir, "upgradebak");

                // Without a prior Backup there is nothing to restore, so it returns silently.
                if (!Directory.Exists(dstPath))
                {
                    return;
                }

                var filesArr = Directory.GetFiles(dstPath, "*.*", SearchOption.TopDirectoryOnly);
                string dstFileName;
                foreach (var s in filesArr)
                {
                    dstFileName = Path.GetFileName(s);

                    // These three names are left in place, so restoring never overwrites the
                    // updater executable or the two listed libraries.
                    if (dstFileName.Equals("ICSharpCode.SharpZipLib.dll", StringComparison.CurrentCultureIgnoreCase) ||
                        dstFileName.Equals("Newtonsoft.Json.dll", StringComparison.CurrentCultureIgnoreCase) ||
                        dstFileName.Equals("MelmeTia.Update.exe", StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }

                    dstFileName = Path.Combine(procDir, dstFileName);
                    // Overwrites the current file with the backed-up version.
                    File.Copy(s, dstFileName, true);
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("恢复至旧版异常," + ex);
            }
        }
        #endregion

        #region 主程序
        /// <summary>
        /// 启动工具
        /// </summary>
        private void StartTool()
        {
            Process[] myProcesses = System.Diagnostics.Process.GetProcessesByName(_appProcessName);
            // Expects the executable to be named after the process; for example, process name
            // "Tool" gives the startup folder plus Tool.exe.
            string appProcessFileName = Path.Combine(_startPath, _appProcessName + ".exe");
            Log.WriteLog("工具启动..." + appProcessFileName);

            #region 关闭主程序进程
            // Kills any instance again in case one was started during the update.
            if (myProcesses.Length > 0)
            {
                foreach (var item in myProcesses)
                {
                    item.Kill();
                    item.WaitForExit();
                    item.Close();
                }
            }
            #endregion

            #region 打开主程序
            if (!File.Exists(appProcessFileName))
            {
                MessageBox.Show(string.Format("{0}不存在，不能自动打开主程序，请手工打开。", appProcessFileName));
            }
            else
            {
                var p = new Process();
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = appProcessFileName;
                // Escapes embedded double quotes with backslashes before passing the arguments on;
                // for example, a"b becomes a\"b.
                p.StartInfo.Arguments = _cmdArgs.Replace("\"", "\\\"");
                p.Start();
            }
            #endregion

            // Ends the updater immediately, even when the executable was missing and only a
            // message was shown.
            Process.GetCurrentProcess().Kill();
        }
        #endregion

        #region 委托传递执行进度信息
        private delegate void MyThreadMessageProg(string message, int value);
        /// <summary>
        /// 显示进度窗口信息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="value"></param>
        private void ShowMessageProg(string message, int value)
        {
            // Calls come from the worker thread; BeginInvoke queues the same call on the UI thread
            // and returns without waiting.
            if (prbPercent.InvokeRequired)
            {
                MyThreadMessageProg showMessageProg = ShowMessageProg;
                this.BeginInvoke(showMessageProg, new object[] { message, value });
                return;
            }
            this.lblTips.Text = message;
            // The values passed in are 10, 30, 80 and 100, matching the steps of UpdateToolFile.
            this.prbPercent.Value = value;
        }
        #endregion

        #region 绘图，圆角化窗体
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            // Uses the full window size, since the form has no border.
            Rectangle fillRect = new Rectangle(0, 0, this.Width, this.Height);

            #region 无边框绘制代码
            const int radius = 16;
            GraphicsPath path = new GraphicsPath();

            // Four 16-pixel arcs, one per corner, run clockwise from the top-left; GraphicsPath
            // joins them with straight edges to form the clip shape.
            path.AddArc(fillRect.X, fillRect.Y, radius, radius, 180, 90);
            path.AddArc(fillRect.Right - radius, fillRect.Y, radius, radius, 270, 90);
            path.AddArc(fillRect.Right - radius, fillRect.Bottom - radius, radius, radius, 0, 90);
            path.AddArc(fillRect.X, fillRect.Bottom - radius, radius, radius, 90, 90);

            const int penWidth = 1;
            GraphicsPath border = new GraphicsPath();
            border.AddArc(fillRect.X, fillRect.Y, radius, radius, 180, 90);
            // Border arcs are pulled in by the pen width on the right and bottom, so the 1-pixel
            // outline stays inside the region and is not clipped.
            border.AddArc(fillRect.Right - radius - penWidth, fillRect.Y, radius, radius, 270, 90);
            border.AddArc(fillRect.Right - radius - penWidth, fillRect.Bottom - radius - penWidth, radius, radius, 0, 90);
            border.AddArc(fillRect.X, fillRect.Bottom - radius - penWidth, radius, radius, 90, 90);

            using (Pen pen = new Pen(Color.FromArgb(232, 233, 238), penWidth))
            {
                graphics.DrawPath(pen, border);
            }
            // Setting Region clips the window itself to the rounded shape, cutting off the square
            // corners; it is reassigned on every paint.
            this.Region = new Region(path);
            path.Dispose();
            border.Dispose();
            #endregion
        }
        #endregion

    }
}
