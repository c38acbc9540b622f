namespace TALVERIO
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Entry point of the updater. Expects exactly three arguments, passed on to Update.getNewSetup
    /// as server address, id and installation.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // CatchException routes UI-thread exceptions to Application_ThreadException instead of
            // the default error dialog, so every failure ends up in the log.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;

            string debugdir = Path.Combine(Common.getUserDir(), "debug");
            Directory.CreateDirectory(debugdir);
            // Colons are not allowed in Windows file names, so the time uses semicolons; the
            // process id keeps two runs started in the same second apart, e.g.
            // TALVERIO_U_2000-01-02_03;04;05_1234.log.
            debugdir = debugdir + "\\TALVERIO_U_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
            Deb.file = new StreamWriter(System.IO.File.Open(debugdir, FileMode.Append, FileAccess.Write, FileShare.Read));
            // Deb.die is expected to end the run here; otherwise args[0..2] below would throw on a
            // wrong count.
            if (args.Length != 3)
            {
                Deb.die("Nie właściwa liczba argumentów");
            }
            try
            {
                var processes = Process.GetProcesses();
                var count = 0;
                foreach (var process in processes) try
                {
                    if (process.ProcessName == "TALVERIO_U")
                    {
                        count++;
                    }
                }
                catch (InvalidOperationException) { } // under Mono: exited since the listing

                // The count includes this process, so any value above one means another updater is
                // already running and this one exits without touching files.
                if (count > 1)
                {
                    Deb.print("Aktualizacja jest już włączona: " + count);
                    return;
                }

                Setting s = Common.getSetting();
                s.GetLogin();

                string currentDir = Directory.GetCurrentDirectory();
                // The last segment of the working directory is taken as the target version, e.g.
                // C:\TALVERIO\1.2.3 gives "1.2.3".
                var version = currentDir.Split('\\', '/').Last();

                Deb.print("Zaczynamy aktualizacje online do wersji: " + version);
                Update.getNewSetup(args[0], args[1], args[2], version);
            }
            catch (Exception e)
            {
                Deb.die("Błąd podczas aktualizacji:" + e);
            }
        }

        /// <summary>
        /// Kills every process with exactly this name (no extension) and reports whether at least
        /// one was found.
        /// </summary>
        public static bool FindAndKillProcess(String name)
        {
            bool found = false;
            try
            {
                var processes = Process.GetProcesses();
                foreach (var process in processes) try
                {
                    if (process.ProcessName == name)
                    {
                        process.Kill();
                        found = true;
                    }
                }
                catch (InvalidOperationException) { } // under Mono: exited since the listing
                catch (System.ComponentModel.Win32Exception) { } // cannot be killed: not waited for
            }
            catch (Exception)
            {
                // A failure while listing counts as "found", which makes the caller's stop loop
                // try again.
                return true;
            }
            return found;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception exception = (Exception)e.ExceptionObject;
                Deb.die(exception + "Program:CurrentDomain_UnhandledException");
            }
            finally
            {
                Environment.Exit(0);
            }
        }

        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                Deb.die(e.Exception + "Program:Application_ThreadException");
            }
            finally
            {
                Environment.Exit(0);
            }
        }

    }
}
