using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace com.torrino.video
{
    /// <summary>
    ///     External class designed to call external windows API GDI32 which allows .net
    ///     to control the rendering process over an image
    /// </summary>
    public static class GDI32
    {
        /// <summary>
        /// See Http://pinvoke.net/default.aspx/gdi32/BitBlt.html
        /// Bitmap transfer function used to copy from one device context to another
        /// </summary>
        public enum TernaryRasterOperations
        {
            /// <summary>
            /// The value is passed as the int RasterOp argument of BitBlt, so it must stay equal to
            /// the Win32 SRCCOPY raster code, which copies source pixels straight to the
            /// destination.
            /// </summary>
            SRCCOPY = 0xCC0020
        }

        /// <param name="hdcDest">Destination Device Context</param>
        /// <param name="xDest">X pixel of Destination Context</param>
        /// <param name="yDest">Y pixel of Destination Context</param>
        /// <param name="wDest">Width of Destination Context</param>
        /// <param name="hDest">Height of Destination Context</param>
        /// <param name="hdcSource">Source Device Context</param>
        /// <param name="xSrc">X pixel of Source Context</param>
        /// <param name="ySrc">Y pixel of Source Context</param>
        /// <param name="RasterOp">Raster Operation of the Transfer</param>
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int wDest,
            int hDest, IntPtr hdcSource, int xSrc, int ySrc, int RasterOp);
    }
}
