// Stand-in for the Shockwave Flash ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash),
// which this machine does not have. It plays nothing: it keeps the movie it is given and shows
// its name, and whether it is playing.
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Control
    {
        private string movie = "";
        private bool playing;

        public AxShockwaveFlash()
        {
            BackColor = Color.Black;
        }

        public string Movie
        {
            get { return movie; }
            set { movie = value; Invalidate(); }
        }

        public void Rewind()
        {
            playing = false;
            Invalidate();
        }

        public void Play()
        {
            playing = true;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(Path.GetFileName(movie) + (playing ? " gra" : ""), Font, Brushes.White, 4, 4);
        }
    }
}
