/*
 * Runs two background worker threads that keep the shared Discover state filled from a jukebox web
 * API and report changes through events. The transaction thread takes one mode at a time from
 * Discover.TransationMode and fetches properties, zones, snapshots or search tracks. When that
 * queue is empty, it refreshes the snapshot on a poll counter. Those fetches add artwork, zone
 * image and brand file jobs to Discover.TransactionDownload. The worker thread drains that queue
 * one item per pass, along with the rating and request queues, and raises the matching downloaded
 * event. Brand files drive the skin, and seed files kept beside them decide when cached brand
 * assets and artwork are deleted and fetched again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torrino.common;
using com.torrino.device;
using com.torrino.drawing;
using com.torrino.web;

namespace com.torrino.discover {
    public class DiscoverSharedService : IDisposable {
        private const int MaxSessionTimeout = 480;
        private System.Threading.Thread _contentDownloadThread;
        private System.Threading.Thread _dataTransactionThread;
        private readonly DataBroker _jukeboxData;
        /// <summary>
        /// Counts idle passes of the transaction loop toward an automatic snapshot refresh.
        /// Starting at 10 brings the first refresh 10 passes sooner. Any snapshot fetch resets it
        /// to 0. The TransactionComplete wait loop advances the same counter against its own limit
        /// of 600.
        /// </summary>
        private int _jukeboxPollSnapshot = 10;
        /// <summary>
        /// Together with _lastZoneId, remembers the property and zone whose brand skin was last
        /// applied. The starting value of -1 makes the first snapshot for any other property id
        /// reapply the skin.
        /// </summary>
        private int _lastPropertyId = -1;
        private int _lastZoneId = -1;
        /// <summary>
        /// Also works as a divisor in the poll threshold. At 1000 ms the factor 1000 / 1000 is 1,
        /// so JukeboxPollInterval counts loop passes directly. At 500 ms it would be doubled.
        /// </summary>
        private readonly int _threadSleepMs = 1000;
        /// <summary>
        /// Keeps the track ids already considered for a request notification, so repeated snapshots
        /// of the same playlist do not raise the same notification again.
        /// </summary>
        private readonly NotificationHistory _toastHistory = new NotificationHistory();

        /// <summary>
        /// Sets the default English skin and high artwork quality before any brand file is read. It
        /// also builds the broker that every web API call in this class goes through, and the flag
        /// passed here is handed straight to that broker.
        /// </summary>
        public DiscoverSharedService(bool useMicrosoftDates) {
            Discover.SetDefaultSkin(CompatibleLanguage.English);
            Discover.ArtworkQuality = ImageQuality.High;

            // INITIALISE JUKEBOX DATA
            _jukeboxData = new DataBroker("jukebox", "<password>", "", 30000, "https://api.example/webapi/", "jukebox.svc", useMicrosoftDates);
            // Starts optimistic. Only GetZones sets this to false, and GetZones or ConnectionReset
            // set it back to true.
            IsOnline = true;
        }

        /// <summary>
        /// Clears ServiceRunning first, so that a loop that survives the abort still leaves at its
        /// next check. It then aborts whichever threads exist and drops both references.
        /// </summary>
        public void Dispose() {
            ServiceRunning = false;
            if (_dataTransactionThread != null) {
                _dataTransactionThread.Abort();
            }
            if (_contentDownloadThread != null) {
                _contentDownloadThread.Abort();
            }
            _dataTransactionThread = null;
            _contentDownloadThread = null;
        }

        /// <summary>
        /// Both worker loops test this flag at the top of every pass. Clearing it lets a loop
        /// finish its current pass and exit.
        /// </summary>
        public bool ServiceRunning { get; set; }
        /// <summary>
        /// While set, each loop sits in a 1000 ms sleep loop and picks up no queued work. Queued
        /// items stay in their queues until Resume clears the flag.
        /// </summary>
        public bool ServicePaused { get; set; }
        public bool IsOnline { get; private set; }

        //--- START-STOP-RESUME-PAUSE--------------------------------------------------------
        public virtual void Stop() {
            // ServiceRunning is cleared before the aborts, so a thread that is not interrupted
            // still ends its loop on the next check. Nulling each field lets Start create fresh
            // threads.
            ServiceRunning = false;
            if (_dataTransactionThread != null) {
                _dataTransactionThread.Abort();
                _dataTransactionThread = null;
            }
            if (_contentDownloadThread != null) {
                _contentDownloadThread.Abort();
                _contentDownloadThread = null;
            }
        }

        /// <summary>
        /// Only puts the online flag back. The next GetZones call decides it again from whether
        /// zones are returned.
        /// </summary>
        public void ConnectionReset() {
            IsOnline = true;
        }

        /// <summary>
        /// Logs the pending transaction queue for context. The pause takes effect when each loop
        /// next reaches its sleep-while-paused check.
        /// </summary>
        public void Pause() {
            Console.WriteLine("********** SERVICE PAUSE ********** " + Discover.TransationMode);
            ServicePaused = true;
        }

        public void Resume() {
            Console.WriteLine("********** SERVICE RESUME ********** " + Discover.TransationMode);
            ServicePaused = false;
        }

        /// <summary>
        /// Calls Stop first so that a second Start does not leave an earlier pair of threads
        /// running beside the new pair. Both flags are then set before the threads are created, so
        /// their loops see a running, unpaused service on their first check.
        /// </summary>
        public virtual void Start() {
            Stop();
            ServiceRunning = true;
            ServicePaused = false;

            // The transaction thread fetches data and fills the download queue, and the worker
            // thread started next consumes that queue. Sleep(0) only yields the time slice between
            // the two starts.
            _dataTransactionThread = new System.Threading.Thread(DataTransactionProcess);
            _dataTransactionThread.Start();
            System.Threading.Thread.Sleep(0);

            _contentDownloadThread = new System.Threading.Thread(DataWorkerProcess);
            _contentDownloadThread.Start();
            System.Threading.Thread.Sleep(0);
        }

        /// <summary>
        /// Drops all pending downloads and both cached snapshots. The next snapshot or search fetch
        /// then starts from nothing.
        /// </summary>
        internal void Clear() {
            Discover.TransactionDownload.Clear();
            Discover.CurrentSearchSnapshot = null;
            Discover.CurrentSnapshot = null;
        }

        /// <summary>
        /// Only sets JukeboxUserId when the file exists. A missing file leaves the id at 0, so the
        /// caller goes on to create a new one.
        /// </summary>
        private void LoadSettings(string configFile) {
            if (File.Exists(configFile)) {
                using (var _reader = new StreamReader(configFile)) {
                    // Any content other than an integer reads as 0, so a new user id is created.
                    int.TryParse(_reader.ReadToEnd().Trim(), out var _userId);
                    Discover.JukeboxUserId = _userId;
                }
            }
        }

        /// <summary>
        /// Writes only when the file does not exist yet. An existing file is never overwritten,
        /// whatever it holds.
        /// </summary>
        private void SaveSettings(string configFile) {
            if (!File.Exists(configFile)) {
                using (var _writer = new StreamWriter(configFile)) {
                    _writer.Write(Discover.JukeboxUserId.ToString());
                }
            }
        }

        //--- UPDATE EVENTS--------------------------------------------------------
        //--------------------------------------
        public event PropertiesLoaded PropertiesLoadedEvent;

        /// <summary>
        /// Each OnXxx raiser below checks for subscribers and invokes them with a null sender.
        /// Handlers therefore have to read the shared Discover state rather than the sender. These
        /// raisers run on the worker threads.
        /// </summary>
        public void OnPropertiesLoaded(EventArgs e) {
            if (PropertiesLoadedEvent == null) return;
            PropertiesLoadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event ZonesLoaded ZonesLoadedEvent;

        public void OnZonesLoaded(EventArgs e) {
            if (ZonesLoadedEvent == null) return;
            ZonesLoadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event SnapshotLoaded SnapshotLoadedEvent;

        public void OnSnapshotLoaded(EventArgs e) {
            if (SnapshotLoadedEvent == null) return;
            SnapshotLoadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event PropertyImageDownloaded PropertyImageDownloadedEvent;

        public void OnPropertyImageDownloaded(EventArgs e) {
            if (PropertyImageDownloadedEvent == null) return;
            PropertyImageDownloadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event MusicImageDownloaded MusicImageDownloadedEvent;

        public void OnMusicImageDownloaded(EventArgs e) {
            if (MusicImageDownloadedEvent == null) return;
            MusicImageDownloadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event ZoneImageDownloaded ZoneImageDownloadedEvent;

        public void OnZoneImageDownloaded(EventArgs e) {
            if (ZoneImageDownloadedEvent == null) return;
            ZoneImageDownloadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event SearchSnapshotLoaded SearchSnapshotLoadedEvent;

        public void OnSearchSnapshotLoaded(EventArgs e) {
            if (SearchSnapshotLoadedEvent == null) return;
            SearchSnapshotLoadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        public event ServiceNotification ServiceNotificationEvent;

        /// <summary>
        /// Any NullReferenceException thrown from inside a handler is swallowed here. Error
        /// reporting from the worker loops therefore never throws back into them.
        /// </summary>
        public void OnServiceNotification(ServiceNotificationEventArgs e) {
            try {
                if (ServiceNotificationEvent == null) return;
                ServiceNotificationEvent.Invoke(null, e);
            } catch (NullReferenceException) {
            }
        }

        //--------------------------------------
        public event TrackTransactionNotification TrackTransactionNotificationEvent;

        public void OnTrackTransactionNotification(ServiceNotificationEventArgs e) {
            try {
                if (TrackTransactionNotificationEvent == null) return;
                TrackTransactionNotificationEvent.Invoke(null, e);
            } catch (NullReferenceException) {
            }
        }

        //--------------------------------------
        public event BrandDownloaded BrandDownloadedEvent;

        /// <summary>
        /// Reloads the skin from disk before telling listeners. Every completed GetBrand download,
        /// whether json, image or font, re-runs ApplyBrandSkinFile and its seed checks.
        /// </summary>
        public void OnBrandImageDownloaded(EventArgs e) {
            ApplyBrandSkinFile();
            if (BrandDownloadedEvent == null) return;
            BrandDownloadedEvent.Invoke(null, e);
        }

        //--------------------------------------
        //----------------------------------------------------------
        public void DataTransactionProcess() {
            // Each pass handles at most one queued mode. Errors other than an abort are logged and
            // the loop goes on, so one failing fetch does not stop the thread.
            while (ServiceRunning) {
                try {
                    // The one-second sleep at the top paces the loop. It also fixes the time unit
                    // of the poll counter, and comes before the pause check.
                    System.Threading.Thread.Sleep(_threadSleepMs);
                    while (ServicePaused) {
                        System.Threading.Thread.Sleep(_threadSleepMs);
                    }

                    // The user id is resolved lazily on the first pass: from the config file if it
                    // holds one, otherwise created and then saved.
                    if (Discover.JukeboxUserId == 0) {
                        LoadSettings(Discover.ConfigFile);
                        if (Discover.JukeboxUserId == 0) {
                            Discover.CreateJukeboxUserId("Native", "App");
                            SaveSettings(Discover.ConfigFile);
                        }
                    }

                    // A snapshot whose playlist name differs from the one recorded by the last
                    // search fetch means the playlist has changed. The search tracks are then
                    // fetched again before any queued mode runs. A null LastPlaylistName, which
                    // means no search fetch yet, skips this.
                    if (Discover.CurrentSnapshot != null && !string.IsNullOrEmpty(Discover.CurrentSnapshot.SnapshotPlaylist.PlaylistName) && Discover.LastPlaylistName != null && !Discover.LastPlaylistName.Equals(Discover.CurrentSnapshot.SnapshotPlaylist.PlaylistName)) {
                        GetSearchTracks();
                    }

                    // A null mode means nothing is queued, and the pass becomes an idle poll tick.
                    var _mode = Discover.TransationMode.Next();
                    if (_mode == null) {
                        _jukeboxPollSnapshot++;
                        // With JukeboxPollInterval 30, the counter must exceed 30, so the refresh
                        // runs on the 31st idle pass, about every 31 seconds. Because the counter
                        // starts at 10, the first refresh comes after 21 idle passes.
                        if (_jukeboxPollSnapshot > Discover.JukeboxPollInterval * (1000 / _threadSleepMs)) {
                            Console.WriteLine("GET SNAPSHOT AUTO REFRESH");
                            _jukeboxPollSnapshot = 0;
                            GetSnapshot();
                        }
                        continue;
                    }
                    switch ((DataTransationMode)_mode) {
                        case DataTransationMode.TransactionComplete:
                            Console.WriteLine("TRANSACTION COMPLETE WAIT ONE");
                            // Parks the thread until some mode is queued again, checking each
                            // second for a due snapshot refresh or a playlist change. The body
                            // runs at least once even if a mode is already waiting.
                            do {
                                System.Threading.Thread.Sleep(1000);
                                CheckActionCompletedTasks();
                            } while (Discover.TransationMode.Count < 1);
                            break;
                        case DataTransationMode.GetProperties:
                            Console.WriteLine("GET PROPETIES");
                            GetProperties();
                            break;
                        case DataTransationMode.GetZones:
                            Console.WriteLine("GET ZONES");
                            GetZones();
                            break;
                        case DataTransationMode.GetSnapShot:
                            Console.WriteLine("GET SNAPSHOT");
                            _jukeboxPollSnapshot = 0;
                            GetSnapshot();
                            break;
                        case DataTransationMode.GetSearch:
                            Console.WriteLine("GET SEARCH");
                            GetSearchTracks();
                            break;
                        case DataTransationMode.GetSearchStyles:
                            Console.WriteLine("GET SEARCH STYLES");
                            GetSearchStyles();
                            break;
                    }
                } catch (System.Threading.ThreadAbortException) {
                    // An abort from Stop or Dispose ends the loop instead of being logged like
                    // other errors.
                    break;
                } catch (Exception _ex) {
                    Console.WriteLine(_ex.Message);
                }
            }
        }

        //----------------------------------------------------------
        private void CheckActionCompletedTasks() {
            // Runs once a second while the transaction thread is parked after TransactionComplete.
            // The snapshot is refreshed only when the shared counter exceeds 600, which is roughly
            // every ten minutes at one tick per second.
            try {
                _jukeboxPollSnapshot++;
                if (_jukeboxPollSnapshot > 600) {
                    Console.WriteLine("GET SNAPSHOT IN SLEEP MODE AUTO REFRESH");
                    _jukeboxPollSnapshot = 0;
                    GetSnapshot();
                }

                if (Discover.CurrentSnapshot != null && !string.IsNullOrEmpty(Discover.CurrentSnapshot.SnapshotPlaylist.PlaylistName) && Discover.LastPlaylistName != null && !Discover.LastPlaylistName.Equals(Discover.CurrentSnapshot.SnapshotPlaylist.PlaylistName)) {
                    Console.WriteLine("GET SEARCH IN SLEEP MODE AUTO REFRESH");
                    GetSearchTracks();
                }
            } catch (Exception _ex) {
                // Errors are reported to listeners rather than thrown, so the wait loop that calls
                // this keeps running.
                OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, "Error " + _ex.Message));
            }
        }

        //----------------------------------------------------------
        // WORKER THREAD UNIT ONLY
        // NEVER UPDATE UI THREAD
        public void DataWorkerProcess() {
            // This loop must not touch the UI. Its one-second sleep applies only when the download
            // queue is empty, so queued downloads run back to back.
            const int _sleep = 1000;
            // The loop takes its own copy of the connection and a fresh key, so its transfer
            // client is not shared with other threads.
            var _currentConnection = Discover.Connection.Clone();

            var _key = Guid.NewGuid();
            WebApiFileTransferServices _wsTransfer = new WebApiFileTransferServices(_currentConnection, _key.ToString(), SourceThread.Discover);
            while (ServiceRunning) {
                try {
                    while (ServicePaused) {
                        System.Threading.Thread.Sleep(_sleep);
                    }
                    //---------------------------------------------------
                    if (Discover.TransactionDownload.Count >= 1) {
                        Console.WriteLine("Back-end Download Queue: " + Discover.TransactionDownload.Count);
                        var _transactionDownload = (DownloadTransaction)Discover.TransactionDownload.Next();
                        if (_transactionDownload != null) {
                            var _destinationFile = Path.Combine(_transactionDownload.Desination, Path.GetFileName(_transactionDownload.Source));
                            var _override = false;
                            // The suffix works out as "brand.json".Substring(10 - 4), which is
                            // "json". Any destination file ending in "json" is therefore
                            // downloaded even when it already exists, while other files are
                            // skipped once present.
                            if (_destinationFile.EndsWith("brand.json".Substring("brand.json".Length - 4), StringComparison.Ordinal)) {
                                _override = true; //ALWAYS DOWNLOAD BRAND FILE
                            }
                            // The download runs only when a forced override applies or the file is
                            // missing. The completion event fires only when DownloadFile returns
                            // DownloadOk. A failed or skipped download raises no event, and the item is not
                            // re-queued.
                            if ((_override || !File.Exists(_destinationFile)) && _wsTransfer.DownloadFile(_transactionDownload.Source, _transactionDownload.Desination, string.Empty, 0L, false, string.Empty) == DownloadResult.DownloadOk) {
                                // The transaction mode stored with the job picks which event
                                // fires, and GetBrand also re-applies the skin. A download with
                                // any other mode completes silently.
                                switch (_transactionDownload.TransactionMode) {
                                    case DataTransationMode.GetProperties:
                                        OnPropertyImageDownloaded(new EventArgs());
                                        break;
                                    case DataTransationMode.GetSnapShot:
                                        OnMusicImageDownloaded(new EventArgs());
                                        break;
                                    case DataTransationMode.GetZones:
                                        OnZoneImageDownloaded(new EventArgs());
                                        break;
                                    case DataTransationMode.GetBrand:
                                        OnBrandImageDownloaded(new EventArgs());
                                        break;
                                }
                            }
                        }
                    } else {
                        //---------------------------------------------------
                        System.Threading.Thread.Sleep(_sleep);
                    }
                    //---------------------------------------------------
                    if (Discover.TransactionRating.Count >= 1) {
                        // Ratings and requests are sent as soon as they are taken from their
                        // queues. An exception from the broker reaches the outer catch and is
                        // reported, and the taken item is not put back.
                        var _rating = (TrackTransaction)Discover.TransactionRating.Next();
                        if (_rating != null) {
                            _jukeboxData.RateTrack(_rating.JukeboxZoneId, _rating.JukeboxUserId, _rating.TrackId, _rating.Rating);
                        }
                    }

                    if (Discover.TransactionRequest.Count >= 1) {
                        var _request = (TrackTransaction)Discover.TransactionRequest.Next();
                        if (_request != null) {
                            _jukeboxData.RequestTrack(_request.JukeboxZoneId, _request.JukeboxUserId, _request.TrackId, _request.SourceId);
                        }
                    }
                } catch (System.Threading.ThreadAbortException) {
                    break;
                } catch (Exception _ex) {
                    OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, "Error " + _ex.Message));
                }
            }
        }

        //----------------------------------------------------------
        private void ParseSnapshotTracks(List<DiscoverPlaylistTrack> playlist) {
            // Sets NowPlaying from the track marked Now. For the other tracks it builds a
            // notification only for tracks that carry a requesting user.
            foreach (var _track in playlist) {
                if (_track.TrackPlaybackStatusId == TrackPlaybackStatus.Now) {
                    Discover.NowPlaying = _track;
                } else {
                    if (_track.RequestedDiscoverUserId != 0) {
                        var _title = "";
                        var _status = "";
                        // Rejected tracks show the mapped rejection text. Requested and retrieved
                        // tracks show the accepted text with the play time as HH:mm. Any other
                        // status leaves title and status empty.
                        switch (_track.TrackRequestStatusId) {
                            case TrackRequestStatus.Rejected:
                                _title = Discover.Skin.Language.RejectionMessageGenericRejected + _track.Artist + " - " + _track.Title;
                                _status = Discover.TrackRejectionIdToMessage(_track.TrackRejectionMessageId);
                                break;
                            case TrackRequestStatus.RequestRetrieved:
                            case TrackRequestStatus.Requested:
                                _title = Discover.Skin.Language.AcceptedMessageGeneric + _track.Artist + " - " + _track.Title;
                                _status = Discover.Skin.Language.ServiceMessageRequestAccepted + _track.Playtime.ToString("HH:mm");
                                break;
                        }

                        // The track id is offered to the history first. The notification is
                        // considered only when Add returns true, so the id is recorded even when
                        // no notification follows.
                        if (_toastHistory.Add(_track.TrackId.ToString())) {
                            // Only this user's own requests whose play time is now or later raise
                            // a notification. Both sides are compared as UTC ticks.
                            if (_track.RequestedDiscoverUserId == Discover.JukeboxUserId && _track.Playtime.ToUniversalTime().Ticks >= DateTime.Now.ToUniversalTime().Ticks) {
                                OnTrackTransactionNotification(new ServiceNotificationEventArgs(_track, _title, _status));
                            }
                        }
                    }
                }
            }
        }

        //----------------------------------------------------------
        private void GetProperties() {
            // PropertyFailuresAllowed is a retry budget. Once it reaches zero, this method returns
            // immediately on every call, even though a GetProperties mode may still be queued.
            try {
                if (Discover.PropertyFailuresAllowed <= 0) {
                    return;
                }
                // A location that reports "0,0" is not used for the lookup. The method waits two
                // seconds and queues itself again, without spending the failure budget.
                if (Discover.Location.Debug() == "0,0") {
                    System.Threading.Thread.Sleep(2000);
                    Discover.TransationMode.Add(DataTransationMode.GetProperties);
                    return;
                }
                try {
                    // If the broker throws, the exception is only logged and CurrentProperties
                    // keeps whatever it held before. The null check below then decides on that
                    // value.
                    Discover.CurrentProperties = _jukeboxData.GetProperties(Discover.JukeboxId, Discover.Location.Longitude, Discover.Location.Latitude);
                    OnPropertiesLoaded(new EventArgs());
                } catch (Exception _ex) {
                    Console.WriteLine(_ex);
                }


                // A null result queues a retry and spends one unit of budget. With a budget of 3,
                // listeners get failure notifications showing 2 and then 1, and the third failure
                // raises PropertiesLoaded instead, so listeners learn that loading has ended.
                if (Discover.CurrentProperties == null) {
                    Discover.TransationMode.Add(DataTransationMode.GetProperties);
                    Discover.PropertyFailuresAllowed--;
                    if (Discover.PropertyFailuresAllowed <= 0) {
                        OnPropertiesLoaded(new EventArgs());
                        return;
                    }
                    OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, Discover.Skin.Language.ServiceMessageConnectionFailed + @" " + Discover.PropertyFailuresAllowed));
                    return;
                }

                // An empty list notifies and retries without touching the failure budget, so this
                // retry continues for as long as the list comes back empty.
                if (Discover.CurrentProperties.Count <= 0) {
                    OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, Discover.Skin.Language.ServiceMessageNoPropertiesFound));
                    Discover.TransationMode.Add(DataTransationMode.GetProperties);
                    return;
                }

                // Queues brand assets for every property returned, not only the current one. A
                // failure part way through is logged and the skin is still applied.
                try {
                    foreach (var _property in Discover.CurrentProperties) {
                        AddPropertyImagesToDownloadQueue(_property.ValidationCode);
                    }
                } catch (Exception _ex) {
                    Console.WriteLine("Error Downloads: " + _ex.Message);
                }

                ApplyBrandSkinFile();
            } catch (Exception _ex) {
                Console.WriteLine(_ex.Message);
                // Unexpected errors re-queue the fetch after a five-second back-off.
                Discover.TransationMode.Add(DataTransationMode.GetProperties);
                System.Threading.Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Creates the brand folder if needed and queues brand.json, the two brand images and, on
        /// Android only, a font file for each skin font slot that is set. All jobs carry GetBrand,
        /// so each completed download re-applies the skin.
        /// </summary>
        public void AddPropertyImagesToDownloadQueue(string brandId) {
            try {
                string _brandPath = Path.Combine(Discover.BrandPath, brandId);
                if (!Directory.Exists(_brandPath)) {
                    Directory.CreateDirectory(_brandPath);
                }

                // brand.json is queued first and ends in "json", so the worker downloads it again
                // every time even if it is already cached.
                Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandSkin(brandId), _brandPath, DataTransationMode.GetBrand));
                Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandImage(brandId), _brandPath, DataTransationMode.GetBrand));
                Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandImageBack(brandId), _brandPath, DataTransationMode.GetBrand));

                // Font checks read the skin in use at queue time, which may still be the default
                // skin rather than this brand's.
                if (Discover.CurrentPlatform == SupportedPlatforms.Android) {
                    if (!string.IsNullOrEmpty(Discover.Skin.FontHeading1)) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandFont(brandId, "font1.ttf"), _brandPath, DataTransationMode.GetBrand));
                    }
                    if (!string.IsNullOrEmpty(Discover.Skin.FontTitle1)) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandFont(brandId, "font2.ttf"), _brandPath, DataTransationMode.GetBrand));
                    }
                    if (!string.IsNullOrEmpty(Discover.Skin.FontBody1)) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandFont(brandId, "font3.ttf"), _brandPath, DataTransationMode.GetBrand));
                    }
                    if (!string.IsNullOrEmpty(Discover.Skin.FontButton1)) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(Discover.BrandFont(brandId, "font4.ttf"), _brandPath, DataTransationMode.GetBrand));
                    }
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex.Message);
            }
        }

        //----------------------------------------------------------
        private void GetZones() {
            // Does nothing until a property has been chosen. Failure to fetch zones marks the
            // service offline, and success marks it online again.
            try {
                if (Discover.CurrentProperty == null) {
                    return;
                }
                try {
                    //GET ZONES FOR PROPERTY
                    Discover.CurrentMusicZones = _jukeboxData.GetZones(Discover.JukeboxId, Discover.CurrentProperty.PropertyId, Discover.JukeboxLanguage);
                } catch (Exception _ex) {
                    Console.WriteLine(_ex);
                    // The exception is logged and the flag set. The null check below still decides
                    // whether the method returns, so a stale list from an earlier call can carry
                    // on.
                    IsOnline = false;
                }
                if (Discover.CurrentMusicZones == null) {
                    IsOnline = false;
                    return;
                }
                IsOnline = true;
                foreach (var _zone in Discover.CurrentMusicZones) {
                    // Zone images already present in ZonePath are skipped by file name. Only
                    // missing ones are queued with the GetZones mode.
                    if (!File.Exists(Path.Combine(Discover.ZonePath, Path.GetFileName(_zone.ZoneImageUrl)))) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(Discover.ChannelImage(_zone.ZoneImageUrl), Discover.ZonePath, DataTransationMode.GetZones));
                    }
                }
                OnZonesLoaded(new EventArgs());
            } catch (Exception _ex) {
                Console.WriteLine(_ex.Message);
                // Only exceptions outside the inner fetch reach here. They queue another zone
                // fetch after a two-second back-off.
                Discover.TransationMode.Add(DataTransationMode.GetZones);
                System.Threading.Thread.Sleep(2000);
            }
        }

        //----------------------------------------------------------
        private void GetSnapshot() {
            // Needs a zone list, and uses CurrentZoneSelected as an index into it. Listeners get
            // SnapshotLoaded as soon as the fetch returns, before artwork is queued or tracks are
            // parsed.
            try {
                if (Discover.CurrentMusicZones == null) {
                    return;
                }
                if (Discover.CurrentMusicZones.Count <= 0) {
                    return;
                }
                try {
                    Discover.CurrentSnapshot = _jukeboxData.GetZoneSnapShot(Discover.JukeboxId, Discover.CurrentMusicZones[Discover.CurrentZoneSelected].DiscoverZoneId, TrackPlaybackStatusView.All, Discover.JukeboxLanguage);
                    OnSnapshotLoaded(new EventArgs());
                } catch (Exception _ex) {
                    Console.WriteLine(_ex);
                    return;
                }

                if (Discover.CurrentSnapshot == null) {
                    return;
                }
                // The snapshot supplies the next idle poll interval, which sets how many idle
                // passes pass before the transaction loop refreshes again.
                Discover.JukeboxPollInterval = Discover.CurrentSnapshot.ZoneStatusPollInterval;
                if (Discover.CurrentSnapshot.SnapshotTracks.Count <= 0) {
                    return;
                }
                // A first track with id 1 is dropped before artwork and notifications are handled.
                if (Discover.CurrentSnapshot.SnapshotTracks[0].TrackId == 1) {
                    Discover.CurrentSnapshot.SnapshotTracks.RemoveAt(0);
                }
                // Clearing the queue drops any pending brand or zone downloads in favour of this
                // snapshot's artwork.
                Discover.TransactionDownload.Clear();
                GetArtworkDownloads(Discover.CurrentSnapshot.SnapshotTracks);
                ParseSnapshotTracks(Discover.CurrentSnapshot.SnapshotTracks);

                // The brand skin is reapplied only when the property or the selected zone differs
                // from the last one seen, not on every refresh.
                if (Discover.CurrentProperty.PropertyId != _lastPropertyId || _lastZoneId != Discover.CurrentZoneSelected) {
                    _lastPropertyId = Discover.CurrentProperty.PropertyId;
                    _lastZoneId = Discover.CurrentZoneSelected;
                    ApplyBrandSkinFile();
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex.Message);
                System.Threading.Thread.Sleep(2000);
            }
        }

        //----------------------------------------------------------
        private void GetSearchStyles() {
            // Loads the first playlist of the selected zone and reduces its tracks to a distinct,
            // genre-sorted style list. It then queues only style artwork and parks the transaction
            // thread.
            try {
                if (Discover.CurrentMusicZones == null) {
                    return;
                }
                if (Discover.CurrentMusicZones.Count == 0) {
                    return;
                }

                // Connection failures here and in the track fetch notify listeners and return
                // before any event, so SearchSnapshotLoaded is not raised on those paths.
                Discover.CurrentPlaylists = _jukeboxData.GetPlaylists(Discover.JukeboxId, Discover.CurrentMusicZones[Discover.CurrentZoneSelected].DiscoverZoneId);
            } catch (Exception _ex) {
                OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, Discover.Skin.Language.ServiceMessageConnectionFailed + _ex.Message));
                return;
            }
            if (Discover.CurrentPlaylists == null) {
                return;
            }
            if (Discover.CurrentPlaylists.Count <= 0) {
                return;
            }

            try {
                Discover.CurrentSearchSnapshot = _jukeboxData.GetTracks(Discover.JukeboxId, Discover.CurrentMusicZones[Discover.CurrentZoneSelected].DiscoverZoneId, Discover.CurrentPlaylists[0].PlaylistId, Discover.JukeboxLanguage);
                // Records the playlist name of the current snapshot, not of the searched playlist.
                // The playlist-change checks compare later snapshots against this name.
                Discover.LastPlaylistName = Discover.CurrentSnapshot.SnapshotPlaylist.PlaylistName;
                Discover.CurrentSearchStyles = new List<DiscoverStyle>();
                if (Discover.CurrentSearchSnapshot != null) {
                    // The inner scan is linear, so building n tracks into g genres costs about n×g
                    // comparisons. The first track seen for each GenreId supplies the genre's
                    // display name.
                    foreach (var _track in Discover.CurrentSearchSnapshot) {
                        var _found = false;
                        foreach (var _style in Discover.CurrentSearchStyles) {
                            if (_style.GenreId == _track.GenreId) {
                                _found = true;
                            }
                        }
                        if (!_found) {
                            Discover.CurrentSearchStyles.Add(new DiscoverStyle { Genre = _track.Genre, GenreId = _track.GenreId });
                        }
                    }
                    Discover.CurrentSearchStyles = Discover.CurrentSearchStyles.OrderBy(o => o.Genre).ToList();
                }
            } catch (Exception _ex) {
                OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, Discover.Skin.Language.ServiceMessageConnectionFailed + _ex.Message));
                return;
            }
            if (Discover.CurrentSearchStyles == null) {
                return;
            }
            if (Discover.CurrentSearchStyles.Count <= 0) {
                return;
            }

            try {
                Discover.TransactionDownload.Clear();
                GetStyleArtworkDownloads(Discover.CurrentSearchStyles);
                // Queuing TransactionComplete makes the transaction loop wait in
                // CheckActionCompletedTasks until another mode is queued.
                Discover.TransationMode.Add(DataTransationMode.TransactionComplete);
            } catch (Exception _ex) {
                Console.WriteLine(_ex.Message);
            } finally {
                // Runs in finally, so listeners hear about the search even if queueing the artwork
                // threw.
                OnSearchSnapshotLoaded(new EventArgs());
            }
        }

        //----------------------------------------------------------
        private void GetSearchTracks() {
            // Same fetch and style building as GetSearchStyles. It then also trims, sorts and
            // queues artwork for the tracks themselves, and this is the path taken when a playlist
            // change is detected.
            try {
                if (Discover.CurrentMusicZones == null) {
                    return;
                }
                if (Discover.CurrentMusicZones.Count == 0) {
                    return;
                }
                Discover.CurrentPlaylists = _jukeboxData.GetPlaylists(Discover.JukeboxId, Discover.CurrentMusicZones[Discover.CurrentZoneSelected].DiscoverZoneId);
            } catch (Exception _ex) {
                OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, Discover.Skin.Language.ServiceMessageConnectionFailed + _ex.Message));
                return;
            }
            if (Discover.CurrentPlaylists == null) {
                return;
            }
            if (Discover.CurrentPlaylists.Count <= 0) {
                return;
            }

            try {
                Discover.CurrentSearchSnapshot = _jukeboxData.GetTracks(Discover.JukeboxId, Discover.CurrentMusicZones[Discover.CurrentZoneSelected].DiscoverZoneId, Discover.CurrentPlaylists[0].PlaylistId, Discover.JukeboxLanguage);
                Discover.LastPlaylistName = Discover.CurrentSnapshot.SnapshotPlaylist.PlaylistName;
                Discover.CurrentSearchStyles = new List<DiscoverStyle>();
                if (Discover.CurrentSearchSnapshot != null) {
                    foreach (var _track in Discover.CurrentSearchSnapshot) {
                        var _found = false;
                        foreach (var _style in Discover.CurrentSearchStyles) {
                            if (_style.GenreId == _track.GenreId) {
                                _found = true;
                            }
                        }
                        if (!_found) {
                            Discover.CurrentSearchStyles.Add(new DiscoverStyle { Genre = _track.Genre, GenreId = _track.GenreId });
                        }
                    }
                    Discover.CurrentSearchStyles = Discover.CurrentSearchStyles.OrderBy(o => o.Genre).ToList();
                }
            } catch (Exception _ex) {
                OnServiceNotification(new ServiceNotificationEventArgs(Discover.AppName, Discover.Skin.Language.ServiceMessageConnectionFailed + _ex.Message));
                return;
            }
            if (Discover.CurrentSearchSnapshot == null) {
                return;
            }
            if (Discover.CurrentSearchSnapshot.Count <= 0) {
                return;
            }

            // As with snapshots, a leading track with id 1 is dropped before sorting.
            if (Discover.CurrentSearchSnapshot[0].TrackId == 1) {
                Discover.CurrentSearchSnapshot.RemoveAt(0);
            }
            try {
                // Sorted by artist A to Z before the artwork is queued, so downloads follow the
                // display order.
                Discover.CurrentSearchSnapshot.Sort(new PlaylistTrackSorter(PlaylistTrackSorter.SortType.ArtistAZ));
                Discover.TransactionDownload.Clear();
                GetArtworkDownloads(Discover.CurrentSearchSnapshot);
                Discover.TransationMode.Add(DataTransationMode.TransactionComplete);
            } catch (Exception _ex) {
                Console.WriteLine(_ex.Message);
            } finally {
                OnSearchSnapshotLoaded(new EventArgs());
            }
        }

        //----------------------------------------------------------
        private void GetArtworkDownloads(List<DiscoverPlaylistTrack> playlist) {
            // Also updates NowPlaying as a side effect. Each track is handled in its own try, so
            // one bad track does not stop artwork for the rest.
            foreach (var _artworkTrack in playlist) {
                if (_artworkTrack.TrackPlaybackStatusId == TrackPlaybackStatus.Now) {
                    Discover.NowPlaying = _artworkTrack;
                }
                var _currentArtwork = "";
                try {
                    // ALBUM
                    if (_artworkTrack.TrackPlaybackStatusId == TrackPlaybackStatus.Now | _artworkTrack.TrackPlaybackStatusId == TrackPlaybackStatus.Next | _artworkTrack.TrackPlaybackStatusId == TrackPlaybackStatus.Previous) {
                        _currentArtwork = GLOBAL.DIRECTORY_SERVER_CONTENT + "/" + MusicArtwork.FindAlbumImageUri(string.Empty, Path.GetFileNameWithoutExtension(_artworkTrack.Reference.ToString()), Discover.ArtworkQuality);
                        if (!File.Exists(Path.Combine(Discover.ArtworkPath, Path.GetFileName(_currentArtwork)))) {
                            Discover.TransactionDownload.Add(new DownloadTransaction(_currentArtwork, Discover.ArtworkPath, DataTransationMode.GetSnapShot), true);
                        }
                    }

                    // STYLE
                    _currentArtwork = MusicArtwork.FindStyleImageUri(string.Empty, _artworkTrack.GenreId.ToString(), false, Discover.ArtworkQuality);
                    // Style art is queued for every track. Files already in ArtworkPath are
                    // skipped by name, so tracks that share a genre queue it only until the first
                    // copy lands.
                    if (!File.Exists(Path.Combine(Discover.ArtworkPath, Path.GetFileName(_currentArtwork)))) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(_currentArtwork, Discover.ArtworkPath, DataTransationMode.GetSnapShot), true);
                    }
                } catch (Exception _ex) {
                    Console.WriteLine(_ex);
                }
            }
        }

        //----------------------------------------------------------
        private void GetStyleArtworkDownloads(List<DiscoverStyle> styles) {
            // A single try covers the loop, so an error on one style stops the rest from being
            // queued.
            try {
                foreach (var _style in styles) {
                    var _currentArtwork = MusicArtwork.FindStyleImageUri(string.Empty, _style.GenreId.ToString(), false, Discover.ArtworkQuality);
                    if (!File.Exists(Path.Combine(Discover.ArtworkPath, Path.GetFileName(_currentArtwork)))) {
                        Discover.TransactionDownload.Add(new DownloadTransaction(_currentArtwork, Discover.ArtworkPath, DataTransationMode.GetSnapShot), true);
                    }
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
            }
        }

        //----------------------------------------------------------
        private void CleanArtworkDownloads(List<DiscoverPlaylistTrack> playlist, List<DiscoverPlaylistTrack> snapShot) {
            if (playlist == null) {
                return;
            }
            if (snapShot == null) {
                return;
            }
            if (playlist.Count <= 0) {
                return;
            }

            var _tracks = new List<string>();
            foreach (var _artworkTrack in playlist) {
                _tracks.Add(Path.GetFileName(_artworkTrack.ArtworkUrl));
            }
            foreach (var _artworkTrack in snapShot) {
                _tracks.Add(Path.GetFileName(_artworkTrack.ArtworkUrl));
            }

            var _artworkList = Directory.GetFiles(Discover.ArtworkPath);
            foreach (var _artwork in _artworkList) {
                if (_tracks.IndexOf(Path.GetFileName(_artwork)) == -1) {
                    try {
                        File.Delete(_artwork);
                    } catch (Exception _ex) {
                        Console.WriteLine(_ex.Message);
                    }
                }
            }
        }

        //----------------------------------------------------------
        public void ApplyBrandSkinFile() {
            // Loads the current property's brand.json into the shared skin, falling back to the
            // default English skin when the file is absent. It then compares three seed values
            // with the per-brand seed files to decide which cached assets to throw away.
            try {
                if (Discover.CurrentProperty == null) {
                    return;
                }
                string _brandId = Discover.CurrentProperty.ValidationCode;
                if (_brandId == null) {
                    return;
                }
                var _skinFile = Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "brand.json");
                if (File.Exists(_skinFile)) {
                    JavaScriptSerializer _serializer = new JavaScriptSerializer();
                    using (StreamReader _sr = new StreamReader(_skinFile)) {
                        var _javaScript = _sr.ReadToEnd();
                        var _skin = _serializer.Deserialize<DiscoverSkin>(_javaScript);
                        // Blank seeds become "0", so the comparisons below always have a value on
                        // the skin side.
                        if (string.IsNullOrEmpty(_skin.ImageSeed)) {
                            _skin.ImageSeed = "0";
                        }
                        if (string.IsNullOrEmpty(_skin.StyleArtworkSeed)) {
                            _skin.StyleArtworkSeed = "0";
                        }
                        if (string.IsNullOrEmpty(_skin.TrackArtworkSeed)) {
                            _skin.TrackArtworkSeed = "0";
                        }
                        Discover.Skin = _skin;
                    }

                    string _imageSeedFile = Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "seed.txt");
                    // Checked once, before GetSeedFromFile can create seed.txt. The flag therefore
                    // tells whether this brand was seen on an earlier run, and it is applied to
                    // all three seed files.
                    bool _brandPreviouslyAssigned = File.Exists(_imageSeedFile);

                    // Example: first visit with ImageSeed "5" and no seed file. "5" is written and
                    // returned, it matches the skin, and nothing is cleared. Later, if the brand
                    // file says "6", the stored "5" differs, the assets are cleared, and "6" is
                    // written.
                    string _imageSeedNumber = GetSeedFromFile(_imageSeedFile, Discover.Skin.ImageSeed, _brandPreviouslyAssigned);
                    ActionBrandAssetClearout(_imageSeedFile, _imageSeedNumber);

                    string _trackArtworkSeedFile = Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "trackartworkseed.txt");
                    // For a brand seen before whose track seed file is missing, "0" is written. A
                    // skin TrackArtworkSeed of "4" then differs, so all artwork is cleared once
                    // and "4" is stored.
                    string _trackArtworkSeedNumber = GetSeedFromFile(_trackArtworkSeedFile, Discover.Skin.TrackArtworkSeed, _brandPreviouslyAssigned);
                    ActionTrackArtworkClearout(_trackArtworkSeedFile, _trackArtworkSeedNumber);

                    string _styleArtworkSeedFile = Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "styleartworkseed.txt");
                    string _styleArtworkSeedNumber = GetSeedFromFile(_styleArtworkSeedFile, Discover.Skin.StyleArtworkSeed, _brandPreviouslyAssigned);
                    ActionStyleArtworkClearout(_styleArtworkSeedFile, _styleArtworkSeedNumber);
                } else {
                    Discover.SetDefaultSkin(CompatibleLanguage.English);
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
            }
        }

        /// <summary>
        /// Returns the stored seed. If the file is missing or blank, it writes one first: "0" when
        /// the brand was seen before or the skin has no seed, otherwise the skin's seed.
        /// </summary>
        private string GetSeedFromFile(string seedFile, string currentSeedNumber, bool brandPreviouslyAssigned) {
            try {
                string _seedNumber = string.Empty;

                if (File.Exists(seedFile)) {
                    using (StreamReader sr = new StreamReader(seedFile)) {
                        _seedNumber = sr.ReadToEnd().Trim();
                    }
                }
                if (string.IsNullOrEmpty(_seedNumber)) {
                    // Defaulting to "0" for a brand seen before makes a skin seed other than "0"
                    // count as changed, so the first run that finds a seed file missing clears
                    // that asset group.
                    if (string.IsNullOrEmpty(currentSeedNumber) | brandPreviouslyAssigned) {
                        _seedNumber = "0";
                    } else {
                        _seedNumber = currentSeedNumber;
                    }
                    WriteSeedFile(seedFile, _seedNumber);
                }
                return _seedNumber;
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
                // An error returns an empty seed, and each clearout treats empty as "do nothing".
                return string.Empty;
            }
        }

        /// <summary>
        /// When the stored image seed differs from the skin's, it deletes the brand images and
        /// fonts and the property directories. It then stores the new seed and queues the brand
        /// assets again.
        /// </summary>
        private void ActionBrandAssetClearout(string imageSeedFile, string imageSeedNumber) {
            try {
                if (!string.IsNullOrEmpty(imageSeedNumber) && !imageSeedNumber.Equals(Discover.Skin.ImageSeed)) {
                    FileSystem.DeleteFile(Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "back.png"));
                    FileSystem.DeleteFile(Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "top.png"));
                    FileSystem.DeleteFile(Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "font1.ttf"));
                    FileSystem.DeleteFile(Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "font2.ttf"));
                    FileSystem.DeleteFile(Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "font3.ttf"));
                    FileSystem.DeleteFile(Path.Combine(Discover.BrandPath, Discover.CurrentProperty.ValidationCode, "font4.ttf"));

                    FileSystem.DeleteDirectories(Discover.PropertyPath);
                    WriteSeedFile(imageSeedFile, Discover.Skin.ImageSeed);
                    // The requeued brand.json is downloaded again and re-runs ApplyBrandSkinFile.
                    // The seeds now match, so the clearout does not repeat.
                    AddPropertyImagesToDownloadQueue(Discover.CurrentProperty.ValidationCode);
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
            }
        }

        /// <summary>
        /// A changed track artwork seed empties the whole artwork folder, style images included,
        /// and then stores the new seed.
        /// </summary>
        private void ActionTrackArtworkClearout(string trackArtworkSeedFile, string trackArtworkSeedNumber) {
            try {
                if (!string.IsNullOrEmpty(trackArtworkSeedNumber) && !trackArtworkSeedNumber.Equals(Discover.Skin.TrackArtworkSeed)) {
                    FileSystem.DeleteFiles(Discover.ArtworkPath, "*");
                    WriteSeedFile(trackArtworkSeedFile, Discover.Skin.TrackArtworkSeed);
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
            }
        }

        /// <summary>
        /// A changed style seed removes only files matching style_* from the artwork folder, so
        /// album art is kept.
        /// </summary>
        private void ActionStyleArtworkClearout(string styleArtworkSeedFile, string styleArtworkSeedNumber) {
            try {
                if (!string.IsNullOrEmpty(styleArtworkSeedNumber) && !styleArtworkSeedNumber.Equals(Discover.Skin.StyleArtworkSeed)) {
                    FileSystem.DeleteFiles(Discover.ArtworkPath, "style_*");
                    WriteSeedFile(styleArtworkSeedFile, Discover.Skin.StyleArtworkSeed);
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
            }
        }

        /// <summary>
        /// Any existing seed file is deleted before the new value is written. Write errors are only
        /// logged, so the old value can be lost and the next check then takes the missing-file
        /// path.
        /// </summary>
        private void WriteSeedFile(string seedFile, string seedNumber) {
            try {
                if (File.Exists(seedFile)) {
                    FileSystem.DeleteFile(seedFile);
                }
                using (StreamWriter sw = new StreamWriter(seedFile)) {
                    sw.Write(seedNumber);
                }
            } catch (Exception _ex) {
                Console.WriteLine(_ex);
            }
        }

        /// <summary>
        /// Handler signatures for the events above. They are always invoked with a null sender, and
        /// notification events carry ServiceNotificationEventArgs.
        /// </summary>
        public delegate void BrandDownloaded(object sender, EventArgs e);

        //---EVENT DELEGATES------------------------------------------
        public delegate void MusicImageDownloaded(object sender, EventArgs e);

        public delegate void PropertiesLoaded(object sender, EventArgs e);

        public delegate void PropertyImageDownloaded(object sender, EventArgs e);

        public delegate void SearchSnapshotLoaded(object sender, EventArgs e);

        public delegate void ServiceNotification(object sender, ServiceNotificationEventArgs e);

        public delegate void SnapshotLoaded(object sender, EventArgs e);

        public delegate void TrackTransactionNotification(object sender, ServiceNotificationEventArgs e);

        public delegate void ZoneImageDownloaded(object sender, EventArgs e);

        public delegate void ZonesLoaded(object sender, EventArgs e);
    }
}
