using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.device;
using com.torrino.dlp;
using com.torrino.drawing;
using com.torrino.player;
using com.torrino.web;
using ProfileType = com.torrino.player.ProfileType;

namespace com.torrino.server
{
    /// <summary>
    /// Turns the commands MessageParser reads (from the management server or the remote-control
    /// server) into channel requests, replies built from the channels' state, or host actions.
    /// Channel 0 means every channel for a request and channel 1 for a reply.
    /// </summary>
    public static class PlayerEventHandler
    {
        #region Events

        public delegate void ReloadSettingsEventHandler(object sender, PlayerEventArgs e);

        public delegate List<PlayerMessage> CreateStatusMessage(object sender, EventArgs e);

        public delegate void RestartOperatingSystemEventHandler(object sender, RestartOSEventArgs e);

        public delegate int MasterVolumeChangedEventHandler(object sender, PlayerEventArgs e);

        public delegate string SubmitNetworkInformation(object sender, PlayerEventArgs e);

        public static event ReloadSettingsEventHandler ReloadSettingsEvent;

        public static event CreateStatusMessage CreateStatusMessageEvent;

        public static event RestartOperatingSystemEventHandler RestartOperatingSystemEvent;

        public static event MasterVolumeChangedEventHandler MasterVolumeChangedEvent;

        public static event SubmitNetworkInformation SubmitNetworkInformationEvent;

        public static event EventHandler<PlayerEventArgs> ReloadTickerEvent;

        public static event EventHandler<PlayerEventArgs> VideoInputChangedEvent;

        #endregion

        #region Channel requests

        public static void OnPlayAdvertByName(int channel, string advertName)
        {
            Request(channel, PlayerCommands.PlayAdvertByName, advertName);
        }

        public static void OnChangeUserPlaylist(int channel, string playlistName, bool playNow, bool shuffle)
        {
            Request(channel, PlayerCommands.LoadUserPlaylist, playlistName, playNow, shuffle);
        }

        /// <summary>
        /// A timetable or event playlist by name; an unknown name goes as an event, which the
        /// channel looks up in its events.
        /// </summary>
        public static void OnPlaylistChange(int channel, string playlistName, bool playNow, bool shuffle)
        {
            foreach (SharedPlayerChannel player in Targets(channel))
            {
                player.RequestCommand(PlayerCommands.LoadPlaylist, FindProfile(player, playlistName), playNow, shuffle, PlayerUser.RemoteUser);
            }
        }

        public static void OnProfileChange(int channel, string profileName)
        {
            foreach (SharedPlayerChannel player in Targets(channel))
            {
                ProfileItem profile = FindProfile(player, profileName);
                // Always plays at once; for an unknown name, Shuffle is whatever a new ProfileItem
                // holds.
                player.RequestCommand(PlayerCommands.LoadPlaylist, profile, true, profile.Shuffle, PlayerUser.RemoteUser);
            }
        }

        public static void OnShufflePlaylist(PlayerCommand request)
        {
            if (request.Code == PlayerCommands.ShuffleBpm)
            {
                // Index 1 names the sort type, matched ignoring case; the Count check is needed
                // because index 1 is read, and Enum.Parse throws on a name that is no sort type.
                PlaylistSortType sort = request.Value != null && request.Value.Count > 1
                    ? (PlaylistSortType)Enum.Parse(typeof(PlaylistSortType), request.Value[1], true)
                    : PlaylistSortType.None;
                Request(request.Channel, request.Code, MessageParser.ConvertValueToInteger(request, 0, 5), sort);
            }
            else
            {
                Request(request.Channel, request.Code);
            }
        }

        public static void OnTrackRatingChanged(int channel, string fileName, bool enabled, bool favorite)
        {
            Request(channel, PlayerCommands.RatingChange, fileName, enabled, favorite);
        }

        public static void OnMasterVolumeChange(int channel, int volume)
        {
            foreach (SharedPlayerChannel player in Targets(channel))
            {
                // The volume goes out as text and the handler's returned value is ignored; with
                // several handlers only the last one's result would come back anyway.
                MasterVolumeChangedEvent?.Invoke(null, new PlayerEventArgs(player.Settings.Index, volume.ToString()));
                player.OnSettingsChanged(EventArgs.Empty);
            }
        }

        public static void OnPlayerNext(int channel)
        {
            Request(channel, PlayerCommands.Next);
        }

