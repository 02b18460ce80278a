using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Linq;

namespace com.torrino.discover
{
    /// <summary>
    /// Carries a music zone with its track requests, the poll interval and limits on the next and
    /// previous track lists.
    /// </summary>
    [DataContract(Name = "MusicZoneRequest")]
    public class MusicZoneRequest
    {
        #region Constructors

        /// <summary>
        /// DataContractSerializer doesn't run this constructor, so deserialized values come only
        /// from the message: a missing ZoneSnapshotPollInterval reads 0 rather than 5, and a
        /// missing ErrorCodeId reads default(ErrorCode).
        /// </summary>
        public MusicZoneRequest()
        {
            RequestMusicZone = new MusicZone();
            
            // RequestedTracks stays null until tracks are supplied; readers must handle null, not
            // just an empty list.
            RequestedTracks = null;

            // Set Default poll interval in seconds for retrieving playing zone snapshot
            ZoneSnapshotPollInterval = DEFAULT_STATUS_POLL_INTERVAL;

            // Set error code (none)
            ErrorCodeId = ErrorCode.NotApplicable;

            // Set number of tracks to return in 'Next Requested Track List' playlist snapshot
            MaxNumberOfNextTracks = 0;

            // Set number of previously played tracks to return in 'Previous Requested Track List' playlist snapshot
            MaxNumberOfPreviousTracks = 0;
        }
        
        /// <summary>
        /// No argument is checked; negative limits or intervals are stored as given.
        /// </summary>
        public MusicZoneRequest(MusicZone oMusicZone, List<TrackRequest> RequestedTrackList, int intZoneStatusPollInterval, ErrorCode eErrorCode, int intMaxNumberOfNextTracks, int intMaxNumberOfPreviousTracks)
        {
            // oMusicZone must be non-null; its fields go into a new MusicZone so the request holds
            // its own instance.
            RequestMusicZone = new MusicZone(oMusicZone.DiscoverZoneId, oMusicZone.PropertyId, oMusicZone.ZoneId, oMusicZone.ZoneNo, oMusicZone.ZoneName, oMusicZone.ZoneImageUrl, oMusicZone.ZoneInteractivityLevelId, oMusicZone.ZoneTypeId, oMusicZone.ZoneTypeName, oMusicZone.TrackArtworkDisplayTypeId);

            // Stored by reference, not copied; the caller's list and this property are the same
            // object.
            RequestedTracks = RequestedTrackList;

            // Set Default poll interval in seconds for retrieving playing zone snapshot
            ZoneSnapshotPollInterval = intZoneStatusPollInterval;

            // Set error code
            ErrorCodeId = eErrorCode;

            // Set number of tracks to return in 'Next Requested Track List' playlist snapshot
            MaxNumberOfNextTracks = intMaxNumberOfNextTracks;

            // Set number of previously played tracks to return in 'Previously Requested Track List' playlist snapshot
            MaxNumberOfPreviousTracks = intMaxNumberOfPreviousTracks;
        }

        #endregion

        #region Local Variables

        // Default poll interval in seconds for retrieving playing zone snapshot
        private const int DEFAULT_STATUS_POLL_INTERVAL = 5;
 
        #endregion

        #region Properties

        /// <summary>
        /// Provides the time interval used to poll the music zone snapshot from the Discover System
        /// </summary>
        [DataMember(Name = "ZoneSnapshotPollInterval", IsRequired = false, Order = 1)]
        public int ZoneSnapshotPollInterval { get; set; } 

        /// <summary>
        /// Provides the Error Code
        /// </summary>
        [DataMember(Name = "ErrorCodeId", IsRequired = false, Order = 2)]
        public ErrorCode ErrorCodeId { get; set; }

        /// <summary>
        /// Provides the limiter to the number of tracks request in LPT 'Next Requested Track List' playlist snapshot
        /// </summary>
        [DataMember(Name = "MaxNumberOfNextTracks", IsRequired = false, Order = 3)]
        public int MaxNumberOfNextTracks { get; set; }

        /// <summary>
        /// Provides the limiter to the number of tracks request in LPT 'Previous Requested Track List' playlist snapshot
        /// </summary>
        [DataMember(Name = "MaxNumberOfPreviousTracks", IsRequired = false, Order = 4)]
        public int MaxNumberOfPreviousTracks { get; set; }

        /// <summary>
        /// Provides the Music Zone
        /// </summary>
        [DataMember(Name = "RequestMusicZone", IsRequired = false, Order = 5)]
        public MusicZone RequestMusicZone { get; set; }

       /// <summary>
        /// Provides the Track Request List
        /// </summary>
        [DataMember(Name = "RequestedTracks", IsRequired = false, Order = 6)]
        public List<TrackRequest> RequestedTracks { get; set; }

        #endregion
    }
}
