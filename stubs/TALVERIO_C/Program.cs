// Stand-in for TALVERIO_C (003), the cabinets overlay and RSS ticker window, which is WPF and does
// not run on this machine. It reads the player's pipe as 003's Program.Run does and logs each
// cabinets and RSS command it gets, drawing nothing.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;

namespace TALVERIO
{
    static class Program
    {
        static void Main(string[] args)
        {
            string debugdir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO"), "debug");
            Directory.CreateDirectory(debugdir);
            debugdir += "\\TALVERIO_C_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
            Deb.file = new StreamWriter(File.Open(debugdir, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
            try
            {
                using (PipeStream pipe = new AnonymousPipeClientStream(PipeDirection.In, args[0]))
                {
                    BinaryFormatter b = new BinaryFormatter();
                    while (true)
                    {
                        ExtCommandpipe c = ExtCommandpipe.FromImm((Calraro.Imm)b.Deserialize(pipe));
                        ExtCommandpipe.Ensure2(c.ToImm());
                        if (c.IsCabinets())
                            Deb.print("odebrano kabinety: " + c.AsCabinets());
                        else if (c.IsRss())
                            Deb.print("odebrano rss: " + c.AsRss());
                        else
                            Deb.print("odebrano wiadomość: " + c);
                    }
                }
            }
            catch (Exception e)
            {
                Deb.print("koniec potoku: " + e.Message);
                Environment.Exit(0);
            }
        }
    }
}
