/*
 * Orders ProfileItem objects for Profile.Sort, either by the numeric SortNumber (date, then time)
 * or by PlaylistName. The choice comes from a sort type set at construction or changed through the
 * Sort property.
 */
using System;
using System.Collections;

namespace com.torrino.player
{
    public class ProfileItemSorter : IComparer
    {
        PlaylistSortType SortType;

        public ProfileItemSorter(PlaylistSortType sort)
        {
            SortType = sort;
        }

        /// <summary>
        /// Compares two PlaylistItems
        /// </summary>
        public int Compare(Object x, Object y)
        {
            //  Return -1 if x comes before y; 0 if x and y are the same; 1 if x comes after y
            if (x is ProfileItem && y is ProfileItem)
            {
                var profileItemX = (ProfileItem)x;
                var profileItemY = (ProfileItem)y;

                switch (SortType)
                {
                    case PlaylistSortType.ProfileItem:
                        // The smaller SortNumber comes first, which means the earlier start.
                        return profileItemX.SortNumber.CompareTo(profileItemY.SortNumber);

                    case PlaylistSortType.ProfileName:
                        // String.CompareTo is culture-aware, and a null name in x throws.
                        return profileItemX.PlaylistName.CompareTo(profileItemY.PlaylistName);

                    default:
                        break;
                }
            }
            // Any other sort type, or any argument that isn't a ProfileItem, compares as equal.
            return 0;
        }

        public PlaylistSortType Sort
        {
            get
            {
                return SortType;
            }
            set
            {
                SortType = value;
            }
        }

        public int CompareTo(object o)
        {
            return 0;
        }
    }
}
