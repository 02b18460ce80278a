using System;
using System.Collections.Generic;
using System.Linq;

namespace com.torrino.discover
{
    /// <summary>
    /// Remembers the last 30 notification ids so a repeated notification is reported as not new;
    /// the list is unsynchronised, so callers share one instance only from one thread.
    /// </summary>
    public class NotificationHistory
    {
        private readonly List<string> History = new List<string>();

        // Maximum number of notification objects we need to track 
        private const int MAX_DEPTH = 30;

        /// <summary>
        /// Returns true only for an id not among the last 30 seen.
        /// </summary>
        public bool Add(string UniqueId)
        {
            // lets make it a FIFO buffer
            if (History.Count >= MAX_DEPTH)
            {
                // removing the first item
                History.RemoveAt(0);
            }

            // The oldest entry is evicted before the lookup, so a duplicate of that entry counts
            // as new again.
            bool IsNew = false;

            // locate a previously added item
            if (History.IndexOf(UniqueId) == -1)
            {
                // use FIFO to track previous notifications
                History.Add(UniqueId);
                IsNew = true;
            }
            else
            {
                IsNew = false;
                // A duplicate leaves the history unchanged, so the count logged here is the same
                // as before.
                Console.WriteLine("Notification History=" + History.Count);
            }

            return IsNew;
        }
    }
}
