/*
 * Shared helpers for talking to the server and for turning its data into Calraro records. post
 * sends form data to one of the login's server addresses, picking the server by its failure count
 * and writing the updated counts back through the ref Login. The settings helpers read
 * binary-serialized Setting files from the per-user folder, newest name first, and delete any file
 * that fails to load. The json2settings and json2schedule overloads convert server JSON into
 * Setting_var and schedule_var values, with GetNumber and getFloat doing locale-independent number
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using Calraro;
using Calraro.PTD;

namespace TALVERIO
{
    public class Common
    {
      
		/// <summary>
		/// Returns the response body, or null when no server is eligible or the request fails.
		/// Login is passed by ref because its server list is replaced with a new value holding the
		/// updated counts; the finally block saves that value on success and on failure alike.
		/// </summary>
		public static string post(string data, ref Login login, string file)
		{
            string postdata = "id=" + (string)login.GetId() + "&installation=" + (string)login.GetInstallation();
			// A separator is added only when data is longer than one character and does not
			// already start with &, so an empty data string adds nothing.
			if (data.Length > 1 && data.Substring(0, 1) != "&") postdata += "&";
			postdata += data;
			
			// Non-ASCII characters in data arrive as '?', so values must already be escaped, as
			// encodeDictToUrl does.
			System.Text.Encoding encoding = new System.Text.ASCIIEncoding();
			byte[] postdataarray = encoding.GetBytes(postdata);

            // The first server with a count below 10 is used. A server with a count of 10 or more
            // gets its count raised by one, except the first server above 20 met before any pick,
            // which is picked and reset to 10. Example with counts 12, 25, 3: the first server
            // becomes 13, the second is picked and set to 10, and the third stays at 3.
            int serwerindex = -1;
            Login_servers servers = login.GetServers();
            for(int i=0; i<servers.Length; i++)
            {
                if (servers[i].GetCount() < 10)
                {
                    if(serwerindex == -1) serwerindex = i;
                    continue;
                }
                if (servers[i].GetCount() > 20 && serwerindex == -1)
                {
                    serwerindex = i;
                    servers = servers.SetAt(i, servers[i].SetCount(10));
                }
                else
                    servers = servers.SetAt(i, servers[i].SetCount(((int)servers[i].GetCount())+1));
            }
            // With no eligible server, the raised counts are still saved to the login before null
            // is returned.
            if (serwerindex == -1)
            {
                login = login.SetServers(servers);
                return null;
            }

			try {
				HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(((string)servers[serwerindex].GetUrl()) + "/" + file);
				webrequest.Method = "POST";
				webrequest.ContentType = "application/x-www-form-urlencoded";
				webrequest.ContentLength = postdataarray.Length;

				using (Stream newStream = webrequest.GetRequestStream())
				{
					newStream.Write(postdataarray, 0, postdataarray.Length);
				}

				 using (WebResponse response = webrequest.GetResponse()) 
						{
							using (Stream stream = response.GetResponseStream())
							{
								// Open the stream using a StreamReader for easy access.
								using (StreamReader reader = new StreamReader(stream))
								{
									string odp = reader.ReadToEnd();
                                    // After a reply, the chosen server and every server after it
                                    // are reset to count 0; servers before it keep their raised
                                    // counts.
                                    for (int i=serwerindex; i<servers.Length; i++)
                                    {
                                        servers = servers.SetAt(i, servers[i].SetCount(0));
                                    }
									return odp;
								}
							}
						}
			} catch(Exception) {
                // A failed request raises only the chosen server's count, moving it toward the
                // threshold of 10 that makes later calls skip it.
                servers = servers.SetAt(serwerindex, servers[serwerindex].SetCount((int)servers[serwerindex].GetCount()+1));
				return null;
			} finally {
                login = login.SetServers(servers);
			}
		}

		/// <summary>
		/// Joins percent-escaped key=value pairs with &amp;, in the dictionary's enumeration order.
		/// The flag keeps a leading &amp; off, and an empty dictionary gives an empty string.
		/// </summary>
		public static string encodeDictToUrl(Dictionary<string,string> dict)
		{
			string output = "";
			bool pierwszy = true;
			foreach (var key in dict.Keys)
			{
				if (!pierwszy) output += "&";
				output += Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(dict[key]);
				pierwszy=false;
			}
			return output;
		}

		public static string getUserDir()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TALVERIO\\";
		}

        /// <summary>
        /// Returns the first .setting file in the settings folder, in descending name order, that
        /// loads; each file that fails is logged and deleted before the next is tried. If none
        /// loads, Deb.die is called. Directory.GetFiles throws if the folder is missing.
        /// </summary>
        public static Setting getSetting()
        {
            Setting ustawienia = null;
            string path = getUserDir() + "settings\\";
            string[] files = System.IO.Directory.GetFiles(path);
            // Negating CompareTo sorts names in descending order, so with the settings_ plus time
            // names that getNewSetting compares against, later times come first.
            Array.Sort(files, (string a, string b) => { return -a.CompareTo(b); });
            foreach (string file in files)
            {
                if (Path.GetExtension(file) != ".setting") continue;
                try
                {
                    ustawienia = LoadSetting(file);
                    break;
                }
                catch(Exception e)
                {
                    Deb.print("nie odało się wczytać ustawien" + file + " \nblad" + e, "W");
                    File.Delete(file);
                    continue;
                }
            }
            if (ustawienia == null) Deb.die("nie wczytano żadnych ustawień");
            return ustawienia;
        }

        /// <summary>
        /// Replaces old with the first loadable .setting file whose name sorts after the name old's
        /// own time would produce, and returns true; otherwise old is left as it was and false is
        /// returned. Bad files met on the way are logged and deleted.
        /// </summary>
        public static bool getNewSetting(ref Setting old)
        {
            bool loaded = false;
            string path = getUserDir() + "settings\\";
            string[] files = System.IO.Directory.GetFiles(path);
            Array.Sort(files, (string a, string b) => { return -a.CompareTo(b); });
             foreach (string file in files)
             {
                 if (Path.GetExtension(file) != ".setting") continue;
                 // Colons in the time text become semicolons, since Windows file names cannot
                 // contain colons; this name is compared with each file name without its
                 // extension.
                 string czasold = "settings_" + old.GetTime().AsOld().ToString().Replace(':', ';');
                 // Because names are sorted in descending order, the first name that does not sort
                 // after the current one means no later file remains.
                 if (Path.GetFileNameWithoutExtension(file).CompareTo(czasold) <= 0) break; // file od najmłodszego do najstarszego
                 try
                 {
                     old = Common.LoadSetting(file); // możliwy wyjątek
                     loaded = true;
                     break;
                 }
                 catch (Exception e)
                 {
                     Deb.print("nie odało się wczytać ustawien" + file + " \nblad" + e, "W");
                     File.Delete(file);
                     continue;
                 }
             }
             return loaded; // bez podmiany ustawień
        }

        /// <summary>
        /// Reads one Imm with BinaryFormatter and runs Setting.Ensure2 on it before wrapping. Any
        /// read or Ensure2 exception propagates to the caller; getSetting and getNewSetting delete
        /// the file in that case.
        /// </summary>
        public static Setting LoadSetting(string filepath)
        {
            BinaryFormatter formater = new BinaryFormatter();
            Deb.print(filepath);
            using (Stream file = File.Open(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Imm settings = (Imm)formater.Deserialize(file);
                Setting.Ensure2(settings);
                return Setting.FromImm(settings);
            }
        }

        //zwraca specjalnego setting_var z błędem jeżeli zawiedzie proces
        public static Setting_var json2settings(JObject jobj)
        {
            // Each top-level key is either handled specially (ostatni_dostep, brightness_points,
            // kabinety) or stored as text in setting_info_dict, which later steps read by key. The
            // keys brightness_points, brightness_template_id, main_address, id, installation, the
            // three calosc_ values and both rozdzielczosc_ values must be present, or an exception
            // leaves the method.
            Dictionary<string, PTDString> setting_info_dict = new Dictionary<string, PTDString>();
            List<Cabinets_PTDArray> cabinets = new List<Cabinets_PTDArray>();
            OptionalTime lastdostep = OptionalTime.MkNone();
            JToken pointarray = null;
            foreach (var x in jobj)
            {
                if (x.Key == "ostatni_dostep")
                {
                    lastdostep = OptionalTime.MkOld(x.Value.Value<string>());
                    continue;
                }
                if (x.Key == "brightness_points")
                {
                    pointarray = x.Value;
                    continue;
                }
                if (x.Key == "kabinety")
                {
                    // The grid has cabinety_x columns of cabinety_y cells, and every cell starts
                    // at 1, the top of the clamped range.
                    int cabinetsx = (int)GetNumber(jobj["cabinety_x"]);
                    int cabinetsy = (int)GetNumber(jobj["cabinety_y"]);
                    PTDDouble[][] levels = new PTDDouble[cabinetsx][];
                    for (int i=0; i<cabinetsx; i++)
                    {
                        levels[i] = new PTDDouble[cabinetsy];
                        for (int j = 0; j < cabinetsy; j++)
                            levels[i][j] = 1;
                    }
                    foreach (JToken znaczniki in x.Value)
                    {
                        // Markers whose x or y is not below the grid size are ignored.
                        if ((int)GetNumber(znaczniki["x"]) < cabinetsx && (int)GetNumber(znaczniki["y"]) < cabinetsy)
                        {
                            // jasnosc is scaled down from a percentage and clamped to 0..1: 40
                            // gives 0.4, 150 gives 1 and -5 gives 0.
                            double value = GetNumber(znaczniki["jasnosc"]) / 100;
                            if (value > 1) value = 1;
                            if (value < 0) value = 0;
                            levels[(int)GetNumber(znaczniki["x"])][(int)GetNumber(znaczniki["y"])] = value;
                        }
                    }
                    for(int i=0; i<cabinetsx; i++)
                    {
                        // Each column x becomes one Cabinets_PTDArray, so the outer array is
                        // indexed by x.
                        cabinets.Add(Cabinets_PTDArray.Mk(levels[i]));
                    }
                    continue;
                }
                setting_info_dict.Add(x.Key, x.Value.Value<string>());
            }

            List<List<Point>> points_month = new List<List<Point>>();
            {
                // There are twelve lists, one per month; a point's month field, 1 to 12, is
                // shifted to index 0 to 11.
                for (int i = 0; i < 12; i++)
                    points_month.Add(new List<Point>()); // ilośc miesiecy
                foreach (JToken x in pointarray)
                {
                    // Only active points of the template named by brightness_template_id are kept,
                    // and a point equal to one already in its month is skipped.
                    if (x.Value<string>("template_id") != (string)setting_info_dict["brightness_template_id"]) continue;
                    if (x.Value<string>("is_active") != "1") continue;
                    int miesiac = int.Parse(x.Value<string>("month")) - 1;
                    Point nowypoint = Point.Mk(x.Value<string>("hour"), getFloat(x.Value<string>("brightness_percent")));
                    bool ten_sam = false;
                    foreach (Point old in points_month[miesiac])
                    {
                        if (old.Equals(nowypoint))
                            ten_sam = true;
                    }
                    if (ten_sam) continue;
                    points_month[miesiac].Add(nowypoint);
                }
                List<PointMonth> points = new List<PointMonth>();
                foreach (List<Point> month in points_month)
                {
                    // Points within a month are ordered by comparing their hour values as strings.
                    month.Sort((Point p1, Point p2) => { return p1.GetHour().ToString().CompareTo((string)p2.GetHour()); });
                    points.Add(PointMonth.Mk(month.ToArray()));
                }
            

                List<Address> adresy = new List<Address>();
                 // The main address comes first, followed by zapasowy1, zapasowy2 and so on up to
                 // the first missing number. Every address starts with count 0, which post treats
                 // as eligible.
                 adresy.Add(Address.Mk(0, setting_info_dict["main_address"]));
                {
                    int i=1;
                    while (setting_info_dict.ContainsKey("zapasowy"+i))
                    {
                        adresy.Add(Address.Mk(0,setting_info_dict["zapasowy"+i]));
                        i++;
                    }

                    Login_servers servers = Login_servers.Mk(adresy.ToArray());
                    Login login = Login.Mk(servers, setting_info_dict["id"], setting_info_dict["installation"]);

                    Setting_brightness jasnosc = Setting_brightness.Mk( int.Parse(setting_info_dict["calosc_gamma"]), int.Parse(setting_info_dict["calosc_jasnosc"]), int.Parse(setting_info_dict["calosc_kontrast"]));
                    // Coordinate.Mk receives rozdzielczosc_y first and rozdzielczosc_x second.
                    Coordinate screensize = Coordinate.Mk(int.Parse(jobj.Value<string>("rozdzielczosc_y")), int.Parse(jobj.Value<string>("rozdzielczosc_x")));
                    Setting s = Setting.Mk(Setting_info.Mk(setting_info_dict), jasnosc, lastdostep, Cabinets.Mk(cabinets.ToArray()), Points.Mk(points.ToArray()), login, screensize);
                    return Setting_var.MkSetting(s);
                }
            }
        }

        //zwraca setting_var jeżeli wszystko się nie uda
        public static Setting_var json2settings(string json_data)
        {
            // Only a JSON parse failure becomes an incorrect value carrying the raw text;
            // exceptions from the JObject overload propagate.
            JObject jobj = null;
            try { jobj = JObject.Parse(json_data); } catch (Newtonsoft.Json.JsonReaderException) { }
            if (jobj == null)
                return Setting_var.MkIncorrect("nie można sparsować ustawień: " + json_data);
            return json2settings(jobj);
        }
        public static schedule_var json2schedule(JObject jobj, string date)
        {
            Dictionary<string, material> index = new Dictionary<string, material>();
            foreach (JObject material_temp in jobj["index"]) // foreach przechodzcy po tokenach
            {
                Dictionary<string, PTDString> material_uni = new Dictionary<string, PTDString>();
                foreach (var x in material_temp)
                {
                    string value = x.Value.Value<string>();
                    // A JSON null becomes an empty string, so every material field holds text.
                    if (value == null) value = "";
                    material_uni.Add(x.Key, value);
                }
                // Materials are keyed by their id field; the first entry with a given id wins and
                // later duplicates are skipped.
                if (!index.ContainsKey((string)material_uni["id"]))
                    index.Add((string)material_uni["id"], material.Mk(material_uni));
            }

            schedule_index schedule_index = schedule_index.Mk(index);

            //petla sprawdzajaca jaki to typ, i zapisanie danych w odpowiedni token
            List<entity> pl = new List<entity>();
            foreach (JToken token in jobj["pl"])
            {
                // A bare number or numeric string is a black entry holding the negated value, so
                // 30 becomes -30; any other token is read as content with integer l and m. The rss
                // loop below follows the same rule and also reads a double t.
                if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float || token.Type == JTokenType.String)
                {
                    pl.Add(entity.MkBlack(-GetNumber(token)));
                }
                else
                {
                    pl.Add(entity.MkContent(entitycontent.Mk(token.Value<int>("l"), token.Value<int>("m"))));
                }
            }
            ld ld = ld.Mk(pl.ToArray());

            //to samo co w poprzednim
            List<rss_entity> rss = new List<rss_entity>();
            foreach (JToken token in jobj["rss"])
            {
                if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float || token.Type == JTokenType.String)
                {
                    rss.Add(rss_entity.MkBlack(-GetNumber(token)));
                }
                else
                {
                    rss.Add(rss_entity.MkContent(rss_entitycontent.Mk(token.Value<int>("l"), token.Value<int>("m"), token.Value<double>("t"))));
                }
            }
            schedule_rss ld_rss = schedule_rss.Mk(rss.ToArray());

            Dictionary<string, PTDDouble> audios = new Dictionary<string, PTDDouble>();
            foreach (var s in jobj.Value<JObject>("glosnosc"))
            {
                audios.Add(s.Key, GetNumber(s.Value));
            }
            schedule_audio audio = schedule_audio.Mk(audios);

            schedule schedule = schedule.Mk(audio, schedule_index, OptionalTime.MkOld(jobj["time"].Value<string>()), date, ld, ld_rss);
            return schedule_var.MkSchedule(schedule);
        }
        public static schedule_var json2schedule(string json_data, string date)
        {
            try
            {
                // The JSON string "-1", quotes included, means there is no schedule and yields
                // MkNone.
                if (json_data == "\"-1\"")
                    return schedule_var.MkNone();

                JObject jobj = JObject.Parse(json_data);
                if (jobj == null)
                    return schedule_var.MkIncorrect("nie można sparsować harmonogramu: " + json_data);
                return json2schedule(jobj, date);
            }
            catch (Exception e)
            {
                // Any exception from parsing or conversion is logged and turned into an incorrect
                // value, so this overload does not throw for bad input.
                Deb.print(e);
                Deb.print("błąd przy przetwarzaniu jsona na schedule_var: " + json_data);
                return schedule_var.MkIncorrect("błąd przy przetwarzaniu jsona na schedule_var");
            }
        }

        /// <summary>
        /// Strings are parsed with the invariant culture, so "1.5" reads the same under any locale.
        /// Token types other than float, integer or string, such as null or objects, throw
        /// InvalidCastException.
        /// </summary>
        public static double GetNumber(JToken token)
        {
            double v;
            if (token.Type == JTokenType.Float)
                v = (double)token;
            else if (token.Type == JTokenType.Integer)
                v = (long)token;
            else if (token.Type == JTokenType.String)
                v = Double.Parse((string)token, CultureInfo.InvariantCulture);
            else
                throw new InvalidCastException("token of val is type " + token.Type);
            return v;
        }

        /// <summary>
        /// Parses with the invariant culture; a malformed string throws FormatException.
        /// </summary>
        public static double getFloat(string s) { return Double.Parse(s, CultureInfo.InvariantCulture); }

        
    } // class common
}
