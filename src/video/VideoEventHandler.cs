namespace com.torrino.video
{
    /// <summary>
    ///     Handlers for video events.
    /// </summary>
    public static class VideoEventHandler
    {
        /// <summary>
        ///     Called when [play video].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The VideoEventArgs object.</param>
        public static void OnPlayVideo(object sender, VideoEventArgs e)
        {
        }
    }
}
