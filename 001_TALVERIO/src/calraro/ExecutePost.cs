/*
 * Handles server replies and schedule intake for the player state; each call returns the new state
 * plus the external commands to run. executeCommand branches on the reply data. Schedules are
 * checked and passed to executeSchedule, a statistics number is written into the setup, and
 * setting replies either request fresh settings or adopt newer ones. A get reply advances the post
 * queue. compareTime orders the optional timestamps behind these newer-or-older decisions, and
 * executeSchedule merges a schedule into the play state, queuing downloads for missing files and
 * starting it only when every file is present and its day is today.
 */
using Calraro;
using Calraro.PTD;
using System;
using System.Collections.Generic;
using System.Web;

namespace TALVERIO.calraro
{
    internal class ExecutePost
    {
        public static CommandResult executeCommand(State stan, Commandpost
            command, long time_now)
        {
            List<ExtCommand> extCommands = new List<ExtCommand>();
            RespData data = command.GetData();
            if (data.IsSchedule())
            {
                // A schedule flagged incorrect is logged as a warning and leaves the state
                // unchanged with no external commands.
                if (command.GetData().AsSchedule().IsIncorrect())
                {
                    Deb.print("nie właściwy harmonogram: " + command.GetData()
                        .AsSchedule(), "W");
                    return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                        extCommands.ToArray()));
                }
                // A None schedule is also a no-op, but without a log line.
                if (command.GetData().AsSchedule().IsNone())
                {
                    return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                        extCommands.ToArray()));
                }
                return executeSchedule(stan, command.GetData().AsSchedule()
                    .AsSchedule(), time_now);
            }
            else
            {
                if (data.IsStatistics())
                {
                    Setup set = stan.GetSetup().AsSetup();
                    // The statistics value is cast to int and written into the setup, which is
                    // then stored in the state, saved, and followed by a statistics get command.
                    function.setMaxSerwerNumber(ref set, (int)data.AsStatistics()
                        );
                    stan = stan.SetSetup(State_setup.MkSetup(set));
                    extCommands.Add(ExtCommand.MkLoadsave(ExtCommandloadsave
                        .MkSave(ExtCommandloadsavesave.MkSetup(set))));
                    extCommands.Add(ExtCommand.MkStatistics(ExtCommandstatistics
                        .MkGet(data.AsStatistics())));
                }
                else
                {
                    if (data.IsSetting())
                    {
                        // A bare time announces the server's settings timestamp; the code then
                        // decides whether to fetch the settings themselves.
                        if (data.AsSetting().IsTime())
                        {
                            State_run
run = stan.GetRun();
                            // In the start variant there is no local time to compare, so settings
                            // are always requested.
                            if (stan.GetSetting().IsStart())
                            {
                            function.sendPost(SendData.MkSetting(SendDatasetting
                                .MkGet()), ref run, extCommands, function
                                .getNetLogin(stan));
                            }
                            else if (stan.GetSetting().IsSetting())
                            {
                                Setting setting = stan.GetSetting().AsSetting();
                                // Requests when no local time exists or the local time sorts
                                // before the announced one as strings; equal times mean no
                                // request.
                                if (setting.GetTime().IsNone() || setting
                                    .GetTime().AsOld().ToString().CompareTo((string
                                    )data.AsSetting().AsTime()) < 0)
                                {
           Deb.print("wysłano pobieranie ustawień: ");
                                function.sendPost(SendData.MkSetting(SendDatasetting
                                    .MkGet()), ref run, extCommands, function
                                    .getNetLogin(stan));
                                }
                                else
                                {
                                    Deb.print("Mamy nowsze ustawienia: "
                                        + setting.GetTime() + " niż: " + (
                                        string)data.AsSetting().AsTime());
                                }
                            }
                            else
                            {
                                Deb.die("nie znany stan aplikacji w ExecutePost: "
                                    + stan.GetSetting());
                            }
                            // sendPost takes run by reference, so the state is rebuilt with the
                            // possibly updated run even when nothing was sent.
                            stan = State.Mk(run, stan.GetSetup(), stan.GetSetting
                                (), stan.GetSchedule());
                        }
                        else
                        {
                            if (data.AsSetting().IsSetting())
                            {
                                Setting_var
received = data.AsSetting().AsSetting();
                                if (received.IsSetting())
                                {
                                    Setting_var set_old = stan.GetSetting
                                        ();
                                    // Same rule as the offline path: adopt when nothing is held or
                                    // compareTime says the held time is older, so an equal time
                                    // keeps the current setting.
                                    if (!set_old.IsSetting() || compareTime(
                                        set_old.AsSetting().GetTime(), received
                                        .AsSetting().GetTime()) < 0)
                                    {
                                        stan = stan.SetSetting(received);
                                        extCommands.Add(ExtCommand.MkLoadsave(
                                            ExtCommandloadsave.MkSave(
                                            ExtCommandloadsavesave.MkSetting(
                                            received.AsSetting()))));
    Deb.print("mamy nowe ustawiania: " + received.AsSetting());
                                    }
                                    else
                                    {
                                        Deb.print("Przyszły starsze ustawienia: "
                                            + received.AsSetting().GetTime()
                                            + " niż mamy: " + set_old.AsSetting
                                            ().GetTime());
                                    }
                                }
                                else
                                {
        Deb.print("pobrano nie poprawne ustawienia: " + received, "W");
                                }
                            }
                            else
                            {
        Deb.die("nie znana komenda ExecutePost: " + command);
                            }
                        }
                    }
                    else
                    {
                        // A None reply falls through and returns the state unchanged.
                        if (!data.IsNone())
                        {
                            if (data.IsGet())
                            {
                            // A get reply drops the first queued post and, if any remain, posts
                            // the next one with the login from this reply.
                            PostQueue post_queue = stan.GetRun()
                                .GetPost_queue();
                            Login
login = command.GetLogin();
                            Setting
setting = stan.GetSetting().AsSetting();
                            Login_servers
servers = setting.GetLogin().GetServers();
                            bool
same_login = servers.Length == login.GetServers().Length;
                            // The login is adopted only if both lists hold the same server URLs
                            // in the same order.
                            for (int i = 0; same_login && i < login.GetServers().Length; i++
                                )
                            {
                                if (servers[i].GetUrl().ToString() != login
                                    .GetServers()[i].GetUrl().ToString())
                                {
                                    same_login = false;
                                }
                            }
                            if (same_login)
                            {
                            // Only the stored setting takes the new login; the next post below
                            // uses the received login either way.
                            setting = setting.SetLogin(login);
                            }
                            post_queue = post_queue.RemoveAt(0);
                            if (post_queue.Length > 0)
                            {
                            extCommands.Add(ExtCommand.MkPost(ExtCommandpost
                                .Mk(post_queue[0], login)));
                            }
                            // Run keeps its timers but gets the shortened queue, and the setting
                            // is re-wrapped as the Setting variant.
                            stan = State.Mk(State_run.Mk(stan.GetRun()
                                .GetTimery(), post_queue), stan.GetSetup(),
                                Setting_var.MkSetting(setting), stan
                                .GetSchedule());
                            }
                            else
                            {
            Deb.die("nie znana komenda ExecutePost: " + command);
                            }
                        }
                    }
                }
            }
            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                extCommands.ToArray()));
        }

        /// <summary>
        /// Orders optional times with None before any present time and two Nones equal; present
        /// times compare as strings. For example, (None, t) gives -1, so any received time counts
        /// as newer than none.
        /// </summary>
        public static int compareTime(OptionalTime o1, OptionalTime o2)
        {
            if (o1.IsNone() && o2.IsNone())
            {
                return 0;
            }
            if (o1.IsNone())
            {
                return -1;
            }
            if (o2.IsNone())
            {
                return 1;
            }
            return o1.AsOld().ToString().CompareTo((string)o2.AsOld());
        }

        /// <summary>
        /// Folds one schedule into the play state, reusing the existing play data if present and
        /// otherwise starting from an empty play. The schedule is rejected as stale when a time for
        /// its day is already held and is not older. Each material's files are checked against the
        /// file map and missing ones are queued for download. Playback switches to the schedule
        /// only if nothing is still downloading and its day is today.
        /// </summary>
        public static CommandResult executeSchedule(State stan, schedule
            sche, long time_now)
        {
            List<ExtCommand> extCommands = new List<ExtCommand>();
            string day = (string)sche.GetDay();
            // Filled below from the current play files; new downloads are added to it, and it
            // becomes the play files of the returned state.
            Dictionary<string, DownloadFile> files = new Dictionary<string,
                DownloadFile>();
            play play = play.Mk(ScheduleIndex.MkNew(), entity.MkNone(),
                TALVERIO.play_files.Mk(files), TALVERIO.play_next_schedules.Mk(new schedule[0
                ]), ScheduleIndex.MkNew(), schedule_var.MkNone(),
                play_cache.Mk(new Cache_entity[0]));
            if (stan.GetSchedule().IsPlay())
            {
                play = stan.GetSchedule().AsPlay();
                play_files stan_files = stan.GetSchedule().AsPlay().GetFiles
                    ();
                foreach (KeyValuePair<string, Imm> ent in stan_files.ToImm
                    ().AsDict())
                {
                    DownloadFile file = stan_files[ent.Key];
                    files.Add(ent.Key, file);
                }
            }
            OptionalTime time_day = function.getTimeForDay(day, play, time_now
                );
            // A held time equal to the incoming one also gives CompareTo 0 and rejects the
            // schedule, so receiving the same schedule again changes nothing and queues nothing.
            if (!time_day.IsNone() && time_day.AsOld().ToString().CompareTo
                ((string)sche.GetTime().AsOld()) >= 0)
            {
      Deb.print("pobrano starszy harmonogram: " + sche.GetTime()
                    + " niż mamy: " + time_day, "I");
                return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                    extCommands.ToArray()));
            }
            schedule_index index = sche.GetIndex();
            bool ready_file = true;
            foreach (KeyValuePair<string, Imm>
pair in index.ToImm().AsDict())
            {
                material
material = index[pair.Key];
                List<string> files_list = function.getFilesForMaterial(material
                    );
                foreach (string fname in files_list)
                {
                    string id = (string)material["id"] + "\\" + function
                        .GetFileName(fname);
                    if (!files.ContainsKey(id))
                    {
                        // A missing file marks the schedule not ready and is queued for download
                        // into the user directory under materials\<id>; int.Parse needs the
                        // material id to be integer text.
                        ready_file = false;
                        string dir = function.getUserDir(stan);
                        string path = dir + "\\materials\\" + (string)material
                            ["id"] + "\\" + function.GetFileName(fname);
                        DownloadFile file = DownloadFile.Mk(fname,
                            path, int
                            .Parse((string)material["id"]), DownloadFile_state
                            .MkDownload());
                        files.Add(id, file);
    extCommands.Add(ExtCommand.MkDownload(ExtCommanddownload.Mk(file,
                            function.getNetLogin(stan))));
                    }
                    else
                    {
                        // A known file still in the download state also keeps the schedule from
                        // starting.
                        if (files[id].GetState().IsDownload())
                        {
                ready_file = false;
                        }
                    }
                }
                // RSS materials do not affect readiness: a known rss.txt is requested again each
                // time, and a new one is created from plik0 with an empty RSS state.
                if ((string)material["typ_pliku"] == "rss")
                {
                    string rssKey = (string)material["id"] + "\\rss.txt";
                    if (files.ContainsKey(rssKey))
                    {
                        extCommands.Add(ExtCommand.MkDownload(ExtCommanddownload
                            .Mk(files[rssKey], function.getNetLogin(stan))));
                        continue;
                    }
                    string dir = function.getUserDir(stan);
                    string path = dir + "\\materials\\" + (string)material[
                        "id"] + "\\rss.txt";
                    DownloadFile file = DownloadFile.Mk(material
                        ["plik0"], path, int.Parse(material["id"]),
                        DownloadFile_state.MkRss(""));
                    files.Add(rssKey, file);
                    extCommands.Add(ExtCommand.MkDownload(ExtCommanddownload
                        .Mk(file, function.getNetLogin(stan))));
                }
            }
            State_run
