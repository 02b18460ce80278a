/*
 * Serializable genre that pairs a numeric id with a name, written in that order (Order 1 and 2).
 * The parameterless constructor yields id 0 and an empty name.
 */
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "Genre")]
    public class Genre
    {
        #region Constructors
        public Genre()
        {
            GenreId = 0;
            Name = string.Empty;
        }

        public Genre(int genreId, string name)
        {
            GenreId = genreId;
            Name = name;
        }
        #endregion

        #region Public Members

        [DataMember(Name = "GenreId", Order = 1)]
        public int GenreId { get; set; }

        [DataMember(Name = "Name", Order = 2)]
        public string Name { get; set; }

        #endregion
    }
}
