/*
 * Wraps four gdi32 device-context calls behind a Win32NT check, so the same callers run on other
 * platforms, where the calls do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace com.torrino.video
{
    /// <summary>
    /// GDI device context calls for the VMR9 overlay bitmap. Off Windows there is no GDI: the
    /// calls do nothing and CreateCompatibleDC returns IntPtr.Zero.
    /// </summary>
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Only Win32NT counts as Windows; Mono on Unix reports another platform, so every GDI call
        /// is skipped there.
        /// </summary>
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        private static extern IntPtr CreateCompatibleDCNative(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        private static extern IntPtr SelectObjectNative(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObjectNative(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDCNative(IntPtr hdc);

        public static IntPtr CreateCompatibleDC(IntPtr hdc)
        {
            // Off Windows, callers receive IntPtr.Zero and must not use it as a device context.
            return IsWindows ? CreateCompatibleDCNative(hdc) : IntPtr.Zero;
        }

        public static void SelectObject(IntPtr hdc, IntPtr hgdiobj)
        {
            if (IsWindows)
            {
                // The handle of the previously selected object that GDI returns is discarded, so
                // callers cannot restore it through this wrapper.
                SelectObjectNative(hdc, hgdiobj);
            }
        }

        public static void DeleteObject(IntPtr hgdiobj)
        {
            // The results of DeleteObject and DeleteDC are ignored, so a failed delete is not
            // reported.
            if (IsWindows)
            {
                DeleteObjectNative(hgdiobj);
            }
        }

        public static void DeleteDC(IntPtr hdc)
        {
            if (IsWindows)
            {
                DeleteDCNative(hdc);
            }
        }
    }
}
