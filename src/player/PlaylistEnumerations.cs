/*
 * Declares the playlist output formats and the kinds of music exception list; both enums are
 * numbered implicitly from 0.
 */
using System.Web;
using System.Data.SQLite;

using com.torrino.discover;
using com.torrino.server;
using com.torrino.downloader;
using com.torrino.utilities;

namespace com.torrino.player
{
    public enum PlaylistFormat
    {
        PlayTimeArtistTitle,
        ArtistTitle,
        PlayTimeRef
    }

    public enum MusicExceptionType
    {
        Normal,
        Exceptions,
        Favorites,
        DisabledArtists,
        Skipped
    }
}
