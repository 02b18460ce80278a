/*
 * Arranges profile items into the grouped structures a playlist picker shows. CreateGroup and
 * CreateSectionGroup build up to three groups (timetable, events, user) from the lists they
 * receive and skip timetable or events when they are null or empty. MergeProfileItems flattens the
 * same inputs into one list. CreateSectionGroup also splits each group into rows through
 * CreateProfileGroupTableData. Both group builders can append a placeholder item to the caller's
 * user list, changing that list in place, and on any exception they log it and return null.
 */
using System;
using System.Collections.Generic;
using com.torrino.common;

namespace com.torrino.player
{
    public static class PlaylistGroupCreator
    {
        /// <summary>
        /// Cuts trackList into consecutive rows of columns items and keeps the trailing partial
        /// row; e.g. 5 tracks with columns 2 give rows of 2, 2 and 1. A columns of 0 or below never
        /// closes a row early, so all tracks land in one group, and an empty list gives an empty
        /// result.
        /// </summary>
        public static List<ProfileItemGroup> CreateProfileGroupTableData(List<ProfileItem> trackList, int columns)
        {
            var output = new List<ProfileItemGroup>();
            int count = 0;
            var group = new ProfileItemGroup();
            
            foreach (var track in trackList)
            {
                group.Items.Add(track);
                count++;
                if (columns != 0 && count == columns)
                {
                    count = 0;
                    output.Add(group);
                    group = new ProfileItemGroup();
                }
            }
            if (group.Items.Count >= 1)
                output.Add(group);

            return output;
        }

        public static List<PlaylistGroupItem> CreateGroup(List<ProfileItem> timeTable, List<ProfileItem> events, List<ProfileItem> user, string createNewPlaylistGuid)
        {
            try
            {
                var output = new List<PlaylistGroupItem>();

                if (timeTable != null && timeTable.Count >= 1)
                {
                    // Items holds the caller's list itself, not a copy.
                    var tableGroup = new PlaylistGroupItem
                        {
                            Name = "TimeTable", PlaylistMode = PlaylistType.Daily, Items = timeTable
                        };

                    output.Add(tableGroup);
                }

                if (events != null && events.Count >= 1)
                {
                    var eventGroup = new PlaylistGroupItem
                        {
                            Name = "Events", PlaylistMode = PlaylistType.Event, Items = events
                        };
                    output.Add(eventGroup);
                }
                
                // The placeholder is identified only by its PlaylistName matching
                // createNewPlaylistGuid.
                var createPlaylistDummyItem = new ProfileItem { PlaylistName = createNewPlaylistGuid };
                var userGroup = new PlaylistGroupItem
                    {
                        Name = "User", PlaylistMode = PlaylistType.Event
                    };

                if (user != null)
                {
                    userGroup.Items = user;
                    if (user.Count == 0) // no items
                    {
                        if (!string.IsNullOrEmpty(createNewPlaylistGuid))
                            user.Add(createPlaylistDummyItem);
                    }
                    else // if last not the create dummy item
                        if (user[user.Count - 1].PlaylistName != createNewPlaylistGuid && !string.IsNullOrEmpty(createNewPlaylistGuid))
                            user.Add(createPlaylistDummyItem);
                }
                else if (!string.IsNullOrEmpty(createNewPlaylistGuid))
                    userGroup.Items = user = new List<ProfileItem> {createPlaylistDummyItem};


                // When user is null and there is no guid, Items is still the constructor's empty
                // list, so the User group is left out.
                if (userGroup.Items.Count >= 1)
                    output.Add(userGroup);

                return output;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Error: " + ex.Message, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        public static List<ProfileItem> MergeProfileItems(List<ProfileItem> timeTable, List<ProfileItem> events, List<ProfileItem> user, string createNewPlaylistGuid)
        {
            try
            {
                var output = new List<ProfileItem>();

                // Items are appended in timetable, events, user order; null or empty inputs are
                // skipped, and none of the inputs is modified.
                if (timeTable != null && timeTable.Count >= 1)
                    foreach (var item in timeTable)
                        output.Add(item);
                if (events != null && events.Count >= 1)
                    foreach (var item in events)
                        output.Add(item);
                if (user != null && user.Count >= 1)
                    foreach (var item in user)
                        output.Add(item);

                return output;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Error: " + ex.Message, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        public static List<ProfileItemSection> CreateSectionGroup(List<ProfileItem> timeTable, List<ProfileItem> events, 
            List<ProfileItem> user, int groupLength, bool allowCreatePlaylists)
        {
            try
            {
                var output = new List<ProfileItemSection>();

                if (timeTable != null && timeTable.Count >= 1)
                {
                    var tableGroup = new ProfileItemSection
                        {
                            Name = "TimeTable", 
                            PlaylistMode = PlaylistType.Daily, 
                            Items = CreateProfileGroupTableData(timeTable, groupLength)
                        };

                    output.Add(tableGroup);
                }

                if (events != null && events.Count >= 1)
                {
                    var eventGroup = new ProfileItemSection
                        {
                            Name = "System Playlists", 
                            PlaylistMode = PlaylistType.Event, 
                            Items = CreateProfileGroupTableData(events, groupLength)
                        };
                    output.Add(eventGroup);
                }

                // Here the placeholder is recognised by the literal name "Create Playlist" rather
                // than by a guid.
                var createPlaylistDummyItem = new ProfileItem { PlaylistName = "Create Playlist" };
                var userGroup = new ProfileItemSection
                    {
                        Name = "User Playlists", PlaylistMode = PlaylistType.Event
                    };
                
                // With no braces, the else pairs with the inner user null check, so a fresh list
                // holding only the placeholder is created only when creation is allowed.
                if(allowCreatePlaylists)
                    if (user != null)
                    {
                        if (user.Count == 0) // no items
                            user.Add(createPlaylistDummyItem);
                        else // if last not the create dummy item
                            if (user[user.Count - 1].PlaylistName != "Create Playlist")
                                user.Add(createPlaylistDummyItem);
                    }
                    else
                        user = new List<ProfileItem> {createPlaylistDummyItem};
                
                    
                // Unlike CreateGroup, a non-null user list always yields a User Playlists section,
                // even an empty one; with creation disallowed and user null, no section is added.
                if (user != null)
                {
                    userGroup.Items = CreateProfileGroupTableData(user, groupLength);
                    output.Add(userGroup);
                }
                

                return output;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CreateSectionGroup: " + ex.Message, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }
    }

    /// <summary>
    /// The constructor fills Items, Name and Footer, so CreateGroup can read Items.Count without a
    /// null check.
    /// </summary>
    public class PlaylistGroupItem
    {
        public PlaylistGroupItem()
        {
            Items = new List<ProfileItem>();
            Name = "";
            Footer = "";
        }
        public string Name { get; set; }
        public string Footer { get; set; }
        public PlaylistType PlaylistMode { get; set; }
        public List<ProfileItem> Items { get; set; }
    }
}
