// Stand-in for Internet Explorer's ActiveX browser control (AxSHDocVw.AxWebBrowser), which this
// machine does not have. It renders nothing: Navigate raises NavigateComplete2 with the control itself as pDisp.
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public object pDisp;
        public DWebBrowserEvents2_NavigateComplete2Event(object pDisp) { this.pDisp = pDisp; }
    }

    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);

    public class AxWebBrowser : Control
    {
        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            if (NavigateComplete2 != null) NavigateComplete2(this, new DWebBrowserEvents2_NavigateComplete2Event(this));
        }
    }
}
