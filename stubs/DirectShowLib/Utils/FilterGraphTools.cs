// Stand-in for DirectShowLib.Utils.FilterGraphTools (graph helpers of DirectShowLib). No COM filters are registered
// with the stand-in, so a filter asked for by class id is not found (null); sound cards come from the device list.
namespace DirectShowLib.Utils
{
    using System;
    using System.IO;

    public static class FilterGraphTools
    {
        private static readonly Guid DirectSoundRendererClsid = new Guid("79376820-07d0-11cf-a24d-0020afd79767");

        public static IBaseFilter AddFilterFromClsid(IGraphBuilder graphBuilder, Guid clsid, string name)
        {
            if (graphBuilder == null)
            {
                throw new ArgumentNullException(nameof(graphBuilder));
            }
            return null;
        }

        /// <summary>Adds a renderer for the device of that name, named after it, to the graph; null when no device has that name.</summary>
        public static IBaseFilter AddSoundCardByName(IGraphBuilder graphBuilder, Guid deviceCategory, string friendlyName, DsDevice[] devs)
        {
            if (graphBuilder == null)
            {
                throw new ArgumentNullException(nameof(graphBuilder));
            }
            foreach (var device in devs ?? DsDevice.GetDevicesOfCat(deviceCategory))
            {
                if (device.Name == friendlyName)
                {
                    var filter = new GraphFilter(DirectSoundRendererClsid, PinDirection.Input, "Audio Input pin (rendered)");
                    DsError.ThrowExceptionForHR(graphBuilder.AddFilter(filter, friendlyName));
                    return filter;
                }
            }
            return null;
        }

        /// <summary>Stand-in filters keep no settings, so the saved state of the named filter is empty.</summary>
        public static void SaveFilterFile(IGraphBuilder graphBuilder, string fileName, string filterName)
        {
            RequireFilter(graphBuilder, filterName);
            File.WriteAllBytes(fileName, new byte[0]);
        }

        public static void LoadFilterFile(IGraphBuilder graphBuilder, string fileName, string filterName)
        {
            RequireFilter(graphBuilder, filterName);
            File.ReadAllBytes(fileName);
        }

        private static void RequireFilter(IGraphBuilder graphBuilder, string filterName)
        {
            DsError.ThrowExceptionForHR(graphBuilder.EnumFilters(out var filters));
            var found = new IBaseFilter[1];
            while (filters.Next(1, found, IntPtr.Zero) == 0)
            {
                if (found[0].QueryFilterInfo(out var info) == 0 && info.achName == filterName)
                {
                    return;
                }
            }
            throw new ArgumentException("Filter not found in the graph: " + filterName, nameof(filterName));
        }
    }
}
