/*
 * Turns timer commands into a new immutable State plus a list of external commands: network posts,
 * timers, downloads, and pipe and form messages. executeCommand dispatches on the timer type. Most
 * branches post data and re-arm the same timer, while the RSS and material branches advance
 * playback through the current schedule. executeTimerMaterial keeps a cache queue whose head is
 * the item shown now and whose tail is the item preloaded for next; it uses getEntityIndexFromTime
 * and getCacheEntityForForm to pick and prepare that item. RSS and material timers carry a wait
 * number that must match the one stored in the run state, or they are ignored as stale.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;
using System.Linq;

using Newtonsoft.Json.Linq;

using TALVERIO.calraro;
using Calraro.PTD;


namespace TALVERIO.calraro {
  /// <summary>
  /// Holder of static helpers only; each method takes the current state and returns a new one with
  /// the commands to run, without keeping fields of its own.
  /// </summary>
  class ExecuteTimer {

    /// <summary>
    /// funkcja odtwarza komendy typy Timer w oparciu o stan aktualny i pnad stanu
    /// kazde polecenie Timera powinno być wykonane w pelni w trakcie pracy tej funkcji
    /// </summary>
    /// <param name="stan">aktualny stan</param>
    /// <param name="command">komenda Timer typy do wykonania</param>
    /// <param name="time_now">obeny czas w sekundach</param>
    public static CommandResult executeCommand(State stan, TypTimer command, long time_now) {
      // run is taken from the state and passed by ref to sendPost, which can change it and can
      // also add entries to extCommands.
      State_run run = stan.GetRun();

      List<ExtCommand> extCommands = new List<ExtCommand>();

      if (command.IsActive()) {
        SendData sendData = SendData.MkPing();
        function.sendPost(sendData, ref run, extCommands, function.getNetLogin(stan));
        // Each polling branch re-arms its own timer, so the ping repeats after a delay of 2 and
        // the statistic and setting posts after a delay of 5.
        extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(2, TypTimer.MkActive())));
      } else if (command.IsStatistic()) {
        SendData sendData = SendData.MkStatistic(SendDatastatistic.MkInfo());
        function.sendPost(sendData, ref run, extCommands, function.getNetLogin(stan));
        extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(5, TypTimer.MkStatistic())));
      } else if (command.IsSetting()) {
        SendData sendData = SendData.MkSetting(SendDatasetting.MkTime());
        function.sendPost(sendData, ref run, extCommands, function.getNetLogin(stan));
        extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(5, TypTimer.MkSetting())));
      } else if (command.IsSchedule()) {
        // Posts two schedule entries, one for today and one for the next day, each keyed by a date
        // string from FormatDateForNet.
        extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(5, TypTimer.MkSchedule())));
        // Both times stay None unless a schedule is playing, so the posts then carry the dates
        // without times.
        OptionalTime start = OptionalTime.MkNone();
        OptionalTime finish = OptionalTime.MkNone();
        String sDateNow = function.FormatDateForNet(time_now);
        String sDateNext = function.FormatDateForNet(function.addOneDay(time_now));
        if (stan.GetSchedule().IsPlay()) {
          play playing = stan.GetSchedule().AsPlay();
          // start is derived for today's date and finish for the next day's date, both relative to
          // time_now.
          start = function.getTimeForDay(sDateNow, playing, time_now);
          finish = function.getTimeForDay(sDateNext, playing, time_now);
        }
        SendData sendToday = SendData.MkSchedule(SendDataschedule.Mk(sDateNow, start));
        function.sendPost(sendToday, ref run, extCommands, function.getNetLogin(stan));
        SendData sendNextDay = SendData.MkSchedule(SendDataschedule.Mk(sDateNext, finish));
        function.sendPost(sendNextDay, ref run, extCommands, function.getNetLogin(stan));
      } else if (command.IsMaterial()) {
        return executeTimerMaterial(stan, command, time_now);
      } else if (command.IsRss()) {
        TimeNumber timeNumber = run.GetTimery().GetRss();
        // Only the RSS timer whose number equals the wait number stored in run is current; any
        // other is stale and is dropped without changing the state.
        if ((int)command.AsRss() != (int)timeNumber.AsWait()) {
          Deb.print("pominięcie Timera od Rss "+timeNumber.AsWait()+"  "+command.AsRss());
          return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
        }
        if (!stan.GetSchedule().IsPlay()) {
          Deb.die("odtważa Rss a nie ma harmonogramu");
          return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
        }
        // changeSchedule can replace the schedule in stan through ref, so player is read only
        // after it.
        ExecuteStatistics.changeSchedule(ref stan, time_now);
        play player = stan.GetSchedule().AsPlay();
        ScheduleIndex iRss = player.GetRssIndex();

        if (!player.GetSchedule().IsSchedule()) {
          Deb.die("odtważa Rss a nie ma harmonogramu");
          return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
        }
        schedule sch = player.GetSchedule().AsSchedule();
        //wybranie nowego elementu

        int index = 0;
        bool newFile = false;

        // With no RSS position yet, the position is found from the time of day by subtracting
        // entry durations from the seconds since the start of the day until the remainder turns
        // negative. Example: 100 seconds and entries of 60, 30 and 120 give 40, then 10, then
        // -110, so index is 2.
        if (iRss.IsNew()) {
          newFile = true;
          double secondsFromStart = function.getSecondFromStart(time_now);
          Deb.print("secondsFromStart:" + secondsFromStart + "s.GetRss().Length" + sch.GetRss().Length);
          foreach (rss_entity entry in sch.GetRss()) {
            if (entry.IsBlack()) {
              secondsFromStart -= (Double)entry.AsBlack();
            } else {
              secondsFromStart -= (Double)entry.AsContent().GetT();
            }
            if (secondsFromStart < 0) {
              break;
            } else {
              index++;
            }
          }
        } else {
          // Otherwise playback moves to the entry after the last one shown.
          index = (int)iRss.AsIndex() + 1;
        }

        //wybranie rss
        rss_entity rss = rss_entity.MkBlack(60);
        if (sch.GetRss().Length > index) {
          rss = sch.GetRss()[index];
        }
        iRss = ScheduleIndex.MkIndex(index);

        material mat = material.Mk(new Dictionary<String, PTDString>());
        double time_rss = 0;
        string key_file_old = "";
        if (rss.IsContent()) {
          time_rss = (Double)rss.AsContent().GetT();
          // A content entry names a material by number; the material's id forms the key
          // "<id>\rss.txt" into the player's file table, and that file is queued for download on
          // each tick.
          mat = sch.GetIndex()[rss.AsContent().GetM().ToString()];
          string newRssFile = (String)mat["id"] + "\\rss.txt";
          var rssFile = player.GetFiles()[newRssFile];
          extCommands.Add(ExtCommand.MkDownload(ExtCommanddownload.Mk(rssFile, function.getNetLogin(stan))));
          // The file state's RSS value becomes the key handed to the pipe; when it is empty, a
          // content entry is not piped.
          key_file_old = (String)rssFile.GetState().AsRss();
        } else {
          time_rss = (Double)rss.AsBlack();
        }

        // The same command is re-armed, so its wait number is unchanged and it stays current when
        // it fires after time_rss.
        extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(time_rss, command)));

        Deb.print("Odtwazanie nastepny rss: " + rss);
        if (rss.IsBlack() || key_file_old != "") {
          extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkRss(ExtCommandpiperss.Mk(newFile, key_file_old, rss, mat))));
        }

        // Only the new RSS index is stored back; the rest of the player is kept.
        stan = stan.SetSchedule(State_schedule.MkPlay(player.SetRssIndex(iRss)));
      } else if (command.IsFormKill()) {
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkKill(command.AsFormKill())));
      } else if (command.IsDownload()) {
        // This branch expects the schedule to be in the play state. A download is queued again
        // only if the file is known and still marked as downloading; otherwise the timer ends with
        // no effect.
        var key_file = function.createFileKey(command.AsDownload());
        play player = stan.GetSchedule().AsPlay();
        var files = player.GetFiles();
        if (files.ContainsKey(key_file)) {
          if (files[key_file].GetState().IsDownload()) {
            extCommands.Add(ExtCommand.MkDownload(ExtCommanddownload.Mk(command.AsDownload(), function.getNetLogin(stan))));
            Deb.print("ponowne zlecenie pobrania pliku: " + command.AsDownload());
          }
        }
      } else {
        Deb.die("nie znana komenda ExecuteTimer: " + command);
      }
      // run gathers the changes sendPost makes through ref and is written back once here. The
      // material branch returns earlier with its own state.
      stan = stan.SetRun(run);
      return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
    }

    /// <summary>
    /// Returns the configured brightness, gamma and contrast unchanged, and puts into level a
    /// factor found by linear interpolation over the month's points (hour, J), with J in percent.
    /// The last point is repeated one day earlier and the first one day later, so times before the
    /// first point or after the last interpolate across midnight. Example: points 06:00 at 50 and
    /// 18:00 at 100 give, at 12:00, (21600*50 + 21600*100) / 100 / 43200 = 0.75. With no points,
    /// level stays 1.
    /// </summary>
    private static ExtCommandpipebrightness getBrightness(Setting setting, long time_now, out double level) {
      PointMonth points = setting.GetPoints()[function.getSolarMonth(time_now)];
      Setting_brightness brightness = setting.GetBrightness();

      setting.GetCabinets();
      int bri = (int)brightness.GetBrightness();
      int con = (int)brightness.GetContrast();
      int gam = (int)brightness.GetGamma();
      level = 1;
      if (points.Length == 0) {
        return ExtCommandpipebrightness.Mk(bri, gam, con);
      }
      double secondFromStart = function.getSecondFromStart(time_now);
      var lpoints = new List<KeyValuePair<double, double>>();
      lpoints.Add(new KeyValuePair<double, double>(function.getSecondFromStart((String)points[points.Length - 1].GetHour()) - 86400, (Double)points[points.Length - 1].GetJ()));
      foreach (Point point in points) {
        lpoints.Add(new KeyValuePair<double, double>(function.getSecondFromStart((String)point.GetHour()), (Double)point.GetJ()));
      }
      lpoints.Add(new KeyValuePair<double, double>(function.getSecondFromStart((String)points[0].GetHour()) + 86400, (Double)points[0].GetJ()));

      for (int i = 0; i < lpoints.Count - 1; i++) {
        if (secondFromStart >= lpoints[i].Key) {
          if (secondFromStart <= lpoints[i + 1].Key) {
            // Each end is weighted by the distance to the other end; dividing by 100 turns the
            // percent into a factor.
            level = ((lpoints[i + 1].Key - secondFromStart) * lpoints[i].Value + (secondFromStart - lpoints[i].Key) * lpoints[i + 1].Value) / 100 / (lpoints[i + 1].Key - lpoints[i].Key);
            return ExtCommandpipebrightness.Mk(bri, gam, con);
          }
        }
      }
      // Reached when no interval contains the time, which can happen if the hours are not in
      // ascending order, since a descending step forms no interval.
      Deb.die("nie wybrano żadnego przedziału jasności w danym dniu");
      return ExtCommandpipebrightness.Mk(bri, gam, con);
    }

    /// <summary>
    /// Advances material playback by one step. cache[0] is played now, and one new item is built
    /// for the next entity and appended for preloading; a timer with a fresh wait number fires when
    /// the current item ends. Items removed from the cache go into create_cache and are killed and
    /// disposed afterwards. setup is passed through the counters getStatNumber and getUnicInt and
    /// is saved at the end.
    /// </summary>
    public static CommandResult executeTimerMaterial(State stan, TypTimer command, long time_now) {
      State_run run = stan.GetRun();

      List<ExtCommand> extCommands = new List<ExtCommand>();


      // Same stale-timer test as for RSS: the command's number must match the material wait number
      // in run.
      TimeNumber timeNumber = run.GetTimery().GetMaterial();
      if ((int)command.AsMaterial() != (int)timeNumber.AsWait()) {
        Deb.print("pominięcie Timera od Materiału " + timeNumber.AsWait() + "  " + command.AsMaterial());
        return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
      }

      if (!stan.GetSchedule().IsPlay()) {
        Deb.die("odtważa materiał a nie ma harmonogramu");
        return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
      }

      ExecuteStatistics.changeSchedule(ref stan, time_now);
      play player = stan.GetSchedule().AsPlay();

      if (!player.GetSchedule().IsSchedule()) {
        Deb.die("odtważa materiał a nie ma harmonogramu");
        return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
      }

      Setup setup = stan.GetSetup().AsSetup();
      Setting setting = stan.GetSetting().AsSetting();

      int index = 0;

      play_cache cache = player.GetCache();
      entity nextEntity = entity.MkNone();
      var create_cache = new List<Cache_entity>();
      //odczytanie nastepnego elementu do odtworzenia
      if (player.GetIndex().IsIndex()) {
        index = (int)player.GetIndex().AsIndex() + 1;
        if (index >= player.GetSchedule().AsSchedule().GetPl().Length) {
          Deb.print(index + "koniec harmonogramu ","W");
          nextEntity = entity.MkBlack(3);
        } else {
          nextEntity = player.GetSchedule().AsSchedule().GetPl()[index];
        }

        if(cache.Length>0){
          create_cache.Add(cache[0]);
          cache=cache.RemoveAt(0);
        }else{
          Deb.die("w cache nie bylo elementu");
        }
      } else {
        //dobranie elementu na podst czasu
        double secondsFromStart = 0;
        secondsFromStart = function.getSecondFromStart(time_now);

        //wymaganie by pierwszym elementem do wygenerowania był entity.content
        if (cache.Length > 0 && cache[0].GetEntity().IsContent()) {
          create_cache.Add(cache[0]);
          cache = cache.RemoveAt(0);
          //zrobienie black dla wolnych elementow w kolejce
          for (int i = 0; i < cache.Length; i++) {
            if (cache[i].GetEntity().IsBlack()) {
              cache=cache.SetAt(i, cache[i].SetEntity(entity.MkBlack(3)));
              secondsFromStart+=3;
            } else {
                secondsFromStart+=(Double)cache[i].GetMat().AsContent().GetLength();
            }
          }
        } else {
          // Otherwise only the head is kept and counted as 3 seconds, and everything after it is
          // dropped.
          secondsFromStart+=3;
          //wywalenie wszystkich wpisów
          while (cache.Length > 1) {
            create_cache.Add(cache[1]);
            cache = cache.RemoveAt(1);
          }
          //dodanie pustego jezeli nie ma wpisu
          if (cache.Length == 0) {
            // Placeholder with id -1 and a None entity gives the queue a head; a None head sends
            // no play commands, waits 3, and is skipped at disposal.
            cache = cache.Append(Cache_entity.Mk(-1, entity.MkNone(), Cache_entity_mat.MkBlack( Coordinate.Mk(0,0))));
          } else if (cache[0].GetEntity().IsBlack()) {
            cache=cache.SetAt(0,cache[0].SetEntity(entity.MkBlack(3)));
          }
        }
        // On return secondsFromStart holds minus the time left in the chosen entity. Example: a
        // playlist of black 10 and content 20 at 25 seconds gives index 1 and -5, so 5 seconds of
        // it remain.
        index = getEntityIndexFromTime(player, ref secondsFromStart);
        nextEntity = player.GetSchedule().AsSchedule().GetPl()[index];
        //ograniczenie gdy poza czasem harmonogramu
        if (secondsFromStart>-3) {
          secondsFromStart=-3;
        }
        // A black entity is cut to the time left in its slot, so the following content starts on
        // schedule.
        if (nextEntity.IsBlack()) {
          nextEntity=entity.MkBlack(-secondsFromStart);
        }
      }
      //wysłanie Timera, Play,Statistic
      Cache_entity current = cache[0];
      if (current.GetEntity().IsContent()) {
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkPlay(current.GetUnic_id())));
        entitycontent ec = current.GetEntity().AsContent();
        // getStatNumber and getUnicInt return the updated setup through out, and that setup is
        // saved and stored in the new state, so the counters it holds carry over to the next tick.
        int st_number = function.getStatNumber(setup, out setup);
        int st_max_serwer = function.getMaxSerwerNumber(setup);
        // The statistics row records L, the stat number, time_now as text and M, sent together
        // with the maximum server number.
        extCommands.Add(ExtCommand.MkStatistics(ExtCommandstatistics.MkAdd(ExtCommandstatisticsadd.Mk(Statistic_row.Mk( ec.GetL(),st_number, time_now.ToString(), ec.GetM()),st_max_serwer))));

        double level;
        // The brightness values go out as configured; level only reaches the cabinets command.
        var brightness = getBrightness(setting, time_now,  out level);
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkBrightness(brightness )));
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkCabinets(ExtCommandpipecabinets.Mk(setting.GetCabinets(), current.GetMat().AsContent().GetInfo().GetBlack(), level))));
        // Audio is looked up by the entity's L value as a string key and is sent only if present.
        if (player.GetSchedule().AsSchedule().GetAudio().ContainsKey(ec.GetL().ToString())) {
          extCommands.Add(ExtCommand.MkForm(ExtCommandform.MkAudio(player.GetSchedule().AsSchedule().GetAudio()[ec.GetL().ToString()])));
        }
        extCommands.Add(ExtCommand.MkForm(ExtCommandform.MkBackgroud(current.GetMat().AsContent().GetInfo().GetBlack())));
      } else if (current.GetEntity().IsBlack()) {
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkPlay(current.GetUnic_id())));
        // Black items use fixed values of 127 and a level of 1 instead of the time-of-day curve.
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkBrightness(ExtCommandpipebrightness.Mk(127, 127, 127))));
        extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkCabinets(ExtCommandpipecabinets.Mk(setting.GetCabinets(),current.GetMat().AsBlack(), 1))));
        extCommands.Add(ExtCommand.MkForm(ExtCommandform.MkBackgroud(current.GetMat().AsBlack())));
      }

      //wybranie nastepnego elementu i wysłanie do Form
      int unicInt = function.getUnicInt(setup, out setup);

      // The new item is appended at the tail and loaded through the pipe now, ahead of its turn.
      var create_item = ExecuteTimer.getCacheEntityForForm(player, nextEntity, setting, unicInt);
      cache =cache.Append(create_item);
      extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkLoad(create_item)));



      // Stores the new position and the current head's entity; files, next schedules, RSS index
      // and schedule are carried over.
      player = play.Mk(
              ScheduleIndex.MkIndex(index),
              current.GetEntity(),
              player.GetFiles(),
              player.GetNext_schedules(),
              player.GetRssIndex(),
              player.GetSchedule(),
              cache
              );

      double time = 0;
      // The timer waits as long as the current item: the black value, the material length, or 3
      // for the None placeholder.
      if (current.GetEntity().IsBlack()) {
        time = (Double)current.GetEntity().AsBlack();
      } else if (current.GetEntity().IsContent()) {
        time = (Double)current.GetMat().AsContent().GetLength();
      } else {
        time = 3;
      }
      Deb.print("przerwa: " + time);
      // getMaterialTimeNumber updates the wait number in run through ref, so earlier material
      // timers are skipped at the check above.
      extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(time, function.getMaterialTimeNumber(ref run))));

      // Each dropped item gets a kill timer after 1 and a dispose pipe command; the None
      // placeholder is skipped.
      foreach (var old in create_cache) {
        if (!old.GetEntity().IsNone()) {
          extCommands.Add(ExtCommand.MkTimer(ExtCommandtimer.Mk(1, TypTimer.MkFormKill(old.GetUnic_id()))));
          extCommands.Add(ExtCommand.MkPipe(ExtCommandpipe.MkDispose(old.GetUnic_id())));
        }
      }

      extCommands.Add(ExtCommand.MkLoadsave(ExtCommandloadsave.MkSave(ExtCommandloadsavesave.MkSetup(setup))));

      // The setting is kept as is; run, setup and player are the updated ones.
      stan = State.Mk(
               run,
                State_setup.MkSetup(setup),
                stan.GetSetting(),
                State_schedule.MkPlay(player));

      Deb.print("Odtważanie następnego materiału: " + cache[0] + " dlugosc: " + time + " catch: " + cache.Length,"I");
      return CommandResult.Mk(stan, CommandResult_extCommands.Mk(extCommands.ToArray()));
    }

    public static play moveMaterialToCurent(play p, long time_now) {
      return null;
    }

    /// <summary>
    /// Walks the playlist subtracting each entity's length: a black by its value, content by the
    /// material's "czas_trwania" parsed with Common.getFloat. It stops at the first entity during
    /// which the remainder turns negative and hands the remainder back through ref. If the day
    /// outlasts the playlist, the last index is returned and the remainder stays non-negative.
    /// </summary>
    public static int getEntityIndexFromTime(play p, ref double secondsFromStart) {
      schedule sched = p.GetSchedule().AsSchedule();

      int index = 0;
      foreach (entity entry in sched.GetPl()) {
        if (entry.IsBlack()) {
          secondsFromStart = secondsFromStart - (Double)entry.AsBlack();
        } else if (entry.IsContent()) {
          int numer_materialu = (int)entry.AsContent().GetM();
          material material = sched.GetIndex()[numer_materialu.ToString()];
          string time_str = (String)material["czas_trwania"];
          double time_mat = Common.getFloat(time_str);
          secondsFromStart = secondsFromStart - time_mat;
        } else {
          Deb.die("nie właściwy element LD");
        }
        if (secondsFromStart < 0) {
          break;
        }
        index++;
      }

      if (index >= sched.GetPl().Length) {
        Deb.print("za krótki harmonogram w stosunku do długości dnia"+secondsFromStart,"W");
        return sched.GetPl().Length - 1;
      } else {
        return index;
      }
    }


    /// <summary>
    /// Builds the cache item for an entity. Coordinates are in (height, width) order: X is the
    /// height and Y the width. A black entity gets only the screen size. A content entity looks up
    /// its material by M and gets a file, a view rectangle, the length from "czas_trwania" and the
    /// file type.
    /// </summary>
    public static Cache_entity getCacheEntityForForm(play p, entity e, Setting sett,int unicInt) {
      //określenie schedule i material

      Coordinate viewsize = function.getViewSize(sett);
      // The "dopasowanie_kontentu" setting is a percent; 10 becomes 0.1 and enlarges the fitted
      // side by 10 percent.
      double percent = Common.getFloat(sett.GetInfo()["dopasowanie_kontentu"]) / 100;
      int scr_w = (int)viewsize.GetX();
      int scr_h = (int)viewsize.GetY();

      if (e.IsBlack()) {
        return Cache_entity.Mk(unicInt, e, Cache_entity_mat.MkBlack(Coordinate.Mk(scr_h,scr_w)));
      }
      entitycontent ec = e.AsContent();
      String plik = "";
      schedule sched = p.GetSchedule().AsSchedule();
      material mat = sched.GetIndex()[ec.GetM().ToString()];
      View_info view_info = View_info.Mk(Coordinate.Mk(scr_h, scr_w), Coordinate.Mk(0, 0), Coordinate.Mk(scr_h, scr_w));

      if ((String)mat["typ_pliku"] == "video"
        || (String)mat["typ_pliku"] == "image"
        || (String)mat["typ_pliku"] == "flash") {

        // Up to five variants, plik0 to plik4, are checked, and an empty name skips a variant. The
        // one whose width/height ratio is closest to the screen's, scored as |1 - ratio /
        // screenRatio|, wins. Example for 1920x1080: 1280x720 scores 0 and 1080x1920 about 0.68.
        // Any score below the starting 100 can win.
        int index = -1;
        double diff = 100;
        for (int i = 0; i < 5; i++) {
          if ((String)mat["plik" + i] != "") {
            double width = Common.getFloat(mat["szerokosc" + i]) / Common.getFloat(mat["wysokosc" + i]);
            double wdiff = 1 - width / ((double)scr_w / (double)scr_h);
            if (wdiff < 0) {
              wdiff = -wdiff;
            }
            if (diff > wdiff) {
              diff = wdiff;
              index = i;
            }
          }
        }

        if (index == -1) {
          Deb.die("Nie ma pliku do wyboru" + viewsize + " - " + mat);
        }

        /*  ograniczanie
         */
        double originalWdivH = Common.getFloat(mat["szerokosc" + index]) / Common.getFloat(mat["wysokosc" + index]);
        // A narrower source fills the height and is centred horizontally; a wider one fills the
        // width and is centred vertically. Example: 1920x1080 screen, 4:3 source, percent 0.1:
        // width 1080*1.333*1.1 = 1584 and left offset (1920-1584)/2 = 168. The enlarged side is
        // capped at the screen size.
        if (originalWdivH < (double)scr_w / (double)scr_h) {
          Coordinate crop = Coordinate.Mk(scr_h, (int)(scr_h * originalWdivH * (1 + percent)));
          if ((int)crop.GetY() > scr_w) {
            crop = crop.SetY(scr_w);
          }
          view_info = View_info.Mk(Coordinate.Mk(scr_h, scr_w), Coordinate.Mk(0, (scr_w - (int)crop.GetY()) / 2), crop);
        } else {
          Coordinate crop = Coordinate.Mk((int)(scr_w / originalWdivH * (1 + percent)), scr_w);
          if ((int)crop.GetX() > scr_h) {
            crop = crop.SetX(scr_h);
          }
          view_info = View_info.Mk(Coordinate.Mk(scr_h, scr_w), Coordinate.Mk((scr_h - (int)crop.GetX()) / 2, 0), crop);

        }

        // The file key is the material id, a backslash and the file name; its destination in the
        // player's file table is the path that is played.
        String key_file = (String)mat["id"] + "\\" + function.GetFileName(mat["plik" + index]);
        plik = (String)p.GetFiles()[key_file].GetDest();
      } else if ((String)mat["typ_pliku"] == "www") {
        // Web material uses the plik0 value itself as the target, with the full-screen view.
        plik = (String)mat["plik0"];
        view_info = View_info.Mk(Coordinate.Mk(scr_h, scr_w), Coordinate.Mk(0, 0), Coordinate.Mk(scr_h, scr_w));
      } else if ((String)mat["typ_pliku"] == "ppt") {
        // A presentation uses the destination of its plik0 file from the file table and the full
        // screen.
        String key_file = (String)mat["id"] + "\\" + function.GetFileName(mat["plik0"]);
        plik = (String)p.GetFiles()[key_file].GetDest();
        view_info = View_info.Mk(Coordinate.Mk(scr_h, scr_w), Coordinate.Mk(0, 0), Coordinate.Mk(scr_h, scr_w));
      } else {
        Deb.die("nie właściwy typ materiału");
      }

      Deb.print("wybrano plik:" + plik + " o vi: " + view_info);

      Cache_mat cache_material = Cache_mat.Mk(plik, view_info, Common.getFloat(mat["czas_trwania"]), mat["typ_pliku"]);

      Cache_entity_mat cm=Cache_entity_mat.MkContent(cache_material);

      return Cache_entity.Mk(unicInt, e, cm);
    }
  }

}
