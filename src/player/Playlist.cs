/*
 * Keeps an ordered list of play items for one channel, fills it from a LocalDataBase in several
 * ways, reorders it, and hands items out through the shared PlayIndex cursor. Most loaders reset
 * PlayIndex to -1, replace Items, build each entry with LoadPlayItemFromReader, refresh the cached
 * average BPM or total time, and call database.Disconnect in a finally block. Request methods
 * without NoIndexChange in their name move PlayIndex before returning an item, while the
 * NoIndexChange variants only look items up. Static helpers such as ShuffleArray, CheckCollision,
 * EvenChristmasFunction, EvenAudioVideoFunction, BuildBpm and FeaturedArtist reorder a list they
 * are given. Most methods catch exceptions, log them with the channel index and return an empty
 * PlayItem, an empty list or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using com.torrino.common;
using com.torrino.database;
using com.torrino.downloader;
using com.torrino.utilities;

namespace com.torrino.player
{
    /// <summary>
    /// A Playlist is bound to an existing root directory, and media files are looked up under
    /// RootDirectory, the media subdirectory, each item's ServerPath and its FileName. One instance
    /// is reused across loads, so most loaders overwrite Items and the cursor instead of creating a
    /// new object.
    /// </summary>
    public class Playlist : PlaylistBase
    {
        /// <summary>
        /// Integer mean of the items' Bpm values, written only by CalculateAverageBpm and read
        /// through AverageBpm; it stays 0 for an empty list or after a failed calculation.
        /// </summary>
        private int _averageBpmFromPlaylist;

        /// <summary>
        /// Throws a plain Exception when rootDirectory does not exist, so no instance is created
        /// for a missing folder. Every other field gets a neutral value: empty Items, null
        /// exception and favourite lists, zero profile identifiers and no selection type.
        /// </summary>
        public Playlist(string rootDirectory)
        {
            if (!Directory.Exists(rootDirectory))
                throw new Exception("Playlist cannot be initialised as the root directory does not exist");

            // Appends the separator only when it is absent, so a path given with or without a
            // trailing separator ends up in one form; the ordinal comparison keeps the check
            // independent of the current culture.
            if (!rootDirectory.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal))
                rootDirectory += GLOBAL.DIRECTORY_SEPERATOR;

            RootDirectory = rootDirectory;
            // The constructor starts the cursor at 1, while the loaders and Clear set it to -1 so
            // that the pre-incrementing RequestNextTrack returns item 0 first.
            PlayIndex = 1;
            Items = new List<PlayItem>();
            // Both lists stay null until a profile or query load reads them through PlaylistIo;
            // loaders that run before that pass these nulls to LoadPlayItemFromReader, which then
            // skips the list lookups.
            ExceptionsList = null;
            FavoritesList = null;
            _averageBpmFromPlaylist = 0;
            TotalTimeFromPlaylist = 0;

            ProfileId = 0;
            PlayOrderId = 0;
            ProfileTypeId = ProfileType.Profile;

            // With SelectionType None the query-based LoadPlaylist overload fetches nothing until
            // a caller sets a real selection type.
            SelectionType = PlaylistQueryType.None;
            ShortName = "";
        }

        /// <summary>
        /// Orders Items in place with a PlayItemSorter built for sortBy; an empty list is left
        /// alone. Index values and PlayIndex are not updated, so after sorting an item's Index no
        /// longer matches its position until IndexArray runs. channelIndex is used only to tag the
        /// log entry if the sort throws.
        /// </summary>
        public void Sort(int channelIndex, PlaylistSortType sortBy)
        {
            try
            {
                if (Items.Count > 0)
                {
                    var sorter = new PlayItemSorter(sortBy);
                    Items.Sort(0, Items.Count, sorter);
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "Sort() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Returns 0 when Items has been set to null instead of throwing.
        /// </summary>
        public int Count
        {
            get
            {
                if (Items == null)
                    return 0;
                return Items.Count;
            }
        }

        /// <summary>
        /// Concatenates each item's own ToString output with no separator; an empty playlist gives
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            var response = "";
            foreach (var playItem in Items)
            {
                response += playItem.ToString();
            }
            return response;
        }

        /// <summary>
        /// Returns each item's Reference followed by a newline, in list order. On any exception it
        /// logs and returns a new empty list, so callers never receive null.
        /// </summary>
        public List<string> ToList(int channelIndex)
        {
            try
            {
                List<string> response = new List<string>();
                foreach (PlayItem playItem in Items)
                {
                    response.Add(playItem.Reference + "\n");
                }
                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "CopyPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
                return new List<string>();
            }
        }

        /// <summary>
        /// Renders one string per item in the chosen format. A format the switch does not handle
        /// adds nothing, so the result is an empty array.
        /// </summary>
        public string[] ToArray(PlaylistFormat listFormat)
        {
            var response = new List<string>();
            int startTime = 0;
            foreach (var playItem in Items)
            {

                switch (listFormat)
                {
                    case PlaylistFormat.ArtistTitle:
                        response.Add(playItem.Artist + "\t" + playItem.Title);
                        break;
                    case PlaylistFormat.PlayTimeArtistTitle:
                        // The newline sits inside a single array element, so each entry in this
                        // format spans two lines when written out.
                        response.Add(playItem.PlayTime24Hrs + "\n" + playItem.Artist + " - " + playItem.Title);
                        break;
                    case PlaylistFormat.PlayTimeRef:
                        // In PlayTimeRef mode startTime is a running clock: an item with a
                        // scheduled PlayTime24Hrs resets it to that time in seconds, and every
                        // item then pushes it forward by its duration. For example, a first item
                        // scheduled at 36000 seconds with DurationInSeconds 180 is listed at
                        // 36000, and an unscheduled second item is listed at 36180. Items before
                        // any scheduled one count from 0.
                        if (playItem.PlayTime24Hrs != "")
                            startTime = TimeUtils.FormatToSeconds(playItem.PlayTime24Hrs);
                        response.Add(TimeUtils.FormatToHourMinutesSeconds(startTime, false) + "\t" + Path.GetFileNameWithoutExtension(playItem.FileName));
                        startTime += playItem.DurationInSeconds;
                        break;
                }

            }
            return response.ToArray();
        }

        #region List Manipulation

        /// <summary>
        /// Appends without renumbering, unlike Insert and Remove; loaders that use Add set Index
        /// themselves.
        /// </summary>
        public void Add(PlayItem item)
        {
            this.Items.Add(item);
        }

        /// <summary>
        /// List.Insert throws for an index outside 0..Count, and that exception is not caught here.
        /// IndexArray then rewrites Index for every item so the numbers match positions again.
        /// </summary>
        public void Insert(PlayItem item, int index)
        {
            this.Items.Insert(index, item);
            IndexArray();
        }

        /// <summary>
        /// Removes the first item equal to the given one; if none is found the list is unchanged,
        /// but indexes are still rewritten.
        /// </summary>
        public void Remove(PlayItem item)
        {
            this.Items.Remove(item);
            IndexArray();
        }

        /// <summary>
        /// RemoveRange with a count of one removes the item at index and throws
        /// ArgumentOutOfRangeException for an index outside the list.
        /// </summary>
        public void Remove(int index)
        {
            this.Items.RemoveRange(index, 1);
            IndexArray();
        }

        /// <summary>
        /// Replaces Items with a fresh list rather than emptying the old one, so any caller still
        /// holding the previous list keeps its contents. PlayIndex -1 makes the next
        /// RequestNextTrack start at item 0.
        /// </summary>
        public void Clear()
        {
            Items = new List<PlayItem>();
            PlayIndex = -1;
        }

        #endregion

        /// <summary>
        /// Sets each item's Index to its current position, for example after Insert or Remove have
        /// shifted later items. Failures are logged without a channel index because none is passed
        /// in.
        /// </summary>
        public void IndexArray()
        {
            try
            {
                for (int index = 0; index < Items.Count; index++)
                {
                    PlayItem playItem = Items[index];
                    playItem.Index = index;
                    this.Items.Remove(playItem);
                    this.Items.Insert(index, playItem);
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(exception.ToString(), LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Moves the cursor one step with no wrap-around and no enabled or file check. After a load
        /// PlayIndex is -1, so the first call returns item 0. Past the end it returns a new empty
        /// PlayItem while PlayIndex keeps growing: with three items and PlayIndex 2 the next call
        /// sets it to 3 and returns an empty item, and the call after that sets 4.
        /// </summary>
        public PlayItem RequestNextTrack(int channelIndex)
        {
            var response = new PlayItem();
            try
            {
                PlayIndex++;
                if (PlayIndex <= Items.Count - 1)
                    return Items[PlayIndex];
                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "RequestNextTrack() " + exception.Message, LogMode.Error, SourceThread.Player);
                return response;
            }
        }

        /// <summary>
        /// Peeks at the item after the cursor without moving it. With PlayIndex -1 and at least one
        /// item it returns item 0; on the last item, or with an empty list, it returns a new empty
        /// PlayItem.
        /// </summary>
        public PlayItem NextTrack(int channelIndex)
        {
            var response = new PlayItem();
            try
            {
                if (PlayIndex < Items.Count - 1)
                    return Items[PlayIndex + 1];
                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "NextTrack() " + exception.Message, LogMode.Error, SourceThread.Player);
                return response;
            }
        }

        /// <summary>
        /// Returns the next playable item, giving up after one full pass over the list. An item
        /// counts as playable when it is enabled and its file exists under the root's media
        /// directory. For example, with four items, PlayIndex 3, item 0 disabled and item 1
        /// playable, the loop moves to 0, rejects it, then returns item 1 with PlayIndex 1. If
        /// nothing qualifies a new empty PlayItem is returned.
        /// </summary>
        public PlayItem RequestNextTrack(int channelIndex, bool shuffle, int artistCollisionDepth, int trackCollisionDepth, bool evenChristmas, int insertRatioAudio)
        {
            var response = new PlayItem();

            // A pending OverrideIndex takes over the position once and is then cleared. Because
            // the loop pre-increments, the item returned is the one after OverrideIndex.
            if (OverrideIndex != null)
            {
                PlayIndex = OverrideIndex.Value;
                OverrideIndex = null;
            }

            try
            {
                // With a single item the cursor is set to -1 so the loop lands on index 0. An item
                // whose Genre1 is SILENCE is returned here without the enabled and file checks.
                if (Items.Count == 1)
                {
                    PlayIndex = -1;
                    if (Items[0].Genre1 == "SILENCE")
                        return Items[0];
                }

                // After the last item the loop continues at 0.
                for (int i = 0; i < Items.Count; i++)
                {
                    PlayIndex++;
                    if (PlayIndex > Items.Count - 1)
                        PlayIndex = 0;
                    if (Items[PlayIndex] != null)
                    {
                        PlayItem playItem = Items[PlayIndex];

                        // The file check runs on every request, so an item whose media file is
                        // absent on disk is passed over this time and can be picked on a later
                        // request once the file exists.
                        if (playItem.Enabled && File.Exists(Path.Combine(RootDirectory, GLOBAL.DIRECTORY_MEDIA, playItem.ServerPath, playItem.FileName)))
                            return playItem;
                    }
                }

                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "RequestNextTrack() " + exception.Message, LogMode.Error, SourceThread.Player);
                return response;
            }
        }

        /// <summary>
        /// Steps backward, wrapping from 0 to the last item, and returns the first enabled item met
        /// within one pass; for five items and PlayIndex 0 the first candidate is index 4. Unlike
        /// the forward request, no file check is made. A null slot ends the search with an empty
        /// PlayItem, as does an empty list or a pass with no enabled items.
        /// </summary>
        public PlayItem RequestPreviousTrack()
        {
            var response = new PlayItem();
            for (int i = 0; i < Items.Count; i++)
            {
                this.PlayIndex--;

                if (PlayIndex < 0)
                    PlayIndex = Items.Count - 1;

                if (Items[PlayIndex] != null)
                {
                    var playItem = Items[PlayIndex];
                    if (playItem.Enabled)
                        return playItem;
                }
                else
                    // possible intro music request
                    return response;
            }
            return response;
        }

        /// <summary>
        /// Sets the cursor directly. Zero and negative values first become Count and then, like any
        /// value past the end, wrap to 0: with five items, 3 stays 3, while 0, -2 and 7 all select
        /// item 0. The list must not be empty, since Items[0] is then read without a guard or a
        /// catch.
        /// </summary>
        public PlayItem RequestTrackByIndex(int index)
        {
            var response = new PlayItem();


            this.PlayIndex = index;
            if (PlayIndex <= 0)
                PlayIndex = Items.Count;

            if (PlayIndex >= Items.Count)
                PlayIndex = 0;

            if (Items[PlayIndex] != null)
                return Items[PlayIndex];
            // possible intro music request
            return response;
        }

        /// <summary>
        /// Bounds-checked lookup that leaves PlayIndex alone; an empty list, a negative index or
        /// one past the end each give a new empty PlayItem.
        /// </summary>
        public PlayItem RequestTrackByIndexNoIndexChange(int index)
        {
            var response = new PlayItem();
            if (this.Items.Count == 0)
                return new PlayItem();
            if (index >= Items.Count || index < 0)
                return new PlayItem();

            if (Items[index] != null)
                return Items[index];
            // possible intro music request
            return response;
        }

        /// <summary>
        /// Linear search that converts each item's string TrackId with Convert.ToInt32 and compares
        /// it to trackId; for trackId 42 an item with TrackId "42" matches. The first match is
        /// returned, otherwise a new empty PlayItem. A TrackId that is not a number makes
        /// Convert.ToInt32 throw, and nothing here catches it.
        /// </summary>
        public PlayItem RequestTrackByIdNoIndexChange(int trackId)
        {
            var response = new PlayItem();
            foreach (PlayItem parseTrack in Items)
            {
                if (Convert.ToInt32(parseTrack.TrackId) == trackId)
                    return parseTrack;
            }
            return response;
        }

        /// <summary>
        /// Returns the first item whose FileName equals fileName under an ordinal, case-sensitive
        /// comparison, or a new empty PlayItem if none matches.
        /// </summary>
        public PlayItem RequestTrackByFileNameNoIndexChange(string fileName)
        {
            if (this.Items.Count == 0)
                return new PlayItem();

            for (int i = 0; i < Items.Count; i++)
            {
                PlayItem playItem = Items[i];
                if (playItem.FileName.Equals(fileName))
                    return playItem;
            }

            return new PlayItem();
        }

        /// <summary>
        /// Hands out timed items once each, marking them Played, and returns null rather than an
        /// empty PlayItem when nothing is due. With PlayIndex -1 it searches forward for the first
        /// unplayed item scheduled at or after seconds and moves the cursor there: with items at
        /// 3600 and 7200 seconds and seconds 5000, item 1 is returned and PlayIndex becomes 1. Once
        /// the cursor is set, later calls take only the next item, if unplayed, without comparing
        /// its time.
        /// </summary>
        public PlayItem RequestTrackByTime(int seconds)
        {
            try
            {
                if (this.Items.Count == 0)
                    return null;

                if (PlayIndex == -1)
                {
                    // forward search
                    for (int i = 0; i < Items.Count; i++)
                    {
                        PlayItem t = Items[i];
                        if (t != null)
                        {
                            if (t.Played == false && t.PlayTimeInSeconds >= seconds)
                            {
                                this.PlayIndex = i;
                                t.Played = true;
                                this.Items.Remove(t);
                                this.Items.Insert(i, t);
                                return t;
                            }
                        }
                    }
                }
                else
                {
                    // check to see if at end of list
                    if ((PlayIndex + 1) > Items.Count)
                        return null;

                    PlayItem t = Items[PlayIndex + 1];
                    if (t != null)
                    {
                        if (t.Played == false)
                        {
                            this.PlayIndex++;
                            t.Played = true;
                            this.Items.Remove(t);
                            this.Items.Insert(PlayIndex, t);
                            return t;
                        }
                    }
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same forward search as the first branch of RequestTrackByTime, but it neither marks the
        /// item Played nor moves PlayIndex, so repeated calls with the same seconds return the same
        /// item.
        /// </summary>
        public PlayItem RequestTrackByTimeNoIndexChange(int seconds)
        {
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    PlayItem t = Items[i];
                    if (t != null)
                    {
                        if (t.Played == false && t.PlayTimeInSeconds >= seconds)
                            return t;
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Takes the local wall-clock time as seconds since midnight, finds the first item
        /// scheduled at or after now, then walks backward from the item before it for an entry with
        /// neither audio nor video. At 37800 seconds, with items scheduled at 36000, 37000 and
        /// 38000, the start index is 2 and index 1 is checked. The backward loop stops before index
        /// 0, and when no item is scheduled after now the start index stays 0, so an empty PlayItem
        /// comes back. PlayIndex is not changed.
        /// </summary>
        public PlayItem RequestPreviousScene(int channelIndex)
        {
            try
            {
                var playTime = DateTime.Now;
                var playTimeInSeconds = TimeUtils.FormatToSeconds(playTime.ToString("HH:mm:ss"));
                int sceneIndex = 0;
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].PlayTimeInSeconds >= playTimeInSeconds)
                    {
                        sceneIndex = i;
                        break;
                    }
                }
                for (int i = sceneIndex - 1; i > 0; i--)
                {
                    PlayItem t = Items[i];
                    if ((t.HasAudio == false) && (t.HasVideo == false))
                        return t;
                }
                return new PlayItem();
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "RequestPreviousScene() " + exception.Message, LogMode.Error, SourceThread.Player);
                return new PlayItem();
            }
        }

        public int AverageBpm
        {
            get { return _averageBpmFromPlaylist; }
        }

        /// <summary>
        /// Integer division truncates the mean: Bpm values 120 and 121 total 241 and give 120. An
        /// empty list leaves 0, and an exception also resets it to 0 after logging.
        /// </summary>
        public void CalculateAverageBpm(int channelIndex)
        {
            try
            {
                _averageBpmFromPlaylist = 0;
                if (Items.Count >= 1)
                {
                    int totalBpm = 0;
                    for (int i = 0; i < Items.Count; i++)
                    {
                        PlayItem playItem = Items[i];
                        totalBpm = totalBpm + playItem.Bpm;
                    }
                    _averageBpmFromPlaylist = (totalBpm / Items.Count);
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "CalculateAverageBPM() " + exception.Message, LogMode.Error, SourceThread.Player);
                _averageBpmFromPlaylist = 0;
            }
        }

        /// <summary>
        /// Returns the cached total, computing it on first use. A value of 0 counts as not
        /// calculated, so a playlist whose durations really add to 0 is summed again on every call;
        /// otherwise the cache changes only when CalculateTotalTime runs.
        /// </summary>
        public int TotalTime(int channelIndex)
        {
            if (TotalTimeFromPlaylist == 0)
                CalculateTotalTime(channelIndex);
            return TotalTimeFromPlaylist;
        }

        /// <summary>
        /// Sums DurationInSeconds over all items into TotalTimeFromPlaylist, starting from 0 each
        /// time so repeated calls do not accumulate; on error the total is reset to 0.
        /// </summary>
        public void CalculateTotalTime(int channelIndex)
        {
            try
            {
                TotalTimeFromPlaylist = 0;
                if (Items.Count >= 1)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        PlayItem playItem = Items[i];
                        TotalTimeFromPlaylist = TotalTimeFromPlaylist + Convert.ToInt32(playItem.DurationInSeconds);
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "CalculateTotalTime() " + exception.Message, LogMode.Error, SourceThread.Player);
                TotalTimeFromPlaylist = 0;
            }
        }

        /// <summary>
        /// Builds a randomly ordered list from the given items while keeping the same artist or the
        /// same TrackId from repeating within the last artistCollisionDepth or trackCollisionDepth
        /// accepted entries. The input list is consumed, as items are removed from it when drawn,
        /// so callers must use the returned list. A single-item list is returned unchanged, and the
        /// list must hold at least one item, since item 0 is read before the try block. Optional
        /// post-passes spread Christmas tracks and interleave audio with video.
        /// </summary>
        public List<PlayItem> ShuffleArray(int channelIndex, List<PlayItem> playListToShuffle, int artistCollisionDepth, int trackCollisionDepth, bool evenChristmasEnabled, int insertRatioAudio)
        {
            var response = new List<PlayItem>();                        // successfully shuffled array
            var collisionList = new List<PlayItem>();                   // keep tracks that do not fit in the shuffled list because of artist collision
            var random = new Random();                                  // the random number generator
            int shuffleIndex = 0;                                       // the current play index of the shuffled playlist

            // not much point shuffling if only one track!
            if (playListToShuffle.Count == 1)
                return playListToShuffle;

            // check if all tracks etc from same artist!
            var featuredArtistCheckTrackInitial = playListToShuffle[0];
            // Counts how many items from the start share the first item's ArtistId, stopping at
            // the first different one.
            var featuredArtistCheckArtistId = featuredArtistCheckTrackInitial.ArtistId;
            int sameArtistCount = 0;
            foreach (var track in playListToShuffle)
            {
                if (track.ArtistId != featuredArtistCheckArtistId)
                    break;
                sameArtistCount++;
            }

            // When every item has the same ArtistId, an artist check would reject every draw after
            // the first, so artist checking is switched off; four tracks all with ArtistId 7 give
            // sameArtistCount 4, which is not below Count 4.
            if (sameArtistCount >= playListToShuffle.Count)
                artistCollisionDepth = 0;

            // Likewise a track depth at least as large as the list drops to 0; a depth of 5 on
            // three tracks disables the track check.
            if (trackCollisionDepth >= playListToShuffle.Count)
                trackCollisionDepth = 0;

            try
            {
                // pull track at random from playlist
                while (playListToShuffle.Count != 0)
                {
                    // Draws a random remaining item. Its Index is set to the next shuffled
                    // position before the collision test, and shuffleIndex only advances on
                    // acceptance, so a rejected item gets a new Index when it is retried.
                    int trackIndex = random.Next(playListToShuffle.Count);
                    PlayItem playItem = playListToShuffle[trackIndex];
                    playItem.Index = shuffleIndex;
                    playListToShuffle.Remove(playListToShuffle[trackIndex]);

                    if (CheckCollision(channelIndex, response, playItem, artistCollisionDepth, trackCollisionDepth))
                    {
                        response.Add(playItem);
                        shuffleIndex++;
                    }
                    else
                    {
                        // Items that collide now are held back and retried after the main pass,
                        // when more items may sit between them and their earlier match.
                        collisionList.Add(playItem);
                    }
                }

                // finishing - track failed artist collision, add to end of list  
                if (collisionList.Count >= 1)
                {
                    // The retry tests each held item against the full result built so far; an item
                    // that still collides is logged and dropped, so the returned list can be
                    // shorter than the input.
                    while (collisionList.Count != 0)
                    {
                        int trackIndex = random.Next(collisionList.Count);
                        PlayItem playItem = collisionList[trackIndex];
                        playItem.Index = shuffleIndex;
                        collisionList.Remove(collisionList[trackIndex]);

                        if (CheckCollision(channelIndex, response, playItem, artistCollisionDepth, trackCollisionDepth))
                        {
                            response.Add(playItem);
                            shuffleIndex++;
                        }
                        else
                        {
                            LogWriter.WriteLine(channelIndex, "Artist Collision Detected, Track Dropped " + playItem.Artist + " - " + playItem.Title, LogMode.Warning, SourceThread.Player);
                        }
                    }
                }

                // Christmas spreading runs before audio/video interleaving, and both rebuild the
                // list without rewriting Index, so Index then reflects the shuffle order rather
                // than the final positions.
                if (evenChristmasEnabled)
                    response = EvenChristmasFunction(channelIndex, response);

                if (insertRatioAudio != 0)
                    response = EvenAudioVideoFunction(channelIndex, response, insertRatioAudio);

                return response;
            }
            catch (Exception exception)
            {
                // On an exception the items accepted so far are returned; anything still in the
                // input or in the held-back list is left out of the result.
                LogWriter.WriteLine(channelIndex, "ShuffleArray() " + exception.Message, LogMode.Error, SourceThread.Player);
                return response;
            }
        }

        /// <summary>
        /// Answers whether itemToAdd may be appended to shuffledList. It is allowed when the list
        /// is empty, when both depths are 0, or when its Genre1 is SILENCE. Otherwise the artist is
        /// compared against the last artistDepth entries, or the whole list when it is not longer
        /// than artistDepth, and TrackId against the last trackDepth entries the same way; any
        /// match rejects. For the list A, B, C, D with artistDepth 2, an item by C is compared with
        /// C and D and rejected. A depth of 0 on a non-empty list scans nothing and passes.
        /// Exceptions are logged and treated as allowed.
        /// </summary>
        public static bool CheckCollision(int channelIndex, List<PlayItem> shuffledList, PlayItem itemToAdd, int artistDepth, int trackDepth)
        {
            try
            {
                if (shuffledList.Count <= 0)
                    return true;

                if ((artistDepth == 0) && (trackDepth == 0))
                    return true;

                bool artistResult = false;
                bool trackResult = false;

                if (itemToAdd.Genre1 == "SILENCE")
                    return true;

                // check Artist
                if ((shuffledList.Count - artistDepth) <= 0)
                {
                    for (int index = 0; index < shuffledList.Count; index++)
                    {
                        // Artists are matched by the Artist string and tracks by the TrackId
                        // string, both exactly and case-sensitively.
                        if (shuffledList[index].Artist == itemToAdd.Artist)
                            return false;
                    }
                    artistResult = true;
                }
                if (shuffledList.Count > artistDepth)
                {
                    for (int index = (shuffledList.Count - artistDepth); index < shuffledList.Count; index++)
                    {
                        if (shuffledList[index].Artist == itemToAdd.Artist)
                            return false;
                    }
                    artistResult = true;
                }

                // check Tracks
                if ((shuffledList.Count - trackDepth) <= 0)
                {
                    for (int index = 0; index < shuffledList.Count; index++)
                    {
                        if (shuffledList[index].TrackId == itemToAdd.TrackId)
                            return false;
                    }
                    trackResult = true;
                }
                if (shuffledList.Count > trackDepth)
                {
                    for (int index = (shuffledList.Count - trackDepth); index < shuffledList.Count; index++)
                    {
                        if (shuffledList[index].TrackId == itemToAdd.TrackId)
                            return false;
                    }
                    trackResult = true;
                }

                // result check
                if ((artistResult) && (trackResult))
                    return true;

                return false;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "CheckCollision() " + exception.Message, LogMode.Error, SourceThread.Player);
                return true;
            }
        }

        /// <summary>
        /// Spreads the smaller group through the larger one. Items whose lower-cased Genre1
        /// contains GLOBAL.CHRISTMAS_KEYWORD form one group and the rest the other; each member of
        /// the smaller group is inserted at ratio times i plus i, where ratio is the larger count
        /// divided by the smaller. With six normal and two Christmas tracks the ratio is 3, so C0
        /// goes to index 0 and C1 to index 4, giving C0 N0 N1 N2 C1 N3 N4 N5. If either group is
        /// empty the other is returned as a new list; on error the input is returned.
        /// </summary>
        public static List<PlayItem> EvenChristmasFunction(int channelIndex, List<PlayItem> playListToShuffle)
        {
            try
            {
                var itemsChristmas = new List<PlayItem>();
                var itemsNormal = new List<PlayItem>();

                for (int index = 0; index < playListToShuffle.Count; index++)
                {
                    PlayItem playItem = playListToShuffle[index];
                    if (playItem.Genre1.ToLower().Contains(GLOBAL.CHRISTMAS_KEYWORD))
                        itemsChristmas.Add(playItem);
                    else
                        itemsNormal.Add(playItem);
                }

                if (itemsNormal.Count == 0)           // all tracks are christmas
                    return itemsChristmas;
                if (itemsChristmas.Count == 0)      // all tracks are normal
                    return itemsNormal;

                double insertRatio;
                if (itemsNormal.Count >= itemsChristmas.Count)
                {
                    insertRatio = Convert.ToDouble(itemsNormal.Count) / Convert.ToDouble(itemsChristmas.Count);
                    for (int i = 0; i < itemsChristmas.Count; i++)
                    {
                        double insertIndex = (insertRatio * i) + i;
                        // Convert.ToInt32 rounds a fractional position to the nearest integer,
                        // with halves going to the even neighbour; with five normal and two
                        // Christmas tracks the ratio is 2.5 and the second slot 3.5 becomes 4.
                        if (Convert.ToInt32(insertIndex) < itemsNormal.Count)
                            itemsNormal.Insert(Convert.ToInt32(insertIndex), itemsChristmas[i]);
                    }
                    return itemsNormal;
                }

                // else do inverse of the above
                if (itemsChristmas.Count > itemsNormal.Count)
                {
                    insertRatio = Convert.ToDouble(itemsChristmas.Count) / Convert.ToDouble(itemsNormal.Count);
                    for (int i = 0; i < itemsNormal.Count; i++)
                    {
                        double insertIndex = (insertRatio * i) + i;
                        if (Convert.ToInt32(insertIndex) < itemsChristmas.Count)
                            itemsChristmas.Insert(Convert.ToInt32(insertIndex), itemsNormal[i]);
                    }
                    return itemsChristmas;
                }

                return playListToShuffle;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "EvenChristmasFunction() " + exception.Message, LogMode.Error, SourceThread.Player);
                return playListToShuffle;
            }
        }

        /// <summary>
        /// Places the audio-only items, in order, among the video items with insertRatio video
        /// items between consecutive audio items: audio item i goes to position insertRatio times i
        /// plus i. With ratio 2, six videos and three audio items the result is A0 V0 V1 A1 V2 V3
        /// A2 V4 V5. Items are split on HasVideo alone, so an item with both audio and video counts
        /// as video. If either group is empty the other is returned as a new list; on error the
        /// unchanged input is returned.
        /// </summary>
        public static List<PlayItem> EvenAudioVideoFunction(int channelIndex, List<PlayItem> playListToShuffle, int insertRatio)
        {
            try
            {
                var itemsVideo = new List<PlayItem>();
                var itemsNormal = new List<PlayItem>();

                for (int index = 0; index < playListToShuffle.Count; index++)
                {
                    PlayItem playItem = playListToShuffle[index];
                    if (playItem.HasVideo == false)
                        itemsNormal.Add(playItem);
                    else
                        itemsVideo.Add(playItem);
                }

                if (itemsVideo.Count == 0)           // all tracks are Audio
                    return itemsNormal;
                if (itemsNormal.Count == 0)      // all tracks are Video
                    return itemsVideo;

                for (int i = 0; i < itemsNormal.Count; i++)
                {
                    double insertIndex = (insertRatio * i) + i;
                    if (Convert.ToInt32(insertIndex) < itemsVideo.Count)
                        itemsVideo.Insert(Convert.ToInt32(insertIndex), itemsNormal[i]);
                }
                return itemsVideo;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "EvenChristmasFunction() " + exception.Message, LogMode.Error, SourceThread.Player);
                return playListToShuffle;
            }
        }

        /// <summary>
        /// Replaces this playlist's contents with the other playlist's items in the same order. The
        /// PlayItem objects are shared, not copied, so flag changes made through one playlist show
        /// in the other. The existing list is cleared in place, and PlayIndex and the cached totals
        /// are left as they were.
        /// </summary>
        public void CopyPlaylist(int channelIndex, Playlist playlistToCopy)
        {
            try
            {
                Items.Clear();
                for (int index = 0; index < playlistToCopy.Items.Count; index++)
                {
                    PlayItem item = playlistToCopy.Items[index];
                    Items.Add(item);
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "CopyPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
            }

        }

        /// <summary>
        /// Orders items by BPM with some randomness: the list is sorted in place by the
        /// bpmDirection sorter, then each position's item is moved forward by a random 0 to
        /// shuffleDepth minus 1 places, or to the end when that would overrun. With shuffleDepth 3
        /// an item taken from position 5 is reinserted at 5, 6 or 7. A shuffleDepth of 0 or 1 keeps
        /// the sorted order, while a negative one makes Random.Next throw, which is logged and the
        /// list returned in whatever order it reached.
        /// </summary>
        public static List<PlayItem> BuildBpm(int channelIndex, List<PlayItem> playListToShuffle, int shuffleDepth, PlaylistSortType bpmDirection, int artistCollisionDepth, int trackCollisionDepth)
        {

            try
            {
                var arraySorter = new PlayItemSorter(bpmDirection);
                playListToShuffle.Sort(0, playListToShuffle.Count, arraySorter);

                var random = new Random();
                for (int i = 0; i < playListToShuffle.Count; i++)
                {
                    var trackToShuffleBy = random.Next(shuffleDepth);
                    var playItem1 = playListToShuffle[i];
                    playListToShuffle.Remove(playItem1);
                    if ((i + trackToShuffleBy) < playListToShuffle.Count)
                        playListToShuffle.Insert(i + trackToShuffleBy, playItem1);
                    else
                        playListToShuffle.Insert(playListToShuffle.Count, playItem1);
                }

                var refinedList = new List<PlayItem>();

                if ((artistCollisionDepth != 0) || (trackCollisionDepth != 0))
                {
                    for (int i = 0; i < playListToShuffle.Count; i++)
                    {
                        PlayItem itemToAdd = playListToShuffle[i];
                        if (CheckCollision(channelIndex, playListToShuffle, itemToAdd, artistCollisionDepth, trackCollisionDepth))
                        {
                            refinedList.Insert(refinedList.Count, itemToAdd);
                        }
                    }
                }

                // The filtered list is used only when it holds more entries than
                // trackCollisionDepth; when both depths are 0 no filtering runs, it stays empty,
                // and the jittered list is returned.
                if (refinedList.Count > trackCollisionDepth)
                    return refinedList;
                else
                    return playListToShuffle;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "BuildBPM() " + exception.Message, LogMode.Error, SourceThread.Player);
                return playListToShuffle;
            }

        }

        /// <summary>
        /// Sums DurationInSeconds as a double on every call, leaving the cached
        /// TotalTimeFromPlaylist untouched; on error it logs and returns 0.
        /// </summary>
        public double LengthInSeconds(int channelIndex)
        {
            try
            {
                double runLength = 0;

                for (int i = 0; i < Items.Count; i++)
                {
                    PlayItem playItem = Items[i];
                    runLength += playItem.DurationInSeconds;
                }
                return runLength;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LengthInSeconds() " + exception.Message, LogMode.Error, SourceThread.Player);
                return 0;
            }
        }

        /// <summary>
        /// Compares every Artist with the first item's, ignoring case via ToLower, and returns
        /// false on the first difference. An empty list returns true, and an exception such as one
        /// from a null Artist returns false.
        /// </summary>
        public bool IsSingleArtist()
        {
            try
            {
                string comparisonArtist = "";
                for (int index = 0; index < Items.Count; index++)
                {
                    PlayItem playItem = Items[index];
                    if (index == 0)
                        comparisonArtist = playItem.Artist;

                    if (comparisonArtist.ToLower() != playItem.Artist.ToLower())
                        return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps each artist's tracks together while randomising: the list is sorted in place by
        /// artist, split into runs of equal Artist, each run is passed to
        /// ListManipulation.Randomise with maxArtistDepth, the order of the runs is randomised too,
        /// and the runs are joined back into one list. Optional Christmas spreading is applied
        /// last. On error the input list is returned.
        /// </summary>
        public static List<PlayItem> FeaturedArtist(int channelIndex, List<PlayItem> playListToShuffle, bool evenChristmas, int maxArtistDepth)
        {
            try
            {
                var artistSorter = new PlayItemSorter(PlaylistSortType.Artist);
                playListToShuffle.Sort(0, playListToShuffle.Count, artistSorter);

                var tempPlaylist = new List<PlayItem>();
                var playlistsOfArtistTracks = new List<List<PlayItem>>();
                var playlistsOfArtistTracksRandomised = new List<List<PlayItem>>();

                var itemArtistTrackCollection = new List<PlayItem>();
                var itemFirstTrack = new PlayItem();

                foreach (var playItem in playListToShuffle)
                {
                    // A run starts whenever an item's Artist differs from the run's first item,
                    // which relies on the sort placing equal names side by side. Within a run, an
                    // item with the same Title as the run's first item is not added, so that title
                    // appears once in the run.
                    if (playItem.Artist != itemFirstTrack.Artist)
                    {
                        if (itemArtistTrackCollection.Count >= 1)
                            playlistsOfArtistTracks.Add(itemArtistTrackCollection);
                        itemArtistTrackCollection = new List<PlayItem>();
                        itemFirstTrack = playItem;
                        itemArtistTrackCollection.Add(playItem);
                    }
                    else if (playItem.Title != itemFirstTrack.Title)
                    itemArtistTrackCollection.Add(playItem);
                }
                // The last run is stored here because the loop only stores a run when the next
                // artist begins.
                if (itemArtistTrackCollection.Count >= 1)
                    playlistsOfArtistTracks.Add(itemArtistTrackCollection);

                foreach (var playlist in playlistsOfArtistTracks)
                {
                    playlistsOfArtistTracksRandomised.Add(ListManipulation.Randomise(playlist, maxArtistDepth));
                }

                playlistsOfArtistTracksRandomised = ListManipulation.Randomise(playlistsOfArtistTracksRandomised, 0);

                foreach (var trackList in playlistsOfArtistTracksRandomised)
                {
                    foreach (var trackItem in trackList)
                    {
                        tempPlaylist.Add(trackItem);
                    }
                }

                if (evenChristmas)
                    tempPlaylist = EvenChristmasFunction(channelIndex, tempPlaylist);

                return tempPlaylist;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "FeaturedArtist() " + exception.Message, LogMode.Error, SourceThread.Player);
                return playListToShuffle;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of checkItem against the list. A null list or the value "0"
        /// never matches; "0" is the Reference LoadPlayItemFromReader assigns when the REFERENCE
        /// column cannot be read, so such items are never treated as listed.
        /// </summary>
        public bool CheckExceptions(string[] exceptList, string checkItem)
        {
            if (exceptList == null)
                return false;

            if (checkItem == "0")
                return false;

            foreach (var exceptItem in exceptList)
            {
                if (exceptItem == checkItem)
                    return true;
            }

            return false;

        }

        #region Modifiers
        /// <summary>
        /// Each of the four modifiers sets Enabled and Favorite on the item at index and returns
        /// it; enabling clears Favorite. The changes live only in memory. An index outside the list
        /// is logged and answered with a new empty PlayItem that is not part of the playlist.
        /// </summary>
        public PlayItem EnableTrack(int channelIndex, int index)
        {
            try
            {
                PlayItem playItem = Items[index];
                playItem.Enabled = true;
                playItem.Favorite = false;
                this.Items.Remove(playItem);
                this.Items.Insert(index, playItem);
                return playItem;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "EnableTrack() " + exception.Message, LogMode.Error, SourceThread.Player);
                return new PlayItem();
            }
        }

        /// <summary>
        /// Disabling also clears Favorite, so a disabled track is never left marked as a favourite.
        /// </summary>
        public PlayItem DisableTrack(int channelIndex, int index)
        {
            try
            {
                var response = Items[index];
                response.Enabled = false;
                response.Favorite = false;
                this.Items.Remove(response);
                this.Items.Insert(index, response);
                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "DisableTrack() " + exception.Message, LogMode.Error, SourceThread.Player);
                return new PlayItem();
            }
        }

        /// <summary>
        /// A favourite is always enabled, so adding one re-enables a disabled track.
        /// </summary>
        public PlayItem FavoritesAdd(int channelIndex, int index)
        {
            try
            {
                var response = Items[index];
                response.Enabled = true;
                response.Favorite = true;
                this.Items.Remove(response);
                this.Items.Insert(index, response);
                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "FavoritesAdd() " + exception.Message, LogMode.Error, SourceThread.Player);
                return new PlayItem();
            }
        }

        /// <summary>
        /// Removing a favourite leaves the track enabled even if it was disabled before.
        /// </summary>
        public PlayItem FavoritesRemove(int channelIndex, int index)
        {
            try
            {
                var response = Items[index];
                response.Enabled = true;
                response.Favorite = false;
                this.Items.Remove(response);
                this.Items.Insert(index, response);
                return response;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "FavoritesRemove() " + exception.Message, LogMode.Error, SourceThread.Player);
                return new PlayItem();
            }
        }

        #endregion
        #region Database Content Loaders

        /// <summary>
        /// Records the profile settings on this instance and resets the cursor, but only collects
        /// TRACK_ID values as strings and leaves Items untouched. A null reader is logged and gives
        /// an empty list, while an exception gives null, so callers must handle both. The (int)
        /// cast requires the column value to be a boxed Int32; any other type ends in the catch.
        /// Disconnect runs in the finally block even on the early return.
        /// </summary>
        public List<string> LoadProfileTrackIds(int channelIndex, LocalDataBase database, int profileId, ProfileType profileTypeId, bool distinct, int playOrderId)
        {
            try
            {
                this.ProfileId = profileId;
                this.PlayOrderId = playOrderId;
                this.ProfileTypeId = profileTypeId;
                PlayIndex = -1;

                List<string> response = new List<string>();

                using (var reader = database.LoadPlaylist(this.ProfileId, this.ProfileTypeId, distinct, this.PlayOrderId))
                {
                    if (reader == null)
                    {
                        LogWriter.WriteLine(channelIndex, "NO PLAYLIST RECORDS", LogMode.Error, SourceThread.Player);
                        return response;
                    }

                    while (reader.Read())
                    {
                        response.Add(Convert.ToString((int)reader["TRACK_ID"]));
                    }

                    return response;
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
                return null;
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Same query and state changes as LoadProfileTrackIds, but returns each FILENAME without
        /// directory or extension, so "clip01.mp4" becomes "clip01".
        /// </summary>
        public List<string> LoadProfileRefIds(int channelIndex, LocalDataBase database, int profileId, ProfileType profileTypeId, bool distinct, int playOrderId)
        {
            try
            {
                ProfileId = profileId;
                PlayOrderId = playOrderId;
                ProfileTypeId = profileTypeId;
                PlayIndex = -1;

                List<string> response = new List<string>();

                using (var reader = database.LoadPlaylist(ProfileId, ProfileTypeId, distinct, PlayOrderId))
                {
                    if (reader == null)
                    {
                        LogWriter.WriteLine(channelIndex, "NO PLAYLIST RECORDS", LogMode.Error, SourceThread.Player);
                        return response;
                    }

                    while (reader.Read())
                    {
                        response.Add(Path.GetFileNameWithoutExtension((string)reader["FILENAME"]));
                    }

                    return response;
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
                return null;
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Builds one PlayItem from the current reader row. Each column is read in its own try, so
        /// a missing column, a DBNull or a value of another type leaves a fallback instead of
        /// aborting the row. Enabled and Favorite start from musicType, where Favorites sets
        /// Favorite and Exceptions clears Enabled, and a non-null disabled or favourite list then
        /// overrides them by looking up the item's Reference. INTERRUPT_KEY and PLAYTIME are read
        /// only when their flags are set; otherwise those fields keep their defaults.
        /// </summary>
        public PlayItem LoadPlayItemFromReader(SQLiteDataReader reader, MusicExceptionType musicType, string[] tracksDisabled, string[] tracksFavorite, 
            int fromProfileId, bool loadPlayTime, bool loadInterrupt)
        {
            var response = new PlayItem { Status = DownloadFileStatus.Undetermined.ToString() };

            try { response.TrackId = Convert.ToString((int)reader["TRACK_ID"]); } catch { response.TrackId = "0"; }
            try { response.Title = (string)reader["TITLE"]; } catch { response.Title = ""; }
            try { response.Artist = (string)reader["ARTIST"]; } catch { response.Artist = ""; }
            try { response.Genre1 = (string)reader["GENRE1"]; } catch { response.Genre1 = ""; }
            try { response.Era = Convert.ToInt32(reader["ERA"]); } catch { response.Era = 0; }
            try { response.DurationInSeconds = Convert.ToInt32(reader["DURATION"]); } catch { response.FileName = string.Empty; }
            try { response.Duration = TimeUtils.FormatToHourMinutesSeconds(Convert.ToDouble(response.DurationInSeconds), false); } catch { response.FileName = string.Empty; }
            try { response.Reference = (string)reader["REFERENCE"]; } catch { response.Reference = "0"; }
            try { response.ArtistId = Convert.ToInt32(reader["ARTIST_ID"]); } catch { response.ArtistId = 0; }
            try { response.Bpm = (int)reader["BPM"]; } catch { response.Bpm = 0; }
            try { response.StyleId = (int)reader["GENRE1_ID"]; } catch { response.StyleId = 0; }
            try { response.FileName = (string)reader["FILENAME"]; } catch { response.FileName = ""; }
            try { response.ServerPath = (string)reader["PATH"]; } catch { response.ServerPath = ""; }
            try { response.HasAudio = (bool)reader["HASAUDIO"]; } catch { response.HasAudio = false; }
            try { response.HasVideo = (bool)reader["HASVIDEO"]; } catch { response.HasVideo = false; }
            try { response.FileLength = Convert.ToInt64(reader["FILELENGTH"]); } catch { response.FileLength = 0; }
            try { response.BaseMediaType = Convert.ToInt32(reader["MEDIATYPE_ID"]); } catch { response.MediaType = 0; }

            try
            {
                if (loadInterrupt)
                    response.KeyboardInterupt = Convert.ToString(reader["INTERRUPT_KEY"]);
            }
            catch
            {
                response.KeyboardInterupt = "";
            }

            try
            {
                if (loadPlayTime)
                    response.PlayTimeInSeconds = Convert.ToInt32(reader["PLAYTIME"]);
            }
            catch
            {
                response.PlayTimeInSeconds = 0;
            }

            response.FromProfileId = fromProfileId;

            if (musicType == MusicExceptionType.Favorites)
                response.Favorite = true;

            if (musicType == MusicExceptionType.Exceptions)
                response.Enabled = false;
            else
                response.Enabled = true;

            // With musicType Exceptions and a non-null tracksDisabled that lacks the Reference,
            // Enabled ends up true, so the list outweighs the music type.
            if (tracksDisabled != null)
                response.Enabled = !CheckExceptions(tracksDisabled, response.Reference);

            if (tracksFavorite != null)
                response.Favorite = CheckExceptions(FavoritesList, response.Reference);

            return response;
        }

        /// <summary>
        /// Resolves a text file of references into play items without touching this playlist's
        /// Items, although PlayIndex is still reset to -1. The file is split on both CR and LF with
        /// empty entries removed, so CRLF and LF line endings give the same references. After the
        /// second row for one reference the loop stops, so at most two items come from each. A
        /// missing file yields an empty list. Unlike the other loaders, a database error is written
        /// to the console and rethrown.
        /// </summary>
        public List<PlayItem> LoadPlaylistFromReferenceFile(string fileName, LocalDataBase channelDatabase, MusicExceptionType musicType)
        {
            // The temporary Playlist needs RootDirectory to still exist, since its constructor
            // throws otherwise.
            var tempList = new Playlist(RootDirectory);
            PlayIndex = -1;

            if (File.Exists(fileName))
            {
                string[] references;
                using (var fileReader = new StreamReader(fileName))
                {
                    var fileContent = fileReader.ReadToEnd();
                    references = fileContent.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                }
                foreach (var reference in references)
                {
                    try
                    {

                        using (var reader = channelDatabase.LoadRecords(LocalDataBase.SqlSelectTracksByReference, reference))
                        {
                            if (reader != null)
                            {
                                int count = 0;
                                while (reader.Read())
                                {
                                    PlayItem playItem = LoadPlayItemFromReader(reader, musicType, null, null, 0, false, false);
                                    tempList.Add(playItem);
                                    count++;
                                    if (count > 1)
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception);
                        throw;
                    }
                    finally
                    {
                        // Disconnect runs once per reference, inside the loop, including when the
                        // lookup throws.
                        channelDatabase.Disconnect();
                    }
                }
            }
            return tempList.Items;
        }

        /// <summary>
        /// Reloads Items from a stored playlist by id, kept in ProfileId. Rows without a FileName
        /// are skipped and Index numbers only the kept rows, so they run 0, 1, 2 without gaps. The
        /// current ExceptionsList and FavoritesList are used as they are, without rereading them.
        /// When the reader is null the previous Items remain and only a log line is written. Only
        /// the average BPM is recomputed here.
        /// </summary>
        public void LoadPlaylist(int channelIndex, LocalDataBase database, int playlistId, bool loadPlayTime)
        {
            try
            {

                ProfileId = playlistId;

                PlayIndex = -1;

                using (var reader = database.LoadPlaylist(playlistId))
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();

                        int fileCount = 0;
                        while (reader.Read())
                        {
                            PlayItem playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, ProfileId, loadPlayTime, false);

                            if (!string.IsNullOrEmpty(playItem.FileName))
                            {
                                playItem.Index = fileCount;
                                fileCount++;
                                Items.Add(playItem);
                            };
                        }
                    }
                    else
                        LogWriter.WriteLine(channelIndex, "NO PLAYLIST RECORDS", LogMode.Error, SourceThread.Player);
                }
                CalculateAverageBpm(channelIndex);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Loads a profile's tracks. The channel's exception and favourite lists are reread first
        /// because LoadPlayItemFromReader consults them for every row. Rows without a FileName are
        /// dropped, Index numbers the kept rows, and shuffling, if requested, replaces Items with
        /// ShuffleArray's result. Afterwards average BPM, total time and TotalCount are refreshed
        /// from whatever Items holds, which is the previous list when the reader was null.
        /// </summary>
        public void LoadPlaylist(int channelIndex, LocalDataBase database, int profileId, bool shuffle, ProfileType profileTypeId, bool distinct, int artistCollisionDepth, int trackCollisionDepth, bool evenChristmas, int playOrderId, int insertRatioAudio)
        {
            try
            {
                ProfileId = profileId;
                PlayOrderId = playOrderId;
                ProfileTypeId = profileTypeId;

                PlayIndex = -1;

                var workerIo = new PlaylistIo(channelIndex, RootDirectory);
                ExceptionsList = workerIo.ReadChannelExceptions(channelIndex, MusicExceptionType.Exceptions);
                FavoritesList = workerIo.ReadChannelExceptions(channelIndex, MusicExceptionType.Favorites);

                using (var reader = database.LoadPlaylist(ProfileId, ProfileTypeId, distinct, PlayOrderId))
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();

                        int fileCount = 0;
                        while (reader.Read())
                        {
                            PlayItem playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, ProfileId, false, false);
                            if (!string.IsNullOrEmpty(playItem.FileName))
                            {
                                playItem.Index = fileCount;
                                fileCount++;
                                Items.Add(playItem);
                            }
                        }
                        // ShuffleArray empties the list passed to it, so its result must be
                        // assigned back to Items as done here.
                        if (shuffle)
                            Items = ShuffleArray(channelIndex, Items, artistCollisionDepth, trackCollisionDepth, evenChristmas, insertRatioAudio);

                    }
                    else
                        LogWriter.WriteLine(channelIndex, "NO PLAYLIST RECORDS", LogMode.Error, SourceThread.Player);
                }
                CalculateAverageBpm(channelIndex);
                CalculateTotalTime(channelIndex);
                TotalCount = Items.Count;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Loads the distinct adverts with PLAYTIME read, using whichever exception and favourite
        /// lists are currently set; a null reader keeps the previous Items.
        /// </summary>
        public void LoadAdvertsDistinct(int channelIndex, LocalDataBase database)
        {
            try
            {
                PlayIndex = -1;

                using (var reader = database.LoadDistinctAdverts())
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();

                        int fileCount = 0;
                        while (reader.Read())
                        {
                            PlayItem playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, 0, true, false);

                            if (!string.IsNullOrEmpty(playItem.FileName))
                            {
                                playItem.Index = fileCount;
                                fileCount++;
                                Items.Add(playItem);
                            }; 
                        }
                    }
                    else
                        LogWriter.WriteLine(channelIndex, "No adverts for distinct list", LogMode.Error, SourceThread.Player);
                }
                CalculateAverageBpm(channelIndex);
                TotalCount = Items.Count;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadAdvertsDistinct() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Loads type-1 interrupts with their INTERRUPT_KEY. Unlike most loaders, Items is emptied
        /// before the reader is checked, so a null reader leaves an empty list. Files whose name
        /// starts with a dot are skipped, and Index is not assigned.
        /// </summary>
        public void LoadInterrupts(int channelIndex, LocalDataBase database)
        {
            try
            {
                PlayIndex = -1;
                using (var reader = database.LoadRecords("SELECT LIBRARY.TRACK_ID, MEDIATYPE_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH, INTERRUPTS.INTERRUPT_KEY  FROM INTERRUPTS INNER JOIN LIBRARY ON (INTERRUPTS.ASSET_ID = LIBRARY.TRACK_ID) WHERE(INTERRUPTS.INTERRUPT_TYPE = 1) ", string.Empty))
                {
                    Items = new List<PlayItem>();

                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            var playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, 0, false, true);

                            if (!string.IsNullOrEmpty(playItem.FileName) && !playItem.FileName.StartsWith(".", StringComparison.Ordinal))
                                Items.Add(playItem);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadInterrupts() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Same shape as LoadInterrupts, for skins: Items is always replaced, dot-prefixed file
        /// names are skipped, and neither interrupt key nor play time is read.
        /// </summary>
        public void LoadSkins(int channelIndex, LocalDataBase database)
        {
            try
            {
                PlayIndex = -1;

                using (var reader = database.LoadRecords(LocalDataBase.SqlSelectSkins, string.Empty))
                {
                    Items = new List<PlayItem>();

                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            PlayItem playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, 0, false, false);

                            if (!string.IsNullOrEmpty(playItem.FileName) && !playItem.FileName.StartsWith(".", StringComparison.Ordinal))
                                Items.Add(playItem);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadSkins() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Loads library rows chosen by SelectionType, with Params as the query argument. A
        /// SelectionType the switch does not handle, such as None, leaves the reader null, so only
        /// the optional reset happens. With resetArray false the new rows are appended to the
        /// current Items. A row is added only when no item already in Items has the same TrackId,
        /// so repeated loads do not duplicate tracks.
        /// </summary>
        public void LoadPlaylist(int channelIndex, string Params, bool resetArray, LocalDataBase database)
        {
            SQLiteDataReader reader = null;

            try
            {
                this.PlayIndex = -1;

                var workerIo = new PlaylistIo(channelIndex, RootDirectory);
                ExceptionsList = workerIo.ReadChannelExceptions(channelIndex, MusicExceptionType.Exceptions);
                FavoritesList = workerIo.ReadChannelExceptions(channelIndex, MusicExceptionType.Favorites);

                switch (SelectionType)
                {
                    case PlaylistQueryType.Skin:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectSkins, Params);
                        break;
                    case PlaylistQueryType.Artist:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectFromLibraryByArtist, Params);
                        break;
                    case PlaylistQueryType.Title:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectFromLibraryByTitle, Params);
                        break;
                    case PlaylistQueryType.Genre:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectGenre, Params);
                        break;
                    case PlaylistQueryType.Era:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectEra, Params);
                        break;
                    case PlaylistQueryType.EraBasic:
                        // EraBasic turns the start of a decade into a range: for Params 2350 the
                        // upper bound is "235" plus "9", that is 2359. Params shorter than three
                        // characters makes Substring throw, which the catch logs.
                        reader = database.LoadRecords(LocalDataBase.SqlSelectEraFromTo, Params, Params.Substring(0, 3) + "9");
                        break;
                    case PlaylistQueryType.BpmBasic:
                        int bpmFrom, bpmTo;
                        // Bpm.ConvertStringToBpm splits Params into bpmFrom and bpmTo, and both
                        // bounds reach the query as strings.
                        Bpm.ConvertStringToBpm(Params, out bpmFrom, out bpmTo);
                        reader = database.LoadRecords(LocalDataBase.SqlSelectBpmsFromTo, bpmFrom.ToString(), bpmTo.ToString());
                        break;
                    case PlaylistQueryType.Bpm:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectBpms, Params);
                        break;
                    case PlaylistQueryType.All:
                        reader = database.LoadRecords(LocalDataBase.SqlSelectFileNamesFromLibrary);
                        break;
                }
                if (resetArray)
                    Items = new List<PlayItem>();

                if (reader != null)
                {
                    int fileCount = 0;
                    while (reader.Read())
                    {
                        PlayItem playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, 0, false, false);
                        if (!string.IsNullOrEmpty(playItem.FileName))
                        {
                            playItem.Index = fileCount;
                            fileCount++;
                            // duplicate check
                            bool duplicate = true;
                            foreach (var playItemIndex in Items)
                            {
                                if (playItemIndex.TrackId == playItem.TrackId)
                                    duplicate = false;
                            }

                            if (duplicate)
                                Items.Add(playItem);
                        }
                    }
                }

                CalculateAverageBpm(channelIndex);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }
        #endregion
        #region Download List Content Loaders
        
        /// <summary>
        /// Delegates building Items to a PlaylistGenerator: generationMode 1 uses GenerateState and
        /// any other value uses Generate, and in both cases the generator's DailyPlaylist is copied
        /// here. Only the total time is recomputed. PlayIndex is reset in the finally block, so the
        /// cursor restarts at -1 even when generation fails.
        /// </summary>
        public void LoadPlaylist(int channelIndex, int generationMode, LocalDataBase database, int profileId, bool shuffle, 
            ProfileType profileTypeId, bool distinct, int artistCollisionDepth, int trackCollisionDepth,
            bool evenChristmas, string playOrder, int bpmDirection, bool featuredArtist, int featuredArtistMax, 
            ref PlayHistory playback, int insertRatioAudio, string mediaPath, int playlistDuration)
        {
            try
            {
                ProfileId = profileId;
                ProfileTypeId = profileTypeId;

                var generator = new PlaylistGenerator(channelIndex, RootDirectory);
                if (generationMode == 1)
                {
                    this.Items = generator.GenerateState(channelIndex, database, ProfileId, shuffle, ProfileTypeId, distinct, artistCollisionDepth, trackCollisionDepth, evenChristmas, playOrder, bpmDirection, playback, featuredArtist, featuredArtistMax, insertRatioAudio, mediaPath, playlistDuration);
                    DailyPlaylist = generator.DailyPlaylist;
                } else
                {
                    this.Items = generator.Generate(channelIndex, database, ProfileId, shuffle, ProfileTypeId, distinct, artistCollisionDepth, trackCollisionDepth, evenChristmas, playOrder, bpmDirection, playback, featuredArtist, featuredArtistMax, insertRatioAudio, mediaPath, playlistDuration);
                    DailyPlaylist = generator.DailyPlaylist;
                }

                CalculateTotalTime(channelIndex);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadPlaylist() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                PlayIndex = -1;
            }
        }

        /// <summary>
        /// Loads the library into Items and builds DownloadItems in step, one TrackInfo per kept
        /// item with ServerPath and FileName joined by a forward slash, plus its length, style and
        /// base media type. Rows without a file name go to neither list and only print a console
        /// line, so both lists stay aligned one-to-one in order.
        /// </summary>
        public void Load(int channelIndex, LocalDataBase database, bool loadAdverts)
        {
            try
            {
                PlayIndex = -1;

                using (var reader = database.LoadLibrary(loadAdverts))
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();
                        DownloadItems = new List<TrackInfo>();

                        int fileCount = 0;
                        while (reader.Read())
                        {
                            PlayItem playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, 0, false, false);
                            if (!string.IsNullOrEmpty(playItem.FileName))
                            {
                                playItem.Index = fileCount;
                                fileCount++;
                                Items.Add(playItem);
                                // add to the download manager
                                var downloadItem = new TrackInfo
                                                       {
                                                           FileName = playItem.ServerPath + "/" + playItem.FileName,
                                                           Length = playItem.FileLength,
                                                           StyleId = playItem.StyleId,
                                                           BaseMediaType = playItem.BaseMediaType
                                                       };
                                DownloadItems.Add(downloadItem);
                            }
                            else
                            {
                                Console.WriteLine("TRACK IGNORED!!! ");
                            };
                        }
                    }
                }
                CalculateAverageBpm(channelIndex);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "Load() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Same as the library load but over all event tracks; each TrackInfo carries PlaylistId
        /// from the item's FromProfileId in place of a base media type, and the average BPM is not
        /// recomputed.
        /// </summary>
        public void Load(int channelIndex, LocalDataBase database)
        {
            try
            {
                PlayIndex = -1;

                using (var reader = database.LoadAllEventTracks())
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();
                        DownloadItems = new List<TrackInfo>();

                        int fileCount = 0;
                        while (reader.Read())
                        {
                            var playItem = LoadPlayItemFromReader(reader, MusicExceptionType.Normal, ExceptionsList, FavoritesList, 0, false, false);
                            if (!string.IsNullOrEmpty(playItem.FileName))
                            {
                                playItem.Index = fileCount;
                                fileCount++;
                                Items.Add(playItem);
                                // add to the download manager
                                var downloadItem = new TrackInfo
                                {
                                    FileName = playItem.ServerPath + "/" + playItem.FileName,
                                    Length = playItem.FileLength,
                                    StyleId = playItem.StyleId,
                                    PlaylistId = playItem.FromProfileId
                                };
                                DownloadItems.Add(downloadItem);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "Load() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }
        /// <summary>
        /// Builds only DownloadItems, straight from the reader columns without per-column
        /// fallbacks; Items is replaced by an empty list and PlayIndex is not touched. A row with a
        /// missing or null column ends the whole loop in the catch, keeping the entries added so
        /// far.
        /// </summary>
        public void LoadDownloads(int channelIndex, LocalDataBase database, bool loadAdverts)
        {
            try
            {
                using (var reader = database.LoadLibrary(loadAdverts))
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();
                        DownloadItems = new List<TrackInfo>();
                        while (reader.Read())
                        {
                            // add to the download manager
                            var downloadItem = new TrackInfo
                            {
                                FileName = Convert.ToString(reader["PATH"] + "/" + (string)reader["FILENAME"]),
                                Length = Convert.ToInt64(reader["FILELENGTH"]),
                                StyleId = Convert.ToInt32(reader["GENRE1_ID"]),
                            };
                            DownloadItems.Add(downloadItem);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "Load() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }
        #endregion

        /// <summary>
        /// Loads the adverts valid today into Items. Required schedule columns are cast directly,
        /// so a bad value in any row ends the loop in the catch and keeps the adverts already
        /// added, while optional columns fall back on their own. An advert is kept when
        /// TimeUtils.ValidToday accepts its weekday flags and today lies within ValidFrom to
        /// ValidTo; the time of day is not checked here.
        /// </summary>
        public void LoadAdverts(int channelIndex, LocalDataBase database)
        {
            try
            {
                PlayIndex = -1;
                using (var reader = database.LoadAdverts())
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();

                        while (reader.Read())
                        {
                            var advert = new PlayItem { Artist = "ADVERT" };
                            try { advert.Title = (string)reader["TITLE"]; } catch { advert.Title = "CLIENT TITLE"; }
                            // Details from the Schedule table in the event
                            advert.ScheduleId = (int)reader["SCHEDULE_ID"];
                            advert.ValidFrom = (DateTime)reader["VALIDFROM"];
                            advert.ValidTo = (DateTime)reader["VALIDTO"];
                            advert.PlayTimeInSeconds = (int)reader["PLAYTIME"];
                            try { advert.TrackId = Convert.ToString((int)reader["TRACK_ID"]); } catch { }
                            try { advert.DurationInSeconds = Convert.ToInt32(reader["DURATION"]); } catch { }
                            try { advert.Duration = TimeUtils.FormatToHourMinutesSeconds(Convert.ToDouble(reader["DURATION"]), false); } catch { }
                            advert.PlayTime24Hrs = TimeUtils.FormatToHourMinutesSeconds((Convert.ToDouble(advert.PlayTimeInSeconds)), false);
                            advert.FileName = (string)reader["FILENAME"];
                            advert.Timed = (bool)reader["TIMED"];
                            advert.ValidMonday = (bool)reader["VALIDMONDAY"];
                            advert.ValidTuesday = (bool)reader["VALIDTUESDAY"];
                            advert.ValidWednesday = (bool)reader["VALIDWEDNESDAY"];
                            advert.ValidThursday = (bool)reader["VALIDTHURSDAY"];
                            advert.ValidFriday = (bool)reader["VALIDFRIDAY"];
                            advert.ValidSaturday = (bool)reader["VALIDSATURDAY"];
                            advert.ValidSunday = (bool)reader["VALIDSUNDAY"];
                            advert.HasAudio = (bool)reader["HASAUDIO"];
                            advert.HasVideo = (bool)reader["HASVIDEO"];
                            advert.Status = DownloadFileStatus.Undetermined.ToString();
                            advert.IsAdvert = true;
                            advert.Enabled = true;
                            try { advert.FileLength = Convert.ToInt64(reader["FILELENGTH"]); }
                            catch { advert.FileLength = 0; }
                            try { advert.ServerPath = (string)reader["PATH"]; } catch { advert.ServerPath = ""; }
                            try { advert.KeyboardInterupt = Convert.ToString(reader["INTERRUPT"]); } catch { advert.KeyboardInterupt = ""; }

                            // check valid time

                            if (TimeUtils.ValidToday(advert.ValidMonday, advert.ValidTuesday,
                                advert.ValidWednesday, advert.ValidThursday, advert.ValidFriday, advert.ValidSaturday,
                                advert.ValidSunday))
                            {
                                // Each date becomes the integer formed by the year followed by the
                                // three-digit day of the year, so day 5 of year Y becomes Y005 and
                                // plain integer comparison orders the dates. Both ends of the
                                // window are inclusive.
                                int validFromCheck = Convert.ToInt32(advert.ValidFrom.Year + string.Format("{0:000}", advert.ValidFrom.DayOfYear));
                                int validToCheck = Convert.ToInt32(advert.ValidTo.Year + string.Format("{0:000}", advert.ValidTo.DayOfYear));
                                int nowCheck = Convert.ToInt32(DateTime.Now.Year + string.Format("{0:000}", DateTime.Now.DayOfYear));

                                if ((nowCheck >= validFromCheck) && (nowCheck <= validToCheck))
                                    Items.Add(advert);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadAdverts() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }

        /// <summary>
        /// Loads non-music items labelled as images, with Title set to the upper-cased file name.
        /// TRACK_ID is cast to string, so the column must hold text; any cast failure ends the loop
        /// in the catch, keeping the rows read so far. Duration fields are optional and keep their
        /// defaults when unreadable.
        /// </summary>
        public void LoadNonMusic(int channelIndex, LocalDataBase database)
        {
            try
            {
                PlayIndex = -1;
                using (var reader = database.LoadNonMusic())
                {
                    if (reader != null)
                    {
                        Items = new List<PlayItem>();

                        while (reader.Read())
                        {
                            var LiveTrack = new PlayItem
                            {
                                TrackId = (string)reader["TRACK_ID"],
                                Artist = "IMAGE",
                                Title = Convert.ToString((string)reader["FILENAME"]).ToUpper()
                            };
                            try { LiveTrack.DurationInSeconds = Convert.ToInt32(reader["DURATION"]); }
                            catch { }
                            try { LiveTrack.Duration = TimeUtils.FormatToHourMinutesSeconds(Convert.ToDouble(reader["DURATION"]), false); }
                            catch { }
                            LiveTrack.FileName = (string)reader["FILENAME"];

                            Items.Add(LiveTrack);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadNonMusic() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }


        /// <summary>
        /// Loads the visuals scheduled for profileId and valid today, using the same weekday and
        /// date-window checks as LoadAdverts. A profileId of 0 returns at once with Items empty,
        /// though Disconnect still runs in the finally block. Enabled is derived from the current
        /// ExceptionsList, and HasVideo defaults to true when its column cannot be read.
        /// </summary>
        public void LoadVisuals(int channelIndex, LocalDataBase database, ProfileType visualType, bool shuffle, int profileId)
        {
            try
            {
                bool shuffleVisuals = false;
                Items = new List<PlayItem>();
                PlayIndex = -1;

                if (profileId == 0)
                    return;

                using (var reader = database.LoadVisuals(visualType, profileId))
                {
                    if (reader != null)
                    {

                        while (reader.Read())
                        {
                            // The SHUFFLE flag is read on every row, so the value on the last row
                            // read decides whether the list is shuffled.
                            shuffleVisuals = (bool)reader["SHUFFLE"];
                            var visuals = new PlayItem
                                              {
                                                  IsParent = false,
                                                  IsVisual = true,
                                                  TrackId = Convert.ToString(reader["TRACK_ID"]),
                                                  Artist = "VISUAL",

                                              };
                            try { visuals.Reference = reader["TRACK_ID"].ToString(); } catch { visuals.Reference = "0"; }
                            try { visuals.Title = Convert.ToString((string)reader["TITLE"]); } catch { visuals.Title = ""; }
                            visuals.ScheduleId = (int)reader["SCHEDULE_ID"];
                            visuals.ValidFrom = (DateTime)reader["VALIDFROM"];
                            visuals.ValidTo = (DateTime)reader["VALIDTO"];
                            visuals.PlayTimeInSeconds = (int)reader["PLAYTIME"];
                            visuals.PlayTime24Hrs = TimeUtils.FormatToHourMinutesSeconds((Convert.ToDouble(visuals.PlayTimeInSeconds)), false);
                            try { visuals.DurationInSeconds = Convert.ToInt32(reader["DURATION"]); } catch { }
                            try { visuals.Duration = TimeUtils.FormatToHourMinutesSeconds(Convert.ToDouble(reader["DURATION"]), false); } catch { }
                            visuals.FileName = (string)reader["FILENAME"];
                            visuals.Timed = (bool)reader["TIMED"];
                            visuals.ValidMonday = (bool)reader["VALIDMONDAY"];
                            visuals.ValidTuesday = (bool)reader["VALIDTUESDAY"];
                            visuals.ValidWednesday = (bool)reader["VALIDWEDNESDAY"];
                            visuals.ValidThursday = (bool)reader["VALIDTHURSDAY"];
                            visuals.ValidFriday = (bool)reader["VALIDFRIDAY"];
                            visuals.ValidSaturday = (bool)reader["VALIDSATURDAY"];
                            visuals.ValidSunday = (bool)reader["VALIDSUNDAY"];
                            visuals.Status = DownloadFileStatus.Undetermined.ToString();
                            visuals.IsAdvert = true;
                            visuals.Enabled = CheckExceptions(ExceptionsList, visuals.Reference) == false;
                            try { visuals.HasAudio = (bool)reader["HASAUDIO"]; } catch { visuals.HasAudio = false; }
                            try { visuals.HasVideo = (bool)reader["HASVIDEO"]; } catch { visuals.HasVideo = true; }
                            try { visuals.FileLength = Convert.ToInt64(reader["FILELENGTH"]); } catch { visuals.FileLength = 0L; }
                            try { visuals.ServerPath = (string)reader["PATH"]; } catch { visuals.ServerPath = ""; ; }

                            if (TimeUtils.ValidToday(visuals.ValidMonday, visuals.ValidTuesday,
                                visuals.ValidWednesday, visuals.ValidThursday, visuals.ValidFriday, visuals.ValidSaturday,
                                visuals.ValidSunday))
                            {
                                int validFromCheck = Convert.ToInt32(visuals.ValidFrom.Year + string.Format("{0:000}", visuals.ValidFrom.DayOfYear));
                                int validToCheck = Convert.ToInt32(visuals.ValidTo.Year + string.Format("{0:000}", visuals.ValidTo.DayOfYear));
                                int nowCheck = Convert.ToInt32(DateTime.Now.Year + string.Format("{0:000}", DateTime.Now.DayOfYear));

                                if ((nowCheck >= validFromCheck) && (nowCheck <= validToCheck))
                                    Items.Add(visuals);
                            }
                        }
                    }

                    // Shuffles with both collision depths at 0 and no Christmas or audio
                    // interleaving, so only a random order is applied.
                    if (shuffleVisuals)
                        Items = ShuffleArray(channelIndex, Items, 0, 0, false, 0);

                }
                CalculateTotalTime(channelIndex);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(channelIndex, "LoadVisuals() " + exception.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
        }
    }
}
