/*
 * A window that shows a grid of black rectangles with varying transparency and a horizontally
 * scrolling text ticker, driven by commands that arrive on another thread. executeExtCommand
 * passes each command to the UI thread through Dispatcher.Invoke, which routes it to SetCabinets
 * or SetRss. SetRss builds an RssBlok and parks it in next. A DispatcherTimer then swaps that
 * block into current, moves current's text blocks left a step per tick, drops blocks that have
 * left the strip and appends new text chunks through AddTextBlock. The tick reads and writes next
 * and current while holding olock.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Globalization;
using System.Windows.Threading;
using Calraro.PTD;

namespace TALVERIO
{
    /// <summary>
    /// Okno główne programu
    /// </summary>
    public partial class MainForm : Window
    {
		/// <summary>
		/// Held by each timer tick while it swaps and scrolls next and current.
		/// </summary>
		private object olock = new object();
		/// <summary>
		/// Sets the tick interval (1/40 s = 25 ms) and turns the per-second scroll speed into a
		/// per-tick step.
		/// </summary>
		const double FPS = 40;
		/// <summary>
		/// Number of characters of ticker text placed in each TextBlock chunk.
		/// </summary>
		const int RSS_TEXT_LEN = 100;
		/// <summary>
		/// The grid values joined with the level; SetCabinets rebuilds the rectangles only when
		/// this key changes.
		/// </summary>
		private string currentCabinets = "";
		private DispatcherTimer timer;
		/// <summary>
		/// Frame count and longest gap between ticks, logged and reset every 60 seconds.
		/// </summary>
		private int frame;
		private double maxdt;
		private DateTime dt = DateTime.Now;
		private DateTime lastdt = DateTime.Now;

        /// <summary>
        /// Konstruktor okna
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

			Top = 0;
			Left = 0;
			canvasRss.Visibility = System.Windows.Visibility.Visible;

			timer = new System.Windows.Threading.DispatcherTimer();
			timer.Interval = TimeSpan.FromSeconds(1 / FPS);
			timer.Tick += timer1_Tick;
			timer.Start();

		}

		public void executeExtCommand(ExtCommandpipe command )
        {
			// Invoke blocks the calling pipe thread until the command has run on the UI thread, so
			// commands are applied in arrival order.
			Dispatcher.Invoke(new MainFormDeleg(mainFormDelegFunction), command);
		}
		public delegate void MainFormDeleg(ExtCommandpipe com);
		private void mainFormDelegFunction(ExtCommandpipe com)
        {
			if (com.IsCabinets())
			{
				SetCabinets(com.AsCabinets());
			}
			else if (com.IsRss())
			{
				SetRss(com.AsRss());
			}
			else
				Deb.die("nie znana komenda w TALVERIO_C:" + com);
		}

		public void SetCabinets(ExtCommandpipecabinets cabinets)
		{
			Canvas.SetLeft(canvas, 0);
			Canvas.SetTop(canvas, 0);
			// The window takes the size carried by the command, truncated to whole units, and the
			// drawing canvases follow it.
			this.Width = (int)cabinets.GetSize().GetX();
			this.Height = (int)cabinets.GetSize().GetY();
			canvas.Width = Width;
			canvas.Height = Height;
			resizeRss();

			Cabinets brigness = cabinets.GetBrigness();
			double level = cabinets.GetLevel();

			Deb.print(level.ToString(), "D");

			// An unchanged grid and level skip the rebuild, but the size and layout updates above
			// still apply.
			if (currentCabinets == brigness.ToString() + level)
				return;
			currentCabinets = brigness.ToString() + level;

			canvasCabinets.Children.Clear();
			string txt = "kabinety: ";
			// The outer index i runs along x and the inner index j along y; for a 400x400 window
			// with 2 outer rows of 3 values, each rectangle is 200 wide and 133 high.
			for (int i = 0; i < brigness.Length; i++)
			{
				txt += "\n";
				for (int j = 0; j < brigness[i].Length; j++)
				{
					// Pads and cuts each value to 5 characters so the logged grid lines up.
					txt += (brigness[i][j].ToString() + "       ").Substring(0, 5) + "| ";
					Rectangle r = new Rectangle();
					r.Width = (int)(this.Width / brigness.Length);
					r.Height = (int)(this.Height / brigness[i].Length);
					Canvas.SetLeft(r, (int)(i * r.Width));
					Canvas.SetTop(r, (int)(j * r.Height));

					// Alpha is 255*(1 - value*level): value 1 at level 1 gives 0 (fully
					// transparent), value 0 gives an opaque black cell, and value 0.5 at level 1
					// gives 127.
					r.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(255 * (1 - (double)brigness[i][j] * level)), 0, 0, 0));
					canvasCabinets.Children.Add(r);
				}
			}
			Deb.print(txt);
		}

		private void resizeRss()
        {
			// Ratio of the new width to the old ticker canvas width; existing text positions are
			// scaled by it (old 400, new 800 gives 2).
			double procent = Width / canvasRss.Width;
			canvasRss.Width = Width;
			canvasRss.Height = Height;
			if (current == null)
				return;
			// The strip's size and position are fractions from RssInfo multiplied by the window
			// size.
			current.canvas.Height = current.rssInfo.height * Height;
			current.canvas.Width = current.rssInfo.width * Width;
			Canvas.SetTop(current.canvas, current.rssInfo.offsetY * Height);
			Canvas.SetLeft(current.canvas, current.rssInfo.offsetX * Width);
			foreach(TextBlock text in current.textBlocks)
            {
				Canvas.SetTop(text, 0);
				Canvas.SetLeft(text, Canvas.GetLeft(text) * procent);
				string str = text.Text;
				text.Height = current.canvas.Height;
				// Font size is 75% of the strip height, and the width is measured with
				// FormattedText so the scroll code knows where each block ends.
				text.FontSize = text.Height * 0.75;
				Typeface typeface = new Typeface(current.rssInfo.fontname);
				var formattedText = new FormattedText(str, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, text.FontSize, Brushes.Red);
				text.Width = formattedText.Width;
				text.Margin = new Thickness(0, 0, 0, text.Height);
			}
		}
		/// <summary>
		/// Returns len characters from pos, wrapping to the start of str at most once; for
		/// "abcdef", pos 4 and len 4, it takes "ef" and then "ab", giving "efab".
		/// </summary>
		public string CircleSubstr(string str, int pos, int len)
        {
			int l = Math.Min(len, str.Length - pos % str.Length);
			string s = str.Substring(pos % str.Length, l);
			if (l < len)
				s += str.Substring(0, Math.Min(len - l, str.Length));
			return s;
        }

		/// <summary>
		/// next holds a pending block that is waiting to be shown; a null current means the strip
		/// is empty.
		/// </summary>
		RssBlok next;
		RssBlok current;
		private void timer1_Tick(Object sender, EventArgs e)
		{
			frame++;
			System.DateTime now = DateTime.Now;
			if ((now - lastdt).TotalMilliseconds > maxdt)
				maxdt = (now - lastdt).TotalMilliseconds;
			lastdt = now;
			if ((now - dt).TotalSeconds > 60)
			{
				Deb.print(string.Concat("FPS: ", frame / 60.0, "max: ", maxdt, "ms"));
				frame = 0;
				maxdt = 0;
				dt = now;
			}
			lock (olock)
			{
				bool isendOfTex = false;
				if (next != null)
				{
					// A pending block replaces current at once if it is fast or if nothing is left
					// to show; otherwise current is told to finish its text first.
					if (next.fast || current == null || current.textBlocks.Count == 0)
					{
						Deb.print("zmiana rss");
						canvasRss.Children.Clear();
						// A black block clears the strip by leaving current null.
						if (next.isBlack)
							current = null;
						else
						{
							current = next;
							canvasRss.Children.Add(current.canvas);
							resizeRss();
						}
						next = null;
					}
					else
						isendOfTex = true;
				}
				if (current != null)
				{
					double end = 0;
					for (int i = 0; i < current.textBlocks.Count; i++)
					{
						TextBlock text = current.textBlocks[i];
						// Blocks whose right edge has passed the left edge are removed, and i--
						// keeps the loop on the element that moved into this slot.
						if (Canvas.GetLeft(text) + text.Width < 0)
						{
							current.canvas.Children.Remove(text);
							current.textBlocks.RemoveAt(i);
							i--;
						}
						else
						{
							// The step per tick is canvas width * procentPerSecond / FPS, floored;
							// a 320-wide strip at 1.0 moves 8 units per tick, which is 320 per
							// second.
							Canvas.SetLeft(text, Math.Floor(Canvas.GetLeft(text) - current.canvas.Width * current.rssInfo.procentPerSecond / FPS));
							if (Canvas.GetLeft(text) + text.Width > end)
								end = Canvas.GetLeft(text) + text.Width;
						}
					}
					// Keeps text queued up to 1.5 strip widths to the right, so no gap scrolls
					// into view.
					if (end < current.canvas.Width * 1.5)
						AddTextBlock(current, isendOfTex);
				}
			}
		}

		private void AddTextBlock(RssBlok blok, bool end)
		{
			try
			{
				if (blok.isBlack)
					return;
				// Each call takes the next chunk from pos and then advances pos by RSS_TEXT_LEN,
				// so the text loops back to its start.
				string str = CircleSubstr(blok.rssInfo.text, blok.pos, RSS_TEXT_LEN);
				if (end)
				{
					var text = blok.rssInfo.text;
					// When finishing, if fewer than RSS_TEXT_LEN characters remain before the
					// wrap, only that tail is added and the block is marked black, so no more
					// chunks follow; for 130 characters at pos 100, a 30-character tail is added.
					if (text.Length - blok.pos % text.Length < RSS_TEXT_LEN)
					{
						str = text.Substring(blok.pos % text.Length, text.Length - blok.pos % text.Length);
						blok.isBlack = true;
					}
				}
				blok.pos += RSS_TEXT_LEN;
				TextBlock textBlock = new TextBlock();
				textBlock.TextWrapping = TextWrapping.NoWrap;
				// The new block starts at the strip's right edge or after the rightmost existing
				// block, whichever is further right.
				double off = blok.canvas.Width;
				foreach (TextBlock b in blok.textBlocks)
				{
					if (Canvas.GetLeft(b) + b.Width > off)
						off = Canvas.GetLeft(b) + b.Width;
				}
				Canvas.SetTop(textBlock, 0);
				Canvas.SetLeft(textBlock, off);
				textBlock.Text = str;
				textBlock.Height = blok.rssInfo.height * Height;
				textBlock.FontSize = textBlock.Height * 0.75;
				textBlock.FontFamily = new FontFamily(blok.rssInfo.fontname);
				Typeface typeface = new Typeface(blok.rssInfo.fontname);
				var formattedText = new FormattedText(str, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, textBlock.FontSize, Brushes.Red);
				textBlock.Width = formattedText.Width;
				textBlock.Margin = new Thickness(0, 0, 0, textBlock.Height);
				textBlock.Foreground = new SolidColorBrush(blok.rssInfo.fontColor);
				blok.canvas.Children.Add(textBlock);
				blok.textBlocks.Add(textBlock);
			}
			catch (Exception e)
			{
				// Any failure while building the block is passed to Deb.die.
				Deb.die("bład przy tworzeniu textblock: " + e);
			}
		}

		public void SetRss(ExtCommandpiperss com)
        {
			RssBlok blok = new RssBlok();
			// A fast block replaces the current one on the next tick instead of waiting for it to
			// finish.
			blok.fast = com.GetNow();
			if (com.GetRss_entity().IsBlack())
			{
				blok.isBlack = true;
			}
			else
			{
				// A black block gets no RssInfo or canvas and only clears the display.
				blok.rssInfo = new RssInfo(com.GetMaterial(), com.GetData());
				blok.canvas = new Canvas();
				blok.canvas.Background = new SolidColorBrush(blok.rssInfo.backgroundColor);
				blok.canvas.Height = blok.rssInfo.height * Height;
				blok.canvas.Width = blok.rssInfo.width * Width;
				blok.canvas.ClipToBounds = true;
				Canvas.SetTop(blok.canvas, blok.rssInfo.offsetY * Height);
				Canvas.SetLeft(blok.canvas, blok.rssInfo.offsetX * Width);
			}
			// Replaces any block still waiting in next.
			next = blok;

		}
    }
}
