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
        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand> LoSeQ)
        {
            RegistryKey startup = Microsoft.Win32.Registry.CurrentUser;
            string sPath = @"Software\VelmeZo\TALVERIO\State";
            RegistryKey myApp = startup.CreateSubKey(sPath);
            while (true)
            {
                var com = LoSeQ.Dequeue();

                if (com.IsLoadsave())
                {
                    if (com.AsLoadsave().IsLoad())
                    {
                        if (com.AsLoadsave().AsLoad().IsOffline())
                        {
                            var of = com.AsLoadsave().AsLoad().AsOffline();
                            loadOffLine((string)of.GetFile(), dispQ, (string)of.GetId());
                            continue;
                        }

                        // pierwszy odczyt
                        // odczyt Setup i analiza wszystkich plikow z Schedule
                        Setup setup = null;
                        var bf = new BinaryFormatter();
                        try
                        {
                            var ms = new MemoryStream((byte[])myApp.GetValue("Setup"));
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
                        Array.Sort(schedulePaths,
                            delegate(string user1, string user2)
                            {
                                return -user1.CompareTo(user2);
                            });

                        var nowString = calraro.function.FormatDateForNet(calraro.function.ConvertToTimestamp(DateTime.Now));

                        var exist = new Dictionary<string, bool>();
                        foreach (String path in schedulePaths)
                        {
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
                            if (date.CompareTo(nowString) < 0)
                            {
                                break;
                            }

                        }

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
                        FindAndKillProcess("TALVERIO_W");
                        FindAndKillProcess("FENTATO");
                        FindAndKillProcess("TALVERIO_C");
                        FindAndKillProcess("DRARONIA");
                        FindAndKillProcess("TALVERIO_A");
                        FindAndKillProcess("POWERPNT");
                        FindAndKillProcess("PPTVIEW");

                        bool s = Brightness.SetBrightnessContrastGamma(127, 127, 127);
                        if (!s) Deb.die("nie przywrocil jasnosci pulpitu");
                        Deb.print("FORM CLOSING", "I");
                        System.Environment.Exit(0);
                    }
                    else if (com.AsLoadsave().IsSave())
                    {
                        var co = com.AsLoadsave().AsSave();
                        if (co.IsSetup())
                        {
                            var bf = new BinaryFormatter();
                            var ms = new MemoryStream();
                            var c = co.AsSetup().ToImm();
                            bf.Serialize(ms, c);
                            myApp.SetValue("Setup", ms.ToArray(), RegistryValueKind.Binary);
                            ms.Close();
                        }
                        else if (co.IsSetting())
                        {
                            String settingDir = Common.getUserDir() + @"settings\";
                            var path = settingDir + "settings_" + co.AsSetting().GetTime().AsOld().ToString().Replace(':', ';') + ".setting";
                            var bf = new BinaryFormatter();
                            using (Stream fs = File.Open(path + ".tmp", FileMode.Create, FileAccess.Write))
                            {
                                Imm setting_imm = co.AsSetting().ToImm();
                                bf.Serialize(fs, setting_imm);
                                Deb.print("rozmiar Setting: " + fs.Length);
                            }

                            if (File.Exists(path))
                                File.Delete(path);
                            File.Move(path + ".tmp", path);

                            //odczyt danych do zapisania w rejestrze
                            myApp.SetValue("Watchdog", (object)co.AsSetting().GetInfo()["watchdog_active"]);
                            myApp.SetValue("Logs", (object)co.AsSetting().GetInfo()["register_logs_active"]);
                        }
                        else if (co.IsSchedule())
                        {
                            String schedulesDir = Common.getUserDir() + @"schedules\";
                            SaveSchedule(schedulesDir, co.AsSchedule());
                        }
                        else Deb.die("w LoadSave jest nie właściwa komenta: " + co);
                    }
                    else Deb.die("w LoadSave jest nie właściwa komenta: " + com);
                    
                }
                else
                    Deb.die("w LoadSave jest nie właściwa komenta " + com);
                
                com = null;
            }
        }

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
            if (s.GetTime().IsNone()) return;

            var bf = new BinaryFormatter();
            var dir = (string)s.GetDay();
            var time = (string)s.GetTime().AsOld();
            time = time.Replace(':', ';');
            path = path + dir + "&" + time + ".schedule";
            if (File.Exists(path)) Deb.print("zapisanie harmonogramu który już istniał: " + path);
            using (Stream fs = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                bf.Serialize(fs, s.ToImm());
            }
        }

        public static void loadOffLine(string filename, CommQueue<Command> dispQ, string id)
        {
            Deb.print("Jest aktualizacja offline do wczytania: " + filename);
            System.IO.FileInfo f = new System.IO.FileInfo(filename);
            int size = (int)f.Length;
            if (size < 12)
                Deb.die("nie poprawny plik aktualizacji: size:" + size);
            using (Stream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                var sizeb = new byte[10];
                fs.Read(sizeb, 0, 10);
                int jsonsize = int.Parse(Encoding.ASCII.GetString(sizeb));
                if ((jsonsize + 10) > size)
                    Deb.die("nie poprawny plik aktualizacji: size:" + size);
                var b = new byte[jsonsize];
                fs.Read(b, 0, jsonsize);
                JObject json = JObject.Parse(Encoding.UTF8.GetString(b));
                if (json == null)
                    Deb.die("nie udalo sie sparsowac aktualizacji offline: size:" + size); 
                JObject player = json["players"][id].Value<JObject>();

                Setting_var setting_var = Setting_var.MkStart();
                var of = new Dictionary<string, OffLineFile>();
                if (json["files"] != null)
                {
                    foreach (var tok in json["files"])
                        of.Add(tok["file"].Value<string>(), OffLineFile.Mk((int)Common.GetNumber(tok["size"]), jsonsize + 10 + (int)Common.GetNumber(tok["offset"])));
                }

                var schedules = new List<schedule>();
                foreach (var setting in player)
                {
                    if (setting.Key == "settings")
                        setting_var = Common.json2settings(setting.Value.Value<JObject>());
                    else
                    {
                        var t = Common.json2schedule(setting.Value.Value<JObject>(), setting.Key);
                        if (!t.IsSchedule()) Deb.die("z aktualizacji offline nie moze byc nie poprawny harmonogram: " + t);
                        schedules.Add(t.AsSchedule());
                    }
                }

                CommandLoadSaveoffline_schedules cls = CommandLoadSaveoffline_schedules.Mk(schedules.ToArray());
                CommandLoadSaveoffline_files cflf = CommandLoadSaveoffline_files.Mk(of);
                dispQ.Enqueue(Command.MkLoadSave(CommandLoadSave.MkOffline(CommandLoadSaveoffline.Mk(filename, cflf, setting_var, cls))));
            }
        }

        public static schedule LoadSchedule(String filepath)
        {
            var bf = new BinaryFormatter();
            Deb.print(filepath);
            using (Stream fs = File.Open(filepath, FileMode.Open, FileAccess.Read))
            {
                var ms = (Imm)(bf.Deserialize(fs));
                schedule.Ensure2(ms);
                return schedule.FromImm(ms);
            }
        }
    }
}
