/*
 * Updates an installation in place from the server and then relaunches it. getNewSetup logs in,
 * fetches a stats number and the player settings, and stops the running player processes. It then
 * backs up the parent directory through doCopyFiles and copies the working directory's files over
 * the parent. Next it rewrites the settings folder and the registry state. Most failures after the
 * backup call doRevert, which copies the backup back and then deletes it through doRemove. Every
 * relative path here, including backupDir, resolves against the working directory.
 */
namespace TALVERIO {
    using Calraro;
    using Calraro.PTD;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using Microsoft.Win32;

    internal class Update {
        /// <summary>
        /// Fixed at class initialisation from the working directory, so the backup sits in a copy
        /// subfolder beside the new files, e.g. C:\TALVERIO\1.2.3\copy\.
        /// </summary>
        private static string backupDir = Directory.GetCurrentDirectory() + "\\copy\\";

        /// <summary>
        /// address, id and installation are the three command-line arguments, and version is the
        /// last segment of the working directory.
        /// </summary>
        public static void getNewSetup(string address, string id, string installation, string version) {
            // Starts empty rather than null, so the WebException handler can read its length even
            // if the first post throws.
            string ret = "";
            try {
                var login = Login.Mk(Login_servers.Mk(new Address[] {
                            Address.Mk(PTDInt.Mk(0), PTDString.Mk(address)),}), PTDString.Mk(id), PTDString.Mk(installation));
                int number = -1;
                var toSend = new Dictionary<string, string> { { "action", "info" }, };
                string postData = Common.encodeDictToUrl(toSend);
                ret = Common.post(postData, ref login, "/json/stats.php");
                if (ret == null) {
                    Deb.die("błąd w post:" + login + postData);
                }
                // The stats reply must be a bare integer, and that number is stored in the Setup
                // numbers built below.
                if (!Int32.TryParse(ret, out number)) {
                    Deb.die("Error[statsNumber]: " + ret);
                }
                var register_directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO");
                var currentUser = Registry.CurrentUser;
                var state = currentUser.CreateSubKey(@"Software\VelmeZo\TALVERIO\State");

                // One formatter serializes both the Setup, into memory for the registry, and the
                // downloaded settings, into the settings file.
                var formatter = new BinaryFormatter();
                var setupData = new System.IO.MemoryStream();
                Setup setup = Setup.Mk(Setup_numbers.Mk(PTDInt.Mk(number), PTDInt.Mk(number), PTDInt.Mk(0)), PTDString.Mk(register_directory));
                Calraro.Imm setup_imm = setup.ToImm();
                formatter.Serialize(setupData, setup_imm);

                toSend = new Dictionary<string, string> { { "action", "get" }, };
                postData = Common.encodeDictToUrl(toSend);
                ret = Common.post(postData, ref login, "/json/get_player_settings.php");
                if (ret == null) {
                    Deb.die("błąd w post:" + login + postData);
                }
                Setting_var setting = null;
                try {
                    setting = Common.json2settings(ret);
                } catch (Exception e) {
                    Deb.die("Nie można sparsować ustawień\n" + e);
                }
                if (!setting.IsSetting()) {
                    Deb.die("nie udało się pobrać ustawień z serwera: " + setting);
                }
                string settingsDir = register_directory + "\\settings\\";

                Deb.print("udało się pobrać niezbędne dane z serwera");

                // Listed before anything is copied, so only files already in the working directory
                // go to the parent later; GetFiles returns files only, so the copy subfolder is
                // not among them.
                var files = Directory.GetFiles(Directory.GetCurrentDirectory());

                bool killed;
                // Keeps killing until one full pass finds none of the player processes, since the
                // watchdog TALVERIO_W could restart the others between kills.
                do {
                    killed = false;

                    Deb.print("zatrzymywanie procesów");
                    killed |= Program.FindAndKillProcess("TALVERIO_W");
                    killed |= Program.FindAndKillProcess("TALVERIO");
                    killed |= Program.FindAndKillProcess("DRARONIA");
                    killed |= Program.FindAndKillProcess("FENTATO");
                    killed |= Program.FindAndKillProcess("TALVERIO_C");
                    killed |= Program.FindAndKillProcess("TALVERIO_A");
                    killed |= Program.FindAndKillProcess("TALVERIO_R");
                    Thread.Sleep(1000);
                } while (killed);
                Thread.Sleep(4000);
                Deb.print("wszystkie procesy zatrzymane");

                // The backup must exist before the next lines overwrite the parent directory's
                // files, since doRevert restores from it.
                doCopyFiles();

                foreach (var f in files) {
                    // The source is a bare file name, resolved against the working directory; the
                    // true argument overwrites the parent's existing copies.
                    File.Copy(Path.GetFileName(f), "..\\" + Path.GetFileName(f), true);
                }

                try {
                    // The old settings and schedules folders are removed with all their contents,
                    // then an empty settings folder is recreated for the file written next.
                    if (Directory.Exists(register_directory + "\\settings")) {
                        Directory.Delete(register_directory + "\\settings", true);
                    }
                    if (Directory.Exists(register_directory + "\\schedules")) {
                        Directory.Delete(register_directory + "\\schedules", true);
                    }
                    if (!Directory.Exists(register_directory)) {
                        Directory.CreateDirectory(register_directory);
                    }
                    Directory.CreateDirectory(settingsDir);

                    Deb.print("udało sie pousuwać stare foldery aplikacji");
                } catch (Exception ex) {
                    doRevert();
                    Deb.die("Nie można usunąć albo stworzyć katalogów aplikacji\n" + ex);
                }
                try {
                    // The setting's time gives the file name, with colons swapped for semicolons
                    // because Windows forbids colons in file names.
                    var settingFile = settingsDir + "settings_" + setting.AsSetting().GetTime().AsOld().ToString().Replace(':', ';') + ".setting";
                    // Writing to a .tmp file and moving it afterwards means the final name only
                    // ever refers to a fully written file; File.Move fails when the target exists,
                    // hence the delete before it.
                    using (var f = File.Open(settingFile + ".tmp", FileMode.Create, FileAccess.Write)) {
                        var settingImm = setting.AsSetting().ToImm();
                        formatter.Serialize(f, settingImm);
                    }
                    if (File.Exists(settingFile)) {
                        File.Delete(settingFile);
                    }
                    File.Move(settingFile + ".tmp", settingFile);
                    Deb.print("zapisano ustawienia");
                } catch (Exception e) {
                    doRevert();
                    Deb.die("Nie można zapisać ustawień\n" + e);
                }
                try {
                    // The Setup built earlier is stored as raw bytes, while the watchdog and
                    // logging flags come from the downloaded settings.
                    state.SetValue("Setup", setupData.ToArray(), RegistryValueKind.Binary);
                    setupData.Close();
                    state.SetValue("Watchdog", setting.AsSetting().GetInfo()["watchdog_active"]);
                    state.SetValue("Logs", setting.AsSetting().GetInfo()["register_logs_active"]);
                    state.Close();
                } catch (Exception e) {
                    doRevert();
                    Deb.die("Nie można zapisać rejestrów\n" + e);
                }
                Deb.print("udało się przekopiować wszystkie pliki");
                // Now names the parent of the working directory, where the new files were copied
                // and from which TALVERIO_W.exe is started.
                register_directory = Directory.GetParent(Directory.GetCurrentDirectory()).FullName;
                Thread.Sleep(1000);

                toSend = new Dictionary<string, string> { { "version", version }, };
                postData = Common.encodeDictToUrl(toSend);
                // The reply to the version report is not checked before the watchdog is started.
                ret = Common.post(postData, ref login, "/json/update.php");

                var process = new Process();
                process.StartInfo.WorkingDirectory = register_directory;
                process.StartInfo.FileName = register_directory + "\\TALVERIO_W.exe";
                process.Start();
            } catch (System.Net.WebException e) {
                // Keeps the logged reply to at most 1000 characters.
                if (ret.Length > 1000)
                    ret = ret.Substring(0, 1000);
                Deb.die("Nie można połączyć się ze wskazanym serwerem. ret: " + ret + " " + e);
            } catch (Exception e) {
                doRevert();
                Deb.die("\n" + e);
            }
        }

