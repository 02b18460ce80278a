using System;
using System.Windows.Forms;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    /// Reads the primary screen's display mode. Mode changes are not made on this platform:
    /// a request is only logged.
    /// </summary>
    public static class DisplayManager
    {
        /// <summary>
        /// Frequency is 0 (unknown): Screen does not report the refresh rate.
        /// </summary>
        public static DisplaySettings GetCurrentSettings()
        {
            var primary = Screen.PrimaryScreen;
            return new DisplaySettings
            {
                Index = Array.IndexOf(Screen.AllScreens, primary),
                Width = primary.Bounds.Width,
                Height = primary.Bounds.Height,
                BitCount = primary.BitsPerPixel,
                Orientation = Orientation.Default
            };
        }

        public static void SetDisplaySettings(DisplaySettings newDisplayMode)
        {
            LogWriter.WriteLine("SetDisplaySettings :: display mode " + newDisplayMode + " on screen " + newDisplayMode.Index +
                                " not applied, mode changes are not supported here; current mode " + GetCurrentSettings(),
                LogMode.Warning, SourceThread.MediaPlayer);
        }
    }
}