        public static void OnPlayerPrevious(int channel)
        {
            Request(channel, PlayerCommands.Previous);
        }

        /// <summary>
        /// Play and Pause both toggle the channel between playing and paused.
        /// </summary>
        public static void OnPlayerState(int channel)
        {
            Request(channel, PlayerCommands.Pause);
        }

        public static void OnPlayByIndex(int channel, string index)
        {
            Request(channel, PlayerCommands.PlayByIndex, index);
        }

        public static void OnPlayNextByIndex(int channel, string index)
        {
            Request(channel, PlayerCommands.PlayNextByIndex, index);
        }

        public static void OnResumeTimeTable(int channel)
        {
            Request(channel, PlayerCommands.ReturnToTimeTable, true);
        }

        public static void OnDownloadUpdate(int channel)
        {
            Request(channel, PlayerCommands.DownloadUpdatesNow);
        }

        public static void OnReloadTicker(int channel)
        {
            foreach (SharedPlayerChannel player in Targets(channel))
            {
                // The index comes from each channel's settings, so channel 0 raises the event once
                // per channel.
                ReloadTickerEvent?.Invoke(null, new PlayerEventArgs(player.Settings.Index, string.Empty));
            }
        }

        public static void OnVideoInputChange(int channel, int input)
        {
            foreach (SharedPlayerChannel player in Targets(channel))
            {
                VideoInputChangedEvent?.Invoke(null, new PlayerEventArgs(player.Settings.Index, input.ToString()));
            }
        }

        /// <summary>
        /// Shows the page on every video channel for the given time in milliseconds.
        /// </summary>
        public static void OnOpenUrl(string url, int timeOutInMilliseconds)
        {
            foreach (SharedPlayerChannel player in Targets(0).Where(p => p.Settings.HasVideo))
            {
                // Integer division to seconds, e.g. 2500 ms gives 2 and anything under 1000 gives
                // 0.
                player.OnPlayVisualItem(new PlayItem(url, string.Empty, timeOutInMilliseconds / 1000, PlayItemType.Web));
            }
        }

        #endregion

        #region Replies

        public static List<PlayerMessage> OnCreateStatusMessage()
        {
            // With no handler an empty list comes back rather than null; with several, only the
            // last handler's list is used.
            return CreateStatusMessageEvent?.Invoke(null, EventArgs.Empty) ?? new List<PlayerMessage>();
        }

        public static string OnPlayerStatus(int channel)
        {
            return Serialize(Reply(channel).StatusBase);
        }

        public static string OnCurrentPlaylist(int channel)
        {
            return Serialize(Reply(channel).PlayListItems);
        }

        public static string OnSubmitPlaylist(int channel)
        {
            return OnCurrentPlaylist(channel);
        }

        public static string OnAdvertPlaylist(int channel)
        {
            return Serialize(Reply(channel).Adverts);
        }

        public static string OnPlayerPlaylists(int channel)
        {
            // ZonePlaylists passes null through, so a channel without playlists serializes null
            // rather than an empty list.
            return Serialize(ZonePlaylists(Reply(channel).Playlists));
        }

        public static string OnPlayerProfile(int channel)
        {
            return Serialize(ZonePlaylists(Reply(channel).Profile?.Items));
        }

        public static string OnPlayerEvents(int channel)
        {
            return Serialize(ZonePlaylists(Reply(channel).UserEvents));
        }

        /// <summary>
        /// The track's artwork as base 64, or empty when this player has none.
        /// </summary>
        public static string OnArtwork(string trackReference)
        {
            return ReadBase64(MusicArtwork.FindLocalImageUri(DLP.GeneralSettings.Artwork, trackReference));
        }

        public static string OnEventArtwork(string profileId, int channel)
        {
            string uri = MusicArtwork.FindEventImageUri(string.Empty, profileId, ImageQuality.High);
            if (string.IsNullOrEmpty(uri))
                return string.Empty;
            // Only the file name of the found image is used; it is read from the channel's own
            // folder, named by its index, under PlaylistPath.
            return ReadBase64(Path.Combine(DLP.GeneralSettings.PlaylistPath, Reply(channel).Settings.Index.ToString(), Path.GetFileName(uri)));
        }

        public static string OnRemoteChannels()
        {
            // Empty until the remote-control server exists.
            return DLP.RemoteServer == null ? string.Empty : Serialize(DLP.RemoteServer.Connection);
        }

