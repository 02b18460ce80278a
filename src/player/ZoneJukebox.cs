/*
 * Keeps a local queue of requested tracks for one channel, builds snapshots of the zone's recent,
 * current and upcoming tracks, and exchanges them with a server on a background thread. The player
 * calls CreateSnapshot and then SubmitSnapshot. SubmitSnapshot compares the new snapshot with the
 * stored one: when they match, a worker fetches only the track requests for ChannelId; otherwise
 * it submits the whole snapshot. Either way the reply becomes LastMusicRequest and is raised
 * through MusicZoneRequestEvent. LastMusicRequest sets how many previous and next tracks later
 * snapshots include. Requests removed before they play become rejects, which the next snapshot
 * reports once.
 */
using System;
using com.torrino.common;
using com.torrino.discover;
using com.torrino.web;
using System.Collections.Generic;
using System.Threading;

namespace com.torrino.player
{
    public class ZoneJukebox
    {
        #region Private Fields
        /// <summary>
        /// Value returned by PushSnapshotInSeconds until the first server reply arrives.
        /// </summary>
        public const int DefaultSnapshotTimeout = 60;
        /// <summary>
        /// Guards the queue in ClearRequests, RemoveRequest and NextPlay. ClearRequests calls
        /// RemoveRequest while already holding this lock, and a C# lock can be re-entered on the
        /// same thread.
        /// </summary>
        private readonly object JukeboxPlaylistLock = new object();

        /// <summary>
        /// Always ends with GLOBAL.DIRECTORY_SEPERATOR because the constructor appends it.
        /// ClearRequests also uses it to build a fresh empty queue.
        /// </summary>
        private readonly string RootDirectory;

        /// <summary>
        /// Queued requested tracks; index 0 is the next one NextPlay hands out. ClearRequests
        /// replaces the whole object.
        /// </summary>
        private Playlist JukeboxPlaylistQueue;

        /// <summary>
        /// Tracks removed from the queue before they played. CreatePlaylistSnapshot reports them as
        /// rejected and then ClearRejects swaps in an empty list.
        /// </summary>
        private List<TrackRequest> JukeboxRejects = new List<TrackRequest>();
        /// <summary>
        /// At most one worker is tracked; SubmitSnapshot aborts the previous one before it starts
        /// another.
        /// </summary>
        private Thread RequestThread;

        private readonly WebApiClientDiscover ServerConnection;

        /// <summary>
        /// Last snapshot passed to SubmitSnapshot; workers send it and the next call compares
        /// against it. It is set to null when a server call fails, so the next comparison is false
        /// and the full snapshot is sent again.
        /// </summary>
        private MusicZonePlaylistSnapshot ZoneSnapshot;

        private bool ProcessRequests = true;

        /// <summary>
        /// Latest server reply, null until the first successful call. While it is null, snapshots
        /// carry no tracks.
        /// </summary>
        private MusicZoneRequest LastMusicRequest;

        private int SubmitSnapshotTimer;

        /// <summary>
        /// Written by the worker threads and read on the caller's thread, hence volatile; while it
        /// is true, SubmitSnapshot drops new snapshots.
        /// </summary>
        private volatile bool SubmitInProgress;

        /// <summary>
        /// Channel whose track requests are fetched when a snapshot is unchanged.
        /// </summary>
        private readonly int ChannelId;
        #endregion

        #region Constructor
        /// <summary>
        /// Throws if rootDirectory does not exist. A path without the trailing separator gets one
        /// appended; a path that already has it is left as it is.
        /// </summary>
        public ZoneJukebox(string rootDirectory, int channelId, WebApiClientConnectionSettings settings)
        {
            if (!System.IO.Directory.Exists(rootDirectory))
            {
                throw new Exception("ZoneJukebox cannot be initialised as the root directory does not exist");
            }

            if (!rootDirectory.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal))
            {
                rootDirectory += GLOBAL.DIRECTORY_SEPERATOR;
            }

            RootDirectory = rootDirectory;

            ChannelId = channelId;

            JukeboxPlaylistQueue = new Playlist(rootDirectory);

            ServerConnection = new WebApiClientDiscover(settings.Clone(), SourceThread.Discover);
        }

