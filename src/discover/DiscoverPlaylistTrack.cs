/*
 * Extends Track with the state of a track inside a playlist: when it plays, its playback and
 * request status, its request and playlist ids, its rejection message and the requesting user.
 * Both constructors set the inherited track fields as well as the seven members declared here, so
 * the base class has to expose settable TrackId, Reference, Artist and the other assigned members.
 * The members declared here carry DataMember Orders 13 to 19.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    /// <summary>
    /// Track in a Playlist
    /// </summary>
    [DataContract(Name = "DiscoverPlaylistTrack")]
    public class DiscoverPlaylistTrack : Track
    {
        /// <summary>
        /// class constructor
        /// </summary>
        public DiscoverPlaylistTrack()
        {
            // TrackId starts at 1 and Era at 1900, while the other numeric fields start at 0.
            // TrackPurchaseLinks is left null, so code that iterates it must check for null first.
            this.TrackId = 1;
            this.Reference = 0;
            this.Artist = String.Empty;
            this.Title = String.Empty;
            this.Genre = String.Empty;
            this.Duration = 0;
            this.Tempo = String.Empty;
            this.Era = 1900;
            this.Rating = 0;
            this.ArtworkUrl = String.Empty;
            this.PreviewUrl = String.Empty;
            this.OrderIndex = 0;
            // Playtime is parsed from a fixed string with the current culture, then marked Utc by
            // SpecifyKind without any time-zone conversion.
            this.Playtime = DateTime.SpecifyKind(Convert.ToDateTime("1900-01-01 00:00:00"), DateTimeKind.Utc);
            // A blank track is treated as profiled, as a new PlayItem is, and not yet scheduled to
            // play until real values arrive.
            this.TrackRequestStatusId = TrackRequestStatus.Profiled;
            this.TrackPlaybackStatusId = TrackPlaybackStatus.NotApplicable;
            this.ChannelTrackRequestId = 0;
            this.TrackRejectionMessageId = TrackRejectionMessage.NotApplicable;
            this.PlaylistId = 0;
            this.RequestedDiscoverUserId = 0;
            this.GenreId = 0;
            this.TempoId = 0;
            this.TrackPurchaseLinks = null;
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public DiscoverPlaylistTrack(long intTrackId, int intReference, string strArtist, string strTitle, string strGenre, int intDuration, string strTempo, int intEra, int intRating, string strArtworkUrl, string strPreviewUrl, int intOrderIndex, DateTime dtPlaytime, TrackPlaybackStatus eTrackPlaybackStatus, TrackRequestStatus eTrackRequestStatus, int intChannelTrackRequestId, TrackRejectionMessage eTrackRejectionMessage, int intPlaylistId, int intRequestedJukeboxUserId, int intGenreId, int intTempoId, List<TrackPurchaseLink> oTrackPurchaseLinks)
        {
            // Arguments are copied in as given, with no range or null checks. The value passed as
            // intRequestedJukeboxUserId ends up in RequestedDiscoverUserId.
            this.TrackId = intTrackId;
            this.Reference = intReference;
            this.Artist = strArtist;
            this.Title = strTitle;
            this.Genre = strGenre;
            this.Duration = intDuration;
            this.Tempo = strTempo;
            this.Era = intEra;
            this.Rating = intRating;
            this.ArtworkUrl = strArtworkUrl;
            this.PreviewUrl = strPreviewUrl;
            this.OrderIndex = intOrderIndex;
            this.Playtime = dtPlaytime;
            this.TrackRequestStatusId = eTrackRequestStatus;
            this.TrackPlaybackStatusId = eTrackPlaybackStatus;
            // The int argument widens implicitly to the long property, so every value fits.
            this.ChannelTrackRequestId = intChannelTrackRequestId;
            this.TrackRejectionMessageId = eTrackRejectionMessage;
            this.PlaylistId = intPlaylistId;
            this.RequestedDiscoverUserId = intRequestedJukeboxUserId;
            this.GenreId = intGenreId;
            this.TempoId = intTempoId;
            this.TrackPurchaseLinks = oTrackPurchaseLinks;
        }


        /// <summary>
        /// DataContractSerializer writes a base class's members before a derived class's own
        /// members, so these Orders rank only among the members declared in this class.
        /// </summary>
        [DataMember(Name = "Playtime", IsRequired = false, Order = 13)]
        public DateTime Playtime { get; set; }

        [DataMember(Name = "TrackPlaybackStatusId", IsRequired = false, Order = 14)]
        public TrackPlaybackStatus TrackPlaybackStatusId { get; set; }

        [DataMember(Name = "TrackRequestStatusId", IsRequired = false, Order = 15)]
        public TrackRequestStatus TrackRequestStatusId { get; set; }

        [DataMember(Name = "ChannelTrackRequestId", IsRequired = false, Order = 16)]
        public long ChannelTrackRequestId { get; set; }

        [DataMember(Name = "TrackRejectionMessageId", IsRequired = false, Order = 17)]
        public TrackRejectionMessage TrackRejectionMessageId { get; set; }

        [DataMember(Name = "PlaylistId", IsRequired = false, Order = 18)]
        public int PlaylistId { get; set; }

        [DataMember(Name = "RequestedDiscoverUserId", IsRequired = false, Order = 19)]
        public int RequestedDiscoverUserId { get; set; }
    }
}
