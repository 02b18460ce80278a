using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Linq;

namespace com.torrino.discover
{
    /// <summary>
    /// Member Order values fix the element order on the wire; renumbering them changes the contract
    /// that clients read.
    /// </summary>
    [DataContract(Name = "MusicZonePlaylistSnapshot")]
    public class MusicZonePlaylistSnapshot
    {
        #region Constructors

        /// <summary>
        /// DataContractSerializer doesn't run this constructor, so a deserialized snapshot missing
        /// ZoneStatusPollInterval gets 0, not 5, and absent members stay null.
        /// </summary>
        public MusicZonePlaylistSnapshot()
        {
            SnapshotMusicZone = new MusicZone();

            SnapshotPlaylist = new DiscoverPlaylist();

            SnapshotTracks = new List<DiscoverPlaylistTrack>();

            // Default poll interval in seconds for retrieving playing zone status
            ZoneStatusPollInterval = DEFAULT_STATUS_POLL_INTERVAL;
        }

        public MusicZonePlaylistSnapshot(MusicZone oMusicZone, DiscoverPlaylist oPlaylist, List<DiscoverPlaylistTrack> SnapshotTrackList, int intZoneStatusPollInterval, ErrorCode eErrorCode)
        {
            // oMusicZone must be non-null; the snapshot gets its own MusicZone instance built from
            // its fields, not the caller's object.
            SnapshotMusicZone = new MusicZone(oMusicZone.DiscoverZoneId, oMusicZone.PropertyId, oMusicZone.ZoneId, oMusicZone.ZoneNo, oMusicZone.ZoneName, oMusicZone.ZoneImageUrl, oMusicZone.ZoneInteractivityLevelId, oMusicZone.ZoneTypeId, oMusicZone.ZoneTypeName, oMusicZone.TrackArtworkDisplayTypeId);

            // Same pattern for the playlist: oPlaylist must be non-null and a new DiscoverPlaylist
            // is built from its fields.
            SnapshotPlaylist = new DiscoverPlaylist(oPlaylist.PlaylistId, oPlaylist.PlaylistName, oPlaylist.ProfileTypeId, oPlaylist.PlaylistImageUrl, oPlaylist.ExpiryDateTime, oPlaylist.EnablePlaylistSearchFilters, oPlaylist.EnablePlaylistSearchSorting, oPlaylist.TrackArtworkDisplayTypeId);

            // The list is stored by reference, so later changes the caller makes to
            // SnapshotTrackList show up here; null stays null.
            SnapshotTracks = SnapshotTrackList;

            ZoneStatusPollInterval = intZoneStatusPollInterval;

            ErrorCodeId = eErrorCode;
        }

        #endregion

        #region Local Variables

        // Default poll interval in seconds for retrieving playing zone snapshot
        private const int DEFAULT_STATUS_POLL_INTERVAL = 5;

        #endregion

        #region Properties

        /// <summary>
        /// Provides the time interval used to poll the music zone snapshot (including current/next/previous track playing data) from the Discover System
        /// </summary>
        [DataMember(Name = "ZoneStatusPollInterval", IsRequired = false, Order = 1)]
        public int ZoneStatusPollInterval { get; set; }

        /// <summary>
        /// Provides the Error Code
        /// </summary>
        [DataMember(Name = "ErrorCodeId", IsRequired = false, Order = 2)]
        public ErrorCode ErrorCodeId { get; set; }
 
        /// <summary>
        /// Provides the Music Zone
        /// </summary>
        [DataMember(Name = "SnapshotMusicZone", IsRequired = false, Order = 3)]
        public MusicZone SnapshotMusicZone { get; set; }

        /// <summary>
        /// Provides the Playlist
        /// </summary>
        [DataMember(Name = "SnapshotPlaylist", IsRequired = false, Order = 4)]
        public DiscoverPlaylist SnapshotPlaylist { get; set; }

        /// <summary>
        /// Provides the Track List
        /// </summary>
        [DataMember(Name = "SnapshotTracks", IsRequired = false, Order = 5)]
        public List<DiscoverPlaylistTrack> SnapshotTracks { get; set; }

        #endregion
    }
}
