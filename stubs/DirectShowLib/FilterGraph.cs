// Stand-in for DirectShowLib (the DirectShow media graph): the filter graph manager. Nothing is decoded or
// heard: RenderFile adds a source filter named after the file, takes the length from a WAV header (other files
// get a fixed 180 s) and the position then runs with the clock while the graph runs, up to the stop position.
namespace DirectShowLib
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaSeeking, IMediaEventEx, IBasicAudio, IBasicVideo, IVideoWindow
    {
        internal const int EPointer = unchecked((int)0x80004003);
        internal const int ENoInterface = unchecked((int)0x80004002);
        internal const int ENotImpl = unchecked((int)0x80004001);
        internal const int EFail = unchecked((int)0x80004005);
        internal const int EInvalidArg = unchecked((int)0x80070057);
        private const int EFileNotFound = unchecked((int)0x80070002);
        private const int VfwENotInGraph = unchecked((int)0x8004025F);
        private const int VfwECannotRender = unchecked((int)0x80040218);
        private const long UnitsPerSecond = 10000000L;
        private const long DefaultDuration = 180 * UnitsPerSecond;
        private static readonly Guid AsyncReaderClsid = new Guid("e436ebb5-524f-11ce-9f53-0020af0ba770");
        private static readonly string[] VideoExtensions = { ".avi", ".mp4", ".m4v", ".mpg", ".mpeg", ".wmv", ".mov", ".mkv", ".flv", ".vob", ".ts", ".webm" };

        private readonly List<IBaseFilter> _filters = new List<IBaseFilter>();
        private FilterState _state = FilterState.Stopped;
        private long _position;
        private long _mark;
        private long _stop;
        private long _duration;
        private double _rate = 1.0;
        private int _volume;
        private int _balance;

        /// <summary>
        /// A duplicate or null name is kept as given (null becomes empty), where DirectShow makes
        /// up a unique name and, for a duplicate, returns VFW_S_DUPLICATE_NAME.
        /// </summary>
        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            if (pFilter == null)
            {
                return EPointer;
            }
            lock (_filters)
            {
                _filters.Add(pFilter);
            }
            return pFilter.JoinFilterGraph(this, pName ?? "");
        }

        public int RemoveFilter(IBaseFilter pFilter)
        {
            lock (_filters)
            {
                if (!_filters.Remove(pFilter))
                {
                    return VfwENotInGraph;
                }
            }
            return pFilter.JoinFilterGraph(null, null);
        }

        public int EnumFilters(out IEnumFilters ppEnum)
        {
            lock (_filters)
            {
                ppEnum = new GraphEnum(_filters.ToArray());
            }
            return 0;
        }

        public int Render(IPin ppinOut)
        {
            // Always fails with VFW_E_CANNOT_RENDER, where DirectShow would build a chain of
            // filters from the pin to a renderer.
            return VfwECannotRender;
        }

        /// <summary>
        /// Succeeds for any file that exists without checking that it can be decoded, adding only a
        /// source filter, whereas DirectShow fails for a file type it cannot render; the play list
        /// argument is ignored.
        /// </summary>
        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            if (!File.Exists(lpcwstrFile))
            {
                return EFileNotFound;
            }
            AddFilter(new GraphFilter(AsyncReaderClsid, PinDirection.Output, "Output"), lpcwstrFile);
            VideoMixingRenderer9[] renderers;
            lock (_filters)
            {
                _duration = ReadDuration(lpcwstrFile);
                _stop = _duration;
                _position = 0;
                _mark = Stopwatch.GetTimestamp();
                renderers = _filters.OfType<VideoMixingRenderer9>().ToArray();
            }
            bool video = VideoExtensions.Contains(Path.GetExtension(lpcwstrFile).ToLowerInvariant());
            foreach (var renderer in renderers)
            {
                int hr = renderer.Connect(video);
                if (hr < 0)
                {
                    return hr;
                }
            }
            return 0;
        }

        public int Run()
        {
            lock (_filters)
            {
                if (_state != FilterState.Running)
                {
                    _mark = Stopwatch.GetTimestamp();
                }
                _state = FilterState.Running;
            }
            return 0;
        }

        public int Pause()
        {
            return Halt(FilterState.Paused);
        }

        public int Stop()
        {
            return Halt(FilterState.Stopped);
        }

        public int StopWhenReady()
        {
            return Halt(FilterState.Stopped);
        }

        /// <summary>
        /// msTimeout is ignored and the state comes back at once with S_OK, where DirectShow can
        /// return VFW_S_STATE_INTERMEDIATE while a change is still under way.
        /// </summary>
        public int GetState(int msTimeout, out FilterState pfs)
        {
            pfs = _state;
            return 0;
        }

        public int GetDuration(out long pDuration)
        {
            pDuration = _duration;
            return 0;
        }

        public int GetStopPosition(out long pStop)
        {
            pStop = _stop;
            return 0;
        }

        public int GetPositions(out long pCurrent, out long pStop)
        {
            lock (_filters)
            {
                pCurrent = Current();
                pStop = _stop;
            }
            return 0;
        }

        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            lock (_filters)
            {
                long current = Seek(Current(), pCurrent, dwCurrentFlags, Current());
                long stop = Math.Max(0, Math.Min(_duration, Seek(_stop, pStop, dwStopFlags, current)));
                _position = Math.Max(0, Math.Min(current, stop));
                _stop = stop;
                _mark = Stopwatch.GetTimestamp();
            }
            return 0;
        }

        public int SetRate(double dRate)
        {
            if (dRate <= 0)
            {
                return EInvalidArg;
            }
            lock (_filters)
            {
                _position = Current();
                _mark = Stopwatch.GetTimestamp();
                _rate = dRate;
            }
            return 0;
        }

        public int GetRate(out double pdRate)
        {
            pdRate = _rate;
            return 0;
        }

        public int put_Volume(int lVolume)
        {
            if (lVolume < -10000 || lVolume > 0)
            {
                return EInvalidArg;
            }
            _volume = lVolume;
            return 0;
        }

        public int get_Volume(out int plVolume)
        {
            plVolume = _volume;
            return 0;
        }

        public int put_Balance(int lBalance)
        {
            if (lBalance < -10000 || lBalance > 10000)
            {
                return EInvalidArg;
            }
            _balance = lBalance;
            return 0;
        }

        public int get_Balance(out int plBalance)
        {
            plBalance = _balance;
            return 0;
        }

        /// <summary>
        /// This and the other window calls only return S_OK: no video window is made, owned, shown,
        /// moved, sized or set full screen.
        /// </summary>
        public int put_WindowStyle(WindowStyle windowStyle)
        {
            return 0;
        }

        public int put_AutoShow(OABool autoShow)
        {
            return 0;
        }

        public int put_Visible(OABool visible)
        {
            return 0;
        }

        public int put_Owner(IntPtr owner)
        {
            return 0;
        }

        public int put_FullScreenMode(OABool fullScreenMode)
        {
            return 0;
        }

        public int SetWindowPosition(int left, int top, int width, int height)
        {
            return 0;
        }

        public int HideCursor(OABool hideCursor)
        {
            return 0;
        }

        private int Halt(FilterState state)
        {
            lock (_filters)
            {
                _position = Current();
                _mark = Stopwatch.GetTimestamp();
                _state = state;
            }
            return 0;
        }

        /// <summary>Position in 100 ns units; while running it advances with the clock at the rate, up to the stop position.</summary>
        private long Current()
        {
            if (_state != FilterState.Running)
            {
                return _position;
            }
            double elapsed = (Stopwatch.GetTimestamp() - _mark) * (double)UnitsPerSecond / Stopwatch.Frequency;
            return Math.Min(_stop, _position + (long)(elapsed * _rate));
        }

        private static long Seek(long old, long value, AMSeekingSeekingFlags flags, long basis)
        {
            switch ((int)flags & 3)
            {
                case 1:
                    return value;
                case 2:
                    return old + value;
                case 3:
                    return basis + value;
                default:
                    return old;
            }
        }

        /// <summary>Length of a PCM WAV file from its header (data size / byte rate); other files get the fixed length.</summary>
        private static long ReadDuration(string file)
        {
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(file)))
                {
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                    {
                        return DefaultDuration;
                    }
                    reader.ReadInt32();
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                    {
                        return DefaultDuration;
                    }
                    long byteRate = 0;
                    while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                    {
                        string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                        long size = reader.ReadUInt32();
                        if (id == "data" && byteRate > 0)
                        {
                            size = Math.Min(size, reader.BaseStream.Length - reader.BaseStream.Position);
                            return size * UnitsPerSecond / byteRate;
                        }
                        long next = reader.BaseStream.Position + size + (size & 1);
                        if (id == "fmt " && size >= 12)
                        {
                            reader.ReadBytes(8);
                            byteRate = reader.ReadUInt32();
                        }
                        reader.BaseStream.Position = next;
                    }
                }
            }
            catch (IOException)
            {
            }
            return DefaultDuration;
        }
    }

    /// <summary>A filter of the stand-in graph (file source or audio renderer): a name, a class id and one pin.</summary>
    internal class GraphFilter : IBaseFilter
    {
        private readonly Guid _clsid;
        private readonly IPin[] _pins;
        private string _name = "";
        private IFilterGraph _graph;

        internal GraphFilter(Guid clsid, PinDirection direction, string pinName)
        {
            _clsid = clsid;
            _pins = new IPin[] { new GraphPin(direction, pinName) };
        }

        public int GetClassID(out Guid pClassID)
        {
            pClassID = _clsid;
            return 0;
        }

        public int EnumPins(out IEnumPins ppEnum)
        {
            ppEnum = new GraphEnum(_pins);
            return 0;
        }

        /// <summary>The name comes back cut to 127 characters, as DirectShow keeps it in a 128-character buffer.</summary>
        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            pInfo = new FilterInfo { achName = _name.Length > 127 ? _name.Substring(0, 127) : _name, pGraph = _graph };
            return 0;
        }

        public int JoinFilterGraph(IFilterGraph pGraph, string pName)
        {
            _graph = pGraph;
            _name = pName ?? "";
            return 0;
        }
    }

    internal class GraphPin : IPin
    {
        private readonly PinDirection _direction;
        private readonly string _name;

        internal GraphPin(PinDirection direction, string name)
        {
            _direction = direction;
            _name = name;
        }

        /// <summary>
        /// Flushing has no data to discard here and just returns S_OK.
        /// </summary>
        public int BeginFlush()
        {
            return 0;
        }

        public int EndFlush()
        {
            return 0;
        }

        public int QueryPinInfo(out PinInfo pInfo)
        {
            pInfo = new PinInfo { dir = _direction, name = _name };
            return 0;
        }
    }

    /// <summary>Enumerates a snapshot of filters or pins: S_OK (0) while it fills the array, S_FALSE (1) at the end.</summary>
    internal class GraphEnum : IEnumFilters, IEnumPins
    {
        private readonly IList _items;
        private int _next;

        internal GraphEnum(IList items)
        {
            _items = items;
        }

        public int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched)
        {
            return Fetch(cFilters, ppFilter, pcFetched);
        }

        public int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
        {
            return Fetch(cPins, ppPins, pcFetched);
        }

        private int Fetch<T>(int count, T[] into, IntPtr fetched)
        {
            int n = 0;
            while (n < count && _next < _items.Count)
            {
                into[n++] = (T)_items[_next++];
            }
            if (fetched != IntPtr.Zero)
            {
                Marshal.WriteInt32(fetched, n);
            }
            return n == count ? 0 : 1;
        }
    }
}
