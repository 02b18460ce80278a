// Stand-in for DirectShowLib (the DirectShow media graph): device enumeration and the HRESULT / pin helpers.
// The stand-in machine has two DirectSound audio renderers and no video capture devices or compressors.
namespace DirectShowLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public class DsDevice : IDisposable
    {
        internal DsDevice(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>Stand-in devices are not registered COM objects, so they have no moniker.</summary>
        public IMoniker Mon { get; }

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            if (category == FilterCategory.AudioRendererCategory)
            {
                return new[] { new DsDevice("Default DirectSound Device"), new DsDevice("DirectSound: Speakers") };
            }
            return new DsDevice[0];
        }

        public void Dispose()
        {
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }
    }

    public static class DsFindPin
    {
        /// <summary>Stand-in filters have no pins of a capture or preview category.</summary>
        public static IPin ByCategory(IBaseFilter vSource, Guid PinCategory, int iIndex)
        {
            return null;
        }
    }
}
