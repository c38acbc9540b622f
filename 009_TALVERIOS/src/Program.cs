/*
 * Runs a one-shot setup for a player against a server given in the arguments. It first kills local
 * processes whose names start with TALVERIO_R. It then posts the setup data to /json/setup.php and
 * splits the pipe-separated reply: the first field becomes the login id and the second field its
 * credential for the later stats and settings requests. It stores a serialized Setup and two flags
 * under a current-user registry key, rebuilds the per-user data folders and saves the fetched
 * settings to a file. Every failure shows a message box and returns -1.
 */
using System;
using TALVERIO;
using Calraro;
using Calraro.PTD;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace TALVERIO_S
{
    public class Program
    {
        /// <summary>
        /// Recomputed on every read of caption, so each error box reads the executable header again
        /// to show the build time.
        /// </summary>
        private static string getCaption()
        {
            return "TALVERIO Setup - error " + RetrieveLinkerTimestamp();
        }
        private static string caption { get { return getCaption(); } }
        /// <summary>
        /// main
        /// </summary>
        static int Main(string[] args)
        {
            string ret = "";
            // A WebException from any request shows the reply received so far. Any other uncaught
            // exception shows its text. Both return -1.
            try
            {
                //zabij talverio_r
                foreach (Process p in System.Diagnostics.Process.GetProcesses()) try
                {
                    // Prefix match, so every process whose name begins with TALVERIO_R is killed.
                    // Each process has its own try, so one that exits during the loop does not
                    // stop the others.
                    if (p.ProcessName.StartsWith("TALVERIO_R"))
                    {
                        p.Kill();
                        Console.WriteLine("zabito proces: " + "TALVERIO_R");
                    }
                }
                catch (InvalidOperationException) { } // under Mono: exited since the listing
                // With no arguments, a built-in six-element set is used. Its data element is
                // written with single quotes, which the next line turns into double quotes to make
                // it JSON.
                if (args.Length == 0)
                {
                    args = new string[] { "http://beta.player-server.example/", "80", "add", "player", "{'klucz_licencyjny':'LICENSE_KEY_PLACEHOLDER','telebim_id':'2647','rozdzielczosc_x':'300','rozdzielczosc_y':'200','domyslny_czas_pracy_od':'08:00','domyslny_czas_pracy_do':'20:00','calosc_jasnosc':'127','calosc_kontrast':'127','calosc_gamma':'127','cabinety_x':'1','cabinety_y':'1','wersja_oprogramowania':'2.4.1 (2012-04-03)'}", "" };
                    args[4] = args[4].Replace('\'', '\"');
                }
                // Expected order is url, port, action, table, data and a sixth element that is
                // never read here.
                if (args.Length != 6)
                {
                    MessageBox.Show("Invalid number of args (should be 6): " + args.Length, caption);
                    return -1;
                }
                var url = args[0];
                var port = args[1];
                if (url.Length < 8 || (url.Substring(0,7) != "http://" && url.Substring(0,8)!="https://"))
                    url = "http://" + url;
                // After the prefix step the string is never empty, so the last-character check
                // cannot go out of range.
                if (url[url.Length - 1] == '/')
                    url = url.Remove(url.Length - 1, 1);
                url = url + ":" + port;
                int iPort = 0;
                // The port is appended to the url before this check, but a non-numeric port still
                // returns -1 before any request is sent.
                if(!int.TryParse(port, out iPort))
                {
                    MessageBox.Show("Numer portu musi być liczbą.", caption);
                    return -1;
                }
                // No id exists yet, so the first login has one address with index 0 and "-1" for
                // both credential fields. It is passed by ref so post can update it.
                var login = TALVERIO.Login.Mk(TALVERIO.Login_servers.Mk(new TALVERIO.Address[] { TALVERIO.Address.Mk((PTDInt)0,(PTDString)url) }), (PTDString)"-1", (PTDString)"-1");
                var dict1 = new Dictionary<string,string>();
                dict1["action"] = args[2];
                dict1["table"] = args[3];
                dict1["data"] = args[4];
                var postStr = TALVERIO.Common.encodeDictToUrl(dict1);
                ret = TALVERIO.Common.post(postStr, ref login, "/json/setup.php");
                // A null reply from post means no connection was made.
                if(ret == null)
                {
                    MessageBox.Show("nie udało się nawiązać połączenia z serwerem:\n" + url, caption);
                    return -1;
                }
                var errCode = -1;
                var retSplit = ret.Split('|');
                // The reply must have exactly six '|' fields with an integer first. For example,
                // "12|abc|a|b|c|d" gives errCode 12 and credential "abc". An errCode of -1 means
                // the server rejected the fields.
                if(retSplit.Length != 6 || !int.TryParse(retSplit[0], out errCode))
                {
                    MessageBox.Show("Error: " + ret, caption);
                    return -1;
                }
                else
                {
                    if (errCode == -1)
                    {
                        MessageBox.Show("Pola uzupełnione nieprawidłowo." ,caption);
                        return -1;
                    }
                }
                // The "test" action only validates the fields: it returns 1 and writes nothing
                // locally.
                if (args[2] == "test")
                    return 1;
                int stats = -1;
                // This rebuilt login, with the server's id and second field, is what the stats and
                // settings requests authenticate with.
                login = TALVERIO.Login.Mk(login.GetServers(), (PTDString)errCode.ToString(), (PTDString)retSplit[1]);
                var dict2 = new Dictionary<string,string>();
                dict2["action"] = "info";
                postStr = TALVERIO.Common.encodeDictToUrl(dict2);
                ret = TALVERIO.Common.post(postStr, ref login, "/json/stats.php");
                if(ret == null)
                {
                    MessageBox.Show("błąd w post:" + login + postStr, caption);
                    return -1;
                }
                // The stats reply must be a bare integer. It fills the first two Setup numbers,
                // and the third is 0.
                if(!int.TryParse(ret, out stats))
                {
                    MessageBox.Show("Error[statsNumber]: " + ret + "[]" + retSplit[1], caption);
                    return -1;
                }
                // The per-user application data folder is stored in Setup and is also the root for
                // the folders rebuilt below.
                var path1 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO");
                var key = Microsoft.Win32.Registry.CurrentUser;
                // CreateSubKey opens the key or creates it. The key stays open until it is closed
                // after Watchdog and Logs are written.
                var rKey = key.CreateSubKey(@"Software\VelmeZo\TALVERIO\State");
                var setup = TALVERIO.Setup.Mk(TALVERIO.Setup_numbers.Mk((PTDInt)stats, (PTDInt)stats, (PTDInt)0), (PTDString)path1); 
                // The same formatter is reused later to serialize the settings file.
                BinaryFormatter formatter = new BinaryFormatter();
                MemoryStream stream = new MemoryStream();
                var setupImm = setup.ToImm();
                formatter.Serialize(stream, setupImm);
                rKey.SetValue(@"Setup", stream.ToArray(), RegistryValueKind.Binary);
                stream.Close();
                //get settings
                var dict3 = new Dictionary<string,string>();;
                dict3["action"] = "get";
                postStr = TALVERIO.Common.encodeDictToUrl(dict3);
                ret = TALVERIO.Common.post(postStr, ref login, "/json/get_player_settings.php");
                if(ret == null)
                {
                    MessageBox.Show("błąd w post:" + login + postStr, caption);
                    return -1;
                }
                TALVERIO.Setting_var settings;
                try
                {
                    // A reply that cannot be parsed is reported here, apart from a parsed value
                    // that is not a setting, which is checked next.
                    settings = TALVERIO.Common.json2settings(ret);
                }
                catch(Exception e) 
                {
                    MessageBox.Show("Nie można sparsować ustawień\n" + e.ToString(), caption);
                    return -1;
                }
                if(!settings.IsSetting())
                {
                    MessageBox.Show("nie udało się pobrać ustawień z serwera: " + settings, caption);
                    return -1;
                }
                var settingsDir = path1 + "\\settings\\";
                try
                {
                    // The four subfolders are deleted recursively, so nothing from an earlier
                    // install remains. Only the settings folder is then recreated, empty.
                    if (Directory.Exists(path1 + "\\debug"))
                        Directory.Delete(path1 + "\\debug", true);
                    if (Directory.Exists(path1 + "\\settings"))
                        Directory.Delete(path1 + "\\settings", true);
                    if (Directory.Exists(path1 + "\\schedules"))
                        Directory.Delete(path1 + "\\schedules", true);
                    if (Directory.Exists(path1 + "\\statistics"))
                        Directory.Delete(path1 + "\\statistics", true);
                    if (!Directory.Exists(path1))
                        Directory.CreateDirectory(path1);
                    Directory.CreateDirectory(settingsDir);
                }
                catch(Exception e)
                {
                    MessageBox.Show("Nie można usunąć albo stworzyć katalogów aplikacji\n" + e.ToString(), caption);
                    return -1;
                }
                //save settings
                try
                {
                    // The name comes from the settings time with ':' replaced by ';', because
                    // Windows file names cannot contain colons.
                    var file =  settingsDir + "settings_" + (settings.AsSetting().GetTime().AsOld()).ToString().Replace(':',';') + ".setting";
                    var file_tmp = file + ".tmp";
                    // The data is written to a .tmp file first and only then moved over the final
                    // name. A failed write leaves just the .tmp file, never a partial settings
                    // file.
                    using (Stream fileImm = File.Open(file_tmp, FileMode.Create, FileAccess.Write))
                    {
                        var settingImm = settings.AsSetting().ToImm();
                        formatter.Serialize(fileImm, settingImm);
                    }
                    if(File.Exists(file))
                        File.Delete(file);
                    File.Move(file_tmp, file);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Nie można zapisać ustawień\n" + e.ToString(), caption);
                    return -1;
                }
                try
                {
                    // Both values are read from the settings info by key. A missing key throws and
                    // is reported as a registry error.
                    rKey.SetValue("Watchdog", settings.AsSetting().GetInfo()["watchdog_active"]);
                    rKey.SetValue("Logs", settings.AsSetting().GetInfo()["register_logs_active"]);
                    rKey.Close();
                    pptFlags();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Nie można zapisać rejestrów\n" + e.ToString(), caption);
                    return -1;
                }
                // On success the program's exit code is the id number the server returned in the
                // setup reply.
                return errCode;
            }
            catch (System.Net.WebException e)
            {
                // The reply is cut to 1000 characters to keep the message box readable. It is
                // still "" if the failure came before the first reply.
                if (ret.Length > 1000)
                    ret = ret.Substring(0, 1000);
                MessageBox.Show("Nie można połączyć się ze wskazanym serwerem. ret: " + ret + " " + e, caption);
                return -1;
            }
            catch (Exception e)
            {
                MessageBox.Show("\n" + e.ToString(), caption);
                return -1;
            }
        }
        /// <summary>
        /// Reads the first 2048 bytes of the calling assembly's file. The 32-bit value at offset 60
        /// gives the PE header position, and 8 bytes past it is the linker timestamp in seconds
        /// since 1970.
        /// </summary>
        public static DateTime RetrieveLinkerTimestamp()
        {
            string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            byte[] buffer = new byte[2048];
            Stream stream = null;
            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                stream.Read(buffer, 0, 2048);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            int peHeader = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(buffer, peHeader + c_LinkerTimestampOffset);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(secondsSince1970);
            // The UTC timestamp is shifted by the Hours part of the current zone's offset for that
            // date.
            dt = dt.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(dt).Hours);
            return dt;
        }

        //ustaw flagę autoplay na false w rejestrach dowolnej wersji pp
        public static void pptFlags()
        {
            // For each i from 0 to 20, four ProgID names under ClassesRoot are opened writable and
            // BrowserFlags is set to 0. A missing key or denied write throws inside its own try
            // and is skipped, so the other names are still tried.
            var key = Microsoft.Win32.Registry.ClassesRoot;
            for (int i = 0; i <= 20; ++i)
            {
                try
                {
                    var show = "PowerPoint.Show." + i;
                    using (var ppk = key.OpenSubKey(show, true))
                        ppk.SetValue("BrowserFlags", 0);
                }
                catch (Exception e)
                {

                }
                try
                {
                    var show = "PowerPoint.SlideShow." + i;
                    using (var ppk = key.OpenSubKey(show, true))
                        ppk.SetValue("BrowserFlags", 0);
                }
                catch (Exception e)
                {

                }
                try
                {
                    var show = "PowerPointViewer.Show." + i;
                    using (var ppk = key.OpenSubKey(show, true))
                        ppk.SetValue("BrowserFlags", 0);
                }
                catch (Exception e)
                {
                }
                try
                {
                    var show = "PowerPointViewer.SlideShow." + i;
                    using (var ppk = key.OpenSubKey(show, true))
                        ppk.SetValue("BrowserFlags", 0);
                }
                catch (Exception e)
                {

                }
            }
        }
    }
}
