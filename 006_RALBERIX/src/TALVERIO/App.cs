/*
 * Drives the player window. Start opens a per-run debug log and sends one load command for a fixed
 * video file with id 1. It then starts a background thread running Run, which sends a play command
 * for id 1 ten seconds after starting and every twenty seconds after that.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace TALVERIO
{
  public class App : System.Windows.Application
{
  public App()
	{
	}

 /** proces programu SOLLAZO */
 public const string TYP_VIDEO = "video";
 public const string TYP_IMAGE = "image";
 public const string TYP_FLASH = "flash";

  public static void Start(RALBERIX.MainWindow f)
  {

	/* DEBUG LOG ----------*/
    String debPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
															  "TALVERIO"); ;
	  Directory.CreateDirectory(debPath);
	debPath = Path.Combine(debPath, "debug");
	Directory.CreateDirectory(debPath);
	// The time uses semicolons because colons are not allowed in Windows file names, and the
	// process id keeps the names of runs started in the same second apart.
	debPath = debPath + "\\RALBERIX_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";

	// Append mode and ReadWrite sharing let other programs read the log while it is still being
	// written.
	Deb.file = new StreamWriter(File.Open(debPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
	Deb.print("start: ");
	/* ---------*/
	f.executeExtCommand(/* movie */ExtCommandpipe.MkLoad(
				Cache_entity.Mk(1,
				  entity.MkContent(entitycontent.Mk(1, 1))
					,
				  Cache_entity_mat.MkContent(Cache_mat.Mk(@"C:\Users\Operator\AppData\Roaming\TALVERIO\materials\206\tmp2096537747.avi"
				  ,
							  View_info.Mk(Coordinate.Mk(200, 200), Coordinate.Mk(0, 100), Coordinate.Mk(200, 100))
                              ,  (double)10, TYP_VIDEO ))
			     )));
      CommQueue<Command> dispQ = new CommQueue<Command>();

      Thread displayT = new Thread(() =>
      {
        Run(dispQ,f, "");
      });

      // A background thread, so closing the window ends the process.
      displayT.IsBackground = true;
      displayT.Start();

	} //Start

      /// <summary>
      /// hIn is only used as a prefix for the error message.
      /// </summary>
      public static void Run(CommQueue<Command> dispQ, RALBERIX.MainWindow f, string hIn) //h - do Deb - debugowania, nie oznacza adresu
      {

            try
            {
			  while (true)
              {

				// The two ten-second sleeps space the play commands twenty seconds apart.
				System.Threading.Thread.Sleep(10000);
				f.executeExtCommand(ExtCommandpipe.MkPlay(1));

				System.Threading.Thread.Sleep(10000);
			  }

          }
          catch (Exception e)
          {
                Deb.die(hIn + e);
				Environment.Exit(0);
          }
      }

  }
}
