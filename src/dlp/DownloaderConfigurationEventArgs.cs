using com.torrino.config;
using System;

namespace com.torrino.dlp
{
    /// <summary>
    /// Holds a DownloadConfiguration object in an event arg
    /// </summary>
    public class DownloaderConfigurationEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloaderConfigurationEventArgs"/> class.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public DownloaderConfigurationEventArgs(DownloadConfiguration config)
        {
            // Settings has no setter, so it is fixed from construction for the life of these args.
            this.Settings = config;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Configuration file
        /// </summary>
        public DownloadConfiguration Settings { get; }

        #endregion Public Properties
    }
}
