using System;
using System.Collections.Generic;
using System.Collections;


namespace com.torrino.player
{
    /// <summary>
    /// Compares play items by the field chosen in Sort.
    /// </summary>
    public class PlayItemSorter : IComparer<PlayItem>
    {
        private PlaylistSortType sortType;

        public PlayItemSorter(PlaylistSortType sort)
        {
            sortType = sort;
        }

        public int Compare(PlayItem x, PlayItem y)
        {
            // If either item is null, the pair is reported as equal.
            if (x != null && y != null)
            {
                PlayItem itemX = x as PlayItem;
                PlayItem itemY = y as PlayItem;
                switch (sortType)
                {
                    case PlaylistSortType.Artist:
                        // A null Artist on x throws NullReferenceException.
                        return (itemX.Artist.CompareTo(itemY.Artist));
                    case PlaylistSortType.Title:
                        return (itemX.Title.CompareTo(itemY.Title));
                    case PlaylistSortType.Era:
                        // Era is compared as zero-padded text, so order matches numeric order only
                        // for values 0 to 999.
                        return (itemX.Era.ToString("000").CompareTo(itemY.Era.ToString("000")));
                    case PlaylistSortType.Votes:
                        // The arguments are swapped, so the most voted items come first.
                        return (itemY.JukeboxVotes.ToString("000").CompareTo(itemX.JukeboxVotes.ToString("000")));
                    case PlaylistSortType.Genre:
                        return (itemX.Genre1.CompareTo(itemY.Genre1));
                    case PlaylistSortType.BpmUp:
                        return (itemX.Bpm.ToString("000").CompareTo(itemY.Bpm.ToString("000")));
                    case PlaylistSortType.BpmDown:
                        // Swapped arguments give descending Bpm.
                        return (itemY.Bpm.ToString("000").CompareTo(itemX.Bpm.ToString("000")));
                    case PlaylistSortType.DownloadTime:
                        // Eight-digit padding with swapped arguments puts the largest DownloadTime
                        // first.
                        return (itemY.DownloadTime.ToString("00000000").CompareTo(itemX.DownloadTime.ToString("00000000")));
                    default:
                        // Unknown sort types treat every pair as equal.
                        return (0);
                }
            }
            else
            {
                return (0);
            }
        }

        public PlaylistSortType Sort
        {
            get { return (sortType); }
            set { sortType = value; }
        }

        /// <summary>
        /// Not part of IComparer&lt;PlayItem&gt;, and always returns 0.
        /// </summary>
        public int CompareTo(object o)
        {
            return (0);
        }
    }
}
