/*
 * Bundles one material with the controls built to show it; each builder fills only the fields for
 * the material's type, so a black material's entry has just mat set.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows.Controls;
using AxShockwaveFlashObjects;

namespace TALVERIO
{
    class Cache_ent
    {
        public Cache_entity_mat mat;
        public System.Windows.Forms.Control panel;
        public System.Windows.Controls.MediaElement mediaElement;
        public System.Windows.Forms.PictureBox pictureBox;
        public AxShockwaveFlash shockwaveFlash;
        public System.Windows.Forms.WebBrowser www;
        public AxSHDocVw.AxWebBrowser ppt;
        public System.Timers.Timer timerPpt;
    }
}
