/*
 * Orders playlist tracks by Artist or by Title for list sorting, using the SortType given at
 * construction or changed later through Sort.
 */
using System;
using System.Collections.Generic;

namespace com.torrino.discover
{
	public class PlaylistTrackSorter : IComparer<DiscoverPlaylistTrack>
    {
        #region Constants

        public enum SortType { ArtistAZ, TitleAZ, }

        #endregion 

        #region Constructors

		public PlaylistTrackSorter(SortType sort)
        {
			sortType = sort;
        }

        #endregion

        #region Local Variables

        private SortType sortType;

        #endregion

        #region Public Methods

        public int Compare(DiscoverPlaylistTrack x, DiscoverPlaylistTrack y)
        {
            // If either track is null the result is 0, so a null entry never sorts before or after
            // a track.
            if (x != null && y != null)
            {

                switch (sortType)
                {
                    case SortType.ArtistAZ:
                        // string.CompareTo is culture-sensitive and uses the current culture, so
                        // the resulting order can differ between machines with different culture
                        // settings.
                        return x.Artist.CompareTo(y.Artist);

                    case SortType.TitleAZ:
                        return x.Title.CompareTo(y.Title);

                    default:
                        return 0;
                }
            }
            else
                return 0;
        }

        public SortType Sort
        {
            get { return sortType; }
            set { sortType = value; }
        }

        public int CompareTo(object o)
        {
            return 0;
        }

        #endregion
    }
}
