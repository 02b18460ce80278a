/*
 * Data contract for a zone playlist: id, profile type, name, sync time, track list, profile id and
 * start time. The parameterless constructor sets LastSyncDate to the current UTC time and starts
 * with an empty track list. The full constructor keeps the caller's list by reference, so later
 * changes to that list show here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using com.torrino.discover;

namespace com.torrino.player
{
    /// <summary>
    /// Client Playlist Object, shared by the Player and the Website
    /// </summary>
    [DataContract(Name = "ZonePlaylist")]
    public class ZonePlaylist
    {
        public ZonePlaylist()
        {
            PlaylistId = 0;
            ProfileTypeId = discover.ProfileType.NotApplicable;
            PlaylistName = string.Empty;
            LastSyncDate = DateTime.UtcNow;
            Tracks = new List<string>();
        }

        public ZonePlaylist(int playlistId, discover.ProfileType profileTypeId, string playlistName, DateTime lastSyncDate, List<string> tracks)
        {
            this.PlaylistId = playlistId;
            this.ProfileTypeId = profileTypeId;
            this.PlaylistName = playlistName;
            this.LastSyncDate = lastSyncDate;
            this.Tracks = tracks;
        }

        [DataMember(Name = "PlaylistId", IsRequired=false)]
        public int PlaylistId { get; set; }

        [DataMember(Name = "ProfileTypeId", IsRequired = false)]
        public discover.ProfileType ProfileTypeId { get; set; }

        [DataMember(Name = "PlaylistName", IsRequired = false)]
        public string PlaylistName { get; set; }

        [DataMember(Name = "LastSyncDate", IsRequired = false)]
        public DateTime LastSyncDate { get; set; }

        [DataMember(Name = "Tracks", IsRequired = false)]
        public List<string> Tracks { get; set; }

        /// <summary>
        /// Serialized as "Profile_Id" rather than under the property name. Neither constructor sets
        /// ProfileId or StartTime, so they start at 0 and DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "Profile_Id", IsRequired = false)]
        public int ProfileId { get; set; }

        [DataMember(Name = "StartTime", IsRequired = false)]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Without a DataMember attribute, Deleted is left out of serialization in this
        /// DataContract type.
        /// </summary>
        public bool Deleted { get; set; }
    }
}