        public static string OnSubmitSettings()
        {
            return DLP.GeneralSettings.ToString() + Environment.NewLine + DLP.DownloaderSettings.ToString(DownloadSettingsFormat.Expanded);
        }

        public static string OnSubmitSystemInformation()
        {
            return "OS " + SystemInformation.OsVersion + Environment.NewLine + "Player " + DLP.CurrentVersion + Environment.NewLine + Exec.SystemInformation();
        }

        public static string OnSubmitNetworkInformation()
        {
            return SubmitNetworkInformationEvent?.Invoke(null, new PlayerEventArgs(0, string.Empty)) ?? string.Empty;
        }

        public static string[] OnSubmitDirectory(string directory)
        {
            string path = HostPath(directory);
            // Null, not an empty array, when the folder is missing.
            return Directory.Exists(path) ? FileSystem.DirectoryInfomation(path) : null;
        }

        public static string OnSubmitFile(string fileName)
        {
            string path = HostPath(fileName);
            // Null, not an empty string, when the file is missing.
            return File.Exists(path) ? FileSystem.Cat(path) : null;
        }

        public static string OnSubmitLogs(int channel, int lines)
        {
            return Tail(LogFileName(), lines, null);
        }

        public static string OnSubmitServerLogs(int channel, int lines)
        {
            // The tabs on both sides make the filter match the source field, not the same word
            // inside a message.
            return Tail(LogFileName(), lines, "\t" + SourceThread.Server + "\t");
        }

        public static string OnSubmitPlayerLogs(int channel, int lines)
        {
            return Tail(LogFileName(), lines, "\t" + SourceThread.Player + "\t");
        }

        public static string OnSubmitDownloaderLogs(int channel, int lines)
        {
            return Tail(LogFileName(), lines, "\t" + SourceThread.Downloader + "\t");
        }

        /// <summary>
        /// Today's play log of the channel's zone.
        /// </summary>
        public static string OnSubmitPlayLogs(int channel, int lines)
        {
            // DateTime.Now picks the log of the current local date.
            return Tail(PlayLog.FileName(DLP.GeneralSettings.ApplicationPath, Reply(channel).Settings.ZoneId, DateTime.Now), lines, null);
        }

        #endregion

        #region Host actions

        public static void OnSleep(int seconds)
        {
            // Blocks the thread that is handling the command for the whole time.
            Thread.Sleep(seconds * 1000);
        }

        public static void OnDeleteFile(string fileName)
        {
            FileSystem.DeleteFile(HostPath(fileName));
        }

        /// <summary>
        /// Deletes the folder with everything in it, or only the files directly inside it.
        /// </summary>
        public static void OnDeleteFolder(string folder, bool subFolders)
        {
            string path = HostPath(folder);
            // True removes the folder itself; false keeps the folder and its subfolders and
            // removes only the files in it.
            if (subFolders)
                FileSystem.DeleteDirectory(path);
            else if (Directory.Exists(path))
                FileSystem.DeleteFiles(path, "*");
        }

        /// <summary>
        /// Saves the file at the URL into the downloads folder under the given file name.
        /// </summary>
        public static void OnDownloadFile(string url, string fileName)
        {
            using (var client = new WebClient())
            {
                // GetFileName drops any folders from the name, e.g. "a/b/setup.sh" is saved as
                // "setup.sh" directly in the downloads folder.
                client.DownloadFile(url, Path.Combine(DLP.GeneralSettings.DownloadPath, Path.GetFileName(fileName)));
            }
        }

        /// <summary>
        /// Runs a file, by default one in the downloads folder.
        /// </summary>
        public static void OnRunFile(string fileName)
        {
            // Path.Combine ignores the downloads folder when fileName is an absolute path.
            string path = Path.Combine(DLP.GeneralSettings.DownloadPath, fileName);
            if (DLP.CurrentPlatform != SupportedPlatforms.Windows)
                Exec.Chmod(path, "+x");
            Exec.Run(path, string.Empty);
        }

        public static void OnBroadcastMessage(string title, string message, string extra)
        {
            LogWriter.WriteLine(title + " " + message + " " + extra, LogMode.Information, SourceThread.Server);
        }

