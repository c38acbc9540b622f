using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace TALVERIO.Tests
{
    /// <summary>Calraro's Common: the settings and schedules as the server sends them, the settings files.</summary>
    public class CalraroTests
    {
        [Fact]
        public void SettingsFromTheServer()
        {
            var json = Registered.SettingsJson("http://127.0.0.1:1").Replace("\"id\": \"7\",", "\"id\": \"7\", \"zapasowy1\": \"http://127.0.0.1:2\",")
                .Replace("\"jasnosc\": 80", "\"jasnosc\": 180");
            var setting = Common.json2settings(json).AsSetting();
            var servers = setting.GetLogin().GetServers();
            Assert.Equal(new[] { "http://127.0.0.1:1", "http://127.0.0.1:2" }, Enumerable.Range(0, servers.Length).Select(i => (string)servers[i].GetUrl()));
            Assert.Equal("1001", (string)setting.GetLogin().GetInstallation());
            Assert.Equal(new[] { 140, 127, 120 }, new[] { (int)setting.GetBrightness().GetBrightness(), (int)setting.GetBrightness().GetContrast(), (int)setting.GetBrightness().GetGamma() });
            Assert.Equal(320, (int)setting.GetSize().GetX());
            Assert.Equal(240, (int)setting.GetSize().GetY());
            Assert.Equal(1.0, (double)setting.GetCabinets()[0][0]);
            var december = setting.GetPoints()[11];
            Assert.Equal(new[] { "06:00:00", "12:00:00", "20:00:00" }, Enumerable.Range(0, december.Length).Select(i => (string)december[i].GetHour()));
            Assert.Equal(0, setting.GetPoints()[0].Length);
            Assert.Equal("2026-12-01 10:00:00", (string)setting.GetTime().AsOld());
        }

        [Fact]
        public void SchedulesFromTheServer()
        {
            var json = File.ReadAllText(Path.Combine(Host.Repo, "stubs", "server", "data", "schedules", "any.json")).Replace("{server}", "http://127.0.0.1:1");
            var schedule = Common.json2schedule(json, "2026-12-14").AsSchedule();
            Assert.Equal("2026-12-14", (string)schedule.GetDay());
            Assert.Equal("2026-12-01 10:00:00", (string)schedule.GetTime().AsOld());
            Assert.Equal(11, (int)schedule.GetPl()[0].AsContent().GetM());
            Assert.Equal(4.0, (double)schedule.GetPl()[2].AsBlack());
            Assert.Equal(20.0, (double)schedule.GetRss()[0].AsContent().GetT());
            Assert.Equal(5.0, (double)schedule.GetRss()[1].AsBlack());
            Assert.Equal("video", (string)schedule.GetIndex()["12"]["typ_pliku"]);
            Assert.Equal(0.5, (double)schedule.GetAudio()["1"]);
            Assert.True(Common.json2schedule("\"-1\"", "2026-12-14").IsNone());
            Assert.True(Common.json2schedule("{\"index\": 5}", "2026-12-14").IsIncorrect());
        }

        static Calraro.Imm Record(params object[] pairs)
        {
            var dict = new Dictionary<string, Calraro.Imm>();
            for (int i = 0; i < pairs.Length; i += 2)
                dict[(string)pairs[i]] = pairs[i + 1] as Calraro.Imm ?? new Calraro.Imm(pairs[i + 1]);
            return new Calraro.Imm(dict);
        }

        [Fact]
        public void ValidationRejectsWronglyTypedFields()
        {
            Address.Ensure2(Record("count", 0, "url", "http://127.0.0.1:1"));
            Assert.ThrowsAny<Exception>(() => Address.Ensure2(Record("count", "0", "url", "http://127.0.0.1:1")));
            Setup.Ensure2(Setup.Mk(Setup_numbers.Mk(1, 1, 0), "/appdata").ToImm());
            Assert.ThrowsAny<Exception>(() => Setup.Ensure2(Record("numbers", "1", "userDir", "/appdata")));
            Assert.ThrowsAny<Exception>(() => Setup.Ensure2(Record("numbers", Record("stat", 1), "userDir", "/appdata")));
            var row = Statistic_row.Mk(1, 5, "1797244240", 11).ToImm();
            Statistic_rows.Ensure2(new Calraro.Imm(new[] { row }));
            Assert.ThrowsAny<Exception>(() => Statistic_rows.Ensure2(new Calraro.Imm(new[] { row, Record("l", "1", "number", 6, "time", "1797244250", "m", 11) })));
        }

        [Fact]
        public void NewestReadableSettingsFileWins()
        {
            Registered.Prepare("http://127.0.0.1:1", 0);
            var folder = Path.Combine(Registered.UserDir, "settings");
            var broken = Path.Combine(folder, "settings_2026-12-09 10;00;00.setting");
            File.WriteAllText(broken, "uszkodzony");
            File.WriteAllText(Path.Combine(folder, "notatka.txt"), "");
            Assert.Equal("2026-12-01 10:00:00", (string)Common.getSetting().GetTime().AsOld());
            Assert.False(File.Exists(broken));
            var old = Common.getSetting().SetTime(OptionalTime.MkOld("2026-11-01 10:00:00"));
            Assert.True(Common.getNewSetting(ref old));
            Assert.Equal("2026-12-01 10:00:00", (string)old.GetTime().AsOld());
            Assert.False(Common.getNewSetting(ref old));
        }
    }
}
