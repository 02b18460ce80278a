using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using com.torrino.player;

namespace com.torrino.common
{
    /// <summary>
    /// One play of a track, advert, visual or ticker in a zone. WriteToFile appends it as a
    /// tab-separated row (date, time of day in seconds, zone id, playlist source id, track id) to
    /// the zone's play log of the day: application path, logs folder, yyyyMMdd_zoneId.playlog.
    /// </summary>
    [DataContract(Name = "PlayLog")]
    public class PlayLog
    {
        public const string FileExtension = ".playlog";
        private static readonly object FileLock = new object();

        [DataMember(Name = "ZoneId")]
        public int ZoneId { get; set; }

        [DataMember(Name = "PlaylistSource")]
        public PlaylistSource PlaylistSource { get; set; }

        [DataMember(Name = "TrackId")]
        public string TrackId { get; set; }

        [DataMember(Name = "PlayDate")]
        public DateTime PlayDate { get; set; }

        [DataMember(Name = "TimeOfDayInSeconds")]
        public string TimeOfDayInSeconds { get; set; }

        public static string FileName(string applicationPath, int zoneId, DateTime date)
        {
            return Path.Combine(applicationPath, GLOBAL.DIRECTORY_LOGS, date.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "_" + zoneId + FileExtension);
        }

        public static void WriteToFile(string applicationPath, int zoneId, PlaylistSource playlistSource, string trackId, string timeOfDayInSeconds)
        {
            try
            {
                DateTime now = DateTime.Now;
                string fileName = FileName(applicationPath, zoneId, now);
                string row = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "\t" + timeOfDayInSeconds + "\t" + zoneId + "\t"
                             + (int)playlistSource + "\t" + trackId + Environment.NewLine;
                lock (FileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    File.AppendAllText(fileName, row);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(0, "PlayLog " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }
    }
}
