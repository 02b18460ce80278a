/*
 * Declares types for Win32 interop with owner-drawn controls: a struct laid out like the native
 * draw-item record, an event delegate and a list view style value.
 */
namespace net.zendera.windows
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout keeps the declared field order for marshaling, so reordering fields would
    /// break native reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Drawitemstruct
    {
        public int CtlType;
        public int CtlId;
        public int ItemId;
        public int ItemAction;
        public int ItemState;
        public IntPtr HwndItem;
        public IntPtr HDc;
        public Rect RcItem;
        public IntPtr ItemData;
    }

    public delegate void ErrorGeneratedHandler(object sender, EventArgs e);

    public enum ListViewDefaults
    {
        LvsOwnerdrawfixed = 0x400
    }
}
