/*
 * Holds a named entry with a track count, an optional style id and a selection flag for query
 * results.
 */
namespace com.torrino.database
{
    public class QueryRecord
    {
        /// <summary>
        /// Both constructors start with Selected set to true; this one leaves StyleId at 0.
        /// </summary>
        public QueryRecord(string name, int trackcount)
        {
            Name = name;
            TrackCount = trackcount;
            Selected = true;
        }

        public QueryRecord(string name, int trackcount, int styleid)
        {
            Name = name;
            TrackCount = trackcount;
            StyleId = styleid;
            Selected = true;
        }

        public string Name { get; set; }
        public int TrackCount { get; set; }
        public int StyleId { get; set; }
        public bool Selected { get; set; }
    }
}
