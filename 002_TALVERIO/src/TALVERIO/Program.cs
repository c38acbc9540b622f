using System;
using System.Windows.Forms;

using TALVERIO_A.Properties;

namespace TALVERIO
{
    /// <summary>
    /// Entry point: installs crash handlers before starting the log loop, so any failure ends the
    /// process instead of leaving it hung on an error dialog.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Punkt wejścia głównego dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Must be set before any form or control exists; it routes UI thread exceptions to
                // ThreadException instead of the default dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                Application.ThreadException += Application_ThreadException;

                LogMenager.Run();
            }
            catch (Exception e)
            {
                // Any exception escaping the loop is logged and the exit code signals the failure.
                Deb.print("Main: " + e, "E");
                Environment.Exit(1);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                var exception = (Exception)e.ExceptionObject;
                // Exception text is concatenated first, then the source tag, before the process
                // exits in the finally block.
                Deb.die(exception + "Program:CurrentDomain_UnhandledException");
            }
            finally
            {
                Environment.Exit(0);
            }
        }

        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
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
