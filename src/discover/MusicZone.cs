/*
 * Describes one music zone as a serializable data contract written under the contract name
 * Musiczone. It holds the ids that link it to a property and a zone, plus its number, name, image,
 * interactivity level, zone type and artwork display type. Both constructors assign all ten
 * members, and all of them are optional on the wire in Order 1 to 10.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for Musiczone
    /// </summary>
    [DataContract(Name = "Musiczone")]
    public class MusicZone
    {
        /// <summary>
        /// class constructor
        /// </summary>
        public MusicZone()
        {
            this.DiscoverZoneId = 0;
            this.PropertyId = 0;
            this.ZoneId = 0;
            // ZoneNo defaults to 1 while the other ids start at 0.
            this.ZoneNo = 1;
            this.ZoneName = String.Empty;
            this.ZoneImageUrl = String.Empty;
            this.ZoneInteractivityLevelId = ZoneInteractivityLevel.NotApplicable;
            this.ZoneTypeId = 0;
            this.ZoneTypeName = String.Empty;
            // TrackArtworkDisplayTypeId is a raw int here, whereas DiscoverPlaylist holds a field
            // of the same name as the ArtworkDisplayType enum, so moving a value between them
            // takes a cast. The default of 1 is set without naming any enum member.
            this.TrackArtworkDisplayTypeId = 1;
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public MusicZone(int intDiscoverZoneId, int intPropertyId, int intZoneId, int intZoneNo, string strZoneName, string strZoneImageUrl, ZoneInteractivityLevel eZoneInteractivityLevel, int intZoneTypeId, string strZoneTypeName, int intTrackArtworkDisplayTypeId)
        {
            this.DiscoverZoneId = intDiscoverZoneId;
            this.PropertyId = intPropertyId;
            this.ZoneId = intZoneId;
            this.ZoneNo = intZoneNo;
            this.ZoneName = strZoneName;
            this.ZoneImageUrl = strZoneImageUrl;
            this.ZoneInteractivityLevelId = eZoneInteractivityLevel;
            this.ZoneTypeId = intZoneTypeId;
            this.ZoneTypeName = strZoneTypeName;
            this.TrackArtworkDisplayTypeId = intTrackArtworkDisplayTypeId;
        }

        [DataMember(Name = "DiscoverZoneId", IsRequired = false, Order = 1)]
        public int DiscoverZoneId { get; set; }

        [DataMember(Name = "PropertyId", IsRequired = false, Order = 2)]
        public int PropertyId { get; set; }

        [DataMember(Name = "ZoneId", IsRequired = false, Order = 3)]
        public int ZoneId { get; set; }

        [DataMember(Name = "ZoneNo", IsRequired = false, Order = 4)]
        public int ZoneNo { get; set; }

        [DataMember(Name = "ZoneName", IsRequired = false, Order = 5)]
        public string ZoneName { get; set; }

        [DataMember(Name = "ZoneImageUrl", IsRequired = false, Order = 6)]
        public string ZoneImageUrl { get; set; }

        [DataMember(Name = "ZoneInteractivityLevelId", IsRequired = false, Order = 7)]
        public ZoneInteractivityLevel ZoneInteractivityLevelId { get; set; }

        [DataMember(Name = "ZoneTypeId", IsRequired = false, Order = 8)]
        public int ZoneTypeId { get; set; }

        [DataMember(Name = "ZoneTypeName", IsRequired = false, Order = 9)]
        public string ZoneTypeName { get; set; }

        /// <summary>
        /// The contract names are fixed strings, so renaming the class or a property leaves the
        /// serialized form unchanged, while editing any Name breaks compatibility with existing
        /// payloads.
        /// </summary>
        [DataMember(Name = "TrackArtworkDisplayTypeId", IsRequired = false, Order = 10)]
        public int TrackArtworkDisplayTypeId { get; set; }
    }
}
