/*
 * Serializable snapshot of one channel's player state: its name, playlist, current item and index,
 * volume, remote volume and pause permissions, play state and UI mode. Every member is marked
 * IsRequired = false, so a deserialized message may leave out any of them and that member keeps
 * its type's default value.
 */
using System.Runtime.Serialization;
using com.torrino.ui;

namespace com.torrino.player
{

    [DataContract(Name = "ChannelStatus")]
    public class ChannelStatus
    {
        [DataMember(Name = "Name", IsRequired = false)]
        public string Name        {get; set;}

        [DataMember(Name = "Playlist", IsRequired = false)]
        public string Playlist    {get; set;}

        [DataMember(Name = "NowPlaying", IsRequired = false)]
        public PlayItemBase NowPlaying {get; set;}

        [DataMember(Name = "PlayIndex", IsRequired = false)]
        public int PlayIndex      {get; set;}

        [DataMember(Name = "Volume", IsRequired = false)]
        public int Volume {get; set;}

        [DataMember(Name = "Refresh", IsRequired = false)]
        public long Refresh { get; set;}

        [DataMember(Name = "RemoteVolumeAllowed", IsRequired = false)]
        public bool RemoteVolumeAllowed        {get; set;}

        [DataMember(Name = "RemotePauseAllowed", IsRequired = false)]
        public bool RemotePauseAllowed        {get; set;}

        [DataMember(Name = "PlayState", IsRequired = false)]
        public PlayerState PlayState  {get; set;}

        /// <summary>
        /// The wire name is "UIMode" while the property is UiMode, so serialized data must use the
        /// DataMember name.
        /// </summary>
        [DataMember(Name = "UIMode", IsRequired = false)]
        public UserInterfaceType UiMode { get; set; }
    }
}
