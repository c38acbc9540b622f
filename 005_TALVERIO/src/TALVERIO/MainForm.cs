/*
 * Hosts one media item at a time in a borderless window. Commands come from a background thread
 * and are marshalled onto the UI thread. A load command builds the hidden controls for a video,
 * image, Flash movie or web page, a play command reveals them and resizes the window, and a
 * dispose command tears them down and ends the process. Only one loaded entry is kept, tagged with
 * the id from its load command, and play and dispose act only when their id matches it. Video is
 * opened nearly stopped and paused at its start by the play-state handler until play runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Calraro;
using AxWMPLib;

namespace TALVERIO
{
    public partial class MainForm : Form
    {
        private CommQueue<Command> dispQ;
        /// <summary>
        /// The single loaded entry; each load replaces it, and play and dispose use it only when
        /// their id equals unicId.
        /// </summary>
        private Cache_ent cache;
        /// <summary>
        /// Id taken from the most recent load command; play and dispose commands carry an id that
        /// is compared against it.
        /// </summary>
        private int unicId;
        /// <summary>
        /// While true, Player_PlayStateChange pauses and rewinds any video that starts playing;
        /// play sets it to false and nothing sets it back.
        /// </summary>
        private bool wstrzymaj = true;

        public delegate void MainFormDeleg(ExtCommandpipe ext);

        public MainForm(CommQueue<Command> Q)
        {
            this.dispQ = Q;
            this.InitializeComponent();
            FormClosing += MainForm_FormClosing;
            // The command thread started in Main may call Invoke before Application.Run shows the
            // form, and Invoke needs an existing handle, so the handle is forced into being here.
            this.CreateHandle();
        }

        /// <summary>
        /// Called from the command-reading thread; Invoke runs the command on the UI thread and
        /// blocks the caller until it finishes, so commands are handled one at a time and in
        /// arrival order.
        /// </summary>
        public void executeExtCommand(ExtCommandpipe command)
        {
            Invoke(new MainFormDeleg(mainFormDelegFunction), new Object[] { command });
        }

        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window by any route, including Player_MediaError, ends the whole process
            // and with it the command thread.
            Environment.Exit(0);
        }


        /// <summary>
        /// Builds the controls for a material without showing them. A black material has no
        /// content, so its entry carries only the material; otherwise the content type string
        /// selects the open routine, and each routine adds its controls to the form.
        /// </summary>
        private Cache_ent load(Cache_entity_mat mat)
        {
            this.Refresh();
            Cache_ent ent = new Cache_ent();
            ent.mat = mat;
            if (mat.IsBlack())
            {
                return ent;
            }
            Cache_mat cmat = mat.AsContent();
            if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_VIDEO)
            {
                ent = OpenFileVideo(mat);
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_IMAGE)
            {
                ent = OpenFileImage(mat);
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_FLASH)
            {
                ent = OpenFileFlash(mat);
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_WWW)
            {
                ent = OpenFileWeb(mat);
            }
            else
            {
                // For an unrecognised type, ent is left as the material-only entry built above.
                Deb.die("nie obsługiwany typ materiału: "+cmat.GetTyp());
            }
            return ent;
        }

        /// <summary>
        /// Shows a loaded entry and sizes the window, anchored at the screen's top-left. A black
        /// material only resizes the window to its own X by Y; content is brought to the front and
        /// made visible, and the window then takes the size of the content's black coordinate.
        /// </summary>
        private void play(Cache_ent ent)
        {
            if (ent.mat.IsBlack())
            {
                this.SetBounds(0, 0, ent.mat.AsBlack().GetX(), ent.mat.AsBlack().GetY());
                return;
            }
            // Cleared before the player starts, so the play-state handler no longer pauses the
            // video.
            wstrzymaj = false;
            Cache_mat cmat = ent.mat.AsContent();
            if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_VIDEO)
            {
                ent.player.BringToFront();
                ent.player.Ctlcontrols.play();
                ent.player.Visible = true;
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_IMAGE)
            {
                ent.panel.BringToFront();
                ent.pictureBox.Visible = true;
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_FLASH)
            {
                ent.shockwaveFlash.Visible = true;
                ent.shockwaveFlash.BringToFront();
                ent.shockwaveFlash.Play();
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_WWW)
            {
                ent.www.Visible = true;
                ent.www.BringToFront();
            }
            else
            {
                Deb.die("nie obsługiwany typ materiału: "+ cmat.GetTyp());
            }
            this.SetBounds(0, 0, cmat.GetInfo().GetBlack().GetX(), cmat.GetInfo().GetBlack().GetY());
        }

        /// <summary>
        /// Removes the controls built by load. For video the player is itself the panel, so
        /// removing and disposing the panel also disposes the player. For the other types the panel
        /// is removed from the form, and the inner control is taken out of the panel and disposed.
        /// </summary>
        private void dispose(Cache_ent ent)
        {
            if (ent.mat.IsBlack())
            {
                return;
            }
            Cache_mat cmat = ent.mat.AsContent();
            if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_VIDEO)
            {
                ent.player.Ctlcontrols.stop();
                this.Controls.Remove(ent.panel);
                ent.panel.Dispose();
                ent.panel = null;
                ent.player = null;
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_IMAGE)
            {
                this.Controls.Remove(ent.panel);
                ent.panel.Controls.Remove(ent.pictureBox); // z glowy moze zwolnic pamiec
                ent.pictureBox.Dispose();
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_FLASH)
            {
                this.Controls.Remove(ent.panel);
                ent.panel.Controls.Remove(ent.shockwaveFlash); // z glowy moze zwolnic pamiec
                ent.shockwaveFlash.Dispose();
            }
            else if ((string)cmat.GetTyp() == TALVERIO.Program.TYP_WWW)
            {
                this.Controls.Remove(ent.panel);
                ent.panel.Controls.Remove(ent.www); // z glowy moze zwolnic pamiec
                ent.www.Dispose();
            }
            else
            {
                Deb.die("nie obslugiwany typ materialu: "+cmat.GetTyp());
            }
        }

        /// <summary>
        /// Runs on the UI thread through executeExtCommand. Every dispose command, whether its id
        /// matches or not, ends in Environment.Exit(0), so it is the last command handled.
        /// Exceptions from any branch are passed to Deb.die.
        /// </summary>
        private void mainFormDelegFunction(ExtCommandpipe com)
        {
            try
            {
                if(com.IsLoad()) {
                    unicId = com.AsLoad().GetUnic_id();
                    Cache_entity_mat mat = com.AsLoad().GetMat();
                    Cache_ent ent = load(mat);
                    this.cache = ent;
                } else if (com.IsPlay())
                {
                    // A play for an id other than the last loaded one is only logged, and nothing
                    // is shown.
                    if(unicId == (int) com.AsPlay())
                    {
                        play(cache);
                    } else
                    {
                        Deb.print("Odtwarzanie materialu: " + com.AsPlay() + " ktorego nie ma w cache: " + cache);
                    }
                } else if (com.IsDispose())
                {
                    if (unicId == (int)com.AsDispose())
                    {
                        dispose(cache);
                    }
                    else
                    {
                        Deb.print("usuwanie materialu: "+ com.AsDispose() +" ktorego nie ma w cache: "+ cache);
                    }
                    Deb.print("Zamkniecie okna");
                    Environment.Exit(0);

                } else
                {
                    Deb.die("Nie znany typ komendy: " + com);
                }
            }
            catch (Exception e)
            {
                Deb.die("błąd w Form: "+e);
            }
        }

        /// <summary>
        /// Serves players built by OpenFileVideo. While wstrzymaj is still true, the moment
        /// playback starts it is paused, the rate is put back to normal from the near-zero opening
        /// rate, and the position is reset to 0, which leaves the first frame ready for play.
        /// </summary>
        private void Player_PlayStateChange(object wmp, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            AxWindowsMediaPlayer player = (AxWindowsMediaPlayer)wmp;
            WMPLib.WMPPlayState state = player.playState;
            Deb.print("PlayStateChange playState " + player.playState + " openState "+player.openState+" status "+player.status);
            if (state == WMPLib.WMPPlayState.wmppsPlaying && wstrzymaj)
            {
                player.Ctlcontrols.pause();
                player.settings.rate = 1;
                player.Ctlcontrols.currentPosition = 0;
            }
        }

        private void Player_OpenStateChange(object wmp, AxWMPLib._WMPOCXEvents_OpenStateChangeEvent e)
        {
            AxWindowsMediaPlayer player = (AxWindowsMediaPlayer)wmp;
            Deb.print("PlayStateChange playState " + player.playState + " openState " + player.openState + " status " + player.status);
        }

        /// <summary>
        /// Any media error closes the form, and MainForm_FormClosing then exits the process.
        /// </summary>
        private void Player_MediaError(object pMediaObject, AxWMPLib._WMPOCXEvents_MediaErrorEvent e)
        {
            Deb.print("Player_MediaError "+ pMediaObject, "E");
            this.Close();
            return;
        }

        /// <summary>
        /// Creates a Windows Media Player control placed at the begin coordinate and sized by the
        /// end coordinate, with its own controls hidden and the picture stretched. The entry uses
        /// the player both as player and as panel, and play and dispose depend on that.
        /// </summary>
        private Cache_ent OpenFileVideo(Cache_entity_mat mat)
        {
            try
            {
                View_info info = mat.AsContent().GetInfo();
                AxWindowsMediaPlayer player = new AxWindowsMediaPlayer();
                player.BeginInit();
                player.Enabled = true;
                player.Name = "axWindowsMediaPlayer1";
                this.Controls.Add(player);
                player.Top = info.GetBegin().GetY();
                player.Left = info.GetBegin().GetX();
                player.Height = info.GetEnd().GetY();
                player.Width = info.GetEnd().GetX();
                player.stretchToFit = true;
                player.uiMode = "none";
                player.PlayStateChange += Player_PlayStateChange;
                player.MediaError += Player_MediaError;
                player.OpenStateChange += Player_OpenStateChange;
                // The near-zero rate keeps playback from moving noticeably before
                // Player_PlayStateChange pauses it.
                player.settings.rate = 0.001;
                Deb.print("before");
                // Assigning URL starts opening the media, which is why the event handlers are
                // attached first.
                player.URL = mat.AsContent().GetSource();
                Deb.print("after");
                Cache_ent ent = new Cache_ent();
                ent.mat = mat;
                ent.player = player;
                ent.panel = player;
                player.EndInit();
                return ent;
            }
            catch (Exception e)
            {
                Deb.print("Video open failed: " + mat, "E");
                Deb.die(e);
            }
            // Reached only after the catch block, if Deb.die returns.
            return null;
        }


        /// <summary>
        /// Loads the image file into a bitmap and places a stretched PictureBox at the begin
        /// coordinate, sized by the end coordinate, inside a panel sized by the black coordinate.
        /// With begin (0,0), end (200,200) and black (200,200), the picture fills the whole panel.
        /// </summary>
        private Cache_ent OpenFileImage(Cache_entity_mat mat)
        {
            try
            {
                View_info info = mat.AsContent().GetInfo();
                PictureBox pictureBox = new PictureBox();
                pictureBox.Image = new Bitmap(mat.AsContent().GetSource());
                pictureBox.Top = info.GetBegin().GetY();
                pictureBox.Left = info.GetBegin().GetX();
                pictureBox.Height = info.GetEnd().GetY();
                pictureBox.Width = info.GetEnd().GetX();
                pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                pictureBox.Visible = true;

                Panel panel = new Panel();
                panel.Controls.Add(pictureBox);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);

                return new Cache_ent ()
                {
                    mat = mat,
                    panel = panel,
                    pictureBox = pictureBox
                };
            }
            catch (Exception e)
            {
                Deb.print("Image open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }

        /// <summary>
        /// Uses the same layout as the image path, but the Flash control stays hidden until play.
        /// Rewind leaves the movie at its first frame.
        /// </summary>
        private Cache_ent OpenFileFlash(Cache_entity_mat mat)
        {
            try
            {
                View_info info = mat.AsContent().GetInfo();
                AxShockwaveFlashObjects.AxShockwaveFlash shockwaveFlash = new AxShockwaveFlashObjects.AxShockwaveFlash();
                Panel panel = new Panel();
                panel.Controls.Add(shockwaveFlash);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);
                shockwaveFlash.Visible = false;
                shockwaveFlash.Top = info.GetBegin().GetY();
                shockwaveFlash.Left = info.GetBegin().GetX();
                shockwaveFlash.Height = info.GetEnd().GetY();
                shockwaveFlash.Width = info.GetEnd().GetX();

                shockwaveFlash.Movie = mat.AsContent().GetSource();
                shockwaveFlash.Rewind();

                return new Cache_ent()
                {
                    mat = mat,
                    panel = panel,
                    shockwaveFlash = shockwaveFlash
                };
            }
            catch (Exception e)
            {
                Deb.print("Flash open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }

        /// <summary>
        /// Places a WebBrowser inside a panel sized by the black coordinate, starting at the begin
        /// coordinate.
        /// </summary>
        private Cache_ent OpenFileWeb(Cache_entity_mat mat)
        {
            try
            {
                View_info info = mat.AsContent().GetInfo();
                WebBrowser www = new WebBrowser();
                Panel panel = new Panel();
                panel.Controls.Add(www);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);
                www.Top = info.GetBegin().GetY();
                www.Left = info.GetBegin().GetX();
                // Width and height are the end size plus 20, so an end of 200 by 200 gives a 220
                // by 220 browser.
                www.Height = info.GetEnd().GetY()+20;
                www.Width = info.GetEnd().GetX()+20;
                try { www.Enabled = false; } catch (NotSupportedException) { } // Mono's WebBrowser cannot be disabled
                // A source that isn't an absolute URI makes the Uri constructor throw, which lands
                // in the catch below.
                www.Url = new Uri(mat.AsContent().GetSource());
                www.ScrollBarsEnabled = false;
                this.Controls.Add(www);

                return new Cache_ent()
                {
                    mat = mat,
                    panel = panel,
                    www = www
                };
            }
            catch (Exception e)
            {
                Deb.print("Flash open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }

    }

    /// <summary>
    /// Holds one loaded material and its controls. Each open routine sets only the field for its
    /// content type, and a black material sets none. panel is the control that dispose removes from
    /// the form.
    /// </summary>
    class Cache_ent
    {
        public Cache_entity_mat mat;
        public Control panel; // na widocznosc 

        public AxWindowsMediaPlayer player = null;
        public PictureBox pictureBox = null;
        public AxShockwaveFlashObjects.AxShockwaveFlash shockwaveFlash = null;
        public WebBrowser www = null;

    }

    /// <summary>
    /// Blocking producer/consumer queue guarded by a private lock object.
    /// </summary>
    public class CommQueue<T>
    {
        public Queue<T> queue;
        private readonly object queueLock = new object();

        public CommQueue()
        {
            queue = new Queue<T>();
            queueLock = new object();
        }

        public void Enqueue(T comm)
        {
            lock (queueLock)
            {
                queue.Enqueue(comm);
                // Pulse wakes one thread blocked in Dequeue, which resumes once this lock is
                // released.
                Monitor.Pulse(queueLock);
            }
        }

        public T Dequeue()
        {
            T comm;
            // Wait releases the lock while blocked, and the loop checks Count again after waking,
            // because another consumer may have taken the item first.
            lock (queueLock)
            {
                while (queue.Count == 0) Monitor.Wait(queueLock);
                comm = queue.Dequeue();
            }
            return comm;
        }
    }



}
