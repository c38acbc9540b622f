/*
 * Installs process-wide exception handlers that log and exit, and opens an append-mode log under
 * the user's application data folder. It then runs the window on the STA main thread while a
 * second thread feeds it commands. The first argument is the handle of an inbound anonymous pipe
 * carrying BinaryFormatter-serialized commands; without one, a built-in test video is loaded and
 * played in a loop. The process ends through Environment.Exit when the window closes, a Dispose
 * command arrives, or reading the pipe fails.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Threading;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using Calraro;
using Calraro.PTD;


namespace TALVERIO
{
    static class Program
    {
        /// <summary>
        /// MainForm compares these with each material's type string; a string not listed here
        /// reaches Deb.die there.
        /// </summary>
        public const string TYP_VIDEO = "video";
        public const string TYP_IMAGE = "image";
        public const string TYP_FLASH = "flash";
        public const string TYP_WWW = "www";
        public const string TYP_PPT = "ppt";

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                if (args.Length < 1)
                {
                    // An empty handle string selects Run's test mode.
                    args = new string[] { "" };
                }
                
                // CatchException sends UI-thread exceptions to Application_ThreadException instead
                // of the default error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

                String basedir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO");
                System.IO.Directory.CreateDirectory(basedir);
                basedir = System.IO.Path.Combine(basedir, "debug");
                System.IO.Directory.CreateDirectory(basedir); 
                // The time uses semicolons because colons are not allowed in Windows file names,
                // and the process id keeps logs from simultaneous instances apart.
                basedir += @"\FENTATO_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + System.Diagnostics.Process.GetCurrentProcess().Id + ".log";
                Deb.file = new System.IO.StreamWriter(System.IO.File.Open(basedir, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                CommQueue<Command> dispQ = new CommQueue<Command>();
                var form_main = new MainForm(dispQ);

                // Run either loops or calls Environment.Exit, so the Join after Application.Run is
                // not expected to return.
                Thread t = new Thread(delegate() { Run(dispQ, form_main, args[0]); });
                t.Start();

                Application.Run(form_main);
                t.Join();
            }
            catch (Exception e)
            {
                Deb.print("Main: " + e, "E");
                Environment.Exit(1);
            }
        }

        //jest statyczne bo muszą móc być durgie klasy w bibliotece (jak się zrobi jako public to się nie musi zaczynać od Program.Run)
        public static void Run(CommQueue<Command> dispQ, MainForm f, String hIn)
        {
            // Test mode: every 32 seconds it reloads id 1 with the test video, waits one second,
            // then plays it.
            if (hIn == "")
            {
                ExtCommandpipe e = ExtCommandpipe.MkLoad(
                        Cache_entity.Mk(1, entity.MkContent(entitycontent.Mk(1, 1)),
                            Cache_entity_mat.MkContent(Cache_mat.Mk(@".\test.avi",
                                    View_info.Mk(Coordinate.Mk(200, 200),
                                        Coordinate.Mk(0, 0), Coordinate.Mk(200, 200)),
                                        10d, TYP_VIDEO
                                    )
                            )
                        )
                    );
                while (true)
                {
                    Deb.print("odebrano wiadomość: " + e);
                    f.executeExtCommand(e);
                    Thread.Sleep(1000);
                    f.executeExtCommand(ExtCommandpipe.MkPlay(1));
                    Thread.Sleep(10000 * 3 + 1000);
                }
            }

            try
            {
                using (PipeStream pipeClient = new AnonymousPipeClientStream(PipeDirection.In, hIn))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    while (true)
                    {
                        // Each message is one serialized Imm; it is converted to a command, and
                        // its round-tripped form is passed to Ensure2 before the command runs.
                        ExtCommandpipe e = ExtCommandpipe.FromImm((Imm)bf.Deserialize(pipeClient));
                        ExtCommandpipe.Ensure2(e.ToImm());
                        Deb.print("odebrano wiadomość: " + e);
                        f.executeExtCommand(e);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including the end of the stream when the writer closes the pipe,
                // ends the process with code 0.
                Environment.Exit(0);
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception ex = (Exception)e.ExceptionObject;
                Deb.die(ex + "Program:CurrentDomain_UnhandledException");
            }
            finally
            {
                // The finally block still exits the process if logging itself throws.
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
