// Stand-in for DirectShowLib (the DirectShow media graph): the Video Mixing Renderer 9 filter. It draws nothing;
// when a file with video is rendered in its graph it reports a fixed 640x480 native size and, in renderless mode,
// asks the advised allocator for its surface (InitializeDevice) as the renderer does when it connects.
namespace DirectShowLib
{
    using System;

    public class VideoMixingRenderer9 : IBaseFilter, IVMRFilterConfig9, IVMRSurfaceAllocatorNotify9, IVMRMixerControl9, IVMRWindowlessControl9, IVMRMixerBitmap9
    {
        private const int VideoWidth = 640;
        private const int VideoHeight = 480;
        private const int FormatX8R8G8B8 = 22;

        private readonly GraphFilter _filter = new GraphFilter(new Guid("51b4abf3-748f-4e3b-a276-c828330e926a"), PinDirection.Input, "VMR Input0");
        private VMR9Mode _mode = VMR9Mode.Windowed;
        private IVMRSurfaceAllocator9 _allocator;
        private VMR9MixerPrefs _mixingPrefs = VMR9MixerPrefs.NoDecimation | VMR9MixerPrefs.ARAdjustXorY | VMR9MixerPrefs.BiLinearFiltering | VMR9MixerPrefs.RenderTargetRGB;
        private int _nativeWidth;
        private int _nativeHeight;

        public int GetClassID(out Guid pClassID)
        {
            return _filter.GetClassID(out pClassID);
        }

        public int EnumPins(out IEnumPins ppEnum)
        {
            return _filter.EnumPins(out ppEnum);
        }

        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            return _filter.QueryFilterInfo(out pInfo);
        }

        public int JoinFilterGraph(IFilterGraph pGraph, string pName)
        {
            return _filter.JoinFilterGraph(pGraph, pName);
        }

        public int SetNumberOfStreams(int dwMaxStreams)
        {
            return dwMaxStreams < 1 || dwMaxStreams > 16 ? FilterGraph.EInvalidArg : 0;
        }

        public int SetRenderingMode(VMR9Mode mode)
        {
            _mode = mode;
            return 0;
        }

        public int AdviseSurfaceAllocator(IntPtr dwUserID, IVMRSurfaceAllocator9 lpIVRMSurfaceAllocator)
        {
            _allocator = lpIVRMSurfaceAllocator;
            return 0;
        }

        /// <summary>
        /// Ignores the device and monitor and always reports success.
        /// </summary>
        public int SetD3DDevice(IntPtr lpD3DDevice, IntPtr hMonitor)
        {
            return 0;
        }

        public int SetAlpha(int dwStreamID, float Alpha)
        {
            return Alpha < 0f || Alpha > 1f ? FilterGraph.EInvalidArg : 0;
        }

        public int SetMixingPrefs(VMR9MixerPrefs dwMixerPrefs)
        {
            _mixingPrefs = dwMixerPrefs;
            return 0;
        }

        public int GetMixingPrefs(out VMR9MixerPrefs pdwMixerPrefs)
        {
            pdwMixerPrefs = _mixingPrefs;
            return 0;
        }

        /// <summary>
        /// The aspect ratio given back is simply the native size: 640x480 once Connect has seen
        /// video, and 0x0 before that or after audio only. The real renderer reports the aspect
        /// ratio separately from the size.
        /// </summary>
        public int GetNativeVideoSize(out int lpWidth, out int lpHeight, out int lpARWidth, out int lpARHeight)
        {
            lpWidth = lpARWidth = _nativeWidth;
            lpHeight = lpARHeight = _nativeHeight;
            return 0;
        }

        /// <summary>
        /// The rectangles here, like the window, mode and bitmap in the next three methods, are
        /// dropped with a success code, since this stub draws nothing.
        /// </summary>
        public int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect)
        {
            return 0;
        }

        public int SetVideoClippingWindow(IntPtr hwnd)
        {
            return 0;
        }

        public int SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode)
        {
            return 0;
        }

        public int SetAlphaBitmap(ref VMR9AlphaBitmap pBmpParms)
        {
            return 0;
        }

        internal int Connect(bool video)
        {
            _nativeWidth = video ? VideoWidth : 0;
            _nativeHeight = video ? VideoHeight : 0;
            if (video && _mode == VMR9Mode.Renderless && _allocator != null)
            {
                var info = new VMR9AllocationInfo { dwFlags = VMR9SurfaceAllocationFlags.TextureSurface, dwWidth = VideoWidth, dwHeight = VideoHeight, Format = FormatX8R8G8B8 };
                int buffers = 1;
                return _allocator.InitializeDevice(IntPtr.Zero, ref info, ref buffers);
            }
            return 0;
        }
    }
}