        /// <summary>
        /// Keeps a status the provider sent; a value that is no licence status is ignored.
        /// </summary>
        public static void OnLicenceStatusChanged(int status)
        {
            // A value outside LicenceStatus, or the status already held, leaves settings untouched
            // and nothing is logged or saved.
            if (!Enum.IsDefined(typeof(LicenceStatus), status) || DLP.GeneralSettings.LicenceStat == (LicenceStatus)status)
                return;
            DLP.GeneralSettings.LicenceStat = (LicenceStatus)status;
            LogWriter.WriteLine("Licence status " + DLP.GeneralSettings.LicenceStat, LogMode.Information, SourceThread.Server);
            DLP.SaveSettings(-1);
        }

        public static void OnSubmitLicenceLogs(int channel)
        {
            LogWriter.WriteLine(channel, "Licence " + DLP.GeneralSettings.LicenceKey + " status " + DLP.GeneralSettings.LicenceStat, LogMode.Information, SourceThread.Server);
        }

        public static void OnReloadSettings()
        {
            ReloadSettingsEvent?.Invoke(null, new PlayerEventArgs(0, string.Empty));
        }

        public static void OnStartDownloader()
        {
            DLP.Downloader?.Restart();
        }

        public static void OnOperatingSystemRestart()
        {
            RestartOperatingSystemEvent?.Invoke(null, new RestartOSEventArgs());
        }

        public static void OnSyncPlaylist(int channelIndex)
        {
            // Only raises the flag; the server does the sync when it next checks it.
            if (DLP.Server != null)
                DLP.Server.CheckSyncServerPlaylistsNow = true;
        }

        #endregion

        #region Helpers

        private static void Request(int channel, PlayerCommands command, params object[] value)
        {
            foreach (SharedPlayerChannel player in Targets(channel))
            {
                player.RequestCommand(command, value);
            }
        }

        private static IEnumerable<SharedPlayerChannel> Targets(int channel)
        {
            // With no player yet, every channel request does nothing and nothing is raised.
            if (DLP.Player == null)
                return Enumerable.Empty<SharedPlayerChannel>();
            // Zero or a negative number means every channel; empty slots are skipped, and ToList
            // fixes the set of channels before any command goes out.
            if (channel <= 0)
                return DLP.Player.Where(p => p != null).ToList();
            // A positive channel is used as the index into DLP.Player exactly as given.
            return new[] { DLP.Player[channel] };
        }

        private static SharedPlayerChannel Reply(int channel)
        {
            // A reply for zero or a negative channel describes channel 1 only, never all channels
            // together.
            return DLP.Player[channel <= 0 ? 1 : channel];
        }

        private static ProfileItem FindProfile(SharedPlayerChannel player, string name)
        {
            // A channel without a profile falls back the same way as a name that is not in its
            // profile.
            ProfileItem profile = player.Profile?.Items.FirstOrDefault(p => p.PlaylistName == name);
            return profile ?? new ProfileItem { PlaylistName = name, ProfileType_Id = ProfileType.Events };
        }

        private static List<ZonePlaylist> ZonePlaylists(IEnumerable<ProfileItem> items)
        {
            return items?.Select(p => new ZonePlaylist(p.PlaylistId, p.ProfileTypeId, p.PlaylistName, p.LastSyncDate, p.Tracks)
            {
                ProfileId = p.ProfileId,
                StartTime = p.StartTime
            }).ToList();
        }

        private static string Serialize(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        private static string ReadBase64(string fileName)
        {
            return File.Exists(fileName) ? Convert.ToBase64String(File.ReadAllBytes(fileName)) : string.Empty;
        }

        private static string HostPath(string path)
        {
            return Path.Combine(DLP.GeneralSettings.ApplicationPath, path);
        }

        private static string LogFileName()
        {
            // Null when extra logging has no file, which Tail turns into an empty reply; with no
            // path the file name is taken relative to the working directory.
            return string.IsNullOrEmpty(LogWriter.ExtraLoggingFile) ? null : Path.Combine(LogWriter.ExtraLoggingPath ?? string.Empty, LogWriter.ExtraLoggingFile);
        }

        /// <summary>
        /// The last lines of a log file, only those holding the filter when one is given.
        /// </summary>
        private static string Tail(string fileName, int lines, string filter)
        {
            if (fileName == null || !File.Exists(fileName))
                return string.Empty;
            // The whole file is read into memory before filtering.
            IEnumerable<string> rows = File.ReadAllLines(fileName).Where(l => filter == null || l.Contains(filter));
            return string.Join("\n", rows.Reverse().Take(lines).Reverse());
        }

        #endregion
    }
}
