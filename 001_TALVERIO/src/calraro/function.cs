/*
 * Helpers shared by the command handlers: time conversions between Unix seconds and local dates,
 * keys and file lists for downloaded material, schedule lookups, counters kept in Setup and in the
 * run state, and queuing of outgoing posts. The state values are immutable, so a change comes back
 * either as a return value or through a ref or out parameter, and the caller must store it for the
 * change to last. Times are seconds since 1970-01-01 UTC; they are converted to local time before
 * a date or an hour is taken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calraro.PTD;

namespace TALVERIO.calraro
{
    class function
    {
        public static string GetFileName(string name)
        {
            return Path.GetFileName(name);
        }

        /// <summary>
        /// Builds key=value pairs joined with '&amp;', each key and value escaped as form data.
        /// </summary>
        public static string encodeDictToUrl(Login dict)
        {
            string result = "";
            bool first = true;
            foreach (var entry in dict.ToImm().AsDict())
            {
                if (!first)
                    result += "&";

                // Uri.EscapeDataString percent-encodes '&', '=' and spaces inside keys and values,
                // so a value cannot split a pair. Pairs appear in the dictionary's enumeration
                // order.
                result += Uri.EscapeDataString(entry.Key) + "=" + Uri.EscapeDataString(entry.Value.AsString());
                first = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the month counted from 0, plus one in March and October from midnight of the
        /// month's last Sunday onward. daysBack is minus the weekday of the last day. For example,
        /// a month ending on a Thursday gives -4, so the cutoff is the Sunday four days earlier,
        /// and a month ending on a Sunday gives 0. daysBack is never positive, so the check below
        /// never changes it.
        /// </summary>
        public static int getSolarMonth(long time_now)
        {
            DateTime data_now = Convert2DataTime(time_now);
            int solarMonth = data_now.Month - 1;
            DateTime last_day = new DateTime(data_now.Year, data_now.Month, 1).AddMonths(1).AddDays(-1);
            DayOfWeek dayOfWeek = last_day.DayOfWeek;

            int daysBack = -(int)dayOfWeek;
            if (daysBack > 0) daysBack -= 7;
            if (data_now.Month == 3 || data_now.Month == 10)
            {
                if (data_now >= last_day.AddDays(daysBack))
                {
                    solarMonth++;
                }
            }

            return solarMonth;
        }


        public static string FormatDateForNet(long time_now)
        {
            var data_now = Convert2DataTime(time_now);

            // Month and day are padded to two digits, so day 5 of month 3 gives year-03-05.
            return data_now.Year + "-" + (data_now.Month < 10 ? "0" + data_now.Month.ToString() : data_now.Month.ToString())
                               + "-" + (data_now.Day < 10 ? "0" + data_now.Day.ToString() : data_now.Day.ToString());
        }

        public static DateTime Convert2DataTime(long time_now)
        {
            var epoc_time = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            // The epoch value has an unspecified kind, which ToLocalTime treats as UTC.
            return epoc_time.AddSeconds(time_now).ToLocalTime();

        }

        public static double getSecondFromStart(long time_now)
        {
            var epoc_time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            var data_now = epoc_time.AddSeconds(time_now).ToLocalTime();

            // Seconds since local midnight; for example 13:05:09 gives 46800 + 300 + 9 = 47109.
            return data_now.Hour * 60.0 * 60 + data_now.Minute * 60 + data_now.Second;
        }

        public static double getSecondFromStart(string hour)
        {
            string[] spl = hour.Split(':');
            // Parses H:M:S onto the same scale as the overload above. Fewer than three parts, or a
            // part that is not a number, throws an exception.
            return int.Parse(spl[0]) * 60.0 * 60 + int.Parse(spl[1]) * 60 + int.Parse(spl[2]);
        }

        public static long ConvertToTimestamp(DateTime value)
        {
            // Inverse of Convert2DataTime, rounded to whole seconds; ToUniversalTime treats a
            // value of unspecified kind as local.
            return (long)Math.Round((value.ToUniversalTime() -
                                new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        public static long addOneDay(long dt)
        {
            return dt + 86400L;
        }
        /// <summary>
        /// Szuka odpowiedniego rekordu o ustalonej dacie, jeśli
        /// nie znajdzie rekordu wybiera najpóźniejszy dostępny czas
        /// </summary>
        /// <param name="date"></param>
        /// <param name="player"></param>
        /// <param name="time_now"></param>
        /// <returns></returns>
        public static OptionalTime getTimeForDay(string date, play player, long time_now)
        {
            //sprawdzenie czy jest na dziś czas
            OptionalTime time = OptionalTime.MkNone();
            // Starts from the current schedule's time when its day matches, then keeps whichever
            // matching upcoming time compares greater as a string. When no schedule matches, the
            // result stays None.
            if (player.GetSchedule().IsSchedule() && date == (string)player.GetSchedule().AsSchedule().GetDay())
                time = player.GetSchedule().AsSchedule().GetTime();

            foreach (schedule s in player.GetNext_schedules())
            {
                if ((string)s.GetDay() == date)
                {
                    if (time.IsNone() || time.AsOld().ToString().CompareTo((string)s.GetTime().AsOld())<0)
                        time = s.GetTime();
                }
            }

            return time;
        }

        public static string createFileKey(DownloadFile file)
        {
            // RSS entries always use the fixed name rss.txt under the id, and other files use the
            // file name of their destination. Two destinations with the same file name under one
            // id therefore share a key.
            if (file.GetState().IsRss())
            {
                return file.GetId() + "\\rss.txt";
            }
            return file.GetId() + "\\" + Path.GetFileName((string)file.GetDest());
        }

        /// <summary>
        /// Zwraca wszystkie pliki do pobrania. musi być tu rozpisane na indywidualne warianty w zależności jaki jest 
        /// rodzaj pliku.
        /// </summary>
        /// <param name="ma"></param>
        /// <returns></returns>
        public static List<string> getFilesForMaterial(material ma)
        {
            List<string> res = new List<string>();
            // For video, image and flash, the non-empty fields plik0 to plik4 are taken. For ppt
            // only plik0 is taken, even when it is empty. Any other type gives an empty list,
            // which isAllFileForSchedule treats as complete.
            if ((string)ma["typ_pliku"] == "video" || (string)ma["typ_pliku"] == "image" || (string)ma["typ_pliku"] == "flash")
            {
                for (int i = 0; i < 5; i++)
                {
                    if ((string)ma["plik" + i] != "")
                        res.Add((string)ma["plik" + i]);
                }
            }
            if ((string)ma["typ_pliku"] == "ppt")
            {
                res.Add((string)ma["plik0"]);
            }

            return res;
        }

        public static play_next_schedules removeAllScheduleForDay(string date, play_next_schedules schedules, schedule s=null)
        {
            int i = 0;
            // i moves forward only when an entry is kept, so after a removal the same position is
            // checked again.
            while (i < schedules.Length)
            {
                if ((string)schedules[i].GetDay() == date)
                {
                    schedules=schedules.RemoveAt(i);
                }
                else i++;
            }

            // When s is given, it is appended after the removal, so it becomes the only schedule
            // left for its day if its day equals date.
            if (s != null) schedules = schedules.Append(s);

            return schedules;
        }

        public static Login getNetLogin(State stan)
        {
            return stan.GetSetting().AsSetting().GetLogin();
        }

        public static Coordinate getViewSize(Setting sett)
        {
            return sett.GetSize();
        }

        public static entity getCurentMaterial(play p)
        {
            return p.GetCurent();
        }

        public static entity getNextMaterial(play p)
        {
            int i=0;

            // The entry after the current index in the schedule's playlist is returned. With no
            // index, or past the end of the list, entity.MkBlack(1) is returned instead.
            if (p.GetIndex().IsIndex())
            {
                i=(int)p.GetIndex().AsIndex() + 1;
            }
            else
                return entity.MkBlack(1);

            if (p.GetSchedule().AsSchedule().GetPl().Length <= i)
                return entity.MkBlack(1);

            return p.GetSchedule().AsSchedule().GetPl()[i];
        }

        public static int getStatNumber(Setup s, out Setup updated)
        {
            // The current number is returned and updated receives a Setup with it raised by one.
            // The caller must keep updated, or the same number is handed out again.
            updated = Setup.Mk(Setup_numbers.Mk((int)s.GetNumbers().GetStat() + 1, s.GetNumbers().GetServStat(), s.GetNumbers().GetUnicInt()),s.GetUserDir());
            return (int)s.GetNumbers().GetStat();
        }

        public static int getMaxSerwerNumber(Setup s)
        {
            return (int)s.GetNumbers().GetServStat();
        }

        public static Setup setMaxSerwerNumber(ref Setup s, int max)
        {
            // Only raises the stored server count; a smaller or equal max leaves it as it is.
            if((int)s.GetNumbers().GetServStat()<max)
                s=s.SetNumbers(s.GetNumbers().SetServStat(max));
            return s;
        }

        public static int getUnicInt(Setup s, out Setup updated)
        {
            updated = Setup.Mk(Setup_numbers.Mk(s.GetNumbers().GetStat(), s.GetNumbers().GetServStat(), (int)s.GetNumbers().GetUnicInt() + 1),s.GetUserDir());
            return (int)s.GetNumbers().GetUnicInt();
        }

        public static TypTimer getMaterialTimeNumber(ref State_run s)
        {
            int number=0;
            // The counter starts from 0 when it is not in the Wait state. For example, Wait 4
            // becomes Wait 5 and the call returns Material 5, while the first call ever returns
            // Material 1.
            if (s.GetTimery().GetMaterial().IsWait())
                number=(int)s.GetTimery().GetMaterial().AsWait();

            s = s.SetTimery(s.GetTimery().SetMaterial(TimeNumber.MkWait(number + 1)));
            return TypTimer.MkMaterial(number + 1);
        }

        public static TypTimer getRssTimeNumber(ref State_run s)
        {
            int number = 0;
            if (s.GetTimery().GetRss().IsWait())
                number = (int)s.GetTimery().GetRss().AsWait();

            s = s.SetTimery(s.GetTimery().SetRss(TimeNumber.MkWait(number + 1)));
            return TypTimer.MkRss(number + 1);
        }

        /// <summary>
        /// Uwaga że pośrednio run_timer jest zmieniany.
        /// </summary>
        /// <param name="sd"></param>
        /// <param name="run"></param>
        /// <param name="extCommands"></param>
        /// <param name="login"></param>
        public static void sendPost(SendData sd, ref State_run run, List<ExtCommand> extCommands, Login login)
        {
            List<SendData> queued = new List<SendData>();
            var previous = run.GetPost_queue();
            // At most one entry of each type waits for the same purpose. Setting Get replaces a
            // waiting Time, and Statistic Add replaces a waiting Info; the first entry is the one
            // in flight and stays until its reply.
            foreach (SendData send in run.GetPost_queue())
            {
                queued.Add(send);
                // Entries of another type are kept as they are. For the same type, anything other
                // than the two replacements returns with no change, since it is already waiting.
                // The one exception is a schedule request with a different date, which the loop
                // passes over.
                if (sd.ToImm().Type == send.ToImm().Type)
                {
                    if (sd.IsSetting() && sd.AsSetting().IsGet() && send.AsSetting().IsTime())
                    {
                        if (queued.Count > 1) queued.Remove(send);
                    }
                    else
                        if (sd.IsStatistic() && sd.AsStatistic().IsAdd() && send.AsStatistic().IsInfo())
                        {
                            if (queued.Count > 1) queued.Remove(send);
                        }
                        else
                            if (!sd.IsSchedule() || sd.AsSchedule().GetDate().ToString() == send.AsSchedule().GetDate().ToString())
                            {
                                return;
                            }
                }
            }
            queued.Add(sd);
            // The timers are kept and only the queue is replaced; the new run reaches the caller
            // through ref.
            run = State_run.Mk(run.GetTimery(), PostQueue.Mk(queued.ToArray()));

            // A post is sent at once only when the queue was empty before this call; otherwise sd
            // just waits in the queue.
            if(previous.Length==0)
                extCommands.Add(ExtCommand.MkPost(ExtCommandpost.Mk(sd, login)));
        }

        /// <summary>
        /// Pobranie lokalizacji pamięci lokalnej
        /// </summary>
        /// <param name="stan"></param>
        /// <returns></returns>
        public static string getUserDir(State stan)
        {
            return (string)stan.GetSetup().AsSetup().GetUserDir();
        }

        public static string getNameForType<T>(T n)
        {
            // The checks use the runtime type of n. Any other type goes to Deb.die, and an empty
            // string is returned after it.
            if (n is State_schedule)
                return "schedule";
            else
                if (n is Setting_var)
                    return "setting";
                else
                    if (n is State_setup)
                        return "setup";
                    else
                        if (n is State_run)
                            return "run";

            Deb.die("nie właściwy argument");
            return "";
        }
    }
}
