/*
 * Starts the player process. It installs crash handlers and opens a per-process log file, creates
 * the main window on the STA thread, and runs a second thread that feeds commands into that
 * window. When a pipe handle is given as the first argument, commands are deserialized from that
 * anonymous inbound pipe; with no argument, a fixed test video is loaded and replayed in a loop. A
 * pipe read failure or an unhandled exception ends the process.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using Calraro;

namespace TALVERIO
{
    static class Program
    {
        public const string TYP_VIDEO = "video";
        public const string TYP_IMAGE = "image";
        public const string TYP_FLASH = "flash";
        public const string TYP_WWW = "www";

        /// <summary>
        /// Windows Forms and the ActiveX players hosted by the form need a single-threaded
        /// apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // With no arguments, an empty handle string selects the built-in test loop in Run.
                if (args.Length < 1)
                {
                    args = new string[] { "" };
                }

                // UI-thread exceptions go to Application_ThreadException instead of the default
                // error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                // Add the event handler for handling non-UI thread exceptions to the event. 
                AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // Add the event handler for handling UI thread exceptions to the event.
                Application.ThreadException +=
                    new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

                // The log goes to a TALVERIO\debug folder under the user's application data,
                // created if absent. The file name holds the start time and the process id, so
                // concurrent instances write separate files. The time uses semicolons instead of
                // colons, which Windows file names cannot contain.
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO");
                Directory.CreateDirectory(path);
                path = Path.Combine(path, "debug");
                Directory.CreateDirectory(path);
                path = Path.Combine(path, "FENTATO_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + System.Diagnostics.Process.GetCurrentProcess().Id + ".log");
                Deb.file = new StreamWriter(File.Open(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                CommQueue<Command> dispQ = new CommQueue<Command>();
                MainForm f = new MainForm(dispQ);

                // The command thread starts before Application.Run; MainForm's constructor has
                // already created the handle that its Invoke calls need.
                System.Threading.Thread th = new System.Threading.Thread(() =>
                {
                    Run(dispQ, f, args[0]);
                });
                th.Start();
                Application.Run(f);
                th.Join();
            }
            catch (Exception e)
            {
                Deb.print("Main: " + e, "E");
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Feeds commands to the form. An empty hIn runs a test: load a fixed video with id 1, wait
        /// one second, play it, wait 31 seconds, and repeat. Otherwise hIn is the client handle
        /// string of an anonymous pipe.
        /// </summary>
        public static void Run(CommQueue<Command> dispQ, MainForm f, string hIn)
        {
            if (hIn == "")
            {
                ExtCommandpipe load = ExtCommandpipe.MkLoad(Cache_entity.Mk(1, entity.MkContent(entitycontent.Mk(1, 1)), Cache_entity_mat.MkContent(Cache_mat.Mk(@".\test.avi", View_info.Mk(Coordinate.Mk(200, 200), Coordinate.Mk(0, 0), Coordinate.Mk(200, 200)), 10, TALVERIO.Program.TYP_VIDEO))));
                while (true)
                {
                    Deb.print("odebrano wiadomość: " + load);
                    f.executeExtCommand(load);
                    System.Threading.Thread.Sleep(1000);
                    f.executeExtCommand(ExtCommandpipe.MkPlay(1));
                    System.Threading.Thread.Sleep(31000);
                }

            }
            else
            {
                try
                {

                    using (PipeStream pipe = new AnonymousPipeClientStream(PipeDirection.In, hIn))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        while (true)
                        {
                            // Each message is a BinaryFormatter-serialized Imm that is converted
                            // into a command, and Ensure2 is called on its round-tripped form
                            // before the command goes on. Deserialize blocks until data arrives.
                            ExtCommandpipe command = ExtCommandpipe.FromImm((Imm)formatter.Deserialize(pipe));
                            ExtCommandpipe.Ensure2(command.ToImm());
                            Deb.print("odebrano wiadomość: " + command);
                            f.executeExtCommand(command);
                        }
                    }

                }
                catch (Exception e)
                {
                    // Any read failure, including the pipe closing, ends the process with exit
                    // code 0.
                    Environment.Exit(0);
                }
            }
        }



        /// <summary>
        /// The finally block makes the process exit even if Deb.die returns or throws.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception ex = (Exception)e.ExceptionObject;
                Deb.die(ex + "Program:CurrentDomain_UnhandledException");

            }
            finally
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Handles UI-thread exceptions delivered through CatchException mode, with the same
        /// guaranteed exit.
        /// </summary>
        public static void Application_ThreadException(Object sender, System.Threading.ThreadExceptionEventArgs e)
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
