/*
 * Wraps one SQLite connection and one reusable command for a playback channel, and holds the SQL
 * texts that its methods run against the database named by AlternateDatabaseSource. Query texts
 * carry marker tokens that methods fill by plain string replacement before running, usually after
 * trimming the value and doubling its single quotes. Most load methods open the connection when it
 * is not open, point the shared command at it and return a live SQLiteDataReader for the caller to
 * read and dispose. Failures are logged under ChannelIndex and turned into null, -1 or 0.
 * GetStyles, GetEras and GetBpms instead connect, fold the rows into QueryRecord lists and
 * disconnect in a finally block, so the connection is closed when they return.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.database
{
    /// <summary>
    /// One instance serves one channel index; every query method overwrites CommandText on the same
    /// _dbCommand, so all calls on an instance share that one command object.
    /// </summary>
    public class LocalDataBase : IDisposable
    {
        /// <summary>
        /// The low/high pair marks the two bounds of a range query and is filled by the
        /// three-argument LoadRecords, for BPM and ERA ranges alike.
        /// </summary>
        public const string BpmParameterLow = "###PARAMSLOW###";
        public const string BpmParameterHigh = "###PARAMSHIGH###";
        /// <summary>
        /// Marks the single substitution point in most query texts; the values put there include
        /// text such as artist prefixes, file names and dates as well as integer ids.
        /// </summary>
        public const string IntParameter = "###PARAMS###";
        /// <summary>
        /// The two date markers sit inside quotes in SqlSelectAdvertsForToday, and LoadAdverts
        /// replaces both with the current date in yyyy-MM-dd 00:00:00 form.
        /// </summary>
        public const string DateFromParameter = "###DATEFROMTODAY###";
        public const string DateToParameter = "###DATETOTODAY###";

        /// <summary>
        /// Interrupt rows of type 1 joined to their library item; the column list ends with
        /// INTERRUPT_KEY, so a reader gets the track columns plus the interrupt key.
        /// </summary>
        public const string SqlSelectInterruptMessages = "SELECT LIBRARY.TRACK_ID, MEDIATYPE_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH, INTERRUPTS.INTERRUPT_KEY " +
                                                     " FROM INTERRUPTS INNER JOIN LIBRARY ON (INTERRUPTS.ASSET_ID = LIBRARY.TRACK_ID) WHERE(INTERRUPTS.INTERRUPT_TYPE = 1) ";

        /// <summary>
        /// Interrupt rows of type 2 are joined to PROFILE instead of LIBRARY, so each row carries
        /// the profile's schedule columns plus INTERRUPT_KEY.
        /// </summary>
        public const string SqlSelectInterruptPlaylists = @"SELECT PROFILE_ID, PROFILETYPE_ID, NAME, STARTDATE, STARTTIME, SHUFFLE, VALIDMONDAY, VALIDTUESDAY, VALIDWEDNESDAY, VALIDTHURSDAY, VALIDFRIDAY, VALIDSATURDAY, VALIDSUNDAY, PLAYORDER, BPMSTEP, INTERRUPTS.INTERRUPT_KEY FROM INTERRUPTS " +
                                                                            " INNER JOIN PROFILE ON (INTERRUPTS.ASSET_ID = PROFILE.PROFILE_ID) WHERE(INTERRUPTS.INTERRUPT_TYPE = 2)";

        /// <summary>
        /// The remaining query texts are static but not const or readonly, so assigning one changes
        /// it for every instance in the process.
        /// </summary>
        public static string SqlSelectInterrupts = "SELECT * FROM INTERRUPTS";

        /// <summary>
        /// The three library listings select the same sixteen columns in the same order and differ
        /// only in their MEDIATYPE_ID filter and sort.
        /// </summary>
        public static string SqlSelectDistinctTracks = "SELECT DISTINCT MEDIATYPE_ID, TRACK_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH FROM LIBRARY WHERE(MEDIATYPE_ID = 1) ORDER BY ARTIST";
        public static string SqlSelectDistinctAdverts = "SELECT DISTINCT MEDIATYPE_ID, TRACK_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH FROM LIBRARY WHERE(MEDIATYPE_ID = 2) ORDER BY ARTIST";
        /// <summary>
        /// Has no media-type filter and sorts by MEDIATYPE_ID descending, so higher type ids come
        /// first, e.g. rows with 2 before rows with 1.
        /// </summary>
        public static string SqlSelectDistinctTracksAndAdverts = "SELECT DISTINCT MEDIATYPE_ID, TRACK_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH FROM LIBRARY ORDER BY LIBRARY.MEDIATYPE_ID DESC";

        public static string SqlSelectMusicTimeTable = "SELECT * FROM PROFILE WHERE PROFILETYPE_ID = 1";
        public static string SqlSelectAdvertTimeTablePrimary = "SELECT * FROM PROFILE WHERE PROFILETYPE_ID = 6";
        public static string SqlSelectAdvertTimeTableSecondary = "SELECT * FROM PROFILE WHERE PROFILETYPE_ID = 7";

        /// <summary>
        /// Like every COUNT text here it aliases the result as COUNTER, the column RecordCount and
        /// RecordCountWithParameter read.
        /// </summary>
        public static string SqlCountTimeTable = "SELECT COUNT(*) AS COUNTER FROM PROFILE WHERE PROFILETYPE_ID = 1";

        /// <summary>
        /// Ends with a space and no WHERE clause, because LoadPlaylist appends its own WHERE text
        /// directly after it; PLAYTIME comes from the PLAYLIST side of the join.
        /// </summary>
        public static string SqlSelectPlaylist = "SELECT LIBRARY.TRACK_ID, MEDIATYPE_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH, PLAYTIME FROM PLAYLIST INNER JOIN LIBRARY ON (PLAYLIST.TRACK_ID = LIBRARY.TRACK_ID) ";
        /// <summary>
        /// Also ends with a space and no WHERE clause, for LoadTrackIds to append its filter.
        /// </summary>
        public static string SqlSelectTrackIdsFromPlaylist = "SELECT TRACK_ID FROM PLAYLIST ";

        public static string SqlSelectDistinctPlaylist = "SELECT DISTINCT * FROM PLAYLIST INNER JOIN LIBRARY ON (PLAYLIST.TRACK_ID = LIBRARY.TRACK_ID) ";
        /// <summary>
        /// Ends right after PROFILE_ID =, so a caller has to append the id and the closing
        /// parenthesis before the text is a complete statement.
        /// </summary>
        public static string SqlCountPlaylists = "SELECT COUNT(*) AS COUNTER FROM PLAYLIST INNER JOIN LIBRARY ON PLAYLIST.TRACK_ID = LIBRARY.TRACK_ID  WHERE (PROFILETYPE_ID = 1) AND (PLAYLIST.PROFILE_ID = ";

        /// <summary>
        /// Leaves out schedule types 3 and 5, the two types the visuals queries select, and sorts
        /// by PLAYTIME and then TIMED descending.
        /// </summary>
        public static string SqlSelectAdverts = "SELECT * FROM ADVERT_SCHEDULE INNER JOIN LIBRARY ON (ADVERT_SCHEDULE.FILENAME = LIBRARY.FILENAME) WHERE SCHEDULETYPEID <> 3 AND ADVERT_SCHEDULE.SCHEDULETYPEID <> 5 ORDER BY PLAYTIME, TIMED DESC ";
        /// <summary>
        /// Same join, filter and order as SqlSelectAdverts, plus a validity window: a row is kept
        /// when VALIDFROM is at or before, and VALIDTO at or after, the substituted date text.
        /// </summary>
        public static string SqlSelectAdvertsForToday = @"SELECT * FROM ADVERT_SCHEDULE INNER JOIN LIBRARY ON (ADVERT_SCHEDULE.FILENAME = LIBRARY.FILENAME) WHERE VALIDFROM <= '###DATEFROMTODAY###' AND VALIDTO >= '###DATETOTODAY###' AND SCHEDULETYPEID <> 3 AND ADVERT_SCHEDULE.SCHEDULETYPEID <> 5 ORDER BY PLAYTIME, TIMED DESC ";

        public static string SqlSelectEvents = "SELECT * FROM PROFILE WHERE PROFILETYPE_ID = 3";
        public static string SqlCountEvents = "SELECT COUNT(*) AS COUNTER FROM EVENTS WHERE PROFILETYPE_ID = 3";

        public static string SqlSelectFileNamesFromLibrary = "SELECT DISTINCT FILENAME, * FROM LIBRARY";

        /// <summary>
        /// The marker is quoted, so the value is compared as a string literal; LoadRecords(query,
        /// Params) fills it after trimming and doubling quotes.
        /// </summary>
        public static string SqlSelectBpms = "SELECT * FROM LIBRARY WHERE (BPM = '###PARAMS###') ORDER BY ARTIST";
        /// <summary>
        /// Both bounds are inclusive; the three-argument LoadRecords fills the low and high
        /// markers.
        /// </summary>
        public static string SqlSelectBpmsFromTo = "SELECT * FROM LIBRARY WHERE (BPM >= '###PARAMSLOW###') AND (BPM <= '###PARAMSHIGH###') ORDER BY ARTIST";
        /// <summary>
        /// The % after the marker makes this a prefix match: Params Ab becomes LIKE 'Ab%', and
        /// SQLite's LIKE ignores ASCII case by default.
        /// </summary>
        public static string SqlSelectFromLibraryByArtist = "SELECT * FROM LIBRARY WHERE (ARTIST LIKE '###PARAMS###%') ORDER BY ARTIST";
        /// <summary>
        /// With no wildcard, LIKE here matches only the whole value SKIN, in any ASCII letter case.
        /// </summary>
        public static string SqlSelectSkins = "SELECT * FROM LIBRARY WHERE (ARTIST LIKE 'SKIN') ORDER BY ARTIST";
        /// <summary>
        /// Prefix match on TITLE, filled the same way as the artist search above it.
        /// </summary>
        public static string SqlSelectFromLibraryByTitle = "SELECT * FROM LIBRARY WHERE (TITLE LIKE '###PARAMS###%') ORDER BY TITLE";
        public static string SqlSelectDistinctBpms = "SELECT DISTINCT BPM FROM LIBRARY ORDER BY BPM";
        public static string SqlSelectDistinctEras = "SELECT DISTINCT ERA FROM LIBRARY ORDER BY ERA";
        public static string SqlSelectDistinctGenre = "SELECT DISTINCT GENRE1 FROM LIBRARY ORDER BY GENRE1";

        public static string SqlSelectEra = "SELECT * FROM LIBRARY WHERE (ERA = '###PARAMS###') ORDER BY ARTIST";
        /// <summary>
        /// Uses the BPM range markers for ERA bounds, so the same three-argument LoadRecords serves
        /// both range searches.
        /// </summary>
        public static string SqlSelectEraFromTo = "SELECT * FROM LIBRARY WHERE (ERA >= '###PARAMSLOW###') AND (ERA <= '###PARAMSHIGH###') ORDER BY ARTIST";
        public static string SqlSelectGenre = "SELECT * FROM LIBRARY WHERE (GENRE1 = '###PARAMS###') ORDER BY ARTIST";
        public static string SqlSelectTracksByFileName = "SELECT * FROM LIBRARY WHERE (FILENAME = '###PARAMS###')";
        public static string SqlSelectTracksByTrackId = "SELECT * FROM LIBRARY WHERE (TRACK_ID = '###PARAMS###')";
        /// <summary>
        /// LIMIT 1 returns at most one row even when several library rows share the reference.
        /// </summary>
        public static string SqlSelectTracksByReference = "SELECT DISTINCT MEDIATYPE_ID, TRACK_ID, TITLE, ARTIST, GENRE1, ERA, DURATION, REFERENCE, ARTIST_ID, BPM, GENRE1_ID, FILENAME, PATH, HASAUDIO, HASVIDEO, FILELENGTH FROM LIBRARY WHERE (REFERENCE = '###PARAMS###') LIMIT 1";

        /// <summary>
        /// Counts distinct file names, so two library rows with the same FILENAME add one to
        /// COUNTER; DistinctMediaItems reads it.
        /// </summary>
        public static string SqlCountLibrary = "SELECT COUNT(DISTINCT FILENAME) AS COUNTER FROM LIBRARY";

        /// <summary>
        /// Requires both media type 3 through the MEDIATYPE join and schedule type 3; LoadVisuals
        /// uses it when no profile id is given.
        /// </summary>
        public static string SqlSelectVisuals = @"SELECT * FROM ADVERT_SCHEDULE INNER JOIN LIBRARY ON (ADVERT_SCHEDULE.FILENAME = LIBRARY.FILENAME) INNER JOIN MEDIATYPE ON (LIBRARY.MEDIATYPE_ID = MEDIATYPE.MEDIATYPE_ID)WHERE (MEDIATYPE.MEDIATYPE_ID = 3) AND (ADVERT_SCHEDULE.SCHEDULETYPEID = 3)";
        /// <summary>
        /// The marker is not quoted, so the substituted profile id becomes a bare numeric literal;
        /// rows come back in ADVERT_SCHEDULE.ORDERINDEX order.
        /// </summary>
        public static string SqlSelectVisualsPrimary = @"SELECT * FROM PROFILE INNER JOIN ADVERT_SCHEDULE ON (PROFILE.PROFILE_ID = ADVERT_SCHEDULE.SCHEDULE_ID) INNER JOIN LIBRARY ON (ADVERT_SCHEDULE.FILENAME = LIBRARY.FILENAME) WHERE (ADVERT_SCHEDULE.SCHEDULETYPEID = 3 AND PROFILE.PROFILETYPE_ID = 6 AND PROFILE.PROFILE_ID = ###PARAMS###) ORDER BY ADVERT_SCHEDULE.ORDERINDEX";
        /// <summary>
        /// Same shape as the primary text but with schedule type 5 and profile type 7.
        /// </summary>
        public static string SqlSelectVisualsSecondary = @"SELECT * FROM PROFILE INNER JOIN ADVERT_SCHEDULE ON (PROFILE.PROFILE_ID = ADVERT_SCHEDULE.SCHEDULE_ID) INNER JOIN LIBRARY ON (ADVERT_SCHEDULE.FILENAME = LIBRARY.FILENAME) WHERE (ADVERT_SCHEDULE.SCHEDULETYPEID = 5 AND PROFILE.PROFILETYPE_ID = 7 AND PROFILE.PROFILE_ID = ###PARAMS###) ORDER BY ADVERT_SCHEDULE.ORDERINDEX";

        /// <summary>
        /// DISTINCT * drops only rows that are identical in every column.
        /// </summary>
        public static string SqlSelectLibraryMediaNotTracks = "SELECT DISTINCT * FROM LIBRARY WHERE(MEDIATYPE_ID = 4) OR (MEDIATYPE_ID = 5)";

        /// <summary>
        /// Unquoted marker for a numeric profile id; counts PLAYLIST rows joined to that profile.
        /// </summary>
        public static string SqlCountTracksFromTimeTable = "SELECT COUNT(*) AS COUNTER FROM Profile INNER JOIN Playlist ON Profile.profile_id = Playlist.profile_id WHERE Profile.profile_id = ###PARAMS###;";
        /// <summary>
        /// Counts distinct artists in one profile's playlist; the profile id goes in the unquoted
        /// marker.
        /// </summary>
        public static string SqlCountArtistsFromPlaylist = "SELECT COUNT(DISTINCT LIBRARY.ARTIST) AS COUNTER FROM PLAYLIST INNER JOIN LIBRARY ON(PLAYLIST.TRACK_ID = LIBRARY.TRACK_ID) WHERE(PROFILETYPE_ID = 1) AND(PLAYLIST.PROFILE_ID = ###PARAMS###)";

        /// <summary>
        /// Grouped by GENRE1 alone, so GENRE1_ID comes from one row of each group, which SQLite
        /// allows for bare columns; GetStyles reads all three columns.
        /// </summary>
        public static string SqlSelectGenreCountTracks = "SELECT GENRE1, GENRE1_ID, COUNT(TRACK_ID) AS TOTALTRACKS FROM LIBRARY GROUP BY GENRE1";
        /// <summary>
        /// Counts tracks per exact ERA value; GetEras later folds those values into decades.
        /// </summary>
        public static string SqlSelectEraCountTracks = "SELECT DISTINCT ERA, COUNT(TRACK_ID) AS TOTALTRACKS FROM LIBRARY GROUP BY ERA";
        public static string SqlSelectBpmCountTracks = "SELECT DISTINCT BPM, COUNT(TRACK_ID) AS TOTALTRACKS FROM LIBRARY GROUP BY BPM";
        /// <summary>
        /// Returns one TOTALTRACKS value for an inclusive BPM range; GetBpmRange runs it once per
        /// range.
        /// </summary>
        public static string SqlSelectBpmFromToTrackCount = "SELECT COUNT(TRACK_ID) AS TOTALTRACKS FROM LIBRARY WHERE (BPM >= '###PARAMSLOW###') AND (BPM <= '###PARAMSHIGH###')";

        /// <summary>
        /// The quoted marker makes the value a string literal matched exactly against playlistdate;
        /// DailyPlaylistId reads the playlistid column of the first row.
        /// </summary>
        public static string SqlSelectDailyPlaylistId = "SELECT daily_playlist.playlistid FROM daily_playlist WHERE daily_playlist.playlistdate = '###PARAMS###'";
        /// <summary>
        /// Joins on file name rather than track id and orders by playtime; LoadPlaylist(int) fills
        /// the quoted marker with the playlist id.
        /// </summary>
        public static string SqlSelectDailyPlaylist = "SELECT * FROM daily_playlist_item INNER JOIN library ON(daily_playlist_item.playitem = library.filename) WHERE daily_playlist_item.playlistid = '###PARAMS###' ORDER BY daily_playlist_item.playtime";

        /// <summary>
        /// Rows of profile type 3 ordered by PROFILE_ID, so each profile's tracks arrive together.
        /// </summary>
        public static string SqlSelectPlaylistPreviews = "SELECT * FROM PLAYLIST INNER JOIN LIBRARY ON(PLAYLIST.TRACK_ID = LIBRARY.TRACK_ID) WHERE(PROFILETYPE_ID = 3) ORDER BY PROFILE_ID ASC";

        /// <summary>
        /// Genre names GetStyles leaves out, compared after ToUpper on both sides; the second array
        /// is the same list without CHRISTMAS.
        /// </summary>
        public static string[] ExceptionStyles = { "ADVERT", "CHRISTMAS", "SILENCE", "VISUAL", "STABS", "SPORT" };
        public static string[] ExceptionStylesExcludingChristmas = { "ADVERT", "SILENCE", "VISUAL", "STABS", "SPORT" };


        /// <summary>
        /// Disconnect disposes both objects and replaces them with fresh instances, so the instance
        /// can Connect again after disconnecting.
        /// </summary>
        private SQLiteCommand _dbCommand = new SQLiteCommand();
        private SQLiteConnection _dbConnection = new SQLiteConnection();

        /// <summary>
        /// Only stores the values; nothing is opened until Connect or the first query.
        /// </summary>
        public LocalDataBase(int channelIndex, string dataSource)
        {
            AlternateDatabaseSource = dataSource;
            ChannelIndex = channelIndex;
        }

        /// <summary>
        /// Forwards to Dispose(true), which releases the connection and the command.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passed to every LogWriter call so log lines can be told apart by channel.
        /// </summary>
        public int ChannelIndex { get; set; }
        /// <summary>
        /// Appended after "Data Source=" in Connect, so a change takes effect on the next Connect.
        /// </summary>
        public string AlternateDatabaseSource { get; set; }
        /// <summary>
        /// With disposing false nothing is released; with true both fields are disposed, connection
        /// first.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!disposing) return;

            _dbConnection?.Dispose();
            _dbCommand?.Dispose();
        }


        /// <summary>
        /// Sets the connection string and opens it, returning true; any exception is logged and
        /// reported as false instead of being thrown.
        /// </summary>
        public bool Connect()
        {
            try
            {
                // The stored value forms the whole rest of the connection string, so any further
                // SQLite options must be part of AlternateDatabaseSource.
                _dbConnection.ConnectionString = "Data Source=" + AlternateDatabaseSource;
                _dbConnection.Open();
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error Connect() " + ex, LogMode.Error, SourceThread.Player);
                return false;
            }
        }

        /// <summary>
        /// Acts only when the connection is not already closed, so calling it twice in a row is
        /// harmless; it returns false only when cleanup throws.
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Closed)
                {
                    _dbCommand?.Dispose();
                    _dbConnection?.Close();
                    _dbConnection?.Dispose();
                    // ClearAllPools is static, so it empties the pools of every SQLiteConnection
                    // in the process, not only this channel's.
                    SQLiteConnection.ClearAllPools();

                    // Fresh objects replace the disposed ones so that a later Connect or query
                    // method can set them up again.
                    _dbConnection = new SQLiteConnection();
                    _dbCommand = new SQLiteCommand();
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error Disconnect() " + ex, LogMode.Error, SourceThread.Player);
                // On failure the fields are still replaced, so later calls do not reuse
                // half-disposed objects.
                _dbConnection = new SQLiteConnection();
                _dbCommand = new SQLiteCommand();
                return false;
            }
        }

        /// <summary>
        /// Fills the marker with Params, quotes doubled, and returns the first row's playlistid;
        /// any failure returns -1, and the missing-row and bad-value cases are logged as
        /// information rather than errors.
        /// </summary>
        public int DailyPlaylistId(string query, string Params)
        {
            try
            {
                // Connect's result is not checked; if it failed, ExecuteReader throws and the
                // method's catch turns that into its failure value.
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                // A null Params makes the ?. return null, and string.Replace with a null new value
                // removes the marker, leaving '' in the query.
                query = query.Replace(IntParameter, Params?.Replace("'", "''"));

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = query;
                using (var dbReader = _dbCommand.ExecuteReader())
                {
                    // With no matching row, Read returns false and the column access that follows
                    // throws, which the InvalidOperationException branch turns into -1.
                    dbReader.Read();
                    // The value goes through ToString before Convert.ToInt32, so integer or
                    // numeric text both work: 42 becomes "42" and then 42, while DBNull becomes ""
                    // and raises FormatException.
                    return Convert.ToInt32(dbReader["playlistid"].ToString());
                }
            }
            catch (InvalidOperationException)
            {
                LogWriter.WriteLine(ChannelIndex, "Database using normal generation.", LogMode.Information, SourceThread.Player);
                return -1;
            }
            catch (FormatException)
            {
                LogWriter.WriteLine(ChannelIndex, "Database using normal generation.", LogMode.Information, SourceThread.Player);
                return -1;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error DailyPlaylistId() " + ex, LogMode.Error, SourceThread.Player);
                return -1;
            }
        }

        /// <summary>
        /// Returns the number of distinct file names in LIBRARY, or -1 after logging when the query
        /// fails.
        /// </summary>
        public int DistinctMediaItems()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlCountLibrary;
                var dbReader = _dbCommand.ExecuteReader();
                dbReader.Read();
                int result = Convert.ToInt32(dbReader["COUNTER"].ToString());
                dbReader.Close();
                return result;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error DistinctMediaItems() " + ex, LogMode.Error, SourceThread.Player);
                return -1;
            }
        }

        /// <summary>
        /// Returns an open reader that the caller owns and must dispose; null means the error was
        /// logged.
        /// </summary>
        public SQLiteDataReader LoadProfile()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectMusicTimeTable;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadProfile() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// Same pattern as LoadProfile for the event profiles, logged as coming from the UI thread.
        /// </summary>
        public SQLiteDataReader LoadEvents()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectEvents;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadEvents() " + ex, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        /// <summary>
        /// Builds the WHERE clause by concatenating the integer ids; a playOrderId of 0 selects
        /// every play order, e.g. profile 12 with order 3 gives (PLAYLIST.PLAYORDER_ID = 3) AND
        /// (PLAYLIST.PROFILE_ID = 12).
        /// </summary>
        public SQLiteDataReader LoadTrackIds(int profileId, ProfileType profileTypeId, bool distinct, int playOrderId)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                if (profileTypeId == ProfileType.Music)
                {
                    if (playOrderId == 0)
                        _dbCommand.CommandText = SqlSelectTrackIdsFromPlaylist + "WHERE (PROFILETYPE_ID = 1) AND (PLAYLIST.PROFILE_ID = " + profileId + ")";
                    else
                        _dbCommand.CommandText = SqlSelectTrackIdsFromPlaylist + "WHERE (PROFILETYPE_ID = 1) AND (PLAYLIST.PLAYORDER_ID = " + playOrderId + ") AND (PLAYLIST.PROFILE_ID = " + profileId + ")";
                }
                else if (profileTypeId == ProfileType.Events)
                {
                    _dbCommand.CommandText = SqlSelectTrackIdsFromPlaylist + "WHERE (PROFILETYPE_ID = 3) AND (PLAYLIST.PROFILE_ID = " + profileId + ")";
                }
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadPlaylist() " + ex, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        /// <summary>
        /// Loads one daily playlist's items by id, with the integer written into the quoted marker.
        /// </summary>
        public SQLiteDataReader LoadPlaylist(int playlistId)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectDailyPlaylist.Replace(IntParameter, playlistId.ToString());
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadPlaylist() " + ex, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        /// <summary>
        /// Loads the playlist rows of every profile of type 3 at once, ordered by profile id.
        /// </summary>
        public SQLiteDataReader LoadAllEventTracks()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectPlaylistPreviews;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadPlaylist() " + ex, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        /// <summary>
        /// Same branching as LoadTrackIds but selects full library rows plus PLAYTIME through
        /// SqlSelectPlaylist.
        /// </summary>
        public SQLiteDataReader LoadPlaylist(int profileId, ProfileType profileTypeId, bool distinct, int playOrderId)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                if (profileTypeId == ProfileType.Music)
                {
                    if (playOrderId == 0)
                        _dbCommand.CommandText = SqlSelectPlaylist + "WHERE (PROFILETYPE_ID = 1) AND (PLAYLIST.PROFILE_ID = " + profileId + ")";
                    else
                        _dbCommand.CommandText = SqlSelectPlaylist + "WHERE (PROFILETYPE_ID = 1) AND (PLAYLIST.PLAYORDER_ID = " + playOrderId + ") AND (PLAYLIST.PROFILE_ID = " + profileId + ")";
                }
                else if (profileTypeId == ProfileType.Events)
                {
                    _dbCommand.CommandText = SqlSelectPlaylist + "WHERE (PROFILETYPE_ID = 3) AND (PLAYLIST.PROFILE_ID = " + profileId + ")";
                }
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadPlaylist() " + ex, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        /// <summary>
        /// Loads today's adverts: both date markers get the current date at midnight, so an advert
        /// whose VALIDTO is today's midnight still qualifies.
        /// </summary>
        public SQLiteDataReader LoadAdverts()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectAdvertsForToday.Replace(DateFromParameter, DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00")
                                                                .Replace(DateToParameter, DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadAdverts() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// PrimaryVisuals picks the type 6 profiles and any other value the type 7 ones; errors
        /// return null without being logged.
        /// </summary>
        public SQLiteDataReader LoadTimeTableVisuals(ProfileType visualType)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                if (visualType == ProfileType.PrimaryVisuals)
                    _dbCommand.CommandText = SqlSelectAdvertTimeTablePrimary;
                else
                    _dbCommand.CommandText = SqlSelectAdvertTimeTableSecondary;
                return _dbCommand.ExecuteReader();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A profileId of 0 selects all visuals and ignores visualType; otherwise the id goes into
        /// the primary or secondary query's unquoted marker.
        /// </summary>
        public SQLiteDataReader LoadVisuals(ProfileType visualType, int profileId)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                if (profileId == 0) _dbCommand.CommandText = SqlSelectVisuals;
                else
                {
                    if (visualType == ProfileType.PrimaryVisuals)
                        _dbCommand.CommandText = SqlSelectVisualsPrimary.Replace(IntParameter, profileId.ToString());
                    else
                        _dbCommand.CommandText = SqlSelectVisualsSecondary.Replace(IntParameter, profileId.ToString());
                }
                return _dbCommand.ExecuteReader();
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Loads library rows whose MEDIATYPE_ID is 4 or 5; errors return null without being
        /// logged.
        /// </summary>
        public SQLiteDataReader LoadNonMusic()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectLibraryMediaNotTracks;
                return _dbCommand.ExecuteReader();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Loads every library row with media type 2, sorted by artist.
        /// </summary>
        public SQLiteDataReader LoadDistinctAdverts()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectDistinctAdverts;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadLibrary() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }

        }

        /// <summary>
        /// Returns the type 1 interrupt rows with their library columns.
        /// </summary>
        public SQLiteDataReader LoadInteruptMessage()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectInterruptMessages;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "LoadInteruptMessage() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// Returns the type 2 interrupt rows with their profile columns.
        /// </summary>
        public SQLiteDataReader LoadInteruptPlaylists()
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = SqlSelectInterruptPlaylists;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "LoadInteruptPlaylists() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// loadAdverts true selects every media type, higher type ids first; false selects only
        /// media type 1, sorted by artist.
        /// </summary>
        public SQLiteDataReader LoadLibrary(bool loadAdverts)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;

                if (loadAdverts)
                    _dbCommand.CommandText = SqlSelectDistinctTracksAndAdverts;
                else
                    _dbCommand.CommandText = SqlSelectDistinctTracks;

                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadLibrary() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// Returns the first row's COUNTER after substitution; no rows and failures both give 0, so
        /// callers cannot tell an error from an empty count.
        /// </summary>
        public int RecordCountWithParameter(string query, string Params)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                query = query.Replace(IntParameter, Params?.Replace("'", "''"));

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = query;
                using (var oDbReader = _dbCommand.ExecuteReader())
                {
                    while (oDbReader.Read())
                        return Convert.ToInt32(oDbReader["COUNTER"]);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error RecordCount() " + ex, LogMode.Error, SourceThread.Ui);
                return 0;
            }
        }

        /// <summary>
        /// Same as RecordCountWithParameter but runs the query text exactly as given.
        /// </summary>
        public int RecordCount(string query)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = query;
                using (var oDbReader = _dbCommand.ExecuteReader())
                {
                    while (oDbReader.Read())
                        return Convert.ToInt32(oDbReader["COUNTER"]);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error RecordCount() " + ex, LogMode.Error, SourceThread.Ui);
                return 0;
            }
        }

        /// <summary>
        /// Runs the query as given; any marker still in the text reaches SQLite unchanged.
        /// </summary>
        public SQLiteDataReader LoadRecords(string query)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = query;
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadRecords() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// ConvertStringToVarChar2 trims and doubles quotes without adding outer quotes, since the
        /// query texts quote the marker themselves; a null Params throws inside Trim and is
        /// returned as null.
        /// </summary>
        public SQLiteDataReader LoadRecords(string query, string Params)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                _dbCommand.CommandText = query.Replace(IntParameter, ConvertStringToVarChar2(Params));
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadRecords() " + ex, LogMode.Error, SourceThread.Ui);
                return null;
            }
        }

        /// <summary>
        /// Fills the range markers, e.g. low "90" and high "115" give (BPM &gt;= '90') AND (BPM
        /// &lt;= '115'); a null bound throws and is logged, returning null.
        /// </summary>
        public SQLiteDataReader LoadRecords(string query, string params1, string params2)
        {
            try
            {
                if (_dbConnection.State != System.Data.ConnectionState.Open) Connect();

                _dbCommand.Connection = _dbConnection;
                query = query.Replace(BpmParameterLow, ConvertStringToVarChar2(params1));
                query = query.Replace(BpmParameterHigh, ConvertStringToVarChar2(params2));
                _dbCommand.CommandText = query.Replace(BpmParameterLow, ConvertStringToVarChar2(params1));
                return _dbCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error LoadRecords() " + ex, LogMode.Error, SourceThread.Player);
                return null;
            }
        }

        /// <summary>
        /// Calls Connect itself and relies on the finally Disconnect, so the connection is closed
        /// whether the method succeeds or not.
        /// </summary>
        public List<QueryRecord> GetStyles()
        {
            var oQueryRecords = new List<QueryRecord>();
            try
            {
                Connect();

                using (var dbReader = LoadRecords(SqlSelectGenreCountTracks))
                {
                    if (dbReader != null)
                    {
                        while (dbReader.Read())
                        {
                            // A DBNull GENRE1 makes this cast throw; the outer catch then returns
                            // the records gathered so far.
                            string style = (string)dbReader["GENRE1"];
                            bool bExcept = false;
                            foreach (string exception in ExceptionStyles)
                            {
                                // Case-insensitive match, e.g. GENRE1 Advert becomes ADVERT and is
                                // skipped, and a blank or whitespace-only genre is skipped as
                                // well.
                                if (exception.ToUpper() == style.ToUpper())
                                {
                                    bExcept = true;
                                    break;
                                }
                                if (string.IsNullOrEmpty(style.Trim()))
                                {
                                    bExcept = true;
                                    break;
                                }
                            }

                            if (!bExcept)
                            {
                                // Stays 0 when GENRE1_ID is missing or not numeric, because the
                                // conversion error is swallowed.
                                int secondaryId = 0;
                                try
                                {
                                    secondaryId = Convert.ToInt32(dbReader["GENRE1_ID"]);
                                }
                                catch
                                {

                                }
                                var oQueryRecord = new QueryRecord(style, Convert.ToInt32(dbReader["TOTALTRACKS"]), secondaryId)
                                {
                                    Selected = false
                                };
                                oQueryRecords.Add(oQueryRecord);
                            }
                        }
                    }
                }
                return oQueryRecords;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error GetStyles() " + ex, LogMode.Error, SourceThread.Player);
                return oQueryRecords;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Folds per-era counts into decades and leaves the connection closed afterwards; any error
        /// returns the decades gathered so far.
        /// </summary>
        public List<QueryRecord> GetEras()
        {
            var oQueryRecords = new List<QueryRecord>();
            try
            {
                Connect();

                using (var dbReader = LoadRecords(SqlSelectEraCountTracks))
                {
                    if (dbReader != null)
                    {
                        string previousEra = "";
                        while (dbReader.Read())
                        {
                            string era = (string)dbReader["ERA"];
                            // An era of "0" is skipped entirely.
                            if (era != "0")
                            {
                                // Keeps the first three characters and appends 0, e.g. 1987
                                // becomes 1980; a value shorter than three characters throws and
                                // ends the loop through the catch.
                                era = era.Substring(0, 3) + "0";
                                // Only consecutive rows merge: a decade is added to the last
                                // record when it equals the previous decade, so a decade appears
                                // once only if its rows arrive together.
                                if (era != previousEra)
                                {
                                    var oQueryRecord = new QueryRecord(era, Convert.ToInt32(dbReader["TOTALTRACKS"]));
                                    oQueryRecords.Add(oQueryRecord);
                                    previousEra = era;
                                }
                                else
                                {
                                    oQueryRecords[oQueryRecords.Count - 1].TrackCount += Convert.ToInt32(dbReader["TOTALTRACKS"]);
                                }
                            }
                        }
                    }
                }
                return oQueryRecords;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, "Database Error GetStyles() " + ex, LogMode.Error, SourceThread.Player);
                return oQueryRecords;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Builds up to three fixed ranges, Low 0–90, Medium 90–115 and High 115–999, and drops any
        /// range whose count is 0.
        /// </summary>
        public List<QueryRecord> GetBpms()
        {
            var oQueryRecords = new List<QueryRecord>();
            try
            {
                // Each GetBpmRange call connects and disconnects by itself, so the three ranges
                // run on three separate connections.
                var oQueryLow = GetBpmRange(SqlSelectBpmFromToTrackCount, "Low", "0", (90).ToString());
                var oQueryMedium = GetBpmRange(SqlSelectBpmFromToTrackCount, "Medium", (90).ToString(), (115).ToString());
                var oQueryHigh = GetBpmRange(SqlSelectBpmFromToTrackCount, "High", (115).ToString(), "999");

                if (oQueryLow.TrackCount > 0) oQueryRecords.Add(oQueryLow);
                if (oQueryMedium.TrackCount > 0) oQueryRecords.Add(oQueryMedium);
                if (oQueryHigh.TrackCount > 0) oQueryRecords.Add(oQueryHigh);

                return oQueryRecords;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(-1, "Database Error GetStyles() " + ex, LogMode.Error, SourceThread.Player);
                return oQueryRecords;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Starts from a record with an empty name and a count of 0, so a null reader or no rows
        /// gives a count of 0, which GetBpms drops.
        /// </summary>
        private QueryRecord GetBpmRange(string query, string name, string low, string high)
        {
            var oRecord = new QueryRecord("", 0);
            Connect();
            try
            {
                // There is no catch here: a read or conversion error leaves through the finally,
                // which closes the connection, and is handled by GetBpms.
                using (var dbReader = LoadRecords(query, low, high))
                {
                    if (dbReader != null)
                    {
                        // A COUNT query yields a single row, so this loop assigns the record once,
                        // using the name and TOTALTRACKS.
                        while (dbReader.Read())
                            oRecord = new QueryRecord(name, Convert.ToInt32(dbReader["TOTALTRACKS"]));
                    }
                }
            }
            finally
            {
                Disconnect();
            }
            return oRecord;
        }

        /// <summary>
        /// true becomes "1" and false becomes "0".
        /// </summary>
        public string ConvertBooleanToBit(bool val)
        {
            return val.ToString().ToUpper() == "TRUE" ? "1" : "0";
        }

        /// <summary>
        /// Trims, doubles quotes and wraps the result in quotes, e.g. " O'Neil " becomes 'O''Neil';
        /// null input throws.
        /// </summary>
        public string ConvertStringToVarChar(string targetString)
        {
            targetString = targetString.Trim();
            string decoStr = targetString.Replace("'", "''");
            decoStr = "'" + decoStr + "'";
            return decoStr;
        }

        /// <summary>
        /// Same as ConvertStringToVarChar without the outer quotes, for markers that already sit
        /// inside quotes.
        /// </summary>
        public string ConvertStringToVarChar2(string targetString)
        {
            targetString = targetString.Trim();
            return targetString.Replace("'", "''");
        }

        /// <summary>
        /// Trims and wraps in single quotes without doubling any quotes inside the value.
        /// </summary>
        public string ConvertStringToDate(string targetString)
        {
            targetString = targetString.Trim();
            return "'" + targetString + "'";
        }
    }
}
