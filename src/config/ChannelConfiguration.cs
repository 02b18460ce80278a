/*
 * A property bag for one channel's settings with no behaviour of its own. The constructor sets the
 * non-zero defaults; every other member starts at 0 or false. PlayerSettings derives from this
 * class, so its Read starts from these values and keeps them for every key missing from the
 * channel file. Index and SaveRequired belong to the running object and are never stored in the
 * file.
 */
namespace com.torrino.config
{
    using com.torrino.common;
    using com.torrino.discover;
    using com.torrino.player;
    using com.torrino.ui;
    using com.torrino.video;
    using System;

    /// <summary>
    /// Settings of one channel (zone): playlist generation, sound and video output, on-screen
    /// display, ticker, jukebox and the zone it plays. PlayerSettings reads and writes them.
    /// </summary>
    public class ChannelConfiguration
    {
        /// <summary>
        /// Runs before the PlayerSettings constructor body, so these defaults are in place when
        /// Read uses them as fallbacks.
        /// </summary>
        public ChannelConfiguration()
        {
            this.ZoneName = "";
            this.HasAudio = true;
            // A fixed date from MODEL rather than DateTime.MinValue. SetZone later copies the
            // zone's own value over it.
            this.LastUpdated = MODEL.DefaultDateTime;
            // 3600 seconds, one hour.
            this.CheckForUpdatesInSeconds = 3600;
            this.PlaylistSourceTypes = "";
            this.UserInterfaceMode = UserInterfaceType.Interactive;
            this.TrackCollisionDepth = 20;
            this.ArtistCollisionDepth = 5;
            this.FeaturedArtistMaxDepth = 3;
            this.PlayHistoryRetension = 100;
            this.MasterVolume = 100;
            // Created here because PlayerSettings.Read sets Duration, MinVolume, MaxVolume and
            // Speed on this object rather than replacing it. A null here would make Read fail at
            // that key.
            this.CrossFade = new CrossFade();
            this.AudioCompressor = true;
            this.AudioRenderer = "";
            this.Balance = StereoChannel.Centre;
            this.AdvertCompleteInterupt = "";
            this.CustomFilters = "";
            this.RamDiskMediaPath = "";
            this.DeviceRs232 = "";
            // Channels start with audio-only output, even though the video sizes below are filled
            // in.
            this.VideoOutputMode = PlayerOutputMode.Audio;
            this.ScreenIndex = 1;
            // Full HD: 1920 by 1080 at 60 Hz and 32 bits per pixel.
            this.SizeX = 1920;
            this.SizeY = 1080;
            this.RefreshRate = 60;
            this.BitDepth = 32;
            // A one-by-one grid, so the wall is a single screen.
            this.HorizontalScreenCountX = 1;
            this.VerticleScreenCountY = 1;
            // Same as CrossFade: Read sets Red, Green and Blue on this instance.
            this.VideoColorMask = new VideoColor();
            // A 24-hour clock of hours and minutes, for example 14:05.
            this.DisplayClockFormat = "HH:mm";
            this.DisplayOsdStartInSeconds = 10;
            this.DisplayOsdInSeconds = 10;
            this.DisplayOsdEndInSeconds = 30;
            this.DisplayOsdMinimumDuration = 60;
            this.DisplayOsdLogoInSeconds = 60;
            this.DefaultTickerMessage = "";
            // 40 ms between ticker updates gives 25 updates a second (1000 / 40).
            this.TickerUpdateIntervalInMs = 40;
            // 30000 ms, thirty seconds.
            this.WebBrowserTimeoutInMilliSeconds = 30000;
            this.WebBrowserTimeoutImage = "";
            // Remote pause and volume are allowed by default, while the jukebox flags start false.
            this.RemotePauseAllowed = true;
            this.RemoteVolumeAllowed = true;
        }

        /// <summary>
        /// Set by PlayerSettings in its constructor. It picks the ChannelN.ini file that Read loads
        /// and the channel number used in log lines.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Set by PlayerSettings.SetZone and cleared by a successful Write. It is never read from
        /// or written to the file.
        /// </summary>
        public bool SaveRequired { get; set; }

        /// <summary>
        /// ZoneId through LastUpdated are the values SetZone copies from a Zone.
        /// </summary>
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        public int ChannelGroupId { get; set; }
        public bool HasAudio { get; set; }
        public bool HasVideo { get; set; }
        public DateTime LastUpdated { get; set; }
        public long LastDistributionProjectId { get; set; }
        public int CheckForUpdatesInSeconds { get; set; }

