extern alias player;
using System;
using System.Collections.Generic;
using System.Linq;
using Calraro.PTD;
using Xunit;
using Disp = player::TALVERIO.calraro.calraro;
using Fn = player::TALVERIO.calraro.function;

namespace TALVERIO.Tests
{
    /// <summary>The player's jobs through its dispatcher step, as Dispatcher.Run drives it.</summary>
    public class PlayerTests
    {
        const string Server = "http://127.0.0.1:1";
        const string ScheduleJson = @"{""time"": ""2026-12-01 10:00:00"",
            ""index"": [{""id"": ""11"", ""typ_pliku"": ""image"", ""czas_trwania"": ""8"", ""plik0"": ""image.png"", ""szerokosc0"": ""320"", ""wysokosc0"": ""240"", ""plik1"": """", ""plik2"": """", ""plik3"": """", ""plik4"": """"},
                        {""id"": ""14"", ""typ_pliku"": ""rss"", ""czas_trwania"": ""20"", ""plik0"": ""http://127.0.0.1:1/rss.xml""}],
            ""pl"": [{""l"": 1, ""m"": 11}, -4, {""l"": 2, ""m"": 11}],
            ""rss"": [{""l"": 3, ""m"": 14, ""t"": 20}],
            ""glosnosc"": {""1"": 0.5}}";

        readonly long now = Fn.ConvertToTimestamp(DateTime.Today.AddSeconds(2));
        readonly string today = DateTime.Today.ToString("yyyy-MM-dd");
        readonly Setting setting = Common.json2settings(Registered.SettingsJson(Server)).AsSetting();
        State state = State.Mk(State_run.Mk(State_run_timery.Mk(TimeNumber.MkNone(), TimeNumber.MkNone()), PostQueue.Mk(new SendData[0])),
            State_setup.MkStart(), Setting_var.MkStart(), State_schedule.MkStart());

        List<ExtCommand> Step(Command command)
        {
            var result = Disp.executeCommand(state, command, now);
            state = result.GetState();
            var list = new List<ExtCommand>();
            for (int i = 0; i < result.GetExtCommands().ToImm().AsArray().Count; i++) list.Add(result.GetExtCommands()[i]);
            return list;
        }

        List<ExtCommand> Loaded()
        {
            var setup = Setup.Mk(Setup_numbers.Mk(5, 5, 0), "/appdata/TALVERIO");
            var played = TALVERIO.play.Mk(ScheduleIndex.MkNew(), entity.MkNone(), play_files.Mk(new Dictionary<string, DownloadFile>()),
                play_next_schedules.Mk(new schedule[0]), ScheduleIndex.MkNew(), schedule_var.MkNone(), play_cache.Mk(new Cache_entity[0]));
            return Step(Command.MkLoadSave(CommandLoadSave.MkLoadAll(CommandLoadSaveloadAll.Mk(setup, setting, played))));
        }

        List<ExtCommand> Reply(RespData data)
        {
            return Step(Command.MkPost(Commandpost.Mk(data, setting.GetLogin())));
        }

        List<ExtCommand> Scheduled()
        {
            Loaded();
            return Reply(RespData.MkSchedule(Common.json2schedule(ScheduleJson, today)));
        }

        List<ExtCommand> AllDownloaded()
        {
            var image = Scheduled().Where(c => c.IsDownload()).Select(c => c.AsDownload().GetFile()).Single(f => f.GetState().IsDownload());
            return Step(Command.MkDownload(image.SetState(DownloadFile_state.MkReady())));
        }

        static TypTimer TimerOf(List<ExtCommand> commands, Func<TypTimer, bool> kind)
        {
            return commands.Where(c => c.IsTimer()).Select(c => c.AsTimer().GetTyp()).First(kind);
        }

        static List<ExtCommandpipe> Pipes(List<ExtCommand> commands)
        {
            return commands.Where(c => c.IsPipe()).Select(c => c.AsPipe()).ToList();
        }

        [Fact]
        public void StartLoadsTheSavedState()
        {
            var commands = Step(Command.MkStart(Commandstart.MkForm()));
            Assert.True(commands.Single().AsLoadsave().AsLoad().IsAll());
        }

        [Fact]
        public void LoadedStateOpensTheBackgroundAndStartsTheTimers()
        {
            var commands = Loaded();
            var size = commands.Single(c => c.IsForm()).AsForm().AsBackgroud();
            Assert.Equal(320, (int)size.GetX());
            Assert.Equal(240, (int)size.GetY());
            Assert.Single(Pipes(commands), p => p.IsCabinets());
            var timers = commands.Where(c => c.IsTimer()).Select(c => c.AsTimer().GetTyp()).ToList();
            Assert.True(timers.Any(t => t.IsSchedule()) && timers.Any(t => t.IsActive()) && timers.Any(t => t.IsStatistic()) && timers.Any(t => t.IsSetting()));
        }

        [Fact]
        public void NewerScheduleIsSavedAndItsFilesQueued()
        {
            var commands = Scheduled();
            var files = commands.Where(c => c.IsDownload()).Select(c => c.AsDownload().GetFile()).ToList();
            Assert.Equal(@"/appdata/TALVERIO\materials\11\image.png", (string)files.Single(f => f.GetState().IsDownload()).GetDest());
            Assert.Equal("http://127.0.0.1:1/rss.xml", (string)files.Single(f => f.GetState().IsRss()).GetSource());
            Assert.True(commands.Single(c => c.IsLoadsave()).AsLoadsave().AsSave().IsSchedule());
        }

        [Fact]
        public void SameOrNoScheduleChangesNothing()
        {
            Scheduled();
            Assert.Empty(Reply(RespData.MkSchedule(Common.json2schedule(ScheduleJson, today))));
            Assert.Empty(Reply(RespData.MkSchedule(Common.json2schedule("\"-1\"", today))));
        }

        [Fact]
        public void LastFileStartsPlaybackAndAFailedOneIsAskedAgain()
        {
            var image = Scheduled().Where(c => c.IsDownload()).Select(c => c.AsDownload().GetFile()).Single(f => f.GetState().IsDownload());
            var retry = Step(Command.MkDownload(image));
            Assert.Equal(60.0, (double)retry.Single().AsTimer().GetTime());
            Assert.True(retry.Single().AsTimer().GetTyp().IsDownload());
            var started = Step(Command.MkDownload(image.SetState(DownloadFile_state.MkReady())));
            Assert.NotNull(TimerOf(started, t => t.IsMaterial()));
            Assert.NotNull(TimerOf(started, t => t.IsRss()));
        }

        [Fact]
        public void PlaybackLoadsAheadPlaysAndCountsTheContent()
        {
            var timer = TimerOf(AllDownloaded(), t => t.IsMaterial());
            var first = Step(Command.MkTimer(timer));
            var loaded = Pipes(first).Single(p => p.IsLoad()).AsLoad();
            Assert.Equal(11, (int)loaded.GetEntity().AsContent().GetM());

            var second = Step(Command.MkTimer(TimerOf(first, t => t.IsMaterial())));
            Assert.Contains(Pipes(second), p => p.IsPlay() && (int)p.AsPlay() == (int)loaded.GetUnic_id());
            var bright = Pipes(second).Single(p => p.IsBrightness()).AsBrightness();
            Assert.Equal(new[] { 140, 127, 120 }, new[] { (int)bright.GetBright(), (int)bright.GetContrast(), (int)bright.GetGamma() });
            Assert.Contains(Pipes(second), p => p.IsCabinets());
            Assert.Equal(0.5, (double)second.Single(c => c.IsForm() && c.AsForm().IsAudio()).AsForm().AsAudio());
            var row = second.Single(c => c.IsStatistics()).AsStatistics().AsAdd().GetRow();
            Assert.Equal(new[] { 1, 11, 5 }, new[] { (int)row.GetL(), (int)row.GetM(), (int)row.GetNumber() });
            Assert.Equal(4.0, (double)Pipes(second).Single(p => p.IsLoad()).AsLoad().GetEntity().AsBlack());

            var third = Step(Command.MkTimer(TimerOf(second, t => t.IsMaterial())));
            Assert.Contains(Pipes(third), p => p.IsDispose() && (int)p.AsDispose() == (int)loaded.GetUnic_id());
            Assert.Equal((int)loaded.GetUnic_id(), (int)TimerOf(third, t => t.IsFormKill()).AsFormKill());
            Assert.Contains(Pipes(third), p => p.IsBrightness() && (int)p.AsBrightness().GetBright() == 127);
            Assert.DoesNotContain(third, c => c.IsStatistics());
        }

        [Fact]
        public void ChangedFeedIsSentAgainWhileItsEntryShows()
        {
            var files = Scheduled().Where(c => c.IsDownload()).Select(c => c.AsDownload().GetFile()).ToList();
            var started = Step(Command.MkDownload(files.Single(f => f.GetState().IsDownload()).SetState(DownloadFile_state.MkReady())));
            var feed = files.Single(f => f.GetState().IsRss());
            var shown = Step(Command.MkTimer(TimerOf(started, t => t.IsRss())));
            Assert.True(shown.Single(c => c.IsDownload()).AsDownload().GetFile().GetState().IsRss());
            var changed = Step(Command.MkDownload(feed.SetState(DownloadFile_state.MkRss("Wiadomość"))));
            Assert.Equal("Wiadomość", (string)Pipes(changed).Single().AsRss().GetData());
            Assert.Empty(Step(Command.MkDownload(feed.SetState(DownloadFile_state.MkRss("Wiadomość")))));
        }

        [Fact]
        public void NewerSettingsAreFetchedAndSaved()
        {
            Loaded();
            var asked = Step(Command.MkTimer(TypTimer.MkSetting()));
            Assert.True(asked.Single(c => c.IsPost()).AsPost().GetData().AsSetting().IsTime());
            Assert.Empty(Reply(RespData.MkSetting(RespDatasetting.MkTime("2030-01-01 00:00:00"))).Where(c => c.IsPost()));
            var next = Reply(RespData.MkGet("setting"));
            Assert.True(next.Single().AsPost().GetData().AsSetting().IsGet());
            var newer = Common.json2settings(Registered.SettingsJson(Server).Replace("2026-12-01 10:00:00", "2030-01-01 00:00:00"));
            var saved = Reply(RespData.MkSetting(RespDatasetting.MkSetting(newer)));
            Assert.Equal("2030-01-01 00:00:00", (string)saved.Single().AsLoadsave().AsSave().AsSetting().GetTime().AsOld());
            Assert.Empty(Reply(RespData.MkSetting(RespDatasetting.MkSetting(newer))));
        }

        [Fact]
        public void ServerCountMakesTheLaterRowsGoToTheServer()
        {
            Loaded();
            var counted = Reply(RespData.MkStatistics(7));
            Assert.Equal(7, (int)counted.Single(c => c.IsStatistics()).AsStatistics().AsGet());
            Assert.Equal(7, (int)counted.Single(c => c.IsLoadsave()).AsLoadsave().AsSave().AsSetup().GetNumbers().GetServStat());
            var rows = Statistic_rows.Mk(new[] { Statistic_row.Mk(1, 8, "1797244240", 11) });
            var sent = Step(Command.MkStatistics(Commandstatistics.MkData(rows)));
            Assert.Equal(8, (int)sent.Single().AsPost().GetData().AsStatistic().AsAdd()[0].GetNumber());
        }

        [Fact]
        public void PingGoesOutEveryTwoSecondsAndOneRequestAtATime()
        {
            Loaded();
            var ping = Step(Command.MkTimer(TypTimer.MkActive()));
            Assert.True(ping.Single(c => c.IsPost()).AsPost().GetData().IsPing());
            Assert.Equal(2.0, (double)ping.Single(c => c.IsTimer()).AsTimer().GetTime());
            Assert.DoesNotContain(Step(Command.MkTimer(TypTimer.MkStatistic())), c => c.IsPost());
            Assert.True(Reply(RespData.MkGet("ping")).Single().AsPost().GetData().IsStatistic());
            // a reply whose login lists more servers than the settings finishes the post and keeps their login
            var wider = setting.GetLogin().SetServers(Login_servers.Mk(new[] { Address.Mk(0, Server), Address.Mk(0, "http://127.0.0.1:2") }));
            Assert.Empty(Step(Command.MkPost(Commandpost.Mk(RespData.MkGet("statistic"), wider))));
            Assert.Equal(0, state.GetRun().GetPost_queue().Length);
            Assert.Equal(1, state.GetSetting().AsSetting().GetLogin().GetServers().Length);
        }

        [Fact]
        public void FormCommandsShowAndSaveTheLoginAndClose()
        {
            Loaded();
            Assert.Equal(Server, (string)Step(Command.MkForm(Commandform.MkGetLogin())).Single().AsForm().AsLogin().GetServers()[0].GetUrl());
            var login = setting.GetLogin().SetServers(Login_servers.Mk(new[] { Address.Mk(0, "http://127.0.0.1:2") }));
            var saved = Step(Command.MkForm(Commandform.MkSetLogin(login))).Single().AsLoadsave().AsSave().AsSetting();
            Assert.Equal("2026-12-01 10:00:00;0001", (string)saved.GetTime().AsOld());
            Assert.Equal("http://127.0.0.1:2", (string)saved.GetLogin().GetServers()[0].GetUrl());
            Assert.Equal("2026-12-01 10:00:00;0002", (string)Step(Command.MkForm(Commandform.MkSetLogin(login))).Single().AsLoadsave().AsSave().AsSetting().GetTime().AsOld());
            var offline = Step(Command.MkForm(Commandform.MkOffline("/tmp/pakiet"))).Single().AsLoadsave().AsLoad().AsOffline();
            Assert.Equal("7", (string)offline.GetId());
            Assert.True(Step(Command.MkForm(Commandform.MkClosing(0))).Single().AsLoadsave().IsClosing());
        }
    }
}
