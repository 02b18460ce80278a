using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torrino.common;
using com.torrino.database;

namespace com.torrino.player
{
    /// <summary>
    /// A channel's playlist files under the root directory, one line per entry:
    /// Playlists/{channel}/{name}.lst holds a user playlist (track references, as
    /// LoadPlaylistFromReferenceFile reads them) with {name}.qry beside it for a saved preview's
    /// style/era/BPM selection; Playlists/{channel}/{type}.exc holds the file names of the
    /// favourite, disabled, disabled-artist or skipped tracks; State/{channel}/{profile}_{order}.lst
    /// holds the file names left in a playlist generator sub-list.
    /// </summary>
    public class PlaylistIo
    {
        private const string PlaylistExtension = ".lst";
        private const string QueryExtension = ".qry";
        private const string ExceptionExtension = ".exc";

        private static readonly Dictionary<MusicExceptionType, discover.ProfileType> ServerListTypes = new Dictionary<MusicExceptionType, discover.ProfileType>
        {
            { MusicExceptionType.Exceptions, discover.ProfileType.UserDisabled },
            { MusicExceptionType.Favorites, discover.ProfileType.UserFavourites },
            { MusicExceptionType.DisabledArtists, discover.ProfileType.UserDisabledArtists },
            { MusicExceptionType.Skipped, discover.ProfileType.UserSkipped }
        };

        private readonly int _channelIndex;
        private readonly string _rootDirectory;

        public PlaylistIo(int channelIndex, string rootDirectory)
        {
            _channelIndex = channelIndex;
            _rootDirectory = rootDirectory.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal) ? rootDirectory : rootDirectory + GLOBAL.DIRECTORY_SEPERATOR;
            UserPlaylists = new List<ProfileItem>();
            PlayerFavorites = new List<PlayItem>();
            PlayerDisabled = new List<PlayItem>();
            PlayerSkipped = new List<PlayItem>();
            PlayerEvents = new Profile(channelIndex, _rootDirectory);
        }

        public List<ProfileItem> UserPlaylists { get; private set; }
        public List<PlayItem> PlayerFavorites { get; private set; }
        public List<PlayItem> PlayerDisabled { get; private set; }
        public List<PlayItem> PlayerSkipped { get; private set; }
        public Profile PlayerEvents { get; private set; }

        private string PlaylistFolder(int channelIndex)
        {
            return Path.Combine(_rootDirectory, GLOBAL.DIRECTORY_PLAYLISTS, channelIndex.ToString()) + GLOBAL.DIRECTORY_SEPERATOR;
        }

        private string UserPlaylistFile(string name)
        {
            return PlaylistFolder(_channelIndex) + name + PlaylistExtension;
        }

        private string ExceptionFile(int channelIndex, MusicExceptionType type)
        {
            return PlaylistFolder(channelIndex) + type + ExceptionExtension;
        }

        private static string[] ReadLines(string fileName)
        {
            return File.Exists(fileName)
                ? File.ReadAllText(fileName).Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                : new string[0];
        }

        private static void WriteLines(string fileName, IEnumerable<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllLines(fileName, lines);
        }

        /// <summary>
        /// Reloads the user playlists, today's events from the database and the exception lists.
        /// </summary>
        public void LoadPlaylists(LocalDataBase playerDatabase)
        {
            LoadUserPlaylists();
            var events = new Profile(_channelIndex, _rootDirectory);
            events.Load(playerDatabase, ProfileType.Events, _channelIndex);
            PlayerEvents = events;
            LoadExceptionList(_channelIndex, playerDatabase);
        }

