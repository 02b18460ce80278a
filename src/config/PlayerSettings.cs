/*
 * Stores one channel's settings as a Nini INI file. The constructor keeps the application path and
 * calls Read. Read creates the Settings folder and, when no file exists, a file holding only a
 * comment and the section header, then loads each key with the current property value as its
 * fallback. Write reopens the file, sets every key from the properties, saves, and clears
 * SaveRequired. SetZone changes properties in memory only, and a later Write stores them. Read and
 * Write share one lock per object, and both log failures instead of throwing.
 */
namespace com.torrino.config
{
    using com.torrino.common;
    using com.torrino.device;
    using com.torrino.discover;
    using com.torrino.player;
    using com.torrino.ui;
    using com.torrino.video;
    using Nini.Config;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A channel's settings with their file, ApplicationPath\SETTINGS_DIR\SETTINGS_CHANNEL_FILE_NAME
    /// followed by the channel index. Each key falls back to the ChannelConfiguration default.
    /// </summary>
    public class PlayerSettings : ChannelConfiguration
    {
        /// <summary>
        /// A per-object lock, so Read and Write on this instance never overlap.
        /// </summary>
        private readonly object ReadWriteLock = new object();
        /// <summary>
        /// Kept for Write, which has no path parameter. Read uses the path passed to it instead.
        /// </summary>
        private readonly string appPath;

        /// <summary>
        /// The base constructor has run by now, so Read falls back to the ChannelConfiguration
        /// defaults for missing keys.
        /// </summary>
        public PlayerSettings(int channelIndex, string appPath)
        {
            // Index must be set before Read, which picks the file by it.
            this.Index = channelIndex;
            this.appPath = appPath;
            this.Read(appPath);
        }

        /// <summary>
        /// A root of app and index 2 give app/Settings/Channel2.ini, joined with the system
        /// separator.
        /// </summary>
        private string SettingsFile(string root, int index)
        {
            return Path.Combine(root, GLOBAL.SETTINGS_DIR, GLOBAL.SETTINGS_CHANNEL_FILE_NAME + index + GLOBAL.SETTING_FILE_EXTENSION);
        }

