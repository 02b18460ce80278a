using System;
using System.Collections.Generic;

namespace com.torrino.utilities
{
    /// <summary>
    /// Playlist reordering helpers.
    /// </summary>
    public static class ListManipulation
    {
        /// <summary>
        /// Randomises a generic list and returns a generic list
        /// </summary>
        /// <param name="maxListSize">Set to zero to be ignored</param>
        public static List<T> Randomise<T>(List<T> list, int maxListSize)
        {
            // An empty input returns null, not an empty list.
            if (list.Count == 0) return null;

            List<T> randomList = new List<T>();
            // The input list is emptied by this method; callers get the items back only through
            // the result.
            Random r = new Random();

            while (list.Count > 0)
            {
                int randomIndex = r.Next(0, list.Count); //Choose a random object in your original List
                randomList.Add(list[randomIndex]); //add it to the new, randomized List
                list.RemoveAt(randomIndex); //remove it the original list so we don't insert it twice
            }

            // A maxListSize of zero means no limit.
            if (maxListSize == 0) return randomList;

            while (randomList.Count > maxListSize)
            {
                // Trims from the front until at most maxListSize items remain.
                randomList.RemoveAt(0);
            }

            return randomList;
        }
    }
}
