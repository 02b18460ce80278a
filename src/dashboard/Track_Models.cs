/*
 * Defines a dashboard track record and TrackPlaying, which inherits Id, Reference, Artist and
 * Title through DashboardTrack's constructors and adds only PlaybackStatus, set to NotApplicable
 * by default.
 */
using com.torrino.common;
using System;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name="DashboardTrack")]
    public class DashboardTrack 
    {
        #region Constructors
        public DashboardTrack()
        {
            Id = 0;
            Reference = 0;
            Artist = String.Empty;
            Title = String.Empty;
        }

        public DashboardTrack(int id, int reference, String artist, String title)
        {
            Id = id;
            Reference = reference;
            Artist = artist;
            Title = title;
        }
        #endregion

        #region Properties
        [DataMember(Name="Id")]
        public int Id { set; get; }

        [DataMember(Name = "Reference")]
        public int Reference { set; get; }

        [DataMember(Name = "Artist")]
        public String Artist { set; get; }

        [DataMember(Name = "Title")]
        public String Title { set; get; }

        /// <summary>
        /// Neither constructor sets Artwork or StyleId, so Artwork starts null and StyleId starts
        /// at 0 until they are assigned, even on a default-constructed track.
        /// </summary>
        [DataMember(Name = "Artwork")]
        public String Artwork { set; get; }

        [DataMember(Name = "StyleId")]
        public int StyleId { set; get; }
        #endregion
    }

    [DataContract(Name = "TrackPlaying")]
    public class TrackPlaying : DashboardTrack
    {
        #region Constructors
        public TrackPlaying() : base()
        {
            PlaybackStatus = TrackPlaybackStatusId.NotApplicable;
        }

        public TrackPlaying(int id, int reference, String artist, String title, TrackPlaybackStatusId playbackStatus) : base(id, reference, artist, title)
        {
            PlaybackStatus = playbackStatus;
        }
        #endregion

        #region Properties
        [DataMember(Name = "PlaybackStatus")]
        public TrackPlaybackStatusId PlaybackStatus { set; get; }
        #endregion
    }
}
