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

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                if (args.Length < 1)
                {
                    args = new string[] { "" };
                }

                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                // Add the event handler for handling non-UI thread exceptions to the event. 
                AppDomain.CurrentDomain.UnhandledException +=
                    new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // Add the event handler for handling UI thread exceptions to the event.
                Application.ThreadException +=
                    new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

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

        public static void Run(CommQueue<Command> dispQ, MainForm f, string hIn)
        {
            if (hIn == "")
            {
                ExtCommandpipe dd = ExtCommandpipe.MkLoad(Cache_entity.Mk((Calraro.PTD.PTDInt)1, entity.MkContent(entitycontent.Mk((Calraro.PTD.PTDInt)1, (Calraro.PTD.PTDInt)1)), Cache_entity_mat.MkContent(Cache_mat.Mk((Calraro.PTD.PTDString)(@".\test.avi"), View_info.Mk(Coordinate.Mk((Calraro.PTD.PTDInt)200, (Calraro.PTD.PTDInt)200), Coordinate.Mk((Calraro.PTD.PTDInt)0, (Calraro.PTD.PTDInt)0), Coordinate.Mk((Calraro.PTD.PTDInt)200, (Calraro.PTD.PTDInt)200)), (Calraro.PTD.PTDDouble)10, (Calraro.PTD.PTDString)TALVERIO.Program.TYP_VIDEO))));
                while (true)
                {
                    Deb.print("odebrano wiadomość: " + dd);
                    f.executeExtCommand(dd);
                    System.Threading.Thread.Sleep(1000);
                    f.executeExtCommand(ExtCommandpipe.MkPlay((Calraro.PTD.PTDInt)1));
                    System.Threading.Thread.Sleep(31000);
                }

            }
            else
            {
                try
                {

                    using (PipeStream pipe = new AnonymousPipeClientStream(PipeDirection.In, hIn))
                    {
                        BinaryFormatter formater = new BinaryFormatter();
                        while (true)
                        {
                            Imm imm = (Calraro.Imm)formater.Deserialize(pipe);
                            ExtCommandpipe ex = ExtCommandpipe.FromImm(imm);
                            ExtCommandpipe.Ensure2(ex.ToImm());
                            Deb.print("odebrano wiadomość: " + ex);
                            f.executeExtCommand(ex);
                        }
                    }

                }
                catch (Exception e)
                {
                    Environment.Exit(0);
                }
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
                Environment.Exit(0);
            }
        }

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
