/*
 * Adds playback timing and media classification to the base track fields. Parse fills an item from
 * one playlist line split on a tab between hash signs. It returns the parent end time to pass into
 * the next call, and adverts that start before that time become visual overlays. ParseMediaType
 * picks the media type from the file extension and sets the visual, video and parent flags as it
 * goes; for web items it also reads a URL template and fills its placeholders. Update turns a
 * millisecond position into seconds and a percentage of the duration.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using com.torrino.common;

namespace com.torrino.player
{
    public class PlayItemTimed : PlayItemBase
    {
        /// <summary>
        /// Placeholders replaced inside a web file's URL; both spellings of the licence key are
        /// accepted and receive the same value.
        /// </summary>
        private const String UrlPlaceholderLicensekey = "#LICENSEKEY#";
        private const String UrlPlaceholderLicencekey = "#LICENCEKEY#";
        private const String UrlPlaceholderChannelid = "#CHANNELID#";
        private const String UrlPlaceholderParentduration = "#PARENTDURATION#";

        /// <summary>
        /// -1 marks a time not yet known; Parse sets both from a full playlist line.
        /// </summary>
        public Int64 EndTimeInSeconds = -1L;
        public Int32 PlayTimeInSeconds = -1;



        #region Constructors
        /// <summary>
        /// Defaults every item to a non-advert parent with empty text and zero timing;
        /// PlayTimeInSeconds stays -1 until parsed.
        /// </summary>
        public PlayItemTimed()
        {
            Title = "";
            Artist = "";
            Reference = "0";
            Duration = "";
            FileName = "";
            PlayTime = "";
            PlayTimeInSeconds = -1;
            Seek = 0;
            DurationInSeconds = 0;
            PositionInSeconds = 0;
            EndTime = "";
            IsAdvert = false;
            HasVideo = false;
            IsVisual = false;
            IsParent = true;
        }

        public PlayItemTimed(String playListItem, String musicExtension, String streamingExtension)
        {
            // Passing -1 as the parent time means an advert with a non-negative play time parsed
            // here is treated as a parent.
            Parse(playListItem, -1L, musicExtension, streamingExtension);
        }
        #endregion

        #region Properties
        public Int32 ArtistId { get; set; }

        public String Duration { get; set; }

        public String Reference { get; set; }

        public String PlayTime { get; set; }

        public Int32 Seek { get; set; }

        public Int32 DurationInSeconds { get; set; }

        public double PositionInSeconds { get; set; }

        public Int32 PositionInMilliSeconds { get; set; }

        public Int32 Progress { get; set; }

        public String EndTime { get; set; }

        public Boolean IsAdvert { get; set; }

        public Boolean HasVideo { get; set; }

        public Boolean HasAudio { get; set; }

        public Boolean IsVisual { get; set; }

        public Boolean IsParent { get; set; }

        public Boolean IsVisible { get; set; }

        public String ExtraData { get; set; }

        public PlayItemType MediaType { get; set; }

        public Boolean IsWebWithParentDurationPlaceholder { get; set; }
        #endregion

        #region Methods

        public void Update(Int32 position)
        {
            PositionInMilliSeconds = position;
            // position / 1000 is integer division, so only whole seconds are kept: 45,500 ms gives
            // 45 seconds, and with DurationInSeconds 180 Progress becomes 25.
            double s = (position / 1000);
            PositionInSeconds = (Int32)s;
            double d = this.DurationInSeconds;
            double p = (s / d) * 100;
            Progress = (Int32)p;
        }

        public Int64 Parse(String playListItem, Int64 parentPlayTimeInSeconds, String musicExtension, String streamingExtension)
        {
            Int64 newParentPlayTimeInSeconds = -1;

            // The capture group makes Regex.Split keep each separator as its own element, so
            // fields land on even indices: title 0, artist 2, reference 4, duration 6, file name
            // 8, play time 10.
            Regex regex = new Regex("(#\t#)");
            String[] items = regex.Split(playListItem);
            // At least six fields are needed; shorter lines are classed only by how they end.
            if (items.GetUpperBound(0) >= 10)
            {
                Title = this.FormatTitle(items[0]);

                Artist = items[2];
                Reference = items[4];
                Duration = items[6];
                FileName = items[8];
                PlayTime = items[10];
                // Times are TimeSpan strings: play time "12:00:00" with duration "00:03:00" gives
                // PlayTimeInSeconds 43200, DurationInSeconds 180 and EndTimeInSeconds 43380. A
                // malformed time throws out of Parse.
                PlayTimeInSeconds = (Int32)TimeSpan.Parse(items[10]).TotalSeconds;
                DurationInSeconds = (Int32)TimeSpan.Parse(this.Duration).TotalSeconds;
                EndTimeInSeconds = PlayTimeInSeconds + DurationInSeconds;
                IsVisual = false;
                // An artist of "advert" in any letter case marks an advert; one that starts before
                // the parent's end time becomes a visual overlay instead of a parent.
                if (Artist.ToLower() == "ADVERT".ToLower())
                {
                    IsAdvert = true;
                    if (PlayTimeInSeconds < parentPlayTimeInSeconds)
                    {
                        IsVisual = true;
                        IsParent = false;
                    }
                    else
                    {
                        IsParent = true;
                        IsVisual = false;
                    }
                }
                else  // if not adverts, play the parent
                {
                    IsAdvert = false;
                    IsParent = true;
                    // Only non-advert tracks move the parent end time forward; in the example
                    // above the method returns 43380.
                    newParentPlayTimeInSeconds = PlayTimeInSeconds + (Int32)TimeSpan.Parse(this.Duration).TotalSeconds;
                }


                // Runs after the advert flags are set, so an audio advert is switched back to
                // IsParent true here. The empty media path makes a web file resolve relative to
                // the current directory.
                MediaType = this.ParseMediaType("", FileName, "", "", 0);
            }
            else if (playListItem.ToLower().EndsWith(streamingExtension))
            {
                Artist = "Playing...";
                Title = "Stream";
                Duration = "01:00:00";
                FileName = playListItem;
            }
            else if (playListItem.ToLower().EndsWith(musicExtension))
            {
                Artist = "Playing...";
                Title = "Music";
                Duration = "01:00:00";
                FileName = playListItem;
            }
            else
            {
                Title = "Unknown";
                Artist = "Unknown";
                FileName = playListItem;
            }

            // Returns the caller's parent time unchanged unless this line was a full non-advert
            // entry.
            return (newParentPlayTimeInSeconds == -1) ? parentPlayTimeInSeconds : newParentPlayTimeInSeconds;
            
        }

        public string FormatTitle(String unformattedTitle)
        { 
            // When '(' appears after the first character, the character before it and everything
            // after are dropped and the rest is trimmed, so "Song (Live)" gives "Song". A '(' at
            // index 0, or none at all, leaves the title unchanged.
            int i = unformattedTitle.IndexOf('(');
            if(i > 0)
            {
                return unformattedTitle.Substring(0, i - 1).Trim();
            }
            else
            {
                return unformattedTitle;
            }
        }
        public void ParseMediaType(String mediaPath, String licence, String channelId, Int32 parentDurationInSeconds)
        {
            // Stores the result in MediaType, using the item's own FileName.
            this.MediaType = ParseMediaType(mediaPath, this.FileName, licence, channelId, parentDurationInSeconds);
        }

        public PlayItemType ParseMediaType(String mediaPath, String fileName, String licence, String channelId, Int32 parentDurationInSeconds)
        {
            // A null or empty name returns Error before any flag is changed.
            if(String.IsNullOrEmpty(fileName))
            {
                return PlayItemType.Error;
            }
            PlayItemType playType = PlayItemType.Unknown;
            // The extension is lowered and stripped of dots, so "Clip.MP4" is looked up as "mp4";
            // the categories are tried in order and the first match wins.
            String extension = Path.GetExtension(fileName).ToLower().Trim(Convert.ToChar("."));
            if (SupportedMedia.Audio.IndexOf(extension) != -1)
            {
                playType = PlayItemType.Audio;
                IsVisual = false;
                if(this.IsAdvert)
                {
                    // An audio advert becomes a parent, undoing an overlay choice Parse may have
                    // made.
                    this.IsParent = true;
                }
                return playType;
            }
            else if (SupportedMedia.Video.IndexOf(extension) != -1)
            {
                playType = PlayItemType.Video;
                HasVideo = true;
                return playType;
            }
            
            else if (SupportedMedia.Image.IndexOf(extension) != -1)
            {
                playType = PlayItemType.Image;
                IsVisual = true;
                return playType;
            }

            else if (SupportedMedia.Web.IndexOf(extension) != -1)
            {
                playType = PlayItemType.Web;
                IsVisual = true;
                // The URL file is read only while ExtraData is empty, so a URL already passed to a
                // constructor is kept.
                if (String.IsNullOrEmpty(this.ExtraData))
                {
                    try
                    {
                        using (StreamReader reader = new StreamReader(Path.Combine(mediaPath, fileName)))
                        {
                            String url = reader.ReadToEnd().Replace('\n', ' ').Trim();

                            // replace licence key
                            if (url.Contains(UrlPlaceholderParentduration))
                            {
                                // Checked before the replacement below, because the placeholder is
                                // gone afterwards.
                                IsWebWithParentDurationPlaceholder = true;
                            }
                            // For example "...?c=#CHANNELID#&d=#PARENTDURATION#" with channel "3"
                            // and 120 seconds becomes "...?c=3&d=120".
                            url = url.Replace(UrlPlaceholderLicencekey, licence).Replace(UrlPlaceholderLicensekey, licence).Replace(UrlPlaceholderChannelid, channelId).Replace(UrlPlaceholderParentduration, parentDurationInSeconds.ToString());


                            Uri uri;
                            // ExtraData is set only when the text forms a Uri; read errors are
                            // swallowed and leave ExtraData empty.
                            if (Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
                            {
                                ExtraData = url;
                            }


                        }

                    }
                    catch  // catch all exceptions
                    {
                    }
                }
                return playType;

            }
            else if (SupportedMedia.Rss.IndexOf(extension) != -1)
            {
                playType = PlayItemType.Rss;
                IsVisual = true;
                return playType;
            }
            else if (SupportedMedia.Streaming.IndexOf(extension) != -1)
            {
                playType = PlayItemType.Streaming;
                // Streaming does not return here, so a streaming extension that is also listed
                // under NowNext ends up as NowPlaying and visual.
                IsVisual = false;
            }

            // Reached for Unknown and Streaming. An unreadable file leaves the text empty.
            if (SupportedMedia.NowNext.IndexOf(extension) != -1)
            {
                String nowNextType = "";
                try
                {
                    using (StreamReader reader = new StreamReader(Path.Combine(mediaPath, fileName)))
                    {
                        nowNextType = reader.ReadToEnd().Replace('\n', ' ').Trim();
                    }
                }
                catch  // catch all exceptions
                {
                }
                // The file text is compared with the now and next tags ignoring case; any other
                // text, including empty, falls back to NowPlaying.
                if (String.Equals(nowNextType, MODEL.PlayingNowTag, StringComparison.CurrentCultureIgnoreCase))
                {
                    playType = PlayItemType.NowPlaying;
                }
                else if (String.Equals(nowNextType, MODEL.PlayingNextTag, StringComparison.CurrentCultureIgnoreCase))
                {
                    playType = PlayItemType.NextPlaying;
                }
                else
                {
                    playType = PlayItemType.NowPlaying;
                }
                IsVisual = true;

            }

            return playType;
        }

        public override String ToString()
        {
            // Debug form as comma-separated key=value pairs; HasVideo is labelled IsVideo.
            return "Title=" + this.Title + ", Artist=" + this.Artist + ", Reference=" + this.Reference
                + ", Duration=" + this.Duration + ", FileName=" + this.FileName + ", PlayTime=" + this.PlayTime
                + ", PlayTimeInSeconds=" + this.PlayTimeInSeconds + ", Seek=" + this.Seek + ", DurationInSeconds=" + this.DurationInSeconds
                    + ", PositionInSeconds=" + this.PositionInSeconds
                    + ", EndTime=" + this.EndTime
                    + ", IsAdvert=" + this.IsAdvert
                    + ", IsVideo=" + this.HasVideo
                    + ", IsParent=" + this.IsParent
                    + ", IsVisual=" + this.IsVisual
                    + ",MediaType=" + this.MediaType + ";";
        }
        #endregion
    }
}