        private void LoadUserPlaylists()
        {
            var playlists = new List<ProfileItem>();
            try
            {
                var folder = PlaylistFolder(_channelIndex);
                if (Directory.Exists(folder))
                {
                    foreach (var file in Directory.GetFiles(folder, "*" + PlaylistExtension).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                    {
                        var item = new ProfileItem(folder, Path.GetFileName(file), playlists.Count);
                        item.PlaylistName = Path.GetFileNameWithoutExtension(file);
                        item.ProfileType_Id = ProfileType.User;
                        item.ProfileTypeId = discover.ProfileType.UserPlaylist;
                        item.LastSyncDate = File.GetLastWriteTimeUtc(file);
                        playlists.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "LoadUserPlaylists " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            UserPlaylists = playlists;
        }

        /// <summary>
        /// Null when no user playlist has this name.
        /// </summary>
        public ProfileItem SelectUserPlaylistByName(string name)
        {
            return UserPlaylists.Find(p => p.PlaylistName == name);
        }

        /// <summary>
        /// Appends the entries to the named user playlist, creating it when missing.
        /// </summary>
        public void SavePlaylist(string name, string[] files)
        {
            try
            {
                WriteLines(UserPlaylistFile(name), ReadLines(UserPlaylistFile(name)).Concat(files));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "SavePlaylist " + name + " " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            LoadUserPlaylists();
        }

        /// <summary>
        /// Saves a preview as the named user playlist (one reference per track) and the selected
        /// styles, eras and BPMs it was built from as "STYLE|ERA|BPM{tab}name" lines.
        /// </summary>
        public void SavePlaylist(string name, List<PlayItem> preview, List<QueryRecord> styles, List<QueryRecord> eras, List<QueryRecord> bpms)
        {
            try
            {
                WriteLines(UserPlaylistFile(name), preview.Select(p => p.Reference));
                Func<string, List<QueryRecord>, IEnumerable<string>> query = (key, records) =>
                    (records ?? new List<QueryRecord>()).Where(q => q.Selected).Select(q => key + "\t" + q.Name);
                WriteLines(PlaylistFolder(_channelIndex) + name + QueryExtension,
                    query("STYLE", styles).Concat(query("ERA", eras)).Concat(query("BPM", bpms)));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "SavePlaylist " + name + " " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            LoadUserPlaylists();
        }

        public void RemoveUserPlaylist(string playlistName)
        {
            try
            {
                File.Delete(UserPlaylistFile(playlistName));
                File.Delete(PlaylistFolder(_channelIndex) + playlistName + QueryExtension);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "RemoveUserPlaylist " + playlistName + " " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            LoadUserPlaylists();
        }

        public string[] ReadChannelExceptions(int channelIndex, MusicExceptionType type)
        {
            try
            {
                return ReadLines(ExceptionFile(channelIndex, type));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "ReadChannelExceptions " + ex.Message, LogMode.Error, SourceThread.Player);
                return new string[0];
            }
        }

        public void AppendChannelExceptions(int channelIndex, string filename, MusicExceptionType type)
        {
            var lines = ReadChannelExceptions(channelIndex, type).ToList();
            if (lines.Contains(filename))
                return;
            lines.Add(filename);
            WriteLines(ExceptionFile(channelIndex, type), lines);
        }

        public void RemoveChannelExceptions(int channelIndex, string filename, MusicExceptionType type)
        {
            var lines = ReadChannelExceptions(channelIndex, type).ToList();
            if (lines.RemoveAll(l => l == filename) > 0)
                WriteLines(ExceptionFile(channelIndex, type), lines);
        }

        /// <summary>
        /// Fills PlayerFavorites, PlayerDisabled and PlayerSkipped from the exception files.
        /// </summary>
        public void LoadExceptionList(int channelIndex, LocalDataBase playerDatabase)
        {
            var loader = new Playlist(_rootDirectory);
            PlayerFavorites = LoadTracks(loader, ReadChannelExceptions(channelIndex, MusicExceptionType.Favorites), playerDatabase, MusicExceptionType.Favorites);
            PlayerDisabled = LoadTracks(loader, ReadChannelExceptions(channelIndex, MusicExceptionType.Exceptions), playerDatabase, MusicExceptionType.Exceptions);
            PlayerSkipped = LoadTracks(loader, ReadChannelExceptions(channelIndex, MusicExceptionType.Skipped), playerDatabase, MusicExceptionType.Skipped);
        }

        /// <summary>
        /// Looks each file name up in the library; names not found are left out.
        /// </summary>
        private List<PlayItem> LoadTracks(Playlist loader, IEnumerable<string> fileNames, LocalDataBase database, MusicExceptionType type)
        {
            var items = new List<PlayItem>();
            try
            {
                foreach (var fileName in fileNames)
                {
                    using (var reader = database.LoadRecords(LocalDataBase.SqlSelectTracksByFileName, fileName))
                    {
                        if (reader == null || !reader.Read())
                            continue;
                        var item = loader.LoadPlayItemFromReader(reader, type, loader.ExceptionsList, loader.FavoritesList, 0, false, false);
                        if (string.IsNullOrEmpty(item.FileName))
                            continue;
                        item.Index = items.Count;
                        items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "LoadTracks " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            finally
            {
                database.Disconnect();
            }
            return items;
        }

        public string FormatPlaylistName(int channelIndex, string rootDirectory, string folder, int profileId, string order)
        {
            return Path.Combine(rootDirectory, folder, channelIndex.ToString(), profileId + "_" + order + PlaylistExtension);
        }

        public bool Exists(int channelIndex, string rootDirectory, string folder, int profileId, string order)
        {
            return File.Exists(FormatPlaylistName(channelIndex, rootDirectory, folder, profileId, order));
        }

        /// <summary>
        /// Saves the file names of the items, in order.
        /// </summary>
        public void SaveStatePlaylist(string fileName, List<PlayItem> items)
        {
            try
            {
                WriteLines(fileName, items.Where(i => !string.IsNullOrEmpty(i.FileName)).Select(i => i.FileName));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "SaveStatePlaylist " + fileName + " " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        /// <summary>
        /// Loads a list saved by SaveStatePlaylist, marking disabled and favourite tracks.
        /// </summary>
        public List<PlayItem> LoadPlaylist(string fileName, LocalDataBase localDatabase)
        {
            var loader = new Playlist(_rootDirectory)
            {
                ExceptionsList = ReadChannelExceptions(_channelIndex, MusicExceptionType.Exceptions),
                FavoritesList = ReadChannelExceptions(_channelIndex, MusicExceptionType.Favorites)
            };
            return LoadTracks(loader, ReadLines(fileName), localDatabase, MusicExceptionType.Normal);
        }

        /// <summary>
        /// The local user playlists and exception lists as the server keeps them.
        /// </summary>
        public List<ZonePlaylist> GetPlaylistsForSync(int channelIndex)
        {
            var response = new List<ZonePlaylist>();
            try
            {
                var folder = PlaylistFolder(channelIndex);
                if (!Directory.Exists(folder))
                    return response;
                foreach (var file in Directory.GetFiles(folder, "*" + PlaylistExtension))
                    response.Add(new ZonePlaylist(0, discover.ProfileType.UserPlaylist, Path.GetFileNameWithoutExtension(file), File.GetLastWriteTimeUtc(file), ReadLines(file).ToList()));
                foreach (var list in ServerListTypes)
                {
                    var file = ExceptionFile(channelIndex, list.Key);
                    if (File.Exists(file))
                        response.Add(new ZonePlaylist(0, list.Value, list.Key.ToString(), File.GetLastWriteTimeUtc(file), ReadLines(file).ToList()));
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "GetPlaylistsForSync " + ex.Message, LogMode.Error, SourceThread.Player);
            }
            return response;
        }

        /// <summary>
        /// Writes each server list that is newer than the local file (or has none) and deletes
        /// the ones marked Deleted; local lists the server does not send are kept. Then reloads.
        /// </summary>
        public void SynchronisePlaylists(int channelIndex, LocalDataBase playerDatabase, List<ZonePlaylist> zonePlaylists)
        {
            foreach (var zonePlaylist in zonePlaylists)
            {
                try
                {
                    string file;
                    if (zonePlaylist.ProfileTypeId == discover.ProfileType.UserPlaylist && !string.IsNullOrEmpty(zonePlaylist.PlaylistName))
                        file = PlaylistFolder(channelIndex) + zonePlaylist.PlaylistName + PlaylistExtension;
                    else if (ServerListTypes.ContainsValue(zonePlaylist.ProfileTypeId))
                        file = ExceptionFile(channelIndex, ServerListTypes.First(t => t.Value == zonePlaylist.ProfileTypeId).Key);
                    else
                        continue;

                    var lastSync = zonePlaylist.LastSyncDate.ToUniversalTime();
                    if (zonePlaylist.Deleted)
                        File.Delete(file);
                    else if (!File.Exists(file) || File.GetLastWriteTimeUtc(file) < lastSync)
                    {
                        WriteLines(file, zonePlaylist.Tracks ?? new List<string>());
                        File.SetLastWriteTimeUtc(file, lastSync);
                        LogWriter.WriteLine(channelIndex, "Synchronised playlist " + zonePlaylist.PlaylistName, LogMode.Information, SourceThread.Player);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(channelIndex, "SynchronisePlaylists " + zonePlaylist.PlaylistName + " " + ex.Message, LogMode.Error, SourceThread.Player);
                }
            }
            LoadPlaylists(playerDatabase);
        }
    }
}
