using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    /// Window and cursor calls, done through Windows Forms so they work under Mono too. The OLE
    /// property frame exists on Windows only and is skipped (with a log line) elsewhere.
    /// </summary>
    internal static class NativeMethods
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("oleaut32.dll", EntryPoint = "OleCreatePropertyFrame", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int OleCreatePropertyFrameNative(IntPtr hwndOwner, int x, int y, [MarshalAs(UnmanagedType.LPWStr)] string lpszCaption,
            int cObjects, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.IUnknown)] object[] ppUnk,
            int cPages, IntPtr lpPageClsId, int lcid, int dwReserved, IntPtr lpvReserved);

        public static void OleCreatePropertyFrame(IntPtr parent, int x, int y, string caption, int cObjects, object[] ppUnk,
            int cPages, IntPtr pageClsIds, int lcid, int reserved, IntPtr pvReserved)
        {
            if (!IsWindows)
            {
                LogWriter.WriteLine("OleCreatePropertyFrame :: property pages of " + caption + " are not available on this platform",
                    LogMode.Warning, SourceThread.MediaPlayer);
                return;
            }

            Marshal.ThrowExceptionForHR(OleCreatePropertyFrameNative(parent, x, y, caption, cObjects, ppUnk, cPages, pageClsIds, lcid, reserved, pvReserved));
        }

        public static void SetCursorPos(int x, int y)
        {
            Cursor.Position = new Point(x, y);
        }

        /// <summary>
        /// Brings the form owning the window handle to the front.
        /// </summary>
        public static void SetForegroundWindow(IntPtr handle)
        {
            Control.FromHandle(handle)?.FindForm()?.Activate();
        }

        /// <summary>
        /// Shows (true) or hides (false) the mouse cursor.
        /// </summary>
        public static void ShowHideCursor(bool show)
        {
            if (show)
            {
                Cursor.Show();
            }
            else
            {
                Cursor.Hide();
            }
        }
    }
}
