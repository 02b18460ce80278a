/*
 * Defines the display mode, playlist view and image quality enumerations for the drawing code.
 */
namespace com.torrino.drawing
{
#region Enumerations

    public enum PlayerDisplayMode
    {
        Playlist = 0,
        Adverts = 1,
        TimeTable = 2,
        Visuals = 3,
        Messages = 4,
        Help = 5,
        Events = 6,
        Downloads = 7,
        Editor = 8,
        Live = 9,
        UserProfile = 10,
        UserPlaylist = 11,
        Jukebox = 12
    }

    public enum PlaylistDisplayMode
    {
        Playlist = 0,
        Library = 1,
        Mixed = 2
    }

    public enum ImageQuality
    {
        /// <summary>
        /// None = 0 is listed last but is still default(ImageQuality).
        /// </summary>
        Low = 32,
        Medium = 150,
        High = 300,
        StyleVeryHigh = 500,
        StyleUltra = 1000,
        None = 0
    }
       
#endregion

}
