using System;
using System.Drawing;
using System.IO;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.player;
using DirectShowLib;
using MediaType = com.torrino.player.MediaType;
using Microsoft.DirectX.Direct3D;
using Vlc.DotNet.Core;

namespace com.torrino.video
{
    /// <summary>
    ///     <seealso cref="IVideoMediaPlayer" />
    /// </summary>
    public class VideoLanClientWrapper : IVideoMediaPlayer, IDisposable
    {
        #region Private Methods

        #region Declarations

        /// <summary>
        /// Kept for construction only; no member of this class reads it after the constructors
        /// store it.
        /// </summary>
        private readonly string _rootPath;
        private VlcMediaPlayer _mediaPlayer;

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="VideoLanClientWrapper" /> class.
        /// </summary>
        /// <param name="rootPath">The root path.</param>
        /// <param name="libVlcDirectory">The lib vlc directory.</param>
        public VideoLanClientWrapper(string rootPath, string libVlcDirectory)
        {
            // This constructor leaves VlcOptions null, so the engine is created with no extra
            // libVLC options.
            _rootPath = rootPath;
            VlcDirectory = libVlcDirectory;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="VideoLanClientWrapper" /> class.
        /// </summary>
        /// <param name="rootPath">The root path.</param>
        /// <param name="libVlcDirectory">The lib vlc directory.</param>
        /// <param name="libVlcOptions">The lib VLC options.</param>
        public VideoLanClientWrapper(string rootPath, string libVlcDirectory, string[] libVlcOptions)
        {
            _rootPath = rootPath;
            VlcDirectory = libVlcDirectory;
            VlcOptions = libVlcOptions;
        }

        #region Properties

        private string VlcDirectory { get; }
        private string[] VlcOptions { get; }
        private ChannelConfiguration Settings { get; set; }
        private PlayItem NowPlaying { get; set; }

        #endregion

        #endregion

        #region Public Methods

        #region Declarations

        #endregion

        /// <summary>
        ///     Initializes the specified device the play item.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="mode">The player output mode.</param>
        /// <param name="mType">Type of the media file.</param>
        /// <param name="displayFormHandle">The display form handle.</param>
        /// <param name="displayFormSize">Size of the display form.</param>
        /// <param name="channelSettings">The channel settings.</param>
        /// <param name="mediaItem">The play item.</param>
        /// <param name="dsSoundCardDevices">The ds sound card devices.</param>
        /// <returns></returns>
        public int Init(ref Device device, PlayerOutputMode mode, MediaType mType, IntPtr displayFormHandle, Size displayFormSize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices)
        {
            Settings = channelSettings;
            // The engine draws into the given window handle. Init does not start playback; Play
            // below reuses this instance.
            _mediaPlayer = new VlcMediaPlayer(new DirectoryInfo(VlcDirectory), VlcOptions) { VideoHostControlHandle = displayFormHandle };

            return 0;
        }

        /// <summary>
        ///     Plays the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="playbackMode">The player output mode.</param>
        /// <param name="mediaFileType">Type of the media file.</param>
        /// <param name="displayHandle">The display form handle.</param>
        /// <param name="displaySize">Size of the display form.</param>
        /// <param name="channelSettings">The channel settings.</param>
        /// <param name="mediaItem">The play item.</param>
        /// <param name="dsSoundCardDevices">The ds sound card devices.</param>
        /// <returns></returns>
        public int Play(ref Device device, PlayerOutputMode playbackMode, MediaType mediaFileType, IntPtr displayHandle, Size displaySize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices)
        {
            Settings = channelSettings;
            NowPlaying = mediaItem;

            // Play can run after IsPlayerFinished or Dispose has set the player to null, so the
            // engine is rebuilt on demand here.
            if (_mediaPlayer == null)
            {
                _mediaPlayer = new VlcMediaPlayer(new DirectoryInfo(VlcDirectory), VlcOptions) { VideoHostControlHandle = displayHandle };
            }

            // The file path is resolved against the global media path, not the root path passed to
            // the constructor.
            _mediaPlayer.SetMedia(new FileInfo(mediaItem.LongFileName(DLP.GeneralSettings.MediaPath)));
            _mediaPlayer.Play();

            return 0;
        }

        /// <summary>
        ///     Plays the specified channel index.
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <returns></returns>
        public int Play(int channelIndex)
        {
            // After IsPlayerFinished or Dispose there is no player left to resume.
            _mediaPlayer?.Play();

            return 0;
        }

        /// <summary>
        ///     Seeks the specified channel index.
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="positionPercent">The position percent.</param>
        public void Seek(int channelIndex, float positionPercent) { }

        /// <summary>
        ///     Stops the specified channel index.
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <returns></returns>
        public int Stop(int channelIndex)
        {
            // After IsPlayerFinished or Dispose there is no player left to stop.
            _mediaPlayer?.Stop();

            return 0;
        }

        /// <summary>
        ///     Determines whether [is player finished] [the specified channel index].
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="queryMethod">The query method.</param>
        /// <param name="media">The Media item.</param>
        /// <returns></returns>
        public bool IsPlayerFinished(int channelIndex, QueryPlaybackMethod queryMethod, ref PlayItem media)
        {
            // The player must exist here; callers are expected to poll this only between Play and
            // the first true result.
            if (_mediaPlayer.IsPlaying())
            {
                return false;
            }

            // After a finished item the engine is paused, disposed and dropped, so the next Play
            // builds a new one from scratch.
            _mediaPlayer.Pause();
            _mediaPlayer.Dispose();
            _mediaPlayer = null;

            return true;
        }

        /// <summary>
        ///     Fades the specified request fade.
        /// </summary>
        /// <param name="requestFade">The request fade.</param>
        /// <param name="crossfadeDirection">Crossfade direction</param>
        public void Fade(CrossfadeType requestFade, CrossfadeDirection crossfadeDirection)
        {
            VlcMediaPlayer player = _mediaPlayer;
            if (player == null || !player.IsPlaying())
            {
                return;
            }

            // Ten steps of 10% span the crossfade duration; fading down to zero stops the player.
            int sleep = CrossfadeSettings.Duration * 1000 / 10;

            switch (requestFade)
            {
                case CrossfadeType.Mute:
                case CrossfadeType.FadeDownNow:
                    player.Audio.Volume = 0;
                    break;

                case CrossfadeType.NoFade:
                case CrossfadeType.FadeUpNow:
                    player.Audio.Volume = 100;
                    break;

                case CrossfadeType.FadeDown:
                    for (int volume = 90; volume > 0; volume -= 10)
                    {
                        player.Audio.Volume = volume;
                        Thread.Sleep(sleep);
                    }
                    player.Audio.Volume = 0;
                    player.Stop();
                    break;

                case CrossfadeType.FadeUp:
                    for (int volume = 10; volume < 100; volume += 10)
                    {
                        player.Audio.Volume = volume;
                        Thread.Sleep(sleep);
                    }
                    player.Audio.Volume = 100;
                    break;
            }
        }

        /// <summary>
        ///     Sets the audio fade.
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="mType">Media type</param>
        public void SetAudioFade(int channelIndex, MediaType mType) { }

        /// <summary>
        ///     Pauses the specified media.
        /// </summary>
        /// <returns></returns>
        public int Pause()
        {
            if (_mediaPlayer == null)
            {
                return 0;
            }

            // This acts as a toggle: a playing player is paused and a paused one plays on.
            if (_mediaPlayer.IsPlaying())
            {
                _mediaPlayer.Pause();
            }
            else
            {
                _mediaPlayer.Play();
            }

            return 0;
        }

        /// <summary>
        ///     Sets the volume.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <returns></returns>
        public int SetVolume(int percentage)
        {
            try
            {
                // Returns -1 both when there is no player and when setting the volume throws.
                if (_mediaPlayer == null)
                {
                    return -1;
                }

                _mediaPlayer.Audio.Volume = percentage;

                return 0;
            }
            catch (Exception e)
            {
                // This relies on Settings being set by Init or Play; a null Settings would throw
                // inside the catch.
                LogWriter.WriteLine(Settings.Index, ("SetVolume() " + e), LogMode.Error, SourceThread.MediaPlayer);
                return -1;
            }
        }

        #region Properties

        /// <summary>
        ///     Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public long Position
        {
            get
            {
                if (_mediaPlayer == null)
                {
                    return 0;
                }

                // Reports zero while paused or stopped, not the last known position.
                if (!_mediaPlayer.IsPlaying())
                {
                    return 0;
                }

                if (NowPlaying == null)
                {
                    return 0;
                }

                // The engine position is treated as a 0..1 fraction of the item. For example 0.25
                // of a 200 s item gives 50 s.
                return (long)(NowPlaying.DurationInSeconds * _mediaPlayer.Position);
            }
        }

        /// <summary>
        ///     Gets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public long Duration { get; }

        /// <summary>
        ///     Gets the volume.
        /// </summary>
        /// <value>The volume.</value>
        public int Volume { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether [mute].
        /// </summary>
        /// <value><c>true</c> if [mute]; otherwise, <c>false</c>.</value>
        public bool Mute { get; set; }

        /// <summary>
        ///     Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get; }

        /// <summary>
        ///     Gets or sets the crossfade settings.
        /// </summary>
        public CrossFade CrossfadeSettings { get; set; }

        #endregion

        /// <summary>
        ///     Resizes the video window.
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        /// <param name="playbackMode">The player output mode.</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="handle">The handle.</param>
        public void ResizeVideoWindow(int channelIndex, PlayerOutputMode playbackMode, int x, int y, int width, int height, IntPtr handle) { }

        /// <summary>
        ///     Disposes (cleans up) remaining objects created in this class.
        /// </summary>
        public void Dispose()
        {
            // Safe to call repeatedly, and after IsPlayerFinished has already released the player.
            if (_mediaPlayer == null)
            {
                return;
            }

            // A playing engine is stopped before it is disposed.
            if (_mediaPlayer.IsPlaying())
            {
                _mediaPlayer.Stop();
            }

            _mediaPlayer.Dispose();
            _mediaPlayer = null;
        }

        #endregion
    }
}
