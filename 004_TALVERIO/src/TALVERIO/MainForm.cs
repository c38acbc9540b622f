/*
 * Shows one preloaded material at a time in a borderless black window, driven by commands from
 * another thread. executeExtCommand moves each command onto the UI thread, where
 * mainFormDelegFunction handles it. Load builds the controls for a material and keeps them, with
 * their id, as the single cached entry. Play shows that entry, and Dispose tears it down and ends
 * the process. The window starts at y -150 with a height of 150, so loaded controls sit off the
 * top of the screen until play moves the window to (0, 0) and resizes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;
using System.Windows.Forms.Integration;

namespace TALVERIO
{
    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private CommQueue<Command> dispQ;
        /// <summary>
        /// The one entry kept between commands; each Load replaces it, and Play and Dispose act on
        /// it.
        /// </summary>
        private Cache_ent cache;
        /// <summary>
        /// Id from the most recent Load; a Play or Dispose carrying any other id only logs.
        /// </summary>
        private int unicId;
        /// <summary>
        /// Set by play and read by the video Loaded handler and the PowerPoint load handler, which
        /// use it to decide whether content that finished loading late should run.
        /// </summary>
        private bool isPlay = false;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A location of (800, -150) with a 150-pixel-high client area puts the window just above
        /// the top of the screen; play later calls SetBounds to bring it to (0, 0).
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // form_main
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(200, 150);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(800, -150);
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(100, 60, 0, 0);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form1";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The reader thread starts before Application.Run, so its first Invoke can arrive before
        /// the form is shown; creating the handle up front lets that call wait for the message loop
        /// instead of failing.
        /// </summary>
        public MainForm(CommQueue<Command> Q)
        {
            dispQ = Q;

            InitializeComponent();
            this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            //musi być bo do inwoke jest potrzebny to CreateHandle
            this.CreateHandle();
        }

        public delegate void MainFormDeleg(ExtCommandpipe ext);
        /// <summary>
        /// Called from the pipe-reading thread; Invoke blocks that thread until the UI thread has
        /// run mainFormDelegFunction, so commands are handled one at a time in the order they were
        /// read.
        /// </summary>
        public void executeExtCommand(ExtCommandpipe command)
        {
            this.Invoke(new MainFormDeleg(mainFormDelegFunction), new object[] { command });
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The reader thread loops without returning and Main joins it, so closing the window
            // has to end the process outright.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// A black material gets an entry with only mat set; a content material is dispatched on
        /// its type string to the matching OpenFile builder, whose entry is returned in place of
        /// the bare one. The local named cache hides the field of the same name; the caller assigns
        /// the field.
        /// </summary>
        private Cache_ent load(Cache_entity_mat mat)
        {
            Cache_ent cache = new Cache_ent();
            cache.mat = mat;

            if (mat.IsBlack())
            {
                return cache;
            }

            Cache_mat cacheMat = mat.AsContent();
            if ((string)cacheMat.GetTyp() == Program.TYP_VIDEO)
            {
                return OpenFileVideo(mat);
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_IMAGE)
            {
                return OpenFileImage(mat);
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_FLASH)
            {
                return OpenFileFlash(mat);
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_WWW)
            {
                return OpenFileWeb(mat);
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_PPT)
            {
                return OpenFilePpt(mat);
            }

            Deb.die("nie obsługiwany typ materiału: " + (string)cacheMat.GetTyp());

            return cache;
        }

        /// <summary>
        /// Drops TopMost and marks playback as started, then moves the window to the top-left
        /// corner and sizes it to the black area before revealing the entry's control; for a black
        /// material the resize is all it does.
        /// </summary>
        private void play(Cache_ent ent)
        {
            TopMost = false;
            isPlay = true;

            if (ent.mat.IsBlack())
            {
                this.SetBounds(0, 0, ent.mat.AsBlack().GetX(), ent.mat.AsBlack().GetY());
                return;
            }
            Cache_mat cacheMat = ent.mat.AsContent();
            // Example: a black coordinate of (1920, 1080) makes the window span x 0 to 1920 and y
            // 0 to 1080, turning the off-screen window into the visible play area.
            this.SetBounds(0, 0, cacheMat.GetInfo().GetBlack().GetX(), cacheMat.GetInfo().GetBlack().GetY());

            if ((string)cacheMat.GetTyp() == Program.TYP_VIDEO)
            {
                ent.panel.BringToFront();
                ent.mediaElement.Play();
                ent.panel.Visible = true;
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_IMAGE)
            {
                ent.panel.BringToFront();
                ent.pictureBox.Visible = true;
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_FLASH)
            {
                // The builder left the Flash control hidden, so it is made visible here before it
                // plays.
                ent.shockwaveFlash.Visible = true;
                ent.shockwaveFlash.BringToFront();
                ent.shockwaveFlash.Play();
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_WWW)
            {
                ent.www.Visible = true;
                ent.www.AutoScrollOffset = new System.Drawing.Point(0, 0);
                ent.www.BringToFront();
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_PPT)
            {
                ent.ppt.Visible = true;
                ent.ppt.BringToFront();

                // Until the presentation has loaded there is no timer; the load handler starts it then.
                if (ent.timerPpt != null) ent.timerPpt.Start();
            }
            else
            {
                Deb.die("nie obsługiwany typ materiału: " + (string)cacheMat.GetTyp());
            }
        }

        /// <summary>
        /// Detaches the type's panel from the form and its control from the panel, then disposes
        /// the control; a black material has nothing to release.
        /// </summary>
        private void dispose(Cache_ent ent)
        {
            if (ent.mat.IsBlack())
                return;
            Cache_mat cacheMat = ent.mat.AsContent();
            if ((string)cacheMat.GetTyp() == Program.TYP_VIDEO)
            {
            } 
            else if ((string)cacheMat.GetTyp() == Program.TYP_IMAGE)
            {
                this.Controls.Remove(ent.panel);
                ent.panel.Controls.Remove(ent.pictureBox);
                ent.pictureBox.Dispose();
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_FLASH)
            {
                this.Controls.Remove(ent.panel);
                ent.panel.Controls.Remove(ent.shockwaveFlash);
                ent.shockwaveFlash.Dispose();
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_WWW)
            {
                this.Controls.Remove(ent.panel);
                ent.panel.Controls.Remove(ent.www);
                ent.www.Dispose();
            }
            else if ((string)cacheMat.GetTyp() == Program.TYP_PPT)
            {
                this.Controls.Remove(ent.panel);
                // Stopped before the browser is disposed, so the timer no longer tries to advance
                // slides in a host that is gone.
                if (ent.timerPpt != null) ent.timerPpt.Stop();
                ent.panel.Controls.Remove(ent.ppt);
                ent.ppt.Dispose();
            }
            else
            {
                Deb.die("nie obsługiwany typ materiału: " + (string)cacheMat.GetTyp());
            }
        }

        /// <summary>
        /// Runs on the UI thread. Example: after a Load with id 7, Play 7 shows the entry and Play
        /// 8 only logs. Dispose logs and ends the process whether or not its id matches, so it is
        /// the last command handled.
        /// </summary>
        private void mainFormDelegFunction(ExtCommandpipe com)
        {
            try
            {
                if (com.IsLoad())
                {
                    unicId = com.AsLoad().GetUnic_id();
                    Cache_entity_mat cacheMat = com.AsLoad().GetMat();
                    cache = load(cacheMat);
                }
                else if (com.IsPlay())
                {
                    if(unicId == com.AsPlay())
                    {
                        play(cache);
                    }else{
                        Deb.print("Odtwarzanie materialu: " + com.AsPlay() + " ktorego nie ma w cache: " + cache);
                    }
                }
                else if (com.IsDispose())
                {
                    if (unicId == com.AsDispose())
                    {
                        dispose(cache);
                    }
                    else
                    {
                        Deb.print("usuwanie materialu: " + com.AsDispose() + " ktorego nie ma w cache: " + cache);
                    }
                    Deb.print("Zamkniecie okna");
                    System.Environment.Exit(0);
                }
                else
                {
                    Deb.die("Nie znany typ komendy: " + com);
                }
            }
            catch (Exception e)
            {
                // Any exception from the branches above is caught here and passed to Deb.die
                // instead of reaching the Invoke caller.
                Deb.die("błąd w Form: " + e);
            }
        }

        /// <summary>
        /// Hosts a WPF MediaElement inside a WinForms ElementHost. Begin gives the top-left
        /// position and End gives the size, not a second corner: begin (100, 50) with end (640,
        /// 480) gives a 640x480 area whose corner is at x 100, y 50.
        /// </summary>
        private Cache_ent OpenFileVideo(Cache_entity_mat mat)
        {
            try
            {
                var cacheMat = mat.AsContent();
                View_info info = cacheMat.GetInfo();
                ElementHost panel = new ElementHost();
                panel.Visible = true;
                panel.Top = info.GetBegin().GetY();
                panel.Left = info.GetBegin().GetX();
                panel.Height = info.GetEnd().GetY();
                panel.Width = info.GetEnd().GetX();
                
                System.Windows.Controls.MediaElement mediaElement = new System.Windows.Controls.MediaElement();
                panel.Child = mediaElement;

                mediaElement.Width = info.GetEnd().GetX();
                mediaElement.Height = info.GetEnd().GetY();
				mediaElement.Stretch = System.Windows.Media.Stretch.Fill;
                mediaElement.ScrubbingEnabled = true;
				
				// With manual states the media neither starts nor stops by itself, so playback
				// begins only when play calls Play.
				mediaElement.LoadedBehavior = System.Windows.Controls.MediaState.Manual;
                mediaElement.UnloadedBehavior = System.Windows.Controls.MediaState.Manual;
                mediaElement.Visibility = System.Windows.Visibility.Visible;
                // RelativeOrAbsolute accepts a relative path such as the test mode's .\test.avi as
                // well as an absolute source.
                mediaElement.Source = new Uri(mat.AsContent().GetSource(), UriKind.RelativeOrAbsolute);

                // If the element finishes loading before play has run, it is stopped so nothing
                // shows early; after play it is left alone.
                System.Windows.RoutedEventHandler handle = delegate(object o, RoutedEventArgs args)
                {
                    if (!isPlay) mediaElement.Stop();
                    Deb.print("Film sie zaladowl");
                };
                mediaElement.Loaded += handle;
                mediaElement.Unloaded += delegate(object o, RoutedEventArgs args)
                {
                    Deb.print("koniec filmu");
                };
                // Added while the window is still off-screen, so the video is ready but not seen
                // until play.
                this.Controls.Add(panel);

                return new Cache_ent() { mat = mat, panel = panel, mediaElement = mediaElement };
            }
            catch (Exception e)
            {
                Deb.print("Video open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }

        /// <summary>
        /// Loads the file into a Bitmap and stretches it over the Begin/End rectangle inside a
        /// panel sized to the black area; a missing or unreadable file throws in the Bitmap
        /// constructor and is handled by the catch.
        /// </summary>
        private Cache_ent OpenFileImage(Cache_entity_mat mat)
        {
            try
            {
                var cacheMat = mat.AsContent();
                View_info info = cacheMat.GetInfo();
                System.Windows.Forms.PictureBox pictureBox = new PictureBox();
                pictureBox.Image = new Bitmap(mat.AsContent().GetSource());
                pictureBox.Top = info.GetBegin().GetY();
                pictureBox.Left = info.GetBegin().GetX();
                pictureBox.Height = info.GetEnd().GetY();
                pictureBox.Width = info.GetEnd().GetX();
                pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                pictureBox.Visible = true;
                System.Windows.Forms.Panel panel = new Panel();
                panel.Controls.Add(pictureBox);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);

                return new Cache_ent() { mat = mat, panel = panel, pictureBox = pictureBox };
            }
            catch (Exception e)
            {
                Deb.print("Image open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }

        private Cache_ent OpenFileFlash(Cache_entity_mat mat)
        {
            try
            {
                var cacheMat = mat.AsContent();
                View_info info = cacheMat.GetInfo();
                AxShockwaveFlashObjects.AxShockwaveFlash shockwaveFlash = new AxShockwaveFlashObjects.AxShockwaveFlash();
                System.Windows.Forms.Panel panel = new Panel();
                panel.Controls.Add(shockwaveFlash);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);
                // Kept hidden until play shows it; Rewind puts the movie back at its first frame.
                shockwaveFlash.Visible = false;
                shockwaveFlash.Top = info.GetBegin().GetY();
                shockwaveFlash.Left = info.GetBegin().GetX();
                shockwaveFlash.Height = info.GetEnd().GetY();
                shockwaveFlash.Width = info.GetEnd().GetX();
                shockwaveFlash.Movie = mat.AsContent().GetSource();
                shockwaveFlash.Rewind();

                return new Cache_ent() { mat = mat, panel = panel, shockwaveFlash = shockwaveFlash };
            }
            catch (Exception e)
            {
                Deb.print("Flash open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }

        /// <summary>
        /// The browser is made 20 pixels larger than End in each direction, so end (800, 600) gives
        /// 820x620. Disabling it stops mouse and keyboard input from reaching the page.
        /// </summary>
        private Cache_ent OpenFileWeb(Cache_entity_mat mat)
        {
            try
            {
                var cacheMat = mat.AsContent();
                View_info info = cacheMat.GetInfo();
                System.Windows.Forms.WebBrowser www = new WebBrowser();
                System.Windows.Forms.Panel panel = new Panel();
                panel.Controls.Add(www);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);
                www.Top = info.GetBegin().GetY();
                www.Left = info.GetBegin().GetX();
                www.Height = info.GetEnd().GetY()+20;
                www.Width = info.GetEnd().GetX()+20;                
                www.Enabled = false;
                www.Url = new Uri(mat.AsContent().GetSource());
                www.ScrollBarsEnabled = false;
                // A control has only one parent, so adding the browser to the form's collection
                // moves it out of the panel; its position is then relative to the form.
                this.Controls.Add(www);

                return new Cache_ent() { mat = mat, panel = panel, www = www };
            }
            catch (Exception e)
            {
                Deb.print("WWW open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }
        
        /// <summary>
        /// Opens the presentation in an embedded browser ActiveX control. When navigation
        /// completes, it reaches PowerPoint through the hosted document to time slide changes. The
        /// entry is returned at once, and the handler fills in its timer later.
        /// </summary>
        private Cache_ent OpenFilePpt(Cache_entity_mat mat)
        {
            try
            {
                var cacheMat = mat.AsContent();
                View_info info = cacheMat.GetInfo();

                AxSHDocVw.AxWebBrowser browser = new AxSHDocVw.AxWebBrowser();
                System.Windows.Forms.Panel panel = new Panel();
                panel.Controls.Add(browser);
                panel.Height = info.GetBlack().GetY();
                panel.Width = info.GetBlack().GetX();
                this.Controls.Add(panel);
                browser.Top = info.GetBegin().GetY();
                // Example: begin x 0 and end x 800 place the browser at x -10 with a width of 830.
                browser.Left = info.GetBegin().GetX()-10;
                browser.Height = info.GetEnd().GetY();
                browser.Width = info.GetEnd().GetX()+30;
                Cache_ent ce = new Cache_ent() { mat = mat, panel = panel, ppt = browser };
                AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler navigateComplete2_handle = delegate(object o, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event args)
                {
                    // The chain Document, Application, ActivePresentation, SlideShowWindow, View
                    // is walked with late-bound reflection calls on the COM objects.
                    object oDocument = args.pDisp.GetType().InvokeMember(
                       "Document",
                       System.Reflection.BindingFlags.GetProperty,
                       null, args.pDisp, null
                   );
                    object oApp = args.pDisp.GetType().InvokeMember(
                       "Application",
                       System.Reflection.BindingFlags.GetProperty,
                       null, oDocument, null);

                    args.pDisp.GetType().InvokeMember(
                       "Name",
                       System.Reflection.BindingFlags.GetProperty,
                       null, oApp, null);

                    // The same Application object is also used through the interop type to read
                    // the slide count.
                    Microsoft.Office.Interop.PowerPoint.Application app = (Microsoft.Office.Interop.PowerPoint.Application)oApp;
                    int count = app.ActivePresentation.Slides.Count;

                    object pres = args.pDisp.GetType().InvokeMember(
                       "ActivePresentation",
                       System.Reflection.BindingFlags.GetProperty,
                       null, oApp, null);

                    object window = args.pDisp.GetType().InvokeMember(
                       "SlideShowWindow",
                       System.Reflection.BindingFlags.GetProperty,
                       null, pres, null);

                    object oView = args.pDisp.GetType().InvokeMember(
                       "View",
                       System.Reflection.BindingFlags.GetProperty,
                       null, window, null);

                    // The interval is the material's length times 1000, divided by the slide
                    // count, in milliseconds; a length of 30 over 6 slides gives 5000 ms per
                    // slide. With zero slides the interval is infinite, and the Timer constructor
                    // throws.
                    System.Timers.Timer timerPpt = new System.Timers.Timer(mat.AsContent().GetLength() * 1000.00 / count);
                    
                    ce.timerPpt = timerPpt;
                    // Runs on a thread-pool thread, because the timer has no SynchronizingObject.
                    // The count is shared across ticks: with 6 slides, ticks one to five call
                    // Next, and later ticks do nothing while the timer keeps running.
                    System.Timers.ElapsedEventHandler handle = delegate(object source, System.Timers.ElapsedEventArgs elapsed)
                    {
                        try
                        {
                            count--;
                            if (count > 0)
                                args.pDisp.GetType().InvokeMember(
                                   "Next",
                                   System.Reflection.BindingFlags.InvokeMethod,
                                   null, oView, null);
                        }
                        catch (Exception e)
                        {
                            Deb.print("Next w powerpoint", "E");
                            Deb.die(e);
                        }
                    };
                    timerPpt.Elapsed += handle;
                    // Covers the case where play ran before the presentation finished loading.
                    if (isPlay) timerPpt.Start();
                };
                // Missing.Value fills the optional Navigate arguments, which are passed by
                // reference.
                object missing = System.Reflection.Missing.Value;
                browser.Navigate(mat.AsContent().GetSource(), ref missing, ref missing, ref missing, ref missing);
                browser.NavigateComplete2 += navigateComplete2_handle;
                
                return ce;
            }
            catch (Exception e)
            {
                Deb.print("Powerpoint open failed: " + mat, "E");
                Deb.die(e);
            }
            return null;
        }
    }
}
