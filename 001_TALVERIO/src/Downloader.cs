/*
 * Runs a worker loop that takes download commands from one queue and reports file states back on
 * another. ForceDownload handles each command by one of three paths: refreshing an RSS feed into
 * plain text, copying a byte range out of a local file, or fetching a file from the first usable
 * server. Each path writes to a .tmp file and then moves it onto the destination. LoadRss and
 * RssToString flatten a feed into one string of entry texts, each followed by a separator.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Calraro.PTD;

namespace TALVERIO
{
    class Downloader
    {
        /// <summary>
        /// Loops with no exit, and each dequeued command must be a download; any other command is
        /// passed to Deb.die.
        /// </summary>
        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand> downQ)
        {
            while (true) {
                ExtCommand command = downQ.Dequeue();

                // interpretuj komende
                if (command.IsDownload())
                    Downloader.ForceDownload(dispQ, command.AsDownload());
                else
                    Deb.die("ERROR w Downloader jest nie właściwa komenta");
            }
        }
        static void ForceDownload(CommQueue<Command> dispQ, ExtCommanddownload df)
        {
            Deb.print("force download file " + df.GetFile().GetSource() + " to " + df.GetFile().GetDest(), "I");
            try
            {
                // A source with three semicolon-separated parts (a local path, a byte offset and a
                // length) selects the offline copy. For example, "data.bin;2000;3500" copies 3500
                // bytes starting at byte 2000.
                string[] address = df.GetFile().GetSource().ToString().Split(';');
                string dpath = df.GetFile().GetDest();
                // Creates any missing parent folders so the later .tmp write and move have a
                // directory to use.
                Directory.CreateDirectory(Path.GetDirectoryName(dpath));

                if (df.GetFile().GetState().IsRss())
                {
                    DownloadFile file = df.GetFile();
                    string fsource = file.GetSource();

                    // onDisk stays null when no saved copy exists, so it then differs from any
                    // fetched text and forces a write below.
                    string onDisk = null;
                    if (File.Exists(dpath))
                        using (StreamReader sr = new StreamReader(dpath))
                        {
                            onDisk = sr.ReadToEnd();
                            // When the saved text differs from the text in the command's state,
                            // the saved text is reported before the network fetch.
                            if (onDisk != file.GetState().AsRss().ToString())
                            {
                                dispQ.Enqueue(Command.MkDownload(file.SetState(DownloadFile_state.MkRss(onDisk))));
                            }
                        }
                    string fetched = LoadRss(fsource);
                    Deb.print("pobral rss o dlugosci: " + fetched.Length, ((fetched.Length == 0) ? "E" : "I"));
                    // Reports the fetched text only when it differs from both the command's state
                    // and the saved copy, so an unchanged feed sends nothing here.
                    if (fetched != file.GetState().AsRss().ToString() && fetched != onDisk)
                    {
                        dispQ.Enqueue(Command.MkDownload(file.SetState(DownloadFile_state.MkRss(fetched))));
                    }
                    // Writes to .tmp first and then moves it over the destination, so a partly
                    // written feed is never left under the final name.
                    if (onDisk != fetched)
                    {
                        if (File.Exists(dpath + ".tmp")) File.Delete(dpath + ".tmp");
                        using (StreamWriter sr = new StreamWriter(dpath + ".tmp"))
                        {
                            sr.Write(fetched);
                        }
                        if (File.Exists(dpath)) File.Delete(dpath);
                        File.Move(dpath + ".tmp", dpath);
                    }
                }
                else
                    if (address.Length == 3)
                    {
                        // An existing destination counts as already copied, so the copy is skipped
                        // but the ready state is still reported.
                        if (!File.Exists(dpath))
                        {
                            if (File.Exists(dpath + ".tmp")) File.Delete(dpath + ".tmp");
                            int offset = int.Parse(address[1]);
                            int len = int.Parse(address[2]);

                            using (Stream input = File.Open(address[0], FileMode.Open, FileAccess.Read))
                            {
                                using (Stream output = File.Open(dpath + ".tmp", FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    input.Seek(offset, SeekOrigin.Begin);

                                    // Copies len bytes from offset in chunks of up to 1000.
                                    // For example, offset 2000 and length 3500 gives reads of
                                    // 1000, 1000, 1000 and 500.
                                    int copied = 0;
                                    int chunk = 1000;
                                    byte[] bytes = new byte[chunk];
                                    while (copied < len)
                                    {
                                        if (chunk > len - copied) chunk = len - copied;
                                        int read = input.Read(bytes, 0, chunk);
                                        output.Write(bytes, 0, read);
                                        copied += read;
                                        // A zero read means the source ended before len bytes were
                                        // copied, and copied would never advance again, so this
                                        // case goes to Deb.die.
                                        if (read == 0) Deb.die("przy aktualizacji OffLine przeczytal zero materialy z pliku: " + df);
                                    }
                                }
                            }
                            File.Move(dpath + ".tmp", dpath);
                            Deb.print("File Saved offline. (" + dpath + ")", "I");
                        }
                        // Reports the file as ready, with its source cut down to the local path
                        // alone and the offset and length dropped.
                        dispQ.Enqueue(Command.MkDownload(df.GetFile().SetState(DownloadFile_state.MkReady()).SetSource(address[0])));
                        return;
                    }
                    else
                    {
                        // Escapes the login id, the installation and the source so they can sit in
                        // the query string appended to the server URL below.
                        string post_request = "id=" + Uri.EscapeDataString(df.GetLogin().GetId()) + "&installation=" + Uri.EscapeDataString(df.GetLogin().GetInstallation());
                        post_request += "&download_file=" + Uri.EscapeDataString(df.GetFile().GetSource());

                        if (!File.Exists(dpath))
                        {
                            // Picks the first server whose count is below 10. If every server is
                            // at 10 or more, the method returns without downloading, though the
                            // finally block still runs.
                            int server = -1;
                            for (int i = 0; i < df.GetLogin().GetServers().Length; ++i)
                            {
                                Address candidate = df.GetLogin().GetServers()[i];
                                if (candidate.GetCount() < 10)
                                {
                                    server = i;
                                    break;
                                }
                            }
                            if (server == -1) return;

                            // Removes a .tmp file left over from an earlier failed attempt before
                            // downloading again.
                            if (File.Exists(dpath + ".tmp")) File.Delete(dpath + ".tmp");
                            using (WebClient myWebClient = new WebClient())
                                myWebClient.DownloadFile(df.GetLogin().GetServers()[server].GetUrl() + "/download.php?" + post_request, dpath + ".tmp");
                            File.Move(dpath + ".tmp", dpath);
                        }
                        Deb.print("File Saved. (" + dpath + ")", "I");
                        // Builds a new file record with the same source, destination and id, but
                        // in the ready state.
                        dispQ.Enqueue(Command.MkDownload(DownloadFile.Mk(df.GetFile().GetSource(), df.GetFile().GetDest(), df.GetFile().GetId(), DownloadFile_state.MkReady())));
                    }
            }
            catch (WebException w)
            {
                Deb.print("\n df.GetAddress()= " + df.GetLogin(), "I");

                Deb.print(w.Message + "\n" + w.Status.ToString(), "W");
            }
            catch (Exception e)
            {
                Deb.print(e);
                Deb.print("błąd przy pobieraniu pliku: " + df, "E");
            }
            finally
            {
                // Runs after every path, including the early returns and the caught errors, and
                // reports the file in the download state.
                dispQ.Enqueue(Command.MkDownload(df.GetFile().SetState(DownloadFile_state.MkDownload())));
            }
        }
        public static String RssToString(String text)
        {
            // Removes the CDATA markers but keeps their contents, so wrapped HTML is decoded and
            // stripped like the rest of the text.
            text = Regex.Replace(text, "<!\\[CDATA\\[", String.Empty);
            text = Regex.Replace(text, "\\]\\]>", String.Empty);

            // Decoding twice handles text that was escaped twice. For example,
            // "&amp;lt;b&amp;gt;Hi" becomes "&lt;b&gt;Hi", then "<b>Hi", and the tag pass below
            // leaves "Hi".
            text = HttpUtility.HtmlDecode(text);
            text = HttpUtility.HtmlDecode(text);
            text = text.Replace("\n", "").Replace("\r", "");
            text = Regex.Replace(text, "<(.|\\n)*?>", String.Empty);
            return text;
        }
        public static String LoadRss(String source)
        {
            StringBuilder final = new StringBuilder();
            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTDs ignored and a null resolver, no external entities or documents are loaded
            // while parsing.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XElement xelement;
            // XmlReader.Create takes the source as a URI, so the source may name a web address or
            // a local file.
            using (XmlReader reader = XmlReader.Create(source, settings))
            {
                xelement = XElement.Load(reader);
            }

            // A root with a channel child is read as RSS. Each item's description is taken whole,
            // with its own tags, and RssToString removes those tags.
            if (xelement.Element("channel") != null)
            {
                var entries = from item in xelement.Elements("channel").Elements("item").Elements("description")
                            select item;

                foreach (var v in entries)
                {
                    final.Append(RssToString(v.ToString()));
                    final.Append("  * * *  ");
                }
            }
            else
            {
                // Otherwise, any element whose name contains "summary" is used. The name string
                // includes its namespace, so Contains also matches namespaced names.
                var entries = from item in xelement.Descendants()
                            where item.Name.ToString().Contains("summary")
                            select item.Value;
                foreach (var v in entries)
                {
                    final.Append(RssToString(v.ToString()));
                    final.Append("  * * *  ");
                }
                // When the summaries give fewer than 1000 characters, content elements are
                // appended after them.
                if (final.Length < 1000)
                {
                    entries = from item in xelement.Descendants()
                            where item.Name.ToString().Contains("content")
                            select item.Value;
                    foreach (var v in entries)
                    {
                        final.Append(RssToString(v.ToString()));
                        final.Append("  * * *  ");
                    }
                }
            }
            return final.ToString();
        }
    }
}
