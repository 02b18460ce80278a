/*
 * Extends Track with the request's application source, channel request id, rejection message and
 * user id. Both constructors first run Track's parameterless constructor implicitly, so any member
 * they do not set keeps Track's default.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.torrino.discover
{
    [DataContract(Name = "TrackRequest")]
    public class TrackRequest : Track
    {
        #region Constructors

        /// <summary>
        /// Leaves OrderIndex, GenreId, TempoId and TrackPurchaseLinks to the base constructor, so
        /// they stay 0, 0, 0 and null. The other inherited assignments repeat the base defaults,
        /// apart from TrackId.
        /// </summary>
        public TrackRequest()
        {

            TrackId = 1;  // should NOT have a value of 0 even though its an auto-generated identifer set by database
            Reference = 0;
            Artist = string.Empty;
            Title = string.Empty;
            Genre = string.Empty;
            Duration = 0;
            Tempo = string.Empty;
            Era = 1900;
            Rating = 0;
            ArtworkUrl = string.Empty;
            PreviewUrl = string.Empty;
            ApplicationSourceId = ApplicationSource.Unknown;
            ChannelTrackRequestId = 0;
            TrackRejectionMessageId = TrackRejectionMessage.NotApplicable;
            DiscoverUserId = 0;
        }

        /// <summary>
        /// GenreId, TempoId and the purchase links have no parameter here, so a request built this
        /// way always holds 0, 0 and null for them.
        /// </summary>
        public TrackRequest(long intTrackId, int intReference, string strArtist, string strTitle, string strGenre, 
            int intDuration, string strTempo, int intEra, int intRating, string strArtworkUrl, string strPreviewUrl, 
            int intOrderIndex, ApplicationSource eApplicationSource, int intChannelTrackRequestId, 
            TrackRejectionMessage eTrackRejectionMessageId, int discoverUserId)
        {
            TrackId = intTrackId;
            Reference = intReference;
            Artist = strArtist;
            Title = strTitle;
            Genre = strGenre;
            Duration = intDuration;
            Tempo = strTempo;
            Era = intEra;
            Rating = intRating;
            ArtworkUrl = strArtworkUrl;
            PreviewUrl = strPreviewUrl;
            OrderIndex = intOrderIndex;
            ApplicationSourceId = eApplicationSource;
            ChannelTrackRequestId = intChannelTrackRequestId;
            TrackRejectionMessageId = eTrackRejectionMessageId;
            DiscoverUserId = discoverUserId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Order restarts at 1 because a derived contract's members are written after all of
        /// Track's members, in their own sequence.
        /// </summary>
        [DataMember(Name = "ApplicationSourceId", IsRequired = false, Order = 1)]
        public ApplicationSource ApplicationSourceId { get; set; }

        [DataMember(Name = "ChannelTrackRequestId", IsRequired = false, Order = 2)]
        public int ChannelTrackRequestId { get; set; }

        [DataMember(Name = "TrackRejectionMessageId", IsRequired = false, Order = 3)]
        public TrackRejectionMessage TrackRejectionMessageId { get; set; }

        /// <summary>
        /// This DiscoverUserId belongs to TrackRequest alone; Track has no member of that name.
        /// </summary>
        [DataMember(Name = "DiscoverUserId", IsRequired = false, Order = 4)]
        public int DiscoverUserId { get; set; }

        #endregion
    }
}
