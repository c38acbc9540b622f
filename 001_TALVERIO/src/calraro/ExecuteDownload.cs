/*
 * Applies a download status report to the immutable state and returns the new state together with
 * the external commands to run. A Ready file is stored in the play file map. If an upcoming
 * schedule for today then has every file it needs, it becomes the current schedule, and material
 * and RSS timers are requested. A Download report asks for a 60-second recheck timer, but only
 * while the stored entry for that file is still downloading. An Rss report stores the file and
 * sends a pipe command when the RSS text has changed for the entry now shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calraro.PTD;

namespace TALVERIO.calraro
{
    class ExecuteDownload
    {
        public static CommandResult executeCommand(State stan, DownloadFile command, long time_now)
        {
            List<ExtCommand> eRes = new List<ExtCommand>();

            if (command.GetState().IsReady())
            {
                State_run stan_run = stan.GetRun();

                // The key has the form id\file name, which is the same form isAllFileForSchedule
                // builds when it looks files up.
                string key = function.createFileKey(command);

                play play_var = stan.GetSchedule().AsPlay();
                play_files files = play_var.GetFiles();
                files = files.Put(key, command);
                play_var = play_var.SetFiles(files);
                stan = State.Mk(stan.GetRun(), stan.GetSetup(), stan.GetSetting(), State_schedule.MkPlay(play_var));

                // Today is formatted as a local yyyy-MM-dd date and matched against each upcoming
                // schedule's day; the first match is taken.
                schedule_var newSchedule = getScheduleForDay(function.FormatDateForNet(time_now), play_var.GetNext_schedules());
                if (newSchedule.IsSchedule())
                {
                    // Switch only when every file the new schedule needs is present and none is
                    // still in the Download state.
                    if (isAllFileForSchedule(newSchedule.AsSchedule(), files))
                    {
                        Deb.print("JEST ostatni plik do nowego harmonogram na dziś który można uruchomić ", "I");
                        // Every upcoming schedule for today is dropped, including the one being
                        // started, because it is passed as the current schedule further down.
                        var plan_na_dziś = function.removeAllScheduleForDay(function.FormatDateForNet(time_now), play_var.GetNext_schedules());
                        // A material timer is requested only when nothing is playing, that is when
                        // there is no current schedule or no current content. The 0.001 s delay
                        // makes it fire almost at once. getMaterialTimeNumber also raises the
                        // counter in stan_run, so the timer carries the newest number.
                        if (!play_var.GetSchedule().IsSchedule())
                        {
                            eRes.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(0.001, function.getMaterialTimeNumber(ref stan_run))));
                        }
                        else if (!play_var.GetCurent().IsContent())
                        {
                            eRes.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(0.001, function.getMaterialTimeNumber(ref stan_run))));
                        }
                        // An RSS timer is requested on every switch and is numbered the same way
                        // through stan_run.
                        eRes.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(0.001, function.getRssTimeNumber(ref stan_run))));
                        // Both index arguments restart with MkNew. The current entity, files and
                        // cache carry over, today's upcoming schedules are removed, and
                        // newSchedule is passed as the schedule.
                        play_var = play.Mk(ScheduleIndex.MkNew(), play_var.GetCurent(), play_var.GetFiles(), plan_na_dziś, ScheduleIndex.MkNew(), newSchedule, play_var.GetCache());
                    }
                }
                else
                {
                    Deb.print("Nie ma harmonogramy na dziś ", "W");
                }

                // stan_run here carries any timer counters raised above, and play_var carries the
                // stored file.
                stan = State.Mk(stan_run, stan.GetSetup(), stan.GetSetting(), State_schedule.MkPlay(play_var));
            }
            else
                if (command.GetState().IsDownload()){
                    string key = function.createFileKey(command);

                    play play_var = stan.GetSchedule().AsPlay();
                    play_files files = play_var.GetFiles();

                    // An unknown key, or an entry already in another state, produces no command.
                    if (files.ContainsKey(key) && files[key].GetState().IsDownload())
                    {
                        // funkcja nie wie o czasie dlatego timer prosi o to
                        eRes.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((double)60, TypTimer.MkDownload(command))));

                    }
                }
                else if (command.GetState().IsRss())
                    {
                        play play_var = stan.GetSchedule().AsPlay();
                        play_files files = play_var.GetFiles();

                        string key = function.createFileKey(command);
                        // The stored entry is read before Put so that the previous RSS text can be
                        // compared further down.
                        var previous = files[key];
                        files = files.Put(key, command);
                        play_var = play_var.SetFiles(files);
                        stan = stan.SetSchedule(State_schedule.MkPlay(play_var));

                        // The pipe command needs four things: an RSS index is set, the index is
                        // inside the schedule's RSS list, that entry is content whose material id
                        // equals this file's id, and the new text differs from the stored text.
                        var rssIndex = play_var.GetRssIndex();

                        if (rssIndex.IsIndex())
                        {
                            int current = (int)rssIndex.AsIndex();

                            schedule harmonogram = play_var.GetSchedule().AsSchedule();

                            if (harmonogram.GetRss().Length > current)
                            {
                                var rss = harmonogram.GetRss()[current];

                                if (rss.IsContent() && (int)rss.AsContent().GetM() == (int)command.GetId())
                                {
                                    // The material is looked up in the schedule index under the
                                    // command's id converted to a string.
                                    material rssMaterial = harmonogram.GetIndex()[command.GetId().ToString()];

                                    if (previous.GetState().AsRss().ToString() != command.GetState().AsRss().ToString())
                                    {
                                        eRes.Add(ExtCommand.MkPipe(ExtCommandpipe.MkRss(ExtCommandpiperss.Mk(false,command.GetState().AsRss(), rss, rssMaterial))));
                                    }
                                }

                            }
                        }
                    }
                    else
                        Deb.die("nie znana komenda ExecuteDownload: " + command);

            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(eRes.ToArray()));
        }

        /// <summary>
        /// Returns false when any file of any material in the schedule's index is missing from the
        /// file map or is still in the Download state. A material with no files adds no checks, and
        /// an empty index gives true.
        /// </summary>
        public static Boolean isAllFileForSchedule(schedule s, play_files pf)
        {    
            schedule_index si = s.GetIndex();

            foreach(var k in si.ToImm().AsDict())
            {
                material mat = si[k.Key];
                var pliki = function.getFilesForMaterial(mat);
                foreach(var p in pliki)
                {
                    // The key must have the same form as createFileKey builds, or a downloaded
                    // file is never found here.
                    string path= (string)mat["id"] + "\\" + function.GetFileName(p);

                    if (!pf.ContainsKey(path))
                        return false;

                    if (pf[path].GetState().IsDownload())
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans the upcoming schedules in order with an exact comparison of day strings, and
        /// returns None when nothing matches; the date must therefore be in the same yyyy-MM-dd
        /// form.
        /// </summary>
        public static schedule_var getScheduleForDay(string date, play_next_schedules pns)
        {
            foreach(schedule s in pns){
                if((string)s.GetDay() == date){
                    return schedule_var.MkSchedule(s);
                }
            }
            return schedule_var.MkNone();
        }

    }
    
}
