/*
 * Starts the program. Main installs process-wide exception handlers, creates the data folders
 * under the user's application data directory and opens a per-run debug log for Deb. It then hands
 * control to Dispatcher.init, which returns only after the main form closes. Any exception during
 * startup, and any unhandled one later, ends the process with exit code 0.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Threading;
using Newtonsoft.Json;
using System.IO;
using Calraro.PTD;
using System.Diagnostics;


namespace TALVERIO
{
    static class Program
    {
        public const string TYP_VIDEO = "video";
        public const string TYP_IMAGE = "image";
        public const string TYP_FLASH = "flash";
        public const string TYP_WWW = "www";
        public const string TYP_RSS = "rss";
        public const string TYP_PPT = "ppt";
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // The handlers are installed first so that failures during folder and log setup
                // are caught too. CatchException routes UI-thread exceptions to
                // Application_ThreadException.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

                //tworzenie potrzebnych folderow
                String appdat = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "TALVERIO");
                Directory.CreateDirectory(appdat);
                String appdat_files_stored = Path.Combine(appdat, "materials");
                Directory.CreateDirectory(appdat_files_stored);
                String appdat_debug = Path.Combine(appdat, "debug");
                Directory.CreateDirectory(appdat_debug);
                appdat_files_stored = Path.Combine(appdat, "statistics");
                Directory.CreateDirectory(appdat_files_stored);
                appdat_files_stored = Path.Combine(appdat, "schedules");
                Directory.CreateDirectory(appdat_files_stored);
                // The file name holds the start time and the process id, with semicolons in place
                // of colons, which Windows file names cannot contain; for example,
                // TALVERIO_yyyy-MM-dd_HH;mm;ss_1234.log.
                appdat_debug = appdat_debug + "\\TALVERIO_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
                // FileShare.Read lets other programs read the log while this process is still
                // writing it.
                Deb.file = new StreamWriter(File.Open(appdat_debug, FileMode.Append, FileAccess.Write, FileShare.Read));
                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;
                Application.EnableVisualStyles();
                // Both settings must be made before the first window is created, which happens
                // inside Dispatcher.init.
                Application.SetCompatibleTextRenderingDefault(false);

                Dispatcher.init();

            }
            catch (Exception)
            {
                System.Environment.Exit(0);
            }

        }
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception ex = (Exception)e.ExceptionObject;
                // Exit is called in finally, so the process ends even if logging the exception
                // throws.
                Deb.die(ex + "Program:CurrentDomain_UnhandledException");
            }
            finally
            {
                System.Environment.Exit(0);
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
                System.Environment.Exit(0);
            }
        }
    }
}
