/*
 * Data contract describing one zone: its identifiers, name fields, audio and video flags, last
 * update time and content totals. The parameterless constructor gives every member a neutral value
 * (zeros, empty strings, false and a fixed early LastUpdated), while the full constructor copies
 * each argument. All members are optional on deserialization and are emitted in the order set by
 * their Order values.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "Zone")]
    public class Zone
    {
        public Zone()
        {
            ZoneId = 0;
            PlayerId = 0;
            ProjectId = string.Empty;
            ChannelGroupId = 0;
            ZoneNo = 0;
            ZoneName = string.Empty;
            ZoneNoAndName = string.Empty;
            ZoneTypeId = 0;
            ZoneImageLocation = string.Empty;
            HasAudio = false;
            HasVideo = false;
            // Convert.ToDateTime parses with the current culture. The day and month fields here
            // are both 01, so day-first and month-first cultures give the same result.
            LastUpdated = Convert.ToDateTime("01/01/1900");
            LastDistributionProjectId = 0;
            TotalContent = 0;
            TotalContentBytes = 0;

        }

        /// <summary>
        /// totalContentInBytes is an int stored into the long TotalContentBytes, so this
        /// constructor cannot pass totals above int.MaxValue bytes.
        /// </summary>
        public Zone(
            int zoneId,
            int playerId,
            string projectId,
            int channelGroupId,
            int zoneNo,
            string zoneName,
            string zoneNoAndName,
            int zoneTypeId,
            string zoneImageLocation,
            bool hasAudio,
            bool hasVideo,
            DateTime lastUpdated,
            long lastDistributionProjectId,
            int totalContent,
            int totalContentInBytes)
        {
            this.ZoneId = zoneId;
            this.PlayerId = playerId;
            this.ProjectId = projectId;
            this.ChannelGroupId = channelGroupId;
            this.ZoneNo = zoneNo;
            this.ZoneName = zoneName;
            this.ZoneNoAndName = zoneNoAndName;
            this.ZoneTypeId = zoneTypeId;
            this.ZoneImageLocation = zoneImageLocation;
            this.HasAudio = hasAudio;
            this.HasVideo = hasVideo;
            this.LastUpdated = lastUpdated;
            this.LastDistributionProjectId = lastDistributionProjectId;
            this.TotalContent = totalContent;
            this.TotalContentBytes = totalContentInBytes;
        }

        /// <summary>
        /// ZoneId and PlayerId share Order 1. The serializer breaks such ties alphabetically, so
        /// PlayerId is written before ZoneId.
        /// </summary>
        [DataMember(Name = "ZoneId", IsRequired = false, Order = 1)]
        public int ZoneId { get; set; }

        [DataMember(Name = "PlayerId", IsRequired = false, Order = 1)]
        public int PlayerId { get; set; }

        [DataMember(Name = "ProjectId", IsRequired = false, Order = 2)]
        public string ProjectId { get; set; }

        [DataMember(Name = "ChannelGroupId", IsRequired = false, Order = 3)]
        public int ChannelGroupId { get; set; }

        [DataMember(Name = "ZoneNo", IsRequired = false, Order = 4)]
        public int ZoneNo { get; set; }

        [DataMember(Name = "ZoneName", IsRequired = false, Order = 5)]
        public string ZoneName { get; set; }

        [DataMember(Name = "ZoneNoAndName", IsRequired = false, Order = 6)]
        public string ZoneNoAndName { get; set; }

        [DataMember(Name = "ZoneTypeId", IsRequired = false, Order = 7)]
        public int ZoneTypeId { get; set; }

        [DataMember(Name = "ZoneImageLocation", IsRequired = false, Order = 8)]
        public string ZoneImageLocation { get; set; }

        [DataMember(Name = "HasAudio", IsRequired = false, Order = 9)]
        public bool HasAudio { get; set; }

        [DataMember(Name = "HasVideo", IsRequired = false, Order = 10)]
        public bool HasVideo { get; set; }

        /// <summary>
        /// The DataContract serializers create objects without running constructors. An element
        /// missing from the input therefore leaves the CLR default here (DateTime.MinValue, null
        /// strings, zeros), not the constructor's values.
        /// </summary>
        [DataMember(Name = "LastUpdated", IsRequired = false, Order = 11)]
        public DateTime LastUpdated { get; set; }

        [DataMember(Name = "LastDistributionProjectId", IsRequired = false, Order = 12)]
        public long LastDistributionProjectId { get; set; }

        [DataMember(Name = "TotalContent", IsRequired = false, Order = 13)]
        public int TotalContent { get; set; }

        [DataMember(Name = "TotalContentBytes", IsRequired = false, Order = 14)]
        public long TotalContentBytes { get; set; }

    }
}
