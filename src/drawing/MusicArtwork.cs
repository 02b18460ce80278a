using System;
using System.IO;

using com.torrino.common;
using com.torrino.player;

namespace com.torrino.drawing
{
    /// <summary>
    /// Artwork locations. The Find*ImageUri methods give the path under the server's content root
    /// ("artwork/{kind}/{quality}/{file}"); the downloaders save each image under the file part of
    /// that path: album art as "{track file name without extension}.jpg", style art as
    /// "style_{styleId}.jpg" (both in the artwork folder) and event art as "event_{profileId}.jpg"
    /// (in the channel's playlist folder).
    /// </summary>
    public static class MusicArtwork
    {
        public const string ImageExtension = ".jpg";

        public static string FindAlbumImageUri(string artistName, string trackName, ImageQuality quality)
        {
            return FormatImageUri("album", trackName, quality);
        }

        public static string FindStyleImageUri(string artistName, string styleId, bool local, ImageQuality quality)
        {
            return FormatImageUri("style", string.IsNullOrEmpty(styleId) ? null : "style_" + styleId, quality);
        }

        public static string FindEventImageUri(string refName, string profileId, ImageQuality quality)
        {
            return FormatImageUri("event", string.IsNullOrEmpty(profileId) ? null : "event_" + profileId, quality);
        }

        /// <summary>
        /// The path where a track's album art is (or would be) saved.
        /// </summary>
        public static string FindLocalImageUri(string artworkPath, string trackName)
        {
            return Path.Combine(artworkPath, trackName + ImageExtension);
        }

        /// <summary>
        /// The track's album art when it exists, else (with useStyleImage) its style art when that
        /// exists, else an empty string.
        /// </summary>
        public static string FindLocalImageUri(string artworkPath, string trackName, string styleId, bool useStyleImage)
        {
            if (string.IsNullOrEmpty(artworkPath))
                return string.Empty;
            if (!string.IsNullOrEmpty(trackName) && File.Exists(FindLocalImageUri(artworkPath, trackName)))
                return FindLocalImageUri(artworkPath, trackName);
            if (useStyleImage && !string.IsNullOrEmpty(styleId) && File.Exists(FindLocalImageUri(artworkPath, "style_" + styleId)))
                return FindLocalImageUri(artworkPath, "style_" + styleId);
            return string.Empty;
        }

        public static string FindLocalImageUri(string artworkPath, PlayItem p, bool useStyleImage)
        {
            return FindLocalImageUri(artworkPath, Path.GetFileNameWithoutExtension(p.FileName), p.StyleId.ToString(), useStyleImage);
        }

        /// <summary>
        /// Writes a base64 image to folder/fileName, adding the image extension when fileName has
        /// none, so FindLocalImageUri finds it.
        /// </summary>
        public static void SaveFileInt64(string folder, string fileName, string artwork)
        {
            try
            {
                if (!fileName.EndsWith(ImageExtension, StringComparison.OrdinalIgnoreCase))
                    fileName += ImageExtension;
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, fileName), Convert.FromBase64String(artwork));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SaveFileInt64 " + fileName + " " + ex.Message, LogMode.Error, SourceThread.System);
            }
        }

        private static string FormatImageUri(string kind, string name, ImageQuality quality)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            return "artwork/" + kind + "/" + (int)quality + "/" + name + ImageExtension;
        }
    }
}
