/*
 * Declares the core track fields shared by every play item and exposes them to DataContract
 * serialization in a fixed element order. PlayItem constructors copy these fields from a
 * PlayItemBase into a new item.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "PlayItemBase")]
    public class PlayItemBase
    {
        [DataMember(Name = "Title", Order = 1)]
        public String Title { get; set; }

        [DataMember(Name = "Artist", Order = 2)]
        public String Artist { get; set; }

        [DataMember(Name = "FileName", Order = 3)]
        public String FileName { get; set; }

        [DataMember(Name = "Genre1", Order = 4)]
        public String Genre1 { get; set; }

        [DataMember(Name = "Era", Order = 5)]
        public Int32 Era { get; set; }

        /// <summary>
        /// Serialized under the name "BPM", which differs from the property name.
        /// </summary>
        [DataMember(Name = "BPM", Order = 6)]
        public Int32 Bpm { get; set; }

        [DataMember(Name = "Enabled", Order = 7)]
        public Boolean Enabled { get; set; }

        [DataMember(Name = "Favorite", Order = 8)]
        public Boolean Favorite { get; set; }

        [DataMember(Name = "BaseMediaType", Order = 9)]
        public Int32 BaseMediaType { get; set; }
    }
}
