/*
 * Declares the player's enumerations for playlists, playback, crossfading, audio channels, decks,
 * touch input and remote commands, plus a zone settings struct. Many enums rely on implicit
 * numbering from 0, so inserting a member before the end renumbers everything after it.
 * PlaylistSource, PlayItemType and PlayerCommands give explicit numbers instead. Several names
 * repeat across types with different values, so a number taken from one enum must not be read as
 * another.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace com.torrino.player
{
    /// <summary>
    /// Blank = 0 is the default column. ValidMonday to ValidSunday are 21 to 27 in Monday-first
    /// order, unlike System.DayOfWeek, which starts at Sunday = 0.
    /// </summary>
    public enum PlaylistColumns
    {
        Blank = 0,
        TrackId = 1,
        Artist = 2,
        Title = 3,
        Genre1 = 4,
        Genre2 = 5,
        Genre3 = 6,
        Era = 7,
        Bpm = 8,
        Duration = 9,
        DateAquired = 10,
        HasAudio = 11,
        HasVideo = 12,
        Active = 13,
        FileName = 14,
        Status = 15,
        SortByDownload = 16,
        Schedule = 17,
        ValidFrom = 18,
        ValidTo = 19,
        Timed = 20,
        ValidMonday = 21,
        ValidTuesday = 22,
        ValidWednesday = 23,
        ValidThursday = 24,
        ValidFriday = 25,
        ValidSaturday = 26,
        ValidSunday = 27,
        PlayTime = 28,
        Download = 29
    }

    public enum PlaybackMode
    {
        Harddisk,
        Streaming
    }

    public enum CrossfadeType
    {
        FadeUp,
        FadeDown,
        FadeComplete,
        NoFade,
        Mute,
        FadeUpNow,
        FadeDownNow
    }

    public enum CrossfadeDirection
    {
        Both,
        FadeOutOnly,
        FadeInOnly
    }


    /// <summary>
    /// This local ProfileType has the same name as com.torrino.discover.ProfileType with unrelated
    /// values; a file that imports both namespaces must qualify the name.
    /// </summary>
    public enum ProfileType
    {
        Unknown,
        Music,
        Adverts,
        Events,
        Profile,
        User,
        PrimaryVisuals,
        SecondaryVisuals
    }

    /// <summary>
    /// Declaration order is not value order. Profile has no initializer and, being first, is 0;
    /// then come UserSelectedProfile = 3, User = 1, UserProfile = 2 and UserEvent = 4, so sorting
    /// by value gives Profile, User, UserProfile, UserSelectedProfile, UserEvent.
    /// </summary>
    public enum ProfileOverrideType
    {
        Profile,
        UserSelectedProfile = 3,
        User = 1,
        UserProfile = 2,
        UserEvent = 4
    }

    public enum ProfileResumeType
    {
        TimeSlot,
        Day,
        Time,
        Never
    }

    /// <summary>
    /// No member has the value 0, so default(PlayItemType) is an unnamed value rather than Unknown
    /// (-2) or Error (-1). A test for values below 1 catches both failure states and an unset
    /// value.
    /// </summary>
    public enum PlayItemType
    {
        Unknown = -2,
        Error = -1,
        Music = 1,
        Advert = 2,
        Visual = 3,
        Scene = 4,
        Image = 5,
        Audio = 6,
        Video = 7,
        Web = 8,
        Rss = 9,
        Osd = 10,
        TrackInfo = 11,
        NowPlaying = 12,
        NextPlaying = 13,
        Streaming = 14,
        Clear = 15,
        Default = 16,
        Camera = 17,
        Banner = 18 
    }

    /// <summary>
    /// Numbers are explicit from Daily = 0 to Spa = 10. The trailing comma after Spa is legal and
    /// has no effect.
    /// </summary>
    public enum PlaylistType
    {
        Daily = 0,
        Event = 1,
        Favourite = 2,
        History = 3,
        Disabled = 4,
        Discover = 5,
        Preview = 6,
        NewPlaylist = 7,
        Skipped = 8,
        Advert = 9,
        Spa = 10,
    }

    /// <summary>
    /// Every member carries EnumMember under DataContract, so all eight values serialize. Numbering
    /// starts at 1 and 0 is unnamed.
    /// </summary>
    [DataContract]
    public enum PlaylistSource
    {
        [EnumMember]
        Music = 1,
        [EnumMember]
        Adverts = 2,
        [EnumMember]
        VisualPrimary = 3,
        [EnumMember]
        VisualSecondary = 4,
        [EnumMember]
        Ticker = 5,
        [EnumMember]
        Scenes = 6,
        [EnumMember]
        DeviceStatus = 7,
        [EnumMember]
        Interrupt = 8
    }

    public enum PlaylistMergeType
    {
        LoadClear,
        LoadInsert,
        LoadMerge
    }

    /// <summary>
    /// Shares its first four names with DialogMenuType but not its numbers. Random is 0 here and 1
    /// there, after Nop, so map between them by name.
    /// </summary>
    public enum PlaylistShuffleType
    {
        Random,
        FeaturedArtist,
        BuildTempoUp,
        BuildTempoDown
    }

    public enum PlaylistSortType
    {
        None,
        Artist,
        Title,
        Era,
        Genre,
        BpmUp,
        BpmDown,
        DownloadTime,
        ProfileItem,
        Votes,
        ProfileName
    }

    public enum PlaylistQueryType
    {
        Artist,
        Title,
        Genre,
        Era,
        EraBasic,
        Bpm,
        BpmBasic,
        All,
        Favorites,
        Disabled,
        Skin,
        None,
        Complete,
        Search
    }

    /// <summary>
    /// Dispose and Waiting are negative, Default is 0 and the other states are 1 to 4, so a
    /// zero-initialized field reads as Default.
    /// </summary>
    public enum PlayerState
    {
        Dispose = -2,
        Waiting = -1,
        Default = 0,
        Playing = 1,
        Paused = 2,
        Stopped = 3,
        Initalising = 4
    }

    /// <summary>
    /// Has twelve members numbered 0 to 11 by position, the same count as SurroundChannel but in a
    /// different order. Left is 1 here, while SurroundChannel 1 is BASS_SPEAKER_FRONTRIGHT, so the
    /// two do not convert by number.
    /// </summary>
    public enum StereoChannel
    {
        Centre,
        Left,
        Right,
        RearStereo,
        RearLeft,
        RearRight,
        SubStereo,
        SubLeft,
        SubRight,
        Rear2Stereo,
        Rear2Left,
        Rear2Right
    }

    /// <summary>
    /// Each value is written out from 0 to 11, so reordering the members does not change their
    /// numbers.
    /// </summary>
    public enum SurroundChannel
    {
        /// <summary>
        /// Left front channel.
        /// </summary>
        BASS_SPEAKER_FRONTLEFT=0,
        /// <summary>
        /// Right front channel.
        /// </summary>
        BASS_SPEAKER_FRONTRIGHT=1,
        /// <summary>
        /// Left rear / side channel.
        /// </summary>
        BASS_SPEAKER_REARLEFT=2,
        /// <summary>
        /// Right rear / side channel.
        /// </summary>
        BASS_SPEAKER_REARRIGHT=3,
        /// <summary>
        /// Center front channel.
        /// </summary>
        BASS_SPEAKER_CENTER=4,
        /// <summary>
        /// Low frequency (bass) channel.
        /// </summary>
        BASS_SPEAKER_LFE=5,
        /// <summary>
        /// Left rear center channel.
        /// </summary>
        BASS_SPEAKER_REAR2LEFT=6,
        /// <summary>
        /// Right rear center channel.
        /// </summary>
        BASS_SPEAKER_REAR2RIGHT=7,
        /// <summary>
        /// Both front channels.
        /// </summary>
        BASS_SPEAKER_FRONT=8,
        /// <summary>
        /// Both rear channels.
        /// </summary>
        BASS_SPEAKER_REAR=9,
        /// <summary>
        /// Bass (LFE) and center channels, for 2.1 speaker layouts.
        /// </summary>
        BASS_SPEAKER_CENLFE=10,
        /// <summary>
        /// Both rear center channels, for 6.1 speaker layouts.
        /// </summary>
        BASS_SPEAKER_REAR2=11
    }


    public enum PlayerUser
    {
        LocalUser,
        RemoteUser
    }

    public enum PlayListDisplayType
    {
        MusicViewSimple,
        MusicViewComplex,
        AdvertViewSimple,
        AdvertViewComplex,
        VisualViewSimple,
        VisualViewComplex,
        DownloadView,
        TouchView
    }

    /// <summary>
    /// None comes last with value 4, so an unset PlayerDeck field reads as PlayerA, not None.
    /// </summary>
    public enum PlayerDeck
    {
        PlayerA,
        PlayerB,
        PlayerC,
        PlayerD,
        None
    }

    public enum PlaylistMode
    {
        DailyPlaylist,
        ProfiledPlaylist
    }

    public enum TouchEvents
    {
        OnDown,
        OnFlingLeft,
        OnFlingRight,
        OnLongPress,
        OnScroll,
        OnShowPress,
        OnSingleTapUp,
        HideKeyboard
    }

    [DataContract]
    public enum PlayerCheckInGranularity
    {
        None,
        AllDetails,
        NowPlaying,
        Downloading
    }

    public enum PlayerChannelStatus
    {
        Default,
        Playing
    }

    /// <summary>
    /// Codes are explicit and loosely grouped by hundreds, but declaration order is not numeric.
    /// VideoInput 118 and RemoteChannels 119 come before the 200 to 211 block, which is followed by
    /// PlayAdvertByName 120 through SaveAppendPlaylist 159. Check a new code against every existing
    /// value, since the compiler accepts duplicates.
    /// </summary>
    [DataContract(Name = "PlayerCommands")] 
    public enum PlayerCommands
    {
        /// <summary>
        /// None = -1 sits outside every group, so Status = 0, not None, is the default value.
        /// </summary>
        None = -1,
        // general
        Status = 0,
        Sleep = 1,
        NowPlaying = 2,
        // licence
        LicenceStatus = 100,
        Play = 101,
        Pause = 102,
        Next = 103,
        Previous = 104,
        Mute = 105,
        Unmute = 106,
        Volume = 107,
        VideoInput = 118,
        RemoteChannels = 119,
        ResumeTimetable = 200,
        PlayPlaylistNow = 201,
        PlayPlaylistNext = 202,
        PlayMediaNow = 203,
        PlayMediaNext = 204,
        PlayProfileNow = 205,
        PlayProfileNext = 206,
        ReloadTicker = 207,
        ReSyncPlaylists = 208,
        PlayUserPlaylistNow = 209,
        PlayUserPlaylistNext = 210,
        PlayUserPlaylist = 211,
        PlayAdvertByName = 120,
        PlayByIndex = 121,
        PlayByPlayItem = 122,
        PlayNextByIndex = 123,
        PlayByFileName = 124,
        Seek = 125,
        Shuffle = 126,
        ShuffleFeatureArtist = 127,
        ShuffleBpm = 128,
        ReturnToTimeTable = 129,
        FadeDownAndPause = 130,
        FadeUpAndPlay = 131,
        ReloadSettings = 132,
        ResyncSettings = 133,
        SaveSettings = 134,
        ShowCompressor = 135,
        SaveCompressor = 136,
        LoadCompressor = 137,
        ReloadCompressor = 138,
        VideoResize = 139,
        Track = 140,
        Profile = 141,
        Events = 142,
        Playlist = 143,
        RefreshUserLists = 144,
        LoadPreviewPlaylist = 145,
        RatingChange = 146,
        RatingChangePlayItem = 147,
        CheckForUpdates = 148,
        ClearHistory = 149,
        LoadScene = 150,
        Reinit = 151,
        UpdateStart = 152,
        UpdateStop = 153,
        ResyncUserPlaylists = 154,
        DeleteUserPlaylist = 155,
        SaveUserPreviewPlaylist = 156,
        SaveAndPlayUserPreviewPlaylist = 157,
        LoadPlaylist = 158,
        SaveAppendPlaylist = 159,

        // interrupts 
        InterruptCamera = 160,
        InterruptCameraPlayByFileName = 161,
        InterruptKeyboard = 162,
        InterruptTouch = 163,

        DiscoverRemoteItem = 164,
        DiscoverRemoveAll = 165,
        DiscoverPauseService= 166,
        DiscoverResumeService = 167,

        RaiseKeyboardInterrupt = 168,
        RaiseRs232Interrupt = 169,
        LoadPlaylistByName = 170,
        LoadPlaylistObject = 171,
        LoadUserPlaylist = 172,

        /// <summary>
        /// SubmitPlayerSettings 300 and the codes 309 to 315 match the PlayerMessages members named
        /// without the Submit prefix, from PlayerSettings 300 and AllLogs 309 to DirectoryInfo 315.
        /// From 316 on the two enums diverge: SubmitFile is 316, while PlayerMessages 316 is
        /// SMSMessageData.
        /// </summary>
        SubmitPlayerSettings = 300,
        SubmitSystemInformation = 301,
        SubmitDownloadStatus = 302,

        SubmitAllLogs = 309,
        SubmitPlayerLog = 310,
        SubmitDownloaderLog = 311,
        SubmitServerLog = 312,
        SubmitPlayLog = 313,
        SubmitPlayList = 314,
        SubmitDirectoryInfo = 315,
        SubmitFile = 316,
        SubmitLicenceLog = 317,
        SubmitEvents = 318,
        SubmitUserPlaylists = 319,
        SubmitTimeSlots = 320,
        SubmitArtwork = 321,
        SubmitEventArtwork = 322,
        SubmitCurrentPlaylist = 323,
        SubmitAdvertPlaylist = 324,
        SubmitNetworkInformation = 325,

        ReloadPlayerSettings = 400,
        DeleteFilename = 401,
        DeleteFolder = 402,

        RestartPlayer = 500,
        RestartOperatingSystem = 501,

        RestartPlayerThread = 502,
        StartPlayerThread = 503,
        StopPlayerThread = 504,
        RestartDownloaderThread = 505,
        StartDownloaderThread = 506,
        StopDownloaderThread = 507,
        RestartMessageThread = 508,
        StartMessageThread = 509,
        StopMessageThread = 510,
        DownloadUpdatesNow = 511,
        DownloadFile = 600,
        RunFile = 601,
        InstallFile = 602,
        BroadcastMessage = 603,
        OpenUrl = 604
    }

    /// <summary>
    /// Because this is a struct, assignment copies all four fields as one value, and
    /// default(ZoneSettings) leaves ZoneName and Icon null.
    /// </summary>
    public struct ZoneSettings
    {
        public PlayItem NowPlaying;
        public PlayItem NextPlaying;
        public string ZoneName;
        public string Icon;
    }

}
