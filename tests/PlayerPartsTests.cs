extern alias player;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Calraro.PTD;
using Microsoft.Win32;
using Xunit;
using P = player::TALVERIO;

namespace TALVERIO.Tests
{
    /// <summary>The player's workers: load and save, statistics file, network, downloads, screen, dialog.</summary>
    public class PlayerPartsTests
    {
        static P.CommQueue<T> Queue<T>() { return new P.CommQueue<T>(); }

        static void Worker(Action run)
        {
            new Thread(() => run()) { IsBackground = true }.Start();
        }

        [Fact]
        public void SavedStateLoadsBackAtStart()
        {
            var setting = Registered.Prepare("http://127.0.0.1:1", 3);
            Directory.CreateDirectory(Path.Combine(Registered.UserDir, "schedules"));
            var dispQ = Queue<Command>();
            var loSeQ = Queue<ExtCommand>();
            Worker(() => P.LoadSave.Run(dispQ, loSeQ));
            var schedule = Common.json2schedule(File.ReadAllText(Path.Combine(Host.Repo, "stubs", "server", "data", "schedules", "any.json")), "2099-01-01").AsSchedule();
            var info = setting.GetInfo().ToImm().AsDict();
            info["watchdog_active"] = "0";
            var newer = setting.SetTime(OptionalTime.MkOld("2026-12-05 10:00:00")).SetInfo(Setting_info.FromImm(new Calraro.Imm(info)));
            loSeQ.Enqueue(ExtCommand.MkLoadsave(ExtCommandloadsave.MkSave(ExtCommandloadsavesave.MkSetting(newer))));
            loSeQ.Enqueue(ExtCommand.MkLoadsave(ExtCommandloadsave.MkSave(ExtCommandloadsavesave.MkSchedule(schedule))));
            loSeQ.Enqueue(ExtCommand.MkLoadsave(ExtCommandloadsave.MkLoad(ExtCommandloadsaveload.MkAll())));

            var all = dispQ.Dequeue().AsLoadSave().AsLoadAll();
            Assert.Equal(3, (int)all.GetSetup().GetNumbers().GetStat());
            Assert.Equal("2026-12-05 10:00:00", (string)all.GetSetting().GetTime().AsOld());
            Assert.Equal("2099-01-01", (string)all.GetPlay().GetNext_schedules()[0].GetDay());
            var state = Registry.CurrentUser.OpenSubKey(@"Software\VelmeZo\TALVERIO\State");
            Assert.Equal("0", (string)state.GetValue("Watchdog"));
            Assert.Equal("1", (string)state.GetValue("Logs"));
        }

        [Fact]
        public void OfflinePackageGivesItsSettingsSchedulesAndFiles()
        {
            Registered.Prepare("http://127.0.0.1:1", 0);
            var image = File.ReadAllBytes(Path.Combine(Host.Repo, "stubs", "server", "data", "files", "image.png"));
            var json = "{\"players\": {\"7\": {\"settings\": " + Registered.SettingsJson("http://127.0.0.1:1") + ", \"2099-01-01\": " +
                File.ReadAllText(Path.Combine(Host.Repo, "stubs", "server", "data", "schedules", "any.json")) +
                "}}, \"files\": [{\"file\": \"image.png\", \"size\": " + image.Length + ", \"offset\": 0}]}";
            var package = Path.GetTempFileName();
            File.WriteAllBytes(package, Encoding.ASCII.GetBytes(json.Length.ToString("D10") + json).Concat(image).ToArray());
            var dispQ = Queue<Command>();
            P.LoadSave.loadOffLine(package, dispQ, "7");
            var offline = dispQ.Dequeue().AsLoadSave().AsOffline();
            Assert.Equal("2026-12-01 10:00:00", (string)offline.GetSetting().AsSetting().GetTime().AsOld());
            Assert.Equal("2099-01-01", (string)offline.GetSchedules()[0].GetDay());
            Assert.Equal(10 + json.Length, (int)offline.GetFiles()["image.png"].GetOffset());

            var downQ = Queue<ExtCommand>();
            Worker(() => P.Downloader.Run(dispQ, downQ));
            var dest = Path.Combine(Registered.UserDir, "materials", "11", "offline.png");
            var slice = DownloadFile.Mk(package + ";" + (10 + json.Length) + ";" + image.Length, dest, 11, DownloadFile_state.MkDownload());
            downQ.Enqueue(ExtCommand.MkDownload(ExtCommanddownload.Mk(slice, Login.Mk(Login_servers.Mk(new Address[0]), "7", "1001"))));
            var ready = dispQ.Dequeue().AsDownload();
            Assert.True(ready.GetState().IsReady());
            Assert.Equal(package, (string)ready.GetSource());
            Assert.Equal(image, File.ReadAllBytes(dest));
        }

        [Fact]
        public void DownloaderFetchesMaterialsAndFeedsAndReportsFailures()
        {
            using (var server = new Server())
            {
                var setting = Registered.Prepare(server.Url, 0);
                var dispQ = Queue<Command>();
                var downQ = Queue<ExtCommand>();
                Worker(() => P.Downloader.Run(dispQ, downQ));
                var dest = Registered.UserDir + @"\materials\99\image.png";
                downQ.Enqueue(ExtCommand.MkDownload(ExtCommanddownload.Mk(DownloadFile.Mk("image.png", dest, 99, DownloadFile_state.MkDownload()), setting.GetLogin())));
                Assert.True(dispQ.Dequeue().AsDownload().GetState().IsReady());
                Assert.True(dispQ.Dequeue().AsDownload().GetState().IsDownload());
                Assert.Equal(File.ReadAllBytes(Path.Combine(server.Data, "files", "image.png")), File.ReadAllBytes(dest));
                Assert.Contains("download.php -> 200 image.png for player 7", server.Log);

                downQ.Enqueue(ExtCommand.MkDownload(ExtCommanddownload.Mk(DownloadFile.Mk("missing.png", dest + ".x", 99, DownloadFile_state.MkDownload()), setting.GetLogin())));
                Assert.True(dispQ.Dequeue().AsDownload().GetState().IsDownload());
                Assert.False(File.Exists(dest + ".x"));

                Assert.Equal("Pierwsza wiadomość dnia.  * * *  Druga wiadomość dnia.  * * *  ", P.Downloader.LoadRss(server.Url + "/rss.xml"));
            }
        }

