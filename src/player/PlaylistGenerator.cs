/*
 * Builds the ordered list of PlayItems a channel will play, first trying today's daily timed
 * playlist and, when that is absent or has a missing media file, generating one from the profile's
 * sub-playlists. Generate does all the work in one method and reads collision depths from its
 * parameters. GenerateState splits the same steps into helpers: LoadTimedPlaylist,
 * LoadDistinctOrder, LoadState (per-channel state files or the database), GenerateTimeSlot,
 * SaveState and LoadExtraOrdering. These helpers share the two collision depth fields, so
 * LoadState must run before GenerateTimeSlot and LoadExtraOrdering read them. Both generators
 * rotate through a comma-separated play order, drawing random tracks that pass history and
 * collision checks until a duration target is met, and fall back to a plain shuffled load on
 * deadlock. QueryPlaylist and the Valid methods filter an existing list by selected styles, BPM
 * bands and eras.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;

using com.torrino.common;
using com.torrino.database;

namespace com.torrino.player
{
    public class PlaylistGenerator
    {
        /// <summary>
        /// A profile order of "0" or "" means no play order, and Generate then loads a single
        /// playlist with play order 0.
        /// </summary>
        private const string NullProfileOrder = "0";
        private const string EmptyProfileOrder = "";

        /// <summary>
        /// Picks tried from one sub-list in one turn before the turn counts as a deadlock. Thirty
        /// rejected picks in a row add one to the deadlock count.
        /// </summary>
        private const int MaxDeadlockCount = 30;

        /// <summary>
        /// Artist and track depths read by GenerateTimeSlot and LoadExtraOrdering. The
        /// four-argument constructor sets them, GenerateState sets them from its arguments, and
        /// LoadState then overwrites them from database counts. Generate ignores these fields and
        /// uses its own parameters.
        /// </summary>
        int _artistCollisionDepth = 0;
        int _trackCollisionDepth = 0;

        public enum PlaylistGeneratorMode
        {
            Default,
            RetainPreviousState
        }

        /// <summary>
        /// Random draws a random index from the sub-list, and RoundRobin always takes index 0.
        /// Generate fixes its local selection to Random.
        /// </summary>
        public enum SelectionType
        {
            Random,
            RoundRobin,
        }


        /// <summary>
        /// Leaves both collision depth fields at 0 and makes sure the per-channel state directory
        /// exists.
        /// </summary>
        public PlaylistGenerator(int channelIndex, string rootDirectory)
        {
            RootDirectory = rootDirectory;
            DailyPlaylist = false;

            CreateStateDirectory(channelIndex, rootDirectory);

        }

        /// <summary>
        /// Same as the two-argument constructor, but also seeds the shared collision depth fields.
        /// </summary>
        public PlaylistGenerator(int channelIndex, string rootDirectory, int artistCollision, int trackCollision)
        {
            RootDirectory = rootDirectory;
            DailyPlaylist = false;
            _artistCollisionDepth = artistCollision;
            _trackCollisionDepth = trackCollision;

            CreateStateDirectory(channelIndex,rootDirectory);

        }

        public string RootDirectory { get; set; }

        public bool DailyPlaylist { get; set; }

        /// <summary>
        /// Creates RootDirectory/DIRECTORY_PLG/channelIndex, parent first. ClearState lists this
        /// folder, and SaveState and LoadState name their files under DIRECTORY_PLG.
        /// </summary>
        private void CreateStateDirectory(int channelIndex, string rootDirectory)
        {

            if (!Directory.Exists(System.IO.Path.Combine(rootDirectory, GLOBAL.DIRECTORY_PLG)))
            {
                Directory.CreateDirectory(System.IO.Path.Combine(rootDirectory, GLOBAL.DIRECTORY_PLG));
            }
            if (!Directory.Exists(System.IO.Path.Combine(rootDirectory, GLOBAL.DIRECTORY_PLG, channelIndex.ToString())))
            {
                Directory.CreateDirectory(System.IO.Path.Combine(rootDirectory, GLOBAL.DIRECTORY_PLG, channelIndex.ToString()));
            }

        }

        /// <summary>
        /// Tries today's daily playlist first, then builds from the profile: a single load when
        /// there is no play order, otherwise the rotating random draw. It then applies BPM ordering
        /// and featured-artist mixing, and falls back to a plain shuffled load if the result is
        /// empty. Sets DailyPlaylist to tell callers which path produced the list.
        /// </summary>
        public List<PlayItem> Generate(int channelIndex, LocalDataBase database, int profileId, bool shuffle, ProfileType profileTypeId, bool distinct, int artistCollisionDepth, int trackCollisionDepth, bool evenChristmas, string profileOrder, int bpmDirection, PlayHistory playBack, bool featuredArtist, int featuredArtistMax,  int insertRatioAudio, string mediaPath, int playlistDuration)
        {

            List<PlayItem> resultList = new List<PlayItem>();
            // Set once and never reassigned here, so only the Random branch of the selection
            // switch runs from this method.
            PlaylistGenerator.SelectionType selection = PlaylistGenerator.SelectionType.Random;

            LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Settings(ChannelIndex " + channelIndex +
                ",ProfileId " + profileId +
              ",Shuffle " + shuffle.ToString() +
              ",ProfileType_Id " + profileTypeId +
              ",Distinct " + distinct.ToString() +
              ",ArtistCollisionDepth " + artistCollisionDepth +
              ",TrackCollisionDepth " + trackCollisionDepth +
              ",EvenChristmas " + evenChristmas.ToString() +
              ",SelectionType " + selection, LogMode.Information, SourceThread.Player);


            //Check for time table , if it exists, load and finish
            //=============================================
            try
            {
                // Today's date is formatted day/month/year for the lookup. An id of 0 or less
                // means there is no daily playlist.
                int dailyPlaylistId = database.DailyPlaylistId(LocalDataBase.SqlSelectDailyPlaylistId, DateTime.Now.ToString("dd/MM/yyyy"));

                if (dailyPlaylistId > 0)
                {
                    Playlist dailyPlaylist = new Playlist(RootDirectory);

                    dailyPlaylist.LoadPlaylist(channelIndex, database, dailyPlaylistId, true);

                    resultList = dailyPlaylist.Items;

                    bool missingFile = false;

                    // A single missing media file rejects the whole daily list, and generation
                    // continues from the profile.
                    foreach (PlayItem item in resultList)
                    {
                        if (!System.IO.File.Exists(item.LongFileName(mediaPath)))
                        {
                            LogWriter.WriteLine(channelIndex, "Generate() Daily Playlist has missing tracks, default to profile.", LogMode.Warning, SourceThread.Player);
                            missingFile = true;
                            DailyPlaylist = false;
                            break;
                        }
                    }

                    // An empty daily list is also rejected, even when no file is missing.
                    if ((!missingFile) && (resultList.Count >= 1))
                    {
                        LogWriter.WriteLine(channelIndex, "Generate() Daily Playlist has overriden profile.", LogMode.Information, SourceThread.Player);
                        //Exit on timed playlist
                        DailyPlaylist = true;
                        return resultList;
                    }
                }
            }
            catch (Exception dailyEx)
            {
                // Any failure in the daily lookup is logged and swallowed, so profile generation
                // still runs.
                LogWriter.WriteLine(channelIndex, "Generate() Daily Playlist Failed. " + dailyEx.Message, LogMode.Error, SourceThread.Player);

            }

            // Resets the flag and drops any daily items left from a rejected daily list before
            // profile generation starts.
            DailyPlaylist = false;
            resultList = new List<PlayItem>();

            //=============================================
            if ((profileOrder == PlaylistGenerator.NullProfileOrder) || (profileOrder == PlaylistGenerator.EmptyProfileOrder))
            {
                try
                {
                    LogWriter.WriteLine(channelIndex, "PlaylistGeneration() No PlayOrder, defaulting to normal generation", LogMode.Information, SourceThread.Player);

                    Playlist normalPlaylist = new Playlist(RootDirectory);

                    // Play order 0 with the caller's collision depths loads the whole profile as
                    // one list.
                    normalPlaylist.LoadPlaylist(channelIndex, database, profileId, shuffle, profileTypeId, distinct, artistCollisionDepth, trackCollisionDepth, evenChristmas, 0, insertRatioAudio);

                    try
                    {
                        for (int index = 0; index < normalPlaylist.Items.Count; index++)
                        {
                            PlayItem item = normalPlaylist.Items[index];
                            bool addStatus = true;

                            // resultList stays empty during this loop, so each item is checked
                            // against history whenever history holds at least one item. A false
                            // return from playBack.Add drops the item.
                            if (resultList.Count < playBack.Items.Count)
                            {
                                string statusText;
                                addStatus = playBack.Add(item, trackCollisionDepth, artistCollisionDepth, true, false, featuredArtist, 0, 0, out statusText);
                            }

                            //If collision is false remove from playlist, enables refilling of playlist
                            if (addStatus == false)
                            {
                                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Removing Track on Current Collision Detection, " + item.Artist + " - " + item.Title, LogMode.Information, SourceThread.Player);
                                normalPlaylist.Items.RemoveAt(index);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Problem removing collision tracks " + ex, LogMode.Information, SourceThread.Player);

                    }

                    resultList = normalPlaylist.Items;

                    //if result is now less than collision then remove collsion from detection
                    if ((resultList.Count <= artistCollisionDepth) || (resultList.Count <= trackCollisionDepth))
                    {
                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Result is less than artist or track collision " + resultList.Count, LogMode.Information, SourceThread.Player);
                        normalPlaylist.LoadPlaylist(channelIndex, database, profileId, shuffle, profileTypeId, distinct, 0, 0, evenChristmas, 0, insertRatioAudio);
                        resultList = normalPlaylist.Items;
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Problem Generating Normal Playlist " + ex, LogMode.Information, SourceThread.Player);
                }
            }
            else
            {
                try
                {
                    //Generates randomly across all available playlists
                    //THIS ASSUMES A VALID PLAYORDER IS USED
                    //==========================================================

                    ArrayList distinctList = new ArrayList();

                    // Empty entries are kept by this Split. The distinct copy loads each id once,
                    // while playOrder keeps repeats for the rotation; "3,4,3" loads 3 and 4 and
                    // visits 3, 4, 3.
                    string[] playOrder = profileOrder.Split(',');

                    foreach (String playItem in playOrder)
                    {
                        if (!distinctList.Contains(playItem))
                        {
                            distinctList.Add(playItem);
                        }
                    }

                    ArrayList playLists = new ArrayList();

                    foreach (String playItem in distinctList)
                    {
                        Playlist playList = new Playlist(RootDirectory);

                        // Each sub-list loads as Music with both depths at 0 and Christmas
                        // handling off, keyed by its play order id.
                        playList.LoadPlaylist(channelIndex, database, profileId, shuffle, ProfileType.Music, distinct, 0, 0, false, Convert.ToInt32(playItem), insertRatioAudio);

                        //remove table track count constricitons
                        if (Convert.ToInt16(playItem) > 1)
                        {
                            if (playList.Count <= trackCollisionDepth)
                            {
                                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Track collision exceeds playlist", LogMode.Warning, SourceThread.Player);

                                //track collision set to smaller size					
                                trackCollisionDepth = playList.Count - 1;
                            }

                            if (playList.Count <= artistCollisionDepth)
                            {
                                //artist collision switched off
                                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Artist collision exceeds playlist", LogMode.Warning, SourceThread.Player);
                                artistCollisionDepth = 0;
                            }
                        }

                        LogWriter.WriteLine(channelIndex, "Sub Playlist " + playItem + " has " + playList.Count + " items loaded", LogMode.Information, SourceThread.Player);

                        playLists.Add(playList);
                    }



                    LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Settings(ChannelIndex " + channelIndex +
                                ",ProfileId " + profileId +
                              ",Shuffle " + shuffle.ToString() +
                              ",ProfileType_Id " + profileTypeId +
                              ",Distinct " + distinct.ToString() +
                              ",ArtistCollisionDepth " + artistCollisionDepth +
                              ",TrackCollisionDepth " + trackCollisionDepth +
                              ",EvenChristmas " + evenChristmas.ToString() +
                              ",SelectionType " + selection, LogMode.Information, SourceThread.Player);


                    // 86400 seconds is 24 hours. Any nonzero playlistDuration, in seconds,
                    // replaces it.
                    int playlistGenerationDuration = 86400;

                    if (playlistDuration != 0)
                    {
                        playlistGenerationDuration = playlistDuration;
                    }

                    int duration = 0;
                    int currentOrder = 0;
                    int deadlockCount = 0;

                    //Random mode
                    //=======================================================
                    #region RandomPlaylistGenerator
                    Random r = new Random();
                    bool finished = false;
                    int insertIndex = 0;

                    // Each pass takes the next entry of playOrder, serves the sub-list whose
                    // PlayOrderId matches it, then checks the three end conditions.
                    while (!(finished))
                    {
                        //Iterate on each playlist about random position, add song, add start time and remove song

                        string nextOrder = playOrder[currentOrder];

                        for (int index2 = 0; index2 < playLists.Count; index2++)
                        {
                            
                            // Matches the sub-list by comparing its PlayOrderId as text with the
                            // play order entry.
                            if ((playLists[index2] as Playlist).PlayOrderId.ToString() == nextOrder)
                            {
                                PlayItem newItem = null;
                                int currentIndex = 0;

                                int songcount = 0;
                                // Each rejected pick is removed from the sub-list and the loop
                                // retries. A successful pick breaks out, so songcount reaches
                                // MaxDeadlockCount only after 30 rejections.
                                for (songcount = 0; songcount < PlaylistGenerator.MaxDeadlockCount; songcount++)
                                {
                                    //Reload playlist if zero
                                    if ((playLists[index2] as Playlist).Items.Count == 0)
                                    {
                                        (playLists[index2] as Playlist).LoadPlaylist(channelIndex, database, (playLists[index2] as Playlist).ProfileId, shuffle, ProfileType.Music, distinct, artistCollisionDepth, trackCollisionDepth, false, (playLists[index2] as Playlist).PlayOrderId, insertRatioAudio);
                                    }

                                    // With Random, currentIndex is drawn from the sub-list's
                                    // current count, which shrinks as picks are removed.
                                    switch (selection)
                                    {
                                        case SelectionType.Random:
                                            currentIndex = r.Next((playLists[index2] as Playlist).Items.Count);
                                            newItem = (playLists[index2] as Playlist).Items[currentIndex];
                                            break;

                                        case SelectionType.RoundRobin:
                                            currentIndex = 0;
                                            newItem = (playLists[index2] as Playlist).Items[currentIndex];
                                            break;
                                    }

                                    //Pass checkCollision as true to force collision detection against the generator
                                    bool addStatus = true;

                                    // The history check applies only while the result is shorter
                                    // than the history. Once it is longer, only CheckCollision
                                    // against the result decides.
                                    if (resultList.Count < playBack.Items.Count)
                                    {
                                        string statusText;
                                        addStatus = playBack.Add(newItem, trackCollisionDepth, artistCollisionDepth, true, false, featuredArtist, 0, 0, out statusText);
                                    }


                                    if (addStatus == true)
                                    {
                                        //=================================================

                                        if (Playlist.CheckCollision(channelIndex,resultList, newItem, artistCollisionDepth, trackCollisionDepth) == true)
                                        {
                                            // Index records the 0-based position in the result,
                                            // counted only over accepted tracks.
                                            newItem.Index = insertIndex;
                                            insertIndex += 1;

                                            resultList.Add(newItem);
                                            duration += newItem.DurationInSeconds;

                                            (playLists[index2] as Playlist).Items.RemoveAt(currentIndex);

                                            break; // break if added to result
                                        }
                                        else
                                        {
                                            LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Removing Track on Playlist Collision Detection, " + newItem.Artist + " - " + newItem.Title, LogMode.Warning, SourceThread.Player);
                                        }
                                    }
                                    else
                                    {
                                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Removing Track on Current Collision Detection, " + newItem.Artist + " - " + newItem.Title, LogMode.Warning, SourceThread.Player);
                                    }

                                    //Remove on fail to add
                                    (playLists[index2] as Playlist).Items.RemoveAt(currentIndex);

                                }

                                // songcount equals MaxDeadlockCount only when the loop ran out
                                // without a break, meaning this turn added nothing.
                                if (songcount >= PlaylistGenerator.MaxDeadlockCount)
                                {
                                    deadlockCount += 1;
                                }
                            }
                        }

                        // Wraps to the start of playOrder after its last entry, so the order
                        // repeats until an end condition is met.
                        currentOrder++;

                        if (currentOrder > playOrder.Length - 1) { currentOrder = 0; }

                        //Finish on total duration
                        //=========================================
                        //Playlist complete on sleep
                        if ((resultList.Count == 1) && (resultList[0].Genre1 == "SILENCE"))
                        {
                            LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Playlist completed, sleep period", LogMode.Information, SourceThread.Player);
                            finished = true;
                        }

                        //Playlist complete on duration
                        if (duration >= playlistGenerationDuration)
                        {
                            LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Playlist completed on duration check", LogMode.Information, SourceThread.Player);

                            finished = true;
                        }


                        ///If we deadlock well old rule is use default
                        if (deadlockCount > trackCollisionDepth)
                        {
                            LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Playlist failed on deadlock check", LogMode.Information, SourceThread.Player);

                            finished = true;

                            //Iterate through each playlist, load and shuffle 
                            //the collect together and store in resultlist
                            resultList = new List<PlayItem>();
                            // The fallback loads each entry of playOrder, repeats included, with
                            // no collision depths, appends it, and reshuffles the combined list
                            // after each append.
                            foreach (string playItem in playOrder)
                            {
                                Playlist playList = new Playlist(RootDirectory);

                                playList.LoadPlaylist(channelIndex, database, profileId, shuffle, profileTypeId, distinct, 0, 0, evenChristmas, Convert.ToInt32(playItem), insertRatioAudio);

                                for (int playCount = 0; playCount < playList.Count; playCount++)
                                {
                                    resultList.Add(playList.Items[playCount]);
                                }

                                // Both depths are 0 here, so ShuffleArray applies no collision
                                // constraints.
                                resultList = playList.ShuffleArray(channelIndex, resultList, 0, 0, evenChristmas, insertRatioAudio);
                            }
                        }

                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // An exception leaves resultList holding whatever was built before it, and the
                    // empty-result fallback below still applies.
                    LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Failed to Generate Playlist " + ex, LogMode.Error, SourceThread.Player);
                }
            }

            try
            {
                // -1 sorts BPM downward, 1 upward, and any other value leaves the order untouched.
                // The depths passed may be the reduced ones from the sub-list loading.
                if (bpmDirection == -1)
                {
                    //=============================================
                    Playlist.BuildBpm(channelIndex, resultList, 5, PlaylistSortType.BpmDown, artistCollisionDepth, trackCollisionDepth);

                }
                else
                {
                    if (bpmDirection == 1)
                    {
                        Playlist.BuildBpm(channelIndex, resultList, 5, PlaylistSortType.BpmUp, artistCollisionDepth, trackCollisionDepth);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Failed to Generate BPM direction " + ex, LogMode.Error, SourceThread.Player);
            }

            // Featured-artist mixing returns a new list, which replaces the result.
            if (featuredArtist)
            {
                //=============================================
                resultList = Playlist.FeaturedArtist(channelIndex, resultList, evenChristmas, featuredArtistMax);

            }


            //Failed to Generate anything so set to the default random sorting without any collision or bpm checking
            //==============================================
            if (resultList.Count <= 0)
            {
                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Failed to Generate a list using default settings", LogMode.Information, SourceThread.Player);

                //Generate playlist as a normal one without the collision detection
                //==================================================			

                Playlist normalGen = new Playlist(RootDirectory);

                normalGen.LoadPlaylist(channelIndex, database, profileId, shuffle, profileTypeId, distinct, 0, 0, evenChristmas, 0, insertRatioAudio);

                normalGen.Items = normalGen.ShuffleArray(channelIndex, normalGen.Items, 0, 0, true, insertRatioAudio);

                resultList = normalGen.Items;
            }

            return resultList;

        }

        /// <summary>
        /// Works on a copy, so the caller's list is not changed. Items must pass the style, BPM and
        /// era filters in turn. Each pass gathers failing indexes, then removes them from highest
        /// to lowest so the lower indexes still point at the right items; removing 2 and then 5
        /// would shift the item at 5 first.
        /// </summary>
        public List<PlayItem> QueryPlaylist(int channelIndex, string rootDirectory, List<PlayItem> playlist, List<QueryRecord> styles, List<QueryRecord> bpms, List<QueryRecord> era)
        {
            List<PlayItem> originalList = new List<PlayItem>(playlist);
            List<int> excludeList = new List<int>();

            for (int index = 0; index < originalList.Count; index++)
            {
                if (ValidStyle(originalList[index], styles) == false)
                {
                    excludeList.Add(index);
                }
            }

            foreach (int item in excludeList.Reverse<int>())
            {
                originalList.RemoveRange(item, 1);
            }

            excludeList = new List<int>();

            for (int index = 0; index < originalList.Count; index++)
            {
                if (ValidBpm(originalList[index], bpms) == false)
                {
                    excludeList.Add(index);
                }
            }

            foreach (int item in excludeList.Reverse<int>())
            {
                originalList.RemoveRange(item, 1);
            }

            excludeList = new List<int>();

            for (int index = 0; index < originalList.Count; index++)
            {
                if (ValidEra(originalList[index], era) == false)
                {
                    excludeList.Add(index);
                }
            }

            foreach (int item in excludeList.Reverse<int>())
            {
                originalList.RemoveRange(item, 1);
            }

            return originalList;
        }

        /// <summary>
        /// A Bpm of 0 always fails. Otherwise the value is converted to a band name with
        /// Bpm.ConvertBpm and must equal the Name of a selected record.
        /// </summary>
        public bool ValidBpm(PlayItem item, List<QueryRecord> bpms)
        {
            if (item.Bpm != 0)
            {
                string valueBpmString = Bpm.ConvertBpm(item.Bpm);

                foreach (QueryRecord bpmItem in bpms)
                {
                    if (bpmItem.Selected == true)
                    {
                        if (valueBpmString == bpmItem.Name)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// An Era of 0 always fails. Otherwise the item passes only when its decade string equals
        /// the Name of a selected record.
        /// </summary>
        public bool ValidEra(PlayItem item, List<QueryRecord> eras)
        {
            if (item.Era != 0)
            {
                int i = item.Era;

                // Keeps the first three digits and appends "0", so 1987 becomes "1980".
                string eraString = i.ToString().Substring(0, 3) + "0";

                foreach (QueryRecord eraItem in eras)
                {
                    if (eraItem.Selected == true)
                    {
                        if (eraItem.Name == eraString)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adverts and visuals always fail. Genres on the exception list fail regardless of
        /// selection, and after that only a selected style whose Name equals Genre1 passes, so an
        /// empty styles list rejects everything.
        /// </summary>
        public bool ValidStyle(PlayItem item, List<QueryRecord> styles)
        {
            if ((item.IsAdvert == true) || (item.IsVisual == true))
            {
                return false;

            }

            //Compare against exceptions list
            foreach (string exception in LocalDataBase.ExceptionStylesExcludingChristmas)
            {
                // Exception styles are compared case-insensitively, but the selected-style check
                // below compares names exactly.
                if (item.Genre1.ToUpper() == exception.ToUpper())
                {
                    return false;
                }
            }

            //only allows included genres
            foreach (QueryRecord styleItem in styles)
            {
                if (styleItem.Selected == true)
                {
                    if (styleItem.Name == item.Genre1)
                    {
                        return true;
                    }
                }
            }

            return false;

        }

        /// <summary>
        /// Deletes every file in this channel's state folder, so the next LoadState reloads each
        /// sub-list from the database. A file that fails to delete is logged and the rest are still
        /// tried. A missing folder is logged by the outer catch.
        /// </summary>
        public void ClearState(int channelIndex)
        {
            try
            {

                LogWriter.WriteLine(channelIndex, "Clearing playlist generator state", LogMode.Information, SourceThread.Player);

                string[] stateFiles = System.IO.Directory.GetFiles(System.IO.Path.Combine(RootDirectory, GLOBAL.DIRECTORY_PLG, channelIndex.ToString()));

                foreach (string stateEntry in stateFiles)
                {
                    try
                    {
                        System.IO.File.Delete(stateEntry);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(channelIndex, "Failed to delete " + stateEntry + " " + ex.Message, LogMode.Error, SourceThread.Player);
                    }
                }

            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "ClearState " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Returns a non-empty list unchanged. An empty one is replaced by a plain profile load
        /// with no collision, shuffled with the Christmas flag forced true, the same fallback as
        /// the end of Generate.
        /// </summary>
        private List<PlayItem> CheckResults(int channelIndex, LocalDataBase localDatabase, int profileId, bool shuffle, ProfileType profileTypeId, bool distinct, bool evenChristmas, int insertAudioRatio, List<PlayItem> resultsList)
        {
            if (resultsList.Count > 0)
            {
                return resultsList;
            }

            LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Failed to Generate a playlist, using default settings", LogMode.Information, SourceThread.Player);

            Playlist normalGen = new Playlist(RootDirectory);

            normalGen.LoadPlaylist(channelIndex, localDatabase, profileId, shuffle, profileTypeId, distinct, 0, 0, evenChristmas, 0, insertAudioRatio);

            normalGen.Items = normalGen.ShuffleArray(channelIndex, normalGen.Items, 0, 0, true, insertAudioRatio);

            resultsList = normalGen.Items;

            return resultsList;
        }

        /// <summary>
        /// Writes each sub-list's remaining items to a file named from channel, profile and play
        /// order id. The next LoadState resumes from these leftovers instead of a full reload.
        /// </summary>
        private void SaveState(int channelIndex, int profileId, List<Playlist> playLists)
        {
            PlaylistIo playlistIo = new PlaylistIo(channelIndex, RootDirectory);

            foreach (Playlist playList in playLists)
            {
                playlistIo.SaveStatePlaylist(playlistIo.FormatPlaylistName(channelIndex, RootDirectory, GLOBAL.DIRECTORY_PLG, profileId, playList.PlayOrderId.ToString()), playList.Items);
            }
        }

        /// <summary>
        /// Builds one Playlist per distinct order id, preferring saved state over a fresh database
        /// load. It then resets both shared collision depth fields from profile-wide track and
        /// artist counts.
        /// </summary>
        private List<Playlist> LoadState(int channelIndex, LocalDataBase localDatabase, List<string> distinctOrder, int profileId, bool shuffle, bool distinct, int insertAudioRatio)
        {
            List<Playlist> playLists = new List<Playlist>();
            PlaylistIo playlistIo = new PlaylistIo(channelIndex, RootDirectory);

            foreach (string order in distinctOrder)
            {
                Playlist playList = new Playlist(RootDirectory);

                // When there is no state file, the sub-list is loaded from the database as Music
                // with no collision depths and Christmas handling off.
                if (playlistIo.Exists(channelIndex, RootDirectory, GLOBAL.DIRECTORY_PLG, profileId, order))
                {
                    playList.Items = playlistIo.LoadPlaylist(playlistIo.FormatPlaylistName(channelIndex, RootDirectory, GLOBAL.DIRECTORY_PLG, profileId, order), localDatabase);
                }
                else
                {
                    playList.LoadPlaylist(channelIndex, localDatabase, profileId, shuffle, ProfileType.Music, distinct, 0, 0, false, Convert.ToInt32(order), insertAudioRatio);
                }

                // GenerateTimeSlot matches sub-lists on PlayOrderId and reloads them with
                // ProfileId, so both are set whichever way the items were loaded.
                playList.PlayOrderId = Convert.ToInt16(order);
                playList.ProfileId = profileId;

                LogWriter.WriteLine(channelIndex, "Playlist Generation, playlist loaded from saved state profileid " + profileId + " with orderid " + order + " has " + playList.Count + " tracks.", LogMode.Information, SourceThread.Player);

                playLists.Add(playList);
            }

            int totalCount = 0;
            int totalArtists = 0;

            // The totals are the whole profile's, the same for every sub-list, so they are read
            // once rather than summed across sub-lists.
            if (playLists.Count > 0)
            {
                totalCount = localDatabase.RecordCountWithParameter(LocalDataBase.SqlCountTracksFromTimeTable, profileId.ToString());
                totalArtists = localDatabase.RecordCountWithParameter(LocalDataBase.SqlCountArtistsFromPlaylist, profileId.ToString());
            }

            // Set default settings
            // default to a quarter of the track count and a sixth of the artist count

            _trackCollisionDepth = totalCount / 4;
            // Integer division: 100 tracks and 40 artists give depths of 25 and 6. With no
            // sub-lists, both counts stay 0 and both depths become 0, replacing whatever
            // GenerateState set.
            _artistCollisionDepth = totalArtists / 6;

            LogWriter.WriteLine(channelIndex, "Playlist Generation, setting track collision to " +  _trackCollisionDepth, LogMode.Warning, SourceThread.Player);
            LogWriter.WriteLine(channelIndex, "Playlist Generation, setting artist collision to " + _artistCollisionDepth, LogMode.Warning, SourceThread.Player);


            return playLists;

        }

        /// <summary>
        /// Splits on commas, dropping empty entries, and keeps the first occurrence of each id in
        /// order, so "3,4,3" yields "3" and "4".
        /// </summary>
        private List<string> LoadDistinctOrder(string profileOrder)
        {
            List<string> distinctList = new List<string>();
            string[] playOrder = profileOrder.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (String playItem in playOrder)
            {
                if (!distinctList.Contains(playItem))
                {
                    distinctList.Add(playItem);
                }
            }

            return distinctList;
        }

        /// <summary>
        /// Applies the same BPM direction and featured-artist steps as the end of Generate, but
        /// reads the shared depth fields that LoadState set. A BPM failure is logged and the list
        /// is kept as it is.
        /// </summary>
        private List<PlayItem> LoadExtraOrdering(int channelIndex, List<PlayItem> resultList, int bpmDirection, bool featuredArtist, int featuredArtistMax, bool evenChristmas)
        {
            try
            {
                if (bpmDirection == -1)
                {
                    //=============================================
                    //Use artist and track collision depth when sorting so we don't retry with bpm sort
                    Playlist.BuildBpm(channelIndex, resultList, 5, PlaylistSortType.BpmDown, _artistCollisionDepth, _trackCollisionDepth);

                }
                else
                {
                    if (bpmDirection == 1)
                    {
                        Playlist.BuildBpm(channelIndex, resultList, 5, PlaylistSortType.BpmUp, _artistCollisionDepth, _trackCollisionDepth);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Failed to Generate BPM direction " + ex, LogMode.Error, SourceThread.Player);
            }

            if (featuredArtist)
            {
                //=============================================
                resultList = Playlist.FeaturedArtist(channelIndex, resultList, evenChristmas, featuredArtistMax);

            }

            return resultList;
        }

        /// <summary>
        /// Returns today's daily playlist when it has at least one item and every media file
        /// exists. Otherwise it returns null, which tells GenerateState to build from the profile.
        /// DailyPlaylist is set true only on success and is left unchanged when no daily id exists.
        /// </summary>
        private List<PlayItem> LoadTimedPlaylist(int channelIndex, LocalDataBase localDatabase, string mediaPath)
        {
            try
            {
                int dailyPlaylistId = localDatabase.DailyPlaylistId(LocalDataBase.SqlSelectDailyPlaylistId, DateTime.Now.ToString("dd/MM/yyyy"));

                if (dailyPlaylistId > 0)
                {
                    Playlist dailyPlaylist = new Playlist(RootDirectory);

                    dailyPlaylist.LoadPlaylist(channelIndex, localDatabase, dailyPlaylistId, true);

                    List<PlayItem> resultList = dailyPlaylist.Items;

                    bool missingFile = false;

                    foreach (PlayItem item in resultList)
                    {
                        if (!System.IO.File.Exists(item.LongFileName(mediaPath)))
                        {
                            LogWriter.WriteLine(channelIndex, "Generate() Daily Playlist has missing tracks, default to profile.", LogMode.Warning, SourceThread.Player);
                            missingFile = true;
                            DailyPlaylist = false;
                            break;
                        }
                    }

                    if ((!missingFile) && (resultList.Count >= 1))
                    {
                        LogWriter.WriteLine(channelIndex, "Generate() Daily Playlist has overriden profile.", LogMode.Information, SourceThread.Player);

                        DailyPlaylist = true;
                        return resultList;
                    }
                }

                return null;
            }
            catch (Exception dailyEx)
            {
                LogWriter.WriteLine(channelIndex, "Generate() Daily Playlist Failed. " + dailyEx.Message, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        // Returns a generated set of playlist items same as top Playlist Generate
        // but can select one profile many times (up to a maximum track duration)
        public List<PlayItem> GenerateTimeSlot(
            int channelIndex,
            LocalDataBase localDatabase, 
            List<Playlist> playLists,
            string[] playOrderItems,
            int profileId, 
            bool shuffle, 
            ProfileType profileTypeId, 
            bool distinct, bool evenChristmas, 
            PlayHistory playHistory, 
            bool featuredArtist, 
            int insertAudioRatio,
            int playlistDuration)
        {
            // Runs the same rotating random draw as Generate over sub-lists that are already
            // loaded, changing them in place so SaveState can persist what is left. It reads
            // collision depths from the shared fields and returns null on any exception.
            try
            {
                List<PlayItem> resultList = new List<PlayItem>();
                // 86400 seconds, 24 hours, unless playlistDuration is nonzero.
                int playlistGenerationDuration = 86400;

                if (playlistDuration != 0)
                {
                    playlistGenerationDuration = playlistDuration;
                }

                int duration = 0;
                int insertIndex = 0;
                // Starts at -1 because the index advances at the top of each pass, so the first
                // pass uses entry 0.
                int currentOrder = -1;
                int deadlockCount = 0;

                //Random mode
                //=======================================================
                #region RandomPlaylistGenerator
                Random r = new Random();
                bool finished = false;

                while (!(finished))
                {
                    //Iterate on each playlist about random position, add song, add start time and remove song

                    currentOrder++;
                    // Wraps back to the first entry after the last one.
                    if (currentOrder > playOrderItems.Length - 1) { currentOrder = 0; }

                    string nextOrder = playOrderItems[currentOrder];

                    for (int index2 = 0; index2 < playLists.Count; index2++)
                    {

                        // The sub-list is found by comparing its PlayOrderId as text with the
                        // current order entry.
                        if (playLists[index2].PlayOrderId.ToString() == nextOrder)
                        {
                            PlayItem newItem = null;
                            int currentIndex = 0;

                            int songcount = 0;
                            for (songcount = 0; songcount < PlaylistGenerator.MaxDeadlockCount; songcount++)
                            {
                                //Reload playlist if zero
                                if (playLists[index2].Items.Count == 0)
                                {
                                   // A sub-list emptied by earlier picks is reloaded with shuffle
                                   // off, using the shared depths and its own profile and play
                                   // order ids.
                                   playLists[index2].LoadPlaylist(channelIndex, localDatabase, playLists[index2].ProfileId, false, ProfileType.Music, distinct, _artistCollisionDepth, _trackCollisionDepth, false, playLists[index2].PlayOrderId, insertAudioRatio);

                                    LogWriter.WriteLine(channelIndex, "Reloaded list " + playLists[index2].ProfileId + " items " + playLists[index2].Count, LogMode.Information, SourceThread.Player);
                                }

                                // If the reload yields no items, r.Next(0) returns 0 and reading
                                // Items[0] throws, which ends the method through the catch with
                                // null.
                                currentIndex = r.Next(playLists[index2].Items.Count);
                                newItem = playLists[index2].Items[currentIndex];


                                //Pass checkCollision as true to force collision detection against the generator
                                bool addStatus = true;

                                // History is consulted only while the result is shorter than the
                                // history.
                                if (resultList.Count < playHistory.Items.Count)
                                {
                                    string statusText;

                                    addStatus = playHistory.Add(newItem, _trackCollisionDepth, _artistCollisionDepth, true, false, featuredArtist, 0, 0, out statusText);
                                }

                                if (addStatus == true)
                                {
                                    // Checks the candidate against tracks already placed in this
                                    // result using the shared depths.
                                    if (Playlist.CheckCollision(channelIndex, resultList, newItem, _artistCollisionDepth, _trackCollisionDepth) == true)
                                    {
                                        // Index is the 0-based position among accepted tracks.
                                        newItem.Index = insertIndex;
                                        insertIndex += 1;

                                        resultList.Add(newItem);
                                        duration += newItem.DurationInSeconds;

                                        LogWriter.WriteLine(channelIndex, "Profiled From: " + playLists[index2].ProfileId + " Current Duration " + duration, LogMode.Verbose, SourceThread.Player);

                                        // The accepted track is taken out of the sub-list, and so
                                        // is missing from the state that SaveState writes.
                                        playLists[index2].Items.RemoveAt(currentIndex);

                                        break; // break if added to result
                                    }
                                    else
                                    {
                                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Removing Track on Playlist Collision Detection, " + newItem.Artist + " - " + newItem.Title, LogMode.Warning, SourceThread.Player);
                                    }
                                }
                                else
                                {
                                    LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Removing Track on Current Collision Detection, " + newItem.Artist + " - " + newItem.Title, LogMode.Warning, SourceThread.Player);
                                }

                                //Remove on fail to add
                                playLists[index2].Items.RemoveAt(currentIndex);
                            }

                            // Reached only after 30 consecutive rejections in this turn.
                            if (songcount >= PlaylistGenerator.MaxDeadlockCount)
                            {
                                deadlockCount += 1;
                            }
                        }
                    }

                    //Finish on total duration
                    //=========================================
                    //Playlist complete on sleep
                    if ((resultList.Count == 1) && (resultList[0].Genre1 == "SILENCE"))
                    {
                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Playlist completed, sleep period", LogMode.Information, SourceThread.Player);
                        finished = true;
                    }

                    //Playlist complete on duration
                    if (duration >= playlistGenerationDuration)
                    {
                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Playlist completed on duration check", LogMode.Information, SourceThread.Player);

                        finished = true;
                    }


                    ///If we deadlock well old rule is use default
                    if (deadlockCount > _trackCollisionDepth)
                    {
                        LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Playlist failed on deadlock check", LogMode.Information, SourceThread.Player);

                        finished = true;

                        //Iterate through each playlist, load and shuffle 
                        //the collect together and store in resultlist
                        resultList = new List<PlayItem>();
                        // The fallback loads every play order entry from the database, repeats
                        // included, with no collision, then appends it and reshuffles after each
                        // append. The sub-lists passed in stay as they were when the fallback
                        // began.
                        foreach (string playItem in playOrderItems)
                        {
                            Playlist playList = new Playlist(RootDirectory);

                            playList.LoadPlaylist(channelIndex, localDatabase, profileId, shuffle, profileTypeId, distinct, 0, 0, evenChristmas, Convert.ToInt32(playItem), insertAudioRatio);

                            for (int playCount = 0; playCount < playList.Count; playCount++)
                            {
                                resultList.Add(playList.Items[playCount]);
                            }

                            resultList = playList.ShuffleArray(channelIndex, resultList, 0, 0, evenChristmas, insertAudioRatio);
                        }
                    }

                    #endregion

                }

                // Count() here is the LINQ extension, which gives the same value as the list's
                // Count property.
                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() complete " + resultList.Count(), LogMode.Information, SourceThread.Player);

                // A null from the catch below is replaced with an empty list in GenerateState.
                return resultList;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "PlaylistGeneration() Failed to Generate Playlist " + ex, LogMode.Error, SourceThread.Player);
                // GenerateState turns this null into an empty list.
                return null;
            }
        }

        /// <summary>
        /// Returns the daily playlist when one applies. Otherwise it loads sub-lists from state,
        /// draws the result, saves the leftovers, and then applies BPM and featured-artist
        /// ordering. These steps run in a fixed order because LoadState sets the depths the later
        /// steps read.
        /// </summary>
        public List<PlayItem> GenerateState(int channelIndex, LocalDataBase localDatabase, int profileId, bool shuffle, ProfileType profileTypeId, bool distinct, int artistCollisionDepth, int trackCollisionDepth, bool evenChristmas, string profileOrder, int bpmDirection, PlayHistory playHistory, bool featuredArtist, int featuredArtistMax, int insertAudioRatio, string mediaPath, int playlistDuration)
        {
            List<PlayItem> resultList = new List<PlayItem>();

            try
            {
                LogWriter.WriteLine(channelIndex, "GenerateState started.", LogMode.Information, SourceThread.Player);

                // These values stand only until LoadState replaces both fields with
                // database-derived depths.
                _artistCollisionDepth = artistCollisionDepth;
                _trackCollisionDepth = trackCollisionDepth;

                List<PlayItem> resultsList = LoadTimedPlaylist(channelIndex, localDatabase, mediaPath);

                // A daily playlist is returned as it is, with no state saved and no BPM or
                // featured-artist ordering applied.
                if (resultsList != null)
                {
                    return resultsList;
                }

                //=============================================
                if ((string.IsNullOrEmpty(profileOrder)))
                {
                    // With no play order, the profile id itself becomes the only sub-list id.
                    profileOrder = profileId.ToString();
                }

                List<string> distinctOrder = LoadDistinctOrder(profileOrder);
                // Empty entries are dropped here as in LoadDistinctOrder, so an order such as
                // "3,,4" yields sub-lists for "3" and "4" only.
                string[] playOrderItems = profileOrder.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // This step must come before GenerateTimeSlot, which reads the collision depths it
                // sets.
                List<Playlist> playLists = LoadState(channelIndex, localDatabase, distinctOrder, profileId, shuffle, distinct, insertAudioRatio);

                // A null from a failed draw becomes an empty list, so the later steps still get a
                // list.
                resultList = GenerateTimeSlot(channelIndex, localDatabase, playLists, playOrderItems, profileId, shuffle, profileTypeId, distinct, evenChristmas, playHistory, featuredArtist, insertAudioRatio, playlistDuration) ?? new List<PlayItem>();

                // Saved after the draw because GenerateTimeSlot removes accepted and rejected
                // tracks from these sub-lists. An empty result is not refilled here.
                SaveState(channelIndex, profileId, playLists);

                //  Load bpm and feature mixes
                resultList = LoadExtraOrdering(channelIndex, resultList, bpmDirection, featuredArtist, featuredArtistMax, evenChristmas);

                return resultList;
            }
            catch (Exception ex)
            {
                // Returns resultList as it stood when the exception happened, which is empty if
                // the draw had not finished.
                LogWriter.WriteLine(channelIndex, "GenerateState " + ex.Message, LogMode.Error, SourceThread.Player);
                return resultList;
            }
            finally
            {
                // Runs on every exit. On the early daily-playlist return, resultList is still
                // empty, so the count logged is 0.
                LogWriter.WriteLine(channelIndex, "GenerateState completed.  Playlist contains " + resultList.Count, LogMode.Information, SourceThread.Player);
            }
        }
    }
}
