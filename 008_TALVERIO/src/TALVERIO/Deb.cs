/*
 * Static logger. Every print, debug and die overload funnels into print_log, which tags the
 * message with a type letter, the current time and a shortened caller frame. It writes the message
 * to the console unless it is a debug entry, and appends it to the shared file writer when one is
 * set. A per-user registry value, read once in the static constructor, switches debug messages on.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace TALVERIO
{
	public class Deb
    {
		public static TextWriter file;
		public static bool DebugMode = false;

		static Deb()
		{
			var currentUser = Registry.CurrentUser;
			// The stored value must be a string that Boolean.Parse accepts, such as "true" or
			// "false". Anything else makes the cast or the parse throw during type initialization.
			var settings = currentUser.CreateSubKey(@"Software\VelmeZo\TALVERIO\Settings");
			Object debug = settings.GetValue("debug");
			if (debug != null)
			{
				DebugMode = Boolean.Parse((String)debug);
			}
		}

        //Debug mode only
        public static void debug(String m)
        {
			if (DebugMode == false) { return; }
			print_log(m, "D");
        }

		public static void print(string m, String typ)
		{
			print_log(m, typ);
		}

        public static void print(string m)
        {
			print_log(m, "I");
        }

        public static void print(Exception m)
        {
			print_log(m.ToString(), "W");
        }

		private static void print_log(String l, String t)
		{
			var frames = Environment.StackTrace.Split('\n');
			var caller = "";
			if (frames.Length > 4)
			{
				caller = frames[4];
			}
			if (caller.Length > 20)
			{
				// Keeps 19 of the last 20 characters and drops the final one. Example: a
				// 30-character frame yields characters 10 through 28.
				caller = caller.Substring(caller.Length - 20, 19);
			}
			var message = "[" + t + "][" + DateTime.Now.ToString() + "]{" + caller + "}" + "\n          " + l + "\n";
			if (t != "D")
			{
				Console.WriteLine(message);
			}
			if (file != null)
			{
				lock (file)
				{
					if (file != null)
					{
						file.Write(message);
						file.Flush();
					}
				}
			}
		}

		//Kill 
		public static void die(String m)
		{
			print_log(m + "\n" + Environment.StackTrace, "E");
			Environment.Exit(0);
		}
        
		public static void die(Exception m)
		{
			die(m.ToString());
		}

		internal static void die(String message, String detail)
		{
			die(message + detail);
		}

		internal static void die(String message, Exception exception)
		{
			die(message + exception.ToString());
		}

		internal static void die(Exception exception, String message)
		{
			die(message + exception.ToString());
		}
	}
}
