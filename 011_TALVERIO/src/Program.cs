using System;
using System.Linq;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace TALVERIO
{
  static class Program
  {
    static object launchLock = new object();
    static string active = "1";

    /// <summary>
    /// Starts name.exe only when no process with that exact name runs.
    /// </summary>
    private static void checkAndStart(string name)
    {
      var allProc = Process.GetProcesses();
      // Under Mono a process that has exited since the listing throws on ProcessName.
      foreach (var p in allProc) try { if (p.ProcessName == name) return; } catch (InvalidOperationException) { }
      // When the main program is gone, any process whose name begins with FENTATO is killed before
      // restarting, and the watchdog exits while active is not "1".
      if (name == "TALVERIO")
      {
        FindAndKillProcess("FENTATO");
        if (active != "1") Environment.Exit(0);
      }
      if (active == "1")//process is dead so re/start it
      {
        Process nowe = new Process();
        Deb.print("włączenie nowego procesu: "+name);
        nowe.StartInfo.FileName = name + ".exe";
        // Exited fires only with this flag set; each exit runs Launch again, so a closed child is
        // restarted at once.
        nowe.EnableRaisingEvents = true;
        nowe.Exited += new EventHandler(myProcess_Exited);
        nowe.Start();
      }
    }

    private static void Launch()
    {
      // The lock keeps exit handlers and the polling loop from starting the same program twice.
      lock (launchLock) 
      {
        checkAndStart("TALVERIO_A");//Audio card...
        checkAndStart("DRARONIA");
        checkAndStart("TALVERIO_R");
        // TALVERIO is checked last, so a stopped state still restarts the three companions before the
        // watchdog exits.
        checkAndStart("TALVERIO");
      }
    }
    private static void myProcess_Exited(object sender, EventArgs e)
    {
      Deb.print("jakiś proces padł","W");
      Launch();
    }


    static void Main()//TALVERIO Watchdog
    {
      try
      {
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);//https://msdn.microsoft.com/en-us/library/system.appdomain.unhandledexception.aspx
        Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);//https://msdn.microsoft.com/en-us/library/system.windows.forms.application.threadexception.aspx


        string logfile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TALVERIO\\debug";
        Directory.CreateDirectory(logfile);
        logfile += "\\TALVERIO_W_" + DateTime.Now.ToString("yyyy-MM-dd_HH;mm;ss_") + Process.GetCurrentProcess().Id + ".log";
        Deb.file = new StreamWriter(File.Open(logfile, FileMode.Append, FileAccess.Write, FileShare.Read));
        Deb.print("Watchdog tworzy plik " + logfile);
        // https://msdn.microsoft.com/en-us/library/microsoft.win32.registry.currentuser(v=vs.71).aspx?f=255&MSPPError=-2147217396

        var registryKey = Registry.CurrentUser;
        var settings = registryKey.CreateSubKey(@"Software\VelmeZo\TALVERIO\Settings");
        object deb = settings.GetValue("debug");
        // Anything other than "True" or "False", in any case, throws and ends the watchdog
        // with the error logged.
        if (deb != null)
          Deb.DebugMode = bool.Parse((string)deb);

        RegistryKey state = registryKey.CreateSubKey(@"Software\VelmeZo\TALVERIO\State");
        var processes = Process.GetProcesses();
        // The running watchdog counts itself, so a count above one means another copy exists.
        int count = 0;
        foreach (var p in processes) try { if (p.ProcessName == "TALVERIO_W") count+=1; } catch (InvalidOperationException) { }
        if (count > 1)
        { Deb.print("Watchdog jest już włączony: "+count); return; }//restart problem
        // Every 3000 ms it relaunches missing programs and rereads the Watchdog value; any value
        // except "1" stops restarts.
        while (true)
        {
          Launch();
          // Mono reads a key once per opening; reopened, it shows what other programs wrote since.
          state.Close();
          state = registryKey.CreateSubKey(@"Software\VelmeZo\TALVERIO\State");
          object watchdog = state.GetValue("Watchdog");
          lock (launchLock) 
          {
            if (watchdog != null)
            { active = (string)watchdog; }
          }
          Thread.Sleep(3000);
        }
      }
      catch (Exception e) { Deb.print("Main: " + e, "E"); Environment.Exit(1); }
    }
    public static bool FindAndKillProcess(string name)
    {
      foreach (Process clsProcess in Process.GetProcesses())
      {
        // Prefix match, so every process starting with the name is killed.
        try
        {
          if (clsProcess.ProcessName.StartsWith(name))
          {
            clsProcess.Kill();
            Deb.print("zabito proces: "+ name);
          }
        }
        catch (InvalidOperationException) { }
      }
      return false;
    }
    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      try
      {
        Exception exc = (Exception)e.ExceptionObject;
        // Handle it
        Deb.die(exc+"Program:CurrentDomain_UnhandledException");
      }
      finally { Environment.Exit(0); }
    }
    public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      try
      {
        Deb.die(e.Exception + "Program:Application_ThreadException");
      }
      finally { Environment.Exit(0); }
    }
  }
}
