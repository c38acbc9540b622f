using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Calraro.PTD;
using Microsoft.Win32;

namespace TALVERIO.Tests
{
    /// <summary>
    /// The registered installation that TALVERIO_S leaves once a licence server accepts the player:
    /// Setup, Watchdog and Logs in the registry and the settings file. The licence server stand-in
    /// refuses every licence, so tests and tries prepare it here. For a try:
    /// csharp -r:tests/bin/TALVERIO.Tests.dll -e 'TALVERIO.Tests.Registered.Prepare("http://127.0.0.1:8777", 0);'
    /// </summary>
    public static class Registered
    {
        public static string UserDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO"); }
        }

        public static string SettingsJson(string server)
        {
            var here = Path.GetDirectoryName(typeof(Registered).Assembly.Location);
            return File.ReadAllText(Path.Combine(here, "..", "..", "stubs", "server", "data", "settings.json")).Replace("{server}", server);
        }

        public static Setting Prepare(string server, int stats)
        {
            // As TALVERIO_S does, nothing of an earlier registration stays (nor, for the tests, its archive).
            foreach (var folder in new[] { "debug", "settings", "schedules", "statistics", "archive" })
                if (Directory.Exists(Path.Combine(UserDir, folder))) Directory.Delete(Path.Combine(UserDir, folder), true);
            var setting = Common.json2settings(SettingsJson(server)).AsSetting();
            var state = Registry.CurrentUser.CreateSubKey(@"Software\VelmeZo\TALVERIO\State");
            var setup = Setup.Mk(Setup_numbers.Mk(stats, stats, 0), UserDir);
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, setup.ToImm());
                state.SetValue("Setup", stream.ToArray(), RegistryValueKind.Binary);
            }
            state.SetValue("Watchdog", setting.GetInfo()["watchdog_active"]);
            state.SetValue("Logs", setting.GetInfo()["register_logs_active"]);
            state.Flush();
            var settings = Path.Combine(UserDir, "settings");
            Directory.CreateDirectory(settings);
            using (var file = File.Create(Path.Combine(settings, "settings_" + ((string)setting.GetTime().AsOld()).Replace(':', ';') + ".setting")))
            {
                formatter.Serialize(file, setting.ToImm());
            }
            return setting;
        }
    }
}
