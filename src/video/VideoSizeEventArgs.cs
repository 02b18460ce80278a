using System;
using System.Drawing;

namespace com.torrino.video
{
    /// <summary>
    ///     VideoSizeEventArgs
    /// </summary>
    public class VideoSizeEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="VideoSizeEventArgs" /> class.
        /// </summary>
        /// <param name="size">The event description</param>
        public VideoSizeEventArgs(Size size)
        {
            // Size is a struct, so the value is copied when stored.
            VideoSize = size;
        }

        #region Properties

        /// <summary>
        ///     VideoSize
        /// </summary>
        public Size VideoSize { get; set; }

        #endregion
    }
}