        /// <summary>
        /// Loads the file named by this.Index under the given appPath, which can differ from the
        /// path Write will use.
        /// </summary>
        public void Read(string appPath)
        {
            lock (this.ReadWriteLock)
            {
                try
                {
                    // A null or empty path leaves every property as it is, and nothing is logged.
                    if (string.IsNullOrEmpty(appPath))
                    {
                        return;
                    }
                    // Creates the Settings folder on first run so the seed file below can be
                    // written.
                    if (!Directory.Exists(Path.Combine(appPath, GLOBAL.SETTINGS_DIR)))
                    {
                        Directory.CreateDirectory(Path.Combine(appPath, GLOBAL.SETTINGS_DIR));
                    }
                    // Built from this.Index, unlike Write, which takes the index as an argument.
                    string configFile = this.SettingsFile(appPath, this.Index);
                    // If this call removes the file, the existence check below writes a fresh one.
                    FileSystem.DeleteIf0KFile(configFile);
                    if (!File.Exists(configFile))
                    {
                        // The seed file holds only a comment and the section header, written as
                        // UTF-16 (Encoding.Unicode). It has no keys, so every read below takes its
                        // fallback.
                        using (StreamWriter writer = new StreamWriter(configFile, false, Encoding.Unicode))
                        {
                            // The time uses the current culture; it is only a comment and is never
                            // parsed.
                            writer.WriteLine(";New File Started " + DateTime.Now);
                            // Gives the file the section that Read looks up below.
                            writer.WriteLine("[" + GLOBAL.SETTINGS_SECTION_TORRINO + "]");
                        }
                    }

                    // Nini parses the whole file, and the section is looked up by the same name
                    // written in the header above.
                    IConfig settings = new IniConfigSource(configFile).Configs[GLOBAL.SETTINGS_SECTION_TORRINO];
                    // Each line follows the same pattern. Get returns the stored text, or the
                    // fallback, which is the current value turned into text, so a missing key
                    // keeps the value. Convert.ToInt32 throws on text such as "abc", which jumps
                    // to the catch and skips every later key.
                    this.ZoneId = Convert.ToInt32(settings.Get("ZONEID", this.ZoneId.ToString()));
                    this.ZoneName = settings.Get("ZONENAME", this.ZoneName);
                    this.ChannelGroupId = Convert.ToInt32(settings.Get("CHANNELGROUPID", this.ChannelGroupId.ToString()));
                    // Convert.ToBoolean accepts True or False in any letter case, as Write stores
                    // them. "1" or "yes" throws.
                    this.HasAudio = Convert.ToBoolean(settings.Get("HASAUDIO", this.HasAudio.ToString()));
                    this.HasVideo = Convert.ToBoolean(settings.Get("HASVIDEO", this.HasVideo.ToString()));
                    // The fallback uses the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, the same
                    // form Write stores. Parsing uses the invariant culture.
                    this.LastUpdated = DateTime.Parse(settings.Get("LASTUPDATED", this.LastUpdated.ToString("s")), CultureInfo.InvariantCulture);
                    this.LastDistributionProjectId = Convert.ToInt64(settings.Get("LASTDISTRIBUTIONPROJECTID", this.LastDistributionProjectId.ToString()));
                    // The key CHECKINSECONDS differs from the property name. The key names, not
                    // the property names, must match those in Write.
                    this.CheckForUpdatesInSeconds = Convert.ToInt32(settings.Get("CHECKINSECONDS", this.CheckForUpdatesInSeconds.ToString()));
                    // Has no constructor default, so a missing key leaves 0.
                    this.PlaylistGenerationMode = Convert.ToInt32(settings.Get("PLAYLISTGENERATORMODE", this.PlaylistGenerationMode.ToString()));
                    this.PlaylistSourceTypes = settings.Get("PLAYLISTSOURCETYPES", this.PlaylistSourceTypes);
                    // Enum.Parse with ignoreCase true: "interactive" and "Interactive" both work,
                    // a numeric string is taken as the raw value, and an unknown name throws.
                    this.UserInterfaceMode = (UserInterfaceType)Enum.Parse(typeof(UserInterfaceType), settings.Get("USERINTERFACEMODE", this.UserInterfaceMode.ToString()), true);
                    // The depths fall back to 20 for tracks and 5 for artists.
                    this.TrackCollisionDepth = Convert.ToInt32(settings.Get("TRACKCOLLISION", this.TrackCollisionDepth.ToString()));
                    this.ArtistCollisionDepth = Convert.ToInt32(settings.Get("ARTISTCOLLISION", this.ArtistCollisionDepth.ToString()));
                    this.EvenChristmas = Convert.ToBoolean(settings.Get("EVENCHRISTMAS", this.EvenChristmas.ToString()));
                    this.FeaturedArtist = Convert.ToBoolean(settings.Get("FEATUREDARTIST", this.FeaturedArtist.ToString()));
                    this.FeaturedArtistMaxDepth = Convert.ToInt32(settings.Get("FEATUREDARTISTMAXDEPTH", this.FeaturedArtistMaxDepth.ToString()));
                    // The key INSERTAUDIORATIO reverses the word order of InsertRatioAudio.
                    this.InsertRatioAudio = Convert.ToInt32(settings.Get("INSERTAUDIORATIO", this.InsertRatioAudio.ToString()));
                    this.PlayHistoryRetension = Convert.ToInt32(settings.Get("PLAYHISTORYRETENSION", this.PlayHistoryRetension.ToString()));
                    this.VisualContentCollision = Convert.ToBoolean(settings.Get("CONTENTCOLLISION", this.VisualContentCollision.ToString()));
                    this.ShuffleVisuals = Convert.ToBoolean(settings.Get("SHUFFLEVISUALS", this.ShuffleVisuals.ToString()));
                    this.ReloadOverlayPlaylistEveryHour = Convert.ToBoolean(settings.Get("RELOADOVERLAYHOURLY", this.ReloadOverlayPlaylistEveryHour.ToString()));
                    this.LayoutPresetEnabled = Convert.ToBoolean(settings.Get("LAYOUTPRESETENABLED", this.LayoutPresetEnabled.ToString()));
                    // The key is spelled ADVERTCOMPLETEDINTERUPT, with a D. Write uses the same
                    // spelling, and a renamed key would read as missing.
                    this.AdvertCompleteInterupt = settings.Get("ADVERTCOMPLETEDINTERUPT", this.AdvertCompleteInterupt);
                    this.InterruptEnabled = Convert.ToBoolean(settings.Get("INTERRUPTENABLED", this.InterruptEnabled.ToString()));
                    this.SendPlaybackReports = Convert.ToBoolean(settings.Get("SENDPLAYBACKREPORTS", this.SendPlaybackReports.ToString()));
                    this.SendSignalData = Convert.ToBoolean(settings.Get("SENDSIGNALDATA", this.SendSignalData.ToString()));
                    this.WiFiMonitor = Convert.ToBoolean(settings.Get("WIFIMONITOR", this.WiFiMonitor.ToString()));
                    this.DeviceRs232 = settings.Get("DEVICERS232", this.DeviceRs232);
                    this.MasterVolume = Convert.ToInt32(settings.Get("MASTERVOLUME", this.MasterVolume.ToString()));
                    // These four keys set members of the CrossFade object made by the constructor;
                    // the object itself is not replaced.
                    this.CrossFade.Duration = Convert.ToInt32(settings.Get("CROSSFADEDURATION", this.CrossFade.Duration.ToString()));
                    this.CrossFade.MinVolume = Convert.ToInt32(settings.Get("CROSSFADEMIN", this.CrossFade.MinVolume.ToString()));
                    this.CrossFade.MaxVolume = Convert.ToInt32(settings.Get("CROSSFADEMAX", this.CrossFade.MaxVolume.ToString()));
                    this.CrossFade.Speed = Convert.ToInt32(settings.Get("CROSSFADESPEED", this.CrossFade.Speed.ToString()));
                    this.AutoDetectCrossfade = Convert.ToBoolean(settings.Get("AUTODETECTCROSSFADE", this.AutoDetectCrossfade.ToString()));
                    this.AutoDetectCrossfadeThreshold = Convert.ToInt32(settings.Get("AUTODETECTCROSSFADETHRESHOLD", this.AutoDetectCrossfadeThreshold.ToString()));
                    this.AdvertVolumeEnabled = Convert.ToBoolean(settings.Get("ADVERTVOLUMEENABLED", this.AdvertVolumeEnabled.ToString()));
                    this.AudioCompressor = Convert.ToBoolean(settings.Get("COMPRESSOR", this.AudioCompressor.ToString()));
                    this.AudioCompressorIndex = Convert.ToInt32(settings.Get("COMPRESSORINDEX", this.AudioCompressorIndex.ToString()));
                    this.AudioRenderer = settings.Get("AUDIORENDERER", this.AudioRenderer);
                    // Parsed like the other enumerations, so Write's "Centre" text reads back. An
                    // unknown name throws.
                    this.Balance = (StereoChannel)Enum.Parse(typeof(StereoChannel), settings.Get("BALANCE", this.Balance.ToString()), true);
                    // The device and channel ids default to 0 when missing.
                    this.BassDeviceId = Convert.ToInt32(settings.Get("BASSDEVICEID", this.BassDeviceId.ToString()));
                    this.BassChannelId = Convert.ToInt32(settings.Get("BASSCHANNELID", this.BassChannelId.ToString()));
                    this.QueryPlaybackMethod = Convert.ToInt32(settings.Get("QUERYPLAYBACKMETHOD", this.QueryPlaybackMethod.ToString()));
                    this.CustomFilters = settings.Get("CUSTOMFILTERS", this.CustomFilters);
                    this.ReInitaliseDirectShow = Convert.ToBoolean(settings.Get("REINITDIRECTSHOW", this.ReInitaliseDirectShow.ToString()));
                    this.RamDiskMediaPath = settings.Get("RAMDISKPATH", this.RamDiskMediaPath);
                    // Falls back to Audio from ChannelConfiguration when the key is missing.
                    this.VideoOutputMode = (PlayerOutputMode)Enum.Parse(typeof(PlayerOutputMode), settings.Get("VIDEOOUTPUTMODE", this.VideoOutputMode.ToString()), true);
                    // The screen index falls back to 1 and the adapter index to 0.
                    this.ScreenIndex = Convert.ToInt32(settings.Get("SCREENINDEX", this.ScreenIndex.ToString()));
                    this.AdapterIndex = Convert.ToInt32(settings.Get("ADAPTERINDEX", this.AdapterIndex.ToString()));
                    this.ForceResolution = Convert.ToBoolean(settings.Get("FORCERESOLUTION", this.ForceResolution.ToString()));
                    this.LocationX = Convert.ToInt32(settings.Get("LOCATIONX", this.LocationX.ToString()));
                    this.LocationY = Convert.ToInt32(settings.Get("LOCATIONY", this.LocationY.ToString()));
                    // The resolution fallbacks are 1920 by 1080, 60 Hz and 32 bits, from the
                    // constructor.
                    this.SizeX = Convert.ToInt32(settings.Get("SIZEX", this.SizeX.ToString()));
                    this.SizeY = Convert.ToInt32(settings.Get("SIZEY", this.SizeY.ToString()));
                    this.RefreshRate = Convert.ToInt32(settings.Get("REFRESHRATE", this.RefreshRate.ToString()));
                    this.BitDepth = Convert.ToInt32(settings.Get("BITDEPTH", this.BitDepth.ToString()));
                    // SleepRate has no constructor default, so a missing key gives 0.
                    this.SleepRate = Convert.ToInt32(settings.Get("SLEEPRATE", this.SleepRate.ToString()));
                    this.HardwareProcessing = Convert.ToBoolean(settings.Get("HARDWAREPROCESSING", this.HardwareProcessing.ToString()));
                    this.MixVideo = Convert.ToBoolean(settings.Get("MIXVIDEO", this.MixVideo.ToString()));
                    this.PreviewVideo = Convert.ToBoolean(settings.Get("PREVIEWVIDEO", this.PreviewVideo.ToString()));
                    this.VideoWindowsOnTop = Convert.ToBoolean(settings.Get("VIDEOWINDOWSONTOP", this.VideoWindowsOnTop.ToString()));
                    this.VideoWallEnabled = Convert.ToBoolean(settings.Get("VIDEOWALLENABLED", this.VideoWallEnabled.ToString()));
                    // The wall grid counts fall back to 1 by 1.
                    this.HorizontalScreenCountX = Convert.ToInt32(settings.Get("HORIZONTALSCREENCOUNTX", this.HorizontalScreenCountX.ToString()));
                    this.VerticleScreenCountY = Convert.ToInt32(settings.Get("VERTICLESCREENCOUNTY", this.VerticleScreenCountY.ToString()));
                    this.OffSetInPixelsX = Convert.ToInt32(settings.Get("OFFSETINPIXELSX", this.OffSetInPixelsX.ToString()));
                    this.OffSetInPixelsY = Convert.ToInt32(settings.Get("OFFSETINPIXELSY", this.OffSetInPixelsY.ToString()));
                    // Red, green and blue are set on the existing VideoColorMask object, each
                    // parsed as an integer.
                    this.VideoColorMask.Red = Convert.ToInt32(settings.Get("VIDEOCOLORMASKRED", this.VideoColorMask.Red.ToString()));
                    this.VideoColorMask.Green = Convert.ToInt32(settings.Get("VIDEOCOLORMASKGREEN", this.VideoColorMask.Green.ToString()));
                    this.VideoColorMask.Blue = Convert.ToInt32(settings.Get("VIDEOCOLORMASKBLUE", this.VideoColorMask.Blue.ToString()));
                    // The two OSD time-outs are stored under VIDEOARTISTTITLE and VIDEOOSDLOGO,
                    // and the clock format under VIDEODATETIMEFORMAT.
                    this.OsdTrackInfoTimeOut = Convert.ToInt32(settings.Get("VIDEOARTISTTITLE", this.OsdTrackInfoTimeOut.ToString()));
                    this.OsdLogoTimeOut = Convert.ToInt32(settings.Get("VIDEOOSDLOGO", this.OsdLogoTimeOut.ToString()));
                    this.DisplayClockFormat = settings.Get("VIDEODATETIMEFORMAT", this.DisplayClockFormat);
                    this.DisplayOsdStartInSeconds = Convert.ToInt32(settings.Get("DISPLAYOSDSTARTINSECONDS", this.DisplayOsdStartInSeconds.ToString()));
                    this.DisplayOsdInSeconds = Convert.ToInt32(settings.Get("DISPLAYOSDINSECONDS", this.DisplayOsdInSeconds.ToString()));
                    this.DisplayOsdEndInSeconds = Convert.ToInt32(settings.Get("DISPLAYOSDENDINSECONDS", this.DisplayOsdEndInSeconds.ToString()));
                    this.DisplayOsdMinimumDuration = Convert.ToInt32(settings.Get("DISPLAYOSDMINDURATION", this.DisplayOsdMinimumDuration.ToString()));
                    this.DisplayOsdLogoInSeconds = Convert.ToInt32(settings.Get("DISPLAYOSDLOGOINSECONDS", this.DisplayOsdLogoInSeconds.ToString()));
                    this.DefaultTickerMessage = settings.Get("DEFAULTTICKERMESSAGE", this.DefaultTickerMessage);
                    // OVERRIDETICKERSPEED holds TickerOverrideSpeedInPx, and the interval below is
                    // in milliseconds, 40 by default.
                    this.TickerOverrideSpeedInPx = Convert.ToInt32(settings.Get("OVERRIDETICKERSPEED", this.TickerOverrideSpeedInPx.ToString()));
                    this.TickerUpdateIntervalInMs = Convert.ToInt32(settings.Get("TICKERUPDATEINTERVALMS", this.TickerUpdateIntervalInMs.ToString()));
                    this.TickerMaxCharacters = Convert.ToInt32(settings.Get("TICKERMAXCHARACTERS", this.TickerMaxCharacters.ToString()));
                    this.WebBrowserTimeoutInMilliSeconds = Convert.ToInt32(settings.Get("WEBBROWSERTIMEOUTINMILLISECONDS", this.WebBrowserTimeoutInMilliSeconds.ToString()));
                    this.WebBrowserTimeoutImage = settings.Get("WEBBROWSERTIMEOUTIMAGE", this.WebBrowserTimeoutImage);
                    this.JukeboxEnabled = Convert.ToBoolean(settings.Get("JUKEBOXENABLED", this.JukeboxEnabled.ToString()));
                    // Uses the same case-insensitive enum parsing as Balance and VideoOutputMode.
                    this.JukeboxInteractivity = (ZoneInteractivityLevel)Enum.Parse(typeof(ZoneInteractivityLevel), settings.Get("JUKEBOXINTERACTIVITY", this.JukeboxInteractivity.ToString()), true);
                    this.JukeboxVoteUp = Convert.ToBoolean(settings.Get("JUKEBOXVOTEUP", this.JukeboxVoteUp.ToString()));
                    // The key JUKEBOXPREVIOUS holds JukeboxSubmitPreviousOnChangeTrack.
                    this.JukeboxSubmitPreviousOnChangeTrack = Convert.ToBoolean(settings.Get("JUKEBOXPREVIOUS", this.JukeboxSubmitPreviousOnChangeTrack.ToString()));
                    this.RemotePauseAllowed = Convert.ToBoolean(settings.Get("REMOTEPAUSEALLOWED", this.RemotePauseAllowed.ToString()));
                    // The last key read. A failure at any earlier line skips this one and every
                    // other key after it.
                    this.RemoteVolumeAllowed = Convert.ToBoolean(settings.Get("REMOTEVOLUMEALLOWED", this.RemoteVolumeAllowed.ToString()));
                }
                catch (Exception ex)
                {
                    // The whole exception, with its stack trace, is logged on this channel.
                    // Properties set before the failing key keep the file's values, later ones
                    // keep their previous values, and the caller gets no signal.
                    LogWriter.WriteLine(this.Index, "Player Settings :: Read :: " + ex, LogMode.Error, SourceThread.Player);
                }
            }
        }