        #endregion

        #region Snapshot Methods
        /// <summary>
        /// Builds a snapshot from the zone, the playlist header and the track list. It returns null
        /// when anything throws, and SubmitSnapshot then fails inside its own logged catch.
        /// </summary>
        public MusicZonePlaylistSnapshot CreateSnapshot(int channelIndex, int channelId, bool jukeboxSubmitPreviousOnChangeTrack,
            ZoneInteractivityLevel channelInteractivity, PlayItem playerCurrentMedia, Playlist playerMusicPlaylist, PlayHistory playerMusicHistory, ProfileOverrideType overrideProfile,
            string playlistLoaded, bool onTrackChanged)
        {
            try
            {
                var snap = new MusicZonePlaylistSnapshot();

                var level = channelInteractivity;

                // The channelInteractivity argument is always replaced here: Enabled alone decides
                // the level, and the level also decides whether queued requests are listed.
                if (Enabled)
                {
                    level = ZoneInteractivityLevel.FullInteractive;
                }
                else
                {
                    level = ZoneInteractivityLevel.SuspendedByUserOnPlayer;
                }

                // Kept for any override value that the switch below does not list.
                var profile = discover.ProfileType.ProfiledMusic;

                snap.SnapshotMusicZone = new MusicZone(0, 0, channelId, channelIndex, String.Empty, String.Empty, level, 0, String.Empty, 0);


                // Maps Profile to ProfiledMusic; UserProfile, UserSelectedProfile and UserEvent to
                // SpecialEvent; and User to UserPlaylist.
                switch (overrideProfile)
                {
                    case ProfileOverrideType.Profile:
                        profile = discover.ProfileType.ProfiledMusic;
                        break;
                    case ProfileOverrideType.UserProfile:
                    case ProfileOverrideType.UserSelectedProfile:
                    case ProfileOverrideType.UserEvent:
                        profile = discover.ProfileType.SpecialEvent;
                        break;
                    case ProfileOverrideType.User:
                        profile = discover.ProfileType.UserPlaylist;
                        break;
                }

                // The fixed date reads the same whether the current culture is day-first or
                // month-first. PlaylistName comes from playlistLoaded, and
                // IsSnapshotSameAsPrevious compares it, so loading another playlist forces a full
                // submission.
                snap.SnapshotPlaylist = new DiscoverPlaylist(playerMusicPlaylist.ProfileId, playlistLoaded, profile,
                                                      String.Empty, DateTime.Parse("01/01/1990 00:00:00"), false, false, ArtworkDisplayType.NotApplicable);

                // This is empty before the first server reply and null if building it failed; both
                // make the next comparison false.
                snap.SnapshotTracks = CreatePlaylistSnapshot(channelIndex, channelId, jukeboxSubmitPreviousOnChangeTrack, 
                    playerCurrentMedia, playerMusicPlaylist, playerMusicHistory, 
                    level, onTrackChanged);

                return snap;

            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "Error Creating Snapshot " + ex, LogMode.Error, SourceThread.Player);
            }

