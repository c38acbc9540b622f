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
        /// Device context of the whole screen, taken from a zero window handle. The Graphics it
        /// comes from is kept and never finalized, so the DC stays usable until the process ends.
        /// </summary>
        private static Graphics screen;
        private static IntPtr hdc;
        [DllImport("gdi32.dll")]
        unsafe static extern bool SetDeviceGammaRamp(IntPtr hdc, void* ramp);
        [DllImport("gdi32.dll")]
        unsafe static extern bool GetDeviceGammaRamp(IntPtr hdc, void* ramp);

        private static void InitializeClass()
        {

            // Taking the DC of a zero window handle gives the DC for the whole screen.
            screen = Graphics.FromHwnd(System.IntPtr.Zero);
            hdc = screen.GetHdc();
            GC.SuppressFinalize(screen);
        }

        /// <summary>
        /// Sets the screen's gamma ramp from three values in 0..255; 127, 127, 127 gives the
        /// identity ramp. Brightness moves every level up or down, contrast steepens or flattens
        /// the curve about the middle, gamma bends it.
        /// </summary>
        public static unsafe bool SetBrightnessContrastGamma(int brightness, int contrast, int gamma)
        {
            if (screen == null) InitializeClass();
            ushort* ramp = stackalloc ushort[3 * 256];
            double exponent = Math.Pow(2, (127 - gamma) / 127.0);
            for (int i = 0; i < 256; i++)
            {
                double level = Math.Pow(i / 255.0, exponent);
                level = (level - 0.5) * contrast / 127.0 + 0.5 + (brightness - 127) / 255.0;
                ushort value = (ushort)Math.Max(0, Math.Min(65535, Math.Round(level * 65535)));
                ramp[i] = ramp[256 + i] = ramp[512 + i] = value;
            }
            return SetDeviceGammaRamp(hdc, ramp);
        }
    }
}
