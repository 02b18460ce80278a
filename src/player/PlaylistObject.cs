namespace com.torrino.player
{
    /// <summary>
    /// Holds the base playlist item and playlist
    /// </summary>
    public class PlaylistObject
    {
        /// <summary>
        /// Pairs one profile entry with the playlist it refers to.
        /// </summary>
        public ProfileItem BaseItem { get; set; }
        public Playlist BasePlaylist { get; set; }
    }
}
