using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TALVERIO.Tests
{
    /// <summary>FENTATO, TALVERIO_A, DRARONIA, TALVERIO_S, TALVERIO_U and TALVERIO_W run as their users run them.</summary>
    public class ProgramsTests
    {
        delegate bool EnumProc(IntPtr hwnd, int lParam);
        [DllImport("libwinhost.so")] static extern int EnumWindows(EnumProc proc, int lParam);
        [DllImport("libwinhost.so")] static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int size);
        [DllImport("libwinhost.so")] static extern int SendMessage(IntPtr hwnd, uint msg, int wParam, int lParam);

        /// <summary>Closes the first top-level window whose title starts so, as its close button does.</summary>
        static bool CloseWindow(string title)
        {
            // The window may not exist yet when the program starts, so the search is repeated
            // until one is found or the limit of 20 runs out.
            return Host.WaitFor(() =>
            {
                var found = IntPtr.Zero;
                EnumWindows((h, l) =>
                {
                    // A 256-character buffer holds at most 255 title characters, which is enough
                    // for the prefix test.
                    var text = new StringBuilder(256);
                    GetWindowText(h, text, text.Capacity);
                    if (text.ToString().StartsWith(title)) found = h;
                    // Returning false ends the enumeration, so only the first window whose title
                    // matches is closed, even if several do.
                    return found == IntPtr.Zero;
                }, 0);
                if (found != IntPtr.Zero) SendMessage(found, 0x0112, 0xF060, 0);
                return found != IntPtr.Zero;
            }, 20);
        }

        /// <summary>An installation folder of its own, with the given programs standing in for others.</summary>
        static string Installation(params string[] standIns)
        {
            // A fresh folder per call keeps tests from sharing or replacing each other's program
            // files.
            var folder = Path.Combine(Path.GetTempPath(), "talverio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var f in Directory.GetFiles(Host.Bin)) File.Copy(f, Path.Combine(folder, Path.GetFileName(f)));
            foreach (var name in standIns) File.Copy(Path.Combine(Host.Bin, "TALVERIO_R.exe"), Path.Combine(folder, name + ".exe"), true);
            return folder;
        }

        static void Stop(Process process)
        {
            if (!process.HasExited) process.Kill();
        }

        static void Send(PipeStream pipe, ExtCommandpipe command)
        {
            // Each command is a separate serialized object on one stream, so FENTATO receives them
            // in the order they are sent.
            new BinaryFormatter().Serialize(pipe, command.ToImm());
        }

        static string Play(string typ, string source)
        {
            using (var pipe = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable))
            {
                var fentato = Host.Start(Host.Bin, "FENTATO", pipe.GetClientHandleAsString());
                // The parent's copy of the client handle is released so the pipe belongs to
                // FENTATO alone once it has started.
                pipe.DisposeLocalCopyOfClientHandle();
                var view = View_info.Mk(Coordinate.Mk(240, 320), Coordinate.Mk(0, 0), Coordinate.Mk(240, 320));
                // Id 4 here must match the ids given to MkPlay and MkDispose below.
                Send(pipe, ExtCommandpipe.MkLoad(Cache_entity.Mk(4, entity.MkContent(entitycontent.Mk(1, 11)), Cache_entity_mat.MkContent(Cache_mat.Mk(source, view, 8.0, typ)))));
                Send(pipe, ExtCommandpipe.MkPlay(4));
                Send(pipe, ExtCommandpipe.MkDispose(4));
                // Dispose is the last command, so FENTATO is expected to exit on its own within 20
                // s.
                Assert.True(fentato.WaitForExit(20000));
                // The log is named by the current local date and is read only after FENTATO has
                // exited. Lines starting with '[' are dropped, and the rest is rejoined with "\n"
                // so callers can split it again.
                var log = Host.Logs("FENTATO_" + DateTime.Now.ToString("yyyy-MM-dd")).Split(new[] { "\n" }, StringSplitOptions.None);
                return string.Join("\n", log.Where(l => !l.StartsWith("[")));
            }
        }

        [Fact]
        public void FentatoShowsTheMaterialsThePlayerSendsAndExitsOnDispose()
        {
            Registered.Prepare("http://127.0.0.1:1", 0);
            var image = Registered.UserDir + @"\materials\11\image.png";
            Directory.CreateDirectory(Path.Combine(Registered.UserDir, "materials", "11"));
            // The file is copied to the '/' form of the path, while Play is given the '\' form.
            File.Copy(Path.Combine(Host.Repo, "stubs", "server", "data", "files", "image.png"), image.Replace('\\', '/'), true);
            var log = Play("image", image);
            Assert.Contains("Zamkniecie okna", log);
            File.Copy(Path.Combine(Host.Repo, "stubs", "server", "data", "files", "video.avi"), image.Replace('\\', '/') + ".avi", true);
            log = Play("video", image + ".avi");
            Assert.Contains("playState wmppsPlaying", log);
            log = Play("www", "http://127.0.0.1:1/strona.html");
            Assert.DoesNotContain("nie obsługiwany typ", log);
            // Each Play returns the whole day's FENTATO log, so after the third call it holds one
            // closing line per material shown.
            Assert.Equal(3, log.Split('\n').Count(l => l.Contains("Zamkniecie okna")));
        }

        [Fact]
        public void LogAgentMergesUploadsAndArchivesLogs()
        {
            using (var server = new Server())
            {
                Registered.Prepare(server.Url, 0);
                var debug = Path.Combine(Registered.UserDir, "debug");
                var archive = Path.Combine(Registered.UserDir, "archive");
                Directory.CreateDirectory(debug);
                Directory.CreateDirectory(archive);
                File.WriteAllText(Path.Combine(debug, "FENTATO_2026-12-14_10;00;00_5.log"), "z okna FENTATO\n");
                // 60000 bytes arrive whole on the server, yet the server logs 50176 (49 × 1024)
                // for this name. That leaves 9824 bytes sent afterwards.
                File.WriteAllText(Path.Combine(debug, "TALVERIO_2026-12-14_10;00;00_6.log"), new string('x', 60000));
                // TALVERIO_F logs are expected to stay in debug.
                File.WriteAllText(Path.Combine(debug, "TALVERIO_F_2026-12-14_10;00;00_7.log"), "czesciowy");
                File.WriteAllText(Path.Combine(archive, "TALVERIO_2026-10-01_10;00;00_8.log"), "stary");
                // Forty days old, this archived log is expected to be removed.
                File.SetLastWriteTime(Path.Combine(archive, "TALVERIO_2026-10-01_10;00;00_8.log"), DateTime.Now.AddDays(-40));
                var agent = Host.Start(Host.Bin, "TALVERIO_A");
                try
                {
                    var uploaded = Path.Combine(server.Data, "uploads", "TALVERIO_2026-12-14_10;00;00_6.log");
                    Assert.True(Host.WaitFor(() => File.Exists(uploaded) && new FileInfo(uploaded).Length == 60000, 30));
                    Assert.Contains("'TALVERIO_2026-12-14_10;00;00_6.log': 50176", server.Log);
                    Assert.True(Host.WaitFor(() => File.Exists(Path.Combine(archive, "TALVERIO_2026-12-14_10;00;00_6.log")), 20));
                    Assert.False(File.Exists(Path.Combine(archive, "TALVERIO_2026-10-01_10;00;00_8.log")));
                    Assert.False(File.Exists(Path.Combine(debug, "FENTATO_2026-12-14_10;00;00_5.log")));
                    // The merged text may still be in the current TALVERIO_M log or already
                    // archived, so both are searched.
                    Assert.Contains("z okna FENTATO", Host.Logs("TALVERIO_M") + string.Concat(Directory.GetFiles(archive, "TALVERIO_M*").Select(File.ReadAllText)));
                    Assert.True(File.Exists(Path.Combine(debug, "TALVERIO_F_2026-12-14_10;00;00_7.log")));
                    Assert.True(Directory.GetFiles(debug, "TALVERIO_A_*").Any());
                }
                finally { Stop(agent); }
            }
        }

        [Fact]
        public void DraroniaReportsClosesErrorWindowsAndStartsTheUpdate()
        {
            using (var server = new Server())
            {
                Registered.Prepare(server.Url, 0);
                File.WriteAllText(Path.Combine(server.Data, "update.json"), "{\"version\": \"2.0\", \"files\": [\"update.zip\"]}");
                using (var zip = ZipFile.Open(Path.Combine(server.Data, "files", "update.zip"), ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(Path.Combine(Host.Bin, "TALVERIO_R.exe"), "TALVERIO_U.exe");
                var install = Installation();
                var draronia = Host.Start(install, "DRARONIA");
                var error = new Form { Text = "FENTATO.exe - blad aplikacji" };
                bool closed = false;
                error.FormClosed += (s, e) => closed = true;
                error.Show();
                try
                {
                    // DoEvents pumps this thread's messages so FormClosed can fire while waiting.
                    Assert.True(Host.WaitFor(() => { Application.DoEvents(); return closed; }, 20));
                    Assert.Contains("JEST OKNO:FENTATO.exe - blad aplikacji", Host.Logs("DRARONIA"));
                    Assert.True(Host.WaitFor(() => server.Log.Contains("'ProcessName': 'TALVERIO', 'ProcessStatus': 'Not Started'"), 10), "system report: " + server.Log);
                    Assert.True(Host.WaitFor(() => Host.Running("TALVERIO_U"), 60), "update started: " + Host.Logs("DRARONIA"));
                    Assert.Contains(".\\TALVERIO_U.exe \"" + server.Url + "\" \"7\" \"1001\"", File.ReadAllText(Path.Combine(install, "2.0", "run.bat")));
                    // The package is expected to be deleted once it has been unpacked.
                    Assert.False(File.Exists(Path.Combine(install, "2.0", "update.zip")));
                }
                finally
                {
                    Stop(draronia);
                    Host.Kill("TALVERIO_U");
                }
            }
        }

        static int Setup(params string[] args)
        {
            var setup = Host.Start(Host.Bin, "TALVERIO_S", args);
            // Setup is expected to show its error window every time, and it exits only after that
            // window is closed.
            Assert.True(CloseWindow("TALVERIO Setup - error"));
            Assert.True(setup.WaitForExit(20000));
            return setup.ExitCode;
        }

        [Fact]
        public void SetupEndsInItsMessageAndTheLicenceIsRefused()
        {
            // false: a missing key is not an error. The Setup value is then absent before the test
            // starts.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\VelmeZo\TALVERIO\State", false);
            using (var server = new Server())
            {
                // Missing arguments, a non-numeric port, a port with no server, and a refused
                // licence all end with exit code 255.
                Assert.Equal(255, Setup("127.0.0.1", "80"));
                Assert.Equal(255, Setup("127.0.0.1", "port", "add", "player", "{}", ""));
                Assert.Equal(255, Setup("127.0.0.1", "1", "add", "player", "{}", ""));
                var port = server.Url.Split(':').Last();
                Assert.Equal(255, Setup("127.0.0.1", port, "add", "player", "{\"klucz_licencyjny\":\"ABC-123\"}", ""));
                Assert.Contains("licence refused: {\"klucz_licencyjny\":\"ABC-123\"}", server.Log);
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\VelmeZo\TALVERIO\State")?.GetValue("Setup"));
            }
        }

        [Fact]
        public void UpdaterInstallsTheNewVersionAndStartsTheWatchdog()
        {
            using (var server = new Server())
            {
                Registered.Prepare(server.Url, 0);
                var install = Installation("TALVERIO_W");
                var here = Environment.CurrentDirectory;
                var version = Path.Combine(install, "3.0");
                Directory.CreateDirectory(version);
                // as an unpacked update package leaves them: without the run bit
                foreach (var f in new[] { "TALVERIO_U.exe", "TALVERIO_C.exe", "Calraro.dll", "Newtonsoft.Json.dll" })
                    File.WriteAllBytes(Path.Combine(version, f), File.ReadAllBytes(Path.Combine(Host.Bin, f)));
                File.WriteAllText(Path.Combine(version, "nowy.txt"), "3.0");
                try
                {
                    Assert.True(Host.Start(version, "TALVERIO_U", server.Url, "7", "1001").WaitForExit(60000));
                    Assert.Equal("3.0", File.ReadAllText(Path.Combine(install, "nowy.txt")));
                    Assert.True(File.Exists(Path.Combine(version, "copy", "TALVERIO.exe")));
                    Assert.Contains("player 7 runs version 3.0", server.Log);
                    // Exactly one settings file is expected after the update.
                    Assert.Single(Directory.GetFiles(Path.Combine(Registered.UserDir, "settings")));
                    Assert.True(Host.WaitFor(() => Host.Running("TALVERIO_W"), 20));
                    // started from the installation as the player starts it
                    Environment.CurrentDirectory = install;
                    Assert.True(Process.Start(new ProcessStartInfo("TALVERIO_C.exe") { UseShellExecute = false }).WaitForExit(20000));
                }
                finally
                {
                    // The current directory is process-wide, so it is restored even if an
                    // assertion fails.
                    Environment.CurrentDirectory = here;
                    Host.Kill("TALVERIO_W");
                }
            }
        }

        [Fact]
        public void WatchdogKeepsTheProgramsRunningUntilItIsTurnedOff()
        {
            Registered.Prepare("http://127.0.0.1:1", 0);
            var names = new[] { "TALVERIO_A", "DRARONIA", "TALVERIO_R", "TALVERIO" };
            var install = Installation(names);
            var watchdog = Host.Start(install, "TALVERIO_W");
            try
            {
                Assert.True(Host.WaitFor(() => names.All(Host.Running), 30), "started");
                var second = Host.Start(install, "TALVERIO_W");
                // A second watchdog must exit while the first keeps running.
                Assert.True(second.WaitForExit(20000), "second watchdog");
                Host.Kill("DRARONIA");
                Assert.True(Host.WaitFor(() => Host.Running("DRARONIA"), 10), "restarted");
                var state = Registry.CurrentUser.CreateSubKey(@"Software\VelmeZo\TALVERIO\State");
                state.SetValue("Watchdog", "0");
                state.Flush();
                System.Threading.Thread.Sleep(4000);
                Host.Kill("TALVERIO");
                Assert.True(watchdog.WaitForExit(20000), "turned off");
                Assert.False(Host.Running("TALVERIO"));
                // a program it cannot start ends it with the error logged
                state.SetValue("Watchdog", "1");
                state.Flush();
                foreach (var name in names) Host.Kill(name);
                // With this file gone, one program cannot be started, and the watchdog is expected
                // to exit with code 1 and the exception logged.
                File.Delete(Path.Combine(install, "TALVERIO_R.exe"));
                watchdog = Host.Start(install, "TALVERIO_W");
                Assert.True(watchdog.WaitForExit(20000), "cannot start");
                Assert.Equal(1, watchdog.ExitCode);
                Assert.Contains("Main: System.ComponentModel.Win32Exception", Host.Logs("TALVERIO_W"));
            }
            finally
            {
                // The watchdog has usually exited by now. Stop kills it only if it has not.
                Stop(watchdog);
                foreach (var name in names) Host.Kill(name);
            }
        }
    }
}
