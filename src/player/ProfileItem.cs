using System;
using System.IO;

using com.torrino.downloader;
using com.torrino.common;
using com.torrino.web;


namespace com.torrino.player
{
    /// <summary>
    /// A schedulable profile built on a zone playlist, with day validity and resume settings.
    /// </summary>
    public class ProfileItem : ZonePlaylist
    {

        #region Constructors

        /// <summary>
        /// ProfileItem Constructor initialises the members to an empty object.
        /// </summary>
        public ProfileItem() : base()
        {
            Init();
        }

        /// <summary>
        /// Init is not called here, so Shuffle, PlayOrder and the resume type keep their base
        /// defaults.
        /// </summary>
        public ProfileItem(ZonePlaylist zonePlaylist, ProfileType profileTypeId)
            : base()
        {
            this.PlaylistId = zonePlaylist.PlaylistId;
            this.PlaylistName = zonePlaylist.PlaylistName;
            this.ProfileTypeId = zonePlaylist.ProfileTypeId;
            // Tracks is shared by reference with the source playlist.
            this.Tracks = zonePlaylist.Tracks;
            this.LastSyncDate=zonePlaylist.LastSyncDate;
            this.ProfileType_Id = profileTypeId;
            this.StartTime = zonePlaylist.StartTime;
        }

        public ProfileItem(String path, String name, Int32 index)
            : base()
        {
            Init();

            this.PlaylistName = name;
            // path and name are joined by concatenation, so path must end with a separator.
            this.PlaylistFileName = path + name;
            this.Index = index;

            // A missing file leaves the track list and TrackCount as set by the base class.
            if (File.Exists(path + name))
            {
                using (StreamReader input = new StreamReader(path + name))
                {
                    // Splitting on both '\r' and '\n' and dropping empties skips blank lines, so
                    // TrackCount counts only non-blank lines.
                    String[] tracks = input.ReadToEnd().Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    TrackCount = tracks.GetUpperBound(0) + 1;
                    foreach (String track in tracks)
                    {
                        this.Tracks.Add(track);
                    }
                }

            }
        }

        #endregion
        #region Properties

        public int Index { get; set; }

        /// <summary>
        /// the id of the profile, this is a unique identifier for the class, it cannot change during lifetime of the object.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The id of which profile profiletype this profile matches (eq Day, Evening, Commercial)
        /// </summary>
        public ProfileType ProfileType_Id { get; set; }

        /// <summary>
        /// The date that the profile starts broadcasting
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The playlist shuffle state
        /// </summary>
        public Boolean Shuffle { get; set; }

        /// <summary>
        /// the playlist class that this profile is assigned to
        /// </summary>
        public PlaylistBase PlayList { get; set; }


        public String PlaylistFileName { get; set; }


        public Boolean ValidMonday { get; set; }
        public Boolean ValidTuesday { get; set; }
        public Boolean ValidWednesday { get; set; }
        public Boolean ValidThursday { get; set; }
        public Boolean ValidFriday { get; set; }
        public Boolean ValidSaturday { get; set; }
        public Boolean ValidSunday { get; set; }

        public long SortNumber { get; set; }

        public ProfileResumeType ResumeProfile { get; set; }

        public DateTime ResumeProfileTime { get; set; }

        public String PlayOrder { get; set; }
        public Int32 BpmOrder { get; set; }

        public Int32 TrackCount { get; set; }

        /// <summary>
        /// Used to set or tell if the localplaylist needs to sync with the remote playlist 
        /// </summary>
        public Boolean SyncServer { get; set; }
        #endregion
        #region INI helper methods
        /// <summary>
        /// This Init() method is called by the constructors, it initialises the members.
        /// This is a common way to set default values.
        /// </summary>
        public void Init()
        {
            this.Id = Guid.NewGuid();
            this.PlaylistName = "";
            this.PlaylistFileName = "";
            this.ResumeProfile = ProfileResumeType.Day;
            // PlayOrder is text and defaults to "0".
            this.PlayOrder = "0";
            // Profiles shuffle by default.
            this.Shuffle = true;
        }
        #endregion
    }
}
