/*
 * Groups the properties a user has visited and the tracks they have requested and rated into one
 * data contract. All three lists default to null, and the second constructor keeps the caller's
 * lists by reference.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace com.torrino.discover
{
    [DataContract(Name = "UserDashboard")]
    public class UserDashboard
    {
        #region Constructors

        public UserDashboard()
        {
            PropertiesVisited = null;
            RequestedTracks = null;
            RatedTracks = null;
        }

        public UserDashboard(List<Property> ListPropertiesVisited, List<Track> ListRequestedTracks, List<Track> ListRatedTracks)
        {
            PropertiesVisited = ListPropertiesVisited;
            RequestedTracks = ListRequestedTracks;
            RatedTracks = ListRatedTracks;
        }

        #endregion

        #region Properties

        [DataMember(Name = "PropertiesVisited", IsRequired = false, Order = 1)]
        public List<Property> PropertiesVisited { get; set; }

        /// <summary>
        /// These lists are declared as Track, but they can also carry DiscoverPlaylistTrack entries
        /// because Track names that type as a KnownType.
        /// </summary>
        [DataMember(Name = "RequestedTracks", IsRequired = false, Order = 2)]
        public List<Track> RequestedTracks { get; set; }

        [DataMember(Name = "RatedTracks", IsRequired = false, Order = 3)]
        public List<Track> RatedTracks { get; set; }

        #endregion
    }
}
