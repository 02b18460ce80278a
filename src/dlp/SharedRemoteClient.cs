/*
 * Keeps a remote controller in step with one chosen player channel over its web API, and finds
 * players on the local network. Start creates the API client and launches two background threads.
 * NetworkScan probes the usable addresses of each local IPv4 network whenever NetworkScanEnabled
 * is set, and fills RemotePlayers through AddPlayerByIp. ConnectionThread polls the selected
 * player every two seconds. SetConnection chooses the base URL and channel that ConnectionThread
 * watches; when either changes, the cached playlists and status are cleared and reloaded. Commands
 * queued by RequestCommand wait in one shared slot and are sent by the polling thread after each
 * status read, and results reach the interface only through the events, each raised with a null
 * sender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.device;
using com.torrino.drawing;
using com.torrino.player;
using com.torrino.remote;
using com.torrino.web;

namespace com.torrino.dlp
{

    /// <summary>
    /// Carries one text message describing progress.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string Msg) {
            Message = Msg;
        }
        public string Message { get; set; }
    }

    /// <summary>
    /// Holds the state and threads for watching a remote player; the public lists and LastStatus
    /// are replaced by the polling thread and read by event handlers.
    /// </summary>
    public class SharedRemoteClient
    {
        /// <summary>
        /// Source of the API key given to the RemoteControl client built in Start.
        /// </summary>
        private readonly GeneralConfiguration _appSettings;
        private WebApiClientConnectionSettings _connectionSettings;
        private Thread _networkScanThread;
        /// <summary>
        /// Last Refresh counter seen in the player status; a different value from the player, or a
        /// reset to zero on a new connection, makes the polling thread reload the current playlist.
        /// </summary>
        private long _refreshTimeIndex;
        private Thread _remoteThread;
        /// <summary>
        /// Incremented by each Start and appended to the thread names, so threads from a later
        /// Start can be told apart from earlier ones; CheckRunning restarts reuse the current
        /// number.
        /// </summary>
        private int _threadGeneration;
        /// <summary>
        /// Single pending-command slot shared by RequestCommand on the caller's thread and
        /// CheckCommands on the polling thread, guarded by its CommandLock; it starts as None, so
        /// nothing is sent until a request arrives.
        /// </summary>
        private ChannelCommand _channelCommand = new ChannelCommand(PlayerCommands.None, new object());
        private readonly object _lockResetObject = new object();
        /// <summary>
        /// Pause after a failed poll, longer than the normal 2000 ms interval, so a failing player
        /// is retried less often.
        /// </summary>
        private readonly int _threadErrorSleepInMilliseconds = 5000;
        private readonly int _threadSleepInMilliseconds = 2000;
        /// <summary>
        /// File name, without extension, of the track last seen playing; because it starts empty,
        /// the first status with a named track triggers an artwork download.
        /// </summary>
        private string _trackRefNow = "";

        /// <summary>Creates a version listen to remote changes in the profile and server device.</summary>
        public SharedRemoteClient(GeneralConfiguration config)
        {
            // All lists start empty rather than null, so the Count checks in ConnectionThread and
            // in event handlers work before the first poll.
            PlaylistNameNow = "";
            RemoteEventZonePlaylist = new List<ZonePlaylist>();
            RemoteUserZonePlaylist = new List<ZonePlaylist>();
            RemoteTimetableZonePlaylist = new List<ZonePlaylist>();
            RemotePlaylist = new List<PlayItemBase>();
            RemoteAdvertPlaylist = new List<PlayItemBase>();
            LastStatus = new ChannelStatus();

            _appSettings = config;
            // Loads saved connections immediately, so RemotePlayers is filled and listeners are
            // notified before any scan runs.
            ClearPlayers();
        }

        /// <summary>Reload the saved player connections.</summary>
        private void ClearPlayers() {
            RemotePlayers = new List<PlayerConnection>();
            // Replaces the list with what LoadPlayerConnection reads from the application path,
            // the same location SetConnection saves to.
            RemotePlayers = RemoteUtils.LoadPlayerConnection(DLP.GeneralSettings.ApplicationPath);
            // Listeners rebuild their player list from RemotePlayers.
            OnNetworkScanChanged(new EventArgs());
        }

        /// <summary>Remote access to the remote player.</summary>
        public WebApiRemoteControl RemoteControl { get; private set; }


        /// <summary>remote Ip address.url.</summary>
        public string RemoteConnectionString { get; set; }

        /// <summary>remote player channel index</summary>
        public int RemoteConnectionChannelIndex { get; set; }

        /// <summary>remote player connection.</summary>
        public PlayerConnection RemoteConnection { get; set; }

        /// <summary>Playlist name being played on the player.</summary>
        public string PlaylistNameNow { get; set; }

        /// <summary>Playlist of events from the player.</summary>
        public List<ZonePlaylist> RemoteEventZonePlaylist { get; set; }

        /// <summary>Playlist of user saved playlists from the player.</summary>
        public List<ZonePlaylist> RemoteUserZonePlaylist { get; set; }

        /// <summary>Playlist of timetables(rotas) for the player.</summary>
        public List<ZonePlaylist> RemoteTimetableZonePlaylist { get; set; }

        /// <summary> List of player connections on the network</summary>
        public List<PlayerConnection> RemotePlayers { get; set; }

        /// <summary>Playlist to from the player.</summary>
        public List<PlayItemBase> RemotePlaylist { get; set; }

        /// <summary>Advert Playlist to from the player.</summary>
        public List<PlayItemBase> RemoteAdvertPlaylist { get; set; }

        /// <summary> Last status from the player.</summary>
        public ChannelStatus LastStatus { get; private set; }

        /// <summary>Control the network scanning indicator.</summary>
        public bool NetworkScanEnabled { get; set; }

        /// <summary>Clear so no network scan is done.</summary>
        public bool ClearNetworkScan { get; set; }

        /// <summary>
        /// Derives the player's platform from the second dot-separated part of
        /// RemoteConnection.Version; for example "4.2.0" splits so that segments[1] is "2", which
        /// gives Android. A missing connection, an empty version, or any other value in that
        /// position gives Unknown.
        /// </summary>
        public SupportedPlatforms CurrentPlatform {
            get {
                if (RemoteConnection == null) return SupportedPlatforms.Unknown;
                if (string.IsNullOrEmpty(RemoteConnection.Version)) return SupportedPlatforms.Unknown;

                // A version with no dot is padded so the whole string sits at index 1; for example
                // "3" becomes {"", "3"} and gives Ios.
                var segments = RemoteConnection.Version.Contains(".")
                                            ? RemoteConnection.Version.Split('.')
                                            : new[] { "", RemoteConnection.Version };

                switch (segments[1]) {
                    case "1":
                        return SupportedPlatforms.Windows;
                    case "2":
                        return SupportedPlatforms.Android;
                    case "3":
                        return SupportedPlatforms.Ios;
                    case "4":
                        return SupportedPlatforms.Linux;
                    case "5":
                        return SupportedPlatforms.Osx;
                    default:
                        return SupportedPlatforms.Unknown;
                }
            }
        }

        /// <summary>
        /// Find the configured network from the selected connection
        /// </summary>
        /// <param name="connection">playerconnection containing the IP addresses</param>
        /// <returns>localized IP connection or default if not found</returns>
        private string FindNetwork(PlayerConnectionIndex connection) {
            // Returns the first entry of connection.Network whose host is on the same network as a
            // local IP address. Local addresses form the outer loop, so the first local address
            // with any match decides; if nothing matches it falls back to Network[0].
            try {
                var addresses = NetworkDevice.GetIpAddress(false);
                foreach (string address in addresses) {
                    foreach (string network in connection.Network) {
                        var url = network.Substring("http://".Length).Split(':');
                        if (NetworkDevice.CheckSameNetwork(address, url[0], string.Empty)) return network;
                    }
                }
                // Network[0] throws when the list is empty, and that case also lands in the catch.
                return connection.Network[0];
            } catch (Exception ex) {
                LogWriter.WriteLine("FindNetwork " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
                // An empty result leaves ConnectionThread idling, because it skips polling while
                // RemoteConnectionString is empty.
                return string.Empty;
            }
        }

        /// <summary>Connection to remote player.</summary>
        public PlayerConnectionIndex SelectedConnection { get; set; }

        /// <summary>Set the remote connection as the player to become the remote controller</summary>
        public void SetConnection(PlayerConnectionIndex connection) {
            // The new URL and channel take effect on the polling thread's next pass. It sees them
            // differ from RemoteControl.BaseUrl and RemoteConnectionChannelIndex, then clears and
            // reloads all cached data.
            try {
                string connectionString = FindNetwork(connection);
                RemoteConnection = connection;
                SelectedConnection = connection;
                RemoteConnectionString = connectionString;
                // A connection without channel data falls back to channel 1; otherwise its Index,
                // the one-based channel position built in PlayerConnectionIndexRecords, becomes
                // the global channel.
                if (connection.Channels == null) DLP.ChannelIndex = 1;
                else DLP.ChannelIndex = connection.Index;
                // Saving here lets ClearPlayers load this connection again at the next
                // construction.
                RemoteUtils.SavePlayerConnection(DLP.GeneralSettings.ApplicationPath, connection);
            } catch (Exception ex) {
                LogWriter.WriteLine("SetConnection " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Event when a notification message is raised.</summary>       
        public event NotifyUser NotifyUserEvent;

        public void OnNotifyUser(string message) {
            // Raised by ConnectionThread with the exception message whenever a poll fails.
            if (NotifyUserEvent != null) NotifyUserEvent(null, message);
        }

        /// <summary>Event when the player status is raised.</summary>       
        public event StatusUpdated StatusUpdatedEvent;

        public void OnStatusUpdated(ChannelStatus e) {
            // Stored before the event is raised, so handlers reading LastStatus see the same
            // status they were passed.
            LastStatus = e;
            if (StatusUpdatedEvent != null) StatusUpdatedEvent(null, e);
        }

        /// <summary>Event when artwork has been downloaded is raised.</summary>       
        public event ArtworkDownloaded ArtworkDownloadedEvent;

        public void OnArtworkDownloaded(EventArgs e) {
            if (ArtworkDownloadedEvent != null) ArtworkDownloadedEvent(null, e);
        }

        /// <summary>Event when the playlist changes </summary>       
        public event PlaylistChanged PlaylistChangedEvent;

        public void OnPlaylistChanged(PlaylistEventArgs e) {
            if (PlaylistChangedEvent != null) PlaylistChangedEvent(null, e);
        }

        /// <summary>Event when the current playlist has loaded</summary>       
        public event CurrentPlaylistLoaded CurrentPlaylistLoadedEvent;

        public void OnCurrentPlaylistLoaded(PlaylistEventArgs e) {
            if (CurrentPlaylistLoadedEvent != null) CurrentPlaylistLoadedEvent(null, e);
        }

        /// <summary>Event when the advert playlist has loaded</summary>       
        public event AdvertPlaylistLoaded AdvertPlaylistLoadedEvent;

        public void OnAdvertPlaylistLoaded(PlaylistEventArgs e) {
            if (AdvertPlaylistLoadedEvent != null) AdvertPlaylistLoadedEvent(null, e);
        }

        /// <summary>Event when the playlist changes remotely so need to update the interface appropriately</summary>       
        public event CurrentPlaylistChanged CurrentPlaylistChangedEvent;

        public void OnCurrentPlaylistChanged(PlaylistEventArgs e) {
            if (CurrentPlaylistChangedEvent != null) CurrentPlaylistChangedEvent(null, e);
        }


        /// <summary>Event when the list of players found on the network changes</summary>       
        public event NetworkScanChanged NetworkScanChangedEvent;

        public void OnNetworkScanChanged(EventArgs e) {
            // Raised after loading saved players, after removing one, and each time a probe adds a
            // new player; handlers run on whichever thread raised it, which may be a scan probe
            // thread.
            if (NetworkScanChangedEvent != null) {
                NetworkScanChangedEvent(null, e);
            }
        }

        /// <summary>Event when a player connection is selected</summary>       
        public event NetworkSelectedChanged NetworkSelectedEvent;

        public void OnNetworkSelected(EventArgs e) {
            // Raised by ConnectionThread at the end of a reset, once the cached lists have been
            // emptied.
            if (NetworkSelectedEvent != null) NetworkSelectedEvent(null, e);
        }

        /// <summary>Check the command and remote threads are running.</summary>
        /// <param name="settings">Rest interface settings</param>
        public void CheckRunning(WebApiClientConnectionSettings settings) {
            // Restarts only the threads that have ended, for example after NetworkScan exits
            // because no local address was found. Start must have run first; before that the
            // thread fields are null, the IsAlive check throws, and the error is only logged.
            try {
                _connectionSettings = settings;
                if (!_networkScanThread.IsAlive) StartNetwork();
                if (!_remoteThread.IsAlive) StartController();
            } catch (Exception ex) {
                LogWriter.WriteLine("CheckRunning " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Starts the remote threads.</summary>
        /// <param name="settings">Rest interface settings</param>
        public void Start(WebApiClientConnectionSettings settings) {
            try {
                // Bumped before the threads are created, so their names carry the new number.
                _threadGeneration++;
                _connectionSettings = settings;
                // ConnectionThread uses the client built here. Its base URL is left for
                // ConnectionThread to set from RemoteConnectionString, and its API key is later
                // replaced by the connection's AuthCode.
                RemoteControl = new WebApiRemoteControl(new WebApiClientConnectionSettings {
                    WebServiceMode = WebClientMode.HttpRequest,
                    ApiKey = _appSettings.HttpdAuthorisationNumber,
                    TimeoutInMilliSeconds = 500000
                }, SourceThread.RemoteClient);
                // Starts the network scan thread first, then the polling thread; each start aborts
                // any thread already held in its field.
                StartNetwork();
                StartController();

            } catch (Exception ex) {
                LogWriter.WriteLine("ServerDaemon " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Starts the network discovery</summary>
        private void StartNetwork() {
            try {
                if (_networkScanThread != null) {
                    // Abort raises ThreadAbortException inside NetworkScan, whose catch ends the
                    // loop, so the field tracks one scan thread at a time.
                    _networkScanThread.Abort();
                    _networkScanThread = null;
                }

                _networkScanThread = new Thread(NetworkScan) {
                    Name = "RemoteNetworkDiscovery" + _threadGeneration,
                    Priority = ThreadPriority.Normal
                };
                _networkScanThread.Start();
                // Yields the rest of the time slice so the new thread can begin running.
                Thread.Sleep(0);

            } catch (Exception ex) {
                LogWriter.WriteLine("StartNetwork " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Starts the remote command thread</summary>
        private void StartController() {
            try {
                if (_remoteThread != null) {
                    // Abort lands in ConnectionThread's ThreadAbortException catch, which ends its
                    // loop before the replacement starts polling.
                    _remoteThread.Abort();
                    _remoteThread = null;
                }

                _remoteThread = new Thread(ConnectionThread) {
                    Name = "RemoteController" + _threadGeneration,
                    Priority = ThreadPriority.Normal
                };
                _remoteThread.Start();
                Thread.Sleep(0);
            } catch (Exception ex) {
                LogWriter.WriteLine("StartController " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Stops all remote threads</summary>
        public void Stop() {
            // Aborts the polling thread and then the scan thread; probe threads already started by
            // a scan are not tracked here and run until their request finishes.
            try {
                if (_remoteThread != null) {
                    _remoteThread.Abort();
                    _remoteThread = null;
                }
                if (_networkScanThread != null) {
                    _networkScanThread.Abort();
                    _networkScanThread = null;
                }
            } catch (Exception ex) {
                LogWriter.WriteLine("ServerDaemon " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Remote discovery and command thread</summary>
        private void ConnectionThread() {
            // Each new polling thread resets the global channel to 1, overriding any channel
            // chosen by an earlier SetConnection.
            DLP.ChannelIndex = 1;
            // Runs until the application shutdown flag is set or the thread is aborted.
            while (!GLOBAL.MODE_SHUTDOWN_APP) {
                try {
                    // A client in BroadcastClientMode ends this thread at once; CheckRunning
                    // starts it again on its next call.
                    if (DLP.AppMode == DLP.OperatingMode.BroadcastClientMode) {
                        LogWriter.WriteLine("Remote client started in wrong Mode", LogMode.Wtf, SourceThread.RemoteClient);
                        break;
                    }

                    // With no player selected there is nothing to poll, so it checks again every
                    // 2000 ms.
                    if (string.IsNullOrEmpty(RemoteConnectionString)) {
                        Thread.Sleep(_threadSleepInMilliseconds);
                        continue;
                    }

                    // The non-short-circuit | evaluates both comparisons, and either a new base
                    // URL or a new channel triggers the reset.
                    if (RemoteControl.BaseUrl != RemoteConnectionString | DLP.ChannelIndex != RemoteConnectionChannelIndex) {
                        RemoteControl.BaseUrl = RemoteConnectionString;
                        // Relies on RemoteConnection having been set together with
                        // RemoteConnectionString, as SetConnection does.
                        RemoteControl.AppSettings.ApiKey = RemoteConnection.AuthCode;
                        RemoteConnectionChannelIndex = DLP.ChannelIndex;
                        // Emptying the cached lists and raising the load events clears the
                        // interface, and the empty lists make the reload block below fetch every
                        // list again.
                        RemoteEventZonePlaylist = new List<ZonePlaylist>();
                        OnPlaylistChanged(new PlaylistEventArgs());
                        RemoteUserZonePlaylist = new List<ZonePlaylist>();
                        OnPlaylistChanged(new PlaylistEventArgs());
                        RemoteTimetableZonePlaylist = new List<ZonePlaylist>();
                        RemotePlaylist = new List<PlayItemBase>();
                        OnCurrentPlaylistLoaded(new PlaylistEventArgs());
                        RemoteAdvertPlaylist = new List<PlayItemBase>();
                        OnAdvertPlaylistLoaded(new PlaylistEventArgs());
                        LastStatus = new ChannelStatus();
                        OnStatusUpdated(LastStatus);
                        // Zero makes a Refresh value from the new player read as a change, so the
                        // reload below normally runs on this same pass.
                        _refreshTimeIndex = 0L;
                        OnNetworkSelected(new EventArgs());
                    }

                    // One status request per pass; its now-playing file and its Refresh counter
                    // drive the artwork and playlist steps that follow.
                    var status = RemoteControl.GetMusicZoneStatus(DLP.ChannelIndex);
                    // Keeps only the bare file name; for example, a path ending in song.mp3 gives
                    // "song", the key used to look up and save track artwork.
                    var trackRefNow = Path.GetFileNameWithoutExtension(status.NowPlaying.FileName);
                    if (_trackRefNow != trackRefNow) {
                        _trackRefNow = trackRefNow;
                        DownloadArtwork(trackRefNow);
                    }

                    // The status event is raised on every pass, after any new track artwork has
                    // been fetched.
                    OnStatusUpdated(status);
                    // A queued command stays pending until a pass reaches this point, so it waits
                    // up to one poll interval, and longer while status requests fail.
                    CheckCommands();

                    // Reloads when the player reports a different playlist name or a different
                    // Refresh counter. The name and counter are stored only after the reload
                    // succeeds, so a failed reload is retried on the next pass.
                    if (!status.Playlist.Equals(PlaylistNameNow) | !_refreshTimeIndex.Equals(status.Refresh)) {
                        // The event, user, timetable and advert lists are fetched only while
                        // empty, normally once per connection or channel since the reset above
                        // empties them; an empty reply is fetched again at the next change.
                        if (RemoteEventZonePlaylist.Count == 0) {
                            RemoteEventZonePlaylist = RemoteControl.GetMusicZonePlaylists(DLP.ChannelIndex);
                            foreach (var event_portal in RemoteEventZonePlaylist) {
                                var refName = string.Empty;
                                var fileName = MusicArtwork.FindEventImageUri(refName, event_portal.ProfileId.ToString(), ImageQuality.High);

                                if (!File.Exists(Path.Combine(DLP.GeneralSettings.PlaylistPath, DLP.ChannelIndex.ToString(), Path.GetFileName(fileName)))) {
                                    var artwork = RemoteControl.GetMusicEventArtwork(DLP.ChannelIndex, event_portal.ProfileId.ToString());
                                    if (!string.IsNullOrEmpty(artwork) && artwork != "OK") MusicArtwork.SaveFileInt64(Path.Combine(DLP.GeneralSettings.PlaylistPath, DLP.ChannelIndex.ToString()), Path.GetFileName(fileName), artwork);
                                }
                            }
                            OnPlaylistChanged(new PlaylistEventArgs());
                        }

                        if (RemoteUserZonePlaylist.Count == 0) {
                            RemoteUserZonePlaylist = RemoteControl.GetUserZonePlaylists(DLP.ChannelIndex);
                            OnPlaylistChanged(new PlaylistEventArgs());
                        }

                        if (RemoteTimetableZonePlaylist.Count == 0) {
                            RemoteTimetableZonePlaylist = RemoteControl.GetMusicZoneTimeTable(DLP.ChannelIndex);
                            OnPlaylistChanged(new PlaylistEventArgs());
                        }

                        if (RemoteAdvertPlaylist.Count == 0) {
                            RemoteAdvertPlaylist = RemoteControl.GetAdvertZonePlaylist(DLP.ChannelIndex);
                            OnAdvertPlaylistLoaded(new PlaylistEventArgs());
                        }

                        // The current playlist is replaced on every change, unlike the lists
                        // above.
                        RemotePlaylist = RemoteControl.GetMusicZonePlaylist(DLP.ChannelIndex);
                        OnCurrentPlaylistLoaded(new PlaylistEventArgs());
                        PlaylistNameNow = status.Playlist;
                        _refreshTimeIndex = status.Refresh;
                        OnCurrentPlaylistLoaded(new PlaylistEventArgs());
                    }

                    Thread.Sleep(_threadSleepInMilliseconds);
                } catch (ThreadAbortException) {
                    break;
                } catch (Exception ex) {
                    LogWriter.WriteLine("Refresh " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
                    // Users see the raw exception message, and the loop then waits 5000 ms before
                    // retrying.
                    OnNotifyUser(ex.Message);
                    Thread.Sleep(_threadErrorSleepInMilliseconds);
                }
            }

        }

        /// <summary>
        /// Sends the pending command, if any, to the current channel, spreading up to four
        /// parameters into separate arguments.
        /// </summary>
        private void CheckCommands() {
            try {
                // check the channel request command
                lock (_channelCommand.CommandLock) {
                    // Returning here still runs the finally block below, so completion happens on
                    // every pass, including when nothing was pending.
                    if (_channelCommand.Command == PlayerCommands.None) return;

                    // A null parameter array and an empty one both post the command with a single
                    // null argument.
                    if (_channelCommand.Params == null) RemoteControl.PostPlayerCommand(DLP.ChannelIndex, _channelCommand.Command, null);
                    else {
                        // Counts above four match no case, so nothing is posted, though the
                        // finally block still completes the command.
                        switch (_channelCommand.Params.Count) {
                            case 0:
                                RemoteControl.PostPlayerCommand(DLP.ChannelIndex, _channelCommand.Command, null);
                                break;
                            case 1:
                                RemoteControl.PostPlayerCommand(DLP.ChannelIndex, _channelCommand.Command, _channelCommand.Params[0]);
                                break;
                            case 2:
                                RemoteControl.PostPlayerCommand(DLP.ChannelIndex, _channelCommand.Command, _channelCommand.Params[0], _channelCommand.Params[1]);
                                break;
                            case 3:
                                RemoteControl.PostPlayerCommand(DLP.ChannelIndex, _channelCommand.Command, _channelCommand.Params[0], _channelCommand.Params[1], _channelCommand.Params[2]);
                                break;
                            case 4:
                                RemoteControl.PostPlayerCommand(DLP.ChannelIndex, _channelCommand.Command, _channelCommand.Params[0], _channelCommand.Params[1], _channelCommand.Params[2], _channelCommand.Params[3]);
                                break;
                        }
                    }
                }
            } catch (Exception ex) {
                LogWriter.WriteLine("Refresh " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            } finally {
                // Completion runs whether the post succeeded, threw, or was never attempted.
                lock (_channelCommand.CommandLock) {
                    _channelCommand.Complete();
                }
            }
        }

        /// <summary>
        /// Fetches artwork for a track only when FindLocalImageUri returns a path and no file
        /// exists there; a reply other than empty or "OK" is saved under ArtworkPath and announced
        /// through the artwork event.
        /// </summary>
        private void DownloadArtwork(string fileName) {
            try {
                var localFile = MusicArtwork.FindLocalImageUri(DLP.GeneralSettings.Artwork, fileName);
                if (!String.IsNullOrEmpty(localFile)) {
                    if (!File.Exists(localFile)) {
                        var result = RemoteControl.GetMusicTrackArtwork(DLP.ChannelIndex, fileName);
                        if (!string.IsNullOrEmpty(result) && !String.IsNullOrEmpty(result) && result != "OK") {
                            MusicArtwork.SaveFileInt64(DLP.GeneralSettings.ArtworkPath, fileName, result);
                            OnArtworkDownloaded(new EventArgs());
                        }
                    }
                }
            } catch (Exception ex) {
                LogWriter.WriteLine("DownloadArtwork " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>network discovery by scanning the addresses of the local networks</summary>
        private void NetworkScan() {
            // Checks once a second and sweeps only while NetworkScanEnabled is set; the flag is
            // cleared after a full sweep, so each enable gives one sweep.
            while (!GLOBAL.MODE_SHUTDOWN_APP) {
                try {
                    Thread.Sleep(1000);
                    if (!NetworkScanEnabled) continue;

                    var ipAddresses = NetworkDevice.GetIpUnicastAddress(false);
                    // With no unicast addresses the loop ends and the thread exits; CheckRunning
                    // can start it again.
                    if (ipAddresses == null) break;
                    if (ipAddresses.Count <= 0) break;

                    foreach (var ipAddress in ipAddresses) {
                        // Builds the local subnet from the address and its mask to get the first
                        // and last usable hosts.
                        var ipNetwork = IPNetwork.Parse(ipAddress.Address + "/" + ipAddress.IPv4Mask);
                        var lowerBound = ipNetwork.FirstUsable.ToString().Split('.');
                        var upperBound = ipNetwork.LastUsable.ToString().Split('.');
                        // Only the first two octets of the local address are reused; the third and
                        // fourth come from the usable range.
                        var network = ipAddress.Address.ToString().Split('.');

                        // Sweeps the third and fourth octets of the usable range as a rectangle.
                        // For a /23 network x.y.4.0 the range runs from x.y.4.1 to x.y.5.254, so i
                        // runs 4 to 5 and j runs 1 to 254, giving 508 probes; a /24 gives 254.
                        for (var i = Convert.ToInt32(lowerBound[2]); i < Convert.ToInt32(upperBound[2]) + 1; i++) {
                            for (var j = Convert.ToInt32(lowerBound[3]); j < Convert.ToInt32(upperBound[3]) + 1; j++) {
                                try {
                                    // Each address is probed on its own thread through
                                    // AddPlayerByIp, which takes the address as an object. With
                                    // 300 ms between starts a /24 sweep takes about 76 seconds,
                                    // and probes overlap because each may wait up to its 5000 ms
                                    // timeout.
                                    var dthread = new Thread(AddPlayerByIp);
                                    dthread.Start(network[0] + "." + network[1] + "." + i + "." + j);
                                    Thread.Sleep(300);
                                } catch (Exception ex) {
                                    LogWriter.WriteLine("NetworkScan " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
                                }
                            }
                        }
                    }

                    // Cleared only after every range has been started; setting it again begins a
                    // new sweep within a second.
                    NetworkScanEnabled = false;
                } catch (ThreadAbortException) {
                    break;
                }
            }
        }

        /// <summary>Request a command be sent to a player channel.</summary>
        /// <param name="command">Parameters needed to remote command</param>
        public void RequestCommand(PlayerCommands command, params object[] value) {
            // Replaces the pending slot with a new command object, so a request not yet sent is
            // overwritten by a newer one; the params array passes through unchanged, and
            // CheckCommands spreads it by count.
            try {
                lock (_channelCommand.CommandLock) {
                    // The lock taken is the CommandLock of the command being replaced.
                    _channelCommand = new ChannelCommand(command, value);
                }
            } catch (Exception ex) {
                LogWriter.WriteLine("RequestCommand " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Remove connection from the list.</summary>
        public void RemovePlayer(PlayerConnectionIndex connection) {
            try {
                // Treats the record's one-based Index as a position in RemotePlayers; an index
                // outside the list throws and is only logged, leaving the list unchanged.
                RemotePlayers.RemoveAt(connection.Index - 1);
                OnNetworkScanChanged(new EventArgs());
            } catch (Exception ex) {
                LogWriter.WriteLine("RemovePlayer " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Add a player connection to the record of available players.</summary>
        /// <param name="player">Player Connection.</param>
        private bool AddPlayer(PlayerConnection player) {
            try {
                // Players are identified by LicenceKey, so the same player reached at a second
                // address is not added twice; returns false for such duplicates and on any
                // exception.
                foreach (var player1 in RemotePlayers) if (player1.LicenceKey == player.LicenceKey) return false;
                RemotePlayers.Add(player);
                return true;
            } catch (Exception ex) {
                LogWriter.WriteLine("AddPlayer " + ex.Message, LogMode.Error, SourceThread.RemoteClient);
                return false;
            }
        }

        /// <summary>Add a players ip to the channel from its IP.</summary>
        public void AddPlayerByIp(object ip) {
            try {
                var ipAddress = (string)ip;

                // Rejects strings that are not IP addresses before any request is made.
                if (!IPAddress.TryParse(ipAddress, out var _)) {
                    LogWriter.WriteLine(ipAddress + " is invalid.", LogMode.Error, SourceThread.RemoteClient);
                    return;
                }

                // Creates a client for this probe only, using the shared REMOTE_MAGIC_KEY and a
                // 5000 ms timeout; its URL joins the protocol, address and port from GLOBAL.
                var channels = new WebApiRemoteControl(new WebApiClientConnectionSettings {
                    WebServiceMode = WebClientMode.HttpRequest,
                    ApiKey = GLOBAL.REMOTE_MAGIC_KEY,
                    TimeoutInMilliSeconds = 5000
                }, SourceThread.RemoteClient) {
                    BaseUrl = GLOBAL.REMOTE_PROTOCOL + ipAddress + ":" + GLOBAL.REMOTE_PORT
                };

                var playerConnection = channels.GetRemoteChannels();

                // Null means no usable player answered at this address.
                if (playerConnection == null) return;

                // add to list
                if (AddPlayer(playerConnection)) OnNetworkScanChanged(new EventArgs());
            } catch (Exception ex) {
                LogWriter.WriteLine("AddPlayer " + ex.Message + " " + ip, LogMode.Error, SourceThread.RemoteClient);
            }
        }

        /// <summary>Convert the list to a flat listview.</summary>
        public List<PlayerConnectionIndex> PlayerConnectionIndexRecords() {
            // Flattens the players into one record per channel, numbering channels from 1 within
            // each player; for players with two and three channels the result holds five records
            // with indexes 1, 2, 1, 2, 3. A null or empty list gives a new empty list.
            if (RemotePlayers == null) return new List<PlayerConnectionIndex>();
            if (RemotePlayers.Count == 0) return new List<PlayerConnectionIndex>();
            var connectionList = new List<PlayerConnectionIndex>();

            foreach (var player in RemotePlayers) {
                int channelIndex = 1;
                foreach (var channel in player.Channels) {
                    connectionList.Add(new PlayerConnectionIndex(player, channel, channelIndex));
                    channelIndex++;
                }
            }

            return connectionList;
        }


        /// <summary>Message Notifications delegate</summary>
        public delegate void NotifyUser(object sender, string message);

        /// <summary>Artwork download delegate</summary>
        public delegate void ArtworkDownloaded(object sender, EventArgs e);

        /// <summary>Playlist updated delegate</summary>
        public delegate void PlaylistChanged(object sender, PlaylistEventArgs e);

        /// <summary>Playlist loaded delegate</summary>
        public delegate void CurrentPlaylistLoaded(object sender, PlaylistEventArgs e);

        /// <summary>Advert Playlist loaded delegate</summary>
        public delegate void AdvertPlaylistLoaded(object sender, PlaylistEventArgs e);

        /// <summary>Playlist Changed Delegate</summary>
        public delegate void CurrentPlaylistChanged(object sender, PlaylistEventArgs e);

        /// <summary>network scan changed delegate</summary>
        public delegate void NetworkScanChanged(object sender, EventArgs e);

        /// <summary> Network found delegate</summary>
        public delegate void NetworkSelectedChanged(object sender, EventArgs e);

        /// <summary> Status Updated Delegate</summary>
        public delegate void StatusUpdated(object sender, ChannelStatus e);
    }
}
