/*
 * Applies load/save commands to the application state and returns the new state with the external
 * commands it produces. A load-all replaces setup and setting with the loaded ones and replays
 * every stored next schedule through ExecutePost.executeSchedule. On first start it also queues
 * the cabinets overlay, the background and four timers. An offline update adopts its setting only
 * when it is newer, replays its schedules, and rewrites each resulting download to read a byte
 * range of the offline source.
 */
using Calraro;
using Calraro.PTD;
using System.Collections.Generic;
using System.Web;

namespace TALVERIO.calraro
{
    internal class ExecuteLoadSave
    {
        // LoadSave
        public static CommandResult executeCommand(State stan, 
            CommandLoadSave command, long time_now)
        {
            List<ExtCommand> extCommands = new List<ExtCommand>();
            if (command.IsLoadAll())
            {
                CommandLoadSaveloadAll load = command.AsLoadAll();
                // Evaluated on the state before it is replaced below, so it records whether both
                // setup and setting were still in their start variant before this load.
                bool schedule_start = false;
                if (stan.GetSetup().IsStart() && stan.GetSetting().IsStart())
                {
                    schedule_start = true;
                }
                // Run and schedule are kept from the current state; only setup and setting come
                // from the load.
                stan = State.Mk(stan.GetRun(), State_setup.MkSetup(load
                    .GetSetup()), Setting_var.MkSetting(load.GetSetting()),
                    stan.GetSchedule());
                // Each schedule runs against the state left by the previous one, and their
                // external commands are collected in order.
                foreach (schedule sche in load.GetPlay().GetNext_schedules ())
                {
                    CommandResult res = ExecutePost.executeSchedule(stan
                        , sche, time_now);
                    stan = res.GetState();
                    foreach (ExtCommand ext in res.GetExtCommands())
                    {
                        extCommands.Add(ext);
                    }
                }
                if (schedule_start)
                {
                    extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe
                        .MkCabinets(ExtCommandpipecabinets.Mk(stan
                        .GetSetting().AsSetting().GetCabinets(), function
                        .getViewSize(stan.GetSetting().AsSetting()),
                        1.0))));
                    extCommands.Add(ExtCommand.MkForm(ExtCommandform
                        .MkBackgroud(function.getViewSize(stan.GetSetting()
                        .AsSetting()))));
                    // The timers are queued only on that first start, with values 0.01, 2, 5 and 1
                    // for schedule, active, statistic and setting.
                    extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((
                        PTDDouble)0.01, TypTimer.MkSchedule())));
                    extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((
                        PTDDouble)2, TypTimer.MkActive())));
                    extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((
                        PTDDouble)5, TypTimer.MkStatistic())));
                    extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk((
                        PTDDouble)1, TypTimer.MkSetting())));
                }
            }
            else
            {
                if (command.IsOffline())
                {
                    CommandLoadSaveoffline off = command.AsOffline();
                    Setting_var set = off.GetSetting();

                    Setting_var set_old = stan.GetSetting();

                    if (set.IsSetting())
                    {
                        // Adopted when no setting is held yet or compareTime puts the held time
                        // before the offline one; a missing held time sorts first, and equal times
                        // keep the current setting.
                        if (!set_old.IsSetting() || ExecutePost.compareTime(
                            set_old.AsSetting().GetTime(), set.AsSetting()
                            .GetTime()) < 0)
                        {
                            
                            stan = stan.SetSetting(set);
                            extCommands.Add(ExtCommand.MkLoadsave(ExtCommandloadsave
                                .MkSave(ExtCommandloadsavesave.MkSetting(set.AsSetting
                                ()))));
        Deb.print("Z aktualizacji OffLine mamy nowe ustawiania: " + set.AsSetting
            ());
                        }
                        else
                        {
                            Deb.print("w aktualizacji byly starsze ustawienia: "
                        + set.AsSetting().GetTime() + " niż mamy: " + set_old
                        .AsSetting().GetTime());
                        }
                    }
                    foreach (schedule sche in off.GetSchedules())
                    {
                        CommandResult res = ExecutePost.executeSchedule(stan
                            , sche, time_now);
                        stan = res.GetState();
                        foreach (ExtCommand ext in res.GetExtCommands())
                        {
                            if (ext.IsDownload())
                            {
                                string file_name = (string)ext.AsDownload().
                                    GetFile().GetSource();

                        // The source becomes "<offline source>;<offset>;<size>" from the file
                        // entry keyed by the original source, e.g. source S with offset 100 and
                        // size 20 gives "S;100;20".
                        file_name = (string)off.GetSource() + ";" + off
                            .GetFiles()[file_name].GetOffset() + ";" + off
                            .GetFiles()[file_name].GetSize();
                                extCommands.Add(ExtCommand.MkDownload(ext
                                    .AsDownload().SetFile(ext.AsDownload()
                                    .GetFile().SetSource(file_name))));
                                // Skips the add below so the original download command is not
                                // queued as well.
                                continue;
                            }
                            extCommands.Add(ext);
                        }
                    }
                }
                else
                {
        Deb.die("nie znana komenda ExecuteLoadSave: " + command);
                }
            }
            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                extCommands.ToArray()));
        }
    }
}
