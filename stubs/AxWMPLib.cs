// Stand-in for Windows Media Player's ActiveX control (AxWMPLib.AxWindowsMediaPlayer and the
// WMPLib types it uses), which this machine does not have. It plays nothing: setting URL opens
// the file, play, pause and stop change playState and raise PlayStateChange and OpenStateChange
// as the player does, and the control shows the name of what it plays and its state.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
    public enum WMPPlayState { wmppsUndefined, wmppsStopped, wmppsPaused, wmppsPlaying, wmppsReady = 10 }

    public enum WMPOpenState { wmposUndefined, wmposMediaOpening = 12, wmposMediaOpen = 13 }

    public interface IWMPControls
    {
        void play();
        void pause();
        void stop();
        double currentPosition { get; set; }
    }

    public interface IWMPSettings
    {
        double rate { get; set; }
    }
}

namespace AxWMPLib
{
    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_PlayStateChangeEvent(int newState) { this.newState = newState; }
    }

    public class _WMPOCXEvents_OpenStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_OpenStateChangeEvent(int newState) { this.newState = newState; }
    }

    public class _WMPOCXEvents_MediaErrorEvent
    {
        public object pMediaObject;
        public _WMPOCXEvents_MediaErrorEvent(object pMediaObject) { this.pMediaObject = pMediaObject; }
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
    public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
    public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);

    public class AxWindowsMediaPlayer : Control, ISupportInitialize, WMPLib.IWMPControls, WMPLib.IWMPSettings
    {
        private string url = "";

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;
        public event _WMPOCXEvents_MediaErrorEventHandler MediaError;

        public AxWindowsMediaPlayer()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        public WMPLib.WMPPlayState playState { get; private set; }
        public WMPLib.WMPOpenState openState { get; private set; }
        public string status { get { return playState.ToString(); } }
        public bool stretchToFit { get; set; }
        public string uiMode { get; set; }
        public WMPLib.IWMPControls Ctlcontrols { get { return this; } }
        public WMPLib.IWMPSettings settings { get { return this; } }
        public double rate { get; set; }
        public double currentPosition { get; set; }

        /// <summary>
        /// Opens the file and starts it, as the player does with autoStart; a missing file raises
        /// MediaError.
        /// </summary>
        public string URL
        {
            get { return url; }
            set
            {
                url = value;
                SetOpenState(WMPLib.WMPOpenState.wmposMediaOpening);
                if (!File.Exists(url))
                {
                    if (MediaError != null) MediaError(this, new _WMPOCXEvents_MediaErrorEvent(url));
                    return;
                }
                SetOpenState(WMPLib.WMPOpenState.wmposMediaOpen);
                play();
            }
        }

        public void play() { SetPlayState(WMPLib.WMPPlayState.wmppsPlaying); }

        public void pause() { SetPlayState(WMPLib.WMPPlayState.wmppsPaused); }

        public void stop()
        {
            currentPosition = 0;
            SetPlayState(WMPLib.WMPPlayState.wmppsStopped);
        }

        public void BeginInit() { }

        public void EndInit() { }

        private void SetOpenState(WMPLib.WMPOpenState state)
        {
            openState = state;
            if (OpenStateChange != null) OpenStateChange(this, new _WMPOCXEvents_OpenStateChangeEvent((int)state));
        }

        private void SetPlayState(WMPLib.WMPPlayState state)
        {
            playState = state;
            Invalidate();
            if (PlayStateChange != null) PlayStateChange(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(Path.GetFileName(url) + " " + playState, Font, Brushes.White, 4, 4);
        }
    }
}
