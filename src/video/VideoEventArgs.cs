using System;

namespace com.torrino.video
{
    /// <summary>
    /// VideoEventArgs
    /// </summary>
    public class VideoEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoEventArgs"/> class.
        /// </summary>
        public VideoEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoEventArgs"/> class.
        /// </summary>
        /// <param name="mediaItem">The play item.</param>
        public VideoEventArgs(string mediaItem)
        {
            // The value is stored as given; null is not checked. The parameterless constructor
            // leaves FileName null.
            FileName = mediaItem;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        #endregion
    }
}
