using com.torrino.player;
using System;

namespace com.torrino.dlp
{
    /// <summary>
    /// Thrown when the database is not found
    /// </summary>
    public class DatabaseNotFoundException : Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseNotFoundException"/> class.
        /// </summary>
        public DatabaseNotFoundException()
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Thrown when a server has flagged a hardware instance as blocked
    /// </summary>
    public class LicenceDisabledException : Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceDisabledException"/> class.
        /// </summary>
        public LicenceDisabledException()
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Thrown when a server has no licence associated with the pin
    /// </summary>
    public class LicenceNotFoundException : Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceNotFoundException"/> class.
        /// </summary>
        public LicenceNotFoundException()
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Holds media information from the current player in an event args
    /// </summary>
    public class PlayerStatusEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerStatusEventArgs"/> class.
        /// </summary>
        /// <param name="channelIndex">The index of the channel.</param>
        /// <param name="zoneStatus">The zone status.</param>
        public PlayerStatusEventArgs(int channelIndex, ChannelStatus zoneStatus)
        {
            Channel = channelIndex;
            Item = zoneStatus;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public ChannelStatus Item { get; set; }

        /// <summary>
        /// Gets or sets the index of the channel.
        /// </summary>
        /// <value>
        /// The index of the channel.
        /// </value>
        public int Channel { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Holds media information in an event args
    /// </summary>
    public class PlayItemEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// A slimpd down version play item to a full play item, no file, separator or playslimit
        /// </summary>
        /// <param name="p">The p.</param>
        public PlayItemEventArgs(PlayItemBase p)
        {
            // Item is a new PlayItem built from p, so handlers never receive p itself. Name,
            // Count, Index and PlaylistSource keep their defaults.
            this.Item = new PlayItem(p);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayItemEventArgs"/> class.
        /// </summary>
        /// <param name="p">The play item.</param>
        public PlayItemEventArgs(PlayItem p)
        {
            // Index is set by none of the constructors and stays 0 unless assigned afterwards.
            this.Item = p;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayItemEventArgs"/> class.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <param name="playlistSource">The playlist source.</param>
        public PlayItemEventArgs(PlayItem p, PlaylistSource playlistSource)
        {
            // PlaylistSource is set only by this constructor; the others leave it at its default.
            this.Item = p;
            this.PlaylistSource = playlistSource;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayItemEventArgs" /> class.
        /// </summary>
        /// <param name="p">The play item.</param>
        /// <param name="name">The name.</param>
        /// <param name="count">The count.</param>
        public PlayItemEventArgs(PlayItem p, string name, int count)
        {
            // Name and Count are set only here. The other PlayItemEventArgs constructors leave
            // Name null and Count 0.
            this.Item = p;
            this.Name = name;
            this.Count = count;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The Player item.
        /// </summary>
        /// <value>
        /// The Player item.
        /// </value>
        public PlayItem Item { get; set; }

        /// <summary>
        /// The name of the playlist
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// The count of playlist.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the playlist source.
        /// </summary>
        /// <value>
        /// The playlist source.
        /// </value>
        public PlaylistSource PlaylistSource { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Holds playlist information in an event args
    /// </summary>
    public class PlaylistEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaylistEventArgs" /> class.
        /// </summary>
        public PlaylistEventArgs()
        {
        }

        /// <summary>
        /// Encapsulate Playlist Details
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="count">The count.</param>
        public PlaylistEventArgs(string name, int count)
        {
            // The parameterless constructor leaves Name null and Count 0.
            this.Name = name;
            this.Count = count;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Holds playstae information in an event args
    /// </summary>
    public class PlayStateEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PlayStateEventArgs"/> class.
        /// </summary>
        /// <param name="state">The state.</param>
        public PlayStateEventArgs(PlayerState state)
        {
            this.PlayStatus = state;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the play status.
        /// </summary>
        /// <value>
        /// The play status.
        /// </value>
        public PlayerState PlayStatus { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Thrown when a download job has not been completed
    /// </summary>
    public class WaitForDownloadsException : Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitForDownloadsException"/> class.
        /// </summary>
        public WaitForDownloadsException()
        {
        }

        #endregion Constructor
    }
}
