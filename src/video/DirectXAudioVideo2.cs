/*
 * Plays a channel's media file through a DirectShow filter graph. Audio goes to a named sound
 * card, with an optional compressor and extra filters added by CLSID. Video goes to one of three
 * outputs: a renderless VMR9 feeding a Direct3D allocator, a windowless VMR9 drawing into a
 * window, or the graph's own video window. Init builds a new graph in a fixed order; Play reuses
 * that graph for the same display handle and swaps only the source filter. Volume ramps run on a
 * thread steered by the shared _fadeCommand field. Callers poll IsPlayerFinished, which also
 * refreshes the filter state that Pause reads.
 */
namespace com.torrino.video
{
    using com.torrino.common;
    using com.torrino.config;
    using com.torrino.dlp;
    using com.torrino.player;
    using com.torrino.utilities;
    using DirectShowLib;
    using DirectShowLib.Utils;
    using MediaType = com.torrino.player.MediaType;
    using Microsoft.DirectX.Direct3D;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Holds at most one filter graph at a time, together with the interface references taken from
    /// it. Every public entry point that builds or rebuilds a graph goes through CleanUp first, so
    /// the fields below are either all from the current graph or null.
    /// </summary>
    public class DirectXAudioVideo2 : IVideoMediaPlayer, IDisposable
    {
        public readonly Guid DirectshowFiltergraphGuid = new Guid("e436ebb3-524f-11ce-9f53-0020af0ba770");
        /// <summary>
        /// Name under which both VMR9 setups add the renderer to the graph, so the renderer can be
        /// found or kept by name later.
        /// </summary>
        public readonly string VmrNameInGraph = "Video Mixing Renderer 9";
        /// <summary>
        /// CLSID handed to AddFilterFromClsid in SetCompressor. The filter joins the graph under
        /// CompressorNameInGraph, and that is the name RemoveFilterByName, SaveCompressor and
        /// LoadCompressor use to locate it.
        /// </summary>
        public readonly Guid NtrackCompressorGuid = new Guid("DFECAC91-C33C-11D2-AD88-000000000000");
        public const string CompressorNameInGraph = "Compressor";
        public const int WmGraphnotify = 32769;
        public const int WsChild = 1073741824;
        public const int WsClipchildren = 33554432;
        public const int WsClipsiblings = 67108864;
        public const int EcComplete = 1;
        /// <summary>
        /// IBasicAudio balance runs from -10000 (left only) through 0 to 10000 (right only).
        /// SetAudioBalance writes these same literals for Left, Right and every other StereoChannel
        /// value.
        /// </summary>
        public const int BalanceLeft = -10000;
        public const int BalanceRight = 10000;
        public const int BalanceCenter = 0;
        /// <summary>
        /// IBasicAudio volume is in hundredths of a decibel, where 0 is full level. SetVolume maps
        /// 0 to 100 percent onto the range VOLUME_MIN to VOLUME_MAX, which is -50 dB up to 0 dB.
        /// </summary>
        public const int VOLUME_MAX = 0;
        public const int VOLUME_MIN = -5000;
        public const string DirectSoundRendererTextFilter = "DirectSound";
        public const string DirectSoundRendererDefaultTextFilter = "Default";
        public const string DirectSoundRendererDefault = "Default DirectSound Device";
        /// <summary>
        /// Init, Play and PlayHeadPhones return PlaySuccess or PlayUnknownError. Stop, Pause and
        /// Play(int) return PlaySuccess even after they log a failure, so their return value tells
        /// the caller nothing about errors.
        /// </summary>
        public const int PlaySuccess = 0;
        public const int PlayNoAudioDevice = -10000;
        public const int PlayUnknownError = -20000;
        public const double DefaultPlaybackRate = 1.0;
        /// <summary>
        /// COM interface on the compressor filter, reached by casting _compressorFilter.
        /// PreserveSig makes each method return its HRESULT instead of throwing.
        /// SetCompressorPreset passes the result of UsePreset to DsError.ThrowExceptionForHR.
        /// </summary>
        [Guid("36A22460-0CC9-11D0-8574-00A0C9053912"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), SuppressUnmanagedCodeSecurity]
        private interface IStaticFilterPreset
        {
            [PreserveSig]
            int GetPresetCount(out long piCount);
            [PreserveSig]
            int GetPresetName([In] long index, [MarshalAs(UnmanagedType.LPWStr)] out string pszName, [In] short cchName);
            [PreserveSig]
            int UsePreset([In] long index);
        }

        public static Guid GuidDirectshowFilters = new Guid("083863F1-70DE-11D0-BD40-00A0C911CE86");

        /// <summary>
        /// Path last passed to RenderFile. RenderFile names the source filter after the file, so
        /// Play uses this string to find and remove the previous track's source before rendering
        /// the next one.
        /// </summary>
        private string _lastMediaUrl = "";
        /// <summary>
        /// Sound card name currently in the graph. SetSoundCard compares it with the requested card
        /// to decide whether the old renderer must be removed first.
        /// </summary>
        private string _lastAudioRenderer = "";
        /// <summary>
        /// Position in 100-ns units seen at the last IsPlayerFinished poll. It starts at -1 so that
        /// a first poll at position 0 still counts as progress. Play, PlayHeadPhones and Seek reset
        /// it.
        /// </summary>
        private double _lastPosition = -1.0;
        /// <summary>
        /// Shared between the caller and the fade thread. FadeThreadFunction reads it on every step
        /// and sets it to FadeComplete itself when a ramp ends.
        /// </summary>
        private CrossfadeType _fadeCommand = CrossfadeType.Mute;
        private IGraphBuilder _graphBuilder;
        private IMediaControl _mediaCtrl;
        private IMediaEventEx _mediaEvt;
        private IMediaSeeking _mediaSeek;
        private IBasicAudio _basicAudio;
        private IBaseFilter _soundCardFilter;
        private IBaseFilter _compressorFilter;
        private IStaticFilterPreset _staticFilterPreset;
        private IBasicVideo _basicVideo;
        private IVideoWindow _videoWindow;
        private IVMRMixerControl9 _videoMixerCtrl;
        private IVMRFilterConfig9 _filterConfig;
        private IVMRSurfaceAllocatorNotify9 _vmrSurfAllocNotify;
        private IVMRWindowlessControl9 _vmrWindow;
        private IBaseFilter _vmr9;
        /// <summary>
        /// Guards VideoAllocator while it is created, resized and disposed, and also while
        /// RenderFile runs. The allocator is never swapped or used mid-render under this lock.
        /// </summary>
        private readonly object _allocatorLock = new object();
        private PlayerOutputMode _videoMode;
        /// <summary>
        /// Window handle the graph was built for. Play rebuilds the whole graph through Init when a
        /// different handle arrives.
        /// </summary>
        private IntPtr _displayTarget;
        /// <summary>
        /// Compressor preset index last applied. Play passes it to SetCompressor, which recreates
        /// the filter when the requested preset differs.
        /// </summary>
        private int _lastCompressorPreset;
        private Thread _fadeThread;
        private int _channelIndex;
        private bool _mute;
        private long _trackStartTime;
        /// <summary>
        /// Cached graph state, written only by IsPlayerFinished through GetState. Pause and
        /// PlayState read this cache rather than querying the graph, so they are only as current as
        /// the last poll.
        /// </summary>
        private FilterState _graphFilterState;
        private double _graphPlaybackRate;
        /// <summary>
        /// Set by ReloadCompressor and consumed by the next SetCompressor call. That call removes
        /// and re-adds the compressor even when the preset is unchanged.
        /// </summary>
        private bool _reloadCompressor;
        /// <summary>
        /// Native video size read after rendering in SetConfigureVmr9VideoPostRender.
        /// ResizeVideoWindow reuses it as the source rectangle in VMR9 mode.
        /// </summary>
        private int _vmr9Sourcewidth;
        private int _vmr9Sourceheight;

        /// <summary>
        /// Exposes the same lock object this class takes around allocator creation, resizing,
        /// disposal and RenderFile, so outside code that touches VideoAllocator can use the same
        /// lock.
        /// </summary>
        public object AllocatorLock
        {
            get
            {
                return _allocatorLock;
            }
        }

        public CrossFade CrossfadeSettings { get; set; }

        public PlayItem Media { get; set; } = new PlayItem();

        public FilterState PlayState
        {
            get
            {
                return _graphFilterState;
            }
        }

        /// <summary>
        /// Set only in DirectX mode by SetConfigureDirectXVideoFilter. ReleaseVmr9 disposes it and
        /// sets it back to null under AllocatorLock.
        /// </summary>
        public Allocator VideoAllocator { get; private set; }

        public List<string> CompressorPresets { get; } = new List<string>()
        {
            "Default",
            "Soft Knee Compression",
            "Compression",
            "Soft Limiter",
            "Soft Knee Compression + Gate",
            "Compressor + Gate",
            "Soft Noise Gate",
            "Noise Gate",
            "Inverted Dynamic"
        };

