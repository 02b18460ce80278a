/*
 * Holds one channel's schedule of playlist profiles as an ordered list, and answers which profile
 * is playing now and how long it runs. Items is filled from one of two sources. The first is a
 * tab-separated file, through the Load and Save pair, kept sorted by a SortNumber built from date
 * and time. The second is a SQLite database reached through LocalDataBase: Load keeps only today's
 * rows, and LoadWeek builds one list per weekday into Week. Most lookups scan Items in order and
 * return a new empty ProfileItem instead of null when nothing matches. Errors are caught and
 * written to LogWriter with the channel index rather than thrown, so on failure callers see empty
 * or default results.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using com.torrino.common;
using com.torrino.database;
using com.torrino.utilities;
using static com.torrino.common.GLOBAL;

namespace com.torrino.player
{
    /// <summary>
    /// One instance serves one channel and one media root directory; that root is handed to every
    /// Playlist created while loading from the database.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// The flat schedule that all lookups work on. The load methods assign a new list rather
        /// than clearing this one, so a reference a caller took earlier keeps the old contents.
        /// </summary>
        public List<ProfileItem> Items = new List<ProfileItem>();
        /// <summary>
        /// LoadWeek fills this with seven lists in Monday-to-Sunday order, so index 0 is Monday;
        /// this differs from the DayOfWeek enum, where Sunday is 0.
        /// </summary>
        public List<List<ProfileItem>> Week = new List<List<ProfileItem>>();
        public Profile(int channelIndex, string rootDirectory)
        {
            try
            {
                // ChannelIndex is assigned first so that the error log in the catch carries the
                // channel even when the directory check fails.
                ChannelIndex = channelIndex;
                if (Directory.Exists(rootDirectory))
                {
                    // A trailing separator is added so that later code can append file names by
                    // plain string concatenation.
                    if (!rootDirectory.EndsWith(DIRECTORY_SEPERATOR)) rootDirectory += DIRECTORY_SEPERATOR;
                    RootDirectory = rootDirectory;
                }
                else
                {
                    // This is thrown only to reach the catch below; the constructor logs it and
                    // returns normally, leaving RootDirectory null.
                    throw new Exception("Profile cannot be initialised as the root directory does not exist");
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Profile() " + ex, LogMode.Error, SourceThread.Player);
            }
        }
        public string RootDirectory { get; set; }
        /// <summary>
        /// CurrentProfile sets this to the index of the item it picks; it keeps its previous value
        /// when no item qualifies.
        /// </summary>
        public int CurrentIndex { get; private set; }

        public int ChannelIndex { get; }

        /// <summary>
        /// Returns the names in the current Items order, one entry per item; an empty Items gives
        /// an empty array.
        /// </summary>
        public string[] ProfileNames()
        {
            var profileList = new string[Items.Count];
            for (int i = 0; i < Items.Count; i++)
            {
                profileList[i] = Items[i].PlaylistName;
            }
            return profileList;
        }

        /// <summary>
        /// Appends the item as given, without computing SortNumber and without sorting, unlike the
        /// overload below.
        /// </summary>
        public void Add(ProfileItem profile)
        {
            Items.Add(profile);

        }
        /// <summary>
        /// Builds an item with a new Guid, then re-sorts Items so the item lands in start order.
        /// </summary>
        public void Add(string profileName, string profilePlaylist, bool shuffle, DateTime startDate, DateTime startTime, ProfileResumeType resumeProfile, DateTime resumeProfileTime)
        {
            var item = new ProfileItem();
            {
                item.Id = Guid.NewGuid();
                item.PlaylistName = profileName;
                item.PlaylistFileName = profilePlaylist;
                item.Shuffle = shuffle;
                item.StartDate = startDate;
                item.StartTime = startTime;
                item.ResumeProfile = resumeProfile;
                item.ResumeProfileTime = resumeProfileTime;
                // SortNumber joins the date as yyyyMMdd with the time of day as HHmmss into one
                // 14-digit number, so numeric order means date first, then time. For example, a
                // start time of 14:30:05 supplies the last six digits, 143005. Only the date part
                // of startDate and only the time part of startTime are used.
                item.SortNumber = Convert.ToInt64(Convert.ToString(startDate.ToString("yyyyMMdd") + startTime.ToString("HHmmss")));
            }
            Items.Add(item);
            Sort(PlaylistSortType.ProfileItem);
        }

        /// <summary>
        /// Matches on id, overwrites the fields in place and stops at the first hit; an unknown id
        /// changes nothing.
        /// </summary>
        public void Update(Guid id, string profileName, string profilePlaylist, bool shuffle, DateTime startDate, DateTime startTime, ProfileResumeType resumeType, DateTime resumeTime)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item.Id == id)
                {
                    // The matched item receives a fresh Guid, so the id passed in no longer finds
                    // it afterwards.
                    item.Id = Guid.NewGuid();
                    item.PlaylistName = profileName;
                    item.PlaylistFileName = profilePlaylist;
                    item.Shuffle = shuffle;
                    item.StartDate = startDate;
                    item.StartTime = startTime;
                    item.ResumeProfile = resumeType;
                    item.ResumeProfileTime = resumeTime;
                    break;
                }
            }
        }

        /// <summary>
        /// Removes only the first item with this id; an unknown id is ignored.
        /// </summary>
        public void Remove(Guid id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Id == id)
                {
                    Items.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes Items to profileFolder/channelIndex/profileFileName, creating both folders when
        /// needed and replacing any existing file.
        /// </summary>
        public void Save(string profileFolder, int channelIndex, string profileFileName)
        {
            try
            {
                if (!Directory.Exists(profileFolder)) Directory.CreateDirectory(profileFolder);
                // The separator is appended after the first CreateDirectory, so the channel
                // subfolder path below can be built by concatenation.
                if (!profileFolder.EndsWith(DIRECTORY_SEPERATOR)) profileFolder = profileFolder + DIRECTORY_SEPERATOR;
                if (!Directory.Exists(profileFolder + channelIndex)) Directory.CreateDirectory(profileFolder + channelIndex);

                if (File.Exists(profileFolder + channelIndex + DIRECTORY_SEPERATOR + profileFileName)) File.Delete(profileFolder + channelIndex + DIRECTORY_SEPERATOR + profileFileName);
                //  write out the profile list

                using (var fileOut = new StreamWriter(profileFolder + channelIndex + DIRECTORY_SEPERATOR + profileFileName))
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        var item = Items[i];
                        // Null entries are skipped. For the rest, the date test below compares
                        // yyMMdd values as integers, so an item starting today is still written.
                        if (item != null)
                        {
                            //  only save profiles from today onwards
                            if (Convert.ToInt32(item.StartDate.ToString("yyMMdd")) >= Convert.ToInt32(DateTime.Now.ToString("yyMMdd")))
                            {
                                // Load(string, int, string) parses these fields back by column
                                // index, so their order and formats must stay in step with it: id,
                                // name, file name, shuffle, date, time, resume type as its integer
                                // value, then resume time. A tab inside a name would add a column.
                                fileOut.WriteLine(item.Id + "\t" + item.PlaylistName + "\t" + item.PlaylistFileName + "\t" + item.Shuffle + "\t" + item.StartDate.ToString("dd/MM/yyyy") + "\t" + item.StartTime.ToString("HH:mm:ss") + "\t" + Convert.ToInt32(item.ResumeProfile) + "\t" + item.ResumeProfileTime.ToString("HH:mm:ss"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Save() " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Dumps each non-null item to the console; it prints ProfileId, not the Guid Id.
        /// </summary>
        public void Print()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item != null)
                {
                    Console.WriteLine("Profile_Id          :" + item.ProfileId);
                    Console.WriteLine("Name                :" + item.PlaylistName);
                    Console.WriteLine("Shuffle             :" + item.Shuffle);
                    Console.WriteLine("StartDate           :" + item.StartDate);
                    Console.WriteLine("StartTime           :" + item.StartTime);
                    Console.WriteLine("*********************************************************************");
                }
            }
        }

        /// <summary>
        /// Picks the item that should be playing now: the last entry in list order whose start day
        /// is today or earlier and whose start time of day is at or before the current time of day.
        /// Passing true sorts by SortNumber first, which makes the last match the one with the
        /// latest start.
        /// </summary>
        public ProfileItem CurrentProfile(bool sortUserProfile)
        {
            // Returned unchanged when nothing qualifies or an error occurs, so callers get an
            // empty item, never null.
            var profile = new ProfileItem();

            if (sortUserProfile) Sort(PlaylistSortType.ProfileItem);

            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];
                    if (item != null)
                    {
                        // The year and the zero-padded day of the year form one comparable
                        // integer. The 45th day becomes the year digits followed by 045, so any
                        // later year always compares larger.
                        var start = Convert.ToInt32(item.StartDate.Year + item.StartDate.DayOfYear.ToString("000"));
                        var now = Convert.ToInt32(DateTime.Now.Year + DateTime.Now.DayOfYear.ToString("000"));
                        if (start <= now)
                        {
                            // Both sides are formatted to HH:mm:ss and parsed back, which puts
                            // them on the same date, so only the clock times are compared. Because
                            // the day test and the time test are separate, an item dated before
                            // today qualifies only once today's clock has passed its StartTime.
                            if (Convert.ToDateTime(item.StartTime.ToString("HH:mm:ss")) <= Convert.ToDateTime(DateTime.Now.ToString("HH:mm:ss")))
                            {
                                profile = item;
                                // There is no break, so each later match overwrites the earlier
                                // one.
                                CurrentIndex = i;
                            }
                        }
                    }
                }
                return profile;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Profile() " + ex, LogMode.Error, SourceThread.Player);
                return profile;
            }
        }


        /// <summary>
        /// Returns how long the item with profileId runs: from its start time to the next item's
        /// start time in list order, or to 23:59:59 when it is the last item. An id that isn't
        /// found falls back to index 0. If the two converted times are 28800 and 37800, the result
        /// is 9000, or 9360 with useError, which adds 360. Any exception, including one from an
        /// empty Items, returns 28800.
        /// </summary>
        public int PlaylistDuration(int profileId, bool useError)
        {
            var listIndex = 0;
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (profileId == Items[i].ProfileId)
                    {
                        listIndex = i;
                        break;
                    }
                }
                var nowPlaying = Items[listIndex];
                // This stays a fresh item when there is no successor; its ProfileId is then tested
                // against 0 below, which means run until the end of the day.
                var nextPlaying = new ProfileItem();

                if (Items.Count > listIndex + 1) nextPlaying = Items[listIndex + 1];

                var startTime = nowPlaying.StartTime;

                var playingStartTime = TimeUtils.FormatToSeconds(startTime.ToString("HH:mm:ss"));
                var playingFinishTime = TimeUtils.FormatToSeconds("23:59:59");
                if (nextPlaying.ProfileId != 0)
                {
                    startTime = nextPlaying.StartTime;
                    playingFinishTime = TimeUtils.FormatToSeconds(startTime.ToString("HH:mm:ss"));
                }

                if (useError) return playingFinishTime - playingStartTime + 360;
                else return playingFinishTime - playingStartTime;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Duration() " + ex, LogMode.Error, SourceThread.Player);
                return 28800;
            }

        }

        /// <summary>
        /// Performs the same calculation as the overload above, but over a caller-supplied list
        /// instead of Items, such as one of the Week lists.
        /// </summary>
        public int PlaylistDuration(List<ProfileItem> items, int profileId, bool useError)
        {
            var listIndex = 0;
            try
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (profileId == items[i].ProfileId)
                    {
                        listIndex = i;
                        break;
                    }
                }
                var nowPlaying = items[listIndex];
                var nextPlaying = new ProfileItem();

                if (items.Count > listIndex + 1) nextPlaying = items[listIndex + 1];

                var startTime = nowPlaying.StartTime;

                var playingStartTime = TimeUtils.FormatToSeconds(startTime.ToString("HH:mm:ss"));
                var playingFinishTime = TimeUtils.FormatToSeconds("23:59:59");
                if (nextPlaying.ProfileId != 0)
                {
                    startTime = nextPlaying.StartTime;
                    playingFinishTime = TimeUtils.FormatToSeconds(startTime.ToString("HH:mm:ss"));
                }

                if (useError) return playingFinishTime - playingStartTime + 360;
                else return playingFinishTime - playingStartTime;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Duration() " + ex, LogMode.Error, SourceThread.Player);
                return 28800;
            }
        }

        /// <summary>
        /// Returns Items[profileIndex]. An out-of-range index is caught, logged and answered with a
        /// new empty item.
        /// </summary>
        public ProfileItem SelectProfile(int profileIndex)
        {
            var item = new ProfileItem();
            try
            {
                return Items[profileIndex];
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "SelectProfile() " + ex, LogMode.Error, SourceThread.Player);
                return item;
            }
        }

        /// <summary>
        /// Searches Items in order on the database ProfileId and returns the first match, or a new
        /// empty item when none matches.
        /// </summary>
        public ProfileItem SelectProfileByProfile_Id(int profileId)
        {
            var item = new ProfileItem();
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    item = Items[i];
                    if (profileId == item.ProfileId) return item;
                }
                item = new ProfileItem();
                return item;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "SelectProfileById() " + ex, LogMode.Error, SourceThread.Player);
                return item;
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match. When nothing matches, the new item returned
        /// carries the requested name but no other data.
        /// </summary>
        public ProfileItem SelectProfileByName(string profileName)
        {
            var item = new ProfileItem();
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    item = Items[i];
                    if (profileName == item.PlaylistName) return item;
                }
                item = new ProfileItem();
                item.PlaylistName = profileName;
                return item;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "SelectProfileByName() " + ex, LogMode.Error, SourceThread.Player);
                return item;
            }
        }

        /// <summary>
        /// Follows the same pattern for the Guid Id, which Add and the file loader set; no match
        /// returns a new item.
        /// </summary>
        public ProfileItem SelectProfileByGuid(Guid id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item.Id == id) return item;
            }
            return new ProfileItem();
        }

        /// <summary>
        /// Sorts Items in place with ProfileItemSorter. List.Sort is not stable, so items with
        /// equal keys may swap order. An empty list returns at once, and comparer errors are
        /// logged.
        /// </summary>
        public void Sort(PlaylistSortType sortBy)
        {
            try
            {
                if (Items.Count <= 0)
                    return;

                var profileSorter = new ProfileItemSorter(sortBy);
                Items.Sort(profileSorter.Compare);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Sort() " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Replaces Items with the database rows for today. The query is chosen by type; rows whose
        /// weekday flags don't match today, or whose StartDate is in the future, are skipped. At
        /// the end only the rows sharing the latest StartDate seen remain: past rows dated the 1st
        /// and the 10th of a month leave only those of the 10th. Any other ProfileType gives no
        /// reader and leaves Items as it was.
        /// </summary>
        public void Load(LocalDataBase database, ProfileType type, int channelIndex)
        {
            try
            {
                SQLiteDataReader sqliteDataReader = null;

                // Tracks the latest StartDate among accepted rows. It starts at DateTime.MinValue,
                // so the first accepted row always sets it.
                var startDate = new DateTime();

                try
                {
                    if (type == ProfileType.Profile || type == ProfileType.Music)
                    {
                        sqliteDataReader = database.LoadProfile();
                    }
                    else if (type == ProfileType.Events)
                    {
                        sqliteDataReader = database.LoadEvents();
                    }
                    else if (type == ProfileType.PrimaryVisuals ||
                             type == ProfileType.SecondaryVisuals)
                    {
                        sqliteDataReader = database.LoadTimeTableVisuals(type);
                    }
                    if (sqliteDataReader != null)
                    {
                        // Items is reset only once a reader exists. After that, a failing required
                        // column aborts the loop, and the rows read so far are kept.
                        using (sqliteDataReader)
                        {

                            Items = new List<ProfileItem>();
                            var i = 0;
                            while (sqliteDataReader.Read())
                            {
                                var profile = new ProfileItem();

                                try
                                {
                                    // NAME is optional: a missing or non-string value leaves
                                    // PlaylistName unset.
                                    profile.PlaylistName = (string)sqliteDataReader["NAME"];
                                }
                                catch { }// Not available

                                // Index counts accepted rows only, so it records the row's
                                // position at the moment it was added; later removals do not
                                // renumber it.
                                profile.Index = i;
                                // The remaining columns are required; a missing column or an
                                // unexpected type throws out of the whole load.
                                profile.ProfileId = (int)sqliteDataReader["PROFILE_ID"];
                                profile.ProfileType_Id = (ProfileType)sqliteDataReader["PROFILETYPE_ID"];
                                profile.Shuffle = (bool)sqliteDataReader["SHUFFLE"];
                                profile.StartDate = (DateTime)sqliteDataReader["STARTDATE"];
                                profile.StartTime = (DateTime)sqliteDataReader["STARTTIME"];
                                profile.ValidMonday = (bool)sqliteDataReader["VALIDMONDAY"];
                                profile.ValidTuesday = (bool)sqliteDataReader["VALIDTUESDAY"];
                                profile.ValidWednesday = (bool)sqliteDataReader["VALIDWEDNESDAY"];
                                profile.ValidThursday = (bool)sqliteDataReader["VALIDTHURSDAY"];
                                profile.ValidFriday = (bool)sqliteDataReader["VALIDFRIDAY"];
                                profile.ValidSaturday = (bool)sqliteDataReader["VALIDSATURDAY"];
                                profile.ValidSunday = (bool)sqliteDataReader["VALIDSUNDAY"];
                                try
                                {
                                    // BPMSTEP and PLAYORDER are optional and fall back to 0 and
                                    // "0".
                                    profile.BpmOrder = (int)sqliteDataReader["BPMSTEP"];
                                }
                                catch
                                {
                                    profile.BpmOrder = 0;
                                }
                                try
                                {
                                    profile.PlayOrder = (string)sqliteDataReader["PLAYORDER"];
                                }
                                catch
                                {
                                    profile.PlayOrder = "0";
                                }

                                // Every item gets its own Playlist rooted at RootDirectory.
                                profile.PlayList = new Playlist(RootDirectory);

                                if (TimeUtils.ValidToday(profile.ValidMonday, profile.ValidTuesday, profile.ValidWednesday, profile.ValidThursday, profile.ValidFriday, profile.ValidSaturday, profile.ValidSunday))
                                {
                                    if (profile.StartDate <= DateTime.Now)
                                    {
                                        if (profile.StartDate >= startDate)
                                            startDate = profile.StartDate;
                                        LogWriter.WriteLine(channelIndex, "Adding profile " + profile.PlaylistName, LogMode.Information, SourceThread.Player);
                                        Items.Add(profile);
                                        i++;
                                    }
                                }

                                // Runs after every row and drops items older than the latest
                                // StartDate seen so far. It walks backwards so that removals keep
                                // the remaining indexes valid. After the last row, only items with
                                // the newest StartDate are left.
                                for (int iProfile = Items.Count - 1; iProfile >= 0; iProfile--)
                                {
                                    var pro = Items[iProfile];
                                    if (pro.StartDate < startDate)
                                    {
                                        Items.Remove(pro);
                                        LogWriter.WriteLine(channelIndex, "Removing " + pro.PlaylistName + " - " + pro.StartDate, LogMode.Information, SourceThread.Player);
                                    }
                                }

                            }

                        }
                        foreach (var pro in Items)
                        {
                            // Fills TrackCount with one count query per remaining item, passing
                            // its ProfileId as the parameter.
                            pro.TrackCount = database.RecordCountWithParameter(LocalDataBase.SqlCountTracksFromTimeTable,
                                pro.ProfileId.ToString());
                        }
                    }
                }
                finally
                {
                    // Disconnects even when reading fails, so each load ends with the database
                    // disconnected.
                    database.Disconnect();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Load() " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Loads every row of the chosen type into Items without any day or date filtering and
        /// counts their tracks, then builds Week from Items with LoadDay, Monday through Sunday.
        /// Week is reset at the start, so a failure leaves it empty or partly filled.
        /// </summary>
        public void LoadWeek(LocalDataBase database, ProfileType type, int channelIndex)
        {
            try
            {
                SQLiteDataReader sqliteDataReader = null;

                Week = new List<List<ProfileItem>>();

                try
                {
                    if (type == ProfileType.Profile || type == ProfileType.Music)
                    {
                        sqliteDataReader = database.LoadProfile();
                    }
                    else if (type == ProfileType.Events)
                    {
                        sqliteDataReader = database.LoadEvents();
                    }
                    else if (type == ProfileType.PrimaryVisuals ||
                             type == ProfileType.SecondaryVisuals)
                    {
                        sqliteDataReader = database.LoadTimeTableVisuals(type);
                    }
                    if (sqliteDataReader != null)
                    {
                        using (sqliteDataReader)
                        {
                            Items = new List<ProfileItem>();
                            var i = 0;
                            while (sqliteDataReader.Read())
                            {
                                var profile = new ProfileItem();

                                try
                                {
                                    profile.PlaylistName = (string)sqliteDataReader["NAME"];
                                }
                                catch { }// Not available

                                profile.Index = i;
                                profile.ProfileId = (int)sqliteDataReader["PROFILE_ID"];
                                profile.ProfileType_Id = (ProfileType)sqliteDataReader["PROFILETYPE_ID"];
                                profile.Shuffle = (bool)sqliteDataReader["SHUFFLE"];
                                profile.StartDate = (DateTime)sqliteDataReader["STARTDATE"];
                                profile.StartTime = (DateTime)sqliteDataReader["STARTTIME"];
                                profile.ValidMonday = (bool)sqliteDataReader["VALIDMONDAY"];
                                profile.ValidTuesday = (bool)sqliteDataReader["VALIDTUESDAY"];
                                profile.ValidWednesday = (bool)sqliteDataReader["VALIDWEDNESDAY"];
                                profile.ValidThursday = (bool)sqliteDataReader["VALIDTHURSDAY"];
                                profile.ValidFriday = (bool)sqliteDataReader["VALIDFRIDAY"];
                                profile.ValidSaturday = (bool)sqliteDataReader["VALIDSATURDAY"];
                                profile.ValidSunday = (bool)sqliteDataReader["VALIDSUNDAY"];
                                try
                                {
                                    profile.BpmOrder = (int)sqliteDataReader["BPMSTEP"];
                                }
                                catch
                                {
                                    profile.BpmOrder = 0;
                                }
                                try
                                {
                                    profile.PlayOrder = (string)sqliteDataReader["PLAYORDER"];
                                }
                                catch
                                {
                                    profile.PlayOrder = "0";
                                }

                                profile.PlayList = new Playlist(RootDirectory);
                                // Unlike Load, every row is added here; filtering happens per day
                                // in LoadDay.
                                Items.Add(profile);
                            }
                        }
                        foreach (var pro in Items)
                        {
                            pro.TrackCount = database.RecordCountWithParameter(LocalDataBase.SqlCountTracksFromTimeTable, pro.ProfileId.ToString());
                        }

                        Week.Add(LoadDay(channelIndex, DayOfWeek.Monday, Items));
                        Week.Add(LoadDay(channelIndex, DayOfWeek.Tuesday, Items));
                        Week.Add(LoadDay(channelIndex, DayOfWeek.Wednesday, Items));
                        Week.Add(LoadDay(channelIndex, DayOfWeek.Thursday, Items));
                        Week.Add(LoadDay(channelIndex, DayOfWeek.Friday, Items));
                        Week.Add(LoadDay(channelIndex, DayOfWeek.Saturday, Items));
                        Week.Add(LoadDay(channelIndex, DayOfWeek.Sunday, Items));
                    }
                }
                finally
                {
                    database.Disconnect();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Load() " + ex, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Returns the items valid on dayToLoad whose StartDate is not in the future, reduced to
        /// those sharing the latest such StartDate, by the same rule as Load. The returned items
        /// are the same objects held in Items, so a change made through one weekday list shows in
        /// the others.
        /// </summary>
        public List<ProfileItem> LoadDay(int channelIndex, DayOfWeek dayToLoad, List<ProfileItem> items)
        {
            var profiles = new List<ProfileItem>();
            var startDate = new DateTime();

            foreach (var profile in Items)
            {
                if (TimeUtils.ValidToday(dayToLoad, profile.ValidMonday, profile.ValidTuesday, profile.ValidWednesday, profile.ValidThursday, profile.ValidFriday, profile.ValidSaturday, profile.ValidSunday))
                {
                    if (profile.StartDate <= DateTime.Now)
                    {
                        // The same running maximum as in Load, starting at DateTime.MinValue.
                        if (profile.StartDate >= startDate)
                            startDate = profile.StartDate;
                        LogWriter.WriteLine(channelIndex, "Adding profile " + profile.PlaylistName, LogMode.Information, SourceThread.Player);
                        profiles.Add(profile);
                    }
                }

                // Runs after every candidate and removes from the result anything older than the
                // newest StartDate seen so far. Calling Remove on an item that isn't in profiles
                // does nothing.
                for (int iProfile = 0; iProfile < Items.Count; iProfile++)
                {
                    var pro = Items[iProfile];
                    if (pro.StartDate < startDate)
                    {
                        profiles.Remove(pro);
                        LogWriter.WriteLine(channelIndex, "Removing " + pro.PlaylistName + " - " + pro.StartDate, LogMode.Information, SourceThread.Player);
                    }
                }
            }
            return profiles;
        }

        /// <summary>
        /// Rebuilds Items from the tab-separated file that Save writes, drops lines whose start
        /// date is before today, and sorts by SortNumber.
        /// </summary>
        public void Load(string profileFolder, int channelIndex, string fileProfile)
        {
            try
            {
                // Items is reset first, so a missing file leaves an empty list.
                Items = new List<ProfileItem>();

                if (!Directory.Exists(profileFolder)) Directory.CreateDirectory(profileFolder);
                if (!profileFolder.EndsWith(DIRECTORY_SEPERATOR)) profileFolder = profileFolder + DIRECTORY_SEPERATOR;
                if (!Directory.Exists(profileFolder + channelIndex)) Directory.CreateDirectory(profileFolder + channelIndex);

                if (File.Exists(profileFolder + channelIndex + DIRECTORY_SEPERATOR + fileProfile))
                {
                    //  Most up to date profile list
                    var fileIn = new StreamReader(profileFolder + channelIndex + DIRECTORY_SEPERATOR + fileProfile);
                    while (!fileIn.EndOfStream)
                    {
                        var profile = new ProfileItem();
                        var str = fileIn.ReadLine();
                        if (str != null)
                        {
                            // RemoveEmptyEntries drops empty fields, so an empty name or file name
                            // shifts every later column and the line fails to parse. A parse error
                            // stops the whole load and leaves the rows read so far in place,
                            // unsorted.
                            var items = str.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

                            // Dates and times are parsed with Convert.ToDateTime under the current
                            // culture, so they read back only when that culture accepts the
                            // formats Save wrote.
                            profile.Id = new Guid(items[0]);
                            profile.PlaylistName = Convert.ToString(items[1]);
                            profile.PlaylistFileName = Convert.ToString(items[2]);
                            profile.Shuffle = Convert.ToBoolean(items[3]);
                            profile.StartDate = Convert.ToDateTime(items[4]);
                            profile.StartTime = Convert.ToDateTime(items[5]);
                            // SortNumber is recomputed the same way as in Add(string, ...),
                            // because the file doesn't store it.
                            profile.SortNumber = Convert.ToInt64(Convert.ToString(Convert.ToDateTime(items[4]).ToString("yyyyMMdd") + Convert.ToDateTime(items[5]).ToString("HHmmss")));
                            profile.ResumeProfile = (ProfileResumeType)Convert.ToInt32(items[6]);
                            profile.ResumeProfileTime = Convert.ToDateTime(items[7]);

                            // Applies the same yyMMdd integer test as Save, so items starting
                            // today are kept.
                            if (Convert.ToInt32(profile.StartDate.ToString("yyMMdd")) >= Convert.ToInt32(DateTime.Now.ToString("yyMMdd")))
                                Items.Add(profile);
                        }
                    }
                    fileIn.Close();
                }
                Sort(PlaylistSortType.ProfileItem);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Load() " + ex, LogMode.Error, SourceThread.Player);
            }
        }
    }
}
