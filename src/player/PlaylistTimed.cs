using System;
using System.Collections.Generic;
using System.IO;

namespace com.torrino.player
{
    /// <summary>
    /// Playlist class, loads and parses a playlist
    /// </summary>
    public class PlaylistTimed
    {

        /// <summary>
        /// Only paths ending in this extension, compared case-insensitively, are loaded as event
        /// playlists; any other path is taken as a folder holding daily files.
        /// </summary>
        public const string ExtDat = ".dat";
        /// <summary>
        /// Name of the fallback daily file tried when no file exists for today's date.
        /// </summary>
        public const string FileDefault = "01 January 1990";

        private List<PlayItemTimed> PlayItems = new List<PlayItemTimed>();
        private int PlayIndex = 0;
        private string PlaylistLoaded = "";
        private string PlaylistDate = "";
        private PlayItemTimed TrackPlayingNow = new PlayItemTimed();
        private PlayItemTimed TrackPlayingNext = new PlayItemTimed();
        private PlayItemTimed LastRssFeed = new PlayItemTimed();
        private string PlayingPlaylistName = "";
        private bool SeekTrack = true;
        private bool Hassilence = false;
        private string PlayNextFileName = "";
        /// <summary>
        /// Only ever read through CrossFade.
        /// </summary>
        private readonly int Crossfade;
        private bool PlaylistLoading = false;
        private bool PlayNextFileShuffle;
        private string AdvertPrefixName = "";
        private PlaylistType LoadedPlaylistType;

        public bool IsAudio { get; set; }
        public bool IsVideo { get; set; }

        /// <summary>
        /// A list containing the playlist items
        /// </summary>
        public List<PlayItemTimed> PlayList
        {
            get { return PlayItems; }
        }

        /// <summary>
        /// The position of this playlist
        /// </summary>
        public int Index
        {
            get { return PlayIndex; }
        }

        /// <summary>
        /// When TRUE will seek into the current track by number of seconds from its start
        /// </summary>
        public bool Seek
        {
            get { return SeekTrack; }
            set { SeekTrack = value; }
        }

        /// <summary>
        /// If loaded contains the current rss text
        /// </summary>
        public PlayItemTimed RssFeed
        {
            get { return LastRssFeed; }
        }

        /// <summary>
        /// A playlist is  being loaded
        /// </summary>
        public bool IsPlaylistLoading
        {
            get { return PlaylistLoading; }
        }

