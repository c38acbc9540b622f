using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Calraro.PTD;

namespace TALVERIO
{
    /// <summary>
    /// Kontrolowanie jasności ekranu i tożsamych dzielnic pikseli.
    /// </summary>
    public static class Brightness
    {
        /// <summary>
        /// Device context of the whole screen, taken from a zero window handle.
        /// </summary>
        private static int hdc;
        [DllImport("gdi32.dll")]
        unsafe static extern bool SetDeviceGammaRamp(int hdc, void* ramp);
        [DllImport("gdi32.dll")]
        unsafe static extern bool GetDeviceGammaRamp(int hdc, void* ramp);

        private static void InitializeClass()
        {

            // Taking the DC of a zero window handle gives the DC for the whole screen.
            hdc = Graphics.FromHwnd(System.IntPtr.Zero).GetHdc().ToInt32();
        }
    }
}
