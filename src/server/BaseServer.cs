/*
 * Holds the shared state of a server daemon: its configuration, a web API client, a worker thread,
 * licence status and check-in flags. Start() is an empty hook for derived classes. Start(settings)
 * builds the web client from a clone of the connection settings. Stop aborts and drops the thread
 * and the client, and Restart runs Stop followed by the parameterless Start. The Request methods
 * only set flags and the message mode, and nothing in this class reads them back, so acting on
 * them happens outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.shared;
using com.torrino.web;

namespace com.torrino.server
{
    public class BaseServer : IServiceObject, IDisposable
    {
        protected ServerMessageType CurrentMessageMode;

        protected GeneralConfiguration AppSettings;
        protected const string ServiceName = "ServerDaemon";
        protected WebApiClientPlayer WebService;
        protected Thread PlayerThread;

        protected int CheckInCounter;
        protected bool CheckConfiguration;
        protected LicenceStatus PlayerLicenceStatus;
        public const int MAX_CHECKIN_ATTEMPTS = 4;

        protected List<PlayerMessages> PlayerInformation = new List<PlayerMessages> { PlayerMessages.SystemTime, PlayerMessages.Uptime, PlayerMessages.PlaylistLoaded, PlayerMessages.TrackPlaying, PlayerMessages.ChannelId };
        /// <summary>
        /// Holds the same entries as PlayerInformation plus DownloadDaemon.
        /// </summary>
        protected List<PlayerMessages> DownloadInformation = new List<PlayerMessages> { PlayerMessages.SystemTime, PlayerMessages.Uptime, PlayerMessages.PlaylistLoaded, PlayerMessages.TrackPlaying, PlayerMessages.ChannelId, PlayerMessages.DownloadDaemon };

        protected DateTime TodaysDate;
        protected DateTime LicenseCheckDate;

        protected int LogSubmitDelay;
        protected int LogSubmitMaxDelay = 10800;
        protected DateTime DateNow;
        protected bool LogSubmitRequest;

        public Thread Thread
        {
            get { return PlayerThread; }
        }

        public LicenceStatus LicenceStatus
        {
            get { return PlayerLicenceStatus; }
        }

        public virtual void Stop()
        {
            if (PlayerThread != null)
            {
                PlayerThread.Abort();
                // Nulling the field means a second Stop, from Restart or Dispose, skips the abort.
                PlayerThread = null;
            }

            if (WebService != null)
            {
                WebService = null;
            }
        }

        public string LastMessage
        {
            get;
            set;
        }

        public virtual void Start()
        {

        }

        public virtual void Restart()
        {
            Stop();
            Start();
        }

        public void RequestCheckIn()
        {
            CheckInNow = true;
            // A full check-in sets mode All, which a later RequestNormalCheckIn will not narrow.
            CurrentMessageMode = ServerMessageType.All;
        }

        public void RequestNormalCheckIn()
        {
            CheckInNow = true;
            // The mode drops to Playing only when no full check-in (All) is already pending, so an
            // earlier RequestCheckIn keeps its wider scope.
            if (CurrentMessageMode != ServerMessageType.All)
            {
                CurrentMessageMode = ServerMessageType.Playing;
            }
        }

        public void RequestConfiguration()
        {
            // Raises CheckInNow together with CheckConfiguration, so a configuration request
            // always also sets the check-in flag.
            CheckConfiguration = true;
            CheckInNow = true;
        }

        public bool CheckInNow
        {
            get;
            set;
        }

        public bool CheckSyncServerPlaylistsNow
        {
            get;
            set;
        }

        public bool SendWiFiDetails
        {
            get;
            set;
        }

        public BaseServer(GeneralConfiguration Config)
        {
            try
            {
                AppSettings = Config;
                SendWiFiDetails = true;
            }
            catch (Exception x)
            {
                LogWriter.WriteLine("Error PlayerDaemon " + x.Message, LogMode.Error, SourceThread.Messenger);
            }
        }

        public virtual void Start(WebApiClientConnectionSettings settings)
        {
            // The client gets settings.Clone() rather than the caller's object, and it replaces
            // any client created earlier.
            WebService = new WebApiClientPlayer(settings.Clone(), SourceThread.Server);
        }

        /// <summary>
        /// Reads PlayerThread directly, so reading it before a thread is assigned or after Stop
        /// throws NullReferenceException.
        /// </summary>
        public ThreadState ThreadStatus
        {
            get { return PlayerThread.ThreadState; }
        }

        public int CheckInWork
        {
            get { return CheckInCounter; }
        }

        /// <summary>
        /// With disposing false nothing is released. With true it runs Stop, which aborts the
        /// worker thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