        /// <summary>
        /// Saves the settings to the file of channel index. Returns false on a logged failure.
        /// </summary>
        public bool Write(int index)
        {
            // Uses the same lock as Read, so a Write never saves values from a half-finished Read.
            lock (this.ReadWriteLock)
            {
                try
                {
                    // Returns false without logging when no path was given at construction.
                    if (string.IsNullOrEmpty(this.appPath))
                    {
                        return false;
                    }
                    // Creates the folder so a Write made before any Read still has a place to
                    // save.
                    if (!Directory.Exists(Path.Combine(this.appPath, GLOBAL.SETTINGS_DIR)))
                    {
                        Directory.CreateDirectory(Path.Combine(this.appPath, GLOBAL.SETTINGS_DIR));
                    }
                    // The file comes from the index argument, not this.Index. Write(3) on channel
                    // 1's object saves to Channel3.ini, while errors are still logged on channel
                    // 1.
                    string configFile = this.SettingsFile(this.appPath, index);
                    // A missing file is seeded with the header so the section lookup below finds
                    // it.
                    if (!File.Exists(configFile))
                    {
                        // A StreamWriter with no encoding writes UTF-8 without a byte order mark,
                        // unlike the UTF-16 seed file made by Read.
                        using (StreamWriter writer = new StreamWriter(configFile))
                        {
                            writer.WriteLine(";New File Started " + DateTime.Now);
                            writer.WriteLine("[" + GLOBAL.SETTINGS_SECTION_TORRINO + "]");
                        }
                    }

                    // Loads the existing file first, so keys this class does not set stay in the
                    // source and are saved back.
                    IniConfigSource source = new IniConfigSource(configFile);
                    // Looks up the same section that Read uses.
                    IConfig settings = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO];
                    // Set replaces a key or adds it. Every value is stored as text: booleans as
                    // True or False and enums by member name, which Read parses back.
                    settings.Set("ZONEID", this.ZoneId.ToString());
                    // String properties are stored unchanged, and Read takes them back the same
                    // way.
                    settings.Set("ZONENAME", this.ZoneName);
                    settings.Set("CHANNELGROUPID", this.ChannelGroupId.ToString());
                    settings.Set("HASAUDIO", this.HasAudio.ToString());
                    settings.Set("HASVIDEO", this.HasVideo.ToString());
                    // The "s" pattern gives yyyy-MM-ddTHH:mm:ss, the same form as Read's fallback.
                    settings.Set("LASTUPDATED", this.LastUpdated.ToString("s"));
                    settings.Set("LASTDISTRIBUTIONPROJECTID", this.LastDistributionProjectId.ToString());
                    // CHECKINSECONDS and the other short keys must match Read exactly.
                    settings.Set("CHECKINSECONDS", this.CheckForUpdatesInSeconds.ToString());
                    settings.Set("PLAYLISTGENERATORMODE", this.PlaylistGenerationMode.ToString());
                    settings.Set("PLAYLISTSOURCETYPES", this.PlaylistSourceTypes);
                    settings.Set("USERINTERFACEMODE", this.UserInterfaceMode.ToString());
                    settings.Set("TRACKCOLLISION", this.TrackCollisionDepth.ToString());
                    settings.Set("ARTISTCOLLISION", this.ArtistCollisionDepth.ToString());
                    settings.Set("EVENCHRISTMAS", this.EvenChristmas.ToString());
                    settings.Set("FEATUREDARTIST", this.FeaturedArtist.ToString());
                    settings.Set("FEATUREDARTISTMAXDEPTH", this.FeaturedArtistMaxDepth.ToString());
                    settings.Set("INSERTAUDIORATIO", this.InsertRatioAudio.ToString());
                    settings.Set("PLAYHISTORYRETENSION", this.PlayHistoryRetension.ToString());
                    settings.Set("CONTENTCOLLISION", this.VisualContentCollision.ToString());
                    settings.Set("SHUFFLEVISUALS", this.ShuffleVisuals.ToString());
                    settings.Set("RELOADOVERLAYHOURLY", this.ReloadOverlayPlaylistEveryHour.ToString());
                    settings.Set("LAYOUTPRESETENABLED", this.LayoutPresetEnabled.ToString());
                    // Uses the same ADVERTCOMPLETEDINTERUPT spelling as Read.
                    settings.Set("ADVERTCOMPLETEDINTERUPT", this.AdvertCompleteInterupt);
                    settings.Set("INTERRUPTENABLED", this.InterruptEnabled.ToString());
                    settings.Set("SENDPLAYBACKREPORTS", this.SendPlaybackReports.ToString());
                    settings.Set("SENDSIGNALDATA", this.SendSignalData.ToString());
                    settings.Set("WIFIMONITOR", this.WiFiMonitor.ToString());
                    settings.Set("DEVICERS232", this.DeviceRs232);
                    settings.Set("MASTERVOLUME", this.MasterVolume.ToString());
                    // CrossFade is split into four keys, matching Read.
                    settings.Set("CROSSFADEDURATION", this.CrossFade.Duration.ToString());
                    settings.Set("CROSSFADEMIN", this.CrossFade.MinVolume.ToString());
                    settings.Set("CROSSFADEMAX", this.CrossFade.MaxVolume.ToString());
                    settings.Set("CROSSFADESPEED", this.CrossFade.Speed.ToString());
                    settings.Set("AUTODETECTCROSSFADE", this.AutoDetectCrossfade.ToString());
                    settings.Set("AUTODETECTCROSSFADETHRESHOLD", this.AutoDetectCrossfadeThreshold.ToString());
                    settings.Set("ADVERTVOLUMEENABLED", this.AdvertVolumeEnabled.ToString());
                    settings.Set("COMPRESSOR", this.AudioCompressor.ToString());
                    settings.Set("COMPRESSORINDEX", this.AudioCompressorIndex.ToString());
                    settings.Set("AUDIORENDERER", this.AudioRenderer);
                    // Stored as the enum name text, for example Centre.
                    settings.Set("BALANCE", this.Balance.ToString());
                    settings.Set("BASSDEVICEID", this.BassDeviceId.ToString());
                    settings.Set("BASSCHANNELID", this.BassChannelId.ToString());
                    settings.Set("QUERYPLAYBACKMETHOD", this.QueryPlaybackMethod.ToString());
                    settings.Set("CUSTOMFILTERS", this.CustomFilters);
                    settings.Set("REINITDIRECTSHOW", this.ReInitaliseDirectShow.ToString());
                    settings.Set("RAMDISKPATH", this.RamDiskMediaPath);
                    settings.Set("VIDEOOUTPUTMODE", this.VideoOutputMode.ToString());
                    settings.Set("SCREENINDEX", this.ScreenIndex.ToString());
                    settings.Set("ADAPTERINDEX", this.AdapterIndex.ToString());
                    settings.Set("FORCERESOLUTION", this.ForceResolution.ToString());
                    settings.Set("LOCATIONX", this.LocationX.ToString());
                    settings.Set("LOCATIONY", this.LocationY.ToString());
                    settings.Set("SIZEX", this.SizeX.ToString());
                    settings.Set("SIZEY", this.SizeY.ToString());
                    settings.Set("REFRESHRATE", this.RefreshRate.ToString());
                    settings.Set("BITDEPTH", this.BitDepth.ToString());
                    settings.Set("SLEEPRATE", this.SleepRate.ToString());
                    settings.Set("HARDWAREPROCESSING", this.HardwareProcessing.ToString());
                    settings.Set("MIXVIDEO", this.MixVideo.ToString());
                    settings.Set("PREVIEWVIDEO", this.PreviewVideo.ToString());
                    settings.Set("VIDEOWINDOWSONTOP", this.VideoWindowsOnTop.ToString());
                    settings.Set("VIDEOWALLENABLED", this.VideoWallEnabled.ToString());
                    settings.Set("HORIZONTALSCREENCOUNTX", this.HorizontalScreenCountX.ToString());
                    settings.Set("VERTICLESCREENCOUNTY", this.VerticleScreenCountY.ToString());
                    settings.Set("OFFSETINPIXELSX", this.OffSetInPixelsX.ToString());
                    settings.Set("OFFSETINPIXELSY", this.OffSetInPixelsY.ToString());
                    // The red, green and blue members of VideoColorMask each get their own key.
                    settings.Set("VIDEOCOLORMASKRED", this.VideoColorMask.Red.ToString());
                    settings.Set("VIDEOCOLORMASKGREEN", this.VideoColorMask.Green.ToString());
                    settings.Set("VIDEOCOLORMASKBLUE", this.VideoColorMask.Blue.ToString());
                    // Uses the same key names as Read for the OSD time-outs: VIDEOARTISTTITLE and
                    // VIDEOOSDLOGO.
                    settings.Set("VIDEOARTISTTITLE", this.OsdTrackInfoTimeOut.ToString());
                    settings.Set("VIDEOOSDLOGO", this.OsdLogoTimeOut.ToString());
                    settings.Set("VIDEODATETIMEFORMAT", this.DisplayClockFormat);
                    settings.Set("DISPLAYOSDSTARTINSECONDS", this.DisplayOsdStartInSeconds.ToString());
                    settings.Set("DISPLAYOSDINSECONDS", this.DisplayOsdInSeconds.ToString());
                    settings.Set("DISPLAYOSDENDINSECONDS", this.DisplayOsdEndInSeconds.ToString());
                    settings.Set("DISPLAYOSDMINDURATION", this.DisplayOsdMinimumDuration.ToString());
                    settings.Set("DISPLAYOSDLOGOINSECONDS", this.DisplayOsdLogoInSeconds.ToString());
                    settings.Set("DEFAULTTICKERMESSAGE", this.DefaultTickerMessage);
                    // OVERRIDETICKERSPEED and JUKEBOXPREVIOUS below keep Read's key names.
                    settings.Set("OVERRIDETICKERSPEED", this.TickerOverrideSpeedInPx.ToString());
                    settings.Set("TICKERUPDATEINTERVALMS", this.TickerUpdateIntervalInMs.ToString());
                    settings.Set("TICKERMAXCHARACTERS", this.TickerMaxCharacters.ToString());
                    settings.Set("WEBBROWSERTIMEOUTINMILLISECONDS", this.WebBrowserTimeoutInMilliSeconds.ToString());
                    settings.Set("WEBBROWSERTIMEOUTIMAGE", this.WebBrowserTimeoutImage);
                    settings.Set("JUKEBOXENABLED", this.JukeboxEnabled.ToString());
                    settings.Set("JUKEBOXINTERACTIVITY", this.JukeboxInteractivity.ToString());
                    settings.Set("JUKEBOXVOTEUP", this.JukeboxVoteUp.ToString());
                    settings.Set("JUKEBOXPREVIOUS", this.JukeboxSubmitPreviousOnChangeTrack.ToString());
                    settings.Set("REMOTEPAUSEALLOWED", this.RemotePauseAllowed.ToString());
                    // The last key set. The file on disk is not touched until Save below.
                    settings.Set("REMOTEVOLUMEALLOWED", this.RemoteVolumeAllowed.ToString());
                    // Save writes the whole source back to the file it was loaded from.
                    source.Save();
                    // Cleared only after Save returns. On an exception, SaveRequired stays as it
                    // was and false is returned.
                    this.SaveRequired = false;
                    return true;
                }
                catch (Exception ex)
                {
                    // Logs on this.Index even when another index's file was targeted.
                    LogWriter.WriteLine(this.Index, "Player Settings :: Write :: " + ex, LogMode.Error, SourceThread.Player);
                }
                // Reached only after a caught exception.
                return false;
            }
        }

        /// <summary>
        /// Copies six zone fields and sets SaveRequired; nothing reaches disk until Write is
        /// called. A null zone throws NullReferenceException at the first line.
        /// </summary>
        public void SetZone(Zone zone)
        {
            this.ZoneId = zone.ZoneId;
            this.ZoneName = zone.ZoneName;
            this.ChannelGroupId = zone.ChannelGroupId;
            this.HasAudio = zone.HasAudio;
            this.HasVideo = zone.HasVideo;
            this.LastUpdated = zone.LastUpdated;
            // Cleared again by the next successful Write.
            this.SaveRequired = true;
        }
    }
}
