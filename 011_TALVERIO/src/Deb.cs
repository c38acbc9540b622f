/*
 * A static logger that stamps each message with its type tag, the local time and a 19-character
 * piece of one stack frame. Debug entries are file-only, others go to the console and, once a
 * writer is set, to the file. die logs with type E and ends the process.
 */
using System;
using System.IO;

namespace TALVERIO
{
  public class Deb
  { public static TextWriter file = null;
    public static bool DebugMode=false;
    public static void debug(String m)
    { if(DebugMode)print_log(m,"D"); }
    public static void print(String m, String typ) { print_log(m, typ); }
    public static void print(String m) { print_log(m, "I"); }
    public static void print(Exception m) { print_log(m.ToString(), "W"); }

    private static void print_log(string l, string t)
    {
      String[] frames = Environment.StackTrace.Split('\n');
      String caller = "";
      if (frames.Length > 4) caller = frames[4];
      // A 30-character frame gives Substring(10, 19), dropping its last character.
      if (caller.Length > 20) caller = caller.Substring(caller.Length - 20, 19);
      String e = "[" + t + "][" + System.DateTime.Now.ToString() + "]{" + caller + "}\n          " + l + "\n";

      if (t != "D")Console.WriteLine(e);
      TextWriter w = file;
      if (w != null)
        lock (w)
        { w.Write(e); w.Flush(); }
    }
    public static void die(String m)
    {
      print_log(m + "\n" + Environment.StackTrace, "E");
      // Exit code 0 is used even here.
      Environment.Exit(0);
    }
    public static void die(Exception m) { die(m.ToString()); }
    internal static void die(string message, string detail) { die(message + detail); }
    internal static void die(string message, Exception exception) { die(message + exception.ToString()); }
    internal static void die(Exception exception, string message) { die(message + exception.ToString()); }
  }
}
