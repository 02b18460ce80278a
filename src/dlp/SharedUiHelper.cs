using com.torrino.common;
using com.torrino.player;
using com.torrino.utilities;
using System;

namespace com.torrino.dlp
{
    /// <summary>
    /// Collection of helper functions to present information about the media
    /// </summary>
    public static class SharedUiHelper
    {
        /// <summary>
        /// Returns a playlist name without prefix or underscores
        /// </summary>
        /// <param name="playlistName">Name of the playlist.</param>
        /// <returns></returns>
        public static string FormatBlockName(string playlistName)
        {
            // Underscores become spaces before the prefix test, so "AP_-_Morning" is treated as
            // "AP - Morning" and returns "Morning". The prefix test ignores case, and a null name
            // throws.
            playlistName = playlistName.Replace("_", " ");

            if (playlistName.ToLower().StartsWith("ap - ", StringComparison.Ordinal))
                return playlistName.Substring(playlistName.IndexOf(" - ", 0, StringComparison.Ordinal) + 3).Trim();

            return playlistName;
        }

        /// <summary>
        /// Returns a formatted name and artist
        /// </summary>
        /// <param name="value">The name and artist.</param>
        /// <param name="size">The maximum length.</param>
        /// <returns>The text cut to size.</returns>
        public static string FormatArtistTitle(string value, int size)
        {
            // Null or empty text shows the loading placeholder, which also goes through case
            // conversion and truncation.
            if (string.IsNullOrEmpty(value))
                value = GLOBAL.LOADING_DEFAULT;


            value = TextCase.ConvertCase(value, ChangeCase.NormalCase);


            // The ellipsis is added after cutting, so the result can be three characters longer
            // than size; with size 10 it is up to 13. A negative size throws.
            if (value.Length > size)
                return value.Substring(0, size) + "...";

            return value;
        }

        /// <summary>
        /// Returns a formatted playlist name
        /// </summary>
        /// <param name="name">The playlist name.</param>
        /// <param name="timedPlaylist">True if the playlist is timed.</param>
        /// <returns>
        /// The formatted playlist name.
        /// </returns>
        public static string FormatPlaylistName(string name, bool timedPlaylist)
        {
            // A null name gives an empty string with no label, rather than the label alone.
            if (name is null)
                return string.Empty;

            if (!timedPlaylist)
                return "Playlist: " + FormatBlockName(name);

            return "Timed: " + FormatBlockName(name);
        }

        /// <summary>
        /// Returns a formatted playlist name
        /// </summary>
        /// <param name="language">The label for untimed playlists.</param>
        /// <param name="name">The playlist name.</param>
        /// <param name="timedPlaylist">True if the playlist is timed.</param>
        /// <returns>
        /// The formatted playlist name.
        /// </returns>
        public static string FormatPlaylistName(string language, string name, bool timedPlaylist)
        {
            if (name is null)
                return string.Empty;

            if (!timedPlaylist)
                return language + ": " + FormatBlockName(name);

            return "Timed: " + FormatBlockName(name);
        }

        /// <summary>
        /// Returns the count of songs and the total length in mins or hours
        /// </summary>
        /// <param name="count">The track count.</param>
        /// <returns></returns>
        public static string FormatPlaylistCount(int count)
        {
            if (count == 0)
                return string.Empty;

            // Assumes 240 seconds per track and truncates. 30 tracks give 2hrs, 20 tracks (80
            // minutes) give 1hrs, and 10 tracks give 40mins. count * 240 overflows above about 8.9
            // million tracks.
            int minutes = ((count * 240) / 60 / 60);

            if (minutes == 0)
            {
                minutes = ((count * 240) / 60);
                return count + " Tracks " + minutes + "mins";
            }

            return count + " Tracks " + minutes + "hrs";
        }

        /// <summary>
        /// Returns the count of songs and the total length in mins or hours
        /// </summary>
        /// <param name="count">The track count.</param>
        /// <param name="duration">The duration in seconds.</param>
        /// <returns></returns>
        public static string FormatPlaylistCount(int count, int duration)
        {
            if (count == 0)
                return string.Empty;

            // duration is in seconds and truncated: 5400 gives 1hrs and 3599 gives 59mins. A zero
            // count returns empty whatever the duration.
            int minutes = duration / 60 / 60;

            if (minutes == 0)
            {
                minutes = duration / 60;
                return count + " Tracks " + minutes + "mins";
            }

            return count + " Tracks " + minutes + "hrs";
        }

        /// <summary>
        /// Returns the count of songs and the total length in mins or hours
        /// </summary>
        /// <param name="language">The label for the tracks.</param>
        /// <param name="count">The track count.</param>
        /// <param name="duration">The duration in seconds.</param>
        /// <returns></returns>
        public static string FormatPlaylistCount(string language, int count, int duration)
        {
            if (count == 0)
                return string.Empty;

            int minutes = duration / 60 / 60;

            if (minutes == 0)
            {
                minutes = duration / 60;
                return count + " " + language + " " + minutes + "mins";
            }

            return count + " " + language + " " + minutes + "hrs";
        }

        /// <summary>
        /// Returns a summary of track information such as era, genre1, bpm
        /// </summary>
        /// <param name="playitem">The playitem.</param>
        /// <returns>
        /// A formatted string on the track info.
        /// </returns>
        public static string FormatTrackDetails(PlayItemBase playitem)
        {
            // Without a first genre the era and bpm are not shown either. A null playitem throws.
            if (string.IsNullOrEmpty(playitem.Genre1))
                return GLOBAL.LOADING_DEFAULT;

            return playitem.Genre1.ToUpper() + ",  " + playitem.Era + ",  " + playitem.Bpm + "bpm ";
        }

        /// <summary>
        /// Converts a progress percentage to 0.0 to 1.0
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <returns></returns>
        public static float FormatProgress(int progress)
        {

            // Clamped to 0..1; 45 gives 0.45.
            if (progress <= 0)
                return 0;

            if (progress >= 100)
                return 1;

            return progress / 100f;
        }
    }
}
