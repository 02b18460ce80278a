namespace net.zendera.windows
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Win32 RECT: edges in pixels, in this order for marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