            return null;
        }

        /// <summary>
        /// Adds entries in this order: rejects, previous tracks from history, the current track,
        /// queued requests, then upcoming playlist items. The limits come from LastRequest. A
        /// non-numeric TrackId or a bad conversion anywhere ends in the outer catch, which returns
        /// null instead of a partial list.
        /// </summary>
        private List<DiscoverPlaylistTrack> CreatePlaylistSnapshot(int channelIndex, int channelId, bool jukeboxSubmitPreviousOnChangeTrack,
            PlayItem playerCurrentMedia, Playlist playerMusicPlaylist, PlayHistory playerMusicHistory, 
            ZoneInteractivityLevel interactionLevel, bool onTrackChanged)
        {
            var playList = new List<DiscoverPlaylistTrack>();

            try
            {
                // The previous and next limits come from the server reply, so until one arrives
                // the list stays empty and rejects keep accumulating.
                if (LastRequest != null)
                {
                    try
                    {
                        // Each reject is sent with the Previous playback status, the Rejected
                        // request status and its own rejection message id.
                        foreach (var track in Rejects)
                        {
                            playList.Add(new DiscoverPlaylistTrack(track.TrackId,
                                                                   track.Reference,
                                                                   String.Empty,
                                                                   String.Empty,
                                                                   String.Empty,
                                                                   track.Duration,
                                                                   String.Empty,
                                                                   track.Era,
                                                                   track.Rating,
                                                                   String.Empty,
                                                                   String.Empty,
                                                                   track.OrderIndex,
                                                                   DateTime.Parse("01/01/1990 00:00:00"),
                                                                   TrackPlaybackStatus.Previous,
                                                                   TrackRequestStatus.Rejected,
                                                                   track.ChannelTrackRequestId,
                                                                   track.TrackRejectionMessageId,
                                                                   0, 0, track.GenreId, track.TempoId, null)
                                );
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(channelIndex, "Error Creating Rejects " + ex, LogMode.Error, SourceThread.Player);
                    }
                    finally
                    {
                        // Runs whether or not the loop succeeded, so each reject is built into at
                        // most one snapshot.
                        ClearRejects();
                    }

                    // History is added unless jukeboxSubmitPreviousOnChangeTrack is set and this
                    // call is not for a track change.
                    var addCurrent = false;

                    if (onTrackChanged)
                    {
                        addCurrent = true;
                    }

                    if (!jukeboxSubmitPreviousOnChangeTrack)
                    {
                        addCurrent = true;
                    }

                    if (addCurrent)
                    {
                        // Skips the newest history entry and walks backwards from the one before
                        // it. With Count 4 and a limit of 3, it reads indices 2, 1 and 0. With
                        // Count 2, it reads only index 0 and then breaks at i = 1. The result is
                        // at most min(limit, Count - 1) entries.
                        for (var i = 0; i < LastRequest.MaxNumberOfPreviousTracks; i++)
                        {
                            if (playerMusicHistory.Items.Count <= (i + 1))
                            {
                                break;
                            }

                            var item = playerMusicHistory.Items[playerMusicHistory.Items.Count - 2 - i];

                            if (item != null)
                            {
                                // This tests the current media and not the history item, so while
                                // the current item's genre is "SILENCE", no history entries are
                                // added.
                                if (playerCurrentMedia.Genre1 != "SILENCE")
                                {
                                    int intTrackId;
                                    // The check parses the history item's Reference, so a
                                    // non-numeric reference skips only that item.
                                    if (Int32.TryParse(item.Reference, out intTrackId))
                                    {

                                        playList.Add(new DiscoverPlaylistTrack(Convert.ToInt64(item.TrackId),
                                            Convert.ToInt32(item.Reference),
                                            String.Empty,
                                            String.Empty,
                                            String.Empty, 
                                            Convert.ToInt32(item.DurationInSeconds),
                                            String.Empty,
                                            item.Era,
                                            0,
                                            String.Empty,
                                            String.Empty,
                                            0,
                                            DateTime.SpecifyKind(item.DateTimePlayed, DateTimeKind.Utc),
                                            TrackPlaybackStatus.Previous,
                                            item.TrackRequestStatusId,
                                            item.ChannelTrackRequestId,
                                            TrackRejectionMessage.NotApplicable,
                                            0, 0, 0, 0, null));
                                    }
                                }
                            }
                        }
                    }

                    // Changes the caller's PlayItem: non-SILENCE media gets Reference "0", so it
                    // always passes the parse below and is sent with reference 0. SILENCE media is
                    // sent only if its own Reference is numeric.
                    if (!String.IsNullOrEmpty(playerCurrentMedia.TrackId))
                    {
                        if (playerCurrentMedia.Genre1 != "SILENCE")
                        {
                            playerCurrentMedia.Reference = "0";
                        }
                    
                        int intTrackId;
                        if (Int32.TryParse(playerCurrentMedia.Reference, out intTrackId))
                        {

                            playList.Add(new DiscoverPlaylistTrack(Convert.ToInt64(playerCurrentMedia.TrackId), 
                                Convert.ToInt32(playerCurrentMedia.Reference), 
                                String.Empty, 
                                String.Empty, 
                                String.Empty,
                                Convert.ToInt32(playerCurrentMedia.DurationInSeconds),
                                String.Empty, 
                                playerCurrentMedia.Era, 
                                0, 
                                String.Empty, 
                                String.Empty, 0,
                                DateTime.SpecifyKind(playerCurrentMedia.DateTimePlayed, DateTimeKind.Utc),
                                TrackPlaybackStatus.Now,
                                playerCurrentMedia.TrackRequestStatusId,
                                playerCurrentMedia.ChannelTrackRequestId,
                                TrackRejectionMessage.NotApplicable,
                                0, 0, 0, 0, null));
                            
                        }
                    }


                    // Projected play times accumulate from the current track. If the current track
                    // has 180 s and two requests have 200 s and 240 s, the requests start 180 s
                    // and 380 s after DateTimePlayed, and the first playlist item starts 620 s
                    // after it.
                    var sumDuration = playerCurrentMedia.DurationInSeconds;
                    var requestCount = 0;

                    // When suspended, which happens whenever Enabled is false, queued requests are
                    // left out and requestCount stays 0.
                    if (interactionLevel != ZoneInteractivityLevel.SuspendedByUserOnPlayer)
                    {
                        foreach (var item in Requests.Items)
                        {
                            if (playerCurrentMedia.Genre1 != "SILENCE")
                            {
                                int intTrackId;
                                if (Int32.TryParse(item.Reference, out intTrackId))
                                {
                                    playList.Add(new DiscoverPlaylistTrack(Convert.ToInt64(item.TrackId),
                                        Convert.ToInt32(item.Reference), 
                                        String.Empty,
                                        String.Empty,
                                        String.Empty,
                                        Convert.ToInt32(item.DurationInSeconds),
                                        String.Empty, 
                                        item.Era, 0, 
                                        String.Empty, 
                                        String.Empty, 0,
                                        DateTime.SpecifyKind(playerCurrentMedia.DateTimePlayed.AddSeconds(sumDuration), DateTimeKind.Utc),
                                        TrackPlaybackStatus.Next,
                                        item.TrackRequestStatusId,
                                        item.ChannelTrackRequestId,
                                        TrackRejectionMessage.NotApplicable,
                                        0, 0, 0, 0, null));
                                }
                            }

                            // Duration and count advance even when the item was not listed,
                            // whether because of SILENCE or a non-numeric Reference.
                            sumDuration += item.DurationInSeconds;
                            requestCount++;
                        }
                    }

                    var nextTrack = 1;

                    // The window starts at PlayIndex + 1 and spans MaxNumberOfNextTracks indices,
                    // but the loop also stops once requests plus added items reach that limit.
                    // With a limit of 5 and 2 requests, at most 3 playlist items are added.
                    // Disabled items inside the window are not replaced from beyond it.
                    for (var i = (playerMusicPlaylist.PlayIndex + nextTrack); i < (playerMusicPlaylist.PlayIndex + LastRequest.MaxNumberOfNextTracks + nextTrack); i++)
                    {
                        if (requestCount >= LastRequest.MaxNumberOfNextTracks)
                        {
                            break;
                        }

                        // Indices past the end of the playlist are ignored; there is no
                        // wrap-around.
                        if (i < playerMusicPlaylist.Items.Count)
                        {
                            var item = playerMusicPlaylist.Items[i];

                            if (item.Enabled)
                            {
                                int trackId;
                                if (Int32.TryParse(item.Reference, out trackId))
                                {
                                    playList.Add(new DiscoverPlaylistTrack(Convert.ToInt64(item.TrackId),
                                        Convert.ToInt32(item.Reference),
                                        String.Empty,
                                        String.Empty,
                                        String.Empty,
                                        Convert.ToInt32(item.DurationInSeconds),
                                        String.Empty, 
                                        item.Era, 
                                        0, 
                                        String.Empty, 
                                        String.Empty, 0,
                                        DateTime.SpecifyKind(playerCurrentMedia.DateTimePlayed.AddSeconds(sumDuration), DateTimeKind.Utc),
                                        TrackPlaybackStatus.Next,
                                        TrackRequestStatus.Profiled,
                                        item.ChannelTrackRequestId,
                                        TrackRejectionMessage.NotApplicable,
                                        0, 0, 0, 0, null));
                                }
                                // Enabled items count toward the limit and the projected time even
                                // when a non-numeric Reference kept them out of the list.
                                sumDuration += item.DurationInSeconds;
                                requestCount++;
                            }
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "Error Creating Snapshot Playlist " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }

            return playList;
        }

        /// <summary>
        /// Returns true only when both snapshots and a prior server reply exist, the lists have the
        /// same non-zero length, and the zone, playlist and compared track fields match. Any
        /// exception counts as a difference.
        /// </summary>
        private bool IsSnapshotSameAsPrevious(MusicZonePlaylistSnapshot snapShot)
        {
            try
            {
                if (snapShot == null)
                {
                    return false;
                }

                if (this.ZoneSnapshot == null)
                {
                    return false;
                }

                // GetMusicZoneRequestThread builds on LastMusicRequest, so without it a full
                // submission has to be forced.
                if (this.LastMusicRequest == null)
                {
                    return false;
                }

                if (snapShot.SnapshotMusicZone == null || snapShot.SnapshotPlaylist == null || snapShot.SnapshotTracks == null)
                {
                    return false;
                }

                if (this.ZoneSnapshot.SnapshotMusicZone == null || this.ZoneSnapshot.SnapshotPlaylist == null || this.ZoneSnapshot.SnapshotTracks == null)
                {
                    return false;
                }

                if (this.LastMusicRequest.RequestMusicZone == null)
                {
                    return false;
                }

                if (snapShot.SnapshotTracks.Count == 0 || this.ZoneSnapshot.SnapshotTracks.Count == 0 || snapShot.SnapshotTracks.Count != this.ZoneSnapshot.SnapshotTracks.Count)
                {
                    return false;
                }

                if (snapShot.SnapshotMusicZone.ZoneId != this.ZoneSnapshot.SnapshotMusicZone.ZoneId)
                {
                    return false;
                }

                if (snapShot.SnapshotMusicZone.ZoneInteractivityLevelId != this.ZoneSnapshot.SnapshotMusicZone.ZoneInteractivityLevelId)
                {
                    return false;
                }

                if (snapShot.SnapshotPlaylist.PlaylistId != this.ZoneSnapshot.SnapshotPlaylist.PlaylistId)
                {
                    return false;
                }

                if (snapShot.SnapshotPlaylist.PlaylistName != this.ZoneSnapshot.SnapshotPlaylist.PlaylistName)
                {
                    return false;
                }

                if (snapShot.SnapshotPlaylist.ProfileTypeId != this.ZoneSnapshot.SnapshotPlaylist.ProfileTypeId)
                {
                    return false;
                }

                // Compares positions 0 through Count - 2; with 3 tracks only indices 0 and 1 are
                // checked.
                for (var i = 0; i < snapShot.SnapshotTracks.Count - 1; i++)
                {
                    var trackA = snapShot.SnapshotTracks[i];
                    var trackB = ZoneSnapshot.SnapshotTracks[i];

                    if (trackA == null || trackB == null)
                    {
                        return false;
                    }

                    if (trackA.TrackId != trackB.TrackId)
                    {
                        return false;
                    }

                    if (trackA.Reference != trackB.Reference)
                    {
                        return false;
                    }

                    if (trackA.Playtime != trackB.Playtime)
                    {
                        return false;
                    }

                    if (trackA.TrackPlaybackStatusId != trackB.TrackPlaybackStatusId)
                    {
                        return false;
                    }

                    if (trackA.TrackRequestStatusId != trackB.TrackRequestStatusId)
                    {
                        return false;
                    }

                    if (trackA.ChannelTrackRequestId != trackB.ChannelTrackRequestId)
                    {
                        return false;
                    }

                    if (trackA.TrackRejectionMessageId != trackB.TrackRejectionMessageId)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (snapShot != null)
                {
                    if (snapShot.SnapshotMusicZone != null)
                    {
                        LogWriter.WriteLine(snapShot.SnapshotMusicZone.ZoneId, "Error Comparing Snapshot " + ex, LogMode.Error, SourceThread.Player);
                    }
                }

                return false;
            }

            return true;
        }

        #endregion

        #region Events

        public delegate void MusicZoneRequestEventHandler(object sender, JukeboxEventArgs e);
        public event MusicZoneRequestEventHandler MusicZoneRequestEvent;
        /// <summary>
        /// Runs on the worker thread that received the reply, with a null sender, so handlers run
        /// off the caller's thread.
        /// </summary>
        public void OnMusicZoneRequest(MusicZoneRequest request)
        {

            //Raise Event
            if (MusicZoneRequestEvent == null)
            {
                return;
            }

            MusicZoneRequestEvent(null, new JukeboxEventArgs(request));
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Besides its stored value, this sets the interactivity level that CreateSnapshot reports.
        /// It does not affect NextPlay.
        /// </summary>
        public bool Enabled
        {
            get { return ProcessRequests; }
            set { ProcessRequests = value; }
        }

        public int SnapshotTimer
        {
            get { return SubmitSnapshotTimer; }
            set { SubmitSnapshotTimer = value; }
        }

        /// <summary>
        /// Returns the live queue object. ClearRequests replaces it, so a reference held across
        /// that call still points to the discarded playlist.
        /// </summary>
        public Playlist Requests
        {
            get
            {
                return JukeboxPlaylistQueue;
            }
        }

        public List<TrackRequest> Rejects
        {
            get
            {
                return JukeboxRejects;
            }
        }

        #endregion


        #region Processing Methods
        /// <summary>
        /// Replaces the list instead of emptying it, so a list obtained earlier from Rejects keeps
        /// its items.
        /// </summary>
        public void ClearRejects()
        {
            JukeboxRejects = new List<TrackRequest>();
        }

        /// <summary>
        /// Walks from the last index to the first so that each removal leaves the lower indices
        /// valid. Every item becomes a reject, and the finally block installs a fresh empty queue
        /// even if a removal throws.
        /// </summary>
        public void ClearRequests()
        {
            lock (JukeboxPlaylistLock)
            {
                try
                {
                    for (var i = JukeboxPlaylistQueue.Items.Count - 1; i != -1; i--)
                    {
                        RemoveRequest(i);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine("ClearRequests Error " + ex, LogMode.Error, SourceThread.Player);
                }
                finally
                {
                    JukeboxPlaylistQueue = new Playlist(RootDirectory);
                }
            }
        }

        /// <summary>
        /// Records the item as a UserRejected reject, then removes it. Removal sits in finally, so
        /// an item whose TrackId or Reference fails to convert is still removed, just without a
        /// reject.
        /// </summary>
        public void RemoveRequest(int index)
        {
            lock (JukeboxPlaylistLock)
            {
                try
                {
                    var item = JukeboxPlaylistQueue.Items[index];
                    JukeboxRejects.Add(new TrackRequest(Convert.ToInt32(item.TrackId),
                            Convert.ToInt32(item.Reference),
                            item.Artist,
                            item.Title,
                            item.Genre1,
                            item.DurationInSeconds,
                            item.Bpm.ToString(),
                            item.Era, 0,
                            string.Empty,
                            String.Empty, 
                            0,
                            ApplicationSource.Unknown,
                            item.ChannelTrackRequestId,
                            TrackRejectionMessage.UserRejected, 0
                        ));
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine("RemoveRequest Error " + ex, LogMode.Error, SourceThread.Player);
                }
                finally
                {
                    JukeboxPlaylistQueue.Remove(index);
                }
            }
        }


        /// <summary>
        /// Dequeues the front request, or returns null when the queue is empty.
        /// </summary>
        public PlayItem NextPlay()
        {
            lock (this.JukeboxPlaylistLock)
            {
                if (this.JukeboxPlaylistQueue.Count >= 1)
                {
                    var item = JukeboxPlaylistQueue.Items[0];
                    JukeboxPlaylistQueue.Remove(0);
                    return item;
                }
                return null;
            }
        }
        #endregion

        #region Server Communication
        public MusicZoneRequest LastRequest
        {
            get
            {
                return LastMusicRequest;
            }
        }

        /// <summary>
        /// Before the first reply this gives 60; after it, the server's poll interval.
        /// </summary>
        public int PushSnapshotInSeconds
        {
            get
            {
                if (this.LastMusicRequest == null)
                {
                    return DefaultSnapshotTimeout;
                }

                return this.LastMusicRequest.ZoneSnapshotPollInterval;
            }
        }

        /// <summary>
        /// Ignores the call while a worker is running or when the zone id is 0. Otherwise it
        /// replaces any earlier worker and starts one that either fetches requests or submits the
        /// snapshot.
        /// </summary>
        public void SubmitSnapshot(MusicZonePlaylistSnapshot snapShot)
        {
            try
            {
                if (this.SubmitInProgress)
                {
                    return;
                }

                if (snapShot.SnapshotMusicZone.ZoneId == 0)
                {
                    return;
                }

                if (this.RequestThread != null)
                {
                    this.RequestThread.Abort();
                    this.RequestThread = null;
                }

                // Must run before ZoneSnapshot is overwritten, because the comparison reads the
                // previous snapshot from that field.
                var comparedTrue = IsSnapshotSameAsPrevious(snapShot);

                this.ZoneSnapshot = snapShot;

                if (comparedTrue)
                {
                    LogWriter.WriteLine("Discover Music, getting music requests.", LogMode.Verbose, SourceThread.Player);
                    this.RequestThread = new Thread(GetMusicZoneRequestThread);
                }
                else
                {
                    LogWriter.WriteLine("Discover Music, submitting snapshot.", LogMode.Verbose, SourceThread.Player);
                    this.RequestThread = new Thread(SubmitSnapshotThread); 
                }

                // The thread name includes the zone number.
                this.RequestThread.Name = "Jukebox" + snapShot.SnapshotMusicZone.ZoneNo;
                this.RequestThread.Start();
                // Yields the rest of the time slice so the new worker can get started.
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("PlayerJukebox Error Requesting Snapshot " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Sends the ZoneSnapshot field as it stands when the thread runs, stores the reply and
        /// raises the event. An abort is swallowed without logging, and SubmitInProgress is cleared
        /// on every exit.
        /// </summary>
        private void SubmitSnapshotThread()
        {
            try
            {
                this.SubmitInProgress = true;
                var request = ServerConnection.SubmitMusiczonePlaylistSnapshot(ZoneSnapshot.SnapshotMusicZone.ZoneId, ZoneSnapshot);
                LastMusicRequest = request;
                
                OnMusicZoneRequest(request);
            }
            catch(ThreadAbortException)
            {
                // do not report as error
            }
            catch (Exception ex)
            {
                // Clearing the stored snapshot makes the next comparison false, so the next call
                // resends the full snapshot.
                ZoneSnapshot = null;
                LogWriter.WriteLine("PlayerJukebox Error Submitting Snapshot " + ex, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                this.SubmitInProgress = false;
            }
        }

        /// <summary>
        /// Fetches only the track requests for ChannelId and wraps them in a new MusicZoneRequest.
        /// That request reuses the zone, poll interval and track limits from the previous reply,
        /// with ErrorCode.NotApplicable. It is reached only after IsSnapshotSameAsPrevious has
        /// confirmed that LastMusicRequest is not null.
        /// </summary>
        private void GetMusicZoneRequestThread()
        {
            try
            {
                this.SubmitInProgress = true;
                var requests = ServerConnection.GetMusiczoneTrackRequests(ChannelId);

                var request = new MusicZoneRequest(LastMusicRequest.RequestMusicZone,
                    requests,
                    LastMusicRequest.ZoneSnapshotPollInterval,
                    ErrorCode.NotApplicable,
                    LastMusicRequest.MaxNumberOfNextTracks,
                    LastMusicRequest.MaxNumberOfPreviousTracks);

                LastMusicRequest = request;

                OnMusicZoneRequest(request);
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                ZoneSnapshot = null;
                LogWriter.WriteLine("PlayerJukebox Error Getting Music Zone Request " + ex, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                this.SubmitInProgress = false;
            }
        }
        #endregion
    }
}
