/*
 * Gathers everything shown for one player's detail view into one data contract: identity and
 * property, licence and install data, product and version strings, device clock and media state,
 * the channels currently playing, a service-call summary and a list of KPIs. Because the nested
 * objects are themselves [DataMember] values, serializing the summary also writes out each
 * ChannelPlaying, the service-call summary and each DashboardKpi it holds. Default construction
 * sets the three dates to MODEL.DefaultDateTime, the same value DashboardPlayerServiceCallSummary
 * uses for its own dates.
 */
using System;
using com.torrino.common;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardPlayerDetailSummary")]
    public class DashboardPlayerDetailSummary
    {
        /// <summary>
        /// Gives a blank summary: empty strings, zero counts, MODEL.DefaultDateTime for the three
        /// dates, and new empty collections plus a default service-call summary, so those nested
        /// members are not null. PropertyAddress, MacAddress, LicenceStatusName and ProductTypeName
        /// are not assigned here and stay null.
        /// </summary>
        public DashboardPlayerDetailSummary()
        {
            ProjectId = string.Empty;
            PlayerName = string.Empty;
            PropertyName = string.Empty;
            NoOfChannels = 0;
            LicenceKey = string.Empty;
            InstallCode = string.Empty;
            // All three date fields start at MODEL.DefaultDateTime, so a value equal to it shows
            // that the field was not given another value after default construction.
            LastCheckIn = MODEL.DefaultDateTime;
            ProductTypeId = 0;
            LatestPlayerVersion = string.Empty;
            CurrentPlayerVersion = string.Empty;
            LocalSystemTime = MODEL.DefaultDateTime;
            TotalMedia = 0;
            DownloadProgress = 0;
            StoragePercentageUsed = 0;
            SystemUptime = 0;
            MediaLastUpdated = MODEL.DefaultDateTime;
            // Each default instance gets its own new list and summary object, so adding channels
            // or KPIs to one summary does not affect another.
            ChannelsPlaying = new List<ChannelPlaying>();
            ServiceCallSummary = new DashboardPlayerServiceCallSummary();
            PlayerKpis = new List<DashboardKpi>();
        }

        /// <summary>
        /// Takes every field, including the four that the parameterless constructor leaves null,
        /// and stores each argument as given; null arguments pass straight through.
        /// </summary>
        public DashboardPlayerDetailSummary(string projectId, string playerName, string propertyName, string propertyAddress, int noOfChannels,
                                            string licenceKey, string installCode, string macAddress, string licenceStatusName, DateTime lastCheckIn, 
                                            int productTypeId, string productTypeName, string latestPlayerVersion, string currentPlayerVersion, 
                                            DateTime localSystemTime, int totalMedia, int downloadProgress, int storagePercentageUsed, 
                                            int systemUptime, DateTime mediaLastUpdated, List<ChannelPlaying> channelsPlaying, 
                                            DashboardPlayerServiceCallSummary serviceCallSummary, List<DashboardKpi> playerKpis)
        {
            ProjectId               = projectId;
            PlayerName              = playerName;
            PropertyName            = propertyName;
            PropertyAddress         = propertyAddress;
            NoOfChannels            = noOfChannels;
            LicenceKey              = licenceKey;
            InstallCode             = installCode;
            MacAddress              = macAddress;
            LicenceStatusName       = licenceStatusName;
            LastCheckIn             = lastCheckIn;
            ProductTypeId           = productTypeId;
            ProductTypeName         = productTypeName;
            LatestPlayerVersion     = latestPlayerVersion;
            CurrentPlayerVersion    = currentPlayerVersion;
            LocalSystemTime         = localSystemTime;
            TotalMedia              = totalMedia;
            DownloadProgress        = downloadProgress;
            StoragePercentageUsed   = storagePercentageUsed;
            SystemUptime            = systemUptime;
            MediaLastUpdated        = mediaLastUpdated;
            // The lists and the service-call summary are stored by reference, so later changes the
            // caller makes to those objects show up in this summary and in what it serializes.
            ChannelsPlaying         = channelsPlaying;
            ServiceCallSummary      = serviceCallSummary;
            PlayerKpis              = playerKpis;
        }

        [DataMember(Name = "ProjectId")]
        public string ProjectId
        {
            get;
            set;
        }

        [DataMember(Name = "PlayerName")]
        public string PlayerName
        {
            get;
            set;
        }

        [DataMember(Name = "PropertyName")]
        public string PropertyName
        {
            get;
            set;
        }

        [DataMember(Name = "PropertyAddress")]
        public string PropertyAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here ties this count to the length of ChannelsPlaying; the two are set
        /// independently by whoever builds the summary.
        /// </summary>
        [DataMember(Name = "NoOfChannels")]
        public int NoOfChannels
        {
            get;
            set;
        }

        [DataMember(Name = "LicenceKey")]
        public string LicenceKey
        {
            get;
            set;
        }

        [DataMember(Name = "InstallCode")]
        public string InstallCode
        {
            get;
            set;
        }

        [DataMember(Name = "MacAddress")]
        public string MacAddress
        {
            get;
            set;
        }

        [DataMember(Name = "LicenceStatusName")]
        public string LicenceStatusName
        {
            get;
            set;
        }

        [DataMember(Name = "LastCheckIn")]
        public DateTime LastCheckIn
        {
            get;
            set;
        }

        [DataMember(Name = "ProductTypeId")]
        public int ProductTypeId
        {
            get;
            set;
        }

        [DataMember(Name = "ProductTypeName")]
        public string ProductTypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Both version values are plain strings, and the class does no comparison between the
        /// latest and the current one.
        /// </summary>
        [DataMember(Name = "LatestPlayerVersion")]
        public string LatestPlayerVersion
        {
            get;
            set;
        }

        [DataMember(Name = "CurrentPlayerVersion")]
        public string CurrentPlayerVersion
        {
            get;
            set;
        }

        [DataMember(Name = "LocalSystemTime")]
        public DateTime LocalSystemTime
        {
            get;
            set;
        }

        [DataMember(Name = "TotalMedia")]
        public int TotalMedia
        {
            get;
            set;
        }

        [DataMember(Name = "DownloadProgress")]
        public int DownloadProgress
        {
            get;
            set;
        }

        [DataMember(Name = "StoragePercentageUsed")]
        public int StoragePercentageUsed
        {
            get;
            set;
        }

        [DataMember(Name = "SystemUptime")]
        public int SystemUptime
        {
            get;
            set;
        }

        [DataMember(Name = "MediaLastUpdated")]
        public DateTime MediaLastUpdated
        {
            get;
            set;
        }

        [DataMember(Name = "ChannelsPlaying")]
        public List<ChannelPlaying> ChannelsPlaying
        {
            get;
            set;
        }

        /// <summary>
        /// The default constructor fills this with a DashboardPlayerServiceCallSummary whose own
        /// defaults are zero, empty text and MODEL.DefaultDateTime.
        /// </summary>
        [DataMember(Name = "ServiceCallSummary")]
        public DashboardPlayerServiceCallSummary ServiceCallSummary
        {
            get;
            set;
        }

        /// <summary>
        /// Empty after default construction; with the full constructor it is whatever list the
        /// caller passed, which may be null.
        /// </summary>
        [DataMember(Name = "PlayerKpis")]
        public List<DashboardKpi> PlayerKpis
        {
            get;
            set;
        }
    }
}
