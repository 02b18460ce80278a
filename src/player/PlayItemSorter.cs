/*
 * Orders PlayItem lists by the field chosen through a PlaylistSortType, which can be switched on
 * the same instance through Sort. Numeric fields are compared as zero-padded strings, and
 * descending orders swap the two arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace com.torrino.player
{
    public class PlayItemSorter : IComparer<PlayItem>
    {
        private PlaylistSortType sortType;

        public PlayItemSorter(PlaylistSortType sort)
        {
            sortType = sort;
        }

        public int Compare(PlayItem x, PlayItem y)
        {
            // A null on either side compares as equal, as does any sort type without a case, so
            // the sort algorithm decides how such pairs end up ordered.
            if (x != null && y != null)
            {
                switch (sortType)
                {
                    case PlaylistSortType.Artist:
                        // Text fields use String.CompareTo, which compares according to the
                        // current culture.
                        return (x.Artist.CompareTo(y.Artist));
                    case PlaylistSortType.Title:
                        return (x.Title.CompareTo(y.Title));
                    case PlaylistSortType.Era:
                        // Padding to three digits makes values from 0 to 999 compare like numbers:
                        // Era 80 becomes "080" and sorts before "100".
                        return (x.Era.ToString("000").CompareTo(y.Era.ToString("000")));
                    case PlaylistSortType.Votes:
                        // Arguments are swapped so items with more votes come first.
                        return (y.JukeboxVotes.ToString("000").CompareTo(x.JukeboxVotes.ToString("000")));
                    case PlaylistSortType.Genre:
                        return (x.Genre1.CompareTo(y.Genre1));
                    case PlaylistSortType.BpmUp:
                        return (x.Bpm.ToString("000").CompareTo(y.Bpm.ToString("000")));
                    case PlaylistSortType.BpmDown:
                        return (y.Bpm.ToString("000").CompareTo(x.Bpm.ToString("000")));
                    case PlaylistSortType.DownloadTime:
                        // Eight-digit padding with swapped arguments puts the largest DownloadTime
                        // first for values up to 99,999,999.
                        return (y.DownloadTime.ToString("00000000").CompareTo(x.DownloadTime.ToString("00000000")));
                    default:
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
        /// Returns 0 for any argument and is not part of IComparer&lt;PlayItem&gt;.
        /// </summary>
        public int CompareTo(object o)
        {
            return (0);
        }
    }
}
