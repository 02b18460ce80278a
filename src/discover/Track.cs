/*
 * Defines a music track as a data contract. KnownType lets a DiscoverPlaylistTrack travel wherever
 * a Track is declared, such as in lists of Track. The parameterless constructor fills in zero,
 * empty-string and fixed defaults, and the other constructor copies each argument into the
 * matching member.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Web;

namespace com.torrino.discover
{
    [DataContract(Name = "Track")]
    [KnownType(typeof(DiscoverPlaylistTrack))]
    public class Track
    {
        #region Constructors

        public Track()
        {
            TrackId = 0;
            Reference = 0;
            Artist = string.Empty;
            Title = string.Empty;
            Genre = string.Empty;
            Duration = 0;
            Tempo = string.Empty;
            // Era defaults to 1900 rather than 0; TrackRequest's parameterless constructor sets
            // the same value.
            Era = 1900;
            Rating = 0;
            ArtworkUrl = string.Empty;
            PreviewUrl = string.Empty;
            OrderIndex = 0;
            GenreId = 0;
            TempoId = 0;
            // Purchase links default to null rather than an empty list, so readers must check for
            // null before iterating.
            TrackPurchaseLinks = null;
        }

        /// <summary>
        /// The purchase link list is stored by reference, so changes the caller makes to it
        /// afterwards show through this track.
        /// </summary>
        public Track(long intTrackId, int intReference, string strArtist, string strTitle, string strGenre, int intDuration, 
            string strTempo, int intEra, int intRating, string strArtworkUrl, string strPreviewUrl, int intOrderIndex, 
            int intGenreId, int intTempoId, List<TrackPurchaseLink> oTrackPurchaseLinks)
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
            GenreId = intGenreId;
            TempoId = intTempoId;
            TrackPurchaseLinks = oTrackPurchaseLinks;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Order sets the element sequence from TrackId through TrackPurchaseLinks; a derived
        /// contract such as TrackRequest writes its own members after all of these.
        /// </summary>
        [DataMember(Name = "TrackId", Order = 1)]
        public long TrackId { get; set; }

        [DataMember(Name = "Reference", Order = 2)]
        public int Reference { get; set; }

        [DataMember(Name = "Artist", Order = 3)]
        public string Artist { get; set; }

        [DataMember(Name = "Title", Order = 4)]
        public string Title { get; set; }

        [DataMember(Name = "Genre", Order = 5)]
        public string Genre { get; set; }

        [DataMember(Name = "Duration", Order = 6)]
        public int Duration { get; set; }

        [DataMember(Name = "Tempo", Order = 7)]
        public string Tempo { get; set; }

        [DataMember(Name = "Era", Order = 8)]
        public int Era { get; set; }

        [DataMember(Name = "Rating", Order = 9)]
        public int Rating { get; set; }

        [DataMember(Name = "ArtworkUrl", Order = 10)]
        public string ArtworkUrl { get; set; }

        [DataMember(Name = "PreviewUrl", Order = 11)]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Both Track constructors set OrderIndex, but TrackRequest's parameterless constructor
        /// does not, so it keeps the 0 given by Track's default constructor.
        /// </summary>
        [DataMember(Name = "OrderIndex", Order = 12)]
        public int OrderIndex { get; set; }

        [DataMember(Name = "GenreId", Order = 13)]
        public int GenreId { get; set; }

        [DataMember(Name = "TempoId", Order = 14)]
        public int TempoId { get; set; }
        
        [DataMember(Name = "TrackPurchaseLinks", Order = 15)]
        public List<TrackPurchaseLink> TrackPurchaseLinks { get; set; }
        #endregion
    }
}
