/*
 * Represents one playable track, adding scheduling, download, request and display fields to the
 * timing and media-type logic inherited from PlayItemTimed. Every constructor chains to the
 * parameterless one. That one runs the PlayItemTimed defaults and then Init, so any field a
 * constructor does not set keeps those defaults. The path helpers build local file locations from
 * ServerPath and FileName, and Url reads a link stored inside a media file. The remaining methods
 * turn the item into tab-separated text or a TrackInfo.
 */
using System;
using System.IO;
using com.torrino.common;
using com.torrino.downloader;
using com.torrino.discover;

namespace com.torrino.player
{
    public class PlayItem : PlayItemTimed
    {
        /// <summary>
        /// Sets only the media type; titles, file name and timing keep their empty or zero
        /// defaults.
        /// </summary>
        public PlayItem(PlayItemType playType) : this()
        {
            this.MediaType = playType;
        }
        /// <summary>
        /// Copies just the display and file fields; Genre1 stays empty and Enabled stays true from
        /// Init instead of taking the source values.
        /// </summary>
        public PlayItem(PlayItemBase item) : this()
        {
            this.Artist = item.Artist;
            this.Title = item.Title;
            this.FileName = item.FileName;

        }

        /// <summary>
        /// Copies every PlayItemBase field except BaseMediaType, and stores the caller's list
        /// position as Index.
        /// </summary>
        public PlayItem(PlayItemBase item, Int32 index) : this()
        {
            this.Index = index;
            this.Artist = item.Artist;
            this.Title = item.Title;
            this.FileName = item.FileName;
            this.Genre1 = item.Genre1;
            this.Era = item.Era;
            this.Bpm = item.Bpm;
            this.Favorite = item.Favorite;
            this.Enabled = item.Enabled;

        }

        /// <summary>
        /// DurationInSeconds stays 0 and Duration stays empty here, so anything reading the length
        /// sees zero until it is set.
        /// </summary>
        public PlayItem(String sourceFileName, String extraDataString, PlayItemType itemType)
            : this()
        {
            this.FileName = sourceFileName;
            this.ExtraData = extraDataString;
            this.MediaType = itemType;
        }
        public PlayItem(String sourceFileName, String extraDataString, Int32 extraDuration, PlayItemType itemType)
            : this()
        {
            this.FileName = sourceFileName;
            this.ExtraData = extraDataString;
            this.DurationInSeconds = extraDuration;
            try
            {
                // Keeps the text form in step with the seconds: 90 gives "00:01:30", and 90000
                // gives "1.01:00:00" because TimeSpan adds a day part.
                this.Duration = TimeSpan.FromSeconds(extraDuration).ToString();
            }
            catch  
            {
            }
            this.MediaType = itemType;
        }
        /// <summary>
        /// Unlike the other overloads this one takes the parent flag from the caller, while the
        /// Duration text stays empty.
        /// </summary>
        public PlayItem(String sourceFileName, String extraDataString, PlayItemType itemType, Int32 durationS, Boolean parent)
            : this()
        {
            this.FileName = sourceFileName;
            this.ExtraData = extraDataString;
            this.MediaType = itemType;
            this.DurationInSeconds = durationS;
            this.IsParent = parent;

        }
        /// <summary>
        /// This is the default constructor for PlayItem objects.
        /// </summary>
        public PlayItem() : base()
        {
            // Runs after the PlayItemTimed constructor has set its defaults, and every other
            // constructor assigns its arguments after this, so arguments win over Init values.
            Init();
        }

        /// <summary>
        /// Builds an item from a track id and names only; FileName stays empty until set.
        /// </summary>
        public PlayItem(String trackid, String artist, String title):this()
        {
            this.TrackId = trackid;
            this.Artist = artist;
            this.Title = title;
        }

        public String TrackId { get; set; }

        public String Album { get; set; }

        public String PlayTime24Hrs { get; set; }

        public String EndTime24Hrs { get; set; }

        public Boolean Encryption { get; set; }

        public Int32 Size { get; set; }

        public Int32 StyleId { get; set; }

        public Int32 DownloadTime { get; set; }

        public DateTime DateAquired { get; set; }

        public string Status { get; set; }

        public DownloadFileStatus FileStatus { get; set; }

        public Int32 CrossFade { get; set; }

        public Int64 FileLength { get; set; }

        public String ServerPath { get; set; }

