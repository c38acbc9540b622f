/*
 * Polls all top-level windows five times a second and asks any window whose title begins with
 * "FENTATO" to close. Run hands Report to EnumWindows, which calls it once per window. Report
 * reads the window's class name and title, logs a match together with its GetWindowInfo fields,
 * and posts a close command. The loop runs forever on its own thread, started from Program.Main.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace TALVERIO
{
    class CloseErrors
    {

        /// <summary>
        /// Signature of the callback that EnumWindows calls once per window; a false return would
        /// stop the enumeration early.
        /// </summary>
        public delegate bool CallBackPtr(IntPtr hwnd, int lParam);
        /// <summary>
        /// WM_SYSCOMMAND with SC_CLOSE is the request a window gets when its close button is
        /// pressed, so the window's own close handling runs.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays referenced and cannot
        /// be collected while EnumWindows calls it.
        /// </summary>
        private static CallBackPtr callBackPtr;


        public struct RECT
        {
            public int _Left;
            public int _Top;
            public int _Right;
            public int _Bottom;
        }


        public struct WINDOWINFO
        {
            public UInt32 cbSize;
            public RECT rcWindow;
            public RECT rcClient;
            public UInt32 dwStyle;
            public UInt32 dwExStyle;
            public UInt32 dwWindowStatus;
            public UInt32 cxWindowBorders;
            public UInt32 cyWindowBorders;
            public UInt16 atomWindowType;
            public UInt16 wCreatorVersion;
            /// <summary>
            /// The nullable parameter only gives the struct a constructor of its own; that
            /// constructor fills cbSize with the struct's marshalled size, the field GetWindowInfo
            /// expects to be set.
            /// </summary>
            public WINDOWINFO(Boolean? filler) : this()
            {
                cbSize = (UInt32)(Marshal.SizeOf(typeof(WINDOWINFO)));
            }
        }



        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        private static extern Int32 EnumWindows(CallBackPtr callPtr, Int32 lPar);

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowInfo", SetLastError = true)]
        public static extern bool GetWindowInfo(IntPtr hWnd, out WINDOWINFO pwi);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, UInt32 Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Handles listed here are skipped by Report.
        /// </summary>
        private static Dictionary<IntPtr, String> okna = new Dictionary<IntPtr, string>();
        public static bool Report(IntPtr hwnd, int lParam)
        {


            try
            {
                if (!okna.ContainsKey(hwnd))
                {
                    // One 1024-character builder serves both calls. GetWindowText overwrites the
                    // class name, so the class name is copied to typ first.
                    StringBuilder sb = new StringBuilder(1024);
                    GetClassName(hwnd, sb, sb.Capacity);
                    String typ=sb.ToString();
                    GetWindowText(hwnd, sb, sb.Capacity);
                    if (sb.ToString().StartsWith("FENTATO"))
                    {
                        Deb.print("JEST OKNO:" + sb.ToString() + " Z TYPEM: " + typ, "E");


                        WINDOWINFO info = new WINDOWINFO();

                        if (GetWindowInfo(hwnd, out info))
                        {
                            Deb.print("\n" +
                            "cbSize " + info.cbSize + "\n" +
                            "dwStyle " + info.dwStyle + "\n" +
                            "dwExStyle " + info.dwExStyle + "\n" +
                            "dwWindowStatus " + info.dwWindowStatus + "\n" +
                            "cxWindowBorders " + info.cxWindowBorders + "\n" +
                            "cyWindowBorders " + info.cyWindowBorders + "\n" +
                            "atomWindowType " + info.atomWindowType + "\n" +
                            "wCreatorVersion " + info.wCreatorVersion,
                            "I");
                        }
                        SendMessage(hwnd, WM_SYSCOMMAND, SC_CLOSE, 0);
                    }

                }
            }
            catch (Exception e)
            {
                Deb.print("Blad w zamykaniu bledow: " + e,"E");
            }

            // Returning true, even after a caught error, keeps EnumWindows moving on to the next
            // window.
            return true;
        }



        public static void Run()
        {

            callBackPtr = Report;


            // Each pass enumerates every window again and then waits 200 ms, so a matching window
            // is seen about five times a second.
            while (true)
            {

                //callback to window handle
                EnumWindows(callBackPtr, 0);


                System.Threading.Thread.Sleep(200);
            }

        }


    }
}
