/*
 * Extends the TrackPlaying record with where the track is playing: the playlist name, channel
 * name, channel number and channel id. The full constructor hands the track values to the
 * TrackPlaying constructor and then sets its own four fields.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "TrackPlaying")]
    public class ChannelPlaying : TrackPlaying
    {
        /// <summary>
        /// Sets only the playback status, to NotApplicable; the four channel fields keep their type
        /// defaults, which are null for the strings and zero for the numbers.
        /// </summary>
        public ChannelPlaying()
        {
            PlaybackStatus = TrackPlaybackStatusId.NotApplicable;
        }

        public ChannelPlaying(int trackId, int reference, string artist, string title, TrackPlaybackStatusId playbackStatus, string playlistName, string channelName, int channelNo, int channelId)
            :   base (trackId, reference, artist, title, playbackStatus)
        {
            PlaylistName = playlistName;
            ChannelName = channelName;
            ChannelNo = channelNo;
            ChannelId = channelId;
        }

        [DataMember(Name = "PlaylistName")]
        public string PlaylistName
        {
            get;
            set;
        }

        [DataMember(Name = "ChannelName")]
        public string ChannelName
        {
            get;
            set;
        }

        [DataMember(Name = "ChannelNo")]
        public int ChannelNo
        {
            get;
            set;
        }

        [DataMember(Name = "ChannelId")]
        public int ChannelId
        {
            get;
            set;
        }
    }
}