        public Int32 ScheduleId { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public Boolean Timed { get; set; }

        public Boolean Played { get; set; }

        public Boolean ValidMonday { get; set; }

        public Boolean ValidTuesday { get; set; }

        public Boolean ValidWednesday { get; set; }

        public Boolean ValidThursday { get; set; }

        public Boolean ValidFriday { get; set; }

        public Boolean ValidSaturday { get; set; }

        public Boolean ValidSunday { get; set; }

        public string KeyboardInterupt { get; set; }

        public Int32 Volume { get; set; }

        public Int32 Balance { get; set; }

        public Int32 FromProfileId { get; set; }

        public Int32 Index { get; set; }

        public DateTime DateTimePlayed { get; set; }

        public Int32 ChannelTrackRequestId { get; set; }

        public Int32 TrackRejectionMessage { get; set; }

        public TrackRequestStatus TrackRequestStatusId { get; set; }

        /// <summary>
        /// Location to store the artwork for the track
        /// </summary>
        public String Artwork { get; set; }


        public Int32 JukeboxVotes { get; set; }

        /// <summary>
        /// This Init() method is called by all constructors, it initialises all members.
        /// This is a common way to set default values.
        /// </summary>
        public void Init()
        {
            Volume = -10000;
            // DateTimePlayed starts at a fixed past value parsed with the current culture's date
            // rules, and TrackRequestStatusId starts as Profiled.
            DateTimePlayed = DateTime.Parse("01/01/1990 00:00:00");
            this.TrackRequestStatusId = TrackRequestStatus.Profiled;
            this.Favorite = false;
            this.Enabled = true;
            this.StyleId = 0;
            this.JukeboxVotes = 0;
            this.Genre1 = "";
        }


        public String LongFileName(String mediaPath)
        {
            // Path.Combine inserts separators as needed: mediaPath "D:\Media", ServerPath "pop"
            // and FileName "a.mp3" give "D:\Media\pop\a.mp3". A rooted ServerPath or FileName
            // discards the parts before it.
            return Path.Combine(mediaPath, this.ServerPath, this.FileName);
        }

        public String LongFileName(String mediaPath, String ramDiskPath, Int32 channelIndex)
        {
            // A non-empty ramDiskPath takes precedence and ServerPath is ignored: "R:\", channel 2
            // and "a.mp3" give "R:\2\a.mp3", one folder per channel index.
            if (!String.IsNullOrEmpty(ramDiskPath))
            {
                return Path.Combine(ramDiskPath, channelIndex.ToString(), this.FileName);
            }
            else
            {
                return Path.Combine(mediaPath, this.ServerPath, this.FileName);
            }
        }
        public String Url(String mediaPath)
        {
            // The path is built by plain concatenation, so mediaPath must already end with a
            // separator. The whole text is read and only '\n' characters are trimmed from its
            // ends, so a trailing '\r' remains.
            using(StreamReader reader = new StreamReader(mediaPath + this.FileName))
            {
                return reader.ReadToEnd().Trim('\n');
            }
        }

        public void Print()
        {

            Console.WriteLine(this.TrackId + "\t" + this.Artist + "\t" + this.Title);
        }

        public String ToPlayBackLog(ProfileType parentPlaylist)
        {
            // The ProfileType is written by its enum name, followed by artist, title, file name
            // and length in seconds, all tab-separated.
            return parentPlaylist + "\t" + this.Artist + "\t" + this.Title + "\t" + this.FileName + "\t" + this.DurationInSeconds;
        }
        /// <summary>
        /// Override the base ToString() method so that it outputs
        /// this object to its file format.
        /// </summary>
        /// <returns>Formatted string output.</returns>
        public override String ToString()
        {
            // Fields are joined in this fixed order as 37 tab-separated columns. Null strings
            // become empty columns, and the dates use the current culture's default format.
            // Enabled is written in both the sixth and the twenty-first column.
            return this.TrackId + "\t" +
                    this.Artist + "\t" +
                    this.Title + "\t" +
                    this.Album + "\t" +
                    this.FileName + "\t" +
                    this.Enabled.ToString() + "\t" +
                    this.Duration + "\t" +
                    this.DurationInSeconds + "\t" +
                    this.PlayTimeInSeconds + "\t" +
                    this.PlayTime24Hrs + "\t" +
                    this.Encryption.ToString() + "\t" +
                    this.HasAudio.ToString() + "\t" +
                    this.HasVideo.ToString() + "\t" +
                    this.Size + "\t" +
                    this.Reference + "\t" +
                    this.Genre1 + "\t" +
                    this.Era + "\t" +
                    this.Bpm + "\t" +
                    this.DateAquired + "\t" +
                    this.Status + "\t" +
                    this.Enabled.ToString() + "\t" +
                    this.FileStatus + "\t" +
                    this.PositionInSeconds + "\t" +
                    this.IsAdvert.ToString() + "\t" +
                    this.ScheduleId + "\t" +
                    this.ValidFrom + "\t" +
                    this.ValidTo + "\t" +
                    this.Timed.ToString() + "\t" +
                    this.Played.ToString() + "\t" +
                    this.ValidMonday.ToString() + "\t" +
                    this.ValidTuesday.ToString() + "\t" +
                    this.ValidWednesday.ToString() + "\t" +
                    this.ValidThursday.ToString() + "\t" +
                    this.ValidFriday.ToString() + "\t" +
                    this.ValidSaturday.ToString() + "\t" +
                    this.ValidSunday.ToString() + "\t" +
                    this.Index;

        }

        public TrackInfo ToTrackInfo()
        {
            // Joins ServerPath and FileName with a forward slash instead of Path.Combine, giving a
            // path such as "pop/a.mp3" on any platform; Length comes from FileLength.
            return new TrackInfo() { 
                FileName = this.ServerPath + "/" + this.FileName,
                Length = this.FileLength,  
                BaseMediaType = 1
            };
        }
    }
}
