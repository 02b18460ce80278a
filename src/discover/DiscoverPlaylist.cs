/*
 * Describes one playlist as a serializable data contract: id, name, profile type, image URL,
 * expiry time, two search switches and an artwork display type. Both constructors assign every
 * property, the default one with empty, false or NotApplicable values. All eight members are
 * optional on the wire and are written in Order 1 to 8.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for DiscoverPlaylist
    /// </summary>
    [DataContract(Name = "DiscoverPlaylist")]
    public class DiscoverPlaylist
    {
        /// <summary>
        /// class constructor
        /// </summary>
        public DiscoverPlaylist()
        {
            this.PlaylistId = 0;
            this.PlaylistName = String.Empty;
            this.ProfileTypeId = ProfileType.NotApplicable;
            this.PlaylistImageUrl = String.Empty;
            // Convert.ToDateTime parses the fixed string with the current culture into a midnight
            // value of unspecified kind. SpecifyKind then relabels it Utc without shifting the
            // clock value, so the default expiry is the same Utc value on every machine's time
            // zone.
            this.ExpiryDateTime = DateTime.SpecifyKind(Convert.ToDateTime("1900-01-01"), DateTimeKind.Utc);
            this.EnablePlaylistSearchFilters = false;
            this.EnablePlaylistSearchSorting = false;
            this.TrackArtworkDisplayTypeId = ArtworkDisplayType.NotApplicable;
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public DiscoverPlaylist(int intPlaylistId, 
            string strPlaylistName, 
            ProfileType eProfileTypeId,
            string strPlaylistImageUrl, 
            DateTime dtExpiryDateTime, 
            bool blnEnablePlaylistSearchFilters, 
            bool blnEnablePlaylistSearchSorting, 
            ArtworkDisplayType eTrackArtworkDisplayTypeId)
        {
            // The explicit constructor stores dtExpiryDateTime as given and keeps whatever Kind
            // the caller passed, whereas the default constructor always produces a Utc value.
            this.PlaylistId = intPlaylistId;
            this.PlaylistName = strPlaylistName;
            this.ProfileTypeId = eProfileTypeId;
            this.PlaylistImageUrl = strPlaylistImageUrl;
            this.ExpiryDateTime = dtExpiryDateTime;
            this.EnablePlaylistSearchFilters = blnEnablePlaylistSearchFilters;
            this.EnablePlaylistSearchSorting = blnEnablePlaylistSearchSorting;
            this.TrackArtworkDisplayTypeId = eTrackArtworkDisplayTypeId;
        }

        [DataMember(Name = "PlaylistId", IsRequired = false, Order = 1)]
        public int PlaylistId { get; set; }

        [DataMember(Name = "PlaylistName", IsRequired = false, Order = 2)]
        public string PlaylistName { get; set; }

        [DataMember(Name = "ProfileTypeId", IsRequired = false, Order = 3)]
        public ProfileType ProfileTypeId { get; set; }

        [DataMember(Name = "PlaylistImageUrl", IsRequired = false, Order = 4)]
        public string PlaylistImageUrl { get; set; }

        [DataMember(Name = "ExpiryDateTime", IsRequired = false, Order = 5)]
        public DateTime ExpiryDateTime { get; set; }

        [DataMember(Name = "EnablePlaylistSearchFilters", IsRequired = false, Order = 6)]
        public bool EnablePlaylistSearchFilters { get; set; }

        [DataMember(Name = "EnablePlaylistSearchSorting", IsRequired = false, Order = 7)]
        public bool EnablePlaylistSearchSorting { get; set; }

        [DataMember(Name = "TrackArtworkDisplayTypeId", IsRequired = false, Order = 8)]
        public ArtworkDisplayType TrackArtworkDisplayTypeId { get; set; }
    }
}
