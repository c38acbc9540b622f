/*
 * Sends collected statistics rows to the server and decides when the player should switch to a
 * better queued schedule. changeSchedule walks the next schedules and keeps the best one under
 * isBetter whose files are all present, resetting the play position when it changes. isBetter
 * ranks schedules by day relative to today and then by time.
 */
using Calraro;
using System;
using System.Collections.Generic;
using System.Web;

namespace TALVERIO.calraro
{
    internal class ExecuteStatistics
    {
        // Statistics
        public static CommandResult executeCommand(State stan, 
            Commandstatistics command, long time_now)
        {
            List<ExtCommand> extCommands = new List<ExtCommand>();
            State_run run = stan.GetRun();
            if (command.IsData())
            {
                Statistic_rows rows = command.AsData();
                function.sendPost(SendData.MkStatistic(SendDatastatistic.MkAdd
                    (rows)), ref run, extCommands, function.getNetLogin(stan));
            }
            else if (command.IsFirst())
            {
                // The first variant needs no action; the state is still rebuilt below.
                command.AsFirst();
            }
            else
            {
                Deb.die("nie znany wariant " + command);
            }
            // Rebuilt with run because sendPost may have updated it by reference.
            stan = State.Mk(run, stan.GetSetup(), stan.GetSetting(), stan
                .GetSchedule());
            return CommandResult.Mk(stan, CommandResult_extCommands.Mk(
                extCommands.ToArray()));
        }

        public static bool changeSchedule(ref State stan, long time_now)
        {
            if (!stan.GetSchedule().IsPlay())
            {
                Deb.die("executeSchedule - stan nie jest play" + stan);
                return false;
            }
            play play = stan.GetSchedule().AsPlay();
            schedule_var schedule = play.GetSchedule();
            string day = function.FormatDateForNet(time_now);
            bool updateSchedule = false;
            foreach (schedule next_sch in play.GetNext_schedules())
            {
                // Each candidate is compared with the best so far, so the loop ends holding the
                // best eligible schedule, not the first one found.
                if (isBetter(schedule, next_sch, day) && ExecuteDownload
                    .isAllFileForSchedule(next_sch, play.GetFiles()))
                {
                    updateSchedule = true;
                    schedule = schedule_var.MkSchedule(next_sch);
                }
            }
            if (updateSchedule)
            {
                // Switching resets both indices and the current entity to their empty values,
                // while files, next schedules and cache are kept.
                play = play.Mk(ScheduleIndex.MkNew(), entity.MkNone(), play
                    .GetFiles(), play.GetNext_schedules(), ScheduleIndex
                    .MkNew(), schedule, play.GetCache());
    Deb.print("Zmiana harmonogramu na lepszy: " + (string)schedule.AsSchedule()
                    .GetDay() + " time:" + schedule.AsSchedule().GetTime());
                stan = State.Mk(stan.GetRun(), stan.GetSetup(), stan.GetSetting
                    (), State_schedule.MkPlay(play));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Days are compared as strings. If the best is for today or earlier, a candidate for a
        /// future day, or for an earlier day than the best, loses. If the best is in the future, a
        /// candidate for a later day loses. With days A&lt;B&lt;C and today B: against best A,
        /// candidate B wins and candidate C loses.
        /// </summary>
        public static bool isBetter(schedule_var best, schedule s, string today)
        {
            if (!best.IsSchedule())
            {
                return true;
            }
            schedule schedule = best.AsSchedule();
            if (today.CompareTo((string)schedule.GetDay()) >= 0)
            {
                if (today.CompareTo((string)s.GetDay()) < 0)
                {
                    return false;
                }
                if (schedule.GetDay().ToString().CompareTo((string)s.GetDay()) > 0)
                {
                    return false;
                }
            }
            else
            {
                if (schedule.GetDay().ToString().CompareTo((string)s.GetDay()) < 0)
                {
                    return false;
                }
            }
            // On the same day the candidate needs a strictly newer time, so an identical schedule
            // never replaces itself.
            if (schedule.GetDay().ToString() == s.GetDay().ToString() &&
                ExecutePost.compareTime(s.GetTime(), schedule.GetTime()) <= 0)
            {
                return false;
            }
            return true;
        }
    }
}
