/*
 * Groups four lists for serialization, in this order: player messages, commands, music zone
 * playlist snapshots and music zone requests. The parameterless constructor leaves all four lists
 * null, so code that reads a check-in must handle null lists as well as empty ones.
 * PlayerCheckInGranularityMessages holds two fixed selections of PlayerMessages values: a
 * four-entry NowPlaying set and a twelve-entry Downloading set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using com.torrino.discover;
using com.torrino.server;

namespace com.torrino.player
{
    [DataContract(Name = "PlayerCheckIn")]
    public class PlayerCheckIn
    {
        #region Constructors

        public PlayerCheckIn()
        {
            Messages = null;
            Commands = null;
            MusicZonePlaylistSnapshots = null;
            MusicZoneRequests = null;
        }

        /// <summary>
        /// Stores the given list references as they are, so later changes the caller makes to those
        /// lists show up in this object.
        /// </summary>
        public PlayerCheckIn(List<PlayerMessage> messages, List<PlayerCommand> commands, List<MusicZonePlaylistSnapshot> musicZonePlaylistSnapshots, List<MusicZoneRequest> musicZoneRequests)
        {
            Messages = messages;
            Commands = commands;
            MusicZonePlaylistSnapshots = musicZonePlaylistSnapshots;
            MusicZoneRequests = musicZoneRequests;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Order fixes the serialized element sequence of the four lists.
        /// </summary>
        [DataMember(Name = "Messages", Order = 1)]
        public List<PlayerMessage> Messages { get; set; }

        [DataMember(Name = "Commands", Order = 2)]
        public List<PlayerCommand> Commands { get; set; }

        [DataMember(Name = "MusicZonePlaylistSnapshots", Order = 3)]
        public List<MusicZonePlaylistSnapshot> MusicZonePlaylistSnapshots { get; set; }

        [DataMember(Name = "MusicZoneRequests", Order = 4)]
        public List<MusicZoneRequest> MusicZoneRequests { get; set; }
        #endregion



    }

    public static class PlayerCheckInGranularityMessages
    {
        /// <summary>
        /// Every entry here also appears in Downloading, which adds the system time, storage,
        /// download daemon, track total and last-update entries.
        /// </summary>
        public static List<PlayerMessages> NowPlaying = new System.Collections.Generic.List<PlayerMessages>()
        {
            PlayerMessages.ChannelId,
            PlayerMessages.ChannelNumber,
            PlayerMessages.TrackPlaying,
            PlayerMessages.PlaylistLoaded,
         };

        public static List<PlayerMessages> Downloading = new List<PlayerMessages>()
        {
            PlayerMessages.SystemTime,
            PlayerMessages.StorageState,
            PlayerMessages.StorageSpace,
            PlayerMessages.DownloadDaemon,
            PlayerMessages.TotalTracks,
            PlayerMessages.ChannelId,
            PlayerMessages.ChannelNumber,
            PlayerMessages.TrackPlaying,
            PlayerMessages.PlaylistLoaded,
            PlayerMessages.LastChannelGroupId,
            PlayerMessages.LastDistributionId,
            PlayerMessages.LastUpdated
        };
    }
}
