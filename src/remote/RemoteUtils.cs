/*
 * Stores remote player connections as one JSON file per licence key, inside a network subfolder of
 * a caller-supplied root, and converts playlist and profile data into player types. Every file
 * method first calls CheckDirectories, which creates the folders on demand and returns the folder
 * path. SavePlayerConnection removes any existing file for the key before writing.
 * AuthorisedConnection reads that file back to compare credentials, and LoadPlayerConnection reads
 * every file in the folder. Exceptions are logged and turned into false, empty or null results
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using com.torrino.common;
using com.torrino.player;
using com.torrino.web;
using com.torrino.dlp;

namespace com.torrino.remote
{
    public static class RemoteUtils
    {
        /// <summary>
        /// Suffix added to the licence key to form a connection's file name. Save, check and delete
        /// must all use it so that they reach the same file.
        /// </summary>
        const string JsonExtension = ".json";

        /// <summary>
        /// Checks whether a stored file exists for the supplied connection
        /// </summary>
        public static bool ConnectionExists(string rootPath, PlayerConnection connection)
        {
            try
            {
                // If CheckDirectories fails it returns an empty string. Path.Combine then yields
                // only the key, so the lookup becomes relative to the current working directory.
                String networkPath = CheckDirectories(rootPath);
                // For example, root "C:\data" and key 42 give "C:\data\<network folder>\42.json".
                String fileName = Path.Combine(networkPath, connection.LicenceKey.ToString()) + JsonExtension;

                if (File.Exists(fileName))
                    return true;

                return false;
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("DeletePlayerConnection: " + exc.Message, LogMode.Error, SourceThread.System);
                // Any exception, such as a null connection, is reported as "no stored file".
                return false;
            }
        }


        /// <summary>
        /// A connection has been supplied, so we recheck whether to give access
        /// etc.
        /// </summary>
        public static bool AuthorisedConnection(string rootPath, PlayerConnection connection)
        {
            try
            {
                String networkPath = CheckDirectories(rootPath);
                // Unlike ConnectionExists, the extension is not included here; it is appended at
                // each use below.
                String fileName = Path.Combine(networkPath, connection.LicenceKey.ToString());

                if (File.Exists(fileName + JsonExtension))
                {
                    JavaScriptSerializer js = new JavaScriptSerializer();

                    using (StreamReader sr = new StreamReader(fileName + JsonExtension))
                    {
                        String json = sr.ReadToEnd();
                        PlayerConnection pc = js.Deserialize<PlayerConnection>(json);


                        // Both the licence key and the auth code must equal the stored values. A
                        // null AuthCode on the supplied connection throws, which the catch turns
                        // into false.
                        if (connection.LicenceKey.Equals(pc.LicenceKey) &&
                            connection.AuthCode.Equals(pc.AuthCode))
                            return true;
                    }
                }

                // Reached when no file exists for the key or the stored credentials differ.
                return false;
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("DeletePlayerConnection: " + exc.Message, LogMode.Error, SourceThread.System);
                return false;
            }
        }


        /// <summary>
        /// Converts profile types in Profile to PlaylistProfiletype
        /// </summary>
        public static ProfileType ConvertDiscoverProfileTypeToPlayerProfileType(com.torrino.discover.ProfileType profileType)
        {
            try
            {
                // SpecialEvent maps to Events and UserPlaylist maps to User. Every other value
                // maps to Music, so Unknown can only come from the catch block.
                switch (profileType)
                {
                    case com.torrino.discover.ProfileType.SpecialEvent:
                        {
                            return ProfileType.Events;
                        }
                    case com.torrino.discover.ProfileType.UserPlaylist:
                        {
                            return ProfileType.User;
                        }
                    default:
                        {
                            return ProfileType.Music;
                        }
                }

            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("ConvertDiscoverProfileTypeToPlayerProfileType(ProfileType): " + exc.Message, LogMode.Error, SourceThread.Discover);
                return ProfileType.Unknown;
            }
        }


        /// <summary>
        /// Maps zone playlist items with external profile types and returns them as
        /// profile items
        /// </summary>
        public static List<ProfileItem> ConvertZonePlaylist(List<ZonePlaylist> zonePlaylists)
        {
            // The list is created before the try block. If a conversion throws partway through,
            // the caller still gets the items converted so far; a null input list yields an empty
            // list.
            List<ProfileItem> profiles = new List<ProfileItem>();

            try
            {
                foreach (ZonePlaylist zonePlaylist in zonePlaylists)
                {
                    profiles.Add(new ProfileItem(zonePlaylist, ConvertDiscoverProfileTypeToPlayerProfileType(zonePlaylist.ProfileTypeId)));
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("ConvertZonePlaylist " + exc.Message, LogMode.Error, SourceThread.System);
            }

            return profiles;
        }

        /// <summary>
        /// Maps zone playlist items with profile type provided
        /// </summary>
        public static List<ProfileItem> ConvertZonePlaylist(List<ZonePlaylist> zonePlaylists, ProfileType profileType)
        {
            // Same as the overload above, except every item gets the one supplied profile type
            // instead of a per-item mapping.
            List<ProfileItem> profiles = new List<ProfileItem>();

            try
            {
                foreach (ZonePlaylist zonePlaylist in zonePlaylists)
                {
                    profiles.Add(new ProfileItem(zonePlaylist, profileType));
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("ConvertZonePlaylist " + exc.Message, LogMode.Error, SourceThread.System);
            }

            return profiles;
        }


        /// <summary>
        /// Converts from a list of PlayItemBase to a list of indexed PlayItem
        /// </summary>
        public static List<PlayItem> ConvertPlayItemBase(List<PlayItemBase> basePlaylist)
        {
            // A null input gives an empty list instead of an exception.
            if (basePlaylist == null)
                return new List<PlayItem>();

            // Each item is numbered by its position in the input. Three items get indexes 0, 1 and
            // 2, in input order.
            int index = 0;
            List<PlayItem> playItems = new List<PlayItem>();

            try
            {
                foreach (PlayItemBase baseItem in basePlaylist)
                {
                    playItems.Add(new PlayItem(baseItem, index));
                    index++;
                }
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("ConvertPlayItemBase " + exc.Message, LogMode.Error, SourceThread.System);
            }

            return playItems;
        }

        /// <summary>
        /// Deletes the stored file for a specific player connection
        /// </summary>
        public static void DeletePlayerConnection(string rootPath, PlayerConnection connection)
        {
            try
            {
                String networkPath = CheckDirectories(rootPath);
                // The path is built the same way as in the other methods, so this removes the file
                // they write and read.
                String fileName = Path.Combine(networkPath, connection.LicenceKey.ToString());

                // Checking existence first means a missing file is silently ignored and not
                // treated as an error.
                if (File.Exists(fileName + JsonExtension))
                    File.Delete(fileName + JsonExtension);
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("DeletePlayerConnection " + exc.Message, LogMode.Error, SourceThread.System);
            }
        }

        /// <summary>
        /// Saves the player connection to file, replacing any previous one
        /// </summary>
        public static bool SavePlayerConnection(string rootPath, PlayerConnection connection)
        {
            try
            {
                String networkPath = CheckDirectories(rootPath);
                // The name matches the one DeletePlayerConnection builds, so the delete below
                // clears exactly the file about to be rewritten.
                JavaScriptSerializer js = new JavaScriptSerializer();
                String fileName = Path.Combine(networkPath, connection.LicenceKey.ToString());

                // Make sure we delete old ones
                DeletePlayerConnection(rootPath, connection);

                // And save the new one
                using (StreamWriter sw = new StreamWriter(fileName + JsonExtension))
                {
                    // The whole connection is serialised, including the AuthCode that
                    // AuthorisedConnection later compares.
                    sw.Write(js.Serialize(connection));
                }

                // Reached only after the writer is disposed, which flushes the text to disk.
                return true;
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("SavePlayerConnection " + exc.Message, LogMode.Error, SourceThread.System);
                return false;
            }
        }


        /// <summary>
        /// Reads every connection file in the network folder. An empty folder gives an empty list.
        /// Any failure, including one unreadable or malformed file, discards the whole list and
        /// returns null.
        /// </summary>
        public static List<PlayerConnection> LoadPlayerConnection(string rootPath)
        {
            try
            {
                List<PlayerConnection> connections = new List<PlayerConnection>();
                String networkPath = CheckDirectories(rootPath);
                JavaScriptSerializer js = new JavaScriptSerializer();

                // Only top-level files are read, and none is filtered by extension, so any file
                // placed here is parsed as a connection.
                foreach (String file in Directory.GetFiles(networkPath))
                {
                    using (StreamReader sr = new StreamReader(file))
                    {
                        String json = sr.ReadToEnd();
                        connections.Add(js.Deserialize<PlayerConnection>(json));
                    }
                }

                return connections;
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("LoadPlayerConnection " + exc.Message, LogMode.Error, SourceThread.System);
                return null;
            }
        }


        /// <summary>
        /// Ensures the root folder and its network subfolder exist and returns the subfolder's
        /// path. On failure, such as access being denied, it returns an empty string, which callers
        /// still combine with the licence key.
        /// </summary>
        public static String CheckDirectories(string rootPath)
        {
            try
            {
                if (!Directory.Exists(rootPath))
                {
                    Directory.CreateDirectory(rootPath);
                }

                // The subfolder name comes from GLOBAL.DIRECTORY_NETWORK, so every connection file
                // sits one level below the root.
                String networkPath = Path.Combine(rootPath, GLOBAL.DIRECTORY_NETWORK);

                // check for a network directory
                if (!Directory.Exists(networkPath))
                {
                    Directory.CreateDirectory(networkPath);
                }

                return networkPath;
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("LoadPlayerConnection " + exc.Message, LogMode.Error, SourceThread.System);
                return String.Empty;
            }
        }

        /// <summary>
        /// Some commands need special authorisation - return here (i.e. VOLUME)
        /// </summary>
        public static bool PermissionGranted(PlayerCommands playerCommand)
        {
            try
            {
                // Without a client, or before any status has been received, every command is
                // refused.
                if (DLP.RemoteClient == null)
                    return false;

                if (DLP.RemoteClient.LastStatus == null)
                    return false;

                // Only Pause, Play and Volume can be granted, and only when the last status
                // allows it. Any other command falls through to false.
                switch (playerCommand)
                {
                    case PlayerCommands.Pause:
                    case PlayerCommands.Play:
                        {
                            // Play and Pause are governed by the same flag from the last status.
                            return DLP.RemoteClient.LastStatus.RemotePauseAllowed;
                        }
                    case PlayerCommands.Volume:
                        {
                            return DLP.RemoteClient.LastStatus.RemoteVolumeAllowed;
                        }
                }

                return false;
            }
            catch (Exception exc)
            {
                LogWriter.WriteLine("PermissionGranted " + exc.Message, LogMode.Error, SourceThread.System);
                return false;
            }
        }



    }
}
