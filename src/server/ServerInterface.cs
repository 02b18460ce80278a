/*
 * Declares the server message filter and the codes for the messages a player reports to the
 * server.
 */
using System.Runtime.Serialization;
namespace com.torrino.server
{
    #region ServerMessageType

    public enum ServerMessageType
    {
        All,
        Playing,
        Downloading
    }
    #endregion

    #region player messages

    [DataContract(Name = "PlayerMessages")]
    public enum PlayerMessages
    {
        /// <summary>
        /// General to EventArtwork have no initializer and take 0 to 3, and Error and
        /// NotImplemented are negative. The remaining codes are explicit and grouped by hundreds,
        /// with StorageSpaceBytes = 220 declared among the 100 group.
        /// </summary>
        General,
        ChannelStatus,
        TrackArtwork,
        EventArtwork,
        Error = -200,
        NotImplemented = -100,
        PlatformVersion = 100,
        StorageSpace = 101,
        SystemTime = 102,
        Uptime = 103,
        NetworkConnectionType = 104,
        DataTransmission = 105,
        GSMSignal = 106,
        GlobalPositioning = 107,
        AudioConnection = 108,
        TelephoneNumber = 109,
        SimSerialNumber = 110,
        PowerState = 111,
        StorageState = 112,
        IPAddress = 113,
        RemoteCode = 114,
        SignalHistory = 115,
        LastScene = 116,
        VideoConnection = 117,
        DeviceStatus = 118,
        SignalQuality = 119,
        StorageSpaceBytes = 220,
        PlayerVersion = 200,
        PlayerDaemon = 201,
        DownloadDaemon = 202,
        TotalTracks = 203,
        TrackPlaying = 204,
        PlaylistLoaded = 205,
        /// <summary>
        /// CurrentPlaylist and CurrentAdvertPlaylist share 216 and 217 with PrimarySignagePlaying
        /// and SecondarySignagePlaying. Each pair compares equal, a received number cannot tell
        /// them apart, and formatting the value may yield either name.
        /// </summary>
        CurrentPlaylist = 216,
        CurrentAdvertPlaylist = 217,
        LastUpdated = 206,
        LastChannelGroupId = 207,
        CommandExecuted = 208,
        ErrorCodePlayer = 209,
        ErrorCodeDownloader = 210,
        LastDistributionId = 211,
        ChannelId = 212,
        ChannelNumber = 213,
        CommandId = 214,
        PatcherVersion = 215,
        PrimarySignagePlaying = 216,
        SecondarySignagePlaying = 217,

        PlayerSettings = 300,
        AllLogs = 309,
        PlayerLog = 310,
        DownloaderLog = 311,
        ServerLog = 312,
        PlayLog = 313,
        PlayList = 314,
        DirectoryInfo = 315,
        SMSMessageData = 316,
        SystemInfo = 317,
        FileInfo = 318,
        Events = 319,
        NetworkInfo = 320,

        LogTracks = 350,
        LogAdvert = 351,
        LogPrimaryVisuals = 352,
        LogSecondaryVisuals = 353,
        LogTicker = 354,
        /// <summary>
        /// Volume 400 and RemoteChannels 403 do not match PlayerCommands.Volume (107) or
        /// PlayerCommands.RemoteChannels (119).
        /// </summary>
        Volume = 400,
        ChannelVolume = 401,
        ChangeRating = 402,

        RemoteChannels = 403
    }
    #endregion
}
