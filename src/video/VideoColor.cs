namespace com.torrino.video
{
    /// <summary>
    ///     An ARGB colour.
    /// </summary>
    public class VideoColor
    {
        /// <summary>
        /// Each channel is 0..255. The default is opaque white.
        /// </summary>
        public int Alpha = 255;
        public int Blue = 255;
        public int Green = 255;
        public int Red = 255;
    }
}
