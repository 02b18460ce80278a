/*
 * Bounded in-memory log buffer. Add appends an entry and trims the oldest under a lock on the
 * list, and Items hands out a snapshot.
 */
namespace com.torrino.common
{
    using System.Collections.Generic;
    using com.torrino.player;

    /// <summary>
    /// The newest log entries in memory, at most the capacity given.
    /// </summary>
    public class LogFile
    {
        private readonly int _capacity;
        private readonly List<LogData> _items = new List<LogData>();

        public LogFile(int capacity)
        {
            _capacity = capacity;
        }

        public List<LogData> Items
        {
            get
            {
                lock (_items)
                {
                    // Returns a copy, so callers can enumerate it while other threads keep adding.
                    return new List<LogData>(_items);
                }
            }
        }

        public void Add(LogData data)
        {
            lock (_items)
            {
                _items.Add(data);
                // With capacity 100, the 101st Add removes one entry from the front. A capacity of
                // 0 keeps nothing.
                if (_items.Count > _capacity)
                    _items.RemoveRange(0, _items.Count - _capacity);
            }
        }
    }
}
