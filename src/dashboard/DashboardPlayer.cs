using com.torrino.common;
using System;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    /// <summary>
    /// Status row for one player on the dashboard, extending the base player identity with the
    /// connectivity, version, download, storage and uptime columns.
    /// </summary>
    [DataContract(Name = "DashboardPlayer")]
    public class DashboardPlayer : DashboardPlayerBase
    {
        #region Constructor
        /// <summary>
        /// PlayerId and ProjectId come from the base class and are reset here too. Every string
        /// starts empty and never null, so the display code can read it without checks.
        /// </summary>
        public DashboardPlayer() : base()
        {
            PlayerId = 0;
            ProjectId = String.Empty;
            PlayerName = String.Empty;

            PropertyName = String.Empty;
            ChannelCount = 0;

            // The 1900-01-01 value is the default for dates that have not been set, rather than
            // the DateTime minimum.
            LastCheckedIn = MODEL.DefaultDateTime;
            LastCheckedInLocal = MODEL.DefaultDateTime;

            ConnectivityMessage = String.Empty;
            ConnectivityToolTip = String.Empty;
            ConnectivityHighlight = StatusHighlight.Normal;

            OsPlatform = SupportedPlatforms.Unknown;
            OsPlatformVersion = String.Empty;
            OsPlatformDescription = String.Empty;

            SoftwareVersion = String.Empty;
            SoftwareVersionToolTip = String.Empty;
            SoftwareVersionHighlight = StatusHighlight.Normal;
            SoftwareVersionLatest = String.Empty;

            DownloadProgress = 0;
            DownloadMessage = String.Empty;
            DownloadHighlight = StatusHighlight.Normal;
            DownloadToolTip = String.Empty;

            // Same 1900-01-01 default as the check-in dates.
            LastUpdateSent = MODEL.DefaultDateTime;

            StorageMessage = String.Empty;
            StorageHighlight = StatusHighlight.Normal;
            StorageToolTip = String.Empty;

            UptimeMessage = String.Empty;
            UptimeHighlight = StatusHighlight.Normal;
            UptimeToolTip = String.Empty;

            CountryId = 0;
        }
        /// <summary>
        /// Assigns every value as given with no checks, so null strings passed here stay null.
        /// </summary>
        public DashboardPlayer(int playerId, String projectId, String playerName, String propertyName, int channelCount, DateTime lastCheckedIn, DateTime lastCheckedInLocal, String connectivityMessage, String connectivityToolTip, StatusHighlight connectivityHighlight, SupportedPlatforms osPlatform, String osPlatformVersion, String osPlatformDescription, String softwareVersion, String softwareVersionToolTip, StatusHighlight softwareVersionHighlight, String softwareVersionLatest, int downloadProgress, String downloadMessage, StatusHighlight downloadHighlight, String downloadToolTip, DateTime lastUpdateSent, String storageMessage, StatusHighlight storageHighlight, String storageToolTip, String uptimeMessage, StatusHighlight uptimeHighlight, String uptimeToolTip, int countryId)
        {
            PlayerId = playerId;
            ProjectId = projectId;
            PlayerName = playerName;
            PropertyName = propertyName;
            ChannelCount = channelCount;

            LastCheckedIn = lastCheckedIn;
            LastCheckedInLocal = lastCheckedInLocal;

            ConnectivityMessage = connectivityMessage;
            ConnectivityToolTip = connectivityToolTip;
            ConnectivityHighlight = connectivityHighlight;

            OsPlatform = osPlatform;
            OsPlatformVersion = osPlatformVersion;
            OsPlatformDescription = osPlatformDescription;

            SoftwareVersion = softwareVersion;
            SoftwareVersionToolTip = softwareVersionToolTip;
            SoftwareVersionHighlight = softwareVersionHighlight;
            SoftwareVersionLatest = softwareVersionLatest;

            DownloadProgress = downloadProgress;
            DownloadMessage = downloadMessage;
            DownloadHighlight = downloadHighlight;
            DownloadToolTip = downloadToolTip;

            LastUpdateSent = lastUpdateSent;

            StorageMessage = storageMessage;
            StorageHighlight = storageHighlight;
            StorageToolTip = storageToolTip;

            UptimeMessage = uptimeMessage;
            UptimeHighlight = uptimeHighlight;
            UptimeToolTip = uptimeToolTip;

            CountryId = countryId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of a PropertyName
        /// a property
        /// </summary>
        [DataMember(Name = "PropertyName")]
        public String PropertyName { set; get; }

        /// <summary>
        /// Description of a ChannelCount
        /// a channel count
        /// </summary>
        [DataMember(Name = "ChannelCount")]
        public int ChannelCount { set; get; }

        /// <summary>
        /// Description of a LastCheckedIn
        /// a last checked in date
        /// </summary>
        [DataMember(Name = "LastCheckedIn")]
        public DateTime LastCheckedIn { set; get; }

        /// <summary>
        /// Description of a LastCheckedInLocal
        /// a last checked in local date
        /// </summary>
        [DataMember(Name = "LastCheckedInLocal")]
        public DateTime LastCheckedInLocal { set; get; }

        /// <summary>
        /// Description of a ConnectivityMessage
        /// a connectivity message
        /// </summary>
        [DataMember(Name = "ConnectivityMessage")]
        public String ConnectivityMessage { set; get; }

        /// <summary>
        /// Description of a ConnectivityToolTip
        /// a connectivity tooltip
        /// </summary>
        [DataMember(Name = "ConnectivityToolTip")]
        public String ConnectivityToolTip { set; get; }

        /// <summary>
        /// Description of a ConnectivityHighlight
        /// a connectivity highlight
        /// </summary>
        [DataMember(Name = "ConnectivityHighlight")]
        public StatusHighlight ConnectivityHighlight { set; get; }

        /// <summary>
        /// Description of a OsPlatform
        /// an OS platform
        /// </summary>
        [DataMember(Name = "OsPlatform")]
        public SupportedPlatforms OsPlatform { set; get; }

        /// <summary>
        /// Description of a OsPlatformVersion
        /// a OS platform version
        /// </summary>
        [DataMember(Name = "OsPlatformVersion")]
        public String OsPlatformVersion { set; get; }

        /// <summary>
        /// Description of a OsPlatformDescription
        /// a OS platform description
        /// </summary>
        [DataMember(Name = "OsPlatformDescription")]
        public String OsPlatformDescription { set; get; }

        /// <summary>
        /// Description of a SoftwareVersion
        /// a software version
        /// </summary>
        [DataMember(Name = "SoftwareVersion")]
        public String SoftwareVersion { set; get; }

        /// <summary>
        /// Description of a SoftwareVersionHighlight
        /// a software version highlight
        /// </summary>
        [DataMember(Name = "SoftwareVersionHighlight")]
        public StatusHighlight SoftwareVersionHighlight { set; get; }

        /// <summary>
        /// Description of a SoftwareVersionToolTip
        /// a software version tool tip
        /// </summary>
        [DataMember(Name = "SoftwareVersionToolTip")]
        public String SoftwareVersionToolTip { set; get; }

        /// <summary>
        /// Description of a SoftwareVersionLatest
        /// a software version latest
        /// </summary>
        [DataMember(Name = "SoftwareVersionLatest")]
        public String SoftwareVersionLatest { set; get; }

        /// <summary>
        /// Description of a DownloadProgress
        /// a download progress
        /// </summary>
        [DataMember(Name = "DownloadProgress")]
        public int DownloadProgress { set; get; }

        /// <summary>
        /// Description of a DownloadMessage
        /// a download message
        /// </summary>
        [DataMember(Name = "DownloadMessage")]
        public String DownloadMessage { set; get; }

        /// <summary>
        /// Description of a DownloadHighlight
        /// a download highlight
        /// </summary>
        [DataMember(Name = "DownloadHighlight")]
        public StatusHighlight DownloadHighlight { set; get; }

        /// <summary>
        /// Description of a DownloadToolTip
        /// a download tool tip
        /// </summary>
        [DataMember(Name = "DownloadToolTip")]
        public String DownloadToolTip { set; get; }

        /// <summary>
        /// Description of a LastUpdateSent
        /// a last update sent
        /// </summary>
        [DataMember(Name = "LastUpdateSent")]
        public DateTime LastUpdateSent { set; get; }

        /// <summary>
        /// Description of a StorageMessage
        /// a storage message
        /// </summary>
        [DataMember(Name = "StorageMessage")]
        public String StorageMessage { set; get; }

        /// <summary>
        /// Description of a StorageHighlight
        /// a storage highlight
        /// </summary>
        [DataMember(Name = "StorageHighlight")]
        public StatusHighlight StorageHighlight { set; get; }

        /// <summary>
        /// Description of a StorageToolTip
        /// a storage tool tip
        /// </summary>
        [DataMember(Name = "StorageToolTip")]
        public String StorageToolTip { set; get; }

        /// <summary>
        /// Description of a UptimeMessage
        /// an uptime message
        /// </summary>
        [DataMember(Name = "UptimeMessage")]
        public String UptimeMessage { set; get; }

        /// <summary>
        /// Description of a UptimeHighlight
        /// an uptime highlight
        /// </summary>
        [DataMember(Name = "UptimeHighlight")]
        public StatusHighlight UptimeHighlight { set; get; }

        /// <summary>
        /// Description of a UptimeToolTip
        /// an uptime tool tip
        /// </summary>
        [DataMember(Name = "UptimeToolTip")]
        public String UptimeToolTip { set; get; }

        /// <summary>
        /// Description of a CountryId
        /// a country id
        /// </summary>
        [DataMember(Name = "CountryId")]
        public int CountryId { set; get; }
        #endregion
    }
}
