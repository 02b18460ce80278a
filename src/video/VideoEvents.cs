using System;

namespace com.torrino.video
{
    /// <summary>
    /// </summary>
    public class VideoEvents
    {
        #region Events

        #region Declarations

        /// <summary>
        /// Delegate of PlayVisualItem
        /// </summary>
        /// <param name="sender">The object generating the event</param>
        /// <param name="e">The link to the VideoEventArgs object containing the event data</param>
        public delegate void PlayVisualItem(object sender, VideoEventArgs e);

        #endregion

        /// <summary>
        ///     Occurs when [play visual item event].
        /// </summary>
        public static event PlayVisualItem PlayVisualItemEvent;

        #endregion

        /// <summary>
        ///     Called when [play visual item].
        /// </summary>
        /// <param name="mediaItem">The Play Item.</param>
        public static void OnPlayVisualItem(string mediaItem)
        {
            // The event is read twice, so a handler removed between the check and the call could
            // leave it null.
            if (PlayVisualItemEvent == null)
            {
                return;
            }
            // The sender is always null because the event is static.
            PlayVisualItemEvent(null, new VideoEventArgs(mediaItem));
        }
    }
}
