/*
 * Holds two integer counts, one for tracks and one for missing media.
 */
namespace com.torrino.player
{
    public class MediaInfo
    {
        public int TrackCount { get; set; }
        public int MissingCount { get; set; }

        public void CountMedia()
        {
        }
    }
}