        [Fact]
        public void NetPostsRequestsAndMovesToTheNextServerAfterTenFailures()
        {
            using (var server = new Server())
            {
                var login = Login.Mk(Login_servers.Mk(new[] { Address.Mk(0, "http://127.0.0.1:1"), Address.Mk(0, server.Url) }), "7", "1001");
                string answer = null;
                for (int i = 0; i < 10; i++) Assert.Null(Common.post("&action=info", ref login, "json/stats.php"));
                Assert.Equal(10, (int)login.GetServers()[0].GetCount());
                answer = Common.post("&action=info", ref login, "json/stats.php");
                Assert.Equal("0", answer);

                var dispQ = Queue<Command>();
                var netQ = Queue<ExtCommand>();
                Worker(() => P.Net.Run(dispQ, netQ));
                var today = DateTime.Today.ToString("yyyy-MM-dd");
                netQ.Enqueue(ExtCommand.MkPost(ExtCommandpost.Mk(SendData.MkSchedule(SendDataschedule.Mk(today, OptionalTime.MkNone())), login)));
                var reply = dispQ.Dequeue().AsPost();
                Assert.Equal(today, (string)reply.GetData().AsSchedule().AsSchedule().GetDay());
                Assert.Equal("schedule", (string)dispQ.Dequeue().AsPost().GetData().AsGet());
                Assert.Contains("harmonogram.php -> 200 schedule " + today, server.Log);
            }
        }

        [Fact]
        public void StatisticsFileKeepsTwentyByteRowsAndGivesThoseAfterTheServerCount()
        {
            var file = Path.GetTempFileName();
            File.Delete(file);
            var first = P.Statistics.AddRow(Statistic_row.Mk(1, 0, "1797244240", 11), file, 5);
            Assert.Equal(5, (int)first.AsStatistics().AsFirst());
            Assert.Null(P.Statistics.AddRow(Statistic_row.Mk(1, 6, "1797244250", 12), file, 5));
            Assert.Null(P.Statistics.AddRow(Statistic_row.Mk(2, 7, "1797244260", 13), file, 5));
            Assert.Equal(60, new FileInfo(file).Length);
            var rows = P.Statistics.GetRows(5, file);
            Assert.Equal(new[] { 6, 7 }, rows.Select(r => (int)r.GetNumber()));
            Assert.Equal(new[] { 12, 13 }, rows.Select(r => (int)r.GetM()));
            rows = P.Statistics.GetRows(2, file);
            Assert.Equal(new[] { 5, 6, 7 }, rows.Select(r => (int)r.GetNumber()));
            Assert.Equal(new[] { 11, 12, 13 }, rows.Select(r => (int)r.GetM()));
            Assert.Empty(P.Statistics.GetRows(7, file));
        }

        [DllImport("libwinhost.so")]
        static extern bool GetDeviceGammaRamp(IntPtr hdc, ushort[] ramp);

        static ushort[] Ramp(int brightness, int contrast, int gamma)
        {
            Assert.True(P.Brightness.SetBrightnessContrastGamma(brightness, contrast, gamma));
            var ramp = new ushort[3 * 256];
            GetDeviceGammaRamp(IntPtr.Zero, ramp);
            return ramp;
        }

        [Fact]
        public void GammaRampIsIdentityAt127AndFollowsEachValue()
        {
            var identity = Ramp(127, 127, 127);
            Assert.Equal(Enumerable.Range(0, 768).Select(i => (ushort)(i % 256 * 257)), identity);
            Assert.True(Ramp(200, 127, 127)[128] > identity[128] && Ramp(50, 127, 127)[128] < identity[128]);
            var steep = Ramp(127, 200, 127);
            Assert.True(steep[64] < identity[64] && steep[192] > identity[192]);
            var bent = Ramp(127, 127, 200);
            Assert.True(bent[128] > identity[128] && bent[0] == 0 && bent[255] == 65535);
            Assert.Equal(0, Ramp(0, 127, 127)[0]);
        }

        [Fact]
        public void ServersDialogOkSendsTheEditedLogin()
        {
            var dispQ = Queue<Command>();
            var dialog = new P.Servers(dispQ);
            dialog.setLogin(Login.Mk(Login_servers.Mk(new[] { Address.Mk(3, "http://127.0.0.1:1"), Address.Mk(0, "http://127.0.0.1:2") }), "7", "1001"));
            dialog.Show();
            var grid = dialog.Controls.OfType<DataGridView>().Single();
            Assert.Equal("3", grid.Rows[0].Cells[1].Value.ToString());
            grid.Rows[1].Cells[0].Value = "";
            grid.Rows.Add("http://127.0.0.1:3", null);
            dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            var login = dispQ.Dequeue().AsForm().AsSetLogin();
            Assert.Equal(new[] { "http://127.0.0.1:1", "http://127.0.0.1:3" }, Enumerable.Range(0, login.GetServers().Length).Select(i => (string)login.GetServers()[i].GetUrl()));
            Assert.Equal(3, (int)login.GetServers()[0].GetCount());
            Assert.Equal("7", (string)login.GetId());
        }
    }
}
