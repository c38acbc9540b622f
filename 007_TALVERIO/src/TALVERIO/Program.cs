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
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                
                
		
		
		String directory = Common.getUserDir();
                String directory1 = Path.Combine(directory, "debug");

                Directory.CreateDirectory(directory1);
                directory1 += "\\DRARONIA_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
                Deb.file = new StreamWriter(File.Open(directory1, FileMode.Append, FileAccess.Write, FileShare.Read));
                var t1 = new Thread(CloseErrors.Run);
                var t2 = new Thread(Update.Run);
                setting=Common.getSetting();
                login=setting.GetLogin();
                
                t1.Start();

                t2.Start();

                RestartSystemInfo.Run();

                t1.Join();
                t2.Join();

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
                Exception o = (Exception)e.ExceptionObject;
                Deb.die(o + "Program:CurrentDomain_UnhandledException");
            }
            finally
            {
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
