/*
 * Starts the agent. It opens a per-run log file and loads settings and login. It then runs the
 * window closer and the updater on two extra threads, while the main thread runs the once-a-minute
 * status report.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;





namespace TALVERIO
{
    static class Program
    {

        public static Setting setting;
        public static Login login;
        /// <summary>
        /// Punkt wejścia dla głównej aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // CatchException sends Windows Forms UI-thread exceptions to
                // Application_ThreadException, and the AppDomain handler covers other threads.
                // Both handlers log through Deb.die and end the process.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                
                
		
		
		String directory = Common.getUserDir();
                String logFile = Path.Combine(directory, "debug");

                Directory.CreateDirectory(logFile);
                // Semicolons stand in for colons, which Windows does not allow in file names. The
                // process id keeps apart two runs started in the same second.
                logFile += "\\DRARONIA_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
                Deb.file = new StreamWriter(File.Open(logFile, FileMode.Append, FileAccess.Write, FileShare.Read));
                var closeErrors = new Thread(CloseErrors.Run);
                var update = new Thread(Update.Run);
                // setting and login are loaded before either thread starts, because Update and
                // RestartSystemInfo read these static fields.
                setting=Common.getSetting();
                login=setting.GetLogin();
                
                closeErrors.Start();

                update.Start();

                // RestartSystemInfo.Run loops forever on the main thread, so the Join calls below
                // are reached only if it throws.
                RestartSystemInfo.Run();

                closeErrors.Join();
                update.Join();

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                Environment.Exit(0);
            }

        }



        static void CurrentDomain_UnhandledException(Object sender,
    UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception exception = (Exception)e.ExceptionObject;
                Deb.die(exception + "Program:CurrentDomain_UnhandledException");
            }
            finally
            {
                // Exit sits in finally so the process ends even when logging throws.
                Environment.Exit(0);
            }
        }

        public static void Application_ThreadException(Object sender, ThreadExceptionEventArgs e)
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