        /// <summary>
        /// Number of graphs this instance has created minus the number it has released. It goes up
        /// in SetGraphBuilder and down in ReleaseGraphBuilder.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Current playback rate from IMediaSeeking. Returns 0 when no graph is loaded or when the
        /// query throws, so 0 means either no graph or an error, not a real rate.
        /// </summary>
        public double Rate
        {
            get
            {
                try
                {
                    if (_mediaSeek != null)
                    {
                        try
                        {
                            double result;
                            _mediaSeek.GetRate(out result);
                            return result;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteLine(_channelIndex, "Rate() " + e, LogMode.Error, SourceThread.MediaPlayer);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Stream length in whole seconds. GetDuration reports 100-ns units, so the integer
        /// division by 10,000,000 drops the remainder. For example, 1,809,999,999 units becomes 180
        /// s. Returns 0 when there is no graph or the query fails.
        /// </summary>
        public long Duration
        {
            get
            {
                try
                {
                    if (_mediaSeek != null)
                    {
                        try
                        {
                            long result;
                            _mediaSeek.GetDuration(out result);
                            return (result / 10000000);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteLine(_channelIndex, "Duration() " + e, LogMode.Error, SourceThread.MediaPlayer);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Current position in whole seconds, from the first value GetPositions returns. The stop
        /// position is read and ignored. The result truncates the same way as Duration, and is 0
        /// when there is no graph or on error.
        /// </summary>
        public long Position
        {
            get
            {
                try
                {
                    if (_mediaSeek != null)
                    {
                        try
                        {
                            long result;
							long parm2;
                            _mediaSeek.GetPositions(out result, out parm2);
                            return (result / 10000000);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteLine(_channelIndex, "Position() " + e, LogMode.Error, SourceThread.MediaPlayer);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Raw IBasicAudio volume in hundredths of a decibel, from 0 down to silence. Returns 0
        /// when no graph is loaded or on error, which is the same value as full volume.
        /// </summary>
        public int Volume
        {
            get
            {
                try
                {
                    if (_basicAudio != null)
                    {
                        try
                        {
                            int result;
                            _basicAudio.get_Volume(out result);
                            return result;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteLine(_channelIndex, "Volume() " + e, LogMode.Error, SourceThread.MediaPlayer);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Setting Mute ramps the volume through Fade instead of cutting it: true fades down and
        /// false fades up. The flag is stored even when no audio interface exists or the fade
        /// fails. SetAudioFade checks this flag, so a muted channel starts new tracks without
        /// fading up.
        /// </summary>
        public bool Mute
        {
            get
            {
                return _mute;
            }
            set
            {
                try
                {
                    if (_basicAudio != null)
                    {
                        if (value)
                        {
                            Fade(CrossfadeType.FadeDown, CrossfadeDirection.Both);
                        }
                        else
                        {
                            Fade(CrossfadeType.FadeUp, CrossfadeDirection.Both);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogWriter.WriteLine(_channelIndex, "Mute() " + e, LogMode.Error, SourceThread.MediaPlayer);
                }
                _mute = value;
            }
        }

        public DirectXAudioVideo2()
        {
            CrossfadeSettings = new CrossFade();
        }

        public DirectXAudioVideo2(int channelIndex)
        {
            try
            {
                CrossfadeSettings = new CrossFade();
                _channelIndex = channelIndex;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "DirectXAudioVideo2() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Calls CleanUp only when disposing is false. The parameterless Dispose passes true, so it
        /// runs CleanUp itself afterwards instead.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                CleanUp(_channelIndex);
            }
        }

        /// <summary>
        /// Runs CleanUp once, after a forced collection. Any exception is logged, not thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.Collect();
                CleanUp(_channelIndex);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "Dispose() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Thread.Abort raises ThreadAbortException inside FadeThreadFunction, which catches it and
        /// returns. Its finally block still runs, so an aborted fade down can still set the VMR9
        /// alpha to zero.
        /// </summary>
        public void AbortFadeThread()
        {
            try
            {
                if (_fadeThread != null)
                {
                    _fadeThread.Abort();
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "AbortFadeThread() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Converts a percentage into IBasicAudio units and applies it. Returns the put_Volume
        /// HRESULT, or -1 when there is no audio interface or the call throws.
        /// </summary>
        public int SetVolume(int percentage)
        {
            int hr;
            try
            {
                if (_basicAudio == null)
                {
                    hr = -1;
                }
                else
                {
                    // Each percent below 100 lowers the level by 50 units, because 5000 / 100 =
                    // 50. Examples: 80 percent gives 50 * 20 * -1 = -1000. Above 100 the result
                    // turns positive and is clamped to 0. Below 0, for example -20, gives -6000,
                    // which is clamped to -5000.
                    int value = Math.Abs(VOLUME_MIN) / 100 * (100 - percentage) * -1;
                    if (value >= 0)
                    {
                        value = 0;
                    }
                    if (value <= VOLUME_MIN)
                    {
                        value = VOLUME_MIN;
                    }
                    hr = _basicAudio.put_Volume(value);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "SetVolume() " + e, LogMode.Error, SourceThread.MediaPlayer);
                hr = -1;
            }
            return hr;
        }

        /// <summary>
        /// Starts a volume ramp on a new named thread, after mapping the request against the
        /// configured direction.
        /// </summary>
        public void Fade(CrossfadeType requestFade, CrossfadeDirection crossfadeDirection)
        {
            try
            {
                // A direction that allows only one kind of ramp turns the other kind into an
                // immediate jump. With FadeInOnly, a fade down drops straight to MuteVolume and
                // stops the graph. With FadeOutOnly, a fade up jumps straight to MaxVolume.
                if (crossfadeDirection == CrossfadeDirection.FadeInOnly && requestFade == CrossfadeType.FadeDown)
                {
                    _fadeCommand = CrossfadeType.FadeDownNow;
                    LogWriter.WriteLine(_channelIndex, "Fade() Direction = FadeInOnly, Fade Down Now", LogMode.Verbose, SourceThread.MediaPlayer);
                }
                else if (crossfadeDirection == CrossfadeDirection.FadeOutOnly && requestFade == CrossfadeType.FadeUp)
                {
                    _fadeCommand = CrossfadeType.FadeUpNow;
                    LogWriter.WriteLine(_channelIndex, "Fade() Direction = FadeOutOnly, Fade Up Now", LogMode.Verbose, SourceThread.MediaPlayer);
                }
                else
                {
                    _fadeCommand = requestFade;
                }
                // The previous ramp is aborted before the new thread starts, so only one thread
                // writes the volume and reads _fadeCommand at a time. Thread.Sleep(0) then yields,
                // giving the new thread a chance to begin.
                AbortFadeThread();
                _fadeThread = new Thread(FadeThreadFunction)
                {
                    Name = "Crossfade" + _channelIndex
                };
                _fadeThread.Start();
                Thread.Sleep(0);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "Fade() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Same as the other overload, but with no direction mapping. With async false, the ramp
        /// runs on the caller's thread and this call blocks for the whole fade duration.
        /// </summary>
        public void Fade(CrossfadeType requestFade, bool async)
        {
            try
            {
                _fadeCommand = requestFade;
                Thread fadeThread = _fadeThread;
                if (fadeThread != null)
                {
                    fadeThread.Abort();
                }
                if (async)
                {
                    _fadeThread = new Thread(FadeThreadFunction)
                    {
                        Name = "Crossfade" + _channelIndex
                    };
                    _fadeThread.Start();
                    Thread.Sleep(0);
                }
                else
                {
                    FadeThreadFunction();
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "Fade() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Performs one ramp chosen by _fadeCommand. The Now variants set the volume once. FadeUp
        /// and FadeDown step the volume once per CalculateCrossFade interval until a limit is
        /// reached. Failures from individual put_Volume calls are swallowed so that the ramp keeps
        /// going.
        /// </summary>
        private void FadeThreadFunction()
        {
            var resetAlpha = false;
            try
            {
                if (_basicAudio == null)
                {
                    return;
                }
                var newVolume = 0;
                // An immediate fade up writes MaxVolume once and returns. resetAlpha stays false,
                // so the video alpha is left as it is.
                if (_fadeCommand == CrossfadeType.FadeUpNow)
                {
                    newVolume = CrossfadeSettings.MaxVolume;
                    try
                    {
                        _basicAudio.put_Volume(newVolume);
                    }
                    catch
                    {
                    }

                    return;
                }

                // An immediate fade down writes MuteVolume, stops the graph once pending data is
                // handled, and asks the finally block to make the VMR9 stream transparent.
                if (_fadeCommand == CrossfadeType.FadeDownNow)
                {
                    newVolume = CrossfadeSettings.MuteVolume;
                    try
                    {
                        _basicAudio.put_Volume(newVolume);
                    }
                    catch
                    {
                    }

                    _mediaCtrl?.StopWhenReady();

                    resetAlpha = true;
                    return;
                }

                // A fade up starts from MinVolume, the same level SetAudioFade writes before
                // starting it, so the ramp rises from that floor.
                if (_fadeCommand == CrossfadeType.FadeUp)
                {
                    newVolume = CrossfadeSettings.MinVolume;
                }
                else if (_fadeCommand == CrossfadeType.FadeDown)
                {
                    // Before stepping down, the current volume is read. A channel already at or
                    // below MuteVolume ends here, but resetAlpha is already true, so the video
                    // still goes transparent.
                    try
                    {
                        resetAlpha = true;
                        _basicAudio.get_Volume(out var currentVolume);
                        if (currentVolume <= CrossfadeSettings.MuteVolume)
                        {
                            return;
                        }
                    }
                    catch
                    {
                    }
                }

                // Loops until the ramp completes, the audio interface disappears during CleanUp,
                // or _fadeCommand is changed to something other than FadeUp or FadeDown. In that
                // last case the else branch returns.
                while (_basicAudio != null)
                {
                    if (_fadeCommand == CrossfadeType.FadeUp)
                    {
                        // Each fade-up step subtracts Speed and each fade-down step adds it. The
                        // clamps at MaxVolume and -10000 cap the volume at those values, and the
                        // exit tests below end the ramp once a limit is reached.
                        newVolume -= CrossfadeSettings.Speed;
                        if (newVolume >= CrossfadeSettings.MaxVolume)
                        {
                            newVolume = CrossfadeSettings.MaxVolume;
                        }

                        try
                        {
                            _basicAudio.put_Volume(newVolume);
                        }
                        catch
                        {
                        }

                        if (newVolume >= CrossfadeSettings.MaxVolume)
                        {
                            _fadeCommand = CrossfadeType.FadeComplete;
                        }
                    }
                    else if (_fadeCommand == CrossfadeType.FadeDown)
                    {
                        // Fade down steps from the newVolume value set above, not from the volume
                        // read earlier. The value is clamped at -10000, the IBasicAudio floor.
                        newVolume += CrossfadeSettings.Speed;
                        if (newVolume <= -10000)
                        {
                            newVolume = -10000;
                        }

                        try
                        {
                            _basicAudio.put_Volume(newVolume);
                        }
                        catch
                        {
                        }

                        // Reaching MinVolume finishes the fade. The volume drops to MuteVolume,
                        // the graph stops when ready, and Media is replaced with an empty
                        // PlayItem, so callers that read Media no longer see the faded track.
                        if (newVolume <= CrossfadeSettings.MinVolume)
                        {
                            try
                            {
                                _basicAudio.put_Volume(CrossfadeSettings.MuteVolume);
                            }
                            catch
                            {
                            }

                            _mediaCtrl?.StopWhenReady();

                            Media = new PlayItem();
                            _fadeCommand = CrossfadeType.FadeComplete;
                        }
                    }
                    else
                    {
                        return;
                    }

                    // The pause between steps is Duration * 1000 / Steps milliseconds. For
                    // example, a 5 s crossfade with 50 steps waits 100 ms per step, so the whole
                    // ramp takes about Duration seconds.
                    Thread.Sleep(CalculateCrossFade(_channelIndex, CrossfadeSettings.Duration));
                    if (_fadeCommand == CrossfadeType.FadeComplete)
                    {
                        return;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "FadeThread() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            finally
            {
                // After a fade down in VMR9 mode, stream 0's alpha is set to 0, which makes the
                // video fully transparent.
                if (resetAlpha)
                {
                    if (_videoMode == PlayerOutputMode.Vmr9)
                    {
                        _videoMixerCtrl?.SetAlpha(0, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Paints the target window black so the last frame of the previous track does not stay on
        /// screen. A zero handle is ignored.
        /// </summary>
        private void ClearGraphics(IntPtr videoDisplayHandle)
        {
            try
            {
                if (videoDisplayHandle == IntPtr.Zero) return;

                using (var g = Graphics.FromHwnd(videoDisplayHandle))
                {
                    g.Clear(Color.Black);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "ClearGraphic() " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Builds a new graph for mediaItem and starts it playing. Returns PlaySuccess, or
        /// PlayUnknownError after cleaning up. PlayerAudioRendererException is the one error passed
        /// on to the caller.
        /// </summary>
        public int Init(ref Device device, PlayerOutputMode mode, MediaType mType, IntPtr displayFormHandle, Size displayFormSize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices)
        {
            _trackStartTime = DateTime.Now.Ticks;
            try
            {
                LogWriter.WriteLine(channelSettings.Index, "Init() " + displayFormHandle.ToString(), LogMode.Information, SourceThread.MediaPlayer);

                // Tears down any previous graph first. This sets _soundCardFilter and
                // _compressorFilter to null, so the SetSoundCard and SetCompressor calls below add
                // fresh filters.
                CleanUp(channelSettings.Index);
                Media = mediaItem;
                _channelIndex = channelSettings.Index;
                // Recording the requested renderer and preset as the last values makes the last
                // and target values equal in the calls below. As a result, SetSoundCard removes
                // nothing and SetCompressor skips its preset-change path.
                _lastAudioRenderer = channelSettings.AudioRenderer;
                _lastCompressorPreset = channelSettings.AudioCompressorIndex;
                _videoMode = mode;
                _displayTarget = displayFormHandle;

                // The sound card, compressor and custom filters go into the graph before
                // RenderFile. DirectShow's intelligent connect tries filters already in the graph
                // first, so the decoded audio connects through these filters instead of defaults.
                SetGraphBuilder(channelSettings.Index);
                SetSoundCard(channelSettings.Index, channelSettings.AudioRenderer, _lastAudioRenderer, dsSoundCardDevices);
                SetCompressor(channelSettings.Index, channelSettings.AudioCompressor, channelSettings.AudioCompressorIndex, _lastCompressorPreset);
                SetGraphBuilderInsertCustomFilters(channelSettings.Index, channelSettings.CustomFilters);

                // The video renderer is also added before RenderFile for the same reason: the
                // file's video stream connects to this VMR9 rather than to a renderer the graph
                // would otherwise pick.
                if (mode == PlayerOutputMode.DirectX)
                {
                    SetConfigureDirectXVideoFilter(channelSettings.Index, ref device);
                }
                else if (mode == PlayerOutputMode.Vmr9)
                {
                    SetConfigureVmr9VideoFilter(channelSettings.Index, displayFormHandle);
                }
                SetGraphBuilderRenderTarget(channelSettings.Index, mediaItem.LongFileName(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA));
                // Reading the native video size needs a connected video stream, so the VMR9
                // post-render setup and overlay come after RenderFile.
                if (mode == PlayerOutputMode.Vmr9)
                {
                    SetConfigureVmr9VideoPostRender(channelSettings.Index, displayFormSize.Width, displayFormSize.Height);
                    SetConfigureVmr9OnScreenDisplay(channelSettings.Index);
                }
                // The control, audio and seeking interfaces are taken from the graph here.
                // SetAudioBalance, SetAudioFade and SetPlaybackRate below dereference them, so
                // this call must come before those three.
                SetGraphBuilderMediaControls(channelSettings.Index);
                // The graph's own video window is configured only for media that has video.
                // Without a video renderer in the graph there is nothing for it to control.
                if (mediaItem.HasVideo && mode == PlayerOutputMode.IVideo)
                {
                    SetConfigureIVideoFilter(channelSettings.Index, displayFormSize.Width, displayFormSize.Height, displayFormHandle);
                }
                SetAudioBalance(channelSettings.Index, channelSettings.Balance);
                SetAudioFade(channelSettings.Index, mType);
                SetPlaybackRate(channelSettings.Index);
                ReleaseGargageCollection(channelSettings.Index, true);
                LogWriter.WriteLine(_channelIndex, DebugFilterGraph(), LogMode.Verbose, SourceThread.MediaPlayer);
                // The window is sized after Run. For example, a 1280x720 display gets a
                // 0,0,1280,720 video area in whichever mode is active.
                SetGraphBuilderRun(channelSettings.Index);
                ResizeVideoWindow(channelSettings.Index, mode, 0, 0, displayFormSize.Width, displayFormSize.Height, displayFormHandle);

                return PlaySuccess;
            }
            catch (PlayerAudioRendererException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, ex.ToString(), LogMode.Error, SourceThread.MediaPlayer);

                CleanUp(_channelIndex);
                return PlayUnknownError;
            }
        }

        /// <summary>
        /// Starts a new track on the existing graph when it can. Otherwise it hands off to Init.
        /// Return values and error handling match Init.
        /// </summary>
        public int Play(ref Device device, PlayerOutputMode playbackMode, MediaType mediaFileType, IntPtr displayHandle, Size displaySize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices)
        {
            try
            {
                _lastPosition = -1.0;
                if (channelSettings.HasVideo)
                {
                    // Clears the window before the new track renders, and only when the channel is
                    // configured for video.
                    ClearGraphics(displayHandle);
                }
                // A full rebuild happens when no graph exists yet, when the output window changed,
                // or when the channel asks for DirectShow to be reinitialised.
                if (_graphBuilder == null || displayHandle != _displayTarget || channelSettings.ReInitaliseDirectShow)
                {
                    return Init(ref device, playbackMode, mediaFileType, displayHandle, displaySize, channelSettings, mediaItem, dsSoundCardDevices);
                }
                // The graph is stopped, then the previous source filter is removed by its file
                // name so that RenderFile can add the new one. If removal fails, the exception
                // leads to CleanUp and PlayUnknownError.
                StopWhenReady(channelSettings.Index);
                if (!RemoveFilterByName(channelSettings.Index, _lastMediaUrl))
                {
                    throw new Exception("Unable to remove filter " + _lastMediaUrl);
                }
                Media = mediaItem;
                _channelIndex = channelSettings.Index;
                _trackStartTime = DateTime.Now.Ticks;
                // Rendering here connects the new source to the renderers, compressor and custom
                // filters that stayed in the graph from the previous track.
                SetGraphBuilderRenderTarget(channelSettings.Index, mediaItem.LongFileName(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA));
                SetAudioBalance(channelSettings.Index, channelSettings.Balance);
                SetAudioFade(channelSettings.Index, mediaFileType);
                SetPlaybackRate(channelSettings.Index);
                // Sound card and compressor changes are applied after the render in this path. A
                // changed card or preset removes the old filter and adds a new one to a graph
                // whose source is already connected.
                SetSoundCard(channelSettings.Index, channelSettings.AudioRenderer, _lastAudioRenderer, dsSoundCardDevices);
                SetCompressor(channelSettings.Index, channelSettings.AudioCompressor, channelSettings.AudioCompressorIndex, _lastCompressorPreset);

                // In reuse mode the video setup runs after the render. This reattaches the video
                // window, or re-reads the VMR9 native size, for the new file.
                if (playbackMode == PlayerOutputMode.IVideo)
                {
                    SetConfigureIVideoFilter(channelSettings.Index, displaySize.Width, displaySize.Height, displayHandle);
                }
                else if (playbackMode == PlayerOutputMode.Vmr9)
                {
                    SetConfigureVmr9VideoPostRender(channelSettings.Index, displaySize.Width, displaySize.Height);
                    SetConfigureVmr9OnScreenDisplay(channelSettings.Index);
                }

                ReleaseGargageCollection(channelSettings.Index, true);
                SetGraphBuilderRun(channelSettings.Index);

                return PlaySuccess;
            }
            catch (PlayerAudioRendererException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "Play() " + ex, LogMode.Error, SourceThread.MediaPlayer);
                CleanUp(_channelIndex);
                return PlayUnknownError;
            }
        }

        /// <summary>
        /// Stops the graph immediately. Any failure is logged and PlaySuccess is still returned.
        /// </summary>
        public int Stop(int channelIndex)
        {
            try
            {
                if (_mediaCtrl != null)
                {
                    DsError.ThrowExceptionForHR(_mediaCtrl.Stop());
                }

                return PlaySuccess;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return PlaySuccess;
            }
        }

        /// <summary>
        /// Hides and detaches the graph's video window, then stops a running graph once pending
        /// samples are handled. A graph that is paused or already stopped is left as it is.
        /// </summary>
        public void StopWhenReady(int channelIndex)
        {
            int hr = 0;
            try
            {
                // Setting the owner to zero detaches the video window from the display form, so
                // the form no longer hosts it after the stop.
                if (_videoWindow != null)
                {
                    hr = _videoWindow.put_Visible(OABool.False);
                    DsError.ThrowExceptionForHR(hr);
                    hr = _videoWindow.put_AutoShow(OABool.False);
                    DsError.ThrowExceptionForHR(hr);
                    hr = _videoWindow.put_Owner(IntPtr.Zero);
                    DsError.ThrowExceptionForHR(hr);
                }
                if (_mediaCtrl != null)
                {
                    FilterState state;
                    // GetState waits up to 100 ms for a state change in progress. Only a graph
                    // reported as Running is asked to stop.
                    hr = _mediaCtrl.GetState(100, out state);
                    if (state == FilterState.Running)
                    {
                        hr = _mediaCtrl.StopWhenReady();
                        DsError.ThrowExceptionForHR(hr);
                        int tries = 0;
                        // Polls up to 20 times, sleeping 100 ms after each GetState that can
                        // itself wait up to 100 ms. That is about 2 to 4 seconds in total. A
                        // timeout is logged as a warning and the method returns with the graph
                        // possibly still running.
                        while (state != FilterState.Stopped)
                        {
                            hr = _mediaCtrl.GetState(100, out state);
                            Thread.Sleep(100);
                            tries++;
                            if (tries >= 20)
                            {
                                LogWriter.WriteLine(channelIndex, "StopWhenReady() Timeout", LogMode.Warning, SourceThread.MediaPlayer);
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "StopWhenReady() Error hr=" + hr + "\n" + ex, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Toggles between Run and Pause based on the cached _graphFilterState, not a fresh
        /// GetState. Before any IsPlayerFinished poll the cache holds its default value, so the
        /// first call pauses. Returns -1 when there is no graph.
        /// </summary>
        public int Pause()
        {
            try
            {
                if (_mediaCtrl == null)
                {
                    return -1;
                }
                if (_graphFilterState == FilterState.Paused)
                {
                    _mediaCtrl.Run();
                }
                else
                {
                    _mediaCtrl.Pause();
                }
                return PlaySuccess;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "Pause() " + e, LogMode.Error, SourceThread.MediaPlayer);
                return PlaySuccess;
            }
        }

        /// <summary>
        /// Resumes the graph if one exists. Errors are logged and still report success.
        /// </summary>
        public int Play(int channelIndex)
        {
            try
            {
                _mediaCtrl?.Run();

                return PlaySuccess;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return PlaySuccess;
            }
        }

        /// <summary>
        /// Skips forward one second (10,000,000 units of 100 ns) while keeping the stop position.
        /// Nothing happens when less than a second remains.
        /// </summary>
        public void Seek()
        {
            if (_mediaSeek != null)
            {
                _mediaSeek.GetPositions(out var current, out var stop);
                if (current + 10000000L < stop)
                {
                    _mediaSeek.SetPositions(current + 10000000L, AMSeekingSeekingFlags.AbsolutePositioning, stop, AMSeekingSeekingFlags.IncrementalPositioning);
                }
            }
        }

        /// <summary>
        /// Seeks to a percentage of the stop position. There is no range check, so values above 100
        /// produce targets beyond the stop position.
        /// </summary>
        public void Seek(int channelIndex, float posPercent)
        {
            try
            {
                if (_mediaSeek == null)
                {
                    return;
                }
                _mediaSeek.GetPositions(out var _, out var stop);
                // The percentage is truncated to a whole number, and the stop position is divided
                // by 100 first. For example, a stop of 2,000,000,000 units (200 s) and 25.7
                // percent gives 20,000,000 * 25 = 500,000,000, which is 50 s.
                long target = stop / 100 * (long)posPercent;
                DsError.ThrowExceptionForHR(_mediaSeek.SetPositions(target, AMSeekingSeekingFlags.AbsolutePositioning, stop, AMSeekingSeekingFlags.IncrementalPositioning));
                // Setting _lastPosition one unit below the target lets the next IsPlayerFinished
                // poll count any position at or after the target as progress, even after a
                // backward seek.
                _lastPosition = target - 1.0;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "Seek() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Returns true in every mode, because the switch cases only break. False comes back only
        /// if something throws.
        /// </summary>
        public bool IsVideoFinished(int channelIndex)
        {
            try
            {
                switch (_videoMode)
                {
                    case PlayerOutputMode.DirectX:
                        {
                            break;
                        }
                    case PlayerOutputMode.Vmr9:
                        {
                            break;
                        }
                    case PlayerOutputMode.IVideo:
                        {
                            break;
                        }
                }
                return true;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }

        /// <summary>
        /// Decides whether the current track should count as over. It writes the position into
        /// media and refreshes _graphFilterState. A missing graph, a stopped graph or a non-1.0
        /// rate all count as finished. Exceptions return false, so errors never end a track.
        /// </summary>
        public bool IsPlayerFinished(int channelIndex, QueryPlaybackMethod queryMethod, ref PlayItem media)
        {
            try
            {
                var positionSeconds = 0L;
                long crossfadeSeconds = 0;
                var volume = 0;
                if (_mediaCtrl == null)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() mediaCtrl = null", LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                // A 500 ms GetState that succeeds and reports Stopped means the graph reached its
                // end or was stopped, for example by a completed fade down.
                if (_mediaCtrl.GetState(500, out _graphFilterState) == 0 && _graphFilterState == FilterState.Stopped)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() FilterGraph Completed", LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                if (_mediaSeek == null)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() mediaSeek = null", LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                // Playback at any rate other than 1.0 is treated as finished.
                _mediaSeek.GetRate(out _graphPlaybackRate);
                if (_graphPlaybackRate != 1.0)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() mediaPos rate = " + _graphPlaybackRate, LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                _mediaSeek.GetDuration(out var duration);
                _mediaSeek.GetPositions(out var position, out var _);
                positionSeconds = position / 10000000;
                _ = (long)((ulong)duration / 10000000uL);
                // The volume read here is stored in a local variable and not used by the tests
                // below.
                _basicAudio?.get_Volume(out volume);
                media.PositionInSeconds = positionSeconds;
                // Adverts keep a zero crossfade, so they run to their full length before counting
                // as finished.
                if (!media.IsAdvert)
                {
                    crossfadeSeconds = CrossfadeSettings.Duration;
                }

                // In GetTime mode the wall clock decides. DateTime ticks are also 100-ns units, so
                // dividing by 10,000,000 gives seconds. For example, with EndTimeInSeconds 1000
                // and CrossFade 5, the track is finished once the clock passes 995.
                if (queryMethod == QueryPlaybackMethod.GetTime)
                {
                    long nowSeconds = DateTime.Now.Ticks / 10000000;
                    Console.WriteLine("PlayerFinished " + nowSeconds + " " + media.EndTimeInSeconds);

                    if (nowSeconds > media.EndTimeInSeconds - media.CrossFade)
                    {
                        return true;
                    }

                    return false;
                }

                // The track counts as finished once the position reaches the duration less the
                // crossfade, so the next item can start fading in. Example: duration 200 s and
                // crossfade 5 s finish at 195 s. Adverts use no crossfade, so crossfadeSeconds stays 0 for
                // them.
                if (positionSeconds == media.DurationInSeconds - crossfadeSeconds)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() Position equals duration less crossFade. Position In Secs: " + positionSeconds + ", Duration In Secs: " + media.DurationInSeconds + ", Crossfade: " + crossfadeSeconds, LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                if (positionSeconds > media.DurationInSeconds - crossfadeSeconds)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() Position greater than duration less crossFade. Position In Secs: " + positionSeconds + ", Duration In Secs: " + media.DurationInSeconds + ", Crossfade: " + crossfadeSeconds, LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                // These raw 100-ns comparisons catch the end of the stream even when
                // media.DurationInSeconds does not match the graph's own duration.
                if (position == duration)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() Position equals graph duration. Position: " + position + ", Duration: " + duration, LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                if (position > duration)
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() Position exceeds graph duration. Position: " + position + ", Duration: " + duration, LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }

                // Position must strictly increase between polls. A position that repeats, for
                // example across polls while the graph is paused or stalled, counts as finished.
                if (position > _lastPosition)
                {
                    _lastPosition = position;
                }
                else
                {
                    LogWriter.WriteLine(channelIndex, "PlayerFinished() Last position has not been updated. Positon: " + position + ", LastPosition: " + _lastPosition, LogMode.Verbose, SourceThread.MediaPlayer);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }

        public void ReloadCompressor()
        {
            _reloadCompressor = true;
        }

        /// <summary>
        /// Renders each file in mediaPath that matches fileType in a new graph, and writes the
        /// names of the filters each graph used, to the console and to a CSV file. _graphBuilder is
        /// replaced for every file, so afterwards it points at the last report graph rather than a
        /// playback graph.
        /// </summary>
        public void GraphReport(string mediaPath, string fileType)
        {
            try
            {
                var streamWriter = new StreamWriter("c:\\test.csv");
                _graphBuilder = (IGraphBuilder)new FilterGraph();
                var files = Directory.GetFiles(mediaPath, fileType);
                foreach (var text in files)
                {
                    _graphBuilder = (IGraphBuilder)new FilterGraph();
                    _graphBuilder.RenderFile(text, null);
                    var report = text + "\n";
                    if (_graphBuilder.EnumFilters(out var enumFilters) == 0)
                    {
                        var array = new IBaseFilter[1];
                        while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                        {
                            if (array[0].QueryFilterInfo(out var pInfo) == 0)
                            {
                                if (pInfo.pGraph != null)
                                {
                                    Marshal.ReleaseComObject(pInfo.pGraph);
                                }
                                report = report + pInfo.achName + "\n";
                            }
                            Marshal.ReleaseComObject(array[0]);
                        }
                        Marshal.ReleaseComObject(enumFilters);
                    }
                    report += "\n";
                    streamWriter.WriteLine(report);
                    Console.WriteLine(report);
                }
                streamWriter.Close();
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "GraphReport() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Preview playback on a separately named audio device. It cleans up, builds a plain graph
        /// with that device added before RenderFile so the audio connects to it, applies balance,
        /// fade and rate, and runs. The device filter is not stored in _soundCardFilter.
        /// </summary>
        public int PlayHeadPhones(int channelIndex, string mediaFile, string audioRenderer, PlayerOutputMode mode, MediaType type, Panel parentWindow, CrossFade crossFade, bool audioCompressor, string identity, StereoChannel audioChannel, int parentChannelIdentity, int compressorIndexPreset, DsDevice[] devs)
        {
            try
            {
                CleanUp(channelIndex);
                _trackStartTime = DateTime.Now.Ticks;
                _lastPosition = -1.0;
                if (_graphBuilder == null)
                {
                    _graphBuilder = (IGraphBuilder)new FilterGraph();
                }
                // This return value is not kept, so later SetSoundCard logic does not know about
                // this renderer.
                FilterGraphTools.AddSoundCardByName(_graphBuilder, FilterCategory.AudioRendererCategory, audioRenderer, devs);
                _graphBuilder.RenderFile(mediaFile, null);
                _mediaCtrl = (IMediaControl)_graphBuilder;
                _mediaEvt = (IMediaEventEx)_graphBuilder;
                _basicAudio = (IBasicAudio)_graphBuilder;
                _mediaSeek = (IMediaSeeking)_graphBuilder;
                SetAudioBalance(parentChannelIdentity, audioChannel);
                SetAudioFade(1, type);
                SetPlaybackRate(1);
                DsError.ThrowExceptionForHR(_mediaCtrl.Run());

                return PlaySuccess;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "PlayHeadPhones() " + mediaFile + " " + ex, LogMode.Error, SourceThread.MediaPlayer);
                CleanUp(channelIndex);
                return PlayUnknownError;
            }
        }

        /// <summary>
        /// Removes every filter whose name differs from filterName, except any that is a
        /// VideoMixingRenderer9. Matching is by exact name, and errors are logged.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public void RemoveAllFilterExcept(string filterName)
        {
            IBaseFilter iBaseFilter = null;
            IEnumFilters enumFilters = null;
            try
            {
                if (_graphBuilder == null)
                {
                    throw new ArgumentNullException("graphBuilder");
                }
                if (_graphBuilder.EnumFilters(out enumFilters) == 0)
                {
                    var array = new IBaseFilter[1];
                    while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                    {
                        if (array[0].QueryFilterInfo(out var pInfo) == 0)
                        {
                            if (pInfo.pGraph != null)
                            {
                                Marshal.ReleaseComObject(pInfo.pGraph);
                            }
                            if (pInfo.achName.Equals(filterName))
                            {
                                Console.WriteLine("Saving Filter : " + filterName);
                            }
                            else
                            {
                                iBaseFilter = array[0];
                                if (!(iBaseFilter is VideoMixingRenderer9))
                                {
                                    Console.WriteLine("Removing Filter : " + filterName);
                                    _graphBuilder.RemoveFilter(iBaseFilter);
                                }
                            }
                        }
                        Marshal.ReleaseComObject(array[0]);
                    }
                    Marshal.ReleaseComObject(enumFilters);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "RemoveAllFilterExcept() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Finds the first filter whose name matches and removes it from the graph. Returns true
        /// for an empty name, and false, after logging, when anything throws.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        private bool RemoveFilterByName(int channelIndex, string filterName)
        {
            if (string.IsNullOrEmpty(filterName))
            {
                return true;
            }
            IBaseFilter iBaseFilter = null;
            IEnumFilters enumFilters = null;
            LogWriter.WriteLine(channelIndex, "RemoveFilterByName() Removing " + filterName, LogMode.Verbose, SourceThread.MediaPlayer);
            try
            {
                if (_graphBuilder == null)
                {
                    throw new ArgumentNullException("graphBuilder");
                }
                if (_graphBuilder.EnumFilters(out enumFilters) == 0)
                {
                    IBaseFilter[] array = new IBaseFilter[1];
                    while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                    {
                        if (array[0].QueryFilterInfo(out FilterInfo pInfo) == 0)
                        {
                            if (pInfo.pGraph != null)
                            {
                                Marshal.ReleaseComObject(pInfo.pGraph);
                            }
                            // FILTER_INFO holds at most 128 characters including the terminator,
                            // so longer filter names come back cut to 127. Names of 127 characters
                            // or more are therefore compared by their first 127 characters. A
                            // 200-character file path still matches the source filter that
                            // RenderFile named after it.
                            if (filterName.Length >= 127)
                            {
                                if (pInfo.achName.StartsWith(filterName.Substring(0, 127)))
                                {
                                    iBaseFilter = array[0];
                                    break;
                                }
                            }
                            else if (pInfo.achName.Equals(filterName))
                            {
                                iBaseFilter = array[0];
                                break;
                            }
                        }
                        if (array[0] != null)
                        {
                            Marshal.ReleaseComObject(array[0]);
                        }
                    }
                    // The match is removed only after the loop. The enumeration breaks before
                    // releasing the matched filter, which is why it is released here once removal
                    // has succeeded.
                    DsError.ThrowExceptionForHR(_graphBuilder.RemoveFilter(iBaseFilter));
                    Marshal.ReleaseComObject(array[0]);
                    array = null;
                    if (iBaseFilter != null)
                    {
                        Marshal.ReleaseComObject(iBaseFilter);
                        iBaseFilter = null;
                    }
                    if (enumFilters != null)
                    {
                        Marshal.ReleaseComObject(enumFilters);
                        enumFilters = null;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "RemoveFilterByName() " + filterName + " " + e, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }

        /// <summary>
        /// Returns the first filter with exactly this name, or null. The matched filter is not
        /// released here, so the caller owns that reference.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        private IBaseFilter FindFilterByName(string filterName)
        {
            IBaseFilter iBaseFilter = null;
            IEnumFilters enumFilters = null;
            try
            {
                if (_graphBuilder == null)
                {
                    throw new ArgumentNullException("graphBuilder");
                }
                if (_graphBuilder.EnumFilters(out enumFilters) == 0)
                {
                    var array = new IBaseFilter[1];
                    while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                    {
                        if (array[0].QueryFilterInfo(out var pInfo) == 0)
                        {
                            if (pInfo.pGraph != null)
                            {
                                Marshal.ReleaseComObject(pInfo.pGraph);
                            }
                            if (pInfo.achName.Equals(filterName))
                            {
                                iBaseFilter = array[0];
                                break;
                            }
                        }
                        Marshal.ReleaseComObject(array[0]);
                    }
                    Marshal.ReleaseComObject(enumFilters);
                }
                return iBaseFilter;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "FindFilterByName() " + e, LogMode.Error, SourceThread.MediaPlayer);
                return iBaseFilter;
            }
        }

        /// <summary>
        /// Reports whether any filter in the graph has exactly this name. Returns false when there
        /// is no graph or on error.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        private bool FilterExists(string filterName)
        {
            IEnumFilters enumFilters = null;
            var result = false;
            try
            {
                if (_graphBuilder == null)
                {
                    throw new ArgumentNullException("graphBuilder");
                }
                if (_graphBuilder.EnumFilters(out enumFilters) == 0)
                {
                    var array = new IBaseFilter[1];
                    while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                    {
                        if (array[0].QueryFilterInfo(out var pInfo) == 0)
                        {
                            if (pInfo.pGraph != null)
                            {
                                Marshal.ReleaseComObject(pInfo.pGraph);
                            }
                            if (pInfo.achName.Equals(filterName))
                            {
                                _ = array[0];
                                result = true;
                                break;
                            }
                        }
                        Marshal.ReleaseComObject(array[0]);
                    }
                    Marshal.ReleaseComObject(enumFilters);
                }
                return result;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "FilterExists() " + e, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }

        /// <summary>
        /// Joins the name of every filter in enumeration order with " &lt;-- " for logging. For
        /// example, filters A and B give "A &lt;-- B".
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public string DebugFilterGraph()
        {
            string text = "";
            IEnumFilters enumFilters = null;
            try
            {
                if (_graphBuilder == null)
                {
                    throw new ArgumentNullException("graphBuilder");
                }
                if (_graphBuilder.EnumFilters(out enumFilters) == 0)
                {
                    var array = new IBaseFilter[1];
                    while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                    {
                        if (array[0].QueryFilterInfo(out var pInfo) == 0)
                        {
                            if (pInfo.pGraph != null)
                            {
                                Marshal.ReleaseComObject(pInfo.pGraph);
                            }
                            text = text + pInfo.achName + " <-- ";
                        }
                        Marshal.ReleaseComObject(array[0]);
                    }
                    Marshal.ReleaseComObject(enumFilters);
                }
                // This cuts off the trailing separator. For an empty graph the text is empty, so
                // Substring throws and the catch returns "".
                return text.Substring(0, text.Length - " <-- ".Length);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "DebugFilterGraph() " + e, LogMode.Error, SourceThread.MediaPlayer);
                return text;
            }
        }

        /// <summary>
        /// Fills a combo box with audio renderer names. When useDirectSoundTextFilter is set, only
        /// names containing "DirectSound" are listed.
        /// </summary>
        public void ListAudioRenderers(int channelIndex, ComboBox combo, bool useDirectSoundTextFilter)
        {
            try
            {
                combo.Items.Clear();
                var directShowFilterBroker = new DirectShowFilterBroker();
                var dsSoundCards = directShowFilterBroker.DsSoundCards;
                foreach (var dsDevice in dsSoundCards)
                {
                    if (useDirectSoundTextFilter)
                    {
                        if (dsDevice.Name.Contains(DirectSoundRendererTextFilter))
                        {
                            combo.Items.Add(dsDevice.Name);
                        }
                    }
                    else
                    {
                        combo.Items.Add(dsDevice.Name);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ListAudioRenderers() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Returns DirectSound renderer names, leaving out any name containing "Default". With
        /// splitStereoPairs each name is added twice in a row, so three devices produce six
        /// entries. On error an empty list comes back.
        /// </summary>
        public ArrayList ListAudioRenderers(int channelIndex, bool splitStereoPairs)
        {
            try
            {
                var directShowFilterBroker = new DirectShowFilterBroker();
                var dsSoundCards = directShowFilterBroker.DsSoundCards;
                var arrayList = new ArrayList();
                foreach (var dsDevice in dsSoundCards)
                {
                    if (!dsDevice.Name.Contains(DirectSoundRendererDefaultTextFilter) && dsDevice.Name.Contains(DirectSoundRendererTextFilter))
                    {
                        if (splitStereoPairs)
                        {
                            arrayList.Add(dsDevice.Name);
                            arrayList.Add(dsDevice.Name);
                        }
                        else
                        {
                            arrayList.Add(dsDevice.Name);
                        }
                    }
                }
                return arrayList;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, e.Message, LogMode.Error, SourceThread.MediaPlayer);
                return new ArrayList();
            }
        }

        /// <summary>
        /// Returns the renderer whose name equals "Default DirectSound Device", ignoring case, or
        /// "" if there is none. When several match, the last one wins.
        /// </summary>
        public string FindDefaultRenderer(int channelIndex)
        {
            try
            {
                var result = "";
                var directShowFilterBroker = new DirectShowFilterBroker();
                var dsSoundCards = directShowFilterBroker.DsSoundCards;
                foreach (var dsDevice in dsSoundCards)
                {
                    if (dsDevice.Name.ToUpper() == DirectSoundRendererDefault.ToUpper())
                    {
                        result = dsDevice.Name;
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "FindDefaultRenderer() " + e, LogMode.Error, SourceThread.MediaPlayer);
                return "";
            }
        }

        /// <summary>
        /// Lists the twelve StereoChannel names in a fixed order. Only Left and Right change the
        /// balance in SetAudioBalance; every other entry sets it to centre.
        /// </summary>
        public void ListChannels(int channelIndex, ComboBox combo)
        {
            try
            {
                combo.Items.Clear();
                combo.Items.Add(StereoChannel.Centre.ToString());
                combo.Items.Add(StereoChannel.Left.ToString());
                combo.Items.Add(StereoChannel.Right.ToString());
                combo.Items.Add(StereoChannel.SubStereo.ToString());
                combo.Items.Add(StereoChannel.SubLeft.ToString());
                combo.Items.Add(StereoChannel.SubRight.ToString());
                combo.Items.Add(StereoChannel.RearStereo.ToString());
                combo.Items.Add(StereoChannel.RearLeft.ToString());
                combo.Items.Add(StereoChannel.RearRight.ToString());
                combo.Items.Add(StereoChannel.Rear2Stereo.ToString());
                combo.Items.Add(StereoChannel.Rear2Left.ToString());
                combo.Items.Add(StereoChannel.Rear2Right.ToString());
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ListChannels() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Calls BeginFlush and then EndFlush on each pin of the filter, releasing each pin as it
        /// goes. A null filter is ignored. The finally blocks release the pins and the enumerator
        /// even if a call throws.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public void FlushPins(IBaseFilter filter)
        {
            var hr = 0;
            if (filter == null)
            {
                return;
            }
            var array = new IPin[1];
            hr = filter.EnumPins(out var enumPins);
            DsError.ThrowExceptionForHR(hr);
            try
            {
                while (enumPins.Next(array.Length, array, IntPtr.Zero) == 0)
                {
                    try
                    {
                        array[0].BeginFlush();
                        DsError.ThrowExceptionForHR(hr);
                        array[0].EndFlush();
                        DsError.ThrowExceptionForHR(hr);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(array[0]);
                    }
                }
            }
            finally
            {
                Marshal.ReleaseComObject(enumPins);
            }
        }

        /// <summary>
        /// Writes each pin's direction and name to the console. A null filter throws
        /// ArgumentNullException, and each pin reference is released in finally.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public void ListOutputPins(IBaseFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            var array = new IPin[1];
            var info = default(PinInfo);
            DsError.ThrowExceptionForHR(filter.EnumPins(out var enumPins));
            try
            {
                while (enumPins.Next(array.Length, array, IntPtr.Zero) == 0)
                {
                    try
                    {
                        DsError.ThrowExceptionForHR(array[0].QueryPinInfo(out info));
                        if (info.dir == PinDirection.Output)
                        {
                            Console.WriteLine("pinfo output name=" + info.name);
                            continue;
                        }
                        Console.WriteLine("pinfo input name=" + info.name);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(array[0]);
                    }
                }
            }
            finally
            {
                Marshal.ReleaseComObject(enumPins);
            }
        }

        /// <summary>
        /// Removes every filter the enumerator returns and releases each one until its RCW count
        /// reaches zero. Errors inside the loop are swallowed and end the pass.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public void RemoveAllFilters()
        {
            try
            {
                if (_graphBuilder != null)
                {
                    new ArrayList();
                    DsError.ThrowExceptionForHR(_graphBuilder.EnumFilters(out var enumFilters));
                    var array = new IBaseFilter[1];
                    try
                    {
                        while (enumFilters.Next(array.Length, array, IntPtr.Zero) == 0)
                        {
                            _graphBuilder.RemoveFilter(array[0]);
                            // ReleaseComObject returns the remaining RCW reference count, so this
                            // loop repeats until no managed references to the filter remain.
                            while (Marshal.ReleaseComObject(array[0]) > 0)
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    array = null;
                    enumFilters = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(_channelIndex, "RemoveAllFilters() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Resizes the video area for the active output mode. The position is always set at 0,0
        /// whatever x and y are, and handle is not used.
        /// </summary>
        public void ResizeVideoWindow(int channelIndex, PlayerOutputMode playbackMode, int x, int y, int width, int height, IntPtr handle)
        {
            if (playbackMode == PlayerOutputMode.IVideo)
            {
                if (_videoWindow != null)
                {
                    _videoWindow.SetWindowPosition(0, 0, width, height);
                }
            }
            else if (playbackMode == PlayerOutputMode.Vmr9)
            {
                if (_vmrWindow != null)
                {
                    // The source rectangle is the native size saved after rendering, so the whole
                    // frame is stretched into the new width and height.
                    var nrcSource = new DsRect(0, 0, _vmr9Sourcewidth, _vmr9Sourceheight);
                    DsError.ThrowExceptionForHR(_vmrWindow.SetVideoPosition(nrcSource, new DsRect(0, 0, width, height)));
                }
            }
            else if (playbackMode == PlayerOutputMode.DirectX && VideoAllocator != null)
            {
                // The allocator reads its destination size while presenting, so the new size is
                // written under the same lock that guards its creation and disposal.
                lock (_allocatorLock)
                {
                    VideoAllocator.VideoDestinationSize = new Size(width, height);
                }
            }
        }

        /// <summary>
        /// Attaches the graph's own video window to handle as a borderless child filling width by
        /// height, hides the cursor over it, and makes it visible. Failures after the first block
        /// are thrown to the caller.
        /// </summary>
        private void SetConfigureIVideoFilter(int channelIndex, int width, int height, IntPtr handle)
        {
            var ownerSet = false;
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo Mode", LogMode.Verbose, SourceThread.MediaPlayer);
            try
            {
                // A video window kept from the previous track is pointed at the new handle first.
                // If that throws, both video references are dropped, and the code below takes them
                // again from the current graph.
                if (_videoWindow != null)
                {
                    LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo Mode " + handle.ToString(), LogMode.Verbose, SourceThread.MediaPlayer);
                    DsError.ThrowExceptionForHR(_videoWindow.put_Owner(handle));
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() " + ex, LogMode.Error, SourceThread.MediaPlayer);
                ReleaseIVideo(channelIndex);
            }
            if (_basicVideo == null)
            {
                LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Getting IBasicVideo", LogMode.Verbose, SourceThread.MediaPlayer);
                // The filter graph manager exposes IBasicVideo and IVideoWindow itself and passes
                // their calls on to the video renderer it holds. That is why this setup runs only
                // after RenderFile has connected one.
                _basicVideo = (IBasicVideo)_graphBuilder;
            }
            if (_videoWindow == null)
            {
                LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Getting IVideoWindow", LogMode.Verbose, SourceThread.MediaPlayer);
                _videoWindow = (IVideoWindow)_graphBuilder;
            }
            // ownerSet is never set, so the owner is always assigned here.
            if (!ownerSet)
            {
                LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo Mode " + handle.ToString(), LogMode.Verbose, SourceThread.MediaPlayer);
                DsError.ThrowExceptionForHR(_videoWindow.put_Owner(handle));
            }
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo WindowStyle", LogMode.Verbose, SourceThread.MediaPlayer);
            // Child makes the video a child window of handle. ClipSiblings keeps it from painting
            // over sibling windows that overlap it.
            DsError.ThrowExceptionForHR(_videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipSiblings));
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo WindowPosition", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_videoWindow.SetWindowPosition(0, 0, width, height));
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo FullScreen Mode", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_videoWindow.put_FullScreenMode(OABool.False));
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo Hide Cursor", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_videoWindow.HideCursor(OABool.True));
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo Ensure Visible", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_videoWindow.put_Visible(OABool.True));
            LogWriter.WriteLine(channelIndex, "SetConfigureIVideoFilter() Configuring IVideo Enable Autoshow", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_videoWindow.put_AutoShow(OABool.True));
        }

        /// <summary>
        /// Creates a renderless VMR9 whose frames go to a custom Allocator on the given Direct3D
        /// device, links the two both ways, sets mixing preferences, and adds the VMR9 to the
        /// graph.
        /// </summary>
        private void SetConfigureDirectXVideoFilter(int channelIndex, ref Device device)
        {
            LogWriter.WriteLine(channelIndex, "SetConfigureDirectXVideoFilter() Creating new VideoMixingRenderer9()", LogMode.Verbose, SourceThread.MediaPlayer);
            _vmr9 = (IBaseFilter)new VideoMixingRenderer9();
            _filterConfig = (IVMRFilterConfig9)_vmr9;
            DsError.ThrowExceptionForHR(_filterConfig.SetRenderingMode(VMR9Mode.Renderless));
            // The stream count has to be set before any input pin connects, which is why this
            // happens before the filter is added and before RenderFile runs.
            DsError.ThrowExceptionForHR(_filterConfig.SetNumberOfStreams(1));
            LogWriter.WriteLine(channelIndex, "SetConfigureDirectXVideoFilter() Creating new Allocator() Entering Lock() ", LogMode.Verbose, SourceThread.MediaPlayer);
            // The allocator is created and advised inside the lock, so code holding AllocatorLock
            // never sees a half-built VideoAllocator.
            lock (AllocatorLock)
            {
                VideoAllocator = new Allocator(ref device);
                _vmrSurfAllocNotify = (IVMRSurfaceAllocatorNotify9)_vmr9;
                DsError.ThrowExceptionForHR(_vmrSurfAllocNotify.AdviseSurfaceAllocator(IntPtr.Zero, (IVMRSurfaceAllocator9)VideoAllocator));
                DsError.ThrowExceptionForHR(VideoAllocator.AdviseNotify(_vmrSurfAllocNotify));
            }
            LogWriter.WriteLine(channelIndex, "SetConfigureDirectXVideoFilter() Creating new Allocator() Leaving Lock() ", LogMode.Verbose, SourceThread.MediaPlayer);
            _videoMixerCtrl = (IVMRMixerControl9)_vmr9;
            var dwprefs = default(VMR9MixerPrefs);
            DsError.ThrowExceptionForHR(_videoMixerCtrl.GetMixingPrefs(out dwprefs));
            LogWriter.WriteLine(channelIndex, "SetConfigureDirectXVideoFilter() Video Mixing Prefs\n\n" + dwprefs, LogMode.Verbose, SourceThread.MediaPlayer);
            try
            {
                // The VMR9 mixer is first asked for a YUV render target. If it refuses, the same
                // settings are retried with an RGB target, and that second call's HRESULT is not
                // checked.
                DsError.ThrowExceptionForHR(_videoMixerCtrl.SetMixingPrefs(VMR9MixerPrefs.NoDecimation | VMR9MixerPrefs.ARAdjustXorY | VMR9MixerPrefs.BiLinearFiltering | VMR9MixerPrefs.RenderTargetYUV));
            }
            catch
            {
                _videoMixerCtrl.SetMixingPrefs(VMR9MixerPrefs.NoDecimation | VMR9MixerPrefs.ARAdjustXorY | VMR9MixerPrefs.BiLinearFiltering | VMR9MixerPrefs.RenderTargetRGB);
            }
            LogWriter.WriteLine(channelIndex, "SetConfigureDirectXVideoFilter() Adding VideoMixingRenderer9() to FilterGraph", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_graphBuilder.AddFilter(_vmr9, VmrNameInGraph));
        }

        /// <summary>
        /// Creates a windowless VMR9 that draws straight into handle's client area and adds it to
        /// the graph under VmrNameInGraph.
        /// </summary>
        private void SetConfigureVmr9VideoFilter(int channelIndex, IntPtr handle)
        {
            LogWriter.WriteLine(channelIndex, "SetConfigureVMR9VideoFilter() Creating new VideoMixingRenderer9()", LogMode.Verbose, SourceThread.MediaPlayer);
            _vmr9 = (IBaseFilter)new VideoMixingRenderer9();
            _filterConfig = (IVMRFilterConfig9)_vmr9;
            DsError.ThrowExceptionForHR(_filterConfig.SetRenderingMode(VMR9Mode.Windowless));
            _vmrWindow = (IVMRWindowlessControl9)_vmr9;
            DsError.ThrowExceptionForHR(_vmrWindow.SetVideoClippingWindow(handle));
            // With aspect ratio mode None the video is stretched to the destination rectangle
            // without letterboxing. For example, 720x576 fills a 1280x720 area.
            DsError.ThrowExceptionForHR(_vmrWindow.SetAspectRatioMode(VMR9AspectRatioMode.None));
            _videoMixerCtrl = (IVMRMixerControl9)_vmr9;
            LogWriter.WriteLine(channelIndex, "SetConfigureVMR9VideoFilter() Adding VideoMixingRenderer9() to FilterGraph", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_graphBuilder.AddFilter(_vmr9, VmrNameInGraph));
        }

        /// <summary>
        /// Reads the native video size from the connected renderer, stores it for
        /// ResizeVideoWindow, and maps the full frame onto width by height. It needs _vmrWindow
        /// from SetConfigureVmr9VideoFilter and a rendered file.
        /// </summary>
        private void SetConfigureVmr9VideoPostRender(int channelIndex, int width, int height)
        {
            LogWriter.WriteLine(channelIndex, "SetConfigureVMR9VideoPostRender() Configuring VideoMixingRenderer9() GetNativeVideoSize", LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_vmrWindow.GetNativeVideoSize(out var lpWidth, out var lpHeight, out var lpARWidth, out var lpARHeight));
            _vmr9Sourcewidth = lpWidth;
            _vmr9Sourceheight = lpHeight;
            LogWriter.WriteLine(channelIndex, string.Concat("SetConfigureVMR9VideoPostRender() Configuring VideoMixingRenderer9() SourceSize w=", lpWidth, " h=", lpHeight, " arw=", lpARWidth, " arh=", lpARHeight), LogMode.Verbose, SourceThread.MediaPlayer);
            LogWriter.WriteLine(channelIndex, "SetConfigureVMR9VideoPostRender() Configuring VideoMixingRenderer9() DestinationSize w=" + width + " h=" + height, LogMode.Verbose, SourceThread.MediaPlayer);
            var nrcSource = new DsRect(0, 0, lpWidth, lpHeight);
            DsError.ThrowExceptionForHR(_vmrWindow.SetVideoPosition(nrcSource, new DsRect(0, 0, width, height)));
        }

        /// <summary>
        /// Draws the overlay bitmap file, when it exists, over the whole VMR9 video. Black pixels
        /// are keyed out, so only non-black parts of the image show. Any error is logged and
        /// playback continues without the overlay.
        /// </summary>
        private void SetConfigureVmr9OnScreenDisplay(int channelIndex)
        {
            try
            {
                if (File.Exists(GLOBAL.FILE_DEFAULT_OSD))
                {
                    var iVMRMixerBitmap = (IVMRMixerBitmap9)_vmr9;
                    var image = new Bitmap(Image.FromFile(GLOBAL.FILE_DEFAULT_OSD));
                    using (var graphics = Graphics.FromImage(image))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        // Normalized coordinates 0 to 1 stretch the overlay across the whole video
                        // frame, whatever size the bitmap has.
                        var nrcDest = new NormalizedRect(0f, 0f, 1f, 1f);
                        var hdc = graphics.GetHdc();
                        var intPtr = SafeNativeMethods.CreateCompatibleDC(hdc);
                        var hgdiobj = image.GetHbitmap();
                        SafeNativeMethods.SelectObject(intPtr, hgdiobj);
                        // The hDC flag makes the VMR read the bitmap from the memory DC.
                        // SrcColorKey with black makes black pixels transparent, and fAlpha 1
                        // draws the rest opaque.
                        var bmp = new VMR9AlphaBitmap
                        {
                            dwFlags = (VMR9AlphaBitmapFlags.hDC | VMR9AlphaBitmapFlags.SrcColorKey | VMR9AlphaBitmapFlags.FilterMode),
                            hdc = intPtr,
                            rSrc = new DsRect(0, 0, image.Size.Width, image.Size.Height),
                            rDest = nrcDest,
                            clrSrcKey = ColorTranslator.ToWin32(Color.Black),
                            dwFilterMode = VMRMixerPrefs.PointFiltering,
                            fAlpha = 1f
                        };
                        DsError.ThrowExceptionForHR(iVMRMixerBitmap.SetAlphaBitmap(ref bmp));
                        SafeNativeMethods.DeleteObject(hgdiobj);
                        SafeNativeMethods.DeleteDC(intPtr);
                        graphics.ReleaseHdc(hdc);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "SetConfigureVMR9OnScreenDisplay() :: " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Creates a new filter graph manager and counts it in Count. ReleaseGraphBuilder undoes
        /// both.
        /// </summary>
        private void SetGraphBuilder(int channelIndex)
        {
            LogWriter.WriteLine(channelIndex, "SetGraphBuilder() Creating new instance of IGraphBuilder", LogMode.Verbose, SourceThread.MediaPlayer);
            _graphBuilder = (IGraphBuilder)new FilterGraph();
            Count++;
            LogWriter.WriteLine(channelIndex, "SetGraphBuilder() Creating new graph counter is " + Count, LogMode.Information, SourceThread.MediaPlayer);
        }

        /// <summary>
        /// RenderFile builds the source, decoders and connections for the file. It runs under
        /// AllocatorLock because connecting a DirectX-mode VMR9 involves the allocator.
        /// </summary>
        private void SetGraphBuilderRenderTarget(int channelIndex, string fileName)
        {
            LogWriter.WriteLine(channelIndex, "SetGraphBuilderRenderTarget() Rendering File " + fileName, LogMode.Verbose, SourceThread.MediaPlayer);
            lock (AllocatorLock)
            {
                DsError.ThrowExceptionForHR(_graphBuilder.RenderFile(fileName, null));
            }
            // Recorded only after a successful render. A failed render keeps the previous name for
            // the next source removal in Play.
            _lastMediaUrl = fileName;
        }

        private void SetGraphBuilderRun(int channelIndex)
        {
            DsError.ThrowExceptionForHR(((IMediaControl)_graphBuilder).Run());
            LogWriter.WriteLine(channelIndex, "SetGraphBuilderRun() Playing", LogMode.Information, SourceThread.MediaPlayer);
        }

        /// <summary>
        /// These are casts of the same graph object, so each one reaches the filter graph manager.
        /// They stay valid until the graph itself is released.
        /// </summary>
        private void SetGraphBuilderMediaControls(int channelIndex)
        {
            _mediaCtrl = (IMediaControl)_graphBuilder;
            _basicAudio = (IBasicAudio)_graphBuilder;
            _mediaSeek = (IMediaSeeking)_graphBuilder;
        }

        /// <summary>
        /// Applies full left, full right or centre balance from the channel setting. The value read
        /// back is only logged.
        /// </summary>
        private void SetAudioBalance(int channelIndex, StereoChannel balance)
        {
            var hr = 0;
            switch (balance)
            {
                case StereoChannel.Left:
                    LogWriter.WriteLine(channelIndex, "SetAudioBalance() Setting Audio Balance " + balance + " " + -10000, LogMode.Verbose, SourceThread.MediaPlayer);
                    hr = _basicAudio.put_Balance(-10000);
                    DsError.ThrowExceptionForHR(hr);
                    break;
                case StereoChannel.Right:
                    LogWriter.WriteLine(channelIndex, "SetAudioBalance() Setting Audio Balance " + balance + " " + 10000, LogMode.Verbose, SourceThread.MediaPlayer);
                    _basicAudio.put_Balance(10000);
                    DsError.ThrowExceptionForHR(hr);
                    break;
                default:
                    LogWriter.WriteLine(channelIndex, "SetAudioBalance() Setting Audio Balance " + balance + " " + 0, LogMode.Verbose, SourceThread.MediaPlayer);
                    _basicAudio.put_Balance(0);
                    DsError.ThrowExceptionForHR(hr);
                    break;
            }
            hr = _basicAudio.get_Balance(out var retValue);
            LogWriter.WriteLine(channelIndex, "SetAudioBalance() Getting Balance " + retValue, LogMode.Verbose, SourceThread.MediaPlayer);
        }

        /// <summary>
        /// Starts every track from MinVolume and then picks the ramp by media type. Music fades up
        /// using the configured direction. Adverts jump straight to full volume. Visual media is
        /// set to MuteVolume. Muted channels stay at MinVolume.
        /// </summary>
        public void SetAudioFade(int channelIndex, MediaType mType)
        {
            LogWriter.WriteLine(channelIndex, "SetAudioFade() Setting Audio Crossfade " + mType, LogMode.Verbose, SourceThread.MediaPlayer);
            _basicAudio.put_Volume(CrossfadeSettings.MinVolume);
            switch (mType)
            {
                case MediaType.Music:
                    // A zero crossfade duration on music jumps straight to full volume instead of
                    // stepping, unless the channel is muted.
                    if (CrossfadeSettings.Duration == 0 && !_mute)
                    {
                        Fade(CrossfadeType.FadeUpNow, CrossfadeDirection.Both);
                        break;
                    }
                    if (!_mute)
                    {
                        Fade(CrossfadeType.FadeUp, CrossfadeSettings.Direction);
                    }
                    break;
                case MediaType.Advert:
                    if (!_mute)
                    {
                        Fade(CrossfadeType.FadeUpNow, CrossfadeDirection.Both);
                    }
                    break;
                // Visual media uses the mute level, so its audio track is not heard.
                case MediaType.Visual:
                    _basicAudio?.put_Volume(CrossfadeSettings.MuteVolume);
                    break;
            }
        }

        /// <summary>
        /// Forces normal speed, throwing if the graph reports any other rate, then rewinds to the
        /// start while keeping the current stop position. Throwing here makes Init or Play clean up
        /// and return PlayUnknownError.
        /// </summary>
        private void SetPlaybackRate(int channelIndex)
        {
            LogWriter.WriteLine(channelIndex, "SetPlaybackRate() Setting Playback Rate " + 1.0, LogMode.Verbose, SourceThread.MediaPlayer);
            DsError.ThrowExceptionForHR(_mediaSeek.SetRate(1.0));
            _mediaSeek.GetRate(out var rate);
            LogWriter.WriteLine(channelIndex, "SetPlaybackRate() Getting Playback Rate " + rate, LogMode.Verbose, SourceThread.MediaPlayer);
            if (rate != 1.0)
            {
                throw new Exception("SetPlaybackRate() Failed to SetPlaybackRate " + rate);
            }
            // An absolute start of 0 with the existing stop position means every track plays from
            // its beginning, even on a reused graph.
            var start = (DsLong)0L;
            _mediaSeek.GetStopPosition(out var stopPosition);
            var stop = new DsLong(stopPosition);
            DsError.ThrowExceptionForHR(_mediaSeek.SetPositions(start, AMSeekingSeekingFlags.AbsolutePositioning, stop, AMSeekingSeekingFlags.AbsolutePositioning));
        }

        /// <summary>
        /// Adds each CLSID in a comma-separated list as a filter before the file is rendered, so
        /// intelligent connect can route streams through them. A string that is not a valid GUID
        /// throws, which skips that filter and all later ones in the list.
        /// </summary>
        private void SetGraphBuilderInsertCustomFilters(int channelIndex, string customFilters)
        {
            try
            {
                var filterNumber = 0;
                if (!string.IsNullOrEmpty(customFilters))
                {
                    var array = customFilters.Split(Convert.ToChar(","));
                    foreach (var text in array)
                    {
                        FilterGraphTools.AddFilterFromClsid(_graphBuilder, new Guid(text), "Filter " + filterNumber);
                        if (text != null)
                        {
                            LogWriter.WriteLine(channelIndex, "Custom Filter Inserted " + text, LogMode.Verbose, SourceThread.MediaPlayer);
                        }
                        else
                        {
                            LogWriter.WriteLine(channelIndex, "There was a problem inserting the filter: " + text, LogMode.Verbose, SourceThread.MediaPlayer);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "SetGraphBuilderInsertCustomFilters :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Keeps the compressor in step with the channel setting. Turning it off removes it;
        /// turning it on adds it when missing; a changed preset removes and re-adds it. The
        /// per-channel saved settings file, when present, takes priority over the preset.
        /// </summary>
        private void SetCompressor(int channelIndex, bool addCompressor, int preset, int lastPreset)
        {
            if (addCompressor)
            {
                // A pending reload request removes the current compressor now, so the null check
                // below adds and configures a fresh one.
                if (_reloadCompressor)
                {
                    ReleaseCompressor(channelIndex, true);
                    _reloadCompressor = false;
                }
                if (_compressorFilter == null)
                {
                    LogWriter.WriteLine(channelIndex, "SetCompressor() Adding Compressor/Limiter", LogMode.Verbose, SourceThread.MediaPlayer);
                    _compressorFilter = FilterGraphTools.AddFilterFromClsid(_graphBuilder, NtrackCompressorGuid, CompressorNameInGraph);
                    if (_compressorFilter == null)
                    {
                        LogWriter.WriteLine(channelIndex, "SetCompressor() Compressor/Limiter not found, will continue without it", LogMode.Error, SourceThread.MediaPlayer);
                        return;
                    }

                    // If a settings file exists for this channel index, its stored filter state is
                    // loaded instead of a preset, and the preset is still recorded as the last one
                    // applied.
                    if (File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_CONFIGURATION + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.SETTINGS_CHANNEL_NAME + channelIndex + GLOBAL.FILE_EXTENSION_COMPRESSOR))
                    {
                        LoadCompressor(channelIndex, DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_CONFIGURATION + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.SETTINGS_CHANNEL_NAME + channelIndex + GLOBAL.FILE_EXTENSION_COMPRESSOR);
                        _lastCompressorPreset = preset;
                    }
                    else
                    {
                        SetCompressorPreset(channelIndex, preset, lastPreset);
                    }
                }
                else if (preset != lastPreset)
                {
                    // After the release _compressorFilter is null, so the recursive call takes the
                    // add branch once and then stops. For example, a change from preset 0 to 2
                    // removes the filter, adds it again and applies preset 2.
                    ReleaseCompressor(channelIndex, true);
                    SetCompressor(channelIndex, addCompressor, preset, lastPreset);
                }
            }
            else
            {
                // With the compressor switched off, any existing compressor is removed from the
                // graph and released.
                ReleaseCompressor(channelIndex, true);
            }
        }

        /// <summary>
        /// Selects a built-in compressor preset by index through IStaticFilterPreset. Errors are
        /// logged, and the filter keeps its previous settings.
        /// </summary>
        private void SetCompressorPreset(int channelIndex, int preset, int lastPreset)
        {
            try
            {
                LogWriter.WriteLine(channelIndex, "SetCompressorPreset() Loading Compressor/Limiter Preset " + preset, LogMode.Verbose, SourceThread.MediaPlayer);
                _staticFilterPreset = (IStaticFilterPreset)_compressorFilter;
                DsError.ThrowExceptionForHR(_staticFilterPreset.UsePreset(preset));
                _lastCompressorPreset = preset;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "SetCompressorPreset() IStaticFilterPreset Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Makes sure the graph contains the requested audio renderer. A different previous card is
        /// removed first. An empty name, or a card that cannot be found, throws, and Init or Play
        /// then turns that into cleanup and PlayUnknownError.
        /// </summary>
        private void SetSoundCard(int channelIndex, string targetSoundCard, string lastSoundCard, DsDevice[] dsSoundCardDevices)
        {
            if (targetSoundCard != lastSoundCard)
            {
                ReleaseSoundCard(channelIndex, lastSoundCard, true);
            }

            if (string.IsNullOrEmpty(targetSoundCard))
            {
                throw new Exception("No sound card selected");
            }

            // A renderer already held is kept when the name is unchanged. A new one is added only
            // after a release or CleanUp has set the field to null.
            if (_soundCardFilter == null)
            {
                LogWriter.WriteLine(channelIndex, "Init() Adding AudioRenderer " + targetSoundCard, LogMode.Verbose, SourceThread.MediaPlayer);
                _soundCardFilter = FilterGraphTools.AddSoundCardByName(_graphBuilder, FilterCategory.AudioRendererCategory, targetSoundCard, dsSoundCardDevices);
                if (_soundCardFilter != null)
                {
                    var guid = default(Guid);
                    DsError.ThrowExceptionForHR(_soundCardFilter.GetClassID(out guid));
                    LogWriter.WriteLine(channelIndex, "Init() AudioRenderer Added ClassId " + guid, LogMode.Verbose, SourceThread.MediaPlayer);
                    _lastAudioRenderer = targetSoundCard;
                    return;
                }
                LogWriter.WriteLine(channelIndex, "Init() AudioRenderer " + targetSoundCard + " not found", LogMode.Error, SourceThread.MediaPlayer);
                throw new Exception("Sound card not found: " + targetSoundCard);
            }
        }

        /// <summary>
        /// Releases the preset interface and the compressor filter. Only when removeFromGraph is
        /// set is the filter also removed from the graph by name. CleanUp passes false because the
        /// whole graph is dropped anyway.
        /// </summary>
        private void ReleaseCompressor(int channelIndex, bool removeFromGraph)
        {
            try
            {
                if (_staticFilterPreset != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseCompressor() IStaticFilterPreset", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_staticFilterPreset);
                    _staticFilterPreset = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseCompressor() IStaticFilterPreset Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_compressorFilter != null)
                {
                    if (removeFromGraph)
                    {
                        RemoveFilterByName(channelIndex, CompressorNameInGraph);
                    }
                    LogWriter.WriteLine(channelIndex, "ReleaseCompressor() IBaseFilter", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_compressorFilter);
                    _compressorFilter = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseCompressor() IBaseFilter CompressorFilter Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Removes the named renderer from the graph when asked, then releases the held renderer
        /// reference. Each step logs its own errors, so a failed removal still lets the release
        /// happen.
        /// </summary>
        private void ReleaseSoundCard(int channelIndex, string lastSoundCard, bool removeFromGraph)
        {
            try
            {
                if (!string.IsNullOrEmpty(lastSoundCard) && removeFromGraph)
                {
                    RemoveFilterByName(channelIndex, lastSoundCard);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseSoundCard() LastSoundCard Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_soundCardFilter != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseSoundCard() IBaseFilter", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_soundCardFilter);
                    _soundCardFilter = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseSoundCard() SoundCardFilter Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Only sets the video interface references to null. They are casts of the graph object, so
        /// releasing them here would also release the graph's RCW.
        /// </summary>
        private void ReleaseIVideo(int channelIndex)
        {
            try
            {
                if (_basicVideo != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IBasicVideo", LogMode.Verbose, SourceThread.MediaPlayer);
                    _basicVideo = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseIVideo() basicVideo Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_videoWindow != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IVideoWindow", LogMode.Verbose, SourceThread.MediaPlayer);
                    _videoWindow = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IVideoWindow Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Releases each VMR9 interface and the VMR9 filter, then disposes the allocator under
        /// AllocatorLock. Every step has its own try block, so one failure does not block the rest.
        /// </summary>
        private void ReleaseVmr9(int channelIndex)
        {
            try
            {
                if (_filterConfig != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRFilterConfig9", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_filterConfig);
                    _filterConfig = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRFilterConfig9 Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_videoMixerCtrl != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRMixerControl9", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_videoMixerCtrl);
                    _videoMixerCtrl = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRMixerControl9 Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_vmrSurfAllocNotify != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRSurfaceAllocatorNotify9", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_vmrSurfAllocNotify);
                    _vmrSurfAllocNotify = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRSurfaceAllocatorNotify9 Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_vmrWindow != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRWindowlessControl9", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_vmrWindow);
                    _vmrWindow = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMRWindowlessControl9 Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_vmr9 != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMR9", LogMode.Verbose, SourceThread.MediaPlayer);
                    Marshal.ReleaseComObject(_vmr9);
                    _vmr9 = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IVMR9 Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (VideoAllocator != null)
                {
                    lock (AllocatorLock)
                    {
                        LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IAllocator", LogMode.Verbose, SourceThread.MediaPlayer);
                        VideoAllocator.Dispose();
                        VideoAllocator = null;
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseVMR9() IAllocator Error " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Sets the control, event, seeking and audio references to null without calling
        /// ReleaseComObject, because they share the graph's RCW. The log text says ReleaseIVideo,
        /// but these lines come from this method.
        /// </summary>
        private void ReleaseMediaControls(int channelIndex)
        {
            try
            {
                if (_mediaCtrl != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IMediaControl", LogMode.Verbose, SourceThread.MediaPlayer);
                    _mediaCtrl = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IMediaControl Error" + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_mediaEvt != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IMediaEventEx", LogMode.Verbose, SourceThread.MediaPlayer);
                    _mediaEvt = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IMediaEventEx Error" + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_mediaSeek != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IMediaSeeking", LogMode.Verbose, SourceThread.MediaPlayer);
                    _mediaSeek = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IMediaSeeking Error" + e, LogMode.Error, SourceThread.MediaPlayer);
            }
            try
            {
                if (_basicAudio != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IBasicAudio", LogMode.Verbose, SourceThread.MediaPlayer);
                    _basicAudio = null;
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseIVideo() IBasicAudio Error" + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Drops the graph reference and decrements Count. The graph's COM object is freed once the
        /// forced collection in CleanUp finalizes its RCW.
        /// </summary>
        private void ReleaseGraphBuilder(int channelIndex)
        {
            try
            {
                if (_graphBuilder != null)
                {
                    LogWriter.WriteLine(channelIndex, "ReleaseGraphBuilder() IGraphBuilder", LogMode.Verbose, SourceThread.MediaPlayer);
                    _graphBuilder = null;
                    Count--;
                    LogWriter.WriteLine(channelIndex, "ReleaseGraphBuilder() Disposing graphBuilder counter is " + Count, LogMode.Information, SourceThread.MediaPlayer);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseGraphBuilder() Error" + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// A forced collection lets RCWs that are no longer referenced be finalized, which releases
        /// their COM objects right away instead of at some later collection.
        /// </summary>
        private void ReleaseGargageCollection(int channelIndex, bool fullCollection)
        {
            try
            {
                if (fullCollection)
                {
                    GC.Collect();
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ReleaseGargageCollection() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Milliseconds to wait between fade steps: seconds * 1000 / Steps. For example, 3 s over
        /// 30 steps is 100 ms. A zero duration gives 0. A Steps value of 0 throws, which is logged
        /// and also gives 0.
        /// </summary>
        private int CalculateCrossFade(int channelIndex, int crossFade)
        {
            try
            {
                if (crossFade == 0)
                {
                    return 0;
                }
                return crossFade * 1000 / CrossfadeSettings.Steps;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "CalculateCrossFade() " + e, LogMode.Error, SourceThread.MediaPlayer);
                return 0;
            }
        }

        /// <summary>
        /// Tears everything down in dependency order. The fade thread is aborted before the audio
        /// interface goes away, the graph is stopped before its references are dropped, filters are
        /// released without removal because the graph is discarded, and a collection finishes the
        /// release.
        /// </summary>
        private void CleanUp(int channelIndex)
        {
            try
            {
                LogWriter.WriteLine(channelIndex, "CleanUp() Disposing of GraphBuilder", LogMode.Verbose, SourceThread.MediaPlayer);
                Media = new PlayItem();
                AbortFadeThread();
                StopWhenReady(channelIndex);
                ReleaseMediaControls(channelIndex);
                ReleaseSoundCard(channelIndex, _lastAudioRenderer, false);
                ReleaseCompressor(channelIndex, false);
                ReleaseIVideo(channelIndex);
                ReleaseVmr9(channelIndex);
                ReleaseGraphBuilder(channelIndex);
                ReleaseGargageCollection(channelIndex, true);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "CleanUp() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Saves the compressor filter's current state to a file, locating the filter by its graph
        /// name. Errors are ignored.
        /// </summary>
        public void SaveCompressor(string filename)
        {
            try
            {
                FilterGraphTools.SaveFilterFile(_graphBuilder, filename, CompressorNameInGraph);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Restores compressor state from a file into the filter named CompressorNameInGraph. That
        /// filter must already be in the graph, so SetCompressor calls this right after adding it.
        /// </summary>
        public void LoadCompressor(int channelIndex, string filename)
        {
            try
            {
                LogWriter.WriteLine(channelIndex, "Init() Loading Compressor/Limiter Configuration", LogMode.Verbose, SourceThread.MediaPlayer);
                FilterGraphTools.LoadFilterFile(_graphBuilder, filename, CompressorNameInGraph);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "LoadCompressor() " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Opens the compressor's property pages over handle, or shows a message box when no
        /// compressor is loaded.
        /// </summary>
        public void ShowCompressorPropeties(int channelIndex, IntPtr handle)
        {
            try
            {
                if (_compressorFilter != null)
                {
                    ShowFilterPropertyPage(channelIndex, _compressorFilter, handle, "DirectX Compressor");
                }
                else
                {
                    MessageBox.Show("Compressor Not Found", "Player", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ShowCompressorPropeties() " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Shows the filter's property pages in the modal dialog that OleCreatePropertyFrame
        /// creates, titled with the filter's graph name. Filters without ISpecifyPropertyPages are
        /// skipped silently.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        private void ShowFilterPropertyPage(int channelIndex, IBaseFilter filter, IntPtr parent, string filterFriendlyName)
        {
            try
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filter");
                }
                if (HasPropertyPages(channelIndex, filter))
                {
                    DsError.ThrowExceptionForHR(filter.QueryFilterInfo(out FilterInfo pInfo));
                    if (pInfo.pGraph != null)
                    {
                        Marshal.ReleaseComObject(pInfo.pGraph);
                    }
                    // GetPages allocates the page CLSID array with CoTaskMem, so the finally block
                    // frees it even if the dialog call throws.
                    DsError.ThrowExceptionForHR(((ISpecifyPropertyPages)filter).GetPages(out DsCAUUID pPages));
                    try
                    {
                        object[] ppUnk = new object[]
                        {
                            filter
                        };
                        NativeMethods.OleCreatePropertyFrame(parent, 0, 0, pInfo.achName, ppUnk.Length, ppUnk, pPages.cElems, pPages.pElems, 0, 0, IntPtr.Zero);
                    }
                    finally
                    {
                        Marshal.FreeCoTaskMem(pPages.pElems);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "ShowFilterPropertyPage() " + e, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Reports whether the filter supports ISpecifyPropertyPages. A null filter is logged and
        /// reported as false.
        /// </summary>
        public static bool HasPropertyPages(int channelIndex, IBaseFilter filter)
        {
            try
            {
                if (filter == null)
                {
                    throw new ArgumentNullException("filter");
                }
                return filter is ISpecifyPropertyPages;
            }
            catch (Exception e)
            {
                LogWriter.WriteLine(channelIndex, "HasPropertyPages()" + e, LogMode.Error, SourceThread.MediaPlayer);
                return false;
            }
        }
    }
}
