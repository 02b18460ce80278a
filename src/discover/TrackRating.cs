/*
 * Records one user's rating of a track as a data contract. It holds both a five-star value and a
 * like-or-dislike flag, alongside the rating type, the application source and the user id.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.torrino.discover
{
    [DataContract(Name = "TrackRating")]
    public class TrackRating
    {
        #region Constructors

        /// <summary>
        /// The defaults give an Unknown source, a rating type of None, zero stars, false and a user
        /// id of 0.
        /// </summary>
        public TrackRating()
        {
            TrackId = 0;
            ApplicationSourceId = ApplicationSource.Unknown;
            TrackRatingTypeId = TrackRatingType.None;
            FiveStarRatingValue = 0;
            LikeDislike = false;
            DiscoverUserId = 0;
        }

        /// <summary>
        /// Both rating fields are stored whatever the rating type is; this class neither checks the
        /// range of the star value nor ties it to TrackRatingTypeId.
        /// </summary>
        public TrackRating(long trackId, ApplicationSource applicationSourceId, TrackRatingType trackRatingType, int fiveStarRatingValue, bool likeDislike, int discoverUserId)
        {
            TrackId = trackId;
            ApplicationSourceId = applicationSourceId;
            TrackRatingTypeId = trackRatingType;
            FiveStarRatingValue = fiveStarRatingValue;
            LikeDislike = likeDislike;
            DiscoverUserId = discoverUserId;
        }

        #endregion

        #region Properties

        [DataMember(Name = "TrackId", IsRequired = false, Order = 1)]
        public long TrackId { get; set; }

        [DataMember(Name = "ApplicationSourceId", IsRequired = false, Order = 2)]
        public ApplicationSource ApplicationSourceId { get; set; }

        [DataMember(Name = "TrackRatingTypeId", IsRequired = false, Order = 3)]
        public TrackRatingType TrackRatingTypeId { get; set; } 

        [DataMember(Name = "FiveStarRatingValue", IsRequired = false, Order = 4)]
        public int FiveStarRatingValue { get; set; }

        [DataMember(Name = "LikeDislike", IsRequired = false, Order = 5)]
        public bool LikeDislike { get; set; }

        [DataMember(Name = "DiscoverUserId", IsRequired = false, Order = 6)]
        public int DiscoverUserId { get; set; }
                
        #endregion
    }
}
