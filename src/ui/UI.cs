/*
 * Declares plain enumerations for menu dialogs, tabs, menu actions, language and interface modes.
 * None carries DataContract, and each is numbered implicitly from 0.
 */
using System;

namespace com.torrino.ui
{
    #region Enumerations

    public enum MenuDialogType
    {
        Music,
        TimeTable,
        Playlist,
        RateMusic,
        ShufflePlaylist,
        MainMenu,
        AdminMenu,
        ExitMenu,
        PlaylistSaveMenu,
        RemoteMenu,
        RemoteAdverts,
        RemotePlaylists,
        RemoteRateMusic,
        RemoteConnectDelete
    }

    public enum FragmentTabType
    {
        /// <summary>
        /// Unknown comes first, so an unset FragmentTabType reads as Unknown (0).
        /// </summary>
        Unknown,
        Style,
        Tempo,
        Era,
        Preview,
        Playing,
        TimeTable,
        Playlists,
        Favourites,
        Requests,
        Purchase,
        History,
        Adverts,
        Visuals,
        Downloads,
        Network,
        RemotePlaylist,
        RemoteAdvertPlaylist
    }

    /// <summary>
    /// Values follow position, with Nop = 0, Random = 1 and so on. Inserting or removing a member
    /// shifts every later number, so any stored or transmitted value would need remapping.
    /// </summary>
    public enum DialogMenuType
    {
        Nop,
        Random,
        FeaturedArtist,
        BuildTempoUp,
        BuildTempoDown,
        PlayTimeTableNow,
        PlayTimeTableNext,
        PlayTimeTableResume,
        RemotePlayTimeTableResume,
        TrackNormal,
        /// <summary>
        /// TrackFavourite and the later TrackFavorite are two distinct members with different
        /// values, despite the similar spelling.
        /// </summary>
        TrackFavourite,
        TrackDisabled,
        TrackSkipped,
        PlayPlaylistNow,
        PlayPlaylistNext,
        PlayPlaylistRemove,
        PlayPlaylistWithOptions,
        PlayTrackNow,
        PlayTrackNext,
        PlayAdvertNow,
        PlayAdvertNext,
        NewPlaylist,
        RequestCheckin,
        RequestUpdate,
        ServiceActivity,
        LogsActivity,
        ChangeVolume,
        ChangeSettings,
        AboutActivity,
        HelpActivity,
        RemoteHelp,
        RemotePlayer,
        ExitMenu,
        ExitApp,
        ShutdownApp,
        LockApp,
        PlayerApp,
        PlayerApp2,
        DownloadsApp,
        Reboot,
        DownloadUserPlaylists,
        ShowStatusBar,
        HideStatusBar,
        AdminMenu,
        ZonesMenu,
        ZoneMenu,
        PlaylistSave,
        PlaylistSaveAndPlay,
        PlaylistPlay,
        PlaylistView,
        PlaylistHistory,
        StyleMenu,
        EraMenu,
        BpmMenu,
        RemoteNetwork,
        ZendeRa,
        Install,
        InstallNoSu,
        InstallUpgradeSh,
        DisablePackages,
        ConfigureCode,
        SystemSettings,
        SystemNetworks,
        HomeApp,
        TestRoot,
        UserPlaylist,
        UserTimeTable,
        UserFavourites,
        UserDisabled,
        Playlist,
        Adverts,
        PrimaryVisuals,
        SecondaryVisuals,
        TimeTable,
        Playlists,
        Discover,
        Downloads,
        Playback,
        User,
        Settings,
        Video,
        Ticker,
        PlayerSettings,
        DownloadSettings,
        SystemLogs,
        DownloadLogs,
        PlayerLogs,
        MediaPlayerLogs,
        RemoteControlLogs,
        Logs,
        About,
        Status,
        SoundCard,
        SoundCrossfade,
        SoundBalance,
        ArtistCollision,
        VideoCard,
        VideoDisplay,
        VideoMode,
        RemoteSettings,
        ServerLogs,
        TrackFavorite,
        RemoteConnectTo,
        RemoteDeleteConnection,
        StopZendeRa,
        SetupWiFi
    }

    /// <summary>
    /// PlayTrack, PlayTrackNext and ResumeTimeTable are 0, 1 and 2, and they do not line up
    /// numerically with the similarly named DialogMenuType members.
    /// </summary>
    public enum PlaylistMenu
    {
        PlayTrack,
        PlayTrackNext,
        ResumeTimeTable
    }
    
    public enum LanguageMode
    {
        /// <summary>
        /// Lists only two languages, numbered from 0, so English is 0 here but 1 in
        /// CompatibleLanguage.
        /// </summary>
        English,
        Chinese
    }

    public enum UserInterfaceType
    {
        /// <summary>
        /// Interactive is 0, so an unset UserInterfaceType reads as Interactive.
        /// </summary>
        Interactive,
        NoneInteractive,
        ChannelSelector,
        RemoteControl,
        SpaMode,
        ServiceMode
    }
    #endregion

}