        /// <summary>
        /// A playlist is ready to play when the current item has completed
        /// </summary>
        public bool PlayNextReady
        {
            get
            {
                // A non-empty path means a deferred load is waiting; Load with loadNow true clears
                // it.
                if (PlayNextFileName != "")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// The full path to the playlist to be played next
        /// </summary>
        public string PlayNextPlaylist
        {
            get { return PlayNextFileName; }
        }

        public bool PlayShuffleNext
        {
            get { return PlayNextFileShuffle; }
        }

        /// <summary>
        /// The crossfade rate
        /// </summary>
        public int CrossFade
        {
            get { return Crossfade; }
        }

        /// <summary>
        /// The playlist date
        /// </summary>
        public string Date
        {
            get { return PlaylistDate; }
        }

        /// <summary>
        /// The playlist name
        /// </summary>
        public string Name
        {
            get { return PlayingPlaylistName; }
        }

        /// <summary>
        /// The playlists short name without file extension
        /// </summary>
        public string ShortName
        {
            get { return Path.GetFileNameWithoutExtension(PlayingPlaylistName); }
        }

        /// <summary>
        /// The current track that is playing
        /// </summary>
        public PlayItemTimed NowPlaying
        {
            get { return TrackPlayingNow; }
        }

        /// <summary>
        /// The next track that will play
        /// </summary>
        public PlayItemTimed NextPlaying
        {
            get { return TrackPlayingNext; }
        }

        /// <summary>
        /// Has the playlist any sections of silence
        /// </summary>
        public bool HasSilence
        {
            get { return Hassilence; }
        }

        public PlaylistType ListType
        {
            get { return LoadedPlaylistType; }
        }

        public string AdvertPrefix
        {
            get { return AdvertPrefixName; }
        }

        /// <summary>
        /// Load a playlist making sure that shuffled tracks are in the correct sequence
        /// </summary>
        /// <param name="playlistPath">the path to the playlist including the .dat extension</param>
        /// <param name="shuffleEvent">true when the tracks should be played in a shuffled order</param>
        /// <param name="loadNow">when false the playlist gets buffered to be loaded when the current playlist has completed</param>
        /// <param name="musicExtension">the default extension of the player used for music files eg.mp3</param>
        /// <param name="streamingExtension">the default extension of the player back used for streaming files eg. .url</param>
        /// <returns>true when the file is properly parsed</returns>
        public bool Load(string playlistPath, bool shuffleEvent, bool loadNow, string musicExtension, string streamingExtension)
        {
            // Cleared again in the finally block, so it is reset on every return path, including
            // the deferred and failed ones.
            PlaylistLoading = true;
            SeekTrack = true;
            bool mNew = false;
            this.IsVideo = false;

            // Dropped on every call, including a deferred one, so the old feed item does not
            // outlive the load request.
            LastRssFeed = new PlayItemTimed();
            try
            {
                // A deferred load only records the path and shuffle flag and returns false without
                // touching the current items.
                if (!loadNow)
                {
                    PlayNextFileName = playlistPath;
                    PlayNextFileShuffle = shuffleEvent;
                    return false;
                }
                else
                {
                    PlayNextFileName = "";
                    PlayNextFileShuffle = false;
                }
                // The current items are discarded before the new file is found, so a failed lookup
                // leaves the playlist empty.
                PlayItems = new List<PlayItemTimed>();
                // Backslashes become forward slashes before the checks below, so a trailing
                // backslash is never found and one is always appended.
                playlistPath = playlistPath.Replace('\\', '/');
                if (!playlistPath.ToLower().EndsWith(ExtDat.ToLower()))
                {
                    mNew = true;
                    if (!playlistPath.EndsWith("\\"))
                        playlistPath = playlistPath + "\\";
                    // Today's file name uses the long date form, for example "05 March 2024.dat",
                    // with month names in the current culture.
                    if (File.Exists(playlistPath + DateTime.Now.ToString("dd MMMM yyyy") + ExtDat))
                    {
                        LoadedPlaylistType = PlaylistType.Daily;
                        PlaylistLoaded = playlistPath + DateTime.Now.ToString("dd MMMM yyyy") + ExtDat;
                    }
                    else if (File.Exists(playlistPath + "01 January 1990.dat"))
                    {
                        LoadedPlaylistType = PlaylistType.Daily;
                        PlaylistLoaded = playlistPath + "01 January 1990.dat";
                    }
                    else
                    {
                        // Neither today's file nor the fallback file exists, so the name and date
                        // are cleared and nothing is loaded.
                        PlaylistLoaded = "";
                        PlaylistDate = "";
                        return false;
                    }
                }
                else
                {
                    if (!File.Exists(playlistPath))
                        return false;
                    else
                    {
                        LoadedPlaylistType = PlaylistType.Event;
                        PlaylistLoaded = playlistPath;
                    }
                }
                FileInfo finfo = new FileInfo(PlaylistLoaded);
                PlayingPlaylistName = finfo.Name;
                using (StreamReader sr = new StreamReader(PlaylistLoaded))
                {
                    // The first line is the header, not an item; the word "shuffle" anywhere in
                    // it, in any case, forces shuffling.
                    PlaylistDate = sr.ReadLine();
                    if (PlaylistDate != null)
                        if (PlaylistDate.ToLower().Contains("shuffle"))
                            shuffleEvent = true;
                    String line = sr.ReadLine();
                    Hassilence = false;
                    // Each Parse call receives the value returned by the call before it, so the
                    // items must be parsed in file order.
                    long position = 0;
                    while (line != null)
                    {
                        PlayItemTimed item = new PlayItemTimed();
                        // A single leading parenthesis is stripped before parsing.
                        if (line.StartsWith("("))
                            line = line.Substring(1);
                        position = item.Parse(line, position, musicExtension, streamingExtension);
                        if (item.HasVideo)
                            this.IsVideo = true;
                        if (item.IsVisual)
                            this.IsVideo = true;
                        if (item.IsAdvert)
                            AdvertPrefixName = item.FileName.Substring(0, 3);

                        PlayItems.Add(item);
                        line = sr.ReadLine();
                        // Yields the thread once per line while a long file is read.
                        System.Threading.Thread.Sleep(0);
                    }
                }
                PlayIndex = 0;
                // Only event playlists go through ShuffleArray; daily playlists keep the order and
                // play times set by Parse.
                if (!mNew)
                    PlayItems = ShuffleArray(PlayItems, shuffleEvent);
                return true;
            }
            catch (Exception ex)
            {
                // Any read or parse error is written to the console and reported as a failed load.
                Console.WriteLine(ex);
                return false;
            }
            finally
            {
                PlaylistLoading = false;
            }
        }


        /// <summary>
        /// Empties the list passed in and returns a new list in which the start times run on back
        /// to back from the current time of day.
        /// </summary>
        private List<PlayItemTimed> ShuffleArray(List<PlayItemTimed> playListToShuffle, bool shuffle)
        {
            List<PlayItemTimed> newPlayList = new List<PlayItemTimed>();
            Random rnd = new Random();
            DateTime time = DateTime.Now;
            // Start times are seconds since midnight. With the time at 10:00:00 and durations of
            // 3:30 and 4:00, the starts are 36000 and 36210.
            int playTimeInSeconds = com.torrino.utilities.TimeUtils.FormatToSeconds(time.ToString("HH:mm:ss"));

            try
            {
                while (playListToShuffle.Count > 0)
                {
                    int item;
                    if (shuffle)
                    {
                        // Random.Next(1) would also return 0, so this branch only makes the
                        // single-item case explicit.
                        if (playListToShuffle.Count == 1)
                            item = 0;
                        else
                            item = rnd.Next(playListToShuffle.Count);
                    }
                    else
                        item = 0;
                    PlayItemTimed x = playListToShuffle[item];
                    x.PlayTimeInSeconds = playTimeInSeconds;
                    x.PlayTime = com.torrino.utilities.TimeUtils.FormatToHourMinutesSeconds(playTimeInSeconds, false);
                    // Start times are never wrapped at midnight, so a list running past the end of
                    // the day gets values above 86399.
                    playTimeInSeconds += com.torrino.utilities.TimeUtils.FormatToSeconds(x.Duration);
                    newPlayList.Add(playListToShuffle[item]);
                    playListToShuffle.Remove(playListToShuffle[item]);
                }
                return newPlayList;
            }
            catch
            {
                // On an error, only the items placed so far are returned, and the rest are
                // dropped.
                return newPlayList;
            }
        }

        /// <summary>
        /// reset the playlist to the first item
        /// </summary>
        public void ResetPlayIndex()
        {
            PlayIndex = 0;
        }

        /// <summary>
        /// A play item when one is ready to play.  Called after each play item has completed
        /// </summary>
        /// <returns>a play item or an empty play item if not ready</returns>
        public PlayItemTimed Playing(int buffer)
        {
            PlayItemTimed tDefault = new PlayItemTimed();
            try
            {
                DateTime time = DateTime.Now;
                int playTimeInSeconds = com.torrino.utilities.TimeUtils.FormatToSeconds(time.ToString("HH:mm:ss"));
                for (int item = PlayIndex; item < PlayItems.Count; item++)
                {
                    PlayItemTimed tt = PlayItems[item];
                    PlayItemTimed ti = new PlayItemTimed();
                    // The last item is returned once its slot is reached, with no change to the
                    // index or the now and next tracks.
                    if (item < PlayItems.Count - 1)
                    {
                        if (PlayItems.Count > 1)
                            ti = PlayItems[item + 1];
                        else
                            ti = new PlayItemTimed();
                    }
                    else if (playTimeInSeconds >= tt.PlayTimeInSeconds - buffer)
                        return tt;
                    else
                        break;
                    if (playTimeInSeconds >= tt.PlayTimeInSeconds - buffer)
                    {
                        // The time has already reached the next item's slot, so playback moves on
                        // to that item and the seek is measured from its start.
                        if (playTimeInSeconds >= ti.PlayTimeInSeconds - buffer)
                        {
                            if (item + 2 < PlayItems.Count && playTimeInSeconds >= PlayItems[item + 2].PlayTimeInSeconds - buffer)
                            {
                                if (tt.MediaType == PlayItemType.Rss)
                                    LastRssFeed = tt;
                                continue;
                            }
                            PlayIndex = item + 1;
                            TrackPlayingNow = PlayItems[item + 1];
                            // Seek is the distance in seconds from the item's scheduled start, for
                            // example 36100 against 36000 gives 100. Abs makes a start reached
                            // early through the buffer give a positive offset as well.
                            TrackPlayingNow.Seek = Math.Abs(playTimeInSeconds - ti.PlayTimeInSeconds);
                            // The next track is the item after the one now playing.
                            if (item + 2 < PlayItems.Count)
                                TrackPlayingNext = PlayItems[item + 2];
                            else
                                TrackPlayingNext = new PlayItemTimed();
                            return TrackPlayingNow;
                        }
                        else
                        {
                            PlayIndex = item;
                            TrackPlayingNow = PlayItems[item];
                            TrackPlayingNow.Seek = Math.Abs(playTimeInSeconds - tt.PlayTimeInSeconds);
                            if (item + 1 < PlayItems.Count)
                                TrackPlayingNext = PlayItems[item + 1];
                            else
                                TrackPlayingNext = new PlayItemTimed();
                            return TrackPlayingNow;
                        }
                    }
                    // Items that are passed over still update the feed, so RssFeed holds the last
                    // feed item before the time slot.
                    if (tt.MediaType == PlayItemType.Rss)
                        LastRssFeed = tt;
                }
                // The time is before the slot at PlayIndex, so the current item is returned
                // unchanged.
                if (PlayIndex < PlayItems.Count)
                    return PlayItems[PlayIndex];    //play it safe and return the current track
                return tDefault;
            }
            catch
            {
                return tDefault;
            }
        }

        /// <summary>
        /// The next playlist item only on Parent markers
        /// </summary>
        public PlayItemTimed PlayingParent(int buffer)
        {
            PlayItemTimed tDefault = new PlayItemTimed();
            try
            {
                DateTime time = DateTime.Now;
                int playTimeInSeconds = com.torrino.utilities.TimeUtils.FormatToSeconds(time.ToString("HH:mm:ss"));
                for (int item = PlayIndex; item < PlayItems.Count; item++)
                {
                    PlayItemTimed tt = PlayItems[item];
                    PlayItemTimed ti = new PlayItemTimed();
                    if (item < PlayItems.Count - 1)
                    {
                        // Looks ahead at most nine items for the next parent. If none is found, ti
                        // is the last item that was looked at.
                        for (int next = 1; next < 10 && item + next < PlayItems.Count; next++)                   //limit to the next 9 items
                        {
                            ti = PlayItems[item + next];
                            if (ti.IsParent)
                                break;
                        }
                    }
                    else
                    {
                        // Reaching the last item moves the index onto it and returns it, whether
                        // it is a parent or not.
                        PlayIndex = PlayItems.Count - 1;    //finished track at last parent
                        return tt;
                    }
                    if (tt.IsParent)
                        if (playTimeInSeconds >= tt.PlayTimeInSeconds - buffer)
                            if (playTimeInSeconds <= ti.PlayTimeInSeconds - buffer)
                            {
                                PlayIndex = item;
                                TrackPlayingNow = PlayItems[item];
                                // No Abs is applied here, so a start reached early through the
                                // buffer gives a negative seek.
                                TrackPlayingNow.Seek = playTimeInSeconds - tt.PlayTimeInSeconds;
                                if (item + 1 < PlayItems.Count)
                                    TrackPlayingNext = PlayItems[item + 1];
                                else
                                    TrackPlayingNext = new PlayItemTimed();
                                return TrackPlayingNow;
                            }
                    if (tt.MediaType == PlayItemType.Rss)
                        LastRssFeed = tt;
                }
                if (PlayIndex < PlayItems.Count)
                    return PlayItems[PlayIndex];    //play it safe and return the current track
                return tDefault;
            }
            catch
            {
                return tDefault;
            }
        }

        /// <summary>
        /// To allow ranadom acces into the playlist
        /// </summary>
        public PlayItemTimed GetPlayItem(int index)
        {
            // An index outside the list is caught and gives an empty item.
            try
            {
                PlayItemTimed t = PlayList[index];
                // Restamps the chosen item with the current time. The item is the one stored in
                // the list, so later searches in Playing use this new time.
                t.PlayTimeInSeconds = com.torrino.utilities.TimeUtils.FormatToSeconds(DateTime.Now.ToString("HH:mm:ss"));
                t.PlayTime = DateTime.Now.ToString("HH:mm:ss");
                return t;
            }
            catch
            {
                return new PlayItemTimed();
            }
        }

        /// <summary>
        /// Retrieve the playlist in text format using one of those defined in PlaylistFormat
        /// </summary>
        public string[] ToArray(PlaylistFormat listFormat)
        {
            List<string> newPlayList = new List<string>();
            foreach (PlayItemTimed item in PlayItems)
            {
                switch (listFormat)
                {
                    case PlaylistFormat.ArtistTitle:
                        newPlayList.Add(item.Artist + "\t" + item.Title);
                        break;
                    case PlaylistFormat.PlayTimeArtistTitle:
                        // Play time and artist are split across two lines.
                        newPlayList.Add(item.PlayTime + "\n" + item.Artist + " - " + item.Title);
                        break;
                    case PlaylistFormat.PlayTimeRef:
                        newPlayList.Add(item.PlayTime + "\t" + Path.GetFileNameWithoutExtension(item.FileName));
                        break;
                }
            }
            return newPlayList.ToArray();
        }

        /// <summary>
        /// Retrieve the playlist in text format using one of those defined in PlaylistFormat
        /// </summary>
        public string ToString(PlaylistFormat listFormat)
        {
            string newPlayList = "";
            foreach (PlayItemTimed item in PlayItems)
            {
                switch (listFormat)
                {
                    case PlaylistFormat.ArtistTitle:
                        newPlayList += item.Artist + "\t" + item.Title;
                        break;
                    case PlaylistFormat.PlayTimeArtistTitle:
                        newPlayList += item.PlayTime + "\n" + item.Artist + " - " + item.Title;
                        break;
                    case PlaylistFormat.PlayTimeRef:
                        // Only this format ends each entry with a newline; in the other two,
                        // entries run together with no separator.
                        newPlayList += item.PlayTime + "\t" + Path.GetFileNameWithoutExtension(item.FileName) + "\n";
                        break;
                }
            }
            return newPlayList;
        }
    }
}
