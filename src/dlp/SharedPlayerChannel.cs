/*
 * Runs one playback channel, identified by its settings Index, on a thread of its own. Start
 * launches PlayerProcess, which waits for CheckPrerequisites and CheckChannelCanStart to pass and
 * calls Init to load the timetable, adverts, playlists, branding, downloads and visual timetables
 * from the channel database. It then loops: five 200 ms ticks of CheckCommands and CheckPlayback,
 * followed by one round of the jukebox, day-change, update and timeslot checks. Other threads post
 * work through RequestCommand, which swaps the single pending ChannelCommand under its lock. Every
 * track, advert and visual goes through Play, which checks the file, records history, sets the
 * crossfade and raises the events that output and UI code handle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.database;
using com.torrino.discover;
using com.torrino.downloader;
using com.torrino.player;
using com.torrino.shared;
using com.torrino.ui;
using com.torrino.utilities;
using com.torrino.video;
using com.torrino.web;
using Directory = System.IO.Directory;
using ProfileType = com.torrino.player.ProfileType;

namespace com.torrino.dlp
{
    /// <summary>
    /// Disposing stops both worker threads, then disposes the local database and the ram disk
    /// helper; everything else is rebuilt by Init on the player thread.
    /// </summary>
    public class SharedPlayerChannel : IServiceObject, IDisposable
    {
        #region Fields

        /// <summary>
        /// Index identifies this channel in logs, thread names and database paths, and is the slot
        /// the settings are written back to on SaveSettings and after an update download.
        /// </summary>
        protected PlayerSettings AppSettings;
        /// <summary>
        /// Counts main loop passes, each about one second. PlayerProcess presets it to
        /// CheckForUpdatesInSeconds, so the first ++ in CheckForUpdates already meets the limit and
        /// starts an update check at once, after which it counts up from 0 again.
        /// </summary>
        int _checkForUpdatesCount  ;
        /// <summary>
        /// Hand-off flag from the update thread to the player thread: CheckForUpdatesSync sets it
        /// after a new database has been downloaded and the settings saved, and CheckForUpdates
        /// clears it and runs Init with newUpdateReady true. Init also clears it when it starts.
        /// </summary>
        bool _checkForUpdatesReady;
        /// <summary>
        /// Stays null until Init loads it; NowPlaying returns a loading placeholder while it is
        /// null. Init rebuilds it only when it is null or an update was downloaded.
        /// </summary>
        public PlayerInterrupts Interrupts;
        /// <summary>
        /// Countdown of CheckPlayback ticks until the OSD logo is hidden. A positive value counts
        /// down, 0 triggers the hide, and -1 marks it as already hidden so the hide event fires
        /// once.
        /// </summary>
        int _osdOnScreenCounter;
        /// <summary>
        /// Filled by Init only when the music playlist is not a daily playlist. CheckAdvert and
        /// CheckAdvertNext treat null as having no adverts.
        /// </summary>
        Playlist _playerAdvertPlaylist;
        Playlist _playerBranding;
        /// <summary>
        /// The advert waiting to be played, chosen by time of day. Null means the next advert check
        /// picks one with RequestTrackByTime.
        /// </summary>
        protected PlayItem PlayerCurrentAdvert;
        /// <summary>
        /// Created once by the first Init and handed to every loader. Dispose releases it.
        /// </summary>
        private LocalDataBase _playerDatabase;
        Playlist _playerDownloads;
        Playlist _playerEventDownloads;
        /// <summary>
        /// Passed by ref to the timetable loaders, so they can replace the instance this field
        /// holds.
        /// </summary>
        PlayHistory _playerMusicHistory;
        Playlist _playerPreview;
        private Thread _playerThread;
        private Thread _playerUpdateThread;
        private PlaylistIo _playlistHandler;
        /// <summary>
        /// Copies the current and the next item to the ram disk path in Play and cleans the cache
        /// after each Play.
        /// </summary>
        RamDiskHelper _ramDiskManager;
        /// <summary>
        /// Tick count of the last playlist or item change, published as StatusBase.Refresh so
        /// clients can tell that the data has changed.
        /// </summary>
        long _refreshTimeIndex;
        RssReader _rssText;
        int _textOnScreenCounter;

        /// <summary>
        /// Date of the last Init run by PlayerProcess or CheckDailyTasks; CheckDailyTasks compares
        /// it with today to reinitialise once per calendar day.
        /// </summary>
        DateTime _todaysDate;
        /// <summary>
        /// Created by Init only when AppSettings.HasVideo is set; code that does not check it runs
        /// only in video mode.
        /// </summary>
        private TimeTableBase _visualsTimeTablePrimary;
        private TimeTableBase _visualTimeTableSecondary;
        #endregion

        #region Properties

        /// <summary>
        /// True while Init runs, including the whole first start-up, and false after Init's finally
        /// block.
        /// </summary>
        public bool Initalising { get; private set; } = true;
        /// <summary>
        /// The one pending command slot. RequestCommand replaces the whole object, so if several
        /// requests arrive between two player ticks only the last one runs. Reads and writes go
        /// through lock on its CommandLock.
        /// </summary>
        private ChannelCommand _channelCommand = new ChannelCommand(PlayerCommands.None, //Default
                             new object());           // Initial Value
        /// <summary>
        /// Starts as Playing; CheckChannelCanStart sets Waiting while start-up waits, and
        /// PlayerProcess sets Playing again just before the main loop.
        /// </summary>
        public PlayerState CurrentState = PlayerState.Playing;

        /// <summary>
        /// The last non-visual item that Play accepted; the Play failure paths reset it to an empty
        /// item.
        /// </summary>
        protected PlayItem PlayingNow = new PlayItem();
        /// <summary>
        /// The last non-visual item with IsParent set. Visual items are prepared with its
        /// DurationInSeconds, and NowPlaying falls back to it when PlayingNow is visual.
        /// </summary>
        protected PlayItem PlayingNowParent = new PlayItem();
        /// <summary>
        /// False while the parent track carries its own video, so CheckVideoPlaylist does not start
        /// primary visuals over it. Play sets it true again for visual items and for audio-only
        /// parent tracks.
        /// </summary>
        public bool VisualModeOn = true;
        private readonly DatabaseChecks _checkDb = new DatabaseChecks();
        #endregion

        #region Constructors

        /// <summary>
        /// Only stores and saves the settings under their Index; no thread runs until Start. A
        /// failure is logged instead of thrown, so construction always completes.
        /// </summary>
        public SharedPlayerChannel(PlayerSettings settings)
        {
            try
            {
                AppSettings = settings;
                AppSettings.Write(settings.Index);
            }
            catch (Exception ex)
            {
                LogMessage("SharedPlayerChannel " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        #endregion

        #region Interface: IDisposable

        /// <summary>
        /// Standard dispose pattern: Dispose(true) does the work and the finalizer call is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        public string LastMessage { get; set; }
        public LogMode LastMessageMode { get; set; }

        /// <summary>
        /// Stop aborts the running threads before Start creates a new player thread, and the new
        /// thread runs the whole start-up, including Init, again.
        /// </summary>
        public void Restart()
        {
            Stop();
            Start();
        }

        /// <summary>
        /// Each call creates a new thread named "Player" plus the Index and stores it in
        /// _playerThread; Stop aborts only the thread stored there.
        /// </summary>
        public void Start()
        {
            try
            {
                _playerThread = new Thread(PlayerProcess)
                {
                    Name = "Player" + AppSettings.Index,
                    Priority = ThreadPriority.Normal,
                };
                _playerThread.Start();
                // Sleep(0) gives up the rest of the caller's time slice so the new thread can be
                // scheduled.
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                LogMessage("Start " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Raises the Dispose play state first so subscribers can stop output, then aborts the
        /// player and update threads. PlayerProcess catches ThreadAbortException and ends quietly.
        /// </summary>
        public void Stop()
        {
            try
            {
                OnChangePlayState(PlayerState.Dispose);
                _playerThread?.Abort();
                _playerUpdateThread?.Abort();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the current Music Timetable of this server.
        /// </summary>
        /// <value>The time table of this Player.</value>
        public TimeTableBase MusicTimeTable { get; private set; }

        /// <summary>
        ///     Gets the current Music Weekly Timetable of this server.
        /// </summary>
        /// <value>The Week timetable of this Player.</value>
        public Profile MusicWeekTimeTable { get; private set; }

        /// <summary>
        /// Every advert loaded by LoadAdvertsDistinct. Init rebuilds it on each call, whatever the
        /// playlist mode, and the PlayAdvertByName command plays from it by file name.
        /// </summary>
        public Playlist DistinctAdverts { get; set; }
        /// <summary>
        /// Set true at the end of the first Init; Init's finally block uses it so the downloader
        /// restart and generator reset happen only while it is still false.
        /// </summary>
        public bool PlayerInitRunFirstTime { get; set; }

        /// <summary>
        ///     Gets the app player config.
        /// </summary>
        /// <value>The config.</value>
        public PlayerSettings Settings => AppSettings;

        /// <summary>
        /// Null until Init has created the playlist handler or when there are no settings;
        /// otherwise the handler's list for this Index.
        /// </summary>
        public List<ZonePlaylist> GetPlaylistsForSync
        {
            get
            {
                if (_playlistHandler == null)
                    return null;
                // Null settings fall back to null as well, which saves callers a separate check.
                return AppSettings == null ? null : _playlistHandler.GetPlaylistsForSync(AppSettings.Index);
            }
        }

        /// <summary>
        ///     Gets the playlists list, could be used to make requests.
        /// </summary>
        /// <value>The user playlists.</value>
        public List<ProfileItem> UserLists
        {
            get
            {
                // The handler is created by the first Init, so this returns null before start-up.
                if (_playlistHandler == null) {
                  
                    return null;
                }
                return _playlistHandler.UserPlaylists;
            }
        }

        /// <summary>
        ///     Gets the playlist name.
        /// </summary>
        /// <value>The name of the playlist.</value>
        public string PlaylistName
        {
            get
            {
                // An empty string rather than null, so status output always has a value.
                if (MusicTimeTable == null)
                    return string.Empty;
                return MusicTimeTable.PlayList == null ? string.Empty : MusicTimeTable.PlaylistName;
            }
        }

        /// <summary>
        ///     Gets the playlist count.
        /// </summary>
        /// <value>The playlist count.</value>
        public int PlaylistCount
        {
            get
            {
                // 0 when no timetable or playlist is loaded.
                if (MusicTimeTable == null)
                    return 0;
                return MusicTimeTable.PlayList == null ? 0 : MusicTimeTable.PlayList.Count;
            }
        }

        /// <summary>
        ///     Gets the base status of this channel.
        /// </summary>
        /// <value>The status Base.</value>
        public ChannelStatus StatusBase => new ChannelStatus
        {
            Name = AppSettings.ZoneName,
            NowPlaying = NowPlaying,
            Playlist = PlaylistName,
            PlayIndex = PlayIndex,
            Volume = AppSettings.MasterVolume,
            RemoteVolumeAllowed = AppSettings.RemoteVolumeAllowed,
            RemotePauseAllowed = AppSettings.RemotePauseAllowed,
            Refresh = _refreshTimeIndex,
            PlayState = CurrentState,
            UiMode = AppSettings.UserInterfaceMode
        };

        /// <summary>
        ///     Gets the now playing.
        /// </summary>
        /// <value>The now playing.</value>
        public PlayItem NowPlaying
        {
            // Priority order: a running interrupt (ReadInterupt) wins; otherwise PlayingNow unless
            // it is visual, then the parent item; otherwise a loading placeholder. Any exception
            // also yields the placeholder, so callers always get an item.
            get
            {
                try
                {
                    // Interrupts is null until Init, so this branch covers start-up.
                    if (Interrupts == null)
                        return new PlayItem("0", GLOBAL.LOADING_DEFAULT, GLOBAL.LOADING_DEFAULT) { FileName = "" };
                    if (!Interrupts.ReadInterupt)
                    {
                        if (!PlayingNow.IsVisual)
                            return PlayingNow;
                        // A visual item is never reported as now playing; the audio parent it runs
                        // over is reported instead.
                        if (!PlayingNowParent.IsVisual)
                            return PlayingNowParent;
                        return new PlayItem("0", GLOBAL.LOADING_DEFAULT, GLOBAL.LOADING_DEFAULT) { FileName = "" };
                    }
                    return Interrupts.PlayingInterupt;
                }
                catch
                {
                    return new PlayItem("0", GLOBAL.LOADING_DEFAULT, GLOBAL.LOADING_DEFAULT) { FileName = "" };
                }
            }
        }

        public ZoneJukebox Jukebox { get; private set; }


        /// <summary>
        ///     Gets the next play item.
        /// </summary>
        /// <value>The next playing.</value>
        public PlayItem NextPlaying
        {
            // Mirrors the CheckPlayback order: the first jukebox request when the jukebox is
            // enabled and has requests, otherwise the playlist's NextTrack for this Index. Play
            // uses it to pre-cache the next file on the ram disk.
            get
            {
                var trackNext = new PlayItem();
                try
                {
                    if (Jukebox.Requests.Count >= 1 && Jukebox.Enabled)
                        trackNext = Jukebox.Requests.Items[0];
                    else
                        trackNext = MusicTimeTable.PlayList.NextTrack(Settings.Index);

                    // An empty file name means nothing is ready, so null is returned instead of an
                    // empty item.
                    if (string.IsNullOrEmpty(trackNext.FileName))
                        return null;
                }
                catch (Exception ex)
                {
                    // On an exception the empty PlayItem made above, or whatever was assigned
                    // before the failure, is returned.
                    LogMessage("NextPlaying " + ex.Message, LogMode.Error, SourceThread.Player);
                }
                return trackNext;
            }
        }

        /// <summary>
        ///     Gets the Status Id.
        /// </summary>
        /// <value>The status identifier.</value>
        public PlayerState StatusId => CurrentState;

        /// <summary>
        ///     Gets the tempo.
        /// </summary>
        /// <value>The tempo.</value>
        public string[] Tempo => new[] { "High", "Medium", "Low" };

        /// <summary>
        /// Filled from the database by Init and saved with preview playlists. ClearLibrarySelection
        /// changes their Selected flags.
        /// </summary>
        public List<QueryRecord> Styles { get; set; }

        public List<QueryRecord> Eras { get; set; }
        public List<QueryRecord> BpMs { get; set; }

        /// <summary>
        ///     Gets the progress.
        /// </summary>
        /// <value>The progress.</value>
        public int Progress
        {
            // Reads through NowPlaying, so it follows the same interrupt and visual priority; any
            // failure reads as 0.
            get
            {
                try
                {
                    return NowPlaying.Progress;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        ///     Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public string Position
        {
            get
            {
                try
                {
                    // The position in seconds formatted as a time string; a failure gives an empty
                    // string.
                    return NowPlaying.PositionInSeconds.FormatToHourMinutesSeconds(false);
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        ///     Gets the play list item number.
        /// </summary>
        /// <value>The index of the play.</value>
        public int PlayIndex
        {
            get
            {
                if (MusicTimeTable == null)
                    return 0;
                // Index in the current music playlist, or 0 when nothing is loaded.
                return MusicTimeTable.PlayList == null ? 0 : MusicTimeTable.PlayList.PlayIndex;
            }
        }

        /// <summary>
        ///     Gets the playlist items.
        /// </summary>
        /// <value>The play list items.</value>
        public List<PlayItem> PlayListItems
        {
            get
            {
                if (MusicTimeTable == null)
                    return null;
                // The live list the timetable plays from, not a copy; SetRating changes flags on
                // these items in place.
                return MusicTimeTable.PlayList == null ? null : MusicTimeTable.PlayList.Items;
            }
        }

        /// <summary>
        /// Items built for a preview before they are loaded by LoadPreviewPlaylist or saved as a
        /// user playlist.
        /// </summary>
        public List<PlayItem> Preview
        {
            get
            {
                if (_playerPreview == null)
                    return null;
                return _playerPreview.Items == null ? null : _playerPreview.Items;
            }
            // Setting this before Init has created _playerPreview throws a NullReferenceException.
            set => _playerPreview.Items = value;
        }

        public Profile Events
        {
            get
            {
                if (_playlistHandler == null)
                    return null;
                // The event profiles loaded by the playlist handler. The LoadPlaylist interrupt
                // and events sent by the server look profiles up here by name.
                return _playlistHandler.PlayerEvents == null ? null : _playlistHandler.PlayerEvents;
            }
        }

        public List<ProfileItem> UserEvents
        {
            get
            {
                if (_playlistHandler == null)
                    return null;
                // Each null step in the chain returns null, so callers need only one check.
                return _playlistHandler.PlayerEvents == null
                    ? null
                    : _playlistHandler.PlayerEvents.Items == null
                        ? null
                        : _playlistHandler.PlayerEvents.Items;
            }
        }

        public List<ProfileItem> Playlists
        {
            get
            {
                if (_playlistHandler == null)
                    return null;

                // The same source as UserLists.
                return _playlistHandler.UserPlaylists == null ? null : _playlistHandler.UserPlaylists;
            }
        }

        public Profile Profile
        {
            get
            {
                if (MusicTimeTable == null)
                    return null;
                // The timetable's current profile, or null when none is loaded.
                return MusicTimeTable.CurrentTimeTable != null ? MusicTimeTable.CurrentTimeTable : null;
            }
        }

        /// <summary>
        /// These three use ?. and return null until Init has created the playlist handler.
        /// </summary>
        public List<PlayItem> Favorites => _playlistHandler?.PlayerFavorites;

        public List<PlayItem> Disabled => _playlistHandler?.PlayerDisabled;

        public List<PlayItem> Skipped => _playlistHandler?.PlayerSkipped;

        /// <summary>
        /// Unlike the lists above, these read their playlist without a null check, so they throw if
        /// read before Init has loaded it.
        /// </summary>
        public List<PlayItem> History => _playerMusicHistory.Items;

        /// <summary>
        /// In daily playlist mode Init does not load adverts, so this throws unless an earlier Init
        /// loaded them.
        /// </summary>
        public List<PlayItem> Adverts => _playerAdvertPlaylist.Items;

        public List<PlayItem> Branding => _playerBranding.Items;

        public List<TrackInfo> Downloads
        {
            get
            {
                if (_playerDownloads == null)
                    return null;
                return _playerDownloads.DownloadItems == null ? null : _playerDownloads.DownloadItems;
            }
        }

        public List<TrackInfo> EventDownloads
        {
            get
            {
                if (_playerEventDownloads == null)
                    return null;
                return _playerEventDownloads.DownloadItems == null ? null : _playerEventDownloads.DownloadItems;
            }
        }

        /// <summary>
        /// The downloaded library; the jukebox checks and the play-by-file-name commands find items
        /// here.
        /// </summary>
        public List<PlayItem> Library => _playerDownloads.Items;
        /// <summary>
        /// Also changed by the LoadPreviewPlaylist (User) and ReturnToTimeTable (Profile) commands.
        /// </summary>
        public ProfileOverrideType IsProfile => MusicTimeTable.OverrideProfile;

        public ProfileItem ProfilePlaying => MusicTimeTable.CurrentTimeSlot;

        /// <summary>
        /// Null when video is off (the timetable was never created) or no playlist is loaded.
        /// </summary>
        public List<PlayItem> PrimaryVisuals =>
            _visualsTimeTablePrimary == null
                ? null
                : _visualsTimeTablePrimary.PlayList == null
                    ? null
                    : _visualsTimeTablePrimary.PlayList.Items;

        /// <summary>
        /// An empty item, rather than null, while visual mode is off. Null is kept for "not
        /// loaded", so callers can tell the two apart.
        /// </summary>
        public PlayItem PrimaryVisualNowPlaying
        {
            get
            {
                if (!VisualModeOn)
                    return new PlayItem();
                if (_visualsTimeTablePrimary == null)
                    return null;
                return _visualsTimeTablePrimary.PlayList == null ? null : _visualsTimeTablePrimary.CurrentItem;
            }
        }

        public PlayItem SecondaryVisualNowPlaying
        {
            get
            {
                // The non-short-circuit | reads both flags every time; the result is the same as
                // ||.
                if (!VisualModeOn | !Settings.SecondaryPlaylistEnabled)
                    return new PlayItem();
                if (_visualTimeTableSecondary == null)
                    return null;
                return _visualTimeTableSecondary.PlayList == null ? null : _visualTimeTableSecondary.CurrentItem;
            }
        }

        /// <summary>
        /// Null until Init runs in video mode.
        /// </summary>
        public List<PlayItem> SecondaryVisuals
        {
            get
            {
                if (_visualTimeTableSecondary == null)
                    return null;
                return _visualTimeTableSecondary.PlayList == null
                    ? null
                    : _visualTimeTableSecondary.PlayList.Items;
            }
        }

        /// <summary>
        /// True only when a playlist is loaded and marked DailyPlaylist; CheckPlayback then plays
        /// by clock time instead of asking for the next track.
        /// </summary>
        public bool TimedPlaylist =>
            MusicTimeTable ==
            null
                ? false
                : MusicTimeTable.PlayList == null ? false : MusicTimeTable.PlayList.DailyPlaylist;

        #endregion

        #region Methods

        /// <summary>
        /// Stores the current tick count in the refresh index published through StatusBase.Refresh.
        /// </summary>
        private void PlaylistDatasetChanged()
        {
            _refreshTimeIndex = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Callable from any thread. The whole pending command is replaced, so a command the player
        /// thread has not reached yet is lost. The params become the Params list that the handlers
        /// read by position, for example RequestCommand(PlayerCommands.PlayByIndex, 5).
        /// </summary>
        public void RequestCommand(PlayerCommands command, params object[] value)
        {
            try
            {
                lock (_channelCommand.CommandLock)
                {
                    _channelCommand = new ChannelCommand(command, value);
                }
            }
            catch (Exception ex)
            {
                LogMessage("RequestCommand " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Keeps the last message and its mode for status display, then writes it with this
        /// channel's Index. Logging errors go to the console instead of being thrown, so logging
        /// cannot break the player loop.
        /// </summary>
        protected void LogMessage(string message, LogMode mode, SourceThread thread)
        {
            try
            {
                LastMessage = message;
                LastMessageMode = mode;
                LogWriter.WriteLine(AppSettings.Index, message, mode, thread);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// All events here are raised with a null sender; handlers get everything from the event
        /// args.
        /// </summary>
        public void OnTrackChanged(PlayItemEventArgs e)
        {
            TrackChangedEvent?.Invoke(null, e);
        }

        public delegate void TrackChanged(object sender, PlayItemEventArgs e);

        public event TrackChanged TrackChangedEvent;

        public void OnSettingsChanged(EventArgs e)
        {
            SettingsChangedEvent?.Invoke(null, e);
        }

        public delegate void SettingsChanged(object sender, EventArgs e);

        public event SettingsChanged SettingsChangedEvent;

        public void OnJukeboxRequestsChanged(EventArgs e)
        {
            JukeboxRequestsChangedEvent?.Invoke(null, e);
        }

        public delegate void JukeboxRequestsChanged(object sender, EventArgs e);

        public event JukeboxRequestsChanged JukeboxRequestsChangedEvent;

        /// <summary>
        /// Order matters: the downloader restarts and the refresh index moves even when nobody
        /// listens. The per-track check-in runs only when there is a subscriber, and the handlers
        /// run last.
        /// </summary>
        public void OnPlaylistChanged(PlaylistEventArgs e)
        {
            if (DLP.Downloader != null)
            {
                DLP.Downloader.Restart();
            }
            PlaylistDatasetChanged();
            if (PlaylistChangedEvent == null)
                return;
            if (DLP.GeneralSettings.CheckInStatusPerTrack)
                DLP.Server.RequestNormalCheckIn();
            PlaylistChangedEvent(null, e);
        }

        public delegate void PlaylistChanged(object sender, PlaylistEventArgs e);

        public event PlaylistChanged PlaylistChangedEvent;

        public void OnPlaylistLoading(PlaylistEventArgs e)
        {
            PlaylistLoadingEvent?.Invoke(null, e);
        }

        public delegate void PlaylistLoading(object sender, PlaylistEventArgs e);

        public event PlaylistChanged PlaylistLoadingEvent;

        protected virtual void OnUserPlaylistChanged(EventArgs e)
        {
            UserPlaylistChangedEvent?.Invoke(null, e);
        }

        public delegate void UserPlaylistChanged(object sender, EventArgs e);

        public event UserPlaylistChanged UserPlaylistChangedEvent;

        public void OnPlayVisualItem(PlayItem mediaItem)
        {
            PlayVisualItemEvent?.Invoke(null, new PlayItemEventArgs(mediaItem));
        }

        public delegate void PlayVisualItem(object sender, PlayItemEventArgs e);

        public event PlayVisualItem PlayVisualItemEvent;

        /// <summary>
        ///     Occurs when [media rating changed event].
        /// </summary>
        public event MediaRatingChanged PlaylistItemChangedEvent;

        /// <summary>
        ///     Fires when an interrupt has changed
        /// </summary>

        public event InterruptChanged InterruptChangedEvent;

        /// <summary>
        /// The refresh index moves before the event, so a handler that reads StatusBase already
        /// sees the new value.
        /// </summary>
        public void OnPlaylistItemChanged(PlayItem mediaItem)
        {
            PlaylistDatasetChanged();
            PlaylistItemChangedEvent?.Invoke(null, new PlayItemEventArgs(mediaItem));
        }

        public delegate void MediaRatingChanged(object sender, PlayItemEventArgs e);

        public delegate void InterruptChanged(object sender, InterruptItemEventArgs e);

        /// <summary>
        /// Only when interrupts are enabled in the settings and an interrupt is registered for the
        /// file name is InterruptChangedEvent raised.
        /// </summary>
        private void OnPlayItemInterrupt(PlayItem mediaItem)
        {
            if (!AppSettings.InterruptEnabled)
                return;
            var interrupt = Interrupts?.FindAsset(mediaItem.FileName);
            if (interrupt != null)
                InterruptChangedEvent?.Invoke(null, new InterruptItemEventArgs(interrupt));
        }

        public void OnUnableToPlayTrack(PlayItem mediaItem)
        {
            UnableToPlayTrackEvent?.Invoke(null, new PlayItemEventArgs(mediaItem));
        }

        public delegate void UnableToPlayTrack(object sender, PlayItemEventArgs e);

        public event UnableToPlayTrack UnableToPlayTrackEvent;
        /// <summary>
        /// Sets Playing even for scene items, so any Play that gets this far ends a Paused state.
        /// The log is written only when EndTimeInSeconds is positive, and the finally block raises
        /// PlayTrackEvent on every path, including that early return.
        /// </summary>
        public void OnPlayTrack(PlayItem mediaItem, PlaylistSource playlistSource)
        {
            CurrentState = PlayerState.Playing;
            try
            {
                if (mediaItem.EndTimeInSeconds <= 0)
                    return;
                // EndTimeInSeconds counts seconds since DateTime's zero point, and the hh:mm:ss
                // format prints only the hours within a day, so the log shows the local clock time
                // the item will end.
                var ts = TimeSpan.FromSeconds(mediaItem.EndTimeInSeconds);
                LogMessage("Start=" + DateTime.Now.ToString("HH:mm:ss") + " End=" + ts.ToString(@"hh\:mm\:ss") + " " +
                           mediaItem.Duration + " " + mediaItem.Artist + ", " + mediaItem.Title + ", " +
                           mediaItem.FileName, LogMode.Verbose, SourceThread.Player);
            }
            catch (Exception ex)
            {
                LogMessage("PlayerJukebox_MusicZoneRequestEvent " + ex, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                PlayTrackEvent?.Invoke(null, new PlayItemEventArgs(mediaItem, playlistSource));
            }
        }

        public delegate void PlayTrack(object sender, PlayItemEventArgs e);

        public event PlayTrack PlayTrackEvent;

        /// <summary>
        /// With no subscriber this returns false, which CheckPlayback reads as idle. With several
        /// subscribers the multicast call returns the last handler's result.
        /// </summary>
        public bool OnIsPlayerPlaying(PlayItem mediaItem)
        {
            if (IsPlayerPlayingEvent == null)
                return false;
            return IsPlayerPlayingEvent(null, new PlayItemEventArgs(mediaItem));
        }

        public delegate bool IsPlayerPlaying(object sender, PlayItemEventArgs e);

        public event IsPlayerPlaying IsPlayerPlayingEvent;

        public void OnChangePlayState(PlayerState state)
        {
            ChangePlayStateEvent?.Invoke(null, new PlayStateEventArgs(state));
        }

        public delegate void ChangePlayState(object sender, PlayStateEventArgs e);

        public event ChangePlayState ChangePlayStateEvent;

        public void OnUserSeekChanged(float position)
        {
            UserSeekChangedEvent?.Invoke(null, position);
        }

        public delegate void UserSeekChanged(object sender, float position);

        public event UserSeekChanged UserSeekChangedEvent;

        /// <summary>
        /// Checks jukebox requests. In daily playlist mode every request is rejected as
        /// UserDisabled. Otherwise the duplicate, now-playing and exceptions-list checks run in
        /// that order, and a later match overwrites the earlier message. For example, a track
        /// already queued that is also playing ends with CurrentlyPlaying.
        /// </summary>
        private void PlayerJukebox_MusicZoneRequestEvent(object sender, JukeboxEventArgs e)
        {
            try
            {
                if (e.ZoneRequest == null)
                    return;
                if (e.ZoneRequest.RequestedTracks == null)
                    return;
                if (!AppSettings.JukeboxEnabled)
                    return;

                // Each request gets its own rejection and warning before the whole batch returns.
                if (MusicTimeTable.PlayList.DailyPlaylist)
                {
                    foreach (var trackRequest in e.ZoneRequest.RequestedTracks)
                    {
                        LogMessage("All Discover request rejected in timed playlist mode.", LogMode.Warning,
                            SourceThread.Player);
                        trackRequest.TrackRejectionMessageId = TrackRejectionMessage.UserDisabled;
                        Jukebox.Rejects.Add(trackRequest);
                    }
                    return;
                }
                foreach (var trackRequest in e.ZoneRequest.RequestedTracks)
                {
                    var reject = false;
                    var pass = false;
                    var message = TrackRejectionMessage.NotApplicable;
                    // Convert.ToInt32 on the queued TrackId strings throws on a non-numeric id;
                    // the outer catch then logs and ends the rest of the batch.
                    foreach (var trackItem in Jukebox.Requests.Items)
                        if (Convert.ToInt32(trackItem.TrackId) == trackRequest.TrackId)
                        {
                            reject = true;
                            message = TrackRejectionMessage.AlreadyRequested;
                            break;
                        }
                    if (trackRequest.TrackId == Convert.ToInt32(NowPlaying.TrackId))
                    {
                        reject = true;
                        message = TrackRejectionMessage.CurrentlyPlaying;
                    }
                    if (MusicTimeTable.PlayList.ExceptionsList != null)
                        foreach (var item in MusicTimeTable.PlayList.ExceptionsList)
                            if (item == trackRequest.TrackId.ToString())
                            {
                                reject = true;
                                message = TrackRejectionMessage.UserDisabled;
                            }
                    if (reject)
                    {
                        trackRequest.TrackRejectionMessageId = message;
                        Jukebox.Rejects.Add(trackRequest);
                    }
                    else
                    {
                        // Every library item with a matching id is tried. A later match overwrites
                        // the message set by an earlier one, while pass stays true once any match
                        // was queued.
                        foreach (var trackItem in _playerDownloads.Items)
                            if (Convert.ToInt32(trackItem.TrackId) == trackRequest.TrackId)
                            {
                                trackItem.ChannelTrackRequestId = trackRequest.ChannelTrackRequestId;
                                string dialog;
                                // The history Add is the collision test with this zone's track and
                                // artist depths; when it fails the track is reported as
                                // FailedOnCollision.
                                if (_playerMusicHistory.Add(trackItem, AppSettings.TrackCollisionDepth,
                                    AppSettings.ArtistCollisionDepth, true, false, false,
                                    MusicTimeTable.PlayList.Count,
                                    e.ZoneRequest.MaxNumberOfPreviousTracks, out dialog))
                                {
                                    // Even when the track passes collision, the media file must
                                    // exist before it is queued; otherwise the message is
                                    // MissingFromPlayer.
                                    if (File.Exists(trackItem.LongFileName(DLP.GeneralSettings.MediaPath)))
                                    {
                                        message = TrackRejectionMessage.NotApplicable;
                                        pass = true;
                                        trackItem.TrackRequestStatusId = TrackRequestStatus.RequestRetrieved;
                                        Jukebox.Requests.Add(trackItem);
                                    }
                                    else
                                    {
                                        message = TrackRejectionMessage.MissingFromPlayer;
                                    }
                                }
                                else
                                {
                                    message = TrackRejectionMessage.FailedOnCollision;
                                }
                            }

                        if (!pass)
                        {
                            // NotApplicable at this point means no library item had the id, so it
                            // becomes MissingFromZoneCollection.
                            if (message == TrackRejectionMessage.NotApplicable)
                                message = TrackRejectionMessage.MissingFromZoneCollection;
                            trackRequest.TrackRejectionMessageId = message;
                            Jukebox.Rejects.Add(trackRequest);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("PlayerJukebox_MusicZoneRequestEvent " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        #endregion

        #region Interface: IDispose

        /// <summary>
        /// With disposing false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            Stop();
            _playerDatabase?.Dispose();
            _ramDiskManager?.Dispose();
        }

        #endregion

        #region Main Playback

        /// <summary>
        /// Three phases, each checking the shutdown flag: wait for a database (every 5 s), run the
        /// first Init with firstInit true, wait for CheckChannelCanStart (1 s plus that method's
        /// own sleeps), then run the main loop. An aborted thread ends through the
        /// ThreadAbortException catches.
        /// </summary>
        private void PlayerProcess()
        {
            try
            {
                while (!GLOBAL.MODE_SHUTDOWN_APP) //stops waiting for server if we are shutting down
                {
                    if (CheckPrerequisites())
                        break;
                    Thread.Sleep(5000);
                }

                _todaysDate = DateTime.Now;

                // firstInit true asks Init to request a track at once when the downloader already
                // has content.
                Init(DLP.GeneralSettings.ApplicationPath, false, true);

                while (!GLOBAL.MODE_SHUTDOWN_APP) //stops waiting for player if app is shutting down
                {
                    if (CheckChannelCanStart())
                        break;

                    Thread.Sleep(1000);
                }

                // Preset so the first loop pass already starts an update check.
                _checkForUpdatesCount = AppSettings.CheckForUpdatesInSeconds;
               CurrentState = PlayerState.Playing; //auto play
                while (!GLOBAL.MODE_SHUTDOWN_APP) //app part of server
                {
                    try
                    {
                        // Commands and playback are polled about five times a second; the heavier
                        // checks below run about once a second, which is the unit the update and
                        // snapshot counters count in.
                        for (var delay = 0; delay < 5; delay++)
                        {
                            Thread.Sleep(200);
                            CheckCommands();
                            CheckPlayback();
                        }

                        CheckJukebox();
                        CheckDailyTasks();
                        CheckForUpdates();
                        CheckForTimeSlotChanged();
                    }
                    catch (ThreadAbortException)
                    {
                        // An abort inside the loop ends the thread; any other exception is logged
                        // and the loop goes on.
                        return;
                    }
                    catch (Exception ex)
                    {
                        LogMessage("PlayerProcess " + ex.Message, LogMode.Error, SourceThread.Player);
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                LogMessage("PlayerProcess " + ex.Message, LogMode.Wtf, SourceThread.Player);
            }
        }

        private void DebugTicks()
        {
        }

        /// <summary>
        ///     Checks the playback.
        /// </summary>
        private void CheckPlayback()
        {
            try
            {
                // Timed adverts are checked before the state test, so a due timed advert plays
                // even while paused, and OnPlayTrack then sets the state to Playing.
                CheckTimedMessages();

                if (CurrentState == PlayerState.Playing)
                {
                    if (MusicTimeTable.PlayList.DailyPlaylist)
                    {
                        // In daily mode the timetable chooses the item for the clock time; it is
                        // played only when its slot time differs from the current item's.
                        var daily = MusicTimeTable.Playing(AppSettings.CrossFade.Duration);
                        if (daily.PlayTimeInSeconds != NowPlaying.PlayTimeInSeconds)
                            Play(daily, AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        // The return value is not used here; in daily mode the clock, not the
                        // output state, decides what plays.
                        OnIsPlayerPlaying(NowPlaying);
                    }
                    else
                    {
                        // Only when the output reports idle is a new item chosen: a due untimed
                        // advert first, then jukebox requests, then the next playlist track.
                        if (!OnIsPlayerPlaying(NowPlaying))
                        {
                            if (CheckAdvert())
                                {
                                Play(PlayerCurrentAdvert, 0, PlaylistSource.Adverts);
                                // Cleared so CheckAdvert picks the next advert by time of day on a
                                // later tick.
                                PlayerCurrentAdvert = null;
                            }
                            else if ((Jukebox.Requests.Count >= 1) && Jukebox.Enabled)
                            {
                                Play(Jukebox.NextPlay(), AppSettings.CrossFade.Duration, PlaylistSource.Music);
                            }
                            else
                            {
                                Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                                    AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth,
                                    AppSettings.EvenChristmas, AppSettings.InsertRatioAudio), AppSettings.CrossFade.Duration, PlaylistSource.Music);
                            }
                        }
                    }
                    // Video checks and the track-changed event run on every playing tick,
                    // whichever branch ran above.
                    CheckVideoPlaylist();
                    OnTrackChanged(new PlayItemEventArgs(PlayingNow, MusicTimeTable.PlayList.ShortName,
                   MusicTimeTable.PlayList.Count));
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckPlayback " + ex.Message, LogMode.Wtf, SourceThread.Player);
            }
        }

        /// <summary>
        ///     Checks for updates.
        /// </summary>
        /// <param name="force">if set to <c>true</c> [force].</param>
        private void CheckForUpdatesAsync(bool force)
        {
            try
            {
                // Any running check is aborted first, so there is at most one update thread. The
                // force flag reaches CheckForUpdatesSync boxed as an object.
                _playerUpdateThread?.Abort();
                _playerUpdateThread = null;
                _playerUpdateThread = new Thread(CheckForUpdatesSync)
                {
                    Name = "UpdateCheck" + Settings.Index
                };
                _playerUpdateThread.Start(force);
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                LogMessage("CheckForUpdatesAsync " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        ///     Checks for updates.
        /// </summary>
        /// <param name="force">if set to <c>true</c> [force].</param>
        private void CheckForUpdatesSync(object force)
        {
            try
            {
                LogMessage("Checking for Updates", LogMode.Information, SourceThread.Player);
                // Runs on the update thread, or on the player thread when CheckPrerequisites calls
                // it. The Check0KDatabase result seeds the flag, and force turns it true whatever
                // that result was.
                var newUpdateReady = _checkDb.Check0KDatabase(DLP.GeneralSettings.ApplicationPath, AppSettings.Index);

                if (Convert.ToBoolean(force))
                    newUpdateReady = true;

                // A false result from DownloadDatabase means nothing new was stored, so the ready
                // flag is cleared and the settings stay as they are.
                if (!_checkDb.DownloadDatabase(newUpdateReady, DLP.GeneralSettings.ApplicationPath, AppSettings,
                    DLP.DownloaderSettings, DLP.GeneralSettings))
                {
                    LogMessage("Updates completed, no updates found.", LogMode.Information, SourceThread.Player);
                    _checkForUpdatesReady = false;
                    return;
                }
                try
                {
                    LogMessage("Update Downloaded", LogMode.Information, SourceThread.Player);
                    // The channel identity comes from the downloaded database; if copying it
                    // fails, the settings are still saved and the change event still fires.
                    AppSettings.LastUpdated = _checkDb.UpdateDatabase;
                    // GroupId goes through ToString before Convert.ToInt32, so any type with a
                    // numeric text form is accepted.
                    AppSettings.ChannelGroupId = Convert.ToInt32(_checkDb.GroupId.ToString());
                    AppSettings.ZoneId = _checkDb.ChannelId;
                    AppSettings.ZoneName = _checkDb.ZoneName;
                }

                catch (Exception ex)
                {
                    LogMessage("SaveSettings " + ex.Message, LogMode.Error, SourceThread.Player);
                }
                AppSettings.Write(AppSettings.Index);
                OnSettingsChanged(new EventArgs());

                // Set last, so the player thread re-runs Init only after the settings have been
                // written. When CheckPrerequisites called this, the first Init clears the flag at
                // its start.
                _checkForUpdatesReady = true;
                LogMessage("Updates completed.", LogMode.Information, SourceThread.Player);
            }
            catch (Exception ex)
            {
                LogMessage("CheckForUpdatesSync " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Called at first start (firstInit), after an update download (newUpdateReady), at day
        /// change and by the Reinit command. Long-lived helpers are created once; interrupts and
        /// downloads are rebuilt only on update; the timetable, adverts, branding and filters are
        /// reloaded on every call. Each section has its own try, so one failing loader does not
        /// stop the others.
        /// </summary>
        protected virtual void Init(string rootDirectory, bool newUpdateReady, bool firstInit)
        {
            Initalising = true;
            _checkForUpdatesReady = false;
            try
            {
                LogMessage("Player Init() ZoneIndex " + AppSettings.Index, LogMode.Information, SourceThread.Player);

                // The database path comes from the same DatabaseChecks helper that checks and
                // downloads the database file.
                if (_playerDatabase == null)
                    _playerDatabase = new LocalDataBase(Settings.Index,
                        _checkDb.DatabasePath(rootDirectory, AppSettings.Index));
                if (_playerPreview == null)
                    _playerPreview = new Playlist(rootDirectory);

                if (_playerMusicHistory == null)
                    _playerMusicHistory = new PlayHistory();

                if (_ramDiskManager == null)
                    _ramDiskManager = new RamDiskHelper(AppSettings.Index, DLP.GeneralSettings.MediaPath,
                        AppSettings.RamDiskMediaPath, DLP.GeneralSettings.EncryptionEnabled);

                if (_playlistHandler == null)
                    _playlistHandler = new PlaylistIo(AppSettings.Index, rootDirectory);

                try
                {
                    if (Jukebox == null)
                    {
                        LogMessage("Loading Discover", LogMode.Information, SourceThread.Player);

                        Jukebox = new ZoneJukebox(rootDirectory, AppSettings.ZoneId, DLP.DownloaderSettings.Clone());
                        // Removing the handler before adding it keeps the subscription single if
                        // this code runs again.
                        Jukebox.MusicZoneRequestEvent -= PlayerJukebox_MusicZoneRequestEvent;
                        Jukebox.MusicZoneRequestEvent += PlayerJukebox_MusicZoneRequestEvent;
                    }
                }
                catch (Exception ex)
                {
                    LogMessage(ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    // The non-short-circuit | evaluates both operands; the result is the same as
                    // ||.
                    if (Interrupts == null | newUpdateReady)
                    {
                        LogMessage("Loading Interrupts", LogMode.Information, SourceThread.Player);
                        Interrupts = new PlayerInterrupts(AppSettings.Index, rootDirectory);
                        Interrupts.Load(_playerDatabase);
                        LogMessage("Loading Interrupts " + Interrupts.Count, LogMode.Information, SourceThread.Player);
                    }
                }
                catch (Exception ex)
                {
                    LogMessage(ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    LogMessage("Loading TimeTable", LogMode.Information, SourceThread.Player);
                    MusicTimeTable = new TimeTableBase(AppSettings.Index, rootDirectory, ProfileType.Music);
                    // The history is passed by ref because loading may replace it; the Profile
                    // override returns the timetable to its scheduled profile.
                    MusicTimeTable.LoadMusic(AppSettings, DLP.GeneralSettings.MediaPath, _playerDatabase, ProfileOverrideType.Profile, ref _playerMusicHistory);
                    // The weekly profile is loaded only on Windows; elsewhere MusicWeekTimeTable
                    // stays null.
                    if (DLP.CurrentPlatform == SupportedPlatforms.Windows)
                    {
                        LogMessage("Loading Week", LogMode.Information, SourceThread.Player);
                        MusicWeekTimeTable = new Profile(AppSettings.Index, DLP.GeneralSettings.ApplicationPath);
                        MusicWeekTimeTable.LoadWeek(_playerDatabase, ProfileType.Music, AppSettings.Index);
                    }
                    LogMessage("TimeTable Playlist " + MusicTimeTable.PlayList.Items.Count, LogMode.Information,
                        SourceThread.Player);
                    if (firstInit)
                    {
                        LogMessage("Init() First Start-up, requesting track.", LogMode.Information, SourceThread.Player);
                        // With ?. a missing downloader makes the comparison false, so no track is
                        // requested; at least one downloaded item is needed.
                        if (DLP.Downloader?.TotalDownloaded > 0)
                            Play(
                                MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                                    AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth,
                                    AppSettings.EvenChristmas, AppSettings.InsertRatioAudio), 0, PlaylistSource.Music);
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("Loading " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    // In daily playlist mode no advert playlist is loaded here, since the daily
                    // timetable already sets play times.
                    if (!MusicTimeTable.PlayList.DailyPlaylist)
                    {
                        LogMessage("Loading Adverts", LogMode.Information, SourceThread.Player);
                        _playerAdvertPlaylist = new Playlist(rootDirectory);
                        _playerAdvertPlaylist.LoadAdverts(AppSettings.Index, _playerDatabase);

                        // Picks the advert due at the current time of day, converted with
                        // FormatToSeconds, so it is ready for CheckAdvert.
                        PlayerCurrentAdvert =
                    _playerAdvertPlaylist.RequestTrackByTime(DateTime.Now.ToString("HH:mm:ss").FormatToSeconds());
                        LogMessage("Loading Adverts " + _playerAdvertPlaylist.Items.Count, LogMode.Information,
                            SourceThread.Player);
                    }
                    else
                        LogMessage("Daily playlist mode enabled, not loading advert playlist.", LogMode.Information,
                            SourceThread.Player);

                    // Loaded in every mode, including daily playlists, because PlayAdvertByName
                    // plays from this list.
                    LogMessage("Loading Distinct Adverts", LogMode.Information, SourceThread.Player);
                    DistinctAdverts = new Playlist(rootDirectory);
                    DistinctAdverts.LoadAdvertsDistinct(AppSettings.Index, _playerDatabase);
                    LogMessage("Loading Distinct Adverts " + DistinctAdverts.Items.Count, LogMode.Information,
                           SourceThread.Player);

                }
                catch (Exception ex)
                {
                    LogMessage("Loading Adverts " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    LogMessage("Loading Playlists", LogMode.Information, SourceThread.Player);
                    _playlistHandler.LoadPlaylists(_playerDatabase);
                }
                catch (Exception ex)
                {
                    LogMessage("Loading Playlists " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    LogMessage("Loading Branding", LogMode.Information, SourceThread.Player);
                    _playerBranding = new Playlist(rootDirectory);
                    _playerBranding.LoadSkins(AppSettings.Index, _playerDatabase);
                    LogMessage("Loading Branding " + _playerBranding.Count, LogMode.Information,
                        SourceThread.Player);
                }

                catch (Exception ex)
                {
                    LogMessage("Loading Branding " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    // Event downloads are loaded only when the downloader settings turn on dynamic
                    // downloads.
                    if (DLP.DownloaderSettings.DynamicDownloads)
                    {
                        LogMessage("Loading Dynamic Downloads", LogMode.Information, SourceThread.Player);
                        _playerEventDownloads = new Playlist(rootDirectory);
                        _playerEventDownloads.Load(AppSettings.Index, _playerDatabase);
                        LogMessage("Loading Dynamic Downloads " + _playerEventDownloads.Count, LogMode.Information,
                            SourceThread.Player);
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("Loading Downloads " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    // The library is reloaded only when missing or after an update, so the jukebox
                    // and file-name lookups keep their items across daily reinits.
                    if (_playerDownloads == null | newUpdateReady)
                    {
                        LogMessage("Loading Downloads", LogMode.Information, SourceThread.Player);
                        _playerDownloads = new Playlist(rootDirectory);
                        _playerDownloads.Load(AppSettings.Index, _playerDatabase, true);
                        LogMessage("Loading Downloads " + _playerDownloads.Count, LogMode.Information,
                            SourceThread.Player);
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("Loading Downloads " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    if (AppSettings.HasVideo)
                    {
                        LogMessage("Video Mode Enabled", LogMode.Information, SourceThread.Player);
                        if (_rssText == null)
                            _rssText = new RssReader("", "", false, true, true);

                        // The visual timetables are created once but reloaded on every Init, so
                        // schedule changes take effect.
                        if (_visualsTimeTablePrimary == null)
                            _visualsTimeTablePrimary = new TimeTableBase(AppSettings.Index, rootDirectory,
                                ProfileType.PrimaryVisuals);

                        if (_visualTimeTableSecondary == null)
                            _visualTimeTableSecondary = new TimeTableBase(AppSettings.Index, rootDirectory,
                                ProfileType.SecondaryVisuals);
                 
                        LogMessage("Loading Primary Visuals", LogMode.Information, SourceThread.Player);
                        _visualsTimeTablePrimary.Load(AppSettings, _playerDatabase);

                        LogMessage("Loading Secondary Visuals", LogMode.Information, SourceThread.Player);
                        _visualTimeTableSecondary.Load(AppSettings, _playerDatabase);

                        // With layout presets on, the first preset scene is shown as soon as the
                        // visuals are loaded, when branding has a file with that name.
                        if (AppSettings.LayoutPresetEnabled)
                        {
                            var skinPresetOne =
                                _playerBranding.RequestTrackByFileNameNoIndexChange(GLOBAL.FILE_PRESET_PREFIX +
                                                                                    AppSettings.Index +
                                                                                    GLOBAL.FILE_PRESET_ONE);
                            if (!string.IsNullOrEmpty(skinPresetOne.FileName))
                                OnPlayTrack(skinPresetOne, PlaylistSource.Scenes);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("Loading Video " + ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    LogMessage("Loading Filters", LogMode.Information, SourceThread.Player);
                    // These three lists feed the preview playlist filters and are saved with user
                    // preview playlists.
                    Styles = _playerDatabase.GetStyles();
                    Eras = _playerDatabase.GetEras();
                    BpMs = _playerDatabase.GetBpms();
                }
                catch (Exception ex)
                {
                    LogMessage(ex.Message, LogMode.Information, SourceThread.Player);
                }
                LogMessage("Init() Complete.", LogMode.Information, SourceThread.Player);
            }

            catch (Exception ex)
            {
                LogMessage("Init() " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                // Runs only while PlayerInitRunFirstTime is still false and this Init follows an
                // update: the downloader restarts for this Index and the playlist generator state
                // is cleared.
                if (!PlayerInitRunFirstTime)
                    if (newUpdateReady)
                    {
                        DLP.Downloader.RequestRestart(AppSettings.Index);
                        var generator = new PlaylistGenerator(AppSettings.Index, DLP.GeneralSettings.ApplicationPath);
                        generator.ClearState(AppSettings.Index);
                    }
                PlayerInitRunFirstTime = true;
                Initalising = false;
                // This is raised even when loading failed part way, unless the timetable never
                // loaded.
                if (MusicTimeTable?.PlayList?.Items != null)
                    OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                        MusicTimeTable.PlayList.Items.Count));
            }
        }

        /// <summary>
        /// Called once per main loop pass. For example, with CheckForUpdatesInSeconds at 3600 a
        /// check starts about once an hour; with 0 or less the condition holds on every pass.
        /// </summary>
        private void CheckForUpdates()
        {
            try
            {
                _checkForUpdatesCount++;
                if (_checkForUpdatesCount >= AppSettings.CheckForUpdatesInSeconds)
                {
                    _checkForUpdatesCount = 0;
                    CheckForUpdatesAsync(false);
                }

                // The ready flag is consumed once: cleared before Init runs with newUpdateReady
                // true.
                if (!_checkForUpdatesReady) return;
                _checkForUpdatesReady = false;
                Init(DLP.GeneralSettings.ApplicationPath, true, false);
            }
            catch (Exception ex)
            {
                LogMessage("CheckForUpdates " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// After a timed advert plays, the next one comes from RequestNextTrack, which moves the
        /// advert playlist on; untimed adverts in CheckPlayback are cleared and chosen again by
        /// time instead.
        /// </summary>
        private void CheckTimedMessages()
        {
            try
            {
                if (CheckTimedAdverts())
                {
                    Play(PlayerCurrentAdvert, 0, PlaylistSource.Adverts);
                    PlayerCurrentAdvert = _playerAdvertPlaylist.RequestNextTrack(Settings.Index);
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckTimedMessages " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void CheckForTimeSlotChanged()
        {
            try
            {
                //if SPA mode is on
                if (Settings.UserInterfaceMode == UserInterfaceType.SpaMode)
                    return;
                // When the slot changes the timetable reloads itself, possibly replacing the
                // history through ref, and the playlist-changed event tells listeners and the
                // downloader.
                if (MusicTimeTable.CheckTimeSlotChanged(AppSettings, _playerDatabase, false, DLP.GeneralSettings.MediaPath, ref _playerMusicHistory))
                    OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                        MusicTimeTable.PlayList.Items.Count));
            }
            catch (Exception ex)
            {
                LogMessage("CheckForTimeSlotChanged " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Runs only in video mode, on every playing tick: the two OSD countdowns and RSS come
        /// first. A new primary visual starts only when visual mode is on and the current visual
        /// has finished, and a new secondary visual only when secondary playback is enabled and its
        /// visual has finished.
        /// </summary>
        private void CheckVideoPlaylist()
        {
            try
            {
                if (!AppSettings.HasVideo)
                    return;

                CheckVideoSurface();
                CheckArtistTitleOsdEvent();
                CheckOsdEvent();
                CheckRssEvent();
                if (VisualModeOn && _visualsTimeTablePrimary.IsVisualFinished(AppSettings))
                {
                    _visualsTimeTablePrimary.CheckIfTimeSlotChanged(AppSettings, _playerDatabase, false);
                    // Each new visual is prepared with the parent track's duration and played
                    // without crossfade.
                    Play(_visualsTimeTablePrimary.PrepareNextPlayItem(AppSettings, DLP.GeneralSettings.MediaPath,
                            DLP.GeneralSettings.LicenceKey, PlayingNowParent.DurationInSeconds), 0,
                        PlaylistSource.VisualPrimary);
                }

                if (!Settings.SecondaryPlaylistEnabled)
                    return;
                if (!_visualTimeTableSecondary.IsVisualFinished(AppSettings))
                    return;
                _visualTimeTableSecondary.CheckIfTimeSlotChanged(AppSettings, _playerDatabase, false);
                Play(
                    _visualTimeTableSecondary.PrepareNextPlayItem(AppSettings, DLP.GeneralSettings.MediaPath,
                        DLP.GeneralSettings.LicenceKey, PlayingNowParent.DurationInSeconds), 0,
                    PlaylistSource.VisualSecondary);
            }
            catch (Exception ex)
            {
                LogMessage("CheckVideoPlaylist " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void CheckDailyTasks()
        {
            try
            {
                // The formatted strings are compared, so any change of calendar date triggers a
                // reinit. Both sides use the same format and culture.
                var currentdate = DateTime.Now.ToString("dd MMMM yyyy");
                if (currentdate != _todaysDate.ToString("dd MMMM yyyy"))
                {
                    // false/false keeps the library and interrupts as loaded and requests no track
                    // at start-up.
                    Init(DLP.GeneralSettings.ApplicationPath, false, false);
                    _todaysDate = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckDailyTasks " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Checks run in order and the first failing one sleeps and returns false. PlayerProcess
        /// then sleeps another second, so a missing downloader is retried about every 3 s.
        /// </summary>
        private bool CheckChannelCanStart()
        {
            CurrentState = PlayerState.Waiting;
            if (string.IsNullOrEmpty(DLP.GeneralSettings.LicenceKey))
            {
                LogMessage("LicenceNotFoundException", LogMode.Warning, SourceThread.Player);
                Thread.Sleep(1000);
                return false;
            }
            if (DLP.GeneralSettings.LicenceStat == LicenceStatus.Disabled)
            {
                // A disabled licence is shown to listeners as the current item, with a 5 s wait
                // before the next try.
                PlayingNow = new PlayItem("0", "Licence Disabled", "Licence Disabled");
                OnPlaylistItemChanged(PlayingNow);
                OnTrackChanged(new PlayItemEventArgs(PlayingNow));
                Thread.Sleep(5000);
                return false;
            }
            if (DLP.Downloader == null)
            {
                LogMessage("Waiting for Downloader", LogMode.Warning, SourceThread.Player);
                Thread.Sleep(2000);
                return false;
            }
            if (DLP.Downloader.TotalDownloaded == 0)
            {
                LogMessage("Waiting for Downloader to Initalise", LogMode.Warning, SourceThread.Player);
                Thread.Sleep(2000);
                return false;
            }
            // An audio renderer is required only on Windows.
            if (DLP.CurrentPlatform == SupportedPlatforms.Windows)
                if (string.IsNullOrEmpty(Settings.AudioRenderer))
                {
                    LogMessage("No audio device set", LogMode.Warning, SourceThread.Player);
                    Thread.Sleep(2000);
                    return false;
                }
            return true;
        }

        private bool CheckPrerequisites()
        {
            try
            {
                // A true result is treated as no usable database: it is logged and a forced update
                // runs on this thread. Only a false result ends the wait.
                if (_checkDb.Check0KDatabase(DLP.GeneralSettings.ApplicationPath, AppSettings.Index))
                {
                    LogMessage("DatabaseNotFoundException", LogMode.Warning, SourceThread.Player);
                    CheckForUpdatesSync(true);
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                LogMessage("CheckPrerequisites " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            return false;
        }

        private void CheckJukebox()
        {
            try
            {
                if (!AppSettings.JukeboxEnabled)
                    return;
                if (Jukebox == null)
                    return;
                // No snapshots are sent while a SILENCE item plays.
                if (NowPlaying.Genre1 == "SILENCE")
                    return;

                // Counts main loop passes, so PushSnapshotInSeconds is roughly seconds. This
                // periodic snapshot passes false as the last argument, while a track change in
                // Play passes true.
                Jukebox.SnapshotTimer++;
                if (Jukebox.SnapshotTimer >= Jukebox.PushSnapshotInSeconds)
                {
                    Jukebox.SnapshotTimer = 0;
                    Jukebox.SubmitSnapshot(Jukebox.CreateSnapshot(AppSettings.Index,
                        Convert.ToInt32(AppSettings.ZoneId), AppSettings.JukeboxSubmitPreviousOnChangeTrack,
                        AppSettings.JukeboxInteractivity, PlayingNow, MusicTimeTable.PlayList, _playerMusicHistory,
                        MusicTimeTable.OverrideProfile, MusicTimeTable.PlaylistName, false));
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckJukebox " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// The handler runs under the command lock so RequestCommand cannot swap the command
        /// halfway. The finally block always calls Complete on whatever command is current, even
        /// after an exception or when an interrupt posted a new one.
        /// </summary>
        private void CheckCommands()
        {
            try
            {
                lock (_channelCommand.CommandLock)
                {
                    CheckCommandsUnlocked();
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckCommands " + ex, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                lock (_channelCommand.CommandLock)
                {
                    _channelCommand.Complete();
                }
            }
        }

        /// <summary>
        /// Four interrupt types are handled here. Every other command id, and the two camera cases,
        /// which end with break, goes on to the code below the switch, where the command is posted
        /// and dispatched at once.
        /// </summary>
        private void RaiseInterruptCommand(InterruptItem interrupt)
        {
            switch (interrupt.CommandId)
            {
                // A blank camera item is sent to the visual layer first, followed by a 100 ms
                // pause before the file from the library plays on the primary visual source.
                case PlayerCommands.InterruptCameraPlayByFileName:
                    var interruptItem = _playerDownloads.RequestTrackByFileNameNoIndexChange(interrupt.AssetId);
                    OnPlayVisualItem(new PlayItem { MediaType = PlayItemType.Camera });
                    Thread.Sleep(100);
                    Interrupts.PlayingInterupt = interruptItem;
                    LogMessage("Interrupt request item " + interruptItem, LogMode.Information, SourceThread.Player);
                    Play(interruptItem, AppSettings.CrossFade.Duration, PlaylistSource.VisualPrimary);
                    // InterruptPlaying must be set after Play, because Play clears it at its
                    // start; while it is true, touch and keyboard interrupts are ignored.
                    Interrupts.InterruptPlaying = true;
                    break;
                case PlayerCommands.InterruptCamera:
                    Play(new PlayItem { MediaType = PlayItemType.Camera }, 0, PlaylistSource.VisualPrimary);
                    break;
                case PlayerCommands.PlayByFileName:
                    var play = _playerDownloads.RequestTrackByFileNameNoIndexChange(interrupt.AssetId);
                    Interrupts.PlayingInterupt = play;
                    LogMessage("Interrupt request item " + play, LogMode.Information, SourceThread.Player);
                    // The library item is wrapped as a primary visual and marked non-parent, so
                    // PlayingNowParent and visual mode are not changed by Play.
                    var visTriggerPlay = _visualsTimeTablePrimary.PrepareSetPlayItem(play, AppSettings,
                        DLP.GeneralSettings.MediaPath, DLP.GeneralSettings.LicenceKey, play.DurationInSeconds);
                    visTriggerPlay.IsVisual = true;
                    visTriggerPlay.IsParent = false;
                    Play(visTriggerPlay, AppSettings.CrossFade.Duration, PlaylistSource.VisualPrimary);
                    Interrupts.InterruptPlaying = true;
                    return;
                case PlayerCommands.LoadPlaylist:
                    var profile = _playlistHandler.PlayerEvents.SelectProfileByName(interrupt.AssetId);
                    LogMessage("Interrupt request " + profile, LogMode.Information, SourceThread.Player);
                    // The event profile is loaded with Day resume starting from 00:00:00 and
                    // played at once.
                    MusicTimeTable.LoadPlaylist(profile, true, profile.Shuffle, AppSettings,
                        _playerDatabase, ref _playerMusicHistory, DLP.GeneralSettings.MediaPath,_playlistHandler, 
                        ProfileResumeType.Day, "00:00:00",false);
                    Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                        AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio),
                        AppSettings.CrossFade.Duration, PlaylistSource.Music);
                    Interrupts.InterruptPlaying = true;
                    return;
            }

            // Commands not handled by the switch above are run as the interrupt's command.
            var command = interrupt.CommandId;
            // CommandArgs are split on commas after AssetId. For example, AssetId "x" with args
            // "a,b" gives Params {"x", ["a","b"]}, the shape SaveAppendPlaylist reads.
            object[] requestValue = null;
            if (!string.IsNullOrEmpty(interrupt.CommandArgs))
                requestValue = new object[] { interrupt.AssetId, interrupt.CommandArgs.Split(',') };
            // The caller already holds this lock on the same thread, and C# locks are re-entrant,
            // so this does not block. CheckCommandsUnlocked has no case for the two camera ids, so
            // their dispatch does nothing further.
            lock (_channelCommand.CommandLock)
            {
                if (requestValue != null)
                    _channelCommand = new ChannelCommand(command, requestValue);
                else
                    _channelCommand = new ChannelCommand(command, new object[] { });
                CheckCommandsUnlocked();
            }
        }

        /// <summary>
        /// The caller must hold the command lock. Handlers read Params by position with direct
        /// casts, so a wrong type throws; the catch logs it and CheckCommands still completes the
        /// command.
        /// </summary>
        private void CheckCommandsUnlocked()
        {
            try
            {
                var request = _channelCommand.Command;
                switch (request)
                {
                    case PlayerCommands.None: //None
                        return;
                    case PlayerCommands.DiscoverRemoteItem:
                        {
                            // An unboxing cast, so the parameter must be a boxed int exactly; a
                            // long or a string throws.
                            var id = (int)_channelCommand.Params[0];
                            Jukebox.RemoveRequest(id);
                        }
                        break;
                    case PlayerCommands.DiscoverRemoveAll:
                        Jukebox.ClearRequests();
                        break;
                    case PlayerCommands.DiscoverPauseService:
                        Jukebox.Enabled = false;
                        break;
                    case PlayerCommands.DiscoverResumeService:
                        Jukebox.Enabled = true;
                        break;
                    case PlayerCommands.InterruptTouch:
                        {
                            // While an interrupt is running, further touch or keyboard interrupts
                            // are dropped, not queued.
                            if (Interrupts.InterruptPlaying)
                            {
                                LogMessage("Interrupt Ignored, content playing", LogMode.Verbose, SourceThread.Player);
                                break;
                            }
                            // The touch event's enum name is the key the interrupt is registered
                            // under.
                            var command = (TouchEvents)_channelCommand.Params[0];
                            var interrupt = Interrupts.Find(command.ToString());
                            if (interrupt == null)
                                break;
                            RaiseInterruptCommand(interrupt);
                        }
                        break;
                    case PlayerCommands.InterruptKeyboard:
                        {
                            if (Interrupts.InterruptPlaying)
                            {
                                LogMessage("Interrupt Ignored, content playing", LogMode.Verbose, SourceThread.Player);
                                break;
                            }
                            var command = (string)_channelCommand.Params[0];
                            var interrupt = Interrupts.Find(command);
                            if (interrupt == null)
                                break;
                            RaiseInterruptCommand(interrupt);
                        }
                        break;
                    case PlayerCommands.PlayAdvertByName:
                        var advertChange = (string)_channelCommand.Params[0];
                        // Plays the named advert from the distinct list at once, without crossfade
                        // and with no timing check.
                        var advert = DistinctAdverts.RequestTrackByFileNameNoIndexChange(advertChange);
                        Play(advert, 0, PlaylistSource.Adverts);
                        break;
                    //-- Main Channel commands to server client interaction
                    case PlayerCommands.ResyncUserPlaylists:
                        LogMessage("Server Requested Playlist Sync", LogMode.Information, SourceThread.Player);
                        var zonePlaylists = (List<ZonePlaylist>)_channelCommand.Params[0];
                        // A null list skips the sync but both change events are still raised.
                        if (zonePlaylists != null)
                        {
                            _playlistHandler.SynchronisePlaylists(AppSettings.Index, _playerDatabase, zonePlaylists);
                        }
                        OnUserPlaylistChanged(new EventArgs());
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.SaveSettings:
                        AppSettings.Write(AppSettings.Index);
                        break;
                    case PlayerCommands.ClearHistory: //Clear History
                        _playerMusicHistory.Clear();
                        LogMessage("Clear History", LogMode.Information, SourceThread.Player);
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Count));
                        break;
                    case PlayerCommands.Next: //Next
                        LogMessage("Next", LogMode.Information, SourceThread.Player);
                        Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                            AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio),
                            AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        break;
                    case PlayerCommands.Previous: //Previous
                        LogMessage("Previous", LogMode.Information, SourceThread.Player);
                        Play(MusicTimeTable.PlayList.RequestPreviousTrack()
                            , AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        break;
                    case PlayerCommands.PlayByIndex: //Jump
                        // The number minus one becomes the override. For example, 5 sets
                        // OverrideIndex 4, and the RequestNextTrack call below then uses it.
                        var playIndex = Convert.ToInt32(_channelCommand.Params[0]);
                        MusicTimeTable.PlayList.OverrideIndex = (playIndex) - 1;
                        LogMessage("Play by Index " + playIndex, LogMode.Information, SourceThread.Player);
                        Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                            AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio),
                            AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        break;
                    case PlayerCommands.PlayByPlayItem:
                        var playItem = (PlayItem)_channelCommand.Params[0];
                        LogMessage("Playing " + playItem.TrackId, LogMode.Information, SourceThread.Player);
                        Play(playItem, AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        // The position is set after Play, so the playlist continues from the
                        // played item's Index.
                        MusicTimeTable.PlayList.PlayIndex = playItem.Index;
                        break;
                    case PlayerCommands.PlayByFileName:
                        var playItemFileName = (string)_channelCommand.Params[0];
                        var playNext = _playerDownloads.RequestTrackByFileNameNoIndexChange(playItemFileName);
                        LogMessage("Playing " + playNext.TrackId, LogMode.Information, SourceThread.Player);
                        Play(playNext, AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        break;
                    // Only sets the override; nothing plays until the next RequestNextTrack.
                    case PlayerCommands.PlayNextByIndex: //Next Play
                        var nextIndex = Convert.ToInt32(_channelCommand.Params[0]);
                        LogMessage("Next Play Index " + nextIndex, LogMode.Information, SourceThread.Player);
                        MusicTimeTable.PlayList.OverrideIndex = (nextIndex) - 1;
                        break;
                    case PlayerCommands.UpdateStop: //Check for updates
                        LogMessage("Update Running, Stopping Player", LogMode.Information, SourceThread.Player);
                        OnChangePlayState(PlayerState.Paused);
                        CurrentState = PlayerState.Paused;
                        break;
                    case PlayerCommands.UpdateStart:
                        LogMessage("Update Complete, Starting Player", LogMode.Information, SourceThread.Player);
                        // PlayingNow is reset so the next playback tick treats the output as
                        // empty.
                        PlayingNow = new PlayItem();
                        OnChangePlayState(PlayerState.Playing);
                        CurrentState = PlayerState.Playing;
                        break;
                    case PlayerCommands.Play:
                        LogMessage("Play", LogMode.Information, SourceThread.Player);
                        CurrentState = PlayerState.Playing;
                        OnChangePlayState(PlayerState.Playing);
                        break;
                    // Toggles between Playing and Paused; in any other state, such as Waiting or
                    // Default, the command does nothing.
                    case PlayerCommands.Pause: //||
                        switch (CurrentState)
                    {
                        case PlayerState.Playing:
                            LogMessage("Pause", LogMode.Information, SourceThread.Player);
                            CurrentState = PlayerState.Paused;
                            OnChangePlayState(PlayerState.Paused);
                            break;
                        case PlayerState.Paused:
                            LogMessage("Play", LogMode.Information, SourceThread.Player);
                            CurrentState = PlayerState.Playing;
                            OnChangePlayState(PlayerState.Playing);
                            break;
                    }
                        break;

                    case PlayerCommands.Seek: //Seek
                        // Unboxing cast: only a boxed float is accepted.
                        var position = (float)_channelCommand.Params[0];
                        OnUserSeekChanged(position);
                        break;
                    case PlayerCommands.RatingChangePlayItem: //,Value,Value,RatingChange"
                        var item = (PlayItem)_channelCommand.Params[0];
                        var enabled = (bool)_channelCommand.Params[1];
                        var favorite = (bool)_channelCommand.Params[2];
                        LogMessage("Change Track Rating " + item, LogMode.Information, SourceThread.Player);
                        // The skipped flag is false here; only SetRating adds Skipped exceptions,
                        // and no command shown here sets it.
                        SetRating(item.FileName, enabled, favorite, false);
                        OnPlaylistItemChanged(item);
                        break;
                    case PlayerCommands.RatingChange: //,Value,Value,RatingChange"
                        var changeResume = (string)_channelCommand.Params[0];
                        var enabledResume = (bool)_channelCommand.Params[1];
                        var favoriteResume = (bool)_channelCommand.Params[2];
                        // An empty file name is ignored before any rating change.
                        if (string.IsNullOrEmpty(changeResume))
                            break;
                        LogMessage("Change Track Rating " + changeResume, LogMode.Information, SourceThread.Player);
                        SetRating(changeResume, enabledResume, favoriteResume, false);
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));

                        break;
                    case PlayerCommands.LoadPreviewPlaylist: //Load preview list
                        // Marks the timetable as running a user list, so slot checks can tell it
                        // apart from the scheduled profile.
                        MusicTimeTable.OverrideProfile = ProfileOverrideType.User;
                        var previewList = (string)_channelCommand.Params[0];
                        LogMessage("Load Preview Playlist", LogMode.Information, SourceThread.Player);
                        MusicTimeTable.PlayList.Items =
                            MusicTimeTable.PlayList.ShuffleArray(AppSettings.Index, _playerPreview.Items, AppSettings.ArtistCollisionDepth,
                                AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio);
                        // Reset to -1 after replacing the items, as in every shuffle below.
                        MusicTimeTable.PlayList.PlayIndex = -1;
                        MusicTimeTable.PlayList.ShortName = previewList;
                        ClearLibrarySelection();
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.Shuffle: //Shuffle
                        LogMessage("Shuffle", LogMode.Information, SourceThread.Player);
                        MusicTimeTable.PlayList.Items =
                            MusicTimeTable.PlayList.ShuffleArray(AppSettings.Index, MusicTimeTable.PlayList.Items, AppSettings.ArtistCollisionDepth,
                                AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio);
                        MusicTimeTable.PlayList.PlayIndex = -1;
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.ShuffleFeatureArtist: //Shuffle
                        LogMessage("Shuffle Artist.", LogMode.Information, SourceThread.Player);
                        MusicTimeTable.PlayList.Items = Playlist.FeaturedArtist(AppSettings.Index,
                            MusicTimeTable.PlayList.Items, AppSettings.EvenChristmas,  AppSettings.FeaturedArtistMaxDepth);
                        MusicTimeTable.PlayList.PlayIndex = -1;
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.ShuffleBpm: //Bpm
                        LogMessage("Shuffle BPM.", LogMode.Information, SourceThread.Player);
                        MusicTimeTable.PlayList.Items = Playlist.BuildBpm(AppSettings.Index,
                            MusicTimeTable.PlayList.Items, (int)_channelCommand.Params[0],
                            (PlaylistSortType)_channelCommand.Params[1], AppSettings.ArtistCollisionDepth,
                            AppSettings.TrackCollisionDepth);
                        MusicTimeTable.PlayList.PlayIndex = -1;
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.ReturnToTimeTable: //Return to time table
                        var nextTrack = true;
                        try
                        {
                            // The bool is optional; when it is missing or has another type the
                            // empty catch keeps the default true, so a track is requested.
                            if (_channelCommand.Params.Count >= 1)
                                nextTrack = (bool)_channelCommand.Params[0];
                        }
                        catch { }
                        LogMessage("ReturnToTimeTable ", LogMode.Information, SourceThread.Player);
                        MusicTimeTable.OverrideProfile = ProfileOverrideType.Profile;
                        //resume flag is passed because in music modes, we need to return to the playlist.
                        MusicTimeTable.CheckIfTimeSlotChanged(AppSettings, _playerDatabase, true, DLP.GeneralSettings.MediaPath, ref _playerMusicHistory);
                        if (nextTrack)
                        {
                            Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                                AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth,
                                AppSettings.EvenChristmas, AppSettings.InsertRatioAudio), AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        }
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.ResyncSettings: //Resync Settings
                        LogMessage("ResyncSettings.", LogMode.Information, SourceThread.Player);
                        OnSettingsChanged(new EventArgs());
                        break;
                    case PlayerCommands.DeleteUserPlaylist:
                        var playlist = (ProfileItem)_channelCommand.Params[0];
                        LogMessage("Delete User Playlist " + playlist.PlaylistName, LogMode.Information, SourceThread.Player);
                        _playlistHandler.RemoveUserPlaylist(playlist.PlaylistName);
                        OnUserPlaylistChanged(new EventArgs());
                        break;
                    case PlayerCommands.SaveAppendPlaylist:
                        var nameSaveAppendPlaylist = (string)_channelCommand.Params[0];
                        // Expects a string array of file names as the second parameter.
                        var files = (string[])_channelCommand.Params[1];
                        LogMessage("Save User Playlist " + nameSaveAppendPlaylist, LogMode.Information, SourceThread.Player);
                        _playlistHandler.SavePlaylist(nameSaveAppendPlaylist, files);
                        OnUserPlaylistChanged(new EventArgs());
                        break;
                    case PlayerCommands.SaveUserPreviewPlaylist:
                        var nameSaveUserPreviewPlaylist = (string)_channelCommand.Params[0];
                        // Saves the preview items together with the current Styles, Eras and BpMs
                        // filter lists.
                        _playlistHandler.SavePlaylist(nameSaveUserPreviewPlaylist, Preview, Styles, Eras, BpMs);
                        LogMessage("Save User Playlist " + nameSaveUserPreviewPlaylist, LogMode.Information, SourceThread.Player);
                        ClearLibrarySelection();
                        OnUserPlaylistChanged(new EventArgs());
                        break;
                    case PlayerCommands.SaveAndPlayUserPreviewPlaylist:
                        var name = (string)_channelCommand.Params[0];
                        _playlistHandler.SavePlaylist(name, Preview, Styles, Eras, BpMs);
                        LogMessage("Save User Playlist " + name, LogMode.Information, SourceThread.Player);
                        ClearLibrarySelection();
                        var loadUser = _playlistHandler.SelectUserPlaylistByName(name);
                        // The saved list is reloaded by name, shuffled, never resumed, and a track
                        // is requested at once.
                        MusicTimeTable.LoadPlaylist(loadUser, true, 
                            true, AppSettings, _playerDatabase, ref _playerMusicHistory, DLP.GeneralSettings.MediaPath, _playlistHandler,
                        ProfileResumeType.Never, string.Empty, false);
                        Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                            AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio),
                            AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        OnUserPlaylistChanged(new EventArgs());
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                                MusicTimeTable.PlayList.Items.Count));
                        break;

                    case PlayerCommands.LoadPlaylistByName: //Load playlist
                    case PlayerCommands.LoadPlaylistObject:
                    case PlayerCommands.LoadUserPlaylist:
                        // Params: [0] name, [1] load-and-play flag, [2] shuffle, [3] not read
                        // here, then [4] resume type, [5] play time and [6] override, all three
                        // read when Count is above 4.
                        var loadPlaylistName = (string)_channelCommand.Params[0];
                        var shuffle = (bool)_channelCommand.Params[2];
                        var loadPlayset = (bool)_channelCommand.Params[1];
                        //We need to load the resume flag here because of music modes.
                        var resumeFlag = ProfileResumeType.Day;
                        var playSetTime = "00:00:00";
                        var resumeFlagOverride = false;
                        var loadPlayList = _playlistHandler.SelectUserPlaylistByName(loadPlaylistName);
                        // Returns without events when the name is unknown; CheckCommands still
                        // completes the command.
                        if (loadPlayList == null)
                            return;
                        try
                        {
                            // With exactly 5 params the resume type is read, then reading [5]
                            // throws into the empty catch, so the play time stays 00:00:00 and the
                            // override false.
                            if (_channelCommand.Params.Count > 4)
                            {
                                resumeFlag = (ProfileResumeType)_channelCommand.Params[4];
                                playSetTime = (string)_channelCommand.Params[5];
                                resumeFlagOverride = (bool)_channelCommand.Params[6];
                            }
                        }
                        catch
                        {
                        }
                        MusicTimeTable.LoadPlaylist(loadPlayList, loadPlayset, shuffle, AppSettings, _playerDatabase, ref _playerMusicHistory, DLP.GeneralSettings.MediaPath, _playlistHandler, resumeFlag, playSetTime, resumeFlagOverride);
                        if (loadPlayset)
                            Play(MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                                AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth,
                                AppSettings.EvenChristmas, AppSettings.InsertRatioAudio), AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.LoadPlaylist: //Load playlist
                        // Params: [0] profile, [1] updated flag (also decides whether a track
                        // plays), [2] shuffle, [3] user, then optional [4] to [6] as for
                        // LoadPlaylistByName.
                        var profile = (ProfileItem)_channelCommand.Params[0];
                        var profileUpdated = (bool)_channelCommand.Params[1];
                        shuffle = (bool)_channelCommand.Params[2];
                        var playerUser = (PlayerUser)_channelCommand.Params[3];
                        //We need to load the resume flag here because of music modes.
                        resumeFlag = ProfileResumeType.Day;
                        playSetTime = "00:00:00";
                        resumeFlagOverride = false;

                        try
                        {
                        if (_channelCommand.Params.Count > 4)
                        {
                        resumeFlag = (ProfileResumeType)_channelCommand.Params[4];
                        playSetTime = (string)_channelCommand.Params[5];
                        resumeFlagOverride = (bool)_channelCommand.Params[6];
                        }
                        }
                        catch
                        {
                        }

                        //if its an event coming from server, you dont always have id so select it directly from the playlist handler which would have
                        //been reloaded
                        if ((profile.ProfileType_Id == ProfileType.Events) && (profile.ProfileId == 0))
                        {
                            // An event profile from the server with ProfileId 0 is replaced by the
                            // handler's copy with the same name.
                            profile = _playlistHandler.PlayerEvents.SelectProfileByName(profile.PlaylistName);
                        }

                        LogMessage("LoadPlaylist " + profile.PlaylistName +
                                   " by user " + playerUser, LogMode.Information,
                            SourceThread.Player);
                        MusicTimeTable.LoadPlaylist(profile, profileUpdated, shuffle,
                            AppSettings, _playerDatabase, ref _playerMusicHistory, DLP.GeneralSettings.MediaPath,_playlistHandler, resumeFlag, playSetTime, resumeFlagOverride);
                        if (profileUpdated)
                        Play(
                            MusicTimeTable.PlayList.RequestNextTrack(AppSettings.Index, true,
                            AppSettings.ArtistCollisionDepth, AppSettings.TrackCollisionDepth, AppSettings.EvenChristmas, AppSettings.InsertRatioAudio),
                        AppSettings.CrossFade.Duration, PlaylistSource.Music);
                        OnPlaylistChanged(new PlaylistEventArgs(MusicTimeTable.PlayList.ShortName,
                            MusicTimeTable.PlayList.Items.Count));
                        break;
                    case PlayerCommands.Reinit:
                        var restart = (bool)_channelCommand.Params[0];

                        // The parameter becomes Init's newUpdateReady, so true also reloads
                        // interrupts and the library.
                        Init(DLP.GeneralSettings.ApplicationPath, restart, false);
                        if (CurrentState == PlayerState.Paused)
                        {
                            CurrentState = PlayerState.Playing;
                            LogMessage("Play", LogMode.Information, SourceThread.Player);
                            OnChangePlayState(PlayerState.Playing); //need to play after updates
                        }
                        break;
                    case PlayerCommands.CheckForUpdates: //Sync Updates
                    case PlayerCommands.DownloadUpdatesNow:
                        // Forces a download whatever the database check reports.
                        CheckForUpdatesAsync(true);
                        break;
                    case PlayerCommands.RefreshUserLists:
                        _playlistHandler.LoadPlaylists(_playerDatabase);
                        OnUserPlaylistChanged(new EventArgs());
                        break;
                }
            }
            catch (Exception ex)
            {
                LogMessage("PlayerCommand " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        private void CheckRssEvent()
        {
            try
            {
                if (_rssText == null)
                    return;
                // A new RSS line is sent only when the video side asks for one and the feed is
                // ready; the reset flag stays set until both are true.
                if (DLP.Video.RssReset)
                {
                    if (_rssText.FeedReady)
                    {
                        DLP.Video.RssReset = false;
                        if (!string.IsNullOrEmpty(_rssText.Next))
                            OnPlayVisualItem(new PlayItem(string.Empty, _rssText.Next, PlayItemType.Rss));
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckRSSEvent " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void CheckOsdEvent()
        {
            try
            {
                // A timeout of 0 switches the logo countdown off. For example, 25 hides the logo
                // after about 25 playback ticks of about 200 ms each, around 5 s while playing.
                if (AppSettings.OsdLogoTimeOut != 0)
                    if (_osdOnScreenCounter > 0)
                    {
                        _osdOnScreenCounter--;
                        if (_osdOnScreenCounter == 0)
                        {
                            _osdOnScreenCounter = -1;
                            OnPlayVisualItem(new PlayItem(PlayItemType.Osd) { IsVisible = false });
                        }
                    }
            }
            catch (Exception ex)
            {
                LogMessage("CheckOSDEvent " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void CheckArtistTitleOsdEvent()
        {
            try
            {
                // Same countdown scheme as the logo: positive counts down, 0 hides the track info,
                // -1 marks it hidden.
                if (AppSettings.OsdTrackInfoTimeOut != 0)
                    if (_textOnScreenCounter > 0)
                    {
                        _textOnScreenCounter--;
                        if (_textOnScreenCounter == 0)
                        {
                            _textOnScreenCounter = -1;
                            OnPlayVisualItem(new PlayItem(PlayItemType.TrackInfo) { IsParent = true, IsVisible = false });
                        }
                    }
            }
            catch (Exception ex)
            {
                LogMessage("CheckArtistTitleOSD " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void CheckVideoSurface()
        {

        }
        private void DisplayArtistTitle(PlayItem item)
        {
            try
            {
                if (!AppSettings.HasVideo)
                    return;
                if (AppSettings.OsdTrackInfoTimeOut == 0)
                    return;
                // The countdown is started before the parent check, so a hide is sent later even
                // when nothing was shown.
                _textOnScreenCounter = AppSettings.OsdTrackInfoTimeOut;
                if (!PlayingNow.IsParent)
                    return;

                // Changes the passed item itself into a track-info display item before sending it.
                item.MediaType = PlayItemType.TrackInfo;
                item.IsVisible = true;
                OnPlayVisualItem(item);
            }
            catch (Exception ex)
            {
                LogMessage("DisplayArtistTitle " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void DisplayOsdLogo()
        {
            try
            {
                if (!AppSettings.HasVideo)
                    return;
                if (AppSettings.OsdLogoTimeOut == 0)
                    return;
                // The countdown starts on every call; the show event is sent only while a parent
                // item is playing.
                _osdOnScreenCounter = AppSettings.OsdLogoTimeOut;
                if (PlayingNow.IsParent)
                    OnPlayVisualItem(new PlayItem(PlayItemType.Osd) { IsVisible = true });
            }
            catch (Exception ex)
            {
                LogMessage("DisplayOSDLogo " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Single entry point for every item. It checks the licence, file name, media path, file
        /// and online state, records history and the play log, sets the end time and crossfade,
        /// picks layout presets, updates visual mode and the ram disk cache, then raises play,
        /// interrupt, track-changed and jukebox events. The finally block always raises
        /// item-changed and cleans the cache.
        /// </summary>
        private void Play(PlayItem playRequest, int crossFadeInSeconds, PlaylistSource playlistSource)
        {
            try
            {
                // Cleared on every Play; interrupt handlers set it again after their Play call.
                Interrupts.InterruptPlaying = false;
                if (DLP.GeneralSettings.LicenceStat == LicenceStatus.Disabled)
                {
                    CurrentState = PlayerState.Default;
                    LogMessage("The license key has been disabled.  Please contact your music provider.", LogMode.Warning,
                        SourceThread.Player);
                    PlayingNow = new PlayItem();
                    // These 10 s sleeps block the player thread, so commands wait too; PlayingNow
                    // is left unchanged on an empty file name.
                    Thread.Sleep(10000);
                    return;
                }
                if (string.IsNullOrEmpty(playRequest.FileName))
                {
                    LogMessage("Waiting for content to be downloaded.", LogMode.Warning, SourceThread.Player);
                    Thread.Sleep(10000);
                    return;
                }
                // A missing media folder or file clears PlayingNow, so the next tick treats the
                // output as idle and requests something else.
                if (!Directory.Exists(DLP.GeneralSettings.MediaPath))
                {
                    LogMessage("Media Path does not exit, make sure it is mounted.", LogMode.Error, SourceThread.Player);
                    PlayingNow = new PlayItem();
                    return;
                }

                if (!File.Exists(playRequest.LongFileName(DLP.GeneralSettings.MediaPath)))
                {
                    LogMessage("Track Rejected, does not exist. " + playRequest.FileName, LogMode.Error,
                        SourceThread.Player);
                    PlayingNow = new PlayItem();
                    return;
                }
                // Reads the media type of the file so the video, audio and advert checks below can
                // be made.
                playRequest.ParseMediaType(Path.Combine(DLP.GeneralSettings.MediaPath, playRequest.ServerPath),
                    DLP.GeneralSettings.LicenceKey, AppSettings.ZoneId.ToString(), playRequest.DurationInSeconds);
                if ((playRequest.MediaType == PlayItemType.Web) && (!DLP.Server.Online))
                {
                    LogMessage("Web content Rejected, player is offline. " + playRequest.FileName, LogMode.Error,
                        SourceThread.Player);
                    return;
                }
                //Add the track to the zone history
                string status;
                // Recorded for every played item so later collision checks, including jukebox
                // requests, take it into account.
                _playerMusicHistory.Add(playRequest, AppSettings.TrackCollisionDepth, AppSettings.ArtistCollisionDepth,
                    false, true, AppSettings.FeaturedArtist, MusicTimeTable.PlayList.Count,
                    AppSettings.PlayHistoryRetension, out status);
                //Logs to log file
                LogMessage(playRequest.ToPlayBackLog(ProfileType.Music), LogMode.Information, SourceThread.User);

                if (!string.IsNullOrEmpty(AppSettings.PlaylistSourceTypes))
                {
                    // The play log is written only when PlaylistSourceTypes is set. The clock time
                    // goes in as seconds since midnight, formatted with the invariant culture so
                    // the decimal point does not depend on locale.
                    PlayLog.WriteToFile(DLP.GeneralSettings.ApplicationPath, AppSettings.ZoneId,
                    playlistSource, playRequest.TrackId, DateTime.Now.TimeOfDay.TotalSeconds.ToString(CultureInfo.InvariantCulture));
                }

                // The end time counts whole seconds since DateTime's zero point; for example, a
                // 180 s track ends at now plus 180. OnPlayTrack logs it as a clock time.
                playRequest.EndTimeInSeconds = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + playRequest.DurationInSeconds;

                // Secondary visuals bypass presets, crossfade, visual mode and all the later
                // events.
                if (playlistSource == PlaylistSource.VisualSecondary)
                {
                    OnPlayTrack(playRequest, playlistSource);
                    return;
                }
                if (AppSettings.HasVideo && playlistSource != PlaylistSource.VisualSecondary &&
                    AppSettings.LayoutPresetEnabled)
                {
                    // Preset scenes: an advert with audio and video uses preset two, an audio-only
                    // music track preset three, and a visual item preset one.
                    if (playRequest.IsAdvert && playRequest.HasAudio && playRequest.HasVideo)
                    {
                        var skinPresetTwo =
                            _playerBranding.RequestTrackByFileNameNoIndexChange(GLOBAL.FILE_PRESET_PREFIX +
                                                                                AppSettings.Index +
                                                                                GLOBAL.FILE_PRESET_TWO);
                        OnPlayTrack(skinPresetTwo, PlaylistSource.Scenes);
                    }

                    else if (!playRequest.IsAdvert && playRequest.HasAudio && !playRequest.HasVideo)
                    {
                        var skinPresetThree =
                            _playerBranding.RequestTrackByFileNameNoIndexChange(GLOBAL.FILE_PRESET_PREFIX +
                                                                                AppSettings.Index +
                                                                                GLOBAL.FILE_PRESET_THREE);
                        OnPlayTrack(skinPresetThree, PlaylistSource.Scenes);
                    }
                    else if (playRequest.IsVisual)
                    {
                        var skinPresetOne =
                            _playerBranding.RequestTrackByFileNameNoIndexChange(GLOBAL.FILE_PRESET_PREFIX +
                                                                                AppSettings.Index +
                                                                                GLOBAL.FILE_PRESET_ONE);
                        OnPlayTrack(skinPresetOne, PlaylistSource.Scenes);
                    }
                }
                if (!playRequest.IsVisual)
                {
                    // Adverts always play without crossfade; music uses the requested crossfade.
                    if ((playlistSource == PlaylistSource.Adverts) || playRequest.IsAdvert)
                    {
                        LogMessage(
                           "Advert, disabling crossfade.", LogMode.Information,
                           SourceThread.Player);
                        playRequest.CrossFade = 0;
                    }
                    else if (!playRequest.IsAdvert)
                    {
                        LogMessage(
                            "Music, crossfade=" + crossFadeInSeconds, LogMode.Information,
                            SourceThread.Player);
                        playRequest.CrossFade = crossFadeInSeconds;
                    }

                    PlayingNow = playRequest;
                    if (playRequest.IsParent)
                    {
                        PlayingNowParent = PlayingNow;
                        if (AppSettings.HasVideo)
                            if (!PlayingNow.HasVideo)
                            {
                                // An audio-only parent in video mode turns visual mode back on
                                // and, when the primary visual has finished, starts the next one
                                // at once through a nested Play.
                                if (!VisualModeOn)
                                {
                                    VisualModeOn = true;
                                    if (_visualsTimeTablePrimary != null &&
                                        _visualsTimeTablePrimary.IsVisualFinished(AppSettings))
                                    {
                                        _visualsTimeTablePrimary.CheckIfTimeSlotChanged(AppSettings, _playerDatabase, false);
                                        Play(_visualsTimeTablePrimary.PrepareNextPlayItem(AppSettings,
                                                DLP.GeneralSettings.MediaPath,
                                                DLP.GeneralSettings.LicenceKey, PlayingNowParent.DurationInSeconds),
                                            0,
                                            PlaylistSource.VisualPrimary);
                                    }
                                }
                            }
                            else
                            {
                                // A parent with its own video pauses visual mode, so
                                // CheckVideoPlaylist does not start visuals over it.
                                VisualModeOn = false;
                            }
                    }
                }
                else
                {
                    VisualModeOn = true;
                }
                //Cache to ramdisk
                _ramDiskManager.CacheFiles(playRequest, null);
                // When an untimed advert falls due within this item's duration, crossfade is set
                // to 0 so the item does not fade into the advert.
                if ((CheckAdvertNext(playRequest.DurationInSeconds)) || (playRequest.IsAdvert))
                {
                    LogMessage(
                        "Advert next disabling crossfade.", LogMode.Information,
                        SourceThread.Player);
                    playRequest.CrossFade = 0;
                }
                OnPlayTrack(playRequest, playlistSource);
                OnPlayItemInterrupt(playRequest);
                // Visual items raise no track change, check-in or jukebox snapshot; the per-track
                // check-in and the snapshot, with true as the last argument, are sent only for
                // parent items.
                if (!NowPlaying.IsVisual)
                {
                    OnTrackChanged(new PlayItemEventArgs(NowPlaying));
                    if (playRequest.IsParent)
                        if (DLP.GeneralSettings.CheckInStatusPerTrack && DLP.Server != null)
                            DLP.Server.RequestNormalCheckIn();
                    if (AppSettings.JukeboxEnabled && playRequest.IsParent)
                        Jukebox?.SubmitSnapshot(Jukebox.CreateSnapshot(AppSettings.Index,
                            Convert.ToInt32(AppSettings.ZoneId),
                            AppSettings.JukeboxSubmitPreviousOnChangeTrack, AppSettings.JukeboxInteractivity,
                            PlayingNow, MusicTimeTable.PlayList, _playerMusicHistory,
                            MusicTimeTable.OverrideProfile,
                            MusicTimeTable.PlaylistName, true));
                }

                //Cache to ramdisk
                _ramDiskManager.CacheFiles(null, NextPlaying);
            }
            catch (Exception ex)
            {
                LogMessage("Play " + ex, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                // Runs after early returns too, so listeners always see the current NowPlaying and
                // the cache is trimmed.
                OnPlaylistItemChanged(NowPlaying);
                _ramDiskManager.CleanCache();
            }
        }

        private void ClearLibrarySelection()
        {
            try
            {
                // Sets the Selected flag on every entry of the three filter lists; it runs after a
                // preview has been loaded or saved, and a null list is logged.
                for (var i = 0; i < Styles.Count; i++)
                { Styles[i].Selected = false; }
                for (int i = 0; i < BpMs.Count; i++)
                { BpMs[i].Selected = true; }
                for (int i = 0; i < Eras.Count; i++)
                { Eras[i].Selected = true; }
            }
            catch (Exception ex)
            {
                LogMessage("ClearLibrarySelection " + ex, LogMode.Error, SourceThread.Player);
            }
        }
        /// <summary>
        /// Applies the rating to matching items in the playlist, the preview and the history, then
        /// updates the exception lists and reloads them. Favorite wins over enabled: favorite true
        /// with enabled false still adds a favourite and removes the exception.
        /// </summary>
        private void SetRating(string filename, bool enabled, bool favorite, bool skipped)
        {
            try
            {
                // Matching is by exact, case-sensitive file name, and every match is updated, not
                // just the first.
                foreach (var item in PlayListItems)
                {
                    if (item.FileName.Equals(filename))
                    {
                        item.Enabled = enabled;
                        item.Favorite = favorite;
                    }
                }
                foreach (var item in _playerPreview.Items)
                {
                    if (item.FileName.Equals(filename))
                    {
                        item.Enabled = enabled;
                        item.Favorite = favorite;
                    }
                }
                foreach (var item in _playerMusicHistory.Items)
                {
                    if (item.FileName.Equals(filename))
                    {
                        item.Enabled = enabled;
                        item.Favorite = favorite;
                    }
                }
                if (favorite)
                {
                    _playlistHandler.AppendChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Favorites);
                    _playlistHandler.RemoveChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Exceptions);
                }
                else
                         if (!enabled)
                {
                    _playlistHandler.RemoveChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Favorites);
                    _playlistHandler.AppendChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Exceptions);
                }
                else
                {
                    _playlistHandler.RemoveChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Favorites);
                    _playlistHandler.RemoveChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Exceptions);
                }
                if (skipped)
                    _playlistHandler.AppendChannelExceptions(AppSettings.Index, filename, MusicExceptionType.Skipped);

                // Reloaded so playlist selection sees the new favourites and exceptions at once.
                _playlistHandler.LoadExceptionList(AppSettings.Index, _playerDatabase);
            }
            catch (Exception ex)
            {
                LogMessage("CheckRating " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Handles untimed adverts only. The result is true when the current advert's slot time has
        /// passed and its file exists; a missing file moves on to the advert for the current time
        /// and returns false.
        /// </summary>
        private bool CheckAdvert()
        {
            try
            {
                if (_playerAdvertPlaylist == null)
                    return false;
                if (_playerAdvertPlaylist.Items.Count < 1)
                    return false;
                // A PlayIndex at or past the end of the list means the adverts for the day are
                // used up.
                if (_playerAdvertPlaylist.PlayIndex >= _playerAdvertPlaylist.Items.Count)
                    return false;
                if (PlayerCurrentAdvert == null)
                    PlayerCurrentAdvert =
                        _playerAdvertPlaylist.RequestTrackByTime(DateTime.Now.ToString("HH:mm:ss").FormatToSeconds());
                if (PlayerCurrentAdvert == null)
                    return false;
                if (PlayerCurrentAdvert.Timed)
                    return false;
                if (PlayerCurrentAdvert.PlayTimeInSeconds <= DateTime.Now.ToString("HH:mm:ss").FormatToSeconds())
                {
                    if (File.Exists(PlayerCurrentAdvert.LongFileName(DLP.GeneralSettings.MediaPath)))
                        return true;
                    LogMessage("Advert does not exist " + PlayerCurrentAdvert.LongFileName(DLP.GeneralSettings.MediaPath),
                        LogMode.Warning, SourceThread.Player);
                    PlayerCurrentAdvert = _playerAdvertPlaylist.RequestTrackByTime(DateTime.Now.ToString("HH:mm:ss").FormatToSeconds());
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The timed counterpart of CheckAdvert, using the same steps but returning true only for a
        /// Timed advert whose time has come.
        /// </summary>
        private bool CheckTimedAdverts()
        {
            try
            {
                if (_playerAdvertPlaylist.Items.Count == 0)
                    return false;
                if (_playerAdvertPlaylist.PlayIndex > _playerAdvertPlaylist.Items.Count)
                    return false;
                if (PlayerCurrentAdvert == null)
                {
                    PlayerCurrentAdvert =
                        _playerAdvertPlaylist.RequestTrackByTime(DateTime.Now.ToString("HH:mm:ss").FormatToSeconds());
                }
                if (PlayerCurrentAdvert == null)
                    return false;
                if (PlayerCurrentAdvert.Timed)
                {
                    if (DateTime.Now.ToString("HH:mm:ss").FormatToSeconds() >= PlayerCurrentAdvert.PlayTimeInSeconds)
                    {
                        if (File.Exists(PlayerCurrentAdvert.LongFileName(DLP.GeneralSettings.MediaPath)))
                            return true;
                        PlayerCurrentAdvert = _playerAdvertPlaylist.RequestTrackByTime(DateTime.Now.ToString("HH:mm:ss").FormatToSeconds());
                        return false;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Looks ahead without moving the advert index: for example, if an untimed advert's time is
        /// 120 s from now and the item being played lasts 200 s, it falls inside the window, the
        /// result is true, and Play sets the crossfade to 0.
        /// </summary>
        private bool CheckAdvertNext(int offSetInSeconds)
        {
            try
            {
                if (_playerAdvertPlaylist == null)
                    return false;
                if (_playerAdvertPlaylist.Items.Count == 0)
                    return false;
                if ((_playerAdvertPlaylist.Items.Count >= 1) &&
                    (_playerAdvertPlaylist.PlayIndex < _playerAdvertPlaylist.Items.Count))
                {
                    PlayItem advert;
                    // Without a current advert, or when it lies beyond the window, the advert at
                    // the end of the window is looked up instead.
                    if (PlayerCurrentAdvert == null)
                        advert = _playerAdvertPlaylist.RequestTrackByTimeNoIndexChange(
                            DateTime.Now.ToString("HH:mm:ss").FormatToSeconds() + offSetInSeconds);
                    else if (PlayerCurrentAdvert.PlayTimeInSeconds <
                             DateTime.Now.ToString("HH:mm:ss").FormatToSeconds() + offSetInSeconds)
                        advert = PlayerCurrentAdvert;
                    else
                        advert = _playerAdvertPlaylist.RequestTrackByTimeNoIndexChange(
                            DateTime.Now.ToString("HH:mm:ss").FormatToSeconds() + offSetInSeconds);
                    if (advert != null)
                        if (!advert.Timed)
                            if (advert.PlayTimeInSeconds <=
                                DateTime.Now.ToString("HH:mm:ss").FormatToSeconds() + offSetInSeconds)
                            {
                                if (File.Exists(advert.LongFileName(DLP.GeneralSettings.MediaPath)))
                                    return true;
                                return false;
                            }
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
