/*
 * Hosts one video player whose commands come from TALVERIO.App. Once the window has loaded, it
 * hands itself to TALVERIO.App.Start, which sends load and play commands through
 * executeExtCommand. Each command is marshalled to the UI thread and routed by
 * mainFormDelegFunction. A load command stores the material's id in unicId and its cache entry in
 * cache. Later play and dispose commands act only when their id matches unicId, so a load must
 * come first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using TALVERIO;

namespace RALBERIX
{
  public partial class MainWindow : Window
  {
    private const int WS_CLIPCHILDREN = 0x02000000;
    private const int WS_MINIMIZEBOX = 0x00020000;
    private const int WS_MAXIMIZEBOX = 0x00010000;
    private const int WS_SYSMENU = 0x00080000;
    private const int CS_DBLCLKS = 0x0008;

    public MainWindow()
    {
      InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      TALVERIO.App.Start(this);
    }

    public delegate void MainFormDeleg(ExtCommandpipe ext);

	public void executeExtCommand(ExtCommandpipe command)
	{
	  // Dispatcher.Invoke blocks the caller until the UI thread has run the handler, so commands
	  // from the background thread run one at a time and in order.
	  Dispatcher.Invoke(new MainFormDeleg(mainFormDelegFunction), command);
	}

	Cache_ent cache;

    /// <summary>
    /// Holds the id of the most recently loaded material; play and dispose commands carrying any
    /// other id are only logged.
    /// </summary>
    int unicId;

	private Cache_ent load(Cache_entity_mat mat)
	{

	  Cache_ent cache = new Cache_ent();

	  cache.mat = mat;
	  // A black material gets an entry holding only the material, with no media element set up.
	  if (mat.IsBlack()) {
		return cache;
	  }

	  Cache_mat smat = mat.AsContent();
	  if ((String)smat.GetTyp() == TALVERIO.App.TYP_VIDEO)
	  {
		cache = this.OpenFileVideo(mat);
	  }
	  else
	  {
		// Video is the only content type handled here; any other type goes to Deb.die.
		Deb.die("nie obsługiwany typ materiału: " + (String)smat.GetTyp());
	  } //else

	  return cache;
	} //load

	private void play(Cache_ent ent)
	{
	  myMediaElement.Play();
	} //play


    private void dispose(Cache_ent ent) {
    }


	  private void mainFormDelegFunction(ExtCommandpipe com)
	  {
		try
		{
		  if (com.IsLoad())
		  {
			unicId = com.AsLoad().GetUnic_id();
			Cache_entity_mat mat = com.AsLoad().GetMat();

			cache = this.load(mat);
		  }
		  else if (com.IsPlay())
		  {
			if (unicId == (int)com.AsPlay()) {
				this.play(cache);
			} else {
				Deb.print("Odtwarzanie materialu: " + com.AsPlay() + " ktorego nie ma w cache: " + cache);
			}
		  }
		  else if (com.IsDispose())
		  {
			if (unicId == (int)com.AsDispose()) {
				this.dispose(cache);
			} else {
				Deb.print("usuwanie materialu: " + com.AsDispose() + " ktorego nie ma w cache: " + cache);
			}

				// The process exits after a dispose command whether or not its id matched.
				Deb.print("Zamkniecie okna");
				Environment.Exit(0);

		  }
		  else {
			Deb.die("Nie znany typ komendy: " + com);
			}

		}
		catch (System.Exception e)
		{
		  Deb.die("błąd w Form: " + e);
		}
	  } //mainFormDelegFunction


    private Cache_ent OpenFileVideo(Cache_entity_mat mat)
    {
      try
      {
        View_info info = mat.AsContent().GetInfo();

        // The element's size comes from the end coordinate of the view info, so the end point
        // (200, 100) sent by Start gives a 200 by 100 player.
        myMediaElement.Width = (int)info.GetEnd().GetX();
        myMediaElement.Height = (int)info.GetEnd().GetY();
        myMediaElement.Stretch = System.Windows.Media.Stretch.Fill;
        myMediaElement.ScrubbingEnabled = true;
        // With manual behaviour the element plays only when Play or Stop is called, which play
        // relies on.
        myMediaElement.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
        myMediaElement.UnloadedBehavior = System.Windows.Controls.MediaState.Manual;
        myMediaElement.Visibility = System.Windows.Visibility.Visible;

        myMediaElement.Source = new Uri(mat.AsContent().GetSource()); //location

		System.Windows.RoutedEventHandler loadHandler = null;
        loadHandler = (object o, RoutedEventArgs args) =>
        {
          myMediaElement.Loaded -= loadHandler;
          // Stopping right after load leaves the video paused on its first frame until a play
          // command arrives.
          myMediaElement.Stop();
          Deb.print("Film sie zaladowl");
        };

        // An element already in the window has raised Loaded, so it is stopped at once.
        if (myMediaElement.IsLoaded) loadHandler(myMediaElement, null);
        else myMediaElement.Loaded += loadHandler;
		// Every entry shares the window's single media element, so a later load reconfigures that
		// same element.
		return new Cache_ent() { mat = mat, panel = panel, mediaElement = myMediaElement };
      }
      catch (Exception ex)
      {
        Deb.die("Video open failed: " + ex);
      }

      // Null is returned only when opening throws and Deb.die returns.
      return null;
    }	//open


  }

	/// <summary>
	/// Links a material to the panel and media element showing it.
	/// </summary>
	class Cache_ent
	{
	  public Cache_entity_mat mat;
	  public System.Windows.Controls.Panel panel;
	  public System.Windows.Controls.MediaElement mediaElement;
	}
}
