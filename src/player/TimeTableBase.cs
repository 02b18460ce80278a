/*
 * Keeps track of which timetable slot is active for one channel, and loads and steers the playlist
 * that goes with it. A Load overload or LoadMusic reads the timetable, takes its current slot and
 * fills PlayList. The public LoadPlaylist can then replace that slot with a music, event or
 * user-file override, together with a rule for when the timetable resumes. CheckTimeSlotChanged is
 * meant to be polled: it handles the end of the playlist and decides when the timetable takes back
 * control. Playing, PrepareNextPlayItem, PrepareSetPlayItem and IsVisualFinished choose or stamp
 * items using the wall clock. State is shared through CurrentTimeSlot, PlayList.PlayIndex and the
 * override and resume fields, and most methods log an exception and then return a fallback value.
 */
using System;
using com.torrino.common;
using com.torrino.utilities;
using com.torrino.config;
using com.torrino.database;

namespace com.torrino.player
{
    public class TimeTableBase
    {
        /// <summary>
        /// Builds the timetable, slot, playlist and item objects and sets the default resume
        /// behaviour. An exception is only logged, so properties assigned after the failing line
        /// stay null, and later calls that use them fall into their own catch blocks.
        /// </summary>
        public TimeTableBase(int channelIndex, string applicationPath, ProfileType loadType)
        {
            try
            {
                CurrentTimeTable = new Profile(channelIndex, applicationPath);
                CurrentTimeSlot = new ProfileItem();
                PlayList = new Playlist(applicationPath);
                CurrentItem = new PlayItem();
                NextItem = new PlayItem();
                TimeTableType = loadType;
                // These defaults match what CheckIfTimeSlotChanged restores. The timetable has
                // control, and a slot change is what ends any override.
                OverrideProfile = ProfileOverrideType.Profile;
                ResumeProfileType = ProfileResumeType.TimeSlot;
                ProfileResumeTime = "00:00:00";
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "TimeTable " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }
        #region Properties
        public Profile CurrentTimeTable { get; set; }
        public ProfileItem CurrentTimeSlot { get; set; }
        public Playlist PlayList { get; set; }
        public PlayItem CurrentItem { get; set; }
        /// <summary>
        /// Private, so only Playing and the load paths set it. Playing uses it as the upper bound
        /// of the current item's time window.
        /// </summary>
        private PlayItem NextItem { get; set; }

        public ProfileType TimeTableType { get; set; }
        public ProfileResumeType ResumeProfileType { get; set; }
        public ProfileOverrideType OverrideProfile { get; set; }
        public string ProfileResumeTime { get; set; }
        /// <summary>
        /// The reference point for resuming at a set time. It starts at construction and is reset
        /// each time the public LoadPlaylist runs, so an unrelated reload does not move the resume
        /// deadline.
        /// </summary>
        private DateTime _resumeSetAt = DateTime.Now;
        /// <summary>
        /// The name shown for what is playing. A daily playlist shows the current date, with day,
        /// full month name and four-digit year. Otherwise the timetable slot's name is shown when
        /// OverrideProfile holds the enum's zero value, and the playlist's own short name is shown
        /// for any other override.
        /// </summary>
        public string PlaylistName
        {
            get
            {
                if (PlayList.DailyPlaylist)
                    return DateTime.Now.ToString("dd MMMM yyyy");
                if (OverrideProfile == default(ProfileOverrideType))
                    return CurrentTimeSlot.PlaylistName;
                return PlayList.ShortName;
            }
        }
        #endregion

        /// <summary>
        /// Reloads the timetable and the music playlist for the current slot, and sets the given
        /// override, with resume reset to time-slot mode. Unlike the Load overloads, this method
        /// disconnects the database in its finally block, so it disconnects even when loading
        /// fails.
        /// </summary>
        public void LoadMusic(ChannelConfiguration settings, string mediaPath, LocalDataBase database, ProfileOverrideType overrideProfile, ref PlayHistory history)
        {
            try
            {

                OverrideProfile = overrideProfile;
                ResumeProfileType = ProfileResumeType.TimeSlot;
                ProfileResumeTime = "00:00:00";
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "Load Error " + ex.Message + " using default resume type.", LogMode.Error, SourceThread.Player);
                ResumeProfileType = ProfileResumeType.TimeSlot;
                OverrideProfile = ProfileOverrideType.Profile;
                ProfileResumeTime = "00:00:00";
            }

            try
            {

                // The timetable has to be loaded before CurrentProfile is asked for the slot. The
                // slot's ProfileId, shuffle and order settings then drive the playlist build, and
                // the slot's playlist duration is passed along as well.
                CurrentTimeTable.Load(database, TimeTableType, settings.Index);
                CurrentTimeSlot = CurrentTimeTable.CurrentProfile(false);
                PlayList.LoadPlaylist(settings.Index, settings.PlaylistGenerationMode, database, CurrentTimeSlot.ProfileId, CurrentTimeSlot.Shuffle, TimeTableType, true, settings.ArtistCollisionDepth, settings.TrackCollisionDepth, settings.EvenChristmas, CurrentTimeSlot.PlayOrder, CurrentTimeSlot.BpmOrder, settings.FeaturedArtist, settings.FeaturedArtistMaxDepth, ref history, settings.InsertRatioAudio, mediaPath, CurrentTimeTable.PlaylistDuration(CurrentTimeSlot.ProfileId,true));
                PlayList.ShortName = CurrentTimeSlot.PlaylistName;
                // Fresh empty items drop any reference into the previous playlist, so Playing and
                // PrepareNextPlayItem do not return a track from the old list.
                CurrentItem = new PlayItem();
                NextItem = new PlayItem();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "Load " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();

            }
        }
        /// <summary>
        /// Used for music or visual channels: it loads the timetable, takes the current slot and
        /// loads the matching playlist through the private type switch. The database connection is
        /// left open for the caller.
        /// </summary>
        public void Load(ChannelConfiguration settings, LocalDataBase database, string mediaPath, ref PlayHistory history)
        {
            try
            {
                CurrentTimeTable.Load(database, TimeTableType, settings.Index);
                CurrentTimeSlot = CurrentTimeTable.CurrentProfile(false);
                LoadPlaylist(settings, database, mediaPath, ref history);
                CurrentItem = new PlayItem();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "Load " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }
        /// <summary>
        /// Works like the overload above but without history or a media path, so only visual
        /// timetables get a playlist. Music types end up with the slot set but PlayList not
        /// reloaded.
        /// </summary>
        public void Load(ChannelConfiguration settings, LocalDataBase database)
        {
            try
            {
                CurrentTimeTable.Load(database, TimeTableType, settings.Index);
                CurrentTimeSlot = CurrentTimeTable.CurrentProfile(false);
                LoadPlaylist(settings, database);
                CurrentItem = new PlayItem();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "Load " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        #region PLAYLIST

        /// <summary>
        /// Chooses how to fill PlayList from TimeTableType. Visual types load visuals for the slot,
        /// while Music and Profile build an audio playlist that uses collision depths, ordering and
        /// history. Any other type leaves PlayList unchanged.
        /// </summary>
        private void LoadPlaylist(ChannelConfiguration settings, LocalDataBase database, string mediaPath, ref PlayHistory history)
        {
            try
            {
                switch (TimeTableType)
                {
                    case ProfileType.PrimaryVisuals:
                    case ProfileType.SecondaryVisuals:
                        PlayList.LoadVisuals(settings.Index, database, TimeTableType, CurrentTimeSlot.Shuffle, CurrentTimeSlot.ProfileId);
                        break;
                    case ProfileType.Music:
                    case ProfileType.Profile:
                        PlayList.LoadPlaylist(settings.Index, settings.PlaylistGenerationMode, database, CurrentTimeSlot.ProfileId, CurrentTimeSlot.Shuffle, TimeTableType, true, settings.ArtistCollisionDepth, settings.TrackCollisionDepth, settings.EvenChristmas, CurrentTimeSlot.PlayOrder, CurrentTimeSlot.BpmOrder, settings.FeaturedArtist, settings.FeaturedArtistMaxDepth, ref history, settings.InsertRatioAudio, mediaPath, CurrentTimeTable.PlaylistDuration(CurrentTimeSlot.ProfileId, true));
                        // The current and next items are reset only on the audio path. After
                        // loading visuals, the items from before are kept.
                        CurrentItem = new PlayItem();
                        NextItem = new PlayItem();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "LoadPlaylist " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }
        /// <summary>
        /// A visuals-only loader, used by the short Load and CheckIfTimeSlotChanged overloads. For
        /// any non-visual type it does nothing.
        /// </summary>
        private void LoadPlaylist(ChannelConfiguration settings, LocalDataBase database)
        {
            try
            {
                switch (TimeTableType)
                {
                    case ProfileType.PrimaryVisuals:
                    case ProfileType.SecondaryVisuals:
                        PlayList.LoadVisuals(settings.Index, database, TimeTableType, CurrentTimeSlot.Shuffle, CurrentTimeSlot.ProfileId);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "LoadPlaylist " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Replaces the active slot with a chosen profile item, and stores the resume rule and
        /// resume time that CheckTimeSlotChanged will apply later. A null item returns at once and
        /// leaves the state as it was. A type that no case matches still defaults the resume time
        /// and resets _resumeSetAt.
        /// </summary>
        public void LoadPlaylist(ProfileItem profileItem, bool nowNext,bool shuffle, ChannelConfiguration channelSettings, LocalDataBase channelDatabase, ref PlayHistory playerMusicHistory, string mediaPath, PlaylistIo playlistHandler, ProfileResumeType resumeProfileBehavior, string resumePlaylistTime, bool repeat)
        {
            try
            {
                if (profileItem == null)
                    return;
                LogWriter.WriteLine(channelSettings.Index, "Loading Playlist " + profileItem.PlaylistName,  LogMode.Information,SourceThread.Player);
                switch (profileItem.ProfileType_Id)
                {
                    case ProfileType.Unknown:
                    case ProfileType.Music:
                        // The Music and Unknown path leaves DailyPlaylist as it was, unlike the
                        // Events and User cases. So PlaylistName can still show the date if the
                        // playlist was daily before.
                        OverrideProfile = ProfileOverrideType.Profile;
                        // An id of 0 means the item arrived with only a name, so the timetable is
                        // searched by PlaylistName to get the full item, including its id and
                        // order settings.
                        if (profileItem.ProfileId == 0)
                            profileItem = CurrentTimeTable.SelectProfileByName(profileItem.PlaylistName);

                        PlayList.LoadPlaylist(channelSettings.Index, channelSettings.PlaylistGenerationMode, channelDatabase, profileItem.ProfileId, shuffle, ProfileType.Music, true, channelSettings.ArtistCollisionDepth, channelSettings.TrackCollisionDepth, channelSettings.EvenChristmas, profileItem.PlayOrder, profileItem.BpmOrder, channelSettings.FeaturedArtist, channelSettings.FeaturedArtistMaxDepth, ref playerMusicHistory, channelSettings.InsertRatioAudio,mediaPath,CurrentTimeTable.PlaylistDuration(profileItem.ProfileId,true));
                        PlayList.ShortName = profileItem.PlaylistName;
                        // The override item becomes CurrentTimeSlot. The next
                        // CheckIfTimeSlotChanged therefore compares the timetable's slot against
                        // this id, and an id that differs counts as a slot change.
                        CurrentTimeSlot = profileItem;
                        ProfileResumeTime = resumePlaylistTime;
                        ResumeProfileType = resumeProfileBehavior;
                        PlayList.RepeatPlaylist = repeat;
                        PlayList.ShufflePlaylist = shuffle;
                        break;
                    case ProfileType.Events:
                        OverrideProfile = ProfileOverrideType.UserEvent;
                        PlayList.DailyPlaylist = false;
                        if (profileItem.ProfileId == 0)
                            profileItem = CurrentTimeTable.SelectProfileByName(profileItem.PlaylistName);
                        // Events use the shorter LoadPlaylist overload, with fixed arguments in
                        // place of generation mode, ordering, history and duration.
                        PlayList.LoadPlaylist(channelSettings.Index, channelDatabase, profileItem.ProfileId, shuffle, profileItem.ProfileType_Id, true, channelSettings.ArtistCollisionDepth, channelSettings.TrackCollisionDepth, channelSettings.EvenChristmas,0,channelSettings.InsertRatioAudio);
                        PlayList.ShortName = profileItem.PlaylistName;
                        CurrentTimeSlot = profileItem;
                        ProfileResumeTime = resumePlaylistTime;
                        ResumeProfileType = resumeProfileBehavior;
                        PlayList.RepeatPlaylist = repeat;
                        PlayList.ShufflePlaylist = shuffle;
                        break;
                    case ProfileType.User:
                        OverrideProfile = ProfileOverrideType.User;
                        PlayList.DailyPlaylist = false;
                        // A user playlist comes from its reference file and not from the database
                        // profile, so the ProfileId is copied by hand. The total time is computed
                        // after any shuffle.
                        PlayList.Items = PlayList.LoadPlaylistFromReferenceFile(profileItem.PlaylistFileName, channelDatabase,MusicExceptionType.Normal);
                        PlayList.ShortName = profileItem.PlaylistName;
                        PlayList.ProfileId = profileItem.ProfileId;
                        if (shuffle)
                            PlayList.Items = PlayList.ShuffleArray(channelSettings.Index, PlayList.Items, channelSettings.ArtistCollisionDepth, channelSettings.TrackCollisionDepth, channelSettings.EvenChristmas,channelSettings.InsertRatioAudio);
                        CurrentTimeSlot = profileItem;
                        ProfileResumeTime = resumePlaylistTime;
                        ResumeProfileType = resumeProfileBehavior;
                        PlayList.RepeatPlaylist = repeat;
                        PlayList.ShufflePlaylist = shuffle;
                        PlayList.CalculateTotalTime(channelSettings.Index);
                        break;
                }
                // An empty or null resume time becomes midnight, so the Time resume case in
                // CheckTimeSlotChanged always has a string it can convert.
                if (string.IsNullOrEmpty(ProfileResumeTime))
                    ProfileResumeTime = "00:00:00";
                _resumeSetAt = DateTime.Now;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelSettings.Index, "LoadPlaylist " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }
        #endregion

        /// <summary>
        /// For visual timetables, asks the playlist for the next track and stamps it with a start
        /// time, an end time and its media type. For every other type, CurrentItem is returned
        /// unchanged. If an exception occurs, the method returns null, so callers must check for
        /// it.
        /// </summary>
        public PlayItem PrepareNextPlayItem(ChannelConfiguration settings, string mediaPath, string licenceKey, int parentDurationInSeconds)
        {
            try
            {
                switch (TimeTableType)
                {
                    case ProfileType.PrimaryVisuals:
                    case ProfileType.SecondaryVisuals:
                        CurrentItem = PlayList.RequestNextTrack(settings.Index, CurrentTimeSlot.Shuffle, 0, 0, false, 0);
                        // An empty file name means there is no track to play. The item is returned
                        // without stamping, so its end time stays as the playlist gave it.
                        if (!string.IsNullOrEmpty(CurrentItem.FileName))
                        {
                            CurrentItem.DateTimePlayed = DateTime.Now;
                            CurrentItem.PlayTime24Hrs = DateTime.Now.ToString("HH:mm:ss");
                            // The end time is the seconds of the start clock plus the seconds of
                            // the Duration string, formatted back to a clock string. For example,
                            // a start of 10:00:00 (36000 s) plus a duration of 00:03:30 (210 s)
                            // gives 36210 s. IsVisualFinished later compares against this value.
                            CurrentItem.EndTime24Hrs = TimeUtils.FormatToHourMinutesSeconds(TimeUtils.FormatToSeconds(CurrentItem.PlayTime24Hrs) + TimeUtils.FormatToSeconds(CurrentItem.Duration), false);
                            // Media-type parsing gets the directory of the item's full path,
                            // whereas PrepareSetPlayItem passes mediaPath as it is.
                            CurrentItem.ParseMediaType(System.IO.Path.GetDirectoryName( CurrentItem.LongFileName(mediaPath)), licenceKey, settings.ZoneId.ToString(), parentDurationInSeconds);
                        }
                        return CurrentItem;
                    default:
                        return CurrentItem;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "PrepareNextPlayItem " + ex.Message, LogMode.Error, SourceThread.Player);
                return null;
            }
        }
        /// <summary>
        /// Adopts an item the caller picked in place of the playlist's next item. For visual
        /// timetables it stamps the item the same way PrepareNextPlayItem does. For other types it
        /// stores the item as CurrentItem without changing it.
        /// </summary>
        public PlayItem PrepareSetPlayItem(PlayItem playItem, ChannelConfiguration settings, string mediaPath, string licenceKey, int parentDurationInSeconds)
        {
            try
            {
                switch (TimeTableType)
                {
                    case ProfileType.PrimaryVisuals:
                    case ProfileType.SecondaryVisuals:
                        playItem.DateTimePlayed = DateTime.Now;
                        playItem.PlayTime24Hrs =DateTime.Now.ToString("HH:mm:ss");
                        playItem.EndTime24Hrs = TimeUtils.FormatToHourMinutesSeconds(TimeUtils.FormatToSeconds(playItem.PlayTime24Hrs) + TimeUtils.FormatToSeconds(playItem.Duration), false);
                        // Ticks divided by TicksPerSecond gives whole seconds since
                        // DateTime.MinValue. Adding DurationInSeconds gives an absolute end that,
                        // unlike EndTime24Hrs, does not depend on the time of day.
                        playItem.EndTimeInSeconds = DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond + playItem.DurationInSeconds;
                        playItem.ParseMediaType(mediaPath, licenceKey, settings.ZoneId.ToString(), parentDurationInSeconds);
                        break;
                }
                CurrentItem = playItem;
                return CurrentItem;

            
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "PrepareNextPlayItem " + ex.Message, LogMode.Error, SourceThread.Player);
                return null;
            }
        }
        /// <summary>
        /// Moves the play index back one step, so the item PrepareNextPlayItem asked for can be
        /// handed out again. From 0 it goes to -1, which Playing treats as the start.
        /// </summary>
        public void AbortNextPreparePlayItem()
        {
            if (PlayList.PlayIndex > -1)
                PlayList.PlayIndex--;
        }

        /// <summary>
        /// Reloads when the timetable's current slot has a different ProfileId from the active
        /// slot, or when forceresume is set. The non-short-circuit | evaluates both sides. It
        /// returns true only when a change was applied, and on the way it clears any override back
        /// to profile and time-slot resume.
        /// </summary>
        public bool CheckIfTimeSlotChanged(ChannelConfiguration settings, LocalDataBase database, bool forceresume, string mediaPath, ref PlayHistory history)
        {
            try
            {
                var profileItem = CurrentTimeTable.CurrentProfile(false);
                if ((!(profileItem.ProfileId == CurrentTimeSlot.ProfileId)) | forceresume)
                {
                    if (profileItem.PlaylistName != null)
                        LogWriter.WriteLine(settings.Index, "Loading timetable.  " + profileItem.PlaylistName, LogMode.Information, SourceThread.Player);
                    CurrentTimeSlot = profileItem;
                    // A daily playlist is kept across slot changes unless the reload is forced. In
                    // that case only CurrentTimeSlot moves on and the tracks stay as they are.
                    if (!PlayList.DailyPlaylist | forceresume)
                        LoadPlaylist(settings, database, mediaPath, ref history);
                    OverrideProfile = ProfileOverrideType.Profile;
                    ResumeProfileType = ProfileResumeType.TimeSlot;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "CheckIfTimeSlotChanged " + ex.Message, LogMode.Error, SourceThread.Player);
                return false;
            }
        }
        /// <summary>
        /// The visuals form of the check above: every change or forced resume reloads, because the
        /// short LoadPlaylist loads visuals only, and no daily-playlist test is made.
        /// </summary>
        public bool CheckIfTimeSlotChanged(ChannelConfiguration settings, LocalDataBase database, bool forceresume)
        {
            try
            {
                var profileItem = CurrentTimeTable.CurrentProfile(false);
                if ((!(profileItem.ProfileId == CurrentTimeSlot.ProfileId)) | forceresume)
                {
                    CurrentTimeSlot = profileItem;
                    LoadPlaylist(settings, database);
                    OverrideProfile = ProfileOverrideType.Profile;
                    ResumeProfileType = ProfileResumeType.TimeSlot;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "CheckIfTimeSlotChanged " + ex.Message, LogMode.Error, SourceThread.Player);
                return false;
            }
        }

        /// <summary>
        /// The polling entry point. It first deals with the end of the playlist, then applies the
        /// resume rule to decide whether the timetable takes control again. It returns true when
        /// the timetable slot was reloaded. A repeating playlist is reset in place and can still
        /// return false.
        /// </summary>
        public bool CheckTimeSlotChanged(ChannelConfiguration settings, LocalDataBase database, bool forceresume, string mediaPath, ref PlayHistory history)
        {
            try
            {
                if (PlayList.RepeatPlaylist)
                {
                    // End of playlist means the index is on or past the last item. With 10 items
                    // and PlayIndex 9, 9 + 1 >= 10 is true. An index of -1 means nothing has
                    // played yet, so it does not count.
                    if ((PlayList.PlayIndex != -1) && (PlayList.PlayIndex + 1 >= PlayList.Items.Count))
                    {

                        if (PlayList.ShufflePlaylist)
                        {
                            // If the playlist has no more items than a collision depth, the
                            // separation rule cannot be met. For example, 5 items with an artist
                            // depth of 8 are reshuffled with both depths set to 0.
                            if ((PlayList.Items.Count <= settings.ArtistCollisionDepth) || (PlayList.Items.Count <= settings.TrackCollisionDepth))
                            {
                                LogWriter.WriteLine(settings.Index, "End of Playlist, Artist or Track Collision is greater than playlist, disabling for shuffle.", LogMode.Information, SourceThread.Player);
                                PlayList.Items = PlayList.ShuffleArray(settings.Index, PlayList.Items, 0, 0, settings.EvenChristmas, settings.InsertRatioAudio);
                            }
                            else
                            {
                                LogWriter.WriteLine(settings.Index, "End of Playlist, Shuffling Playlist.", LogMode.Information, SourceThread.Player);
                                PlayList.Items = PlayList.ShuffleArray(settings.Index, PlayList.Items, settings.ArtistCollisionDepth, settings.TrackCollisionDepth, settings.EvenChristmas, settings.InsertRatioAudio);
                            }
                        }
                        //  Reset Play Index.
                        PlayList.PlayIndex = -1;

                    }
                }
                else
                {
                    // A playlist that does not repeat hands control back to the timetable as soon
                    // as it ends, whatever the resume rule says.
                    if ((PlayList.PlayIndex != -1) && (PlayList.PlayIndex + 1 >= PlayList.Items.Count))
                    {
                        LogWriter.WriteLine(settings.Index, "End of Playlist, shuffle disabled, resuming timetable.", LogMode.Information, SourceThread.Player);
                        return CheckIfTimeSlotChanged(settings, database, true, mediaPath, ref history);
                    }
                }
                // Only override values that convert to an unsigned number no greater than 4 reach
                // the resume switch. Any other value, including a negative one that turns into a
                // large unsigned number, returns false.
                if ((uint)OverrideProfile <= 4u)
                {
                    switch (ResumeProfileType)
                    {
                        case ProfileResumeType.Time:
                            // The resume time is the next occurrence of that time of day after the
                            // playlist was loaded, so a time earlier than the load time falls on
                            // the following day. A string that cannot be parsed throws, is logged,
                            // and returns false.
                            DateTime resumeAt = _resumeSetAt.Date + Convert.ToDateTime(ProfileResumeTime).TimeOfDay;
                            // For example, a playlist loaded at 22:00 with a resume time of
                            // 06:00:00 gives 06:00 on the load day. That is not after the load
                            // time, so it moves to 06:00 on the next day.
                            if (resumeAt <= _resumeSetAt)
                                resumeAt = resumeAt.AddDays(1);
                            if (DateTime.Now >= resumeAt)
                            {
                                LogWriter.WriteLine(settings.Index, "Resume time reached, loading timetable.", LogMode.Information, SourceThread.Player);
                                return CheckIfTimeSlotChanged(settings, database, true, mediaPath, ref history);
                            }
                            return false;
                        case ProfileResumeType.TimeSlot:
                            // Time-slot mode passes the caller's forceresume flag through, so an
                            // override ends only when the timetable slot really changes, or when
                            // the caller forces it.
                            return CheckIfTimeSlotChanged(settings, database, forceresume, mediaPath, ref history);
                        case ProfileResumeType.Never:
                        default:
                            return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "CheckTimeSlotChanged " + ex.Message, LogMode.Error, SourceThread.Player);
                return false;
            }
        }
        /// <summary>
        /// Finds the item whose scheduled window holds the current time of day, in seconds since
        /// midnight, and sets PlayList.PlayIndex and the item's seek offset to match. A playlist
        /// that is null or empty returns a placeholder item whose artist and title are both
        /// "Error", and any exception returns it too.
        /// </summary>
        public PlayItem Playing(int buffer)
        {
            PlayItem invalidPlayItem = new PlayItem() { Artist="Error", Title="Error"  };
            if (PlayList == null)
                return invalidPlayItem;
            if (PlayList.Count == 0)
                return invalidPlayItem;
            // An index of -1 means nothing has started yet. Setting it to 0 lets the search begin
            // at the first item, and this value persists even if no window matches.
            if (PlayList.PlayIndex == -1)
                PlayList.PlayIndex = 0;
            try
            {
                System.DateTime timeNow = System.DateTime.Now;
                int elapsedTime = TimeUtils.FormatToSeconds(timeNow.ToString("HH:mm:ss"));
                //Loop through non-played items. We don't know which items were played as we can go backwards and forwards.
                for (int i = (PlayList.PlayIndex); i < PlayList.Items.Count; i++)
                {
                    CurrentItem = PlayList.Items[i];
                    NextItem = new PlayItem();

                    // When the current item is the last one, there is no next start time to bound
                    // its window. So the last item is returned as it is, without updating
                    // PlayIndex or Seek.
                    if (i + 1 < PlayList.Items.Count)
                    {
                        if (PlayList.Items.Count > 1)
                        {
                            NextItem = PlayList.Items[i + 1];
                        }
                        else
                        {
                            NextItem = new PlayItem();
                        }
                    }
                    else
                    {
                        return CurrentItem;
                    }

                    // The buffer moves both ends of the window earlier. For example, with a buffer
                    // of 5, a current start of 36000, a next start of 36200 and a time of 36100,
                    // this item is chosen and seek is |36100 − 36000| = 100 seconds.
                    if (elapsedTime >= (CurrentItem.PlayTimeInSeconds - buffer) && elapsedTime <= (NextItem.PlayTimeInSeconds - buffer))
                    {
                        PlayList.PlayIndex = i;
                        CurrentItem.Seek = System.Math.Abs(elapsedTime - CurrentItem.PlayTimeInSeconds);
                        return CurrentItem;
                    }
                }

                // If no window matched before the last item was reached, the item at the stored
                // index is returned. That is the index the loop started from, or 0 when it was -1.
                if (PlayList.PlayIndex < PlayList.Items.Count)
                {
                    return PlayList.Items[PlayList.PlayIndex];
                }
                else
                {
                    return invalidPlayItem;
                }
            }
            catch
            {
                return invalidPlayItem;
            }
        }
        /// <summary>
        /// Reports whether the current visual's stamped end time has passed, by comparing both as
        /// seconds since midnight. For example, an end of 10:05:00 gives 36300, so from 10:05:00 on
        /// it returns true. A null item or any exception also gives true, which lets the caller
        /// move on to the next visual.
        /// </summary>
        public bool IsVisualFinished(ChannelConfiguration settings)
        {
            try
            {
                if (CurrentItem == null)
                    return true;
                System.DateTime timeNow = System.DateTime.Now;
                int elapsedTime = TimeUtils.FormatToSeconds(timeNow.ToString("HH:mm:ss"));
                int startTime = TimeUtils.FormatToSeconds(CurrentItem.EndTime24Hrs);
                if (elapsedTime >= startTime)
                    return true;
                else
                    return false;
            }
            catch(Exception ex)
            {
                LogWriter.WriteLine(settings.Index, "IsVisualFinished " + ex.Message, LogMode.Error, SourceThread.Player);
                return true;
            }
        }
    }
}
