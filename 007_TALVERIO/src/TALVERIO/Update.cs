/*
 * Asks the server every 30 seconds for a new version. When one is offered, it downloads the files
 * into a folder named after the version and launches TALVERIO_U there through a generated run.bat.
 * Run skips a round while a TALVERIO_U process is alive, refreshes settings and login through
 * Common, posts to get_player_update.php and parses the JSON reply. saveUpdate fetches and unpacks
 * the listed files, and IsWithin keeps the version folder and the zip entries inside their base
 * directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
//zip
using Ionic.Zip;

namespace TALVERIO
{
    class Update
    {

        public static void Run()
        {            
            while(true)
            {
                
                try
                {


                    // Because the sleep comes first, the first check runs 30 seconds after start,
                    // and every round that ends early with continue still waits before the next
                    // one.
                    System.Threading.Thread.Sleep(30000);


                    Process[] processes = Process.GetProcesses();
                    bool updaterRunning = false;

                    foreach (Process runningProcess in processes)
                    {
                        try
                        {
                            if (runningProcess.ProcessName == "TALVERIO_U")
                            {
                                updaterRunning = true;
                                Deb.print("Aktualizacja ciągle działa", "I");
                            }
                        }
                        catch (InvalidOperationException) { } // under Mono: exited since the listing
                    }
                    // While an updater from an earlier round is still running, nothing new is
                    // fetched or launched.
                    if (updaterRunning)
                    {
                        continue;
                    }

                    // When Common.getNewSetting reports new settings, login is rebuilt from them
                    // so the post below uses it.
                    if(Common.getNewSetting(ref Program.setting))
                    {
                        //    dy wykryto nową instalacje
                        Program.login=Program.setting.GetLogin();                
                    }
                    string json = null;
                    try
                    {
                        json = Common.post("",ref Program.login,"/json/get_player_update.php");
                    }
                    catch (WebException e)
                    {
                        Deb.print("blad z siecia: " + e.ToString(),"W");
                    }
                    catch (IOException e)
                    {                         
                        Deb.print("blad z IO: " + e.ToString(),"W");
                    }

                    // null means the post threw or returned nothing; an empty reply means no
                    // update is offered.
                    if(json==null)
                    {
                        Deb.print("błąd w post w updata");
                        continue;
                    }
                        
                    if(json=="")
                    {
                        continue;
                    }
                    
                    Deb.print("wykryto i rozpoczecie pobrania nowej wersji: " + json,"I");

            
                    // Malformed JSON makes JObject.Parse throw, which ends the round in the outer
                    // catch. The reply needs a "version" string and a "files" array of names.
                    JObject parse = JObject.Parse(json);
                
                    if(parse== null)
                    {
                        Deb.print("nie można sparsować aktualizacji: " + json,"E");
                        continue;
                    }


                    
                    var version = parse["version"];
                    
                    // The version string becomes a subfolder of the current directory; for
                    // example, version 1.2 gives the folder 1.2 under it.
                    String path= Directory.GetCurrentDirectory() + "\\" + version.Value<String>() + "\\";

                    if (!IsWithin(Directory.GetCurrentDirectory(), path))
                    {
                        Deb.print("nieprawidłowa wersja aktualizacji: " + json,"E");
                        continue;
                    }
                    
                    // An earlier copy of the same version is removed so files from an older
                    // download do not mix with the new ones.
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }   
                    Directory.CreateDirectory(path);

                    System.Threading.Thread.Sleep(5000);//poczekaj aźby ewentualny pierwszy klient api ,zdążył sobie posprzątać drugiego zamknąc TALVERIO_U

                    saveUpdate(parse["files"],Program.login, path);
                    

                    // run.bat starts TALVERIO_U.exe with a server address, the login id and the
                    // installation, each in quotes. Running the batch with the version folder as
                    // the working directory makes the relative path resolve there.
                    StreamWriter file = new StreamWriter(path + "\\" + "run.bat");
                    file.WriteLine(".\\TALVERIO_U.exe \"" + getAddress(Program.login) +"\" \"" + Program.login.GetId() + "\" \"" + Program.login.GetInstallation() + "\"\n");
                    file.Close();
                
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo.WorkingDirectory = path;
                    process.StartInfo.FileName = path + "\\" + "run.bat";
                    process.Start(); 
                    Deb.print("wykryto i pobrano zmiane wersji: ","I");
                    
                }
                catch (Exception e)
                {
                    Deb.print("Bład w update: " + e.ToString(),"E");
                }
              
            }

        }

        /// <summary>
        /// True only for paths strictly inside baseDir once both are made absolute, compared
        /// without regard to case. The added trailing separator stops a sibling such as C:\app2
        /// from matching base C:\app, and the length check rejects baseDir itself.
        /// </summary>
        private static bool IsWithin(string baseDir, string candidate)
        {
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(candidate);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && full.Length > root.Length;
        }

        /// <summary>
        /// Returns the URL of the first server whose GetCount() is below 10, and calls Deb.die when
        /// none qualifies.
        /// </summary>
        static string getAddress(Login login)
        {
            

            int which = -1;
            for (int i = 0; i < login.GetServers().Length; i++)
            {
                Address serwer = login.GetServers()[i];
                if (serwer.GetCount() < 10)
                {
                    which = i;
                    break;
                }

            }

            if (which == -1)
            {
                Deb.die("nie może tu być brak neta");
            }
            return login.GetServers()[which].GetUrl();
            
        }


        public static void saveUpdate(JToken files, Login login, String path)
        {
            // The query string is built once, and each file's escaped name is appended after
            // download_file= for that file's own request.
            string params_script = "id=" + Uri.EscapeDataString(login.GetId()) + "&installation=" + Uri.EscapeDataString(login.GetInstallation());

            params_script += "&download_file=";

           
            foreach(JToken i in files)
            {
                // Repeats getAddress's server check before each file, so an update with no usable
                // server stops through Deb.die.
                int which = -1;
                for (int k = 0; k < login.GetServers().Length; k++)
                {
                    Address serwer = login.GetServers()[k];
                    if (serwer.GetCount() < 10)
                    {
                        which = k;
                        break;
                    }

                }

                if (which == -1)
                {
                    Deb.die("nie może tu być brak neta");
                }
                Deb.print("prubuje ściągnąć (" + i + ")");
                // Only the file-name part is kept, so a listed name that includes folders is saved
                // directly into the version folder.
                String where =path + Path.GetFileName(i.Value<String>());
                // Download failures are not caught here. They leave saveUpdate and end the round
                // in Run's catch, which skips the remaining files and run.bat.
                using (WebClient fileDownloader = new WebClient())
                    fileDownloader.DownloadFile(getAddress(login) + "/download.php?" + params_script + Uri.EscapeDataString(i.Value<String>()), where);

                
                try
                {
                    //  rozpakuj jeśli zip
                
                    String extension = Path.GetExtension(i.Value<String>());
                    if (extension == ".zip")
                    {
                        using (ZipFile zip = ZipFile.Read(where))
                        {
                            // Every entry is checked before anything is extracted, so one entry
                            // that points outside the version folder aborts the whole archive. '/'
                            // becomes '\' to match Windows paths.
                            foreach (ZipEntry entry in zip)
                            {
                                String target = Path.Combine(path, entry.FileName.Replace('/', '\\'));
                                if (!IsWithin(path, target))
                                {
                                    throw new IOException("Niedozwolona ścieżka w archiwum: " + entry.FileName);
                                }
                            }
                            zip.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
                        }
                        File.Delete(where);
                    }
                }
                catch(Exception e)
                {
                    // Any unpacking failure, including a rejected entry, goes to Deb.die.
                    Deb.die("Nie można wypakować pliku " + where);
                }

                    Deb.print("File Saved. (" + where +")","I"); 

            };

        }
    }
}