        /// <summary>
        /// Has no constructor default, so it stays 0 until the file sets it.
        /// </summary>
        public int PlaylistGenerationMode { get; set; }
        public string PlaylistSourceTypes { get; set; }
        public UserInterfaceType UserInterfaceMode { get; set; }
        public int TrackCollisionDepth { get; set; }
        public int ArtistCollisionDepth { get; set; }
        public bool EvenChristmas { get; set; }
        public bool FeaturedArtist { get; set; }
        public int FeaturedArtistMaxDepth { get; set; }
        public int InsertRatioAudio { get; set; }
        public int PlayHistoryRetension { get; set; }
        public bool VisualContentCollision { get; set; }
        public bool ShuffleVisuals { get; set; }
        public bool ReloadOverlayPlaylistEveryHour { get; set; }
        public bool SecondaryPlaylistEnabled { get; set; }
        public bool LayoutPresetEnabled { get; set; }
        public string AdvertCompleteInterupt { get; set; }
        public bool InterruptEnabled { get; set; }
        public bool SendPlaybackReports { get; set; }
        public bool SendSignalData { get; set; }
        public bool WiFiMonitor { get; set; }
        public string DeviceRs232 { get; set; }

        public int MasterVolume { get; set; }
        /// <summary>
        /// Stored as four separate keys, one per member, not as one value.
        /// </summary>
        public CrossFade CrossFade { get; set; }
        public bool AutoDetectCrossfade { get; set; }
        public int AutoDetectCrossfadeThreshold { get; set; }
        public bool AdvertVolumeEnabled { get; set; }
        public bool AudioCompressor { get; set; }
        public int AudioCompressorIndex { get; set; }
        public string AudioRenderer { get; set; }
        public StereoChannel Balance { get; set; }
        public int BassDeviceId { get; set; }
        public int BassChannelId { get; set; }
        public int QueryPlaybackMethod { get; set; }
        public string CustomFilters { get; set; }
        public bool ReInitaliseDirectShow { get; set; }
        public string RamDiskMediaPath { get; set; }

        public PlayerOutputMode VideoOutputMode { get; set; }
        public int ScreenIndex { get; set; }
        public int AdapterIndex { get; set; }
        public bool ForceResolution { get; set; }
        public int LocationX { get; set; }
        public int LocationY { get; set; }
        public int SizeX { get; set; }
        public int SizeY { get; set; }
        public int RefreshRate { get; set; }
        public int BitDepth { get; set; }
        public int ScreenFormat { get; set; }
        public int SleepRate { get; set; }
        public bool HardwareProcessing { get; set; }
        public bool MixVideo { get; set; }
        public bool PreviewVideo { get; set; }
        public bool VideoWindowsOnTop { get; set; }
        public bool VideoWallEnabled { get; set; }
        public int HorizontalScreenCountX { get; set; }
        public int VerticleScreenCountY { get; set; }
        public int OffSetInPixelsX { get; set; }
        public int OffSetInPixelsY { get; set; }
        public VideoColor VideoColorMask { get; set; }

        /// <summary>
        /// Stored under the keys VIDEOARTISTTITLE and VIDEOOSDLOGO, not keys named after these
        /// properties.
        /// </summary>
        public int OsdTrackInfoTimeOut { get; set; }
        public int OsdLogoTimeOut { get; set; }
        public string DisplayClockFormat { get; set; }
        public int DisplayOsdStartInSeconds { get; set; }
        public int DisplayOsdInSeconds { get; set; }
        public int DisplayOsdEndInSeconds { get; set; }
        public int DisplayOsdMinimumDuration { get; set; }
        public int DisplayOsdLogoInSeconds { get; set; }
        public string DefaultTickerMessage { get; set; }
        public int TickerOverrideSpeedInPx { get; set; }
        public int TickerUpdateIntervalInMs { get; set; }
        public int TickerMaxCharacters { get; set; }
        public int WebBrowserTimeoutInMilliSeconds { get; set; }
        public string WebBrowserTimeoutImage { get; set; }

        public bool JukeboxEnabled { get; set; }
        /// <summary>
        /// Starts at the enum's zero value. PlayerSettings parses the member name ignoring case.
        /// </summary>
        public ZoneInteractivityLevel JukeboxInteractivity { get; set; }
        public bool JukeboxVoteUp { get; set; }
        public bool JukeboxSubmitPreviousOnChangeTrack { get; set; }
        public bool RemotePauseAllowed { get; set; }
        public bool RemoteVolumeAllowed { get; set; }
    }
}
