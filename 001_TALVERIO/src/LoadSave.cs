/*
 * Runs the loop that serves load, save and shutdown commands from one queue and reports loaded
 * data to another. Run opens a registry key once and reuses it for every command. The setup lives
 * in that key as a binary-serialized Imm, while settings and schedules live as binary files under
 * the user directory. A normal load reads the stored setup, the settings and recent schedules and
 * sends them as one LoadAll command, while an offline load parses a length-prefixed JSON file and
 * sends its own command. Saves write to the same places that loads read, and closing stops helper
 * processes before exiting.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Calraro;
using Calraro.PTD;


namespace TALVERIO
{
    class LoadSave
    {
        /// <summary>
        /// Runs forever on the calling thread, taking one command at a time from loadSaveQ and
        /// sending every result to dispQ. Anything that is not a load, save or closing request is
        /// passed to Deb.die.
        /// </summary>
        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand> loadSaveQ)
        {
            RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
            string sPath = @"Software\VelmeZo\TALVERIO\State";
            // CreateSubKey opens the key or creates it when missing, so a first run gets an empty
            // key; the same handle serves every later load and save.
            RegistryKey state = currentUser.CreateSubKey(sPath);
            while (true)
            {
                var com = loadSaveQ.Dequeue();

                if (com.IsLoadsave())
                {
                    if (com.AsLoadsave().IsLoad())
                    {
                        if (com.AsLoadsave().AsLoad().IsOffline())
                        {
                            var offline = com.AsLoadsave().AsLoad().AsOffline();
                            // An offline load is handled entirely by loadOffLine and skips the
                            // startup read below.
                            loadOffLine(offline.GetFile(), dispQ, offline.GetId());
                            continue;
                        }

                        // pierwszy odczyt
                        // odczyt Setup i analiza wszystkich plikow z Schedule
                        Setup setup = null;
                        var bf = new BinaryFormatter();
                        try
                        {
                            // Reads the bytes written by the Setup branch of a save; a missing
                            // value, a bad cast or a failed deserialization all land in the catch.
                            var ms = new MemoryStream((byte[])state.GetValue("Setup"));
                            Imm setup_imm = (Imm)bf.Deserialize(ms);
                            setup = Setup.FromImm(setup_imm);
                            Setup.Ensure2(setup.ToImm());
                        }
                        catch (Exception e) { Deb.die("Nie udało się wczytać Setup z rejestru" + e); }

                        var setting = Common.getSetting();

                        var schedules = new List<schedule>();

                        // aktualizacja harmonogramu następnych dni
                        String schedulesDir = Common.getUserDir() + @"schedules\";

                        var schedulePaths = Directory.GetFiles(schedulesDir);
                        // Sorting descending puts newer names first. The directory prefix is the
                        // same for every path, so the order follows the file name, which
                        // SaveSchedule builds as day, '&', time.
                        Array.Sort(schedulePaths,
                            delegate(string a, string b)
                            {
                                return -a.CompareTo(b);
                            });

                        var nowString = calraro.function.FormatDateForNet(calraro.function.ConvertToTimestamp(DateTime.Now));

                        var exist = new Dictionary<string, bool>();
                        // Walks days from newest to oldest and keeps only the first file that
                        // loads for each day, which is the latest time of that day. A file that
                        // fails is deleted and its day is not marked, so an older file of the same
                        // day can still be taken. With days D3 > D2 > D1 where only D1 sorts
                        // before now, D3, D2 and D1 are loaded and the loop stops after D1.
                        foreach (String path in schedulePaths)
                        {
                            // The day is the part of the file name before the first '&'.
                            string date = Path.GetFileName(path).Split('&')[0];

                            if (!exist.ContainsKey(date))
                            {
                                try
                                {
                                    schedules.Add(LoadSchedule(path));
                                    exist.Add(date, true);
                                }
                                catch (Exception e)
                                {
                                    Deb.print("Nie udało się wczytać pliku harmonogramu: " + path + "\n" + e, "W");
                                    File.Delete(path);
                                }
                            }
                            // The check runs after the add, so the first day ordered before now is
                            // still loaded before the loop stops.
                            if (date.CompareTo(nowString) < 0)
                            {
                                break;
                            }

                        }

                        // The player starts with new schedule indices, no entity or schedule
                        // variable, and empty file and cache collections, so only the loaded
                        // schedules carry state.
                        play player = play.Mk(
                                ScheduleIndex.MkNew(),
                                entity.MkNone(),
                                play_files.Mk(new Dictionary<string, DownloadFile>()), 
                                play_next_schedules.Mk(schedules.ToArray()),
                                ScheduleIndex.MkNew(),
                                schedule_var.MkNone(),
                                play_cache.Mk(new Cache_entity[0])
                                );

                        dispQ.Enqueue(Command.MkLoadSave(CommandLoadSave.MkLoadAll(CommandLoadSaveloadAll.Mk(setup, setting, player))));
                    }
                    else if (com.AsLoadsave().IsClosing())
                    {
                        // Kills each running process whose name starts with one of these prefixes,
                        // then restores the display and exits with code 0.
                        FindAndKillProcess("TALVERIO_W");
                        FindAndKillProcess("FENTATO");
                        FindAndKillProcess("TALVERIO_C");
                        FindAndKillProcess("DRARONIA");
                        FindAndKillProcess("TALVERIO_A");
                        FindAndKillProcess("POWERPNT");
                        FindAndKillProcess("PPTVIEW");

                        bool restored = Brightness.SetBrightnessContrastGamma(127, 127, 127);
                        if (!restored) Deb.die("nie przywrocil jasnosci pulpitu");
                        Deb.print("FORM CLOSING", "I");
                        System.Environment.Exit(0);
                    }
                    else if (com.AsLoadsave().IsSave())
                    {
                        var save = com.AsLoadsave().AsSave();
                        if (save.IsSetup())
                        {
                            var bf = new BinaryFormatter();
                            var ms = new MemoryStream();
                            var setupImm = save.AsSetup().ToImm();
                            bf.Serialize(ms, setupImm);
                            // Stored as a binary registry value under "Setup", the same value the
                            // load branch deserializes.
                            state.SetValue("Setup", ms.ToArray(), RegistryValueKind.Binary);
                            ms.Close();
                        }
                        else if (save.IsSetting())
                        {
                            String settingDir = Common.getUserDir() + @"settings\";
                            // The ':' characters in the time become ';' because ':' is not allowed
                            // in Windows file names; SaveSchedule does the same.
                            var path = settingDir + "settings_" + save.AsSetting().GetTime().AsOld().ToString().Replace(':', ';') + ".setting";
                            var bf = new BinaryFormatter();
                            // Writing to a .tmp file first and then moving it over the target
                            // means a failed write never leaves a partial file under the final
                            // name.
                            using (Stream fs = File.Open(path + ".tmp", FileMode.Create, FileAccess.Write))
                            {
                                Imm setting_imm = save.AsSetting().ToImm();
                                bf.Serialize(fs, setting_imm);
                                Deb.print("rozmiar Setting: " + fs.Length);
                            }

                            if (File.Exists(path))
                                File.Delete(path);
                            File.Move(path + ".tmp", path);

                            //odczyt danych do zapisania w rejestrze
                            state.SetValue("Watchdog", save.AsSetting().GetInfo()["watchdog_active"]);
                            state.SetValue("Logs", save.AsSetting().GetInfo()["register_logs_active"]);
                        }
                        else if (save.IsSchedule())
                        {
                            String schedulesDir = Common.getUserDir() + @"schedules\";
                            SaveSchedule(schedulesDir, save.AsSchedule());
                        }
                        else Deb.die("w LoadSave jest nie właściwa komenta: " + save);
                    }
                    else Deb.die("w LoadSave jest nie właściwa komenta: " + com);
                    
                }
                else
                    Deb.die("w LoadSave jest nie właściwa komenta " + com);
                
                com = null;
            }
        }

        /// <summary>
        /// Matches names by prefix, so one call can stop several processes. Exceptions other than
        /// InvalidOperationException, such as a failed Kill, propagate to the caller.
        /// </summary>
        public static bool FindAndKillProcess(string name)
        {
            var processes = Process.GetProcesses();
            foreach (var process in processes)
            {
                // Under Mono a process that has exited since the listing throws here.
                try { if (process.ProcessName.StartsWith(name)) process.Kill(); } catch (InvalidOperationException) { }
            }
            return false;
        }

        public static void SaveSchedule(string path, schedule s)
        {
            // A schedule with no time gets no file, because the time is part of the file name.
            if (s.GetTime().IsNone()) return;

            var bf = new BinaryFormatter();
            var dir = (string)s.GetDay();
            var time = (string)s.GetTime().AsOld();
            time = time.Replace(':', ';');
            path = path + dir + "&" + time + ".schedule";
            if (File.Exists(path)) Deb.print("zapisanie harmonogramu który już istniał: " + path);
            // FileMode.Create overwrites an existing file; the log line above only records that
            // this happened.
            using (Stream fs = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                bf.Serialize(fs, s.ToImm());
            }
        }

        /// <summary>
        /// Reads an offline update file laid out as a 10-byte ASCII decimal length, then that many
        /// bytes of UTF-8 JSON, then file payloads. The entry under players[id] supplies the
        /// settings and schedules, and the files list gives each payload's size and offset. The
        /// result is sent to dispQ as one Offline command together with the file name.
        /// </summary>
        public static void loadOffLine(string filename, CommQueue<Command> dispQ, string id)
        {
            Deb.print("Jest aktualizacja offline do wczytania: " + filename);
            System.IO.FileInfo f = new System.IO.FileInfo(filename);
            int size = (int)f.Length;
            // A file under 12 bytes cannot hold the 10 length bytes plus even the smallest JSON
            // object, {}.
            if (size < 12)
                Deb.die("nie poprawny plik aktualizacji: size:" + size);
            using (Stream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                var sizeBytes = new byte[10];
                fs.Read(sizeBytes, 0, 10);
                // int.Parse allows leading and trailing whitespace, so the 10 digits may be
                // space-padded, for example seven spaces followed by 250.
                int jsonsize = int.Parse(Encoding.ASCII.GetString(sizeBytes));
                if ((jsonsize + 10) > size)
                    Deb.die("nie poprawny plik aktualizacji: size:" + size);
                var jsonBytes = new byte[jsonsize];
                fs.Read(jsonBytes, 0, jsonsize);
                JObject json = JObject.Parse(Encoding.UTF8.GetString(jsonBytes));
                if (json == null)
                    Deb.die("nie udalo sie sparsowac aktualizacji offline: size:" + size); 
                JObject player = json["players"][id].Value<JObject>();

                // This start value is kept when the player entry has no "settings" key.
                Setting_var setting_var = Setting_var.MkStart();
                var files = new Dictionary<string, OffLineFile>();
                if (json["files"] != null)
                {
                    foreach (var tok in json["files"])
                        files.Add(tok["file"].Value<string>(), OffLineFile.Mk((int)Common.GetNumber(tok["size"]), jsonsize + 10 + (int)Common.GetNumber(tok["offset"])));
                }

                var schedules = new List<schedule>();
                // The key "settings" holds the settings; every other key is a schedule name and is
                // passed with its object to json2schedule.
                foreach (var setting in player)
                {
                    if (setting.Key == "settings")
                        setting_var = Common.json2settings(setting.Value.Value<JObject>());
                    else
                    {
                        var scheduleVar = Common.json2schedule(setting.Value.Value<JObject>(), setting.Key);
                        if (!scheduleVar.IsSchedule()) Deb.die("z aktualizacji offline nie moze byc nie poprawny harmonogram: " + scheduleVar);
                        schedules.Add(scheduleVar.AsSchedule());
                    }
                }

                CommandLoadSaveoffline_schedules offlineSchedules = CommandLoadSaveoffline_schedules.Mk(schedules.ToArray());
                CommandLoadSaveoffline_files offlineFiles = CommandLoadSaveoffline_files.Mk(files);
                dispQ.Enqueue(Command.MkLoadSave(CommandLoadSave.MkOffline(CommandLoadSaveoffline.Mk(filename, offlineFiles, setting_var, offlineSchedules))));
            }
        }

        /// <summary>
        /// Deserializes one schedule file without catching errors, so a corrupt file throws to the
        /// caller, which in Run deletes the file and moves on.
        /// </summary>
        public static schedule LoadSchedule(String filepath)
        {
            var bf = new BinaryFormatter();
            Deb.print(filepath);
            using (Stream fs = File.Open(filepath, FileMode.Open, FileAccess.Read))
            {
                var imm = (Imm)bf.Deserialize(fs);
                schedule.Ensure2(imm);
                return schedule.FromImm(imm);
            }
        }
    }
}
