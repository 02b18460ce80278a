// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): the adapter manager. There is one adapter for each
// screen Windows Forms reports, named after the screen, running in the screen's size at 60 Hz X8R8G8B8.
namespace Microsoft.DirectX.Direct3D
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public static class Manager
    {
        public static AdapterListCollection Adapters
        {
            get { return new AdapterListCollection(Screen.AllScreens); }
        }

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Caps { TextureFilterCaps = new FilterCaps { SupportsMinifyLinear = true, SupportsMagnifyLinear = true } };
        }

        /// <summary>The stand-in device converts nothing, so every conversion is accepted.</summary>
        public static bool CheckDeviceFormatConversion(int adapter, DeviceType deviceType, Format sourceFormat, Format targetFormat)
        {
            return true;
        }

        /// <summary>Stand-in adapters have no monitor handle.</summary>
        public static IntPtr GetAdapterMonitor(int adapter)
        {
            return IntPtr.Zero;
        }
    }

    public class AdapterListCollection
    {
        private readonly AdapterInformation[] _adapters;

        internal AdapterListCollection(Screen[] screens)
        {
            _adapters = screens.Select((screen, i) => new AdapterInformation(i, screen)).ToArray();
        }

        public int Count
        {
            get { return _adapters.Length; }
        }

        public AdapterInformation Default
        {
            get { return _adapters[0]; }
        }

        public AdapterInformation this[int index]
        {
            get { return _adapters[index]; }
        }
    }

    public class AdapterInformation
    {
        internal AdapterInformation(int adapter, Screen screen)
        {
            Adapter = adapter;
            Information = new AdapterDetails { DeviceName = screen.DeviceName };
            CurrentDisplayMode = new DisplayMode { Width = screen.Bounds.Width, Height = screen.Bounds.Height, RefreshRate = 60, Format = Format.X8R8G8B8 };
        }

        public int Adapter { get; }

        public AdapterDetails Information { get; }

        public DisplayMode CurrentDisplayMode { get; }

        public IEnumerable<DisplayMode> SupportedDisplayModes
        {
            get { return new[] { CurrentDisplayMode }; }
        }
    }

    public class AdapterDetails
    {
        public string DeviceName { get; set; }

        public override string ToString()
        {
            return DeviceName;
        }
    }

    public struct DisplayMode
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int RefreshRate { get; set; }
        public Format Format { get; set; }

        public override string ToString()
        {
            return Width + "x" + Height + " " + RefreshRate + "Hz " + Format;
        }
    }

    public struct Caps
    {
        public FilterCaps TextureFilterCaps { get; set; }
    }

    public struct FilterCaps
    {
        public bool SupportsMinifyLinear { get; set; }
        public bool SupportsMagnifyLinear { get; set; }
    }
}
