/*
 * Holds the player's general settings as plain get/set properties, with starting values assigned
 * in the constructor. Nothing here loads, saves or checks values; callers read and write the
 * properties directly. Properties the constructor skips keep the language defaults: null for
 * strings, false for bools and 0 for ints.
 */
namespace com.torrino.config {
	using com.torrino.ui;
	using com.torrino.player;
	using com.torrino.common;

	using com.torrino.web;
	public class GeneralConfiguration {
		/// <summary>
		/// Gives a new instance its starting values. Most strings start empty so callers can use
		/// them without null checks. Booleans such as LoadOnStartup, AudioCompressor,
		/// ExchangeSettings, LockScreenEnabled and StartOnBoot start true. WebKioskMode,
		/// Interactive, LoggingEnabled, VerboseLogging and EncryptionEnabled are not set here, so
		/// they start false.
		/// </summary>
		public GeneralConfiguration() {
			this.Password = "";
			this.LoadOnStartup = true;
			this.MinimiseOnStartup = false;
			this.LicenceKey = "";
			this.MachineKey = "";
			this.AudioCompressor = true;
			this.Balance = StereoChannel.Centre;
			this.AudioRenderer = "";
			this.TrackPlayItem = false;
			this.ExportiTunes = false;
			this.HttpIp = "";
			// HttpPort is a string, so the port is kept as text and any caller that needs a number
			// must parse it.
			this.HttpPort = GLOBAL.REMOTE_PORT;
			this.ShowInTaskBar = false;
			this.SendPlaybackReports = false;
			this.HttpdAuthorisationNumber = "1234567890";
			this.HttpdAutoStart = false;
			this.AutoConfigureSound = false;
			this.HttpdMaxThreads = 1;
			this.UrlHelp = "";
			this.UrlSupport = "";
			this.UrlContact = "";
			this.UrlMain = "";
			this.CheckInStatusPerTrack = false;
			this.ExchangeSettings = true;
			this.UiScreenIndex = 1;
			this.StartupParams = "";
			// The value is read once, when the object is built. If MODEL.UpdateStatusinSeconds
			// changes later, instances that already exist keep the old number.
			this.CheckStatusInSeconds = MODEL.UpdateStatusinSeconds;
			this.LicenceStat = LicenceStatus.Created;
			this.LockScreenTimeOut = 180;
			this.SiteName = "";
			this.SiteAddress = "";
			this.InstallationCode = "";
			this.LockScreenEnabled = true;
			this.ApplicationPath = "";
			this.UserEmail = "";
			this.PinCode = "";
			this.ShowPlayerOnLockScreen = true;
			this.ShowLockScreenDateTime = true;
			this.UserKioskMode = false;
			this.CachePath = "";
			this.StartOnBoot = true;
			this.SyncPlaylists = false;
			this.Language = LanguageMode.English;
			// Orientation starts at -1. Other ints the constructor skips, such as PowerState,
			// StorageState and RebootTimeInSeconds, stay at 0.
			this.Orientation = -1;
		} // -------------------------------------------------------------------

		public int Orientation { get; set; }
		/// <summary>
		/// The constructor leaves this unset, so it is null until assigned. The same holds for
		/// DataPath, Artwork, DownloadPath, MediaPath, PlaylistPath, PlgStatePath, AltRamPath and
		/// PlaybackLogs. ApplicationPath and CachePath start empty instead.
		/// </summary>
		public string SettingsPath { get; set; }
		public string DataPath { get; set; }
		public string Artwork { get; set; }
		public string DownloadPath { get; set; }
		public string ApplicationPath { get; set; }
		public string MediaPath { get; set; }
		public string PlaylistPath { get; set; }
		public bool UserKioskMode { get; set; }
		public bool WebKioskMode { get; set; }
		public int WebKioskTimeOut { get; set; }
		public string CachePath { get; set; }
		public string PlgStatePath { get; set; }
		public string AltRamPath { get; set; }
		public string PlaybackLogs { get; set; }
		/// <summary>
		/// SaveRequired and FirstStartup start false, and nothing in this class ever sets them.
		/// </summary>
		public bool SaveRequired { get; set; }
		public  bool FirstStartup { get; set; }
		public bool StartOnBoot { get; set; }
		public int PowerState { get; set; }
		public int StorageState { get; set; }
		public bool ShowLockScreenDateTime { get; set; }
		public bool ShowPlayerOnLockScreen { get; set; }
		public bool ShowLockScreen { get; set; }
		public int RebootTimeInSeconds { get; set; }
		public string PinCode { get; set; }
		public string UserEmail { get; set; }
		public string SiteName { get; set; }
		public string SiteAddress { get; set; }
		public string InstallationCode { get; set; }
		public int LockScreenTimeOut { get; set; }
		public bool LockScreenEnabled { get; set; }

		public LicenceStatus LicenceStat { get; set; }
		public string Password { get; set; }
		public bool LoadOnStartup { get; set; }
		public bool MinimiseOnStartup { get; set; }
		public string LicenceKey { get; set; }
		public string MachineKey { get; set; }
		public bool AudioCompressor { get; set; }
		public StereoChannel Balance { get; set; }
		public string AudioRenderer { get; set; }
		public bool TrackPlayItem { get; set; }
		public bool ExportiTunes { get; set; }
		public string HttpIp { get; set; }
		/// <summary>
		/// The type is string, not int, to match the GLOBAL.REMOTE_PORT value the constructor
		/// copies in.
		/// </summary>
		public string HttpPort { get; set; }
		public bool ShowInTaskBar { get; set; }
		public bool SendPlaybackReports { get; set; }
		public string HttpdAuthorisationNumber { get; set; }
		public bool HttpdAutoStart { get; set; }
		public bool AutoConfigureSound { get; set; }
		public int HttpdMaxThreads { get; set; }
		public string UrlHelp { get; set; }
		public string UrlSupport { get; set; }
		public string UrlContact { get; set; }
		public string UrlMain { get; set; }
		public bool CheckInStatusPerTrack { get; set; }
		public bool ExchangeSettings { get; set; }
		public bool Interactive { get; set; }
		public int UiScreenIndex { get; set; }
		public string StartupParams { get; set; }
		public bool LoggingEnabled { get; set; }
		public bool VerboseLogging { get; set; }
		public int CheckStatusInSeconds { get; set; }
		public bool SyncPlaylists { get; set; }
		public bool EncryptionEnabled { get; set; }
		public LanguageMode Language { get; set; }

	}
}
