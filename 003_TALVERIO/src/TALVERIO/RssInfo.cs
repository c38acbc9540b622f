/*
 * Turns a material dictionary and a text into ticker display settings: colors from HTML-style
 * strings, a font name, and sizes and speed given in percent, converted here to fractions.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System;

namespace TALVERIO
{
    public class RssInfo
    {
        public string text;
        public double procentPerSecond;
        public Color fontColor;
        public Color backgroundColor;
        public int transparency;
        public string fontname;
        public double offsetX;
        public double offsetY;
        public double width;
        public double height;

        public RssInfo(material m, String data)
        {
			text = data;
			System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(m["filename1"]);
			backgroundColor = System.Windows.Media.Color.FromRgb( c.R, c.G, c.B );
						c = System.Drawing.ColorTranslator.FromHtml(m["plik1"]);
			fontColor = System.Windows.Media.Color.FromRgb( c.R, c.G, c.B );
						fontname = m["plik2"];
						transparency = (int)Common.getFloat(m["szerokosc3"]);

						// The fraction of the strip's width that the text moves each second.
						procentPerSecond = Common.getFloat(m["wysokosc3"]) / 100;

						width = Common.getFloat(m["szerokosc1"]) / 100;
						height = Common.getFloat(m["wysokosc1"]) / 100;

						int szerokosc = (int)Common.getFloat(m["szerokosc2"]);
						int wysokosc = (int)Common.getFloat(m["wysokosc2"]);
						// Alignment codes 0, 1 and 2 place the box at the start, centre or end; a
						// width of 0.8 with code 1 gives an offsetX of 0.1, and any other code
						// leaves it at 0.
						if (szerokosc == 0)
							offsetX = 0;
						if (szerokosc == 1)
							offsetX = (1 - width) / 2;
						if (szerokosc == 2)
							offsetX = 1 - width;

						if (wysokosc == 0)
							offsetY = 0;
						if (wysokosc == 1)
							offsetY = (1 - height) / 2;
						if (wysokosc == 2)
							offsetY = 1 - height;
			// The background alpha comes from the transparency percent: 70 gives 30/100*255, which
			// truncates to 76.
			backgroundColor.A = (byte)((100 - transparency) / 100.0 * 255);
		}
    }
}
