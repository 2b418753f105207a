/*
 * Extracts an update package into a target folder with SharpZipLib and logs each step through Log.
 * The zip path is resolved against the running assembly's directory. Entries stream one at a time
 * from a single ZipInputStream, so each file's bytes are read to the end before the next entry is
 * requested. File entries lose their first path segment, a fixed set of names is skipped, and
 * IsInsideFolder rejects any target that resolves outside the destination. Failures are logged and
 * rethrown as a plain Exception.
 */
using System;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace MelmeTia.Update.Container
{
    public class UnZipClass
    {
        public static string AssemblyDirectory
        {
            get
            {
                // Unescapes the code-base URI's path, so %20 becomes a space, and returns the
                // folder part of it.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// A missing zip makes the method return with no error and no log entry. An absolute
        /// zipFileName is used as-is, because Path.Combine ignores the first part when the second
        /// is rooted.
        /// </summary>
        public static void UnZip(string zipFileName, string unZipFolder, string password)
        {
            //压缩文件绝对路径
            string zipFilePath = Path.Combine(AssemblyDirectory, zipFileName);
            //压缩文件不存在
            if (!File.Exists(zipFilePath)) return;
            //解压缩目录不存在就创建
            if (!Directory.Exists(unZipFolder))
            {
                Directory.CreateDirectory(unZipFolder);
            }


            ZipInputStream s = null;
            ZipEntry theEntry = null;
            string fileName;
            FileStream streamWriter = null;
            try
            {
                s = new ZipInputStream(File.OpenRead(zipFilePath));
                // Set before any entry is read, so encrypted entries are decrypted as they stream.
                s.Password = password;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (theEntry.Name != string.Empty)
                    {
                        if (theEntry.IsDirectory)
                        {
                            // Directory entries are created from the raw entry name, relative to
                            // the process's current directory rather than unZipFolder, and without
                            // the first-segment stripping used for files.
                            if (!Directory.Exists(theEntry.Name))
                            {
                                Log.WriteLog(string.Format("{0}=>{1}", theEntry.Name, Path.GetFullPath(theEntry.Name)));
                                Directory.CreateDirectory(theEntry.Name);
                            }
                        }
                        else if (theEntry.IsFile)
                        {
                            // Only a backslash is looked for: pkg\bin\a.dll becomes bin\a.dll,
                            // while a name using forward slashes keeps its full path.
                            int index = theEntry.Name.IndexOf("\\");
                            string zipname = theEntry.Name;
                            if (index >= 0)
                            {
                                zipname = theEntry.Name.Substring(index + 1);
                            }
                            //排除升级程序本身
                            if (zipname.Equals("MelmeTia.Update.exe") || zipname.Equals("Newtonsoft.Json.dll") || zipname.Equals("ICSharpCode.SharpZipLib.dll"))
                            {
                                // Names are compared exactly and case-sensitively after stripping,
                                // so pkg\sub\MelmeTia.Update.exe, stripped to
                                // sub\MelmeTia.Update.exe, is still extracted.
                                continue;
                            }
                            fileName = Path.Combine(unZipFolder, zipname);
                            //文件必须位于解压缩目录内
                            if (!IsInsideFolder(fileName, unZipFolder))
                            {
                                // Rejected entries are logged and skipped instead of failing the
                                // whole extraction.
                                Log.WriteLog(string.Format("{0}=>skipped", theEntry.Name));
                                continue;
                            }
                            //文件已存在，则先设置为正常属性，以便覆盖
                            if (File.Exists(fileName))
                            {
                                // Clearing attributes such as read-only lets the FileMode.Create
                                // open below overwrite the existing file.
                                File.SetAttributes(fileName, FileAttributes.Normal);
                            }

                            try
                            {
                                //文件所在目录
                                string dirName = Directory.GetParent(fileName).FullName;
                                //不存在，则创建此路径
                                if (!Directory.Exists(dirName))
                                {
                                    Directory.CreateDirectory(dirName);
                                }

                                Log.WriteLog(string.Format("{0}=>{1}", theEntry.Name, fileName));
                                //重新写文件
                                streamWriter = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.Write);
                                // Read returns 0 at the end of the current entry, not the archive,
                                // so this loop copies exactly one file.
                                int size = 2048;
                                byte[] data = new byte[2 * 1024];
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                streamWriter.Close();
                                // Nulling the field keeps the finally block from closing this file
                                // a second time.
                                streamWriter = null;
                            }
                            catch (Exception e)
                            {
                                // The target path is wrapped around the error for the log, then
                                // the original is rethrown to the outer handler, which logs it
                                // again.
                                Log.WriteLog(new Exception(fileName, e).ToString());
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog(e.ToString());
                // Callers receive a plain Exception whose message is the original's full text,
                // stack trace included; the original exception type is lost.
                throw new Exception(e.ToString());
            }
            finally
            {
                if (streamWriter != null) { streamWriter.Close(); streamWriter = null; }
                if (theEntry != null) { theEntry = null; }
                if (s != null) { s.Close(); s = null; }
                GC.Collect();
                GC.Collect(1);
            }

        }

        private static bool IsInsideFolder(string path, string folder)
        {
            // The trailing separator keeps same-prefix siblings out. For folder C:\app the root is
            // C:\app\, so C:\app2\x.dll fails, and C:\app\..\x.dll normalizes to C:\x.dll and
            // fails too. Case is ignored.
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
