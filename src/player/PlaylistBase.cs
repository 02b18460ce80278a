/*
 * Holds the state of one playlist: its play items, download list, current play index with an
 * optional override, filter lists, profile and ordering settings, and repeat and shuffle flags. It
 * declares properties only, with no methods.
 */
using System;
using System.Collections.Generic;
using com.torrino.downloader;
using com.torrino.common;
using com.torrino.web;

namespace com.torrino.player
{
    public class PlaylistBase
    {
        public String ShortName { get; set; }

        public List<PlayItem> Items { get; set; }

        /// <summary>
        /// Only this class and its subclasses can replace the list, though callers can still change
        /// its contents.
        /// </summary>
        public List<TrackInfo> DownloadItems { get; protected set; }

        public Int32 PlayIndex { get; set; }

        /// <summary>
        /// Nullable, so it can hold no value at all, unlike PlayIndex.
        /// </summary>
        public Int32? OverrideIndex { get; set; }

        public Boolean DailyPlaylist { get; set; }

        public String RootDirectory { get; set; }

        public String[] ExceptionsList { get; set; }

        public String[] FavoritesList { get; set; }

        public PlaylistQueryType SelectionType { get; set; }

        public Int32 PlayOrderId { get; set; }

        public int ProfileId { get; set; }

        public Int32 TotalCount { get; set; }

        public Int32 TotalArtists { get; set; }

        public ProfileType ProfileTypeId { get; set; }

        public Boolean RepeatPlaylist { get; set; }

        public Boolean ShufflePlaylist { get; set; }

        public Int32 TotalTimeFromPlaylist { get; set; }
    }
}
