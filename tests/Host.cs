using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TALVERIO.Tests
{
    /// <summary>
    /// The installation in bin/ as the tests start it: programs run under mono with this run's
    /// environment (build.sh sets the preload, MONO_IOMAP and the display), and the server stand-in.
    /// </summary>
    public static class Host
    {
        public static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "..", ".."));
        public static readonly string Bin = Path.Combine(Repo, "bin");

        public static Process Start(string folder, string program, params string[] args)
        {
            var info = new ProcessStartInfo("mono", program + ".exe " + string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = folder,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        public static bool WaitFor(Func<bool> done, int seconds)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                if (done()) return true;
                Thread.Sleep(200);
            }
            return done();
        }

        public static string Logs(string prefix)
        {
            var debug = Path.Combine(Registered.UserDir, "debug");
            if (!Directory.Exists(debug)) return "";
            return string.Concat(Directory.GetFiles(debug, prefix + "*").Select(f =>
            {
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))) return r.ReadToEnd();
            }));
        }

        public static bool Running(string name)
        {
            return Process.GetProcesses().Any(p => { try { return p.ProcessName == name; } catch (InvalidOperationException) { return false; } });
        }

        public static void Kill(string name)
        {
            foreach (var p in Process.GetProcesses())
                try { if (p.ProcessName == name) p.Kill(); } catch (InvalidOperationException) { }
        }
    }

    /// <summary>The server stand-in on a free port of this machine, over a copy of its data.</summary>
    public sealed class Server : IDisposable
    {
        public readonly string Url, Data;
        readonly Process process;
        readonly List<string> log = new List<string>();

        public Server()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            Data = Path.Combine(Path.GetTempPath(), "talverio-server-" + port);
            Copy(Path.Combine(Host.Repo, "stubs", "server", "data"), Data);
            process = Process.Start(new ProcessStartInfo("python3", "-u " + Path.Combine(Host.Repo, "stubs", "server", "server.py") + " " + port + " " + Data)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            process.OutputDataReceived += (s, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            process.BeginOutputReadLine();
            Host.WaitFor(() => Log.Contains("serving"), 10);
        }

        public string Log { get { lock (log) return string.Join("\n", log); } }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public void Dispose()
        {
            try { process.Kill(); } catch (InvalidOperationException) { }
            Directory.Delete(Data, true);
        }
    }
}
