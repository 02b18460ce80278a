// A small channel database (SQLite) with the tables and columns the channel's SQL reads
// (src/database/LocalDataBase.cs, src/player/Playlist*.cs, Profile.cs, PlayerInterrupts.cs).
// Declared types follow the casts the code makes: INT -> int, BIT -> bool, DATETIME -> DateTime.
namespace BackEnd.Tests.Support
{
    using System;
    using System.Data.SQLite;
    using System.IO;
    using com.torrino.common;

    public static class ChannelDatabase
    {
        public const string MediaFolder = GLOBAL.DIRECTORY_SERVER_CONTENT;

        // Profiles: 1 "Early" (00:00:00), 2 "Current" (a minute ago), 3 "Late" (23:59:59) are music;
        // 4 "Event" is an event profile (type 3); 5 "Visuals" a primary visual timetable (type 6).
        public const int EarlyProfile = 1, CurrentProfile = 2, LateProfile = 3, EventProfile = 4, VisualProfile = 5;

        private const string Schema = @"
CREATE TABLE LIBRARY (TRACK_ID INT PRIMARY KEY, MEDIATYPE_ID INT, TITLE TEXT, ARTIST TEXT, GENRE1 TEXT, ERA TEXT,
  DURATION INT, REFERENCE TEXT, ARTIST_ID INT, BPM INT, GENRE1_ID INT, FILENAME TEXT, PATH TEXT, HASAUDIO BIT,
  HASVIDEO BIT, FILELENGTH INT);
CREATE TABLE MEDIATYPE (MEDIATYPE_ID INT PRIMARY KEY, NAME TEXT);
CREATE TABLE PROFILE (PROFILE_ID INT PRIMARY KEY, PROFILETYPE_ID INT, NAME TEXT, STARTDATE DATETIME, STARTTIME DATETIME,
  SHUFFLE BIT, VALIDMONDAY BIT, VALIDTUESDAY BIT, VALIDWEDNESDAY BIT, VALIDTHURSDAY BIT, VALIDFRIDAY BIT,
  VALIDSATURDAY BIT, VALIDSUNDAY BIT, PLAYORDER TEXT, BPMSTEP INT);
CREATE TABLE PLAYLIST (PROFILE_ID INT, PROFILETYPE_ID INT, TRACK_ID INT, PLAYORDER_ID INT, PLAYTIME INT);
CREATE TABLE ADVERT_SCHEDULE (SCHEDULE_ID INT, SCHEDULETYPEID INT, FILENAME TEXT, VALIDFROM DATETIME, VALIDTO DATETIME,
  PLAYTIME INT, TIMED BIT, VALIDMONDAY BIT, VALIDTUESDAY BIT, VALIDWEDNESDAY BIT, VALIDTHURSDAY BIT, VALIDFRIDAY BIT,
  VALIDSATURDAY BIT, VALIDSUNDAY BIT, INTERRUPT TEXT, ORDERINDEX INT);
CREATE TABLE INTERRUPTS (INTERRUPT_KEY TEXT, INTERRUPT TEXT, INTERRUPT_TYPE INT, ASSET_ID TEXT, DIRECTION INT,
  COMMAND_ID TEXT, ARGS TEXT);
CREATE TABLE EVENTS (PROFILE_ID INT, PROFILETYPE_ID INT);
CREATE TABLE daily_playlist (playlistid INT, playlistdate TEXT);
CREATE TABLE daily_playlist_item (playlistid INT, playitem TEXT, playtime INT);";

        /// <summary>
        /// Creates the database file (and its folder) with the schema and the default rows:
        /// tracks 1-9 (music: artists A-G, BPMs 90-140, eras 1970-2015, track 7 CHRISTMAS, tracks 8 and 9
        /// video), 10 an advert (type 2), 11 and 12 visuals (type 3); profiles as the constants above, each
        /// music profile holding tracks 1-9; an untimed advert schedule (10) and a timed one (11, at
        /// 12:00, PLAYTIME 43200); visuals 11, 12 on profile 5; interrupts F1 (type 1, track 10,
        /// PlayMediaNow), F2 (type 2, asset "Event", LoadPlaylist: loads the event profile by name) and F3 (type 0, Next).
        /// </summary>
        public static string Create(string file, bool rows = true)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (File.Exists(file)) File.Delete(file);
            Execute(file, Schema);
            if (!rows) return file;

            AddTrack(file, 1, "Artist A", "Song A1", "POP", 100, 1980);
            AddTrack(file, 2, "Artist A", "Song A2", "POP", 110, 1985);
            AddTrack(file, 3, "Artist B", "Song B1", "ROCK", 120, 1990);
            AddTrack(file, 4, "Artist B", "Song B2", "ROCK", 130, 1995);
            AddTrack(file, 5, "Artist C", "Song C1", "POP", 140, 2000);
            AddTrack(file, 6, "Artist D", "Song D1", "JAZZ", 90, 2005);
            AddTrack(file, 7, "Artist E", "Winter Song", "CHRISTMAS", 100, 1970);
            AddTrack(file, 8, "Artist F", "Video F1", "POP", 125, 2010, hasVideo: true);
            AddTrack(file, 9, "Artist G", "Video G1", "ROCK", 115, 2015, hasVideo: true);
            AddTrack(file, 10, "Client", "Advert One", "ADVERT", 0, 2020, mediaType: 2, duration: 30);
            AddTrack(file, 11, "Visual", "Visual One", "VISUAL", 0, 2020, mediaType: 3, duration: 10, hasAudio: false, hasVideo: true, fileName: "visual11.jpg");
            AddTrack(file, 12, "Visual", "Visual Two", "VISUAL", 0, 2020, mediaType: 3, duration: 10, hasAudio: false, hasVideo: true, fileName: "visual12.jpg");

