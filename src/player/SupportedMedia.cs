using System.Collections.Generic;

namespace com.torrino.player {
    /// <summary>
    /// Define the Media supported by DLP
    /// </summary>
    public static class SupportedMedia {
        /// <summary>
        /// Extensions are lower case with no dot, so callers must normalise a file's extension
        /// before looking it up.
        /// </summary>
        public static List<string> Audio = new List<string> { "mp3", "m4a", "aac", "ts", "flac", "ogg", "wav" };
        public static List<string> Video = new List<string> { "mov", "m4v", "mp4", "flv", "mpg", "avi", "wmv", "mkv", "vob", "webm" };
        /// <summary>
        /// "mpg" appears in both Video and Image, so a lookup that checks Image before Video treats
        /// such a file as an image.
        /// </summary>
        public static List<string> Image = new List<string> { "jpg", "gif", "png", "bmp", "mpg", "webp", "tiff" };
        // RSS
        public static List<string> Rss = new List<string> { "xml", "rss" };
        // Web  - the HTML sandbox
        public static List<string> Web = new List<string> { "http", "https", "url" };

        // Streaming video
        public static List<string> Streaming = new List<string> { "isl" };

        // Now and next screen
        public static List<string> NowNext = new List<string> { "ims" };
    }
}
