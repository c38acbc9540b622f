/*
 * Sets up exception handlers and a log file for each process, shows MainForm, and runs a message
 * loop while a background thread feeds it commands. With no argument, Run sends a fixed cabinets
 * command and a demo ticker command. Otherwise the argument is an anonymous pipe handle, and Run
 * reads BinaryFormatter objects from it in a loop and hands each converted command to the window.
 * Any exception while reading from the pipe ends the process with code 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Pipes;

namespace TALVERIO
{
    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // An empty argument selects the built-in demo path in Run.
                if ( args.Length < 1 )
                    args = new string[] { "" };

				Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
				Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

				string appBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO");
				Directory.CreateDirectory(appBase);
				string debugdir = Path.Combine(appBase,"debug");
				Directory.CreateDirectory(debugdir);
				// The log name carries the start time, with ';' in place of ':', which Windows
				// file names do not allow, and the process id, so each run writes its own file.
				debugdir+="\\TALVERIO_C_"+DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_")+System.Diagnostics.Process.GetCurrentProcess().Id+".log";
				// FileShare.ReadWrite lets other processes read the log while it is open.
				Deb.file = new StreamWriter(System.IO.File.Open(debugdir, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				MainForm f = new MainForm();
				f.Show();
				Thread pipeThread = new Thread(()=> Run(f,args[0]));
				pipeThread.Start();
				// Runs a message loop on this thread with no form, and this loop also delivers
				// messages for the window shown above.
				Application.Run();

				// Waits for the command thread once the message loop has ended.
				pipeThread.Join();
            }
			catch(Exception ex)
            {
				// Startup failures are logged and the process exits with code 1.
				Deb.print("Main: " + ex, "E");
				System.Environment.Exit(1);
            }
        }

		public static void Run(MainForm f, string hIn)
        {
			if ( hIn == "" )
            {
				ExtCommandpipe c = ExtCommandpipe.MkCabinets(
							ExtCommandpipecabinets.Mk( TALVERIO.Cabinets.Mk(new Cabinets_PTDArray[] {
													Cabinets_PTDArray.Mk( new Calraro.PTD.PTDDouble[] { 1 } ) } ),
											TALVERIO.Coordinate.Mk( 400, 400 ),
											1 )
							);
				Deb.print("odebrano wiadomość: " + c);
				f.executeExtCommand( c );

				// The keys match those read by RssInfo: "wysokosc3" of 100 gives a speed of 1.0,
				// "szerokosc1" of 80 gives a width of 0.8, and "szerokosc2" of 1 centres the
				// strip.
				Dictionary<string, Calraro.PTD.PTDString> mat = new Dictionary<string, Calraro.PTD.PTDString>();
				mat.Add("filename1", "#000000");
				mat.Add("plik1", "#FF0000");
				mat.Add("plik2", "Arial");
				mat.Add("szerokosc3", "70");
				mat.Add("wysokosc3", "100");
				mat.Add("szerokosc2", "1");
				mat.Add("wysokosc2", "1");
				mat.Add("szerokosc1", "80");
				mat.Add("wysokosc1", "10");
				c = ExtCommandpipe.MkRss( ExtCommandpiperss.Mk( false,
												"11223344556677889900aabbccddeeffgghhiijjkkllmmnnooppqqrrssttuuvvwwxxyyzzAABBCCDDEEFFGGHHIIJJKKLLMMNNOOPPQQRRSSTTUUVVWWXXYYZZ",
												rss_entity.MkContent( rss_entitycontent.Mk( 1, 1, 10) ),
												material.Mk(mat) )
							);
				Deb.print("odebrano wiadomość: " + c);
				f.executeExtCommand( c );
				// The demo thread pauses for a second and then ends.
				Thread.Sleep(1000);
			}
			else
            {
				try
				{
					PipeStream pipe = new AnonymousPipeClientStream(PipeDirection.In, hIn);
					try
					{
						BinaryFormatter b = new BinaryFormatter();

						while (true)
						{
							ExtCommandpipe c = ExtCommandpipe.FromImm((Calraro.Imm)b.Deserialize(pipe));
							ExtCommandpipe.Ensure2(c.ToImm());
							Deb.print("odebrano wiadomość: " + c);
							f.executeExtCommand(c);
						}
					}
					finally
					{
						if (pipe != null) pipe.Dispose();
					}
				}
				catch (Exception)
                {
					// Reaching this line ends the whole process.
					Environment.Exit(0);
				}
			}
        }

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				// Both handlers pass the exception to Deb.die, and the finally block exits with
				// code 0 even if that call throws.
				Exception eo = (Exception)e.ExceptionObject;
				TALVERIO.Deb.die(eo + "Program:CurrentDomain_UnhandledException");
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
				TALVERIO.Deb.die(e.Exception + "Program:Application_ThreadException");
			}
			finally
			{
				System.Environment.Exit(0);
			}
		}
	}
}
