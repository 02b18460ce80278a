/*
 * Start replaces any running worker thread with one that runs ServerProcess until the application
 * shuts down. Each pass of that loop, about once a second, runs the daily tasks and then acts on
 * the request flags inherited from BaseServer (configuration download, playlist sync, delayed log
 * submission, check-in), clearing each flag before acting. Setting one of these flags makes the
 * loop do that work on its next pass. Each check-in sends the replies left from the last one, then
 * stores the replies MessageParser builds from the new commands. The message mode starts at All
 * and drops to Playing after the first successful check-in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.player;
using com.torrino.server;
using com.torrino.web;

namespace com.torrino.dlp
{
    /// <summary>
    /// Checks in with the management server every CheckStatusInSeconds, or at once when asked:
    /// sends the player's and each channel's status, runs the commands that come back and sends
    /// their replies with the next check-in. Once a day it asks for the licence status and, after
    /// a random delay, submits the play logs of earlier days.
    /// </summary>
    public class SharedServer : BaseServer
    {
        /// <summary>
        /// Draws the number of loop passes to wait before submitting play logs, from 0 to
        /// LogSubmitMaxDelay - 1.
        /// </summary>
        private readonly Random _random = new Random();
        /// <summary>
        /// Kept from Start for configuration downloads made later by the loop.
        /// </summary>
        private WebApiClientConnectionSettings _connectionSettings;
        /// <summary>
        /// Replies to the last batch of commands; CheckIn puts them ahead of the status messages it
        /// sends.
        /// </summary>
        private List<PlayerMessage> _replies = new List<PlayerMessage>();

        public SharedServer(GeneralConfiguration config)
            : base(config)
        {
        }

        /// <summary>
        /// False after MAX_CHECKIN_ATTEMPTS check-ins in a row have failed.
        /// </summary>
        public bool Online => CheckInCounter < MAX_CHECKIN_ATTEMPTS;

        public override void Start(WebApiClientConnectionSettings settings)
        {
            try
            {
                // Ending the old loop first keeps a second Start from leaving two loops running;
                // the loop returns on ThreadAbortException.
                PlayerThread?.Abort();
                base.Start(settings);
                _connectionSettings = settings;
                // All makes the first check-in send the full download and status set, and
                // CheckInNow makes it happen on the first pass.
                CurrentMessageMode = ServerMessageType.All;
                CheckInNow = true;
                CheckSyncServerPlaylistsNow = AppSettings.SyncPlaylists;
                PlayerThread = new Thread(ServerProcess) { Name = ServiceName, Priority = ThreadPriority.Normal };
                PlayerThread.Start();
                Thread.Sleep(0);
            }
            catch (Exception ex)
            {
                // A failure is only logged; the caller gets no exception.
                LogWriter.WriteLine("Start " + ex.Message, LogMode.Error, SourceThread.Server);
            }
        }

        public virtual void LinkEvents()
        {
        }

        public virtual void UnlinkEvents()
        {
        }

        private void ServerProcess()
        {
            // Counts passes since the last check-in; each pass sleeps 1000 ms, so this is roughly
            // seconds.
            int seconds = 0;
            while (!GLOBAL.MODE_SHUTDOWN_APP)
            {
                try
                {
                    // Runs first so a log request raised on a new day is counted down in the same
                    // pass: a drawn delay of 0 becomes -1 and submits at once.
                    CheckDailyTasks();

                    if (CheckConfiguration)
                    {
                        // Cleared before the download, so a failed download is not retried until
                        // the flag is set again.
                        CheckConfiguration = false;
                        if (DLP.DownloadConfig(_connectionSettings))
                            DLP.SaveSettings(0);
                    }

                    if (CheckSyncServerPlaylistsNow)
                    {
                        CheckSyncServerPlaylistsNow = false;
                        SyncPlaylists();
                    }

                    // The delay only counts down while a request is pending, because of the
                    // short-circuit; a delay of 120 submits about 120 passes later.
                    if (LogSubmitRequest && --LogSubmitDelay <= 0)
                    {
                        LogSubmitRequest = false;
                        SubmitPlayLogs();
                    }

                    // With CheckStatusInSeconds 60, the check-in happens on the pass where seconds
                    // has reached 60.
                    if (CheckInNow || seconds >= AppSettings.CheckStatusInSeconds)
                    {
                        CheckInNow = false;
                        seconds = 0;
                        CheckIn();
                    }

                    Thread.Sleep(1000);
                    seconds++;
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine("ServerProcess " + ex.Message, LogMode.Error, SourceThread.Server);
                    // Pausing after an error stops a step that keeps throwing from spinning the
                    // loop.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Replies that could not be sent stay for the next check-in.
        /// </summary>
        private void CheckIn()
        {
            var messages = new List<PlayerMessage>(_replies);
            messages.AddRange(PlayerEventHandler.OnCreateStatusMessage());
            // Channels are numbered from 1, so index 0 is never reported; Player is rechecked for
            // null on every pass.
            for (int channel = 1; DLP.Player != null && channel < DLP.Player.Count; channel++)
            {
                if (DLP.Player[channel] != null)
                    messages.AddRange(ChannelStatus(channel));
            }

            List<PlayerCommand> commands = WebService.SubmitPlayerStatus(AppSettings.LicenceKey, AppSettings.MachineKey, messages);
            if (commands == null)
            {
                // Once this reaches MAX_CHECKIN_ATTEMPTS, Online reports false.
                CheckInCounter++;
                LastMessage = "Check-in failed (" + CheckInCounter + ")";
                LogWriter.WriteLine(LastMessage, LogMode.Warning, SourceThread.Server);
                return;
            }

            CheckInCounter = 0;
            // Later check-ins send only the PlayerInformation codes.
            CurrentMessageMode = ServerMessageType.Playing;
            LastMessage = "Check-in " + DateTime.Now.ToString("HH:mm:ss") + ", commands " + commands.Count;
            LogWriter.WriteLine(LastMessage, LogMode.Verbose, SourceThread.Server);
            // The old replies were sent in this call, so replacing them drops them.
            _replies = MessageParser.Parse(commands);
        }

        private List<PlayerMessage> ChannelStatus(int channel)
        {
            SharedPlayerChannel player = DLP.Player[channel];
            // Playing gives PlayerInformation, Downloading gives DownloadInformation, and any
            // other mode (such as All) gives both sets of download codes, with duplicates removed
            // by Union.
            IEnumerable<PlayerMessages> codes = CurrentMessageMode == ServerMessageType.Playing ? PlayerInformation
                : CurrentMessageMode == ServerMessageType.Downloading ? DownloadInformation
                : DownloadInformation.Union(PlayerCheckInGranularityMessages.Downloading);
            var message = new MessageBuilder();
            foreach (PlayerMessages code in codes)
            {
                try
                {
                    message.Add(channel, code, StatusValue(player, channel, code));
                }
                catch (Exception ex)
                {
                    // A code whose value throws (for example, no track playing) is sent as an
                    // Error naming that code, and the other codes are still sent.
                    message.Add(channel, PlayerMessages.Error, code + " " + ex.Message);
                }
            }
            return message.Messages;
        }

        private string StatusValue(SharedPlayerChannel player, int channel, PlayerMessages code)
        {
            switch (code)
            {
                case PlayerMessages.SystemTime:
                    return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case PlayerMessages.Uptime:
                    // TickCount turns negative after about 24.8 days; masking off the sign bit
                    // makes uptime restart from zero instead, e.g. 90061000 ms gives "1.01:01:01".
                    return TimeSpan.FromMilliseconds(Environment.TickCount & int.MaxValue).ToString(@"d\.hh\:mm\:ss");
                case PlayerMessages.PlaylistLoaded:
                    return player.PlaylistName;
                case PlayerMessages.TrackPlaying:
                    return player.NowPlaying.FileName;
                case PlayerMessages.ChannelId:
                    return player.Settings.ZoneId.ToString();
                case PlayerMessages.ChannelNumber:
                    return channel.ToString();
                case PlayerMessages.DownloadDaemon:
                    // Both downloader values are null when no downloader exists.
                    return DLP.Downloader?.LastMessage;
                case PlayerMessages.StorageSpace:
                    return DLP.Downloader?.DiskManager.Message;
                case PlayerMessages.StorageState:
                    return AppSettings.StorageState.ToString();
                case PlayerMessages.TotalTracks:
                    return player.Library.Count.ToString();
                case PlayerMessages.LastChannelGroupId:
                    return player.Settings.ChannelGroupId.ToString();
                case PlayerMessages.LastDistributionId:
                    return player.Settings.LastDistributionProjectId.ToString();
                case PlayerMessages.LastUpdated:
                    // Sortable form yyyy-MM-ddTHH:mm:ss.
                    return player.Settings.LastUpdated.ToString("s", CultureInfo.InvariantCulture);
                default:
                    // Codes without a case are sent with an empty value.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only a status the provider gave (Created to Expired) replaces the stored one; an
        /// error or refusal leaves it as it was.
        /// </summary>
        private void CheckDailyTasks()
        {
            if (TodaysDate.Date != DateTime.Now.Date)
            {
                TodaysDate = DateTime.Now;
                LogSubmitRequest = true;
                // Next(max) returns 0 to max - 1 passes.
                LogSubmitDelay = _random.Next(LogSubmitMaxDelay);
            }

            if (LicenseCheckDate.Date == DateTime.Now.Date)
                return;
            // Set before the call, so a failed request is not retried until the next day.
            LicenseCheckDate = DateTime.Now;
            PlayerLicenceStatus = WebService.GetLicenceStatus(AppSettings.LicenceKey, AppSettings.MachineKey);
            LogWriter.WriteLine("Licence status " + PlayerLicenceStatus, LogMode.Information, SourceThread.Server);
            if (PlayerLicenceStatus > LicenceStatus.Error && PlayerLicenceStatus != AppSettings.LicenceStat)
            {
                AppSettings.LicenceStat = PlayerLicenceStatus;
                DLP.SaveSettings(-1);
            }
        }

        /// <summary>
        /// Sends each channel's playlists to the server and hands the server's copy to the channel.
        /// </summary>
        private void SyncPlaylists()
        {
            for (int channel = 1; DLP.Player != null && channel < DLP.Player.Count; channel++)
            {
                SharedPlayerChannel player = DLP.Player[channel];
                // Channels without a player or without playlists to sync are skipped.
                List<ZonePlaylist> playlists = player?.GetPlaylistsForSync;
                if (playlists == null)
                    continue;
                // The channel's playlists are uploaded before the server's copy is fetched.
                WebService.SyncZonePlaylistTracks(playlists, AppSettings.LicenceKey, player.Settings.ZoneId);
                List<ZonePlaylist> serverPlaylists = WebService.GetZonePlaylistTracks(AppSettings.LicenceKey, player.Settings.ZoneId);
                // A failed fetch leaves the channel's playlists as they are.
                if (serverPlaylists != null)
                    player.RequestCommand(PlayerCommands.ResyncUserPlaylists, serverPlaylists);
            }
        }

        /// <summary>
        /// Play logs (PlayLog rows: date, seconds, zone, source, track) of days before today; a
        /// file is deleted once every row in it was accepted, the first refusal stops the file.
        /// </summary>
        private void SubmitPlayLogs()
        {
            string folder = Path.Combine(AppSettings.ApplicationPath, GLOBAL.DIRECTORY_LOGS);
            // LogSubmitRequest is already cleared, so nothing is sent until the next day.
            if (!AppSettings.SendPlaybackReports || !Directory.Exists(folder))
                return;
            string today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            foreach (string file in Directory.GetFiles(folder, "*" + PlayLog.FileExtension))
            {
                // Files named from today's yyyyMMdd date are left for a later day.
                if (Path.GetFileName(file).StartsWith(today, StringComparison.Ordinal))
                    continue;
                // All stops at the first refusal, so later rows are not sent. Lines with fewer
                // than five tab-separated fields are ignored, and an empty file counts as
                // accepted. A malformed row throws out to ServerProcess, which leaves the
                // remaining files until the next day.
                bool accepted = File.ReadAllLines(file).Select(l => l.Split('\t')).Where(r => r.Length >= 5).All(row =>
                    WebService.SubmitPlayLog(new PlayLog
                    {
                        PlayDate = DateTime.ParseExact(row[0], "yyyy-MM-dd", CultureInfo.InvariantCulture),
                        TimeOfDayInSeconds = row[1],
                        ZoneId = Convert.ToInt32(row[2]),
                        PlaylistSource = (PlaylistSource)Convert.ToInt32(row[3]),
                        TrackId = row[4]
                    }, AppSettings.LicenceKey));
                // A refused file is kept and sent again from its first row on a later day.
                if (accepted)
                    File.Delete(file);
                LogWriter.WriteLine("Play log " + Path.GetFileName(file) + (accepted ? " submitted" : " not accepted"), LogMode.Information, SourceThread.Server);
            }
        }
    }
}
