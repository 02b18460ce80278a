/*
 * Data contract pairing an artist with a title, serialized in that order. The parameterless
 * constructor makes both empty, and the other takes both values.
 */
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "TrackArtistTitle")]
    public class TrackArtistTitle
    {
        public TrackArtistTitle()
        {
            Artist = string.Empty;
            Title = string.Empty;

        }

        public TrackArtistTitle(string artist, string title)
        {
            this.Artist = artist;
            this.Title = title;
        }
        [DataMember(Name = "Artist", Order = 1)]
        public string Artist { get; set; }

        [DataMember(Name = "Title", Order = 2)]
        public string Title { get; set; }
    }
}
