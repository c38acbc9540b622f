// Stand-in for PowerPoint's automation interface (Microsoft.Office.Interop.PowerPoint), which this
// machine does not have: an Application whose active presentation holds a number of slides.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slides
    {
        public int Count { get; set; }
    }

    public class Presentation
    {
        private readonly Slides slides = new Slides();

        public Slides Slides { get { return slides; } }
    }

    public class Application
    {
        private readonly Presentation presentation = new Presentation();

        public Presentation ActivePresentation { get { return presentation; } }
    }
}