            Execute(file, "INSERT INTO MEDIATYPE VALUES (1,'TRACK'),(2,'ADVERT'),(3,'VISUAL'),(4,'IMAGE'),(5,'VIDEO')");

            var now = DateTime.Now.TimeOfDay.Subtract(TimeSpan.FromMinutes(1));
            if (now < TimeSpan.FromSeconds(1)) now = TimeSpan.FromSeconds(1);
            AddProfile(file, EarlyProfile, 1, "Early", TimeSpan.Zero);
            AddProfile(file, CurrentProfile, 1, "Current", new TimeSpan(now.Hours, now.Minutes, now.Seconds));
            AddProfile(file, LateProfile, 1, "Late", new TimeSpan(23, 59, 59));
            AddProfile(file, EventProfile, 3, "Event", TimeSpan.Zero);
            AddProfile(file, VisualProfile, 6, "Visuals", TimeSpan.Zero);
            for (int track = 1; track <= 9; track++)
            {
                for (int profile = EarlyProfile; profile <= LateProfile; profile++)
                    Execute(file, "INSERT INTO PLAYLIST VALUES (@p0, 1, @p1, 0, 0)", profile, track);
            }
            Execute(file, "INSERT INTO PLAYLIST VALUES (@p0, 3, 1, 0, 0), (@p0, 3, 2, 0, 0)", EventProfile);

            AddSchedule(file, 100, 1, "track10.mp3", 0, false, 0);
            AddSchedule(file, 101, 2, "track10.mp3", 43200, true, 0);
            AddSchedule(file, VisualProfile, 3, "visual11.jpg", 0, false, 1);
            AddSchedule(file, VisualProfile, 3, "visual12.jpg", 0, false, 2);

            Execute(file, "INSERT INTO INTERRUPTS VALUES ('F1','F1',1,'10',0,'PlayMediaNow',''),('F2','F2',2,'Event',0,'LoadPlaylist',''),('F3','F3',0,0,0,'Next','')");
            return file;
        }

        /// <summary>Adds a LIBRARY row; the file name is "track{id}.mp3" unless given, PATH is "content".</summary>
        public static void AddTrack(string file, int id, string artist, string title, string genre, int bpm, int era,
            int mediaType = 1, int duration = 180, bool hasAudio = true, bool hasVideo = false, string fileName = null)
        {
            Execute(file, "INSERT INTO LIBRARY VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15)",
                id, mediaType, title, artist, genre, era.ToString(), duration, "REF" + id, Code(artist),
                bpm, Code(genre), fileName ?? "track" + id + ".mp3", MediaFolder, hasAudio, hasVideo, 1024L);
        }

        private static int Code(string text)
        {
            int code = 0;
            foreach (char c in text) code = (code * 31 + c) & 0xffff;
            return code;
        }

        /// <summary>Adds a PROFILE row valid every day since 2020-01-01, starting at startTime, shuffle off.</summary>
        public static void AddProfile(string file, int id, int profileType, string name, TimeSpan startTime,
            bool shuffle = false, string playOrder = "0", int bpmStep = 0)
        {
            Execute(file, "INSERT INTO PROFILE VALUES (@p0,@p1,@p2,@p3,@p4,@p5,1,1,1,1,1,1,1,@p6,@p7)",
                id, profileType, name, "2020-01-01 00:00:00", "2020-01-01 " + startTime.ToString(@"hh\:mm\:ss"), shuffle, playOrder, bpmStep);
        }

        /// <summary>Adds an ADVERT_SCHEDULE row valid every day from 2020-01-01 to 2099-12-31.</summary>
        public static void AddSchedule(string file, int scheduleId, int scheduleType, string fileName, int playTime,
            bool timed, int orderIndex, string interrupt = "")
        {
            Execute(file, "INSERT INTO ADVERT_SCHEDULE VALUES (@p0,@p1,@p2,'2020-01-01 00:00:00','2099-12-31 00:00:00',@p3,@p4,1,1,1,1,1,1,1,@p5,@p6)",
                scheduleId, scheduleType, fileName, playTime, timed, interrupt, orderIndex);
        }

        /// <summary>Runs SQL with values bound to @p0, @p1, ...</summary>
        public static void Execute(string file, string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = new SQLiteCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Writes a small file for every LIBRARY row under mediaPath/PATH/FILENAME.</summary>
        public static void WriteMedia(string file, string mediaPath)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT PATH, FILENAME FROM LIBRARY", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var target = Path.Combine(mediaPath, reader.GetString(0), reader.GetString(1));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.WriteAllBytes(target, new byte[1024]);
                    }
                }
            }
        }
    }
}
