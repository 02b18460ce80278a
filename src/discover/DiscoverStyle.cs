/*
 * A serializable pairing of a genre's display text and its numeric id, written under the contract
 * name Style rather than the class name.
 */
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for Style
    /// </summary>
    [DataContract(Name = "Style")]
    public class DiscoverStyle
    {
        [DataMember(Name = "Genre", Order = 1)]
        public string Genre { get; set; }

        [DataMember(Name = "GenreId", Order = 2)]
        public int GenreId { get; set; }
    }
}
