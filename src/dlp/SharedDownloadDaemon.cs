/*
 * Runs the background media downloader for the player channels held in DLP, plus a watcher that
 * applies offline updates from a USB device. Start launches one download thread and the storage
 * thread. In streaming mode the download thread fetches each player's next few tracks. In
 * store-and-forward mode it pulls channel zones from the web API and fetches every advert, visual,
 * playlist and artwork file, then idles until a restart is requested. Both loops share the master
 * and priority download lists, the byte and file counters, Progress and DaemonStatus, and report
 * through LogMessage and UpdateUi, which raise DownloaderChangedEvent. Restart and RequestRestart
 * only set a flag that the loops poll and turn into a RestartDownloaderException to begin a new
 * round.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.device;
using com.torrino.downloader;
using com.torrino.drawing;
using com.torrino.encryption;
using com.torrino.player;
using com.torrino.shared;
using com.torrino.utilities;
using com.torrino.web;

namespace com.torrino.dlp
{
    /// <summary>
    ///     Manages the download of media files.
    /// </summary>
    public class SharedDownloadDaemon : IServiceObject, IDisposable
    {
        /// <summary>
        ///     The number of seconds remaining until all files have been downloaded.
        /// </summary>
        private int _estimatedTimeRemainingInSeconds;

        /// <summary>
        /// Percentage, 0 to 100, of the current track list already processed. DownloadTrackList
        /// sets it to 0 and recomputes it after each asset, and the store-forward loop sets it back
        /// to 100 when a round ends.
        /// </summary>
        public int Progress { get; private set; } = 100;

        /// <summary>
        /// Settings passed to the constructor. Quota, artwork, dynamic-download, download-window
        /// and USB device options are read from here, while operating mode, track limits and disk
        /// management defaults are read from the global DLP.DownloaderSettings.
        /// </summary>
        protected DownloadConfiguration AppSettings;
        /// <summary>
        /// Bytes still to fetch. AppendDownloadsRemaining sums the lengths of missing or
        /// size-mismatched files, and DownloadTrackList subtracts each successful asset's length,
        /// clamping the total at 0.
        /// </summary>
        private long _downloadBytesRemaining;
        /// <summary>
        /// Files still to fetch, set to the master list count minus files already on disk.
        /// DownloadTrackList decrements it on each success and clamps it at 0;
        /// UpdateDistributionStatus turns a completed report into a warning while it is 1 or more.
        /// </summary>
        private int _downloadFilesRemaining;
        /// <summary>
        /// Thread running the download loop. Start picks the loop from DownloadOperatingMode, and
        /// Stop aborts the thread and clears this field.
        /// </summary>
        private Thread _downloadInternetThread;
        /// <summary>
        /// Every distinct track wanted this round, rebuilt by CheckDownloadsRemaining. Its count is
        /// the target that TotalDownloaded is compared against, and CheckDeleteFiles deletes media
        /// files whose paths are not in it.
        /// </summary>
        private List<TrackInfo> _masterDownloads = new List<TrackInfo>();
        /// <summary>
        /// Tracks from the master list that are neither on disk nor recoverable from a legacy flat
        /// path. When dynamic downloads are off, the store-forward loop downloads these before
        /// rechecking the whole master list.
        /// </summary>
        private List<TrackInfo> _priorityDownloads = new List<TrackInfo>();
        /// <summary>
        /// Restart request flag, polled by the store-forward idle wait, by DownloadTrackList when
        /// restarts are allowed, and by CheckDiskSpace. When it is true those points throw
        /// RestartDownloaderException, whose handlers clear it again. It starts true, but the
        /// store-forward loop clears it before its first round.
        /// </summary>
        private bool _restartDownloader = true;
        /// <summary>
        /// Thread that polls every few seconds for a USB update device; started by Start and
        /// aborted by Stop.
        /// </summary>
        private Thread _storageUpdateThread;
        /// <summary>
        /// Web API client, recreated at the top of every download round from a clone of the
        /// downloader settings. It fetches zone lists and submits distribution project status.
        /// </summary>
        private WebApiClientPlayer _webService;

        /// <summary>
        /// Last message passed to LogMessage with any mode other than Verbose; CurrentState carries
        /// it to listeners.
        /// </summary>
        public string LastMessage { get; set; }

        /// <summary>
        ///     Keeps track of free memory.
        /// </summary>
        protected DiskUsage DiskUsageMonitor = new DiskUsage();

        /// <summary>
        ///     Initalizes a new instance of the Downloader class.
        /// </summary>
        public SharedDownloadDaemon(DownloadConfiguration settings)
        {
            // Only stores the settings; no thread or web client exists until Start runs.
            AppSettings = settings;
        }

        /// <summary>
        /// Cleanup is done by Dispose(bool), which stops both threads before dropping the clients.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Gets the downloader status.
        /// </summary>
        public DownloadDaemonStatus DaemonStatus { get; private set; }

        /// <summary>
        ///     Creates class in a state suitable for event notification.
        /// </summary>
        public DownloaderEventArgs CurrentState => new DownloaderEventArgs(LastMessage, Progress, CurrentTransfer.PercentComplete,
                                                                           DaemonStatus, _downloadFilesRemaining,
                                                                           _estimatedTimeRemainingInSeconds, _masterDownloads.Count,
                                                                           _downloadBytesRemaining, CurrentTransfer.Speed);

        /// <summary>
        ///     Gets the disk manager.
        /// </summary>
        public DiskUsage DiskManager => DiskUsageMonitor;

        /// <summary>
        ///     Gets the number of downloads.
        /// </summary>
        public int TotalDownloaded { get; private set; }

        /// <summary>
        ///     Indicates the file transfer service.
        /// </summary>
        public WebApiFileTransferServices CurrentTransfer { get; private set; }

        /// <summary>
        /// Reports the download thread's state. The field is null before Start and after Stop, so
        /// reading this property at those times throws NullReferenceException.
        /// </summary>
        public ThreadState ThreadStatus => _downloadInternetThread.ThreadState;

        /// <summary>
        /// Combines status and progress into one number for callers.
        /// </summary>
        public int StatusId
        {
            get
            {
                // While downloading, the progress percentage is returned, with 0 raised to 1. For
                // example Progress 0 gives 1 and Progress 45 gives 45. In any other state the
                // enum's numeric value is returned.
                if (DaemonStatus == DownloadDaemonStatus.Downloading)
                {
                    return Progress == 0 ? 1 : Progress;
                }
                return (int) DaemonStatus;
            }
        }

        /// <summary>
        ///     Gets progress information about the current transfer performed by the downloader.
        /// </summary>
        public WebApiFileTransferServices FileProgress => CurrentTransfer;

        /// <summary>
        ///     Occurs when high level information about the downloader changes.
        /// </summary>
        public event DownloaderChanged DownloaderChangedEvent;

        /// <summary>
        /// Each raiser in this class invokes its event with a null sender, so handlers learn the
        /// daemon's state only from the event arguments.
        /// </summary>
        public void OnDownloaderChanged(DownloaderEventArgs e)
        {
            DownloaderChangedEvent?.Invoke(null, e);
        }

        /// <summary>
        ///     Occurs when downloader settings changed.
        /// </summary>
        public event DownloaderSettingsChanged DownloaderSettingsChangedEvent;

        /// <summary>
        /// Raised by no method in this class; only outside callers trigger it.
        /// </summary>
        public void OnDownloaderSettingsChanged(DownloaderConfigurationEventArgs e)
        {
            DownloaderSettingsChangedEvent?.Invoke(null, e);
        }

        /// <summary>
        ///     Occurs when log information about the downloader changes.
        /// </summary>
        public event DownloaderLogChanged DownloaderLogChangedEvent;

        public void OnDownloaderLogChanged(DownloaderEventArgs e)
        {
            DownloaderLogChangedEvent?.Invoke(null, e);
        }

        /// <summary>
        ///     Occurs when a music image has been downloaded.
        /// </summary>
        public event MusicImageDownloaded MusicImageDownloadedEvent;

        /// <summary>
        /// Raised by DownloadArtwork once for each style or album image that downloads
        /// successfully.
        /// </summary>
        public void OnMusicImageDownloaded(EventArgs e)
        {
            MusicImageDownloadedEvent?.Invoke(null, e);
        }

        /// <summary>
        ///     Occurs when an event image has been downloaded.
        /// </summary>
        public event EventImageDownloaded EventImageDownloadedEvent;

        /// <summary>
        /// Raised by DownloadEventArtwork once for each event image that downloads successfully.
        /// </summary>
        public void OnEventImageDownloaded(EventArgs e)
        {
            EventImageDownloadedEvent?.Invoke(null, e);
        }

        /// <summary>
        ///     Occurs when a brand image has been downloaded.
        /// </summary>
        public event BrandImageDownloaded BrandImageDownloadedEvent;

        /// <summary>
        /// Raised by DownloadSkinArtwork once for each branding file that downloads successfully.
        /// </summary>
        public void OnBrandImageDownloaded(EventArgs e)
        {
            BrandImageDownloadedEvent?.Invoke(null, e);
        }


        /// <summary>
        /// Handler signatures for the events declared above; every raiser passes null as the
        /// sender.
        /// </summary>
        public delegate void DownloaderChanged(object sender, DownloaderEventArgs e);

        public delegate void DownloaderSettingsChanged(object sender, DownloaderConfigurationEventArgs e);

        public delegate void DownloaderLogChanged(object sender, DownloaderEventArgs e);

        public delegate void MusicImageDownloaded(object sender, EventArgs e);

        public delegate void EventImageDownloaded(object sender, EventArgs e);

        public delegate void BrandImageDownloaded(object sender, EventArgs e);

        /// <summary>
        ///     Cleans up any resources being used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released; Stop and the field resets run only on the
            // explicit Dispose path.
            if (!disposing)
            {
                return;
            }
            // Stop includes its fixed five-second wait, so disposing blocks for at least that
            // long.
            Stop();
            
            CurrentTransfer = null;
            _webService = null;
        }

        /// <summary>
        ///     Starts the downloader.
        /// </summary>
        public void Start()
        {
            try
            {
                // Shows Waiting until a download loop reaches its download step and sets
                // Downloading.
                DaemonStatus = DownloadDaemonStatus.Waiting;
                LogMessage("Start", LogMode.Information, SourceThread.Downloader);
                // When no disk space management path is configured, the application path becomes
                // the default and the settings are written back so the value persists across
                // starts.
                if (string.IsNullOrEmpty(DLP.DownloaderSettings.DiskSpaceManagement))
                {
                    DLP.DownloaderSettings.DiskSpaceManagement = DLP.GeneralSettings.ApplicationPath;
                    DLP.DownloaderSettings.Write(DLP.GeneralSettings.ApplicationPath);
                    LogMessage("Disk space management set to application path: " + DLP.GeneralSettings.ApplicationPath,
                               LogMode.Information, SourceThread.Downloader);
                }
                // Any download thread from an earlier Start is aborted and given a second to
                // unwind before its replacement is created.
                if (_downloadInternetThread != null)
                {
                    _downloadInternetThread.Abort();
                    Thread.Sleep(1000);
                }
                // Operating mode 1 selects the streaming loop; any other value selects the
                // store-and-forward loop.
                if (DLP.DownloaderSettings.DownloadOperatingMode == 1)
                {
                    _downloadInternetThread = new Thread(DownloadProcessStream)
                    {
                        Name = "Downloader",
                        Priority = ThreadPriority.BelowNormal
                    };
                }
                else
                {
                    _downloadInternetThread = new Thread(DownloadProcessStoreForward)
                    {
                        Name = "Downloader",
                        Priority = ThreadPriority.BelowNormal
                    };
                }
                _downloadInternetThread.Start();
                // Yields the processor so the new thread can begin running.
                Thread.Sleep(0);

                // The USB update watcher runs in both operating modes, alongside the download
                // thread.
                _storageUpdateThread = new Thread(StorageUpdateProcess)
                {
                    Name = "USBUpdater",
                    Priority = ThreadPriority.BelowNormal
                };
                _storageUpdateThread.Start();
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                // Failures are only logged; DaemonStatus stays Waiting and any thread already
                // started keeps running.
                LogMessage("Start " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        ///     Stops the Downloader.
        /// </summary>
        public void Stop()
        {
            try
            {
                LogMessage("Stop", LogMode.Information, SourceThread.Downloader);
                // The five-second pause comes before the aborts, so the caller blocks for at least
                // that long.
                Thread.Sleep(5000);
                // Aborting raises ThreadAbortException inside each loop, whose handlers break out
                // of their while loops so the threads end.
                if (_downloadInternetThread != null)
                {
                    _downloadInternetThread.Abort();
                    _downloadInternetThread = null;
                }
                if (_storageUpdateThread != null)
                {
                    _storageUpdateThread.Abort();
                    _storageUpdateThread = null;
                }

                // With CurrentTransfer null, UpdateUi returns at once, so no further change events
                // are raised after Stop.
                _webService = null;
                CurrentTransfer = null;
            }
            catch (Exception ex)
            {
                LogMessage("Stop " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Reports the state of a zone's last distribution project to the server for one channel.
        /// </summary>
        private void UpdateDistributionStatus(int channelIndex, Zone channelInfo, DistributionProjectStatus statusId,
                                              string statusMessage)
        {
            try
            {
                // Three early exits: no zone, no project id (0), or the player has already
                // recorded this project id as completed. The last one means a cleanly completed
                // project is reported only once.
                if (channelInfo == null)
                {
                    return;
                }
                if (channelInfo.LastDistributionProjectId == 0)
                {
                    return;
                }
                if (DLP.Player[channelIndex].Settings.LastDistributionProjectId == channelInfo.LastDistributionProjectId)
                {
                    return;
                }

                // The record carries the requested status and message; the completed branch below
                // may downgrade it before submission.
                DistributionProject mlProjectStatus = new DistributionProject
                {
                    DistributionProjectStatus = statusId,
                    DistributionProjectId = channelInfo.LastDistributionProjectId,
                    Message = statusMessage
                };

                // A completed report becomes a Warning with reasons appended when fewer files are
                // on disk than the master list holds, or when any file is still counted as
                // remaining. For example, TotalDownloaded 95 against 100 master tracks adds "total
                // downloads 95 Vs 100".
                if (statusId == DistributionProjectStatus.Completed)
                {
                    if (TotalDownloaded < _masterDownloads.Count)
                    {
                        mlProjectStatus.DistributionProjectStatus = DistributionProjectStatus.Warning;
                        mlProjectStatus.Message += "Distibution completed with errors: total downloads " + TotalDownloaded + " Vs " +
                                                   _masterDownloads.Count;
                    }
                    if (_downloadFilesRemaining >= 1)
                    {
                        mlProjectStatus.DistributionProjectStatus = DistributionProjectStatus.Warning;
                        mlProjectStatus.Message += "Distibution completed with errors: downloads remaining " + _downloadFilesRemaining;
                    }
                    _webService.SubmitDistributionProjectStatus(DLP.GeneralSettings.LicenceKey, DLP.GeneralSettings.MachineKey, mlProjectStatus,
                                                                channelInfo.LastDistributionProjectId);
                    // Only a report that stayed Completed is stored in the player settings and
                    // saved through the SaveSettings command. Storing it makes the id guard above
                    // skip later reports for this project, while a Warning leaves the id unchanged
                    // so the next round reports it again.
                    if (mlProjectStatus.DistributionProjectStatus == DistributionProjectStatus.Completed
                        && DLP.Player[channelIndex].Settings.LastDistributionProjectId != mlProjectStatus.DistributionProjectId)
                    {
                        DLP.Player[channelIndex].Settings.LastDistributionProjectId = mlProjectStatus.DistributionProjectId;
                        DLP.Player[channelIndex].RequestCommand(PlayerCommands.SaveSettings, new Object());
                    }
                }
                else
                {
                    // Non-completion states such as Caching and Failed are submitted unchanged
                    // each time they occur, with no deduplication.
                    _webService.SubmitDistributionProjectStatus(DLP.GeneralSettings.LicenceKey, DLP.GeneralSettings.MachineKey, mlProjectStatus,
                                                                channelInfo.LastDistributionProjectId);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a server error or a missing client, is logged and the
                // method returns without retrying.
                LogMessage("UpdateDistributionStatus " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Decides whether a download round may proceed. It returns false when no media path is
        /// given, and true straight away when the quota is 0, which disables both limits.
        /// </summary>
        private bool VerifyUpdateSize(int channelIndex, Zone zoneInfo, List<TrackInfo> trackList, string mediaPath, long sizeLimit)
        {
            if (string.IsNullOrEmpty(mediaPath))
            {
                return false;
            }
            if (sizeLimit == 0)
            {
                return true;
            }
            // total sums the lengths of tracks not yet on disk, which is the bytes this update
            // still needs; used sums the lengths of all tracks, which is the size of the whole
            // collection.
            long total = 0, used = 0;

            try
            {
                foreach (TrackInfo track in trackList)
                {
                    if (!File.Exists(Path.Combine(mediaPath, track.FileName)))
                    {
                        total += track.Length;
                    }
                    used += track.Length;
                }

                // Example: three 10 MB tracks with one already present give total 20 MB; with a 15
                // MB quota the update is refused and a Failed status is reported.
                if (total > sizeLimit)
                {
                    LogMessage("Download Exceeded Limit  " + total + " > " + sizeLimit + " Aborting.", LogMode.Wtf, SourceThread.Downloader);
                    UpdateDistributionStatus(channelIndex, zoneInfo, DistributionProjectStatus.Failed, "Total update size exceeded the download quota, Aborting.  Estimated update " +
                                                total + " Bytes, Quota from server is " + sizeLimit);
                    return false;
                }

                // The whole collection, not only the missing part, is compared against the
                // device's total capacity rather than its free space.
                if (used > DiskUsageMonitor.TotalSpace)
                {
                    LogMessage(
                               "Total media collection size exceeded the storage capacity of the device, Aborting.  Estimated update " + used + " Bytes, Storage is "
                               + DiskUsageMonitor.TotalSpace, LogMode.Wtf, SourceThread.Downloader);

                    UpdateDistributionStatus(channelIndex, zoneInfo, DistributionProjectStatus.Failed,
                                            "Total media collection size exceeded the storage capacity of the device, Aborting.  Estimated update " +
                                             used + " Bytes, Storage is " + DiskUsageMonitor.TotalSpace);

                    return false;
                }
            }
            catch (Exception ex)
            {
                // An error while checking, such as an unreadable path, is logged and the method
                // falls through to true, so the download goes ahead.
                LogMessage("VerifyUpdateSize " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
            return true;
        }


        /// <summary>
        /// Fetches branding files for a channel into the media folder. Each item's server path and
        /// file name form the source, and the destination is the matching folder under the media
        /// path.
        /// </summary>
        private void DownloadSkinArtwork(List<PlayItem> downloads)
        {
            try
            {
                foreach (PlayItem item in downloads)
                {
                    // Backslashes from Path.Combine are turned into forward slashes so the source
                    // is usable in the download URL.
                    string source = Path.Combine(item.ServerPath, item.FileName).Replace('\\', '/');
                    string destination = Path.Combine(DLP.GeneralSettings.MediaPath, Path.GetDirectoryName(source)).Replace('\\', '/');

                    // The parent folder is created before the transfer so the download has
                    // somewhere to write.
                    if (!Directory.Exists(Path.GetDirectoryName(destination)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    }
                    if (File.Exists(destination))
                    {
                        continue;
                    }
                    // Only successful transfers raise the brand image event; failures are logged
                    // by DownloadWebUri.
                    if (DownloadWebUri(source, destination, 0, false))
                    {
                        OnBrandImageDownloaded(new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("DownloadEventArtwork " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Fetches event images for a channel's event profiles into the channel's own folder under
        /// the playlist path, named by channel number.
        /// </summary>
        private void DownloadEventArtwork(int channelIndex, List<ProfileItem> downloads, bool downloadArtwork)
        {
            if (!downloadArtwork)
            {
                return;
            }
            if (downloads == null)
            {
                return;
            }

            try
            {
                foreach (ProfileItem profileItem in downloads)
                {
                    // The image is looked up by profile id alone, with an empty artist name.
                    string artistName = string.Empty;
                    int profileId = profileItem.ProfileId;
                    string artworkPath = MusicArtwork.FindEventImageUri(artistName, profileId.ToString(), AppSettings.ArtworkQuality);
                    // Profiles with no known image are skipped.
                    if (string.IsNullOrEmpty(artworkPath))
                    {
                        continue;
                    }
                    // The file is checked under its own name inside the channel folder, which is
                    // where the transfer places it, so images already present are not fetched
                    // again.
                    if (File.Exists(Path.Combine(DLP.GeneralSettings.PlaylistPath, channelIndex.ToString(), Path.GetFileName(artworkPath))))
                    {
                        continue;
                    }
                    if (DownloadWebUri(artworkPath, Path.Combine(DLP.GeneralSettings.PlaylistPath, channelIndex.ToString()), 0, false))
                    {
                        OnEventImageDownloaded(new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("DownloadEventArtwork " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Brings one media file into the media path. Sources are tried in order: the local cache,
        /// a legacy flat file in the media root, and finally the server. It returns the result of
        /// the last step it attempted.
        /// </summary>
        private bool DownloadAsset(TrackInfo assetName, bool artwork)
        {
            // When the file is already in place and no cache or legacy copy exists, no step runs
            // and false is returned, so callers do not count it as a new download.
            bool status = false;

            try
            {
                // Tracks are stored in subfolders that mirror the server path; that subfolder is
                // created first so copies and downloads can write into it.
                string destinationPath = Path.Combine(DLP.GeneralSettings.MediaPath, Path.GetDirectoryName(assetName.FileName));
                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }
                // Legacy path: the track's short name directly in the media root, from an older
                // flat layout.
                string path = Path.Combine(DLP.GeneralSettings.MediaPath, assetName.ShortName);
                string assetPath = Path.Combine(DLP.GeneralSettings.MediaPath, assetName.FileName);
                string cachePath = Path.Combine(DLP.GeneralSettings.CachePath, assetName.FileName);

                if (File.Exists(cachePath))
                {
                    LogMessage("Cached " + assetName, LogMode.Information, SourceThread.Downloader);
                    status = FileSystem.Copy(cachePath, assetPath);
                }

                // A legacy file is copied into the new layout, and the flat copy is deleted only
                // after the copy succeeds.
                if (File.Exists(path))
                {
                    LogMessage("Legacy " + assetName, LogMode.Information, SourceThread.Downloader);
                    status = FileSystem.Copy(path, assetPath);
                    if (status)
                    {
                        LogMessage("Deleting legacy file: " + path, LogMode.Information, SourceThread.Downloader);
                        FileSystem.DeleteFile(path);
                    }
                }

                // The server is contacted only when neither the cache nor a legacy file produced
                // the target.
                if (!File.Exists(assetPath))
                {
                    LogMessage("Downloading " + assetName, LogMode.Information, SourceThread.Downloader);
                    UpdateUi("Downloading " + assetName);

                    bool encryptDownload = false;
                    // A download is encrypted only when encryption is enabled globally and the
                    // track's base media type is 1.
                    if (DLP.GeneralSettings.EncryptionEnabled)
                    {
                        if (assetName.BaseMediaType == 1)
                        {
                            encryptDownload = true;
                        }
                    }

                    status = false;
                    status = DownloadWebUri(assetName.FileName, destinationPath, assetName.Length, encryptDownload);
                    if (status)
                    {
                        // Artwork is fetched only after a successful server download; tracks that
                        // come from the cache or a legacy file get no artwork here.
                        DownloadArtwork(assetName, artwork);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as warnings, and the status from the last completed step is
                // returned.
                LogMessage("DownloadAsset " + Path.GetFileName(assetName.FileName) + " " + ex.Message, LogMode.Warning,
                           SourceThread.Downloader);
            }
            return status;
        }

        /// <summary>
        /// Fetches a track's artwork into the artwork folder. A style image is fetched first, then
        /// an album image found from the track's file name without its extension. Each is skipped
        /// when a file with the same name is already there.
        /// </summary>
        private void DownloadArtwork(TrackInfo assetName, bool artwork)
        {
            try
            {
                // Tracks with StyleId 0 get no artwork, and neither does any track when the
                // artwork flag is off.
                if (assetName.StyleId == 0)
                {
                    return;
                }
                if (!artwork)
                {
                    return;
                }
                const string artistName = "";

                string artworkPath = MusicArtwork.FindStyleImageUri(artistName, assetName.StyleId.ToString(), false, AppSettings.ArtworkQuality);
                if (!string.IsNullOrEmpty(artworkPath))
                {
                    if (!File.Exists(Path.Combine(DLP.GeneralSettings.Artwork, Path.GetFileName(artworkPath))))
                    {
                        if (DownloadWebUri(artworkPath, DLP.GeneralSettings.Artwork, 0, false))
                        {
                            OnMusicImageDownloaded(new EventArgs());
                        }
                    }
                }

                // Tracks with style 112 receive only the style image, never the album image.
                if (assetName.StyleId == 112)
                {
                    return;
                }
                artworkPath = MusicArtwork.FindAlbumImageUri(string.Empty, Path.GetFileNameWithoutExtension(assetName.FileName),
                                                             AppSettings.ArtworkQuality);
                if (!string.IsNullOrEmpty(artworkPath))
                {
                    if (!File.Exists(Path.Combine(DLP.GeneralSettings.Artwork, Path.GetFileName(artworkPath))))
                    {
                        if (DownloadWebUri(artworkPath, DLP.GeneralSettings.Artwork, 0, false))
                        {
                            OnMusicImageDownloaded(new EventArgs());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("DownloadAsset " + Path.GetFileName(assetName.FileName) + "\n" + ex.Message, LogMode.Warning, SourceThread.Downloader);
            }
        }

        /// <summary>
        ///     Download web uri.
        /// </summary>
        private bool DownloadWebUri(string assetName, string destinationPath, long destinationBytes, bool encryptDownload)
        {
            try
            {
                // A single leading slash is removed so the URL does not get a doubled separator.
                // For example "/music/a.mp3" becomes DIRECTORY_SERVER_CONTENT + "/music/a.mp3".
                if (assetName.StartsWith("/", StringComparison.Ordinal))
                {
                    assetName = assetName.Substring(1);
                }
                // destinationBytes is the expected length passed to the transfer; artwork callers
                // pass 0.
                DownloadResult result = CurrentTransfer.DownloadFile(GLOBAL.DIRECTORY_SERVER_CONTENT + "/" + assetName, destinationPath, null,
                                                                     destinationBytes, encryptDownload, GLOBAL.PASSKEY);

                if ((result == DownloadResult.DownloadOk))
                {
                    return true;
                }

                LogMessage("Download Failed: " + GLOBAL.DIRECTORY_SERVER_CONTENT + "/" + assetName + "->" + destinationPath + " " + result, LogMode.Error,
                           SourceThread.Downloader);
                return false;
            }
            catch (Exception ex)
            {
                // Any exception, including one raised because CurrentTransfer is null after Stop,
                // is logged and reported as false.
                LogMessage("DownloadWebUri " + assetName + " " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return false;
            }
        }

        /// <summary>
        /// Applies an offline update from a storage device for every channel. The sequence is:
        /// mount if needed, skip devices that carry a licence marker, validate and copy each
        /// channel's database, stop playback, run the pre-update script, reinitialise the player,
        /// copy media files, restart playback, write an OK marker, run the post-update script and
        /// unmount.
        /// </summary>
        private void ProcessStorageUpdate(string storageDevice, string mountPoint, string fileSystemType, string databasePath,
                                          string mediaPath)
        {
            try
            {
                // When the operating system does not mount devices itself, the device node must
                // exist, and it is mounted here whenever the offline updates folder is not already
                // visible under the mount point.
                if (!AppSettings.DeviceMountedbyOs)
                {
                    if (!File.Exists(storageDevice))
                    {
                        return;
                    }
                    if (!Directory.Exists(Path.Combine(mountPoint, GLOBAL.DIRECTORY_OFFLINE_UPDATES)))
                    {
                        if (AppSettings.DeviceMountedbyOs)
                        {
                            Thread.Sleep(5000);
                            return;
                        }
                        if (!Exec.Mount(storageDevice, mountPoint, fileSystemType))
                        {
                            LogMessage("USB attached unable to mount " + storageDevice + " on " + mountPoint + " as " + fileSystemType,
                                       LogMode.Warning, SourceThread.Downloader);
                            Thread.Sleep(5000);
                            return;
                        }
                    }
                }
                // A file named after the licence key on the device marks it as already handled
                // (OK, INVALID or FAILED), so each device is processed at most once per marker.
                if (File.Exists(Path.Combine(mountPoint, DLP.GeneralSettings.LicenceKey)))
                {
                    return;
                }
                // A device without the offline updates folder is marked INVALID, unless the OS
                // does the mounting, in which case the check is retried on a later poll.
                if (!Directory.Exists(Path.Combine(mountPoint, GLOBAL.DIRECTORY_OFFLINE_UPDATES)))
                {
                    if (AppSettings.DeviceMountedbyOs)
                    {
                        Thread.Sleep(5000);
                        return;
                    }
                    LogMessage("USB attached but not valid update", LogMode.Warning, SourceThread.Downloader);
                    FileSystem.Touch(Path.Combine(mountPoint, DLP.GeneralSettings.LicenceKey), "INVALID");
                    return;
                }

                // Channels are numbered from 1, up to but excluding TotalChannels.
                for (int channelIndex = 1; channelIndex < DLP.Service.TotalChannels; channelIndex++)
                {
                    if (!CheckDatabaseIsValid(DLP.GeneralSettings.LicenceKey, channelIndex, mountPoint,
                                              Path.Combine(@databasePath, channelIndex.ToString()),
                                              Path.Combine(@mountPoint, GLOBAL.DIRECTORY_OFFLINE_UPDATES)))
                    {
                        // Returns without writing a marker, so the device is examined again on the
                        // next poll.
                        LogMessage("USB attached but not valid update for this license", LogMode.Warning, SourceThread.Downloader);
                        return;
                    }
                    LogMessage("USB update running, pausing playback.", LogMode.Warning, SourceThread.Downloader);

                    // Playback stops and a ten-second pause follows before the pre-update script
                    // runs.
                    DLP.Player[channelIndex].RequestCommand(PlayerCommands.UpdateStop);
                    DelayDownloads(10);

                    LogMessage("USB running pre-update scripts.", LogMode.Warning, SourceThread.Downloader);
                    // The pre-update script from the device runs as root with the largest possible
                    // timeout.
                    Exec.RunInTmpAsRoot(Path.Combine(@mountPoint, GLOBAL.FILE_PRE_UPDATE_SCRIPT), Int32.MaxValue);

                    LogMessage("USB update reinit downloader.", LogMode.Warning, SourceThread.Downloader);
                    // After asking the player to reinitialise, the code polls every second until
                    // Initalising is false, then waits another ten seconds before copying media.
                    DLP.Player[channelIndex].RequestCommand(PlayerCommands.Reinit, true);
                    Thread.Sleep(1000);
                    while (DLP.Player[channelIndex].Initalising)
                    {
                        Thread.Sleep(1000);
                    }
                    DelayDownloads(10);

                    // Media files are collected from the device root and from its media subfolder;
                    // only files whose type ParseMediaType recognises are kept.
                    List<string> mediaFiles = new List<string>();
                    foreach (string file in Directory.GetFiles(@mountPoint))
                    {
                        if (new PlayItem().ParseMediaType("", file, "", "", 0) != PlayItemType.Unknown)
                        {
                            mediaFiles.Add(file);
                        }
                    }
                    foreach (string file in Directory.GetFiles(Path.Combine(@mountPoint, GLOBAL.DIRECTORY_MEDIA)))
                    {
                        if (new PlayItem().ParseMediaType("", file, "", "", 0) != PlayItemType.Unknown)
                        {
                            mediaFiles.Add(file);
                        }
                    }
                    foreach (string file in mediaFiles)
                    {
                        if (file == null)
                        {
                            continue;
                        }
                        UpdateUi("Checking " + file);
                        // When the disk monitor reports Stop, a FAILED marker is written and the
                        // method returns, so the remaining channels, the OK marker, the
                        // post-update script and the unmount are all skipped.
                        if (DiskUsageMonitor.Status == DiskUsageStatus.Stop)
                        {
                            FileSystem.Touch(Path.Combine(@mountPoint, DLP.GeneralSettings.LicenceKey),
                                             "FAILED: Disk space threshold met, update aborted.");
                            return;
                        }

                        LogMessage("Copying " + file + " to " + mediaPath, LogMode.Information, SourceThread.Downloader);
                        // Files are copied flat into the media path under their own names.
                        FileSystem.Copy(file, Path.Combine(@mediaPath, Path.GetFileName(file)));
                    }

                    LogMessage("USB starting player.", LogMode.Warning, SourceThread.Downloader);
                    DLP.Player[channelIndex].RequestCommand(PlayerCommands.UpdateStart);
                }

                LogMessage("USB update completed.", LogMode.Warning, SourceThread.Downloader);
                // The OK marker is written before the post-update script runs.
                FileSystem.Touch(Path.Combine(@mountPoint, DLP.GeneralSettings.LicenceKey), "OK");

                LogMessage("USB running post-update scripts.", LogMode.Warning, SourceThread.Downloader);
                Exec.RunInTmpAsRoot(Path.Combine(@mountPoint, GLOBAL.FILE_POST_UPDATE_SCRIPT), Int32.MaxValue);

                // The device is unmounted only when this code did the mounting.
                if (!AppSettings.DeviceMountedbyOs)
                {
                    if (!Exec.Umount(storageDevice))
                    {
                        LogMessage("Error failed to unmount " + mountPoint, LogMode.Error, SourceThread.Downloader);
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                LogMessage("ApplyStorageUpdate " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Copies the player database for one channel from the device and reports whether that
        /// succeeded. A database at the device root is copied without any licence or checksum
        /// check. Otherwise each update folder is searched for an instruction line that authorises
        /// this licence and channel.
        /// </summary>
        private bool CheckDatabaseIsValid(string licenseKey, int channelNo, string mountPoint, string databasePath, string offlineUpdatePath)
        {
            try
            {
                if (File.Exists(Path.Combine(@mountPoint, GLOBAL.FILE_PLAYER_DATABASE)))
                {
                    LogMessage("Copying " + GLOBAL.FILE_PLAYER_DATABASE + " to " + databasePath, LogMode.Information, SourceThread.Downloader);
                    if (!FileSystem.Copy(Path.Combine(@mountPoint, GLOBAL.FILE_PLAYER_DATABASE), Path.Combine(@databasePath, GLOBAL.FILE_PLAYER_DATABASE)))
                    {
                        LogMessage("Unable to copy " + GLOBAL.FILE_PLAYER_DATABASE + " aborting.", LogMode.Error, SourceThread.Downloader);
                        return false;
                    }
                    return true;
                }

                // Only subfolders that contain an instruction file are considered.
                foreach (string directory in Directory.GetDirectories(offlineUpdatePath))
                {
                    if (!File.Exists(Path.Combine(directory, GLOBAL.FILE_UPDATE_INSTRUCTION)))
                    {
                        continue;
                    }
                    FileEncryptor encryptUtility = new FileEncryptor(GLOBAL.PASSKEY);

                    // The instruction file is decrypted with the shared passkey, NUL characters
                    // are removed and the text is split into non-empty lines.
                    string[] updateInstructions =
                        new ASCIIEncoding().GetString(encryptUtility.DecryptFile(Path.Combine(directory, GLOBAL.FILE_UPDATE_INSTRUCTION),
                                                                                 GLOBAL.PASSKEY)).Replace("\0", "").Split(
                                                                                                                          "\n".ToCharArray(),
                                                                                                                          StringSplitOptions
                                                                                                                              .RemoveEmptyEntries);
                    // The folder's name must parse as an integer; it is the channel group that the
                    // instruction lines are matched against.
                    string channelFolderNo = new FileInfo(directory).Name;
                    int channelFolderGroup;
                    if (!int.TryParse(channelFolderNo, out channelFolderGroup))
                    {
                        LogMessage("Channel group folder name invalid: " + channelFolderNo + " from: " + directory, LogMode.Verbose,
                                   SourceThread.Downloader);
                        continue;
                    }
                    // Lines are read from index 1, so the first line is never treated as an
                    // instruction; the bound is the array length.
                    for (int i = 1; i < updateInstructions.GetUpperBound(0) + 1; i++)
                    {
                        // Each line is tab-separated as licence, channel, group. For example, in
                        // folder "2", the line "KEY<tab>1<tab>2" applies to channel 1 on a device
                        // holding licence KEY.
                        string[] parms = updateInstructions[i].Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (parms.Length < 3)
                        {
                            LogMessage(string.Format("Update instruction, invalid number of items on line: {0}", i), LogMode.Verbose,
                                       SourceThread.Downloader);
                            continue;
                        }
                        if (string.IsNullOrEmpty(parms[0]))
                        {
                            LogMessage("Update instruction, licence invalid: " + parms[0], LogMode.Verbose, SourceThread.Downloader);
                            continue;
                        }
                        int channelInstruction;
                        if (!int.TryParse(parms[1], out channelInstruction))
                        {
                            LogMessage("Update instruction, channel invalid: " + parms[1], LogMode.Verbose, SourceThread.Downloader);
                            continue;
                        }
                        int groupInstruction;
                        if (!int.TryParse(parms[2], out groupInstruction))
                        {
                            LogMessage("Update instruction, channel group invalid: " + parms[2], LogMode.Verbose, SourceThread.Downloader);
                            continue;
                        }
                        if (channelNo != channelInstruction || channelFolderGroup != groupInstruction)
                        {
                            LogMessage(
                                       string.Format("Update instruction, channel group folder: {0} does not apply to channel: {1}",
                                                     channelFolderNo, channelNo), LogMode.Information, SourceThread.Downloader);
                            continue;
                        }
                        // The licence field must equal this device's key or the literal ***ALL***.
                        // A matching line ends the search, whatever the outcome of the checksum
                        // and the copy.
                        if (parms[0].Trim() == licenseKey || parms[0].Trim() == "***ALL***")
                        {
                            LogMessage("Update instruction, valid license key found: " + parms[0].Trim(), LogMode.Information,
                                       SourceThread.Downloader);

                            // The folder's database must pass its MD5 check before it is copied
                            // into the channel's data folder.
                            if (!Md5Sum.VerifyMd5File(Path.Combine(@directory, GLOBAL.FILE_PLAYER_DATABASE)))
                            {
                                LogMessage("Database failed md5sum check " + GLOBAL.FILE_PLAYER_DATABASE + " aborting.", LogMode.Error,
                                           SourceThread.Downloader);
                                return false;
                            }

                            LogMessage("Copying " + GLOBAL.FILE_PLAYER_DATABASE + " to " + databasePath, LogMode.Information,
                                       SourceThread.Downloader);

                            if (!FileSystem.Copy(Path.Combine(@directory, GLOBAL.FILE_PLAYER_DATABASE), Path.Combine(@databasePath, GLOBAL.FILE_PLAYER_DATABASE)))
                            {
                                LogMessage("Database failed to copy " + GLOBAL.FILE_PLAYER_DATABASE + " aborting.", LogMode.Error, SourceThread.Downloader);
                                return false;
                            }
                            return true;
                        }
                    }
                }
                // Reached when no folder and no line matched, so the update is rejected for this
                // channel.
                LogMessage("Invalid Update License Key Not Found.", LogMode.Error, SourceThread.Downloader);
                return false;
            }
            catch (Exception ex)
            {
                LogMessage("CheckValidUpdate " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return false;
            }
        }

        /// <summary>
        ///     Wait the specified number of seconds.
        /// </summary>
        /// <param name="seconds">seconds.</param>
        private void DelayDownloads(int seconds)
        {
            for (int i = 0; i < seconds; i++)
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Polling loop for the USB update device, run on its own thread until application
        /// shutdown. It idles in five-second steps until both the device path and the mount point
        /// are configured.
        /// </summary>
        private void StorageUpdateProcess()
        {
            while (!GLOBAL.MODE_SHUTDOWN_APP)
            {
                try
                {
                    if (string.IsNullOrEmpty(AppSettings.DeviceUpdate))
                    {
                        Thread.Sleep(5000);
                        continue;
                    }
                    if (string.IsNullOrEmpty(AppSettings.DeviceMountPoint))
                    {
                        Thread.Sleep(5000);
                        continue;
                    }
                    // When the device node is gone but still mounted, the stale mount is removed
                    // so a later insert can be mounted again.
                    if (!File.Exists(AppSettings.DeviceUpdate))
                    {
                        if (Exec.IsMounted(AppSettings.DeviceUpdate))
                        {
                            Exec.Umount(AppSettings.DeviceUpdate);
                        }
                    }
                    Thread.Sleep(5000);
                    // Called on every poll; the licence marker written on the device keeps a
                    // handled device from being applied again.
                    ProcessStorageUpdate(AppSettings.DeviceUpdate, AppSettings.DeviceMountPoint, AppSettings.DeviceFileSystem,
                                         DLP.GeneralSettings.DataPath, DLP.GeneralSettings.MediaPath);
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    LogMessage("StorageUpdateProcess " + ex.Message, LogMode.Error, SourceThread.Downloader);
                }
            }
        }

        /// <summary>
        /// Prepares a download thread: creates both web clients from settings clones, counts the
        /// files already in media subfolders and tidies the downloads folder.
        /// </summary>
        private void InitDownloader()
        {
            try
            {
                _webService = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(), SourceThread.Downloader);
                CurrentTransfer = new WebApiFileTransferServices(DLP.DownloaderSettings.Clone(), DLP.GeneralSettings.LicenceKey,
                                                                 SourceThread.Downloader);
                TotalDownloaded = GetDownloadCount(DLP.GeneralSettings.MediaPath);
                // The -3 argument is passed through to CleanUpDirectories; the download loops use
                // the same call after each round.
                FileSystem.CleanUpDirectories(DLP.GeneralSettings.DownloadPath, -3);
            }
            catch (RestartDownloaderException)
            {

            }
            catch (RestartNextRoundException)
            {

            }
            catch (Exception ex)
            {
                LogMessage("Downloader failed to initalise web services " + ex, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        ///     Downloads an individual track to cache on demand.
        /// </summary>
        private void DownloadProcessStream()
        {
            try
            {
                InitDownloader();

                // The window defaults to 10 tracks when unset or not positive, and the data size
                // limit is forced to 100000000 bytes in this mode.
                if (DLP.DownloaderSettings.DownloadMaxTracks <= 0)
                {
                    DLP.DownloaderSettings.DownloadMaxTracks = 10;
                }
                DLP.DownloaderSettings.MaxDataSize = 100000000;
            }
            catch (Exception ex)
            {
                LogMessage("DownloadProcessStream " + ex, LogMode.Error, SourceThread.Downloader);
            }

            while (!GLOBAL.MODE_SHUTDOWN_APP)
            {
                try
                {
                    // Fresh web clients are built every round, so settings changed since the last
                    // round take effect.
                    _webService = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(), SourceThread.Downloader);
                    CurrentTransfer = new WebApiFileTransferServices(DLP.DownloaderSettings.Clone(), DLP.GeneralSettings.LicenceKey,
                                                                     SourceThread.Downloader);
                    // If the channels are not ready, the loop waits ten seconds and tries again.
                    if (!CheckChannelsInitalised())
                    {
                        DelayDownloads(10);
                        continue;
                    }
                    // Music is excluded from this rebuild; it comes from the playback window
                    // below.
                    CheckDownloadsRemaining(true, false, true);
                    for (int i = 1; i < DLP.Player.Count; i++)
                    {
                        if (DLP.Player[i] == null)
                        {
                            continue;
                        }
                        if (DLP.Player[i].NextPlaying == null)
                        {
                            continue;
                        }

                        // Each player's next track is added first, then up to DownloadMaxTracks
                        // playlist items from the current play index.
                        _masterDownloads.Add(DLP.Player[i].NextPlaying.ToTrackInfo());

                        // Example: PlayIndex 5, a window of 10 and 12 playlist items gives items 5
                        // to 11. A play index of -1 skips every iteration.
                        for (int j = DLP.Player[i].PlayIndex; j < DLP.Player[i].PlayIndex + DLP.DownloaderSettings.DownloadMaxTracks; j++)
                        {
                            if (DLP.Player[i].PlayIndex == -1)
                            {
                                continue;
                            }
                            if (j >= DLP.Player[i].PlayListItems.Count)
                            {
                                break;
                            }
                            PlayItem file = DLP.Player[i].PlayListItems[j];
                            _masterDownloads.Add(file.ToTrackInfo());
                        }
                    }
                    // Only files missing from the media path are fetched, without artwork; each
                    // success raises TotalDownloaded.
                    foreach (TrackInfo asset in _masterDownloads)
                    {
                        if (File.Exists(Path.Combine(DLP.GeneralSettings.MediaPath, asset.FileName)))
                        {
                            continue;
                        }
                        if (DownloadAsset(asset, false))
                        {
                            TotalDownloaded++;
                        }
                    }

                    // After the round, media not on the master list and loose audio or video in
                    // the media root are removed. The loop then sleeps ten seconds before the next
                    // round.
                    CheckDeleteFiles();
                    CheckCleanMediaRoot();
                    FileSystem.CleanUpDirectories(DLP.GeneralSettings.DownloadPath, -3);
                    Thread.Sleep(10000);
                }
                catch (RestartDownloaderException)
                {
                    _restartDownloader = false;
                    LogMessage("Restart Downloader.", LogMode.Information, SourceThread.Downloader);
                }
                catch (ThreadAbortException)
                {
                    // Stop's abort ends the loop; other errors are logged and the next round
                    // begins.
                    break;
                }
                catch (Exception ex)
                {
                    LogMessage("DownloadProcessStream " + ex, LogMode.Error, SourceThread.Downloader);
                }
            }
        }

        /// <summary>
        ///     Pre-downloads a 24hour schedule of music media files and common artwork.
        /// </summary>
        private void DownloadProcessStoreForward()
        {
            try
            {
                InitDownloader();
                // A ten-second pause follows initialisation before the first round.
                DelayDownloads(10);
            }
            catch (Exception ex)
            {
                LogMessage("InitDownloader " + ex.Message, LogMode.Warning, SourceThread.Downloader);
            }

            while (!GLOBAL.MODE_SHUTDOWN_APP)
            {
                try
                {
                    LogMessage("Downloader Starting.", LogMode.Information, SourceThread.Downloader);
                    _webService = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(), SourceThread.Downloader);
                    CurrentTransfer = new WebApiFileTransferServices(DLP.DownloaderSettings.Clone(), DLP.GeneralSettings.LicenceKey,
                                                                     SourceThread.Downloader);

                    if (!CheckChannelsInitalised())
                    {
                        DelayDownloads(10);
                        continue;
                    }

                    // A restart requested before this point is cleared, since the round about to
                    // run rebuilds every list anyway.
                    _restartDownloader = false;

                    // Adverts, music and visuals are all counted, so the master list covers
                    // everything each player needs.
                    if (!CheckDownloadsRemaining(true, true, true))
                    {
                        LogMessage("Downloader unable to calculate files remaining.", LogMode.Information, SourceThread.Downloader);
                        DelayDownloads(30);
                        continue;
                    }
                    // Files no longer wanted are deleted before downloading, which frees space for
                    // the new set.
                    CheckDeleteFiles();

                    if (Directory.GetFiles(DLP.GeneralSettings.MediaPath).GetUpperBound(0) == 0)
                    {
                        // A false result waits a minute and restarts the round from the top.
                        if (!CheckDiskSpace(false))
                        {
                            LogMessage("Downloader disk space problem.", LogMode.Information, SourceThread.Downloader);
                            DelayDownloads(60);
                            continue;
                        }
                    }

                    // Polls once a minute until the allowed days and hours permit downloading,
                    // showing Waiting meanwhile. The log shows the current lowercase day
                    // abbreviation and 24-hour hour, such as "mon 14", next to the allowed
                    // settings.
                    while (!DownloadHelper.DownloadTimeReady(AppSettings.AllowedDownloadDays, AppSettings.AllowedDownloadHours))
                    {
                        DaemonStatus = DownloadDaemonStatus.Waiting;
                        LogMessage("Downloader time not ready, check in 60 seconds." + DateTime.Now.ToString("ddd",
                                                                                                             new CultureInfo(
                                                                                                                 "en-GB")).ToLower()
                                   + " " + DateTime.Now.ToString("HH",
                                                                 new CultureInfo("en-GB")) +
                                   " " + AppSettings.AllowedDownloadDays + " " + AppSettings.AllowedDownloadHours, LogMode.Information,
                                   SourceThread.Downloader);
                        DelayDownloads(60);
                    }
                    List<Zone> channels;
                    try
                    {
                        DaemonStatus = DownloadDaemonStatus.Downloading;
                        UpdateUi("Downloader getting channels.");
                        // A null result or an exception waits sixty seconds, then starts a whole
                        // new round.
                        channels = _webService.GetPlayerZones(DLP.GeneralSettings.LicenceKey);
                        if (channels == null)
                        {
                            LogMessage("Error getting channels from server, playerzones=null.  Retry in 60 seconds. ", LogMode.Warning,
                                       SourceThread.Downloader);
                            DelayDownloads(60);
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogMessage("Error getting channels from server.  Retry in 60 seconds. " + ex.Message, LogMode.Warning,
                                   SourceThread.Downloader);
                        DelayDownloads(60);
                        continue;
                    }

                    // Zones are matched to players by position from slot 1. The index advances
                    // only after a zone was handled, so when a slot is null or beyond Player.Count
                    // the following zones are tried against that same slot.
                    int channelIndex = 1;
                    foreach (Zone channel in channels)
                    {
                        if (channelIndex < DLP.Player.Count)
                        {
                            if (DLP.Player[channelIndex] != null)
                            {
                                LogMessage("Download Playlists " + channelIndex + " " + channel.ZoneName, LogMode.Information,
                                           SourceThread.Downloader);
                                if (DLP.Player[channelIndex].Events != null)
                                {
                                    // Per channel the order is: event artwork, branding, adverts,
                                    // visuals when the zone has video, then the playlist. Only the
                                    // playlist allows a restart to interrupt it.
                                    DownloadEventArtwork(channelIndex, DLP.Player[channelIndex].Events.Items, AppSettings.DownloadArtwork);
                                }
                                DownloadSkinArtwork(DLP.Player[channelIndex].Branding);
                                if (DLP.Player[channelIndex].DistinctAdverts.Items != null)
                                {
                                    DownloadTrackList(channelIndex, channel, ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].DistinctAdverts.Items), false);
                                }
                                if (channel.HasVideo)
                                {
                                    if (DLP.Player[channelIndex].PrimaryVisuals != null)
                                    {
                                        DownloadTrackList(channelIndex, channel, ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].PrimaryVisuals), false);
                                    }
                                    if (DLP.Player[channelIndex].SecondaryVisuals != null)
                                    {
                                        DownloadTrackList(channelIndex, channel, ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].SecondaryVisuals), false);
                                    }
                                }

                                if (DLP.Player[channelIndex].PlayListItems != null)
                                {
                                    DownloadTrackList(channelIndex, channel, ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].PlayListItems), true);
                                }
                                channelIndex += 1;
                            }
                        }
                    }

                    // Without dynamic downloads, priority tracks go first and then the whole
                    // master list is walked again. The second walk counts no new download for
                    // files already present, because DownloadAsset returns false for them. Both
                    // lists use slot 0 and a fresh Zone instead of a real channel.
                    if (!AppSettings.DynamicDownloads)
                    {
                        DownloadTrackList(0, new Zone(), _priorityDownloads, true);
                        LogMessage("Checking All Files " + _masterDownloads.Count + " to check.", LogMode.Information, SourceThread.Downloader);
                        DownloadTrackList(0, new Zone(), _masterDownloads, true);
                    }
                    else
                    {
                        // With dynamic downloads, each player's event download list is trimmed per
                        // playlist by ConvertTrackInfoToTrackInfo, using
                        // DYNAMIC_DOWNLOAD_CATALOG_CACHE as the limit. Here a skipped slot does
                        // not advance the index.
                        channelIndex = 1;
                        foreach (Zone channel in channels)
                        {
                            if (channelIndex >= DLP.Player.Count)
                            {
                                continue;
                            }
                            if (DLP.Player[channelIndex] == null)
                            {
                                continue;
                            }
                            if (DLP.Player[channelIndex].EventDownloads != null)
                            {
                                DownloadTrackList(channelIndex, channel,
                                                  ConvertTrackInfoToTrackInfo(DLP.Player[channelIndex].EventDownloads,
                                                                              GLOBAL.DYNAMIC_DOWNLOAD_CATALOG_CACHE), true);
                            }
                            channelIndex += 1;
                        }
                    }

                    channelIndex = 1;
                    foreach (Zone channelInfo in channels)
                    {
                        // Every zone receives a Completed report, which UpdateDistributionStatus
                        // may downgrade to a Warning.
                        Progress = 100;
                        _restartDownloader = false;
                        string logLine = "Update Complete ZoneIndex: " + channelIndex + " " + channelInfo.LastUpdated.ToShortDateString();
                        UpdateDistributionStatus(channelIndex, channelInfo, DistributionProjectStatus.Completed, logLine);
                        LogMessage(logLine, LogMode.Information, SourceThread.Downloader);
                        channelIndex += 1;
                    }

                    // The downloaded count is rebuilt from the files actually in media subfolders,
                    // not from the running count.
                    TotalDownloaded = GetDownloadCount(DLP.GeneralSettings.MediaPath);
                    LogMessage("Total downloads " + TotalDownloaded, LogMode.Information, SourceThread.Downloader);

                    // Loose audio and video in the media root are removed only once every master
                    // track is present.
                    if (TotalDownloaded == _masterDownloads.Count)
                    {
                        LogMessage("Downloads complete, cleaning media root folder.", LogMode.Information, SourceThread.Downloader);
                        CheckCleanMediaRoot();
                    }

                    LogMessage("Cleaning downloads folder.", LogMode.Information, SourceThread.Downloader);
                    FileSystem.CleanUpDirectories(DLP.GeneralSettings.DownloadPath, -3);

                    LogMessage("Downloader Sleeping...", LogMode.Information, SourceThread.Downloader);
                    DaemonStatus = DownloadDaemonStatus.Complete;
                    // Idles one second at a time. Restart or RequestRestart setting the flag makes
                    // this throw, and the handler below clears the flag and starts a new round.
                    while (!GLOBAL.MODE_SHUTDOWN_APP)
                    {
                        if (_restartDownloader)
                        {
                            throw new RestartDownloaderException();
                        }
                        Thread.Sleep(1000);
                    }
                }
                catch (RestartDownloaderException)
                {
                    _restartDownloader = false;
                    LogMessage("Restart Downloader.", LogMode.Information, SourceThread.Downloader);
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // Other errors, including quota and disk-space exceptions from
                    // DownloadTrackList, are logged and a new round begins straight away.
                    LogMessage("DownloadProcess " + ex, LogMode.Error, SourceThread.Downloader);
                }
            }
        }

        /// <summary>
        /// Blocks, polling once a second, until the global settings, licence key, player list and
        /// service exist and TotalChannels is above zero. It then returns false when any player
        /// slot from 1 is missing, has no downloads list, is initialising or has not finished its
        /// first initialisation. During shutdown the wait ends and true is returned.
        /// </summary>
        private bool CheckChannelsInitalised()
        {
            try
            {
                while (!GLOBAL.MODE_SHUTDOWN_APP)
                {
                    Thread.Sleep(1000);
                    if (DLP.GeneralSettings == null)
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(DLP.GeneralSettings.LicenceKey))
                    {
                        continue;
                    }
                    if (DLP.Player == null)
                    {
                        continue;
                    }
                    if (DLP.Service == null)
                    {
                        continue;
                    }
                    if (DLP.Service.TotalChannels == 0)
                    {
                        continue;
                    }
                    for (int i = 1; i < DLP.Service.TotalChannels; i++)
                    {
                        if (DLP.Player[i] == null)
                        {
                            return false;
                        }
                        if (DLP.Player[i].Downloads == null)
                        {
                            return false;
                        }
                        if (DLP.Player[i].Initalising)
                        {
                            return false;
                        }
                        if (DLP.Player[i].PlayerInitRunFirstTime == false)
                        {
                            return false;
                        }
                    }
                    break;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogMessage("CheckChannelsInitalised " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return false;
            }
        }

        /// <summary>
        /// Counts files exactly one level below the media path. Files in the root itself and in
        /// deeper folders are not counted. For example, subfolders holding 3 and 0 files give 3,
        /// and an error gives 0.
        /// </summary>
        private int GetDownloadCount(string mediaPath)
        {
            int downloadItems = 0;
            try
            {
                string[] directory = Directory.GetDirectories(mediaPath);
                for (int i = 0; i < directory.Length; i++)
                {
                    string categoryPath = directory[i];
                    downloadItems += (Directory.GetFiles(categoryPath).GetUpperBound(0) + 1);
                }
                return downloadItems;
            }
            catch (Exception ex)
            {
                LogMessage("GetDownloadCount " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return 0;
            }
        }

        /// <summary>
        /// Rebuilds the master and priority lists and the counters from each player's current
        /// lists. Flags choose which categories to include, and each player's own downloads list is
        /// always included. It returns false only when an unexpected error stops the count.
        /// </summary>
        private bool CheckDownloadsRemaining(bool adverts, bool music, bool visuals)
        {
            try
            {
                _priorityDownloads = new List<TrackInfo>();
                _masterDownloads = new List<TrackInfo>();
                // TotalDownloaded is reset so that it counts only files of the new list already
                // present with the right size.
                TotalDownloaded = 0;
                _downloadBytesRemaining = 0;

                for (int channelIndex = 1; channelIndex < DLP.Service.TotalChannels; channelIndex++)
                {
                    if (DLP.Player[channelIndex] == null)
                    {
                        continue;
                    }
                    LogMessage("Calculating downloads..." + channelIndex, LogMode.Information, SourceThread.Downloader);
                    if (adverts)
                    {
                        if (DLP.Player[channelIndex].DistinctAdverts.Items != null)
                        {
                            AppendDownloadsRemaining(ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].DistinctAdverts.Items));
                        }
                    }
                    if (music)
                    {
                        if (DLP.Player[channelIndex].PlayListItems != null)
                        {
                            AppendDownloadsRemaining(ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].PlayListItems));
                        }
                    }
                    if (visuals)
                    {
                        if (DLP.Player[channelIndex].PrimaryVisuals != null)
                        {
                            AppendDownloadsRemaining(ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].PrimaryVisuals));
                        }
                        if (DLP.Player[channelIndex].SecondaryVisuals != null)
                        {
                            AppendDownloadsRemaining(ConvertPlayItemToTrackInfo(DLP.Player[channelIndex].SecondaryVisuals));
                        }
                    }
                    if (DLP.Player[channelIndex].Downloads != null)
                    {
                        AppendDownloadsRemaining(DLP.Player[channelIndex].Downloads);
                    }
                }

                // Example: 100 distinct tracks with 80 present and correctly sized leaves 20 files
                // remaining.
                _downloadFilesRemaining = _masterDownloads.Count - TotalDownloaded;
                LogMessage("Downloads Remaining " + _downloadFilesRemaining + " files " + _downloadBytesRemaining + " Bytes", LogMode.Information,
                           SourceThread.Downloader);
            }
            catch (RestartDownloaderException)
            {
                _restartDownloader = false;
                LogMessage("Restart Exception.", LogMode.Information, SourceThread.Downloader);
            }
            catch (Exception ex)
            {
                LogMessage("CalculateDownloadsRemaining " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds new tracks to the master list and classifies each against the disk: present and
        /// sized right, present but wrong, or absent. Duplicates are detected with List.Contains,
        /// so TrackInfo's own equality decides what counts as the same track.
        /// </summary>
        private void AppendDownloadsRemaining(List<TrackInfo> downloads)
        {
            try
            {
                if (downloads == null)
                {
                    return;
                }
                if (downloads.Count == 0)
                {
                    return;
                }

                foreach (TrackInfo download in downloads)
                {
                    if (_masterDownloads.Contains(download))
                    {
                        continue;
                    }
                    _masterDownloads.Add(download);
                    string destination = Path.Combine(DLP.GeneralSettings.MediaPath, download.FileName);
                    if (File.Exists(destination))
                    {
                        FileInfo inf = new FileInfo(destination);
                        // A file whose size differs from the expected length, or that is empty, is
                        // deleted and its full length counted as still to download.
                        if (inf.Length != download.Length || inf.Length == 0)
                        {
                            LogMessage("Deleting " + inf.Name + " sizes don't match.", LogMode.Information, SourceThread.Downloader);
                            try
                            {
                                File.Delete(destination);
                            }
                            catch (Exception ex)
                            {
                                LogMessage("DeleteMediaFiles " + destination + " " + ex.Message, LogMode.Error, SourceThread.Downloader);
                            }
                            _downloadBytesRemaining += download.Length;
                        }
                        else
                        {
                            TotalDownloaded += 1;
                        }
                    }
                    else
                    {
                        // For an absent file, a legacy copy with the same name in the media root
                        // is moved into its subfolder, which is created first. A moved file is
                        // counted neither as downloaded nor as bytes remaining in this pass.
                        string legacyPath = Path.Combine(DLP.GeneralSettings.MediaPath, Path.GetFileName(download.FileName));
                        string to = Path.Combine(DLP.GeneralSettings.MediaPath, download.FileName);
                        FileSystem.CreateDirectory(Path.GetDirectoryName(@to), true);
                        if (File.Exists(legacyPath))
                        {
                            LogMessage("Legacy " + Path.GetFileName(destination), LogMode.Information, SourceThread.Downloader);
                            try
                            {
                                File.Move(legacyPath, to);
                            }
                            catch (Exception ex)
                            {
                                LogMessage(Path.GetFileName(destination) + ex.Message, LogMode.Error, SourceThread.Downloader);
                            }
                        }
                        else
                        {
                            // A file with no copy anywhere adds to the remaining bytes and joins
                            // the priority list once.
                            _downloadBytesRemaining += download.Length;
                            if (!_priorityDownloads.Contains(download))
                            {
                                _priorityDownloads.Add(download);
                            }
                        }
                    }
                    // Yields after each track so long lists do not hold the processor.
                    Thread.Sleep(0);
                }
            }
            catch (Exception ex)
            {
                LogMessage("DeleteMediaFiles " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Deletes audio and video files lying directly in the media root, together with any local
        /// artwork found for the same base name. Each file has its own error handler, so one failed
        /// delete does not stop the rest.
        /// </summary>
        private void CheckCleanMediaRoot()
        {
            try
            {
                foreach (string directory in Directory.GetFiles(DLP.GeneralSettings.MediaPath))
                {
                    try
                    {
                        PlayItemType mType = new PlayItem().ParseMediaType(DLP.GeneralSettings.MediaPath, directory, DLP.GeneralSettings.LicenceKey,
                                                                           "1", 0);
                        if (mType == PlayItemType.Audio || mType == PlayItemType.Video)
                        {
                            LogMessage("CheckCleanMediaRoot Delete " + directory, LogMode.Information, SourceThread.Downloader);
                            File.Delete(directory);
                            string imagePath = MusicArtwork.FindLocalImageUri(DLP.GeneralSettings.Artwork,
                                                                              Path.GetFileNameWithoutExtension(directory), string.Empty, false);
                            if (!string.IsNullOrEmpty(imagePath))
                            {
                                File.Delete(imagePath);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogMessage("CheckCleanMediaRoot " + directory + " " + ex.Message, LogMode.Error, SourceThread.Downloader);
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("CheckCleanMediaRoot " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Deletes media files in the media subfolders that are not on the master list, along with
        /// their local artwork, then recounts the downloads.
        /// </summary>
        private void CheckDeleteFiles()
        {
            try
            {
                // No deletions happen when the master list is empty or the media subfolders hold
                // no files, and none in dynamic mode while disk usage is under
                // GLOBAL.DISK_LIMIT_PERCENT.
                if (_masterDownloads == null)
                {
                    LogMessage("DeleteMediaFiles List=null", LogMode.Warning, SourceThread.Downloader);
                    return;
                }
                if (_masterDownloads.Count <= 0)
                {
                    LogMessage("DeleteMediaFiles Count = 0", LogMode.Warning, SourceThread.Downloader);
                    return;
                }
                if (GetDownloadCount(DLP.GeneralSettings.MediaPath) == 0)
                {
                    LogMessage("Skipping deletions, no files in media path.", LogMode.Warning, SourceThread.Downloader);
                    return;
                }
                if (AppSettings.DynamicDownloads)
                {
                    if (DiskUsageMonitor.Value < GLOBAL.DISK_LIMIT_PERCENT)
                    {
                        LogMessage("Dynamic Downloads Enabled.", LogMode.Information, SourceThread.Downloader);
                        return;
                    }
                }
                LogMessage("Checking " + _masterDownloads.Count + " files", LogMode.Information, SourceThread.Downloader);

                string filesToKeep = "";

                // Kept names are lowercased and wrapped in angle brackets, so one name cannot
                // match inside a longer one. For example "a.mp3" cannot match within
                // "<pop/ba.mp3>".
                foreach (TrackInfo download in _masterDownloads)
                {
                    filesToKeep += "<" + download.FileName.ToLower() + ">";
                    Thread.Sleep(0);
                }

                int itemcount = 0;
                int globaltems = 0;
                foreach (string directory in Directory.GetDirectories(DLP.GeneralSettings.MediaPath))
                {
                    foreach (string mediaPath in Directory.GetFiles(directory))
                    {
                        itemcount += 1;
                        // A progress line is logged after every 1000 files examined.
                        if (itemcount >= 1000)
                        {
                            globaltems += itemcount;
                            itemcount = 0;
                            LogMessage("Checking " + globaltems, LogMode.Information, SourceThread.Downloader);
                        }

                        // The file's path after the media path prefix, with forward slashes and
                        // lowercased, must appear in brackets in the keep list. For example, with
                        // media path "/m", the file "/m/pop/A.mp3" is looked up as "</pop/a.mp3>".
                        string file = mediaPath.Substring(DLP.GeneralSettings.MediaPath.Length).Replace('\\', '/');
                        if (filesToKeep.IndexOf("<" + file.ToLower() + ">", StringComparison.Ordinal) == -1)
                        {
                            try
                            {
                                LogMessage("Deleting " + file, LogMode.Information, SourceThread.Downloader);
                                File.Delete(mediaPath);
                                string imagePath = MusicArtwork.FindLocalImageUri(DLP.GeneralSettings.Artwork,
                                                                                  Path.GetFileNameWithoutExtension(mediaPath), string.Empty,
                                                                                  false);
                                if (!string.IsNullOrEmpty(imagePath))
                                {
                                    File.Delete(imagePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogMessage("DeleteMediaFiles " + file + " " + ex.Message, LogMode.Error, SourceThread.Downloader);
                            }
                        }
                        Thread.Sleep(0);
                    }
                }
                TotalDownloaded = GetDownloadCount(DLP.GeneralSettings.MediaPath);
            }
            catch (Exception ex)
            {
                LogMessage("DeleteMediaFiles " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        /// Reports whether there is room to continue. It passes without checks when no disk
        /// management path is set or the total size is unknown (0 or less).
        /// </summary>
        private bool CheckDiskSpace(bool allowRestarts)
        {
            if (string.IsNullOrEmpty(AppSettings.DiskSpaceManagement))
            {
                return true;
            }
            if (DiskUsageMonitor.TotalSpace <= 0)
            {
                return true;
            }
            UpdateUi("Checking Diskspace.");
            // Without dynamic downloads, the bytes still to fetch must fit within both the total
            // capacity and the current free space.
            if (!AppSettings.DynamicDownloads)
            {
                if (_downloadBytesRemaining > DiskUsageMonitor.TotalSpace)
                {
                    UpdateUi("Downloads Remaining " + _downloadFilesRemaining + " exceeds total storage " + DiskUsageMonitor.TotalSpace +
                             " Bytes");
                    return false;
                }
                if (_downloadBytesRemaining > DiskUsageMonitor.FreeSpace)
                {
                    UpdateUi("Downloads Remaining " + _downloadFilesRemaining + " exceeds free storage " + DiskUsageMonitor.FreeSpace + " Bytes");
                    return false;
                }
            }
            if (DiskUsageMonitor.Status == DiskUsageStatus.Stop)
            {
                return false;
            }
            // With restarts allowed, a pending restart request is raised here as a
            // RestartDownloaderException.
            if (allowRestarts)
            {
                if (_restartDownloader)
                {
                    throw new RestartDownloaderException();
                }
            }
            return true;
        }

        /// <summary>
        /// Turns playlist items into download entries whose file name is the server path joined
        /// with "/" to the item's file name. An error, including a null list, discards any entries
        /// already built and returns an empty list.
        /// </summary>
        private List<TrackInfo> ConvertPlayItemToTrackInfo(List<PlayItem> dPlaylist)
        {
            List<TrackInfo> returnValue = new List<TrackInfo>();
            try
            {
                foreach (PlayItem item in dPlaylist)
                {
                    TrackInfo downloadItem = new TrackInfo
                    {
                        FileName = item.ServerPath + "/" + item.FileName,
                        Length = item.FileLength,
                        StyleId = item.StyleId,
                        BaseMediaType = item.BaseMediaType
                    };
                    returnValue.Add(downloadItem);
                }
            }
            catch (Exception ex)
            {
                LogMessage("ConvertPlayItemToTrackInfo " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return new List<TrackInfo>();
            }
            return returnValue;
        }

        /// <summary>
        /// Keeps a limited run of entries from each playlist. Entries whose playlist id equals the
        /// last capped one are skipped, and the cap is applied once more than maxItemCount entries
        /// have been added. Example with a limit of 2 and playlist ids 5,5,5,5,7: the first three
        /// 5s are kept, the fourth is skipped and 7 is kept. Entries with playlist id 0 match the
        /// starting value and are always skipped.
        /// </summary>
        private List<TrackInfo> ConvertTrackInfoToTrackInfo(List<TrackInfo> downloadPlaylist, int maxItemCount)
        {
            List<TrackInfo> returnValue = new List<TrackInfo>();
            int lastGroup = 0;
            int itemCount = 0;
            try
            {
                foreach (TrackInfo downloadItem in downloadPlaylist)
                {
                    if (lastGroup != downloadItem.PlaylistId)
                    {
                        returnValue.Add(downloadItem);
                        itemCount += 1;
                        if (itemCount > maxItemCount)
                        {
                            lastGroup = downloadItem.PlaylistId;
                            itemCount = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("ConvertTrackInfo " + ex.Message, LogMode.Information, SourceThread.Downloader);
            }
            return returnValue;
        }

        /// <summary>
        ///     For downloading a Playlist.
        /// </summary>
        /// <param name="downloadPlaylist">List</param>
        /// <param name="allowRestarts">bool</param>
        private void DownloadTrackList(int channelIndex, Zone updateChannels, List<TrackInfo> downloadPlaylist, bool allowRestarts)
        {
            if (downloadPlaylist == null)
            {
                LogMessage("DownloadPlaylist is null.", LogMode.Debug, SourceThread.Downloader);
                return;
            }
            if (downloadPlaylist.Count == 0)
            {
                return;
            }
            if (updateChannels == null)
            {
                LogMessage("UpdateChannels is null.", LogMode.Debug, SourceThread.Downloader);
                return;
            }

            int totalTracks = 0;

            // The quota is checked against the whole master list, not just this list. A refusal
            // throws, and the store-forward loop logs it and starts a new round.
            if (!VerifyUpdateSize(channelIndex, updateChannels, _masterDownloads, DLP.GeneralSettings.MediaPath,
                                  AppSettings.DownloadQuotaInBytes))
            {
                throw new DownloadExceededQuotaException();
            }
            Progress = 0;
            DaemonStatus = DownloadDaemonStatus.Downloading;

            // The server is told the project is being cached before any file is fetched.
            UpdateDistributionStatus(channelIndex, updateChannels, DistributionProjectStatus.Caching,
                                     "Processing Update " + updateChannels.LastUpdated.ToShortDateString());

            foreach (TrackInfo asset in downloadPlaylist)
            {
                totalTracks += 1;
                if (DownloadAsset(asset, AppSettings.DownloadArtwork))
                {
                    try
                    {
                        // Counters are clamped: the downloaded count never exceeds the master
                        // count, and neither remaining count goes below 0.
                        TotalDownloaded += 1;
                        if (TotalDownloaded >= _masterDownloads.Count)
                        {
                            TotalDownloaded = _masterDownloads.Count;
                        }
                        GC.Collect();
                        _downloadFilesRemaining -= 1;
                        if (_downloadFilesRemaining <= 0)
                        {
                            _downloadFilesRemaining = 0;
                        }
                        // The estimate uses bytes remaining before this asset's length is
                        // subtracted, and is skipped at zero speed. For example, 50,000,000 bytes
                        // at 500,000 bytes per second gives 100 seconds.
                        if (Math.Abs(CurrentTransfer.SpeedInBytes) > 0)
                        {
                            _estimatedTimeRemainingInSeconds = Convert.ToInt32(_downloadBytesRemaining / CurrentTransfer.SpeedInBytes);
                        }
                        _downloadBytesRemaining -= asset.Length;
                        if (_downloadBytesRemaining <= 0)
                        {
                            _downloadBytesRemaining = 0;
                        }
                        LogMessage("Download successful", LogMode.Information, SourceThread.Downloader);
                    }
                    catch (Exception ex)
                    {
                        LogMessage("Download " + ex.Message, LogMode.Information, SourceThread.Downloader);
                    }
                    UpdateUi("Downloaded " + asset.ShortName);

                    // When the disk monitor reports Stop after a download, the round is abandoned
                    // with RestartNextRoundException.
                    if (DiskUsageMonitor.Status == DiskUsageStatus.Stop)
                    {
                        UpdateUi("Disk space problem, downloads stopped.");
                        throw new RestartNextRoundException();
                    }
                }
                
                // Progress counts every asset processed, successful or not. For example, 3 of 4
                // tracks gives 75.
                Progress = Convert.ToInt32((100.0/downloadPlaylist.Count)*totalTracks);
                // Restartable lists check the flag after each asset, so a restart lands between
                // files rather than mid-transfer.
                if (allowRestarts)
                {
                    if (_restartDownloader)
                    {
                        throw new RestartDownloaderException();
                    }
                }
            }
        }

        /// <summary>
        ///     Restarts the downloader.
        /// </summary>
        public void Restart()
        {
            try
            {
                // A request is refused while downloading if nothing has been downloaded yet. It is
                // also refused before the round completes when Player holds more than two entries
                // and dynamic downloads are off.
                if (DaemonStatus == DownloadDaemonStatus.Downloading)
                {
                    if (TotalDownloaded == 0)
                    {
                        LogMessage("Restart rejected, total downloads 0.", LogMode.Information, SourceThread.Downloader);
                        return;
                    }
                }
                if (DaemonStatus != DownloadDaemonStatus.Complete)
                {
                    if (DLP.Player.Count > 2)
                    {
                        if (!AppSettings.DynamicDownloads)
                        {
                            LogMessage("Restart rejected, on channel count.", LogMode.Information, SourceThread.Downloader);
                            return;
                        }
                    }
                }
                LogMessage("Restart", LogMode.Information, SourceThread.Downloader);
                _restartDownloader = true;
            }
            catch (Exception ex)
            {
                LogMessage("Restart " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        ///     Restarts the downloader.
        /// </summary>
        public void RequestRestart(int channelIndex)
        {
            try
            {
                if (DaemonStatus == DownloadDaemonStatus.Downloading)
                {
                    if (TotalDownloaded == 0)
                    {
                        LogMessage("Restart rejected, total downloads 0", LogMode.Information, SourceThread.Downloader);
                        return;
                    }
                }
                if (DLP.Player[channelIndex] == null)
                {
                    LogMessage("Restart rejected, player null", LogMode.Information, SourceThread.Downloader);
                    return;
                }
                if (DLP.Player[channelIndex].Settings == null)
                {
                    LogMessage("Restart rejected, player settings null", LogMode.Information, SourceThread.Downloader);
                    return;
                }
                LogMessage("Resetting last updated.", LogMode.Information, SourceThread.Downloader);
                // LastUpdated is overwritten with a fixed value parsed using en-GB date format,
                // and the flag is set afterwards.
                DLP.Player[channelIndex].Settings.LastUpdated = Convert.ToDateTime("01/01/1900 00:00:00", new CultureInfo("en-GB"));

                LogMessage("Restart", LogMode.Information, SourceThread.Downloader);
                _restartDownloader = true;
            }
            catch (Exception ex)
            {
                LogMessage("RequestRestart " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }

        /// <summary>
        ///     Write message to log file.
        /// </summary>
        private void LogMessage(string message, LogMode mode, SourceThread thread)
        {
            try
            {
                if (mode != LogMode.Verbose)
                {
                    LastMessage = message;
                }

                LogWriter.WriteLine(message, mode, thread);
                if (mode == LogMode.Information || mode == LogMode.Warning || mode == LogMode.Error)
                {
                    UpdateUi(message);
                }
            }
            catch (Exception ex)
            {
                // Logging errors go to the console, so a logging failure cannot recurse back into
                // this method.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        ///     Update the UI
        /// </summary>
        private void UpdateUi(string message)
        {
            try
            {
                if (CurrentTransfer == null)
                {
                    return;
                }
                OnDownloaderChanged(new DownloaderEventArgs(message, Progress, CurrentTransfer.PercentComplete, DaemonStatus,
                                                            _downloadFilesRemaining, _estimatedTimeRemainingInSeconds, _masterDownloads.Count,
                                                            _downloadBytesRemaining, CurrentTransfer.Speed));
            }
            catch (Exception ex)
            {
                // Handler errors are written straight to LogWriter rather than through LogMessage,
                // which would call back into this method.
                LogWriter.WriteLine("UpdateUI " + ex.Message, LogMode.Error, SourceThread.Downloader);
            }
        }
    }
}