run = stan.GetRun();
            play_files play_files = play_files.Mk(files);
            schedule_var play_schedule = play.GetSchedule();
            // The schedule is saved whether or not it starts now.
            extCommands.Add(ExtCommand.MkLoadsave(ExtCommandloadsave.MkSave(
                ExtCommandloadsavesave.MkSchedule(sche))));
            ScheduleIndex curent = play.GetIndex();
            // Example: with every file present and day equal to FormatDateForNet(time_now), the
            // schedule starts; otherwise the current index and play schedule stay as they were.
            if (ready_file && function.FormatDateForNet(time_now) == day)
            {
                Deb.print("dostalismy nowy harmonogram na dziś który można uruchomić "
                    , "I");
                curent = ScheduleIndex.MkNew();
                // A material timer is queued when nothing is scheduled yet or the current entity
                // is not content; the RSS timer below is queued whenever the schedule starts.
                if (!play.GetSchedule().IsSchedule())
                {
                    extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((
                        PTDDouble)0.001, function.getMaterialTimeNumber(ref
                        run))));
                }
                else
                {
                    if (!play.GetCurent().IsContent())
                    {
                extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((PTDDouble
                    )0.001, function.getMaterialTimeNumber(ref run))));
                    }
                }
                extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((PTDDouble
                    )0.001, function.getRssTimeNumber(ref run))));
                play_schedule = schedule_var.MkSchedule(sche);
            }
            play_next_schedules play_next_schedules = function
                .removeAllScheduleForDay(day, play.GetNext_schedules(), sche);
            // The same index value fills both index slots, while the current entity and the cache
            // carry over from the previous play.
            stan = State.Mk(run, stan.GetSetup(), stan.GetSetting(),
                State_schedule.MkPlay(play.Mk(curent, play.GetCurent(),
                play_files, play_next_schedules, curent, play_schedule, play
                .GetCache())));
            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                extCommands.ToArray()));
        }
    }
}
