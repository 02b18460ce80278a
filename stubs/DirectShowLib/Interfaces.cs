// Stand-in for DirectShowLib (the DirectShow media graph): the graph, filter, pin and renderer interfaces,
// with the members the player calls. Methods return HRESULTs as DirectShow does (0 = S_OK, negative = failure).
namespace DirectShowLib
{
    using System;

    /// <summary>
    /// These interfaces carry no COM import attributes or interface ids, unlike DirectShowLib's, so
    /// they cannot be cast from real COM objects; only managed classes implement them here.
    /// </summary>
    public interface IPersist
    {
        int GetClassID(out Guid pClassID);
    }

    /// <summary>
    /// Empty in this stub, whereas DirectShowLib's IMediaFilter declares Stop, Pause, Run, GetState
    /// and the sync source methods, which IBaseFilter then inherits.
    /// </summary>
    public interface IMediaFilter : IPersist
    {
    }

    public interface IBaseFilter : IMediaFilter
    {
        int EnumPins(out IEnumPins ppEnum);
        int QueryFilterInfo(out FilterInfo pInfo);
        int JoinFilterGraph(IFilterGraph pGraph, string pName);
    }

    public interface IPin
    {
        int BeginFlush();
        int EndFlush();
        int QueryPinInfo(out PinInfo pInfo);
    }

    public interface IEnumPins
    {
        int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    }

    public interface IEnumFilters
    {
        int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int RemoveFilter(IBaseFilter pFilter);
        int EnumFilters(out IEnumFilters ppEnum);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int Render(IPin ppinOut);
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
        int GetState(int msTimeout, out FilterState pfs);
        int StopWhenReady();
    }

    public interface IMediaSeeking
    {
        int GetDuration(out long pDuration);
        int GetStopPosition(out long pStop);
        int GetPositions(out long pCurrent, out long pStop);
        int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
        int SetRate(double dRate);
        int GetRate(out double pdRate);
    }

    /// <summary>
    /// No members here, unlike DirectShowLib's IMediaEventEx, which has GetEvent, FreeEventParams
    /// and SetNotifyWindow among others.
    /// </summary>
    public interface IMediaEventEx
    {
    }

    public interface IBasicAudio
    {
        int put_Volume(int lVolume);
        int get_Volume(out int plVolume);
        int put_Balance(int lBalance);
        int get_Balance(out int plBalance);
    }

    /// <summary>
    /// Empty in this stub, while DirectShowLib's IBasicVideo reports the source and destination
    /// video sizes.
    /// </summary>
    public interface IBasicVideo
    {
    }

    public interface IVideoWindow
    {
        int put_WindowStyle(WindowStyle windowStyle);
        int put_AutoShow(OABool autoShow);
        int put_Visible(OABool visible);
        int put_Owner(IntPtr owner);
        int put_FullScreenMode(OABool fullScreenMode);
        int SetWindowPosition(int left, int top, int width, int height);
        int HideCursor(OABool hideCursor);
    }

    public interface ISpecifyPropertyPages
    {
        int GetPages(out DsCAUUID pPages);
    }

    public interface IFileSinkFilter
    {
    }

    public interface IAMCrossbar
    {
    }

    public interface IAMTVTuner
    {
        int put_Channel(int lChannel, int lVideoSubChannel, int lAudioSubChannel);
        int put_InputType(int lIndex, TunerInputType inputType);
    }

    public interface IAMVideoControl
    {
        int SetMode(IPin pPin, VideoControlFlags mode);
    }

    public interface IAMVfwCompressDialogs
    {
        int ShowDialog(VfwCompressDialogs iDialog, IntPtr hwnd);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int SetOutputFileName(Guid pType, string lpstrFile, out IBaseFilter ppbf, out IFileSinkFilter ppSink);
        int FindInterface(Guid? pCategory, Guid? pType, IBaseFilter pbf, Guid riid, out object ppint);
        int RenderStream(Guid? pCategory, Guid? pType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
        int FindPin(object pSource, PinDirection pindir, Guid? pCategory, Guid? pType, bool fUnconnected, int zeroBasedIndex, out IPin ppPin);
    }

    public interface IVMRFilterConfig9
    {
        int SetNumberOfStreams(int dwMaxStreams);
        int SetRenderingMode(VMR9Mode mode);
    }

    public interface IVMRSurfaceAllocator9
    {
        int InitializeDevice(IntPtr dwUserID, ref VMR9AllocationInfo lpAllocInfo, ref int lpNumBuffers);
        int TerminateDevice(IntPtr dwID);
        int GetSurface(IntPtr dwUserID, int SurfaceIndex, int SurfaceFlags, out IntPtr lplpSurface);
        int AdviseNotify(IVMRSurfaceAllocatorNotify9 lpIVMRSurfAllocNotify);
    }

    public interface IVMRImagePresenter9
    {
        int StartPresenting(IntPtr dwUserID);
        int StopPresenting(IntPtr dwUserID);
        int PresentImage(IntPtr dwUserID, ref VMR9PresentationInfo lpPresInfo);
    }

    public interface IVMRSurfaceAllocatorNotify9
    {
        int AdviseSurfaceAllocator(IntPtr dwUserID, IVMRSurfaceAllocator9 lpIVRMSurfaceAllocator);
        int SetD3DDevice(IntPtr lpD3DDevice, IntPtr hMonitor);
    }

    public interface IVMRMixerControl9
    {
        int SetAlpha(int dwStreamID, float Alpha);
        int SetMixingPrefs(VMR9MixerPrefs dwMixerPrefs);
        int GetMixingPrefs(out VMR9MixerPrefs pdwMixerPrefs);
    }

    public interface IVMRMixerBitmap9
    {
        int SetAlphaBitmap(ref VMR9AlphaBitmap pBmpParms);
    }

    public interface IVMRWindowlessControl9
    {
        int GetNativeVideoSize(out int lpWidth, out int lpHeight, out int lpARWidth, out int lpARHeight);
        int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect);
        int SetVideoClippingWindow(IntPtr hwnd);
        int SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode);
    }
}
