using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using MelmeTia.Update;
using Xunit;

namespace MelmeTia.Tests
{
    /// <summary>
    /// Runs the built updater with mono in a new app folder, against a package server of the test.
    /// One class, so that its runs follow one another.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        private static readonly string StandIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelmeTia.exe");
        /// <summary>
        /// xunit creates a new instance for each test, so each test gets its own GUID-named folder,
        /// which Dispose deletes.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "melmetia-" + Guid.NewGuid().ToString("N"));
        private readonly string _app;
        private readonly HttpListener _server = new HttpListener();
        private readonly string _url;
        private byte[] _package; // null: the server answers 404

        public UpdaterTests()
        {
            _app = Path.Combine(_root, "app");
            Directory.CreateDirectory(_app);
            // The updater's build folder comes from an assembly metadata attribute keyed
            // UpdaterDir; First throws if the build did not set it.
            string updaterDir = typeof(UpdaterTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .First(a => a.Key == "UpdaterDir").Value;
            foreach (var file in Directory.GetFiles(updaterDir))
            {
                File.Copy(file, Path.Combine(_app, Path.GetFileName(file)));
            }
            // Lib.dll with the text old is the file an update replaces and that must then appear
            // in the backup.
            File.WriteAllText(Path.Combine(_app, "Lib.dll"), "old");

            // Binding to port 0 lets the system choose a free port, which is released again so the
            // HttpListener can use it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _server.Prefixes.Add(_url);
            _server.Start();
            // A background thread, so a GetContext that is still blocked doesn't keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Answers every request the same way whatever its path: the current _package bytes, or
        /// 404. GetContext throws once Dispose closes the listener, which ends the loop.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (true)
                {
                    var context = _server.GetContext();
                    if (_package == null) context.Response.StatusCode = 404;
                    else context.Response.OutputStream.Write(_package, 0, _package.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { } // the listener was closed
        }

        public void Dispose()
        {
            _server.Close();
            Directory.Delete(_root, true);
        }

        private Process StartUpdater(string resourceUri)
        {
            // Names the package URI (or the restoreUpgrade keyword), the zip name, the process to
            // restart and its arguments; for example -user 1001 comes back as two lines in
            // started.txt, and MelmeTia3.0.zip is kept as bak/MelmeTia3.zip.
            string json = "{\"resourceUri\":\"" + resourceUri + "\",\"resourceFilename\":\"MelmeTia3.0.zip\","
                          + "\"appProcessName\":\"MelmeTia\",\"cmdArgs\":\"-user 1001\"}";
            var info = new ProcessStartInfo("mono", "MelmeTia.Update.exe " + Gfunc.DESEncrypt(json, "evmetorMelmeTia"))
            {
                UseShellExecute = false,
                WorkingDirectory = _app,
            };
            // MONO_IOMAP=all lets mono map Windows-style paths, with backslashes and
            // case-insensitive file names.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        /// <summary>
        /// Waits up to 60 s for the updater to exit, then polls for started.txt, since the main
        /// program runs as its own process and may write the file after the updater has ended.
        /// </summary>
        private void RunToEnd(string resourceUri)
        {
            using (var updater = StartUpdater(resourceUri))
            {
                Assert.True(updater.WaitForExit(60000), "the updater did not end");
            }
            Assert.True(Eventually(() => File.Exists(AppFile("started.txt"))), "the main program was not started");
        }

        /// <summary>
        /// Polls up to 600 times at 100 ms, about one minute, then checks once more so that a late
        /// success still counts.
        /// </summary>
        private static bool Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 600 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        private string AppFile(string name)
        {
            return Path.Combine(_app, name);
        }

        private string ReadLog()
        {
            string logs = AppFile("logs");
            // Joins every update*.txt under logs, read as GB2312; with no logs folder it gives an
            // empty string, so Contains checks fail.
            return Directory.Exists(logs)
                ? string.Concat(Directory.GetFiles(logs, "update*.txt").Select(f => File.ReadAllText(f, Encoding.GetEncoding("GB2312"))))
                : "";
        }

        private Dictionary<string, string> Snapshot()
        {
            // Maps each file in the app folder to its Base64 content. GetFiles does not descend,
            // so the logs folder a failure writes is not part of the comparison, while any added,
            // removed or changed top-level file (started.txt included) is.
            return Directory.GetFiles(_app).ToDictionary(f => f, f => Convert.ToBase64String(File.ReadAllBytes(f)));
        }

        private static byte[] Zip(params (string Name, byte[] Data)[] entries)
        {
            var buffer = new MemoryStream();
            // The entries are password protected; the update test passes only if the updater opens
            // them with the same password.
            using (var zip = new ZipOutputStream(buffer) { Password = "<ZIP_PASSWORD>" })
            {
                foreach (var entry in entries)
                {
                    zip.PutNextEntry(new ZipEntry(entry.Name));
                    zip.Write(entry.Data, 0, entry.Data.Length);
                }
            }
            return buffer.ToArray();
        }

        [Fact]
        public void UpdateBacksUpUnpacksAndStartsTheMainProgram()
        {
            byte[] updater = File.ReadAllBytes(AppFile("MelmeTia.Update.exe"));
            _package = Zip(("MelmeTia.exe", File.ReadAllBytes(StandIn)),
                           ("Lib.dll", Encoding.ASCII.GetBytes("new")),
                           ("MelmeTia.Update.exe", Encoding.ASCII.GetBytes("not the updater")),
                           ("../outside.txt", Encoding.ASCII.GetBytes("outside")));

            RunToEnd(_url + "update.zip");

            Assert.Equal("new", File.ReadAllText(AppFile("Lib.dll")));
            Assert.Equal(updater, File.ReadAllBytes(AppFile("MelmeTia.Update.exe")));
            Assert.False(File.Exists(Path.Combine(_root, "outside.txt")));
            // The old Lib.dll was copied into upgradebak before being overwritten.
            Assert.Equal("old", File.ReadAllText(Path.Combine(_app, "upgradebak", "Lib.dll")));
            Assert.True(File.Exists(Path.Combine(_app, "bak", "MelmeTia3.zip")));
            string log = ReadLog();
            // The log names each copied file followed by =>.
            Assert.Contains("Lib.dll=>", log);
            Assert.Contains("MelmeTia.exe=>", log);
            // Polled, since started.txt can exist before its lines are written.
            Assert.True(Eventually(() => File.ReadAllLines(AppFile("started.txt")).SequenceEqual(new[] { "-user", "1001" })));
        }

        [Fact]
        public void RestoreCopiesTheBackupBackButNotTheUpdater()
        {
            byte[] updater = File.ReadAllBytes(AppFile("MelmeTia.Update.exe"));
            File.Copy(StandIn, AppFile("MelmeTia.exe"));
            // upgradebak holds an older Lib.dll and a fake updater; the restoreUpgrade keyword as
            // URI makes the updater copy this backup in without a download, leaving its own exe
            // unchanged.
            string backup = Directory.CreateDirectory(AppFile("upgradebak")).FullName;
            File.WriteAllText(Path.Combine(backup, "Lib.dll"), "older");
            File.WriteAllText(Path.Combine(backup, "MelmeTia.Update.exe"), "not the updater");

            RunToEnd("restoreUpgrade");

            Assert.Equal("older", File.ReadAllText(AppFile("Lib.dll")));
            Assert.Equal(updater, File.ReadAllBytes(AppFile("MelmeTia.Update.exe")));
        }

        private void RunToFailure()
        {
            using (var updater = StartUpdater(_url + "update.zip"))
            {
                // Failure is recognised by a fixed marker text in the log; the pause before Kill
                // gives the updater time to finish what follows the log entry.
                bool logged = Eventually(() => ReadLog().Contains("前台报错"));
                Thread.Sleep(1000);
                updater.Kill(); // its message box waits for a click
                updater.WaitForExit();
                Assert.True(logged, "the error was not logged");
            }
        }

        [Fact]
        public void FailedDownloadIsLoggedAndStartsNothing()
        {
            File.Copy(StandIn, AppFile("MelmeTia.exe"));
            // The main program is present, so a restart could happen; comparing snapshots shows
            // that nothing changed and started.txt was not written.
            var before = Snapshot();

            RunToFailure();

            // _package is still null, so the download gets 404, which the log must report.
            Assert.Contains("404", ReadLog());
            Assert.Equal(before, Snapshot());
        }

        [Fact]
        public void FileInUseFailsTheUpdateAndStartsNothing()
        {
            File.Copy(StandIn, AppFile("MelmeTia.exe"));
            // A copy of /bin/sleep run for 60 s makes busy the file of a running program, and the
            // package's only entry targets it.
            File.Copy("/bin/sleep", AppFile("busy"));
            _package = Zip(("busy", Encoding.ASCII.GetBytes("new")));

            using (var busy = Process.Start(new ProcessStartInfo(AppFile("busy"), "60") { UseShellExecute = false }))
            {
                RunToFailure(); // a running program's file can't be written
                busy.Kill();
            }

            Assert.False(File.Exists(AppFile("started.txt")));
        }
    }
}
