using System;

namespace com.torrino.video
{
    /// <summary>
    ///     Event data for a layout change.
    /// </summary>
    public class LayoutChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="LayoutChangedEventArgs" /> class.
        /// </summary>
        /// <param name="layout">The layout.</param>
        public LayoutChangedEventArgs(string layout)
        {
            // The value is stored as given; null is not checked.
            LayoutFile = layout;
        }

        #region Properties

        /// <summary>
        ///     Gets or sets the layout file.
        /// </summary>
        /// <value>The layout file.</value>
        public string LayoutFile { get; set; }
        #endregion
    }
}
