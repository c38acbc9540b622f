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

    /// <summary>
    /// Each entry is the type tag, the current time and the last 19 characters of the fifth
    /// stack-trace line, then the message on its own indented line.
    /// </summary>
    private static void print_log(string l, string t)
    {
      String StackTrace = Environment.StackTrace;//.StackTrace Środowisko
      String[] ss = StackTrace.Split('\n');
      String X = "";
      if (ss.Length > 4) X = ss[4];
      if (X.Length > 20) X = X.Substring(X.Length - 20, 19);
      String e = "[" + t + "][" + System.DateTime.Now.ToString() + "]{" + X + "}\n          " + l + "\n";

      // Debug entries go only to the log file, never to the console.
      if (t != "D")Console.WriteLine(e);
      // The writer is copied once, so a null check and its use see the same object.
      TextWriter w = file;
      if (w != null)
        lock (w)
        { w.Write(e); w.Flush(); }
    }
    public static void die(String m)
    {
      print_log(m + "\n" + Environment.StackTrace, "E");
      // Exits with code 0 after logging.
      Environment.Exit(0);
    }
    public static void die(Exception m) { die(m.ToString()); }
    internal static void die(string p, string p_2) { die(p + p_2.ToString()); }
    internal static void die(string p, Exception p_2) { die(p + p_2.ToString()); }
    internal static void die(Exception p, string p_2) { die(p_2 + p.ToString()); }
  }
}