        /// <summary>
        /// Clears any earlier backup first, because File.Copy without overwrite would throw on a
        /// file left in it. It then copies every file of the parent directory, but not its
        /// subfolders.
        /// </summary>
        static public void doCopyFiles() {
            Update.doRemove();

            Directory.CreateDirectory(Update.backupDir);
            var files = Directory.GetFiles(Directory.GetCurrentDirectory() + "\\..");
            foreach (var file in files) {
                File.Copy(file, Update.backupDir + Path.GetFileName(file));
            }
        }
        
        /// <summary>
        /// Copies the backed-up files over the parent directory, replacing what the update wrote
        /// there, then deletes the backup. Files the update added that have no backed-up
        /// counterpart stay in place, and a missing backup folder skips straight to the removal.
        /// </summary>
        static public void doRevert() {
            if (Directory.Exists(Update.backupDir)) {
                var files = Directory.GetFiles(Update.backupDir);
                foreach (var file in files) {
                    File.Copy(file, Directory.GetCurrentDirectory() + "\\..\\" + Path.GetFileName(file), true);
                }
            }
            Update.doRemove();
        }

        /// <summary>
        /// Deletes the whole backup folder recursively and does nothing when the folder is absent.
        /// </summary>
        static public void doRemove() {
            if (Directory.Exists(Update.backupDir)) {
                Directory.Delete(Update.backupDir, true);
            }
        }
    }
}
