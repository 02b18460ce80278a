/*
 * Assembles, by string concatenation, the XML messages that report player state: the current item,
 * status with download progress, lists of profiles, events and playlists, skin settings and player
 * information. Each builder is static and independent. All of them start from XmlHeader, and all
 * but XmlSkin(string) wrap their body in XmlTorrinoHeader and XmlTorrinoFooter. Free-text values
 * go through XmlUtils.StringToXml, while times, numbers, skin values, the player version and
 * playlist items are inserted as given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace com.torrino.utilities
{
    /// <summary>
    /// Builds XML status messages by string concatenation; every message is wrapped in the same
    /// header and TorriNo root.
    /// </summary>
    public static class PlayerXmlParser
    {
        /// <summary>
        /// Ends with a newline so the root start tag begins on its own line.
        /// </summary>
        public const string XmlHeader = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";
        public const string XmlTorrinoHeader = "<TorriNo>\n";
        public const string XmlTorrinoFooter = "</TorriNo>\n";

        /// <summary>
        /// Xml parsing
        /// </summary>
        public static string XmlPlayItem(string channelname, string artist, string title, string filename, string duration, double durationinseconds, double positioninseconds, string playtime24, string endplaytime24, string profilename)
        {
            // ChannelName sits directly under the root with no indentation, while the other
            // children are tab-indented with their value on a separate line.
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;
            xml += "<ChannelName>" + XmlUtils.StringToXml(channelname) + "</ChannelName>\n";
            xml += "\t<ProfileName>\n\t\t" + XmlUtils.StringToXml(profilename) + "\n\t</ProfileName>\n";
            xml += "\t<Artist>\n\t\t" + XmlUtils.StringToXml(artist) + "\n\t</Artist>\n";
            xml += "\t<Title>\n\t\t" + XmlUtils.StringToXml(title) + "\n\t</Title>\n";
            // filename fills both Ref and FileName.
            xml += "\t<Ref>\n\t\t" + XmlUtils.StringToXml(filename) + "\n\t</Ref>\n";
            xml += "\t<Duration>\n\t\t" + XmlUtils.StringToXml(duration) + "\n\t</Duration>\n";
            xml += "\t<FileName>\n\t\t" + XmlUtils.StringToXml(filename) + "\n\t</FileName>\n";
            // StartTime and EndTime are inserted without StringToXml.
            xml += "\t<StartTime>\n\t\t" + playtime24 + "\n\t</StartTime>\n";
            xml += "\t<EndTime>\n\t\t" + endplaytime24 + "\n\t</EndTime>\n";
            // The remaining seconds are the difference rounded by Convert.ToInt32, with halves
            // going to the even integer. A duration of 200 and a position of 12.5 give 187.5,
            // written as 188, and a position past the duration gives a negative value.
            xml += "\t<TimeRemaining>\n\t\t" + Convert.ToString(Convert.ToInt32(durationinseconds - positioninseconds)) + "\n\t</TimeRemaining>\n";
            xml += XmlTorrinoFooter;
            return xml;
        }

        /// <summary>
        /// Xml parsing
        /// </summary>
        public static string XmlStatus(string skinname, string channelname, string artist, string title, string filename, string duration, double durationinseconds, double positioninseconds, string playtime24, string endplaytime24, string profilename, int progress, string message, int state)
        {
            // Builds the same fields as XmlPlayItem, preceded by SkinName and followed by
            // PlayState and a Downloads block.
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;
            // SkinName, ChannelName and Duration are escaped in this message, as in
            // XmlPlayItem.
            xml += "<SkinName>" + XmlUtils.StringToXml(skinname) + "</SkinName>\n";
            xml += "<ChannelName>" + XmlUtils.StringToXml(channelname) + "</ChannelName>\n";
            xml += "\t<ProfileName>\n\t\t" + XmlUtils.StringToXml(profilename) + "\n\t</ProfileName>\n";
            xml += "\t<Artist>\n\t\t" + XmlUtils.StringToXml(artist) + "\n\t</Artist>\n";
            xml += "\t<Title>\n\t\t" + XmlUtils.StringToXml(title) + "\n\t</Title>\n";
            xml += "\t<Ref>\n\t\t" + XmlUtils.StringToXml(filename) + "\n\t</Ref>\n";
            xml += "\t<Duration>\n\t\t" + XmlUtils.StringToXml(duration) + "\n\t</Duration>\n";
            xml += "\t<FileName>\n\t\t" + XmlUtils.StringToXml(filename) + "\n\t</FileName>\n";
            xml += "\t<StartTime>\n\t\t" + playtime24 + "\n\t</StartTime>\n";
            xml += "\t<EndTime>\n\t\t" + endplaytime24 + "\n\t</EndTime>\n";
            xml += "\t<TimeRemaining>\n\t\t" + Convert.ToString(Convert.ToInt32(durationinseconds - positioninseconds)) + "\n\t</TimeRemaining>\n";
            // state is written as its integer value.
            xml += "\t<PlayState>\n\t\t" + Convert.ToString(state) + "\n\t</PlayState>\n";

        
            // Same Downloads layout as XmlDownloads, nested inside this message.
            xml += "<Downloads>\n";
            xml += "<Percent>" + progress + "</Percent>\n";
                xml += "<Message>" + XmlUtils.StringToXml(message) + "</Message>\n";
            xml += "</Downloads>\n";
            xml += XmlTorrinoFooter;
            return xml;
        }

        public static string XmlProfile(string[] profiles)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;

            // Writes one Profile element per entry, in array order; an empty array gives just the
            // root, and a null array throws.
            foreach(string profile in profiles)
            {
                xml += "<Profile>" + XmlUtils.StringToXml(profile) + "</Profile>\n";
            }

            xml += XmlTorrinoFooter;
            return xml;
        }

        public static string XmlEvents(string[] events)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;

            foreach (string name in events)
            {
                xml += "<Event>" + XmlUtils.StringToXml(name) + "</Event>\n";
            }

            xml += XmlTorrinoFooter;
            return xml;
        }

        public static string XmlUserPlaylists(string dir)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;

            // Lists only files directly in dir, by name without extension; Directory.GetFiles
            // guarantees no order and throws if dir is missing.
            foreach (string path in Directory.GetFiles(dir))
            {
                xml += "<UserPlaylist>" + XmlUtils.StringToXml(Path.GetFileNameWithoutExtension(path)) + "</UserPlaylist>\n";
            }
            xml += XmlTorrinoFooter;
            return xml;
        }

        public static string XmlPlaylist(List<string> playlist)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;
        
            foreach (string item in playlist)
            {
                // Items are inserted raw, one per line, so each must already be an XML fragment.
                xml += item + "\n";
            }
            xml += XmlTorrinoFooter;
            return xml;
        }

        public static string XmlDownloads(int progress, string message)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;
            xml += "<Downloads>\n";
            xml += "<Percent>" + progress + "</Percent>\n";
            xml += "<Message>" + XmlUtils.StringToXml(message) + "</Message>\n";
            xml += "</Downloads>\n";
            xml += XmlTorrinoFooter;
            return xml;
        }

        /// <summary>
        /// Xml parsing
        /// </summary>
        public static string XmlSkin(string xml)
        {
            // Adds only the declaration, so the caller's xml supplies the root element.
            return XmlHeader + xml;
        }

        public static string XmlSkin(string artist, string title, string counter, string progressBar, string foreGround, string background, string pause, string play, string next, string previous)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;
            // The colour and button values are inserted without escaping, and these child elements
            // are not separated by line breaks.
            xml += "<Skin>\n";
            xml += "<ArtistColor>" + artist + "</ArtistColor>";
            xml += "<TitleColor>" + title + "</TitleColor>";
            xml += "<CounterColor>" + counter + "</CounterColor>";
            xml += "<ProgressBar>" + progressBar + "</ProgressBar>";
            xml += "<ForeGroundColor>" + foreGround + "</ForeGroundColor>";
            xml += "<BackgroundColor>" + background + "</BackgroundColor>";
            xml += "<PauseButton>" + pause + "</PauseButton>";
            xml += "<PlayButton>" + play + "</PlayButton>";
            xml += "<NextButton>" + next + "</NextButton>";
            xml += "<PreviousButton>" + previous + "</PreviousButton>";
            xml += "</Skin>\n";
            xml += XmlTorrinoFooter;
            return xml;
        }

        /// <summary>
        /// Xml parsing
        /// </summary>
        public static string XmlPlayer(string playerversion, string[] channels, bool isAuthorised, bool interactive)
        {
            string xml = XmlHeader;
            xml += XmlTorrinoHeader;
            xml += "<Player>\n";
            xml += "<PlayerVersion>" + playerversion + "</PlayerVersion>\n";
            // Counts every array entry, nulls included, while the loop below writes names only for
            // non-null entries: {"A", null, "B"} gives ChannelCount 3 and two ChannelName
            // elements.
            xml += "<ChannelCount>" + channels.Length + "</ChannelCount>\n";
            // bool.ToString writes "True" or "False".
            xml += "<IsAuthorised>" + isAuthorised.ToString() + "</IsAuthorised>\n";
            xml += "<Interactive>" + interactive.ToString() + "</Interactive>\n";
            foreach (string str in channels)
            {
                if (str != null)
                {
                    xml += "<ChannelName>" + XmlUtils.StringToXml(str) + "</ChannelName>\n";
                }
            }        
            xml += "</Player>\n";
            xml += XmlTorrinoFooter;
            return xml;
        }
    }
}
