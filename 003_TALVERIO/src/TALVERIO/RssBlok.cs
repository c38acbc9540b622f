/*
 * The state of one ticker entry: its canvas, its visible text blocks, the next character position,
 * and the black and fast flags.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace TALVERIO
{
    public class RssBlok
    {
        public List<TextBlock> textBlocks = new List<TextBlock>();
        public bool isBlack;
        public bool fast;
        public Canvas canvas;
        public int pos = 0;
        public RssInfo rssInfo;
    }
}
