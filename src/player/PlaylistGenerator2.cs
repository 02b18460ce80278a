/*
 * Builds a shuffled playlist from a track library when constructed. It takes tracks without
 * repeats until every track has been used, then starts a fresh round, recording each pick with its
 * start offset until the running total of Duration reaches PlaylistDuration. The Item lookups then
 * map a position or a time offset back to the library entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.torrino.player
{
    public class PlaylistGenerator2
    {
        /// <summary>
        /// Static, so each construction reseeds the one generator shared by all instances.
        /// </summary>
        private static Random _randomiser;
        private const int MasterSeed = 532057;
        private const int PlaylistDuration = 86400;

        private readonly List<PlaylistGeneratorItem> _playlistMusic;
        /// <summary>
        /// Each entry is (index into _playlistMusic, start offset equal to the summed Durations of
        /// all earlier entries).
        /// </summary>
        private readonly List<Tuple<int, int>> _playlistSimple;

        //randomised music playlist
        public PlaylistGenerator2(List<PlaylistGeneratorItem> music)
        {
            InitRnd();

            _playlistSimple = new List<Tuple<int, int>>();
            // A new list is built, so later changes to the caller's list do not reach this
            // playlist.
            _playlistMusic = new List<PlaylistGeneratorItem>(music);
            List<int> remaining = new List<int>();
            bool isfull = false;
            int duration = 0;
            while (isfull == false)
            {
                // Chosen tracks are removed from a pool of library indices, which is refilled
                // once every track has been used.
                if (remaining.Count < 1)
                    remaining = Enumerable.Range(0, _playlistMusic.Count).ToList();
                int pick = 0;
                if (remaining.Count > 1)
                    pick = _randomiser.Next(remaining.Count);
                // Example: durations 100, 200, 300 and draws of 2, 0, 1 give entries (2,0),
                // (0,300), (1,400). An empty library leaves the pool empty and makes this index
                // throw.
                int track = remaining[pick];
                _playlistSimple.Add(new Tuple<int, int>(track, duration));
                duration += _playlistMusic[track].Duration;
                remaining.RemoveAt(pick);
                if (duration >= PlaylistDuration)
                    isfull = true;
            }
        }

        public struct PlaylistGeneratorItem
        {
            public string Artist;
            public string Title;
            public string Ref;
            public string FileName;
            public int PlayTime;
            public Int16 Duration;
            public Int16 Era;
            public Int16 Bpm;
            public Int16 Genre;
        }

        public PlaylistGeneratorItem Item(int index)
        {
            var item = _playlistSimple[index];
            return _playlistMusic[item.Item1];
        }

        public PlaylistGeneratorItem Item(double time)
        {
            foreach (var pal in _playlistSimple)
            {
                // Returns the first entry whose start offset is at or past time, and throws when
                // time is beyond the last start offset.
                if (pal.Item2 >= time)
                {
                    return _playlistMusic[pal.Item1];
                }
            }
            throw new Exception("Time Index Not Found");
        }

        public void InitRnd()
        {
            // The seed is MasterSeed times the current date read as a yyyyMMdd integer, so
            // constructions on the same day produce the same order for the same library.
            _randomiser = new Random(MasterSeed*Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")));
        }

        public void Generate()
        {
        }
    }
}
