/*
 * Holds the player's process-wide state as static fields and provides the startup, storage,
 * settings and command-routing helpers that work on that state. SetEnvironment runs first: it
 * picks the directory separator, API key and web client mode for the platform, and it creates
 * GeneralSettings and DownloaderSettings when they are missing. CheckStorage then builds the
 * folder tree using that separator. LoadSettings and SaveSettings read or write the two settings
 * objects, and SaveSettings also asks each channel to save its own settings. The Request methods
 * send user actions either to a local channel or to the remote client, depending on AppMode.
 * DownloadConfig merges server-supplied values into the settings objects and the channels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.torrino.common;
using com.torrino.config;
using com.torrino.device;
using com.torrino.drawing;
using com.torrino.player;
using com.torrino.utilities;
using com.torrino.web;
using com.torrino.video;
using com.torrino.ui;


namespace com.torrino.dlp
{
    /// <summary>
    /// Every member is static, so all threads share one copy of the settings, the service
    /// references and the channel list. The methods below read and change these fields directly,
    /// and none of them takes a lock.
    /// </summary>
    public static class DLP 
    {  
        /// <summary>
        /// SetEnvironment sets this field and CurrentVersion reads it. Until SetEnvironment runs,
        /// it holds the enum's zero value.
        /// </summary>
        public static SupportedPlatforms CurrentPlatform;
        /// <summary>
        /// volatile makes a newly assigned reference visible to other threads at once. It does not
        /// protect the fields inside these objects, which DownloadConfig, CheckStorage and
        /// SetEnvironment change in place.
        /// </summary>
        public static volatile DownloadSettings DownloaderSettings;
        public static volatile GeneralSettings GeneralSettings;
        /// <summary>
        /// The list is indexed by channel number. SaveSettings walks it from index 1, and
        /// DownloadConfig maps channel numbers of 0 or below to 1, so neither method ever addresses
        /// slot 0.
        /// </summary>
        public static volatile List<SharedPlayerChannel> Player;
        /// <summary>
        /// DownloadConfig checks Server and RemoteServer for null before using them. The Request
        /// methods call RemoteClient with no null check, so Remote mode needs RemoteClient to be
        /// set first.
        /// </summary>
        public static volatile SharedDownloadDaemon Downloader;
        public static volatile SharedServer Server;
        public static volatile SharedService Service;
        public static volatile SharedInteruptBroker Interupts;
        public static volatile SharedRemoteClient RemoteClient;
        public static volatile com.torrino.server.SharedRemoteServer RemoteServer;                  
        /// <summary>
        /// The local Request methods always address Player[ChannelIndex]. Those calls do no bounds
        /// check, so a value past the end of Player makes them throw to the caller.
        /// </summary>
        public static int ChannelIndex = 1;
        public static int ScreenTimeOutCount;        
        /// <summary>
        /// Decides the route for every Request method. Player sends to Player[ChannelIndex] and
        /// Remote sends through RemoteClient. BroadcastClientMode matches neither branch, so those
        /// methods do nothing in that mode.
        /// </summary>
        public static OperatingMode AppMode = OperatingMode.Player;
        public static bool PinTimeOut = true;
        public static long WebviewCreationCount;
        public static long WebviewDestructionCount;
        /// <summary>
        /// This object is static, so every lock taken on it serialises across all callers in the
        /// process, not just within one instance.
        /// </summary>
        public static object WebviewCreationLock = new object();
        public static UiPlaylistMode ViewPlaylistMode = UiPlaylistMode.Playlist;

        /// <summary>
        /// Maps the current platform to its version constant. Tizen, and any value without a case
        /// (including the default before SetEnvironment runs), falls through to VERSION_BUILD.
        /// </summary>
        public static string CurrentVersion
        {
            get
            {
                switch (CurrentPlatform)
                {
                    case SupportedPlatforms.Android: return GLOBAL.VERSION_ANDROID;
                    case SupportedPlatforms.Ios: return GLOBAL.VERSION_OS_IOS;
                    case SupportedPlatforms.Linux: return GLOBAL.VERSION_LINUX;
                    case SupportedPlatforms.Osx: return GLOBAL.VERSION_OS_OSX;
                    case SupportedPlatforms.Windows: return GLOBAL.VERSION_WINDOWS_2; 
                }
                return GLOBAL.VERSION_BUILD;
            }
        }

        /// <summary>
        /// Two process-wide flags grouped under DLP.Video. VideoReset starts false and RssReset
        /// starts true.
        /// </summary>
        public static class Video
        {
            public static bool VideoReset = false;
            public static bool RssReset = true;
        }

        /// <summary>
        /// Case settings for title text and body text. Both start as NormalCase.
        /// </summary>
        public static class Style
        {
            public static ChangeCase TitleCase = ChangeCase.NormalCase;
            public static ChangeCase BodyCase = ChangeCase.NormalCase;
        }

        /// <summary>
        /// SetDefaultSkin replaces this object as a whole. Within this class, only the Windows
        /// branch of SetEnvironment calls SetDefaultSkin.
        /// </summary>
        public static PlayerSkin Skin;

        /// <summary>
        /// Returns the expected path of the brand image in the media folder but does not check that
        /// the file exists, so callers must test for it. An empty result means the settings are not
        /// loaded yet, or that building the path threw. For example, a null MediaPath makes
        /// Path.Combine throw ArgumentNullException, and the catch turns that into an empty string.
        /// </summary>
        public static string BrandFile()
        {
            try
            {
                // Checked first because callers may ask for the path before SetEnvironment or
                // LoadSettings has created the settings.
                if (GeneralSettings == null) { return string.Empty; }
                return Path.Combine(GeneralSettings.MediaPath, "top.png");
            }
            catch
            {
                return string.Empty;
            }           
        }

        /// <summary>
        /// Searches each subfolder of the skins directory for the banner image and returns the
        /// first match. Directory.GetDirectories does not promise any order, so if several skins
        /// hold the file, which one is chosen is not fixed. With no match, it returns the
        /// media-folder path without checking that file either. An empty string signals missing
        /// settings or an I/O error.
        /// </summary>
        public static string BrandBannerFile()
        {
            try
            {
                if (GeneralSettings == null) { return string.Empty; }

                string skinpath = Path.Combine(GeneralSettings.MediaPath, GLOBAL.DIRECTORY_SKINS);

                // Skipping the scan when the skins folder is absent keeps GetDirectories from
                // throwing DirectoryNotFoundException. That exception would reach the catch and
                // return an empty string instead of the fallback path.
                if (Directory.Exists(skinpath))
                {
                    foreach (string item in Directory.GetDirectories(skinpath))
                    {
                        // Each skin folder is probed for the same file name, so the first skin
                        // that has the file takes precedence over the media-folder default.
                        string file = Path.Combine(item, "videobanner.png");
                        if (File.Exists(file))
                        {
                            return file;
                        }
                   
                    }
                }

                // This path is returned even when no such file exists; only the skin search uses
                // File.Exists.
                string filedefault = Path.Combine(GeneralSettings.MediaPath, "videobanner.png");
                
                return filedefault;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same search as BrandBannerFile but for the default video image. The first skin
        /// subfolder holding the file wins; otherwise it returns the unchecked media-folder path,
        /// or an empty string on missing settings or an error.
        /// </summary>
        public static string BrandDefaultImageFile()
        {
            try
            {
                if (GeneralSettings == null) { return string.Empty; }

                string skinpath = Path.Combine(GeneralSettings.MediaPath, GLOBAL.DIRECTORY_SKINS);

                if (Directory.Exists(skinpath))
                {
                    foreach (string item in Directory.GetDirectories(skinpath))
                    {
                        string file = Path.Combine(item, "videodefault.png");
                        if (File.Exists(file))
                        {
                            return file;
                        }

                    }
                }

                string filedefault = Path.Combine(GeneralSettings.MediaPath, "videodefault.png");

                return filedefault;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// On the first call, each settings object is built from appPath. On later calls, Read is
        /// called on the existing instance with the new path, so references other threads already
        /// hold keep pointing at the live object. Both loads share one try block: if the general
        /// settings throw, the downloader settings are not loaded on that call, and the error is
        /// only logged.
        /// </summary>
        public static void LoadSettings(string appPath)
        {
            try
            {
                // The null test separates first creation from reload. A settings object created
                // earlier by SetEnvironment is reloaded rather than replaced.
                if (GeneralSettings == null)
                {
                    GeneralSettings = new GeneralSettings(appPath);
                }
                else
                {
                    GeneralSettings.Read(appPath);
                }

                if (DownloaderSettings == null)
                {
                    DownloaderSettings = new DownloadSettings(appPath);
                }
                else
                {
                    DownloaderSettings.Read(appPath);
                }              
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("LoadSettings " + ex.Message, LogMode.Error, SourceThread.Server);
            }
        }

        /// <summary>
        /// A channelIndex of 0 means every channel from index 1 to the end of Player, and a
        /// positive value means that one channel. A negative value saves no channel, but the global
        /// files are still written. Channels are asked to save through RequestCommand, and then
        /// both settings files are written to GeneralSettings.ApplicationPath.
        /// </summary>
        public static void SaveSettings(int channelIndex)
        {
            try
            {
                 
                // When the channel list is null, only the two global settings files are written.
                if (DLP.Player != null)
                {
                    if (channelIndex == 0) 
                    {
                        // The loop starts at 1, so slot 0 of Player is never asked to save, and
                        // null slots are skipped. With a Count of 3, channels 1 and 2 receive the
                        // command.
                        for (int i = 1; i < DLP.Player.Count; i++)
                        {
                            if (DLP.Player[i] != null)
                            {
                                LogWriter.WriteLine(i, "Saving ChannelSettings ", LogMode.Information, SourceThread.Server);
                                DLP.Player[i].RequestCommand(PlayerCommands.SaveSettings);
                            }
                        }
                    }
                    else if(channelIndex >= 1)
                    {
                        LogWriter.WriteLine(channelIndex, "Saving ChannelSettings ", LogMode.Information, SourceThread.Server);
                        // There is no null or bounds check here. A channelIndex past the end of
                        // Player throws, the catch logs it, and the two global settings files are
                        // not written on that call.
                        DLP.Player[channelIndex].RequestCommand(PlayerCommands.SaveSettings);
                    }
                }


                // Both files go to the general settings' application path, including the
                // downloader settings. A null GeneralSettings throws here, is logged, and leaves
                // the downloader file unwritten.
                GeneralSettings.Write(DLP.GeneralSettings.ApplicationPath);
                DownloaderSettings.Write(DLP.GeneralSettings.ApplicationPath);

            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SaveSettings " + ex.Message, LogMode.Error, SourceThread.Server);
            }
        }

        /// <summary>
        /// Builds every storage path from storageRoot, stores them on GeneralSettings, and then
        /// creates the folders. Only channelSettings.Index is read, and it is used to name the
        /// per-channel subfolders. The paths end in GLOBAL.DIRECTORY_SEPERATOR, so this method
        /// relies on SetEnvironment having set that value for the platform. If GeneralSettings is
        /// null, the first assignment throws, the error is logged, and no paths are stored.
        /// </summary>
        public static void CheckStorage(ref PlayerSettings channelSettings, string storageRoot)
        {
            try
            {
                // An empty or null root falls back to the current working directory, written as a
                // relative path.
                if (string.IsNullOrEmpty(storageRoot)) { storageRoot = "./"; }               

                //Create the Root directoy
                FileSystem.CreateDirectory(storageRoot);        
                   
              
                // Adds a trailing separator only when it is missing. With a root of data and a
                // separator of /, ApplicationPath becomes data/, while a root of data/ is kept as
                // it is. The ordinal comparison checks the separator character by character, with
                // no culture rules.
                if (!storageRoot.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal)) { 
                    DLP.GeneralSettings.ApplicationPath = storageRoot + GLOBAL.DIRECTORY_SEPERATOR; 
                }
                else
                {
                    DLP.GeneralSettings.ApplicationPath = storageRoot;   
                }

                // Each folder path is the raw storageRoot (not ApplicationPath) joined with a
                // GLOBAL directory name, plus a trailing separator. With a root of data and a
                // separator of /, the artwork path becomes data/, then the artwork directory name,
                // then /.
                DLP.GeneralSettings.Artwork = Path.Combine(storageRoot, GLOBAL.DIRECTORY_ARTWORK) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.MediaPath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_MEDIA) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.DataPath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_DATABASE) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.DownloadPath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_DOWNLOADS) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.SettingsPath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_CONFIGURATION) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.PlaylistPath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_PLAYLISTS) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.CachePath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_CACHE) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.PlgStatePath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_PLG) + GLOBAL.DIRECTORY_SEPERATOR;
                // AltRamPath is the only path placed under the user's personal folder rather than
                // under storageRoot.
                DLP.GeneralSettings.AltRamPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), GLOBAL.DIRECTORY_RAM) + GLOBAL.DIRECTORY_SEPERATOR;
                DLP.GeneralSettings.PlaybackLogs = Path.Combine(storageRoot, GLOBAL.DIRECTORY_LOGS) + GLOBAL.DIRECTORY_SEPERATOR;

                
                // Each parent is created before its children. With Index 2, the chain is DataPath,
                // then DataPath/2, then DataPath/2 joined with the check-database directory name.
                FileSystem.CreateDirectory(DLP.GeneralSettings.DataPath);
                FileSystem.CreateDirectory(Path.Combine(DLP.GeneralSettings.DataPath, channelSettings.Index.ToString()));
                FileSystem.CreateDirectory(Path.Combine(DLP.GeneralSettings.DataPath, channelSettings.Index.ToString(),GLOBAL.DIRECTORY_CHECK_DATABASE));
                FileSystem.CreateDirectory(DLP.GeneralSettings.Artwork);
                FileSystem.CreateDirectory(DLP.GeneralSettings.DownloadPath);
                FileSystem.CreateDirectory(DLP.GeneralSettings.MediaPath);
                FileSystem.CreateDirectory(DLP.GeneralSettings.SettingsPath);
                FileSystem.CreateDirectory(DLP.GeneralSettings.DataPath);



                FileSystem.CreateDirectory(DLP.GeneralSettings.PlaylistPath);

                FileSystem.CreateDirectory(DLP.GeneralSettings.CachePath);

                // The per-channel playlist folder is named by the channel index, the same way as
                // the data and state folders.
                FileSystem.CreateDirectory(Path.Combine(DLP.GeneralSettings.PlaylistPath, channelSettings.Index.ToString()));

                // The state folder is created before its per-channel subfolder, which is also
                // named by the index.
                FileSystem.CreateDirectory(DLP.GeneralSettings.PlgStatePath);
                FileSystem.CreateDirectory(Path.Combine(DLP.GeneralSettings.PlgStatePath, channelSettings.Index.ToString()));               

                // Created under the personal folder, so it exists outside the storage root.
                FileSystem.CreateDirectory(DLP.GeneralSettings.AltRamPath);

                FileSystem.CreateDirectory(DLP.GeneralSettings.PlaybackLogs);

                FileSystem.CreateDirectory(DLP.GeneralSettings.ScenePath);
             
            }
            catch (Exception ex)
            {
                // A failure stops the remaining folder creations. Folders made before it stay, and
                // the error is only logged, so callers are not told that the tree is incomplete.
                LogWriter.WriteLine("CheckStorage " + ex.Message, LogMode.Error, SourceThread.Server);
            }      
        }

        /// <summary>
        /// Configures process globals for a platform in two stages. The first stage clears the
        /// shutdown flag, starts logging and makes sure both settings objects exist; its failures
        /// go to the console rather than to LogWriter. The second stage sets the separator, API
        /// key, date handling and platform paths, and logs its failures at Debug level. The finally
        /// block then copies the API key and network credentials into DownloaderSettings, whatever
        /// the outcome of the second stage.
        /// </summary>
        public static void SetEnvironment(SupportedPlatforms platform, string overrideApplicationPath)
        {

            try
            {
                // Cleared on every setup, so a shutdown flag left set from earlier does not carry
                // into this run.
                GLOBAL.MODE_SHUTDOWN_APP = false;
                CurrentPlatform = platform;
              
                // Logging is started before any other step here writes a log line.
                LogWriter.Init();

                #region Logging
              
                // Default size limit for the extra log; the Windows branch below replaces it.
                LogWriter.ExtraLoggingMaxLength = 1048544;

                // Each object is created from overrideApplicationPath only when it is absent, so
                // settings already loaded by LoadSettings are kept.
                if (DLP.GeneralSettings == null) { DLP.GeneralSettings = new GeneralSettings(overrideApplicationPath); }   
                if (DLP.DownloaderSettings == null) { DLP.DownloaderSettings = new DownloadSettings(overrideApplicationPath); }
                // A downloader settings object without an application path takes the one from the
                // general settings.
                if (string.IsNullOrEmpty(DLP.DownloaderSettings.ApplicationPath)) { DLP.DownloaderSettings.ApplicationPath = DLP.GeneralSettings.ApplicationPath; }

                #endregion
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to set logging " + ex);
            }

            try
            {

                // Each case sets the directory separator that later path code appends. Only the
                // listed platforms are handled; any other value leaves the previous separator, API
                // key and date handling in place.
                switch (platform)
                {

                    // Windows is the only branch that builds the default skin, using the language
                    // stored in the general settings. It also switches to a backslash separator
                    // and sends extra logs to a logs folder under overrideApplicationPath, with a
                    // larger size limit.
                    case SupportedPlatforms.Windows:

                        // Force the skin to support display options
                        if (DLP.GeneralSettings != null) { SetDefaultSkin(DLP.GeneralSettings.Language); }
                
                        GLOBAL.DIRECTORY_SEPERATOR = @"\";

                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_WINDOWS;
                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;

                        // The extra logs are placed under overrideApplicationPath, not under the
                        // ApplicationPath that CheckStorage sets later.
                        LogWriter.ExtraLoggingPath = System.IO.Path.Combine(overrideApplicationPath, GLOBAL.DIRECTORY_LOGS);
                        LogWriter.ExtraLoggingMaxLength = 2097088;
                        LogWriter.PlayerLogs = new LogFile(5000);
                            
                        break;

                    // Android keeps the application path from the settings constructor and
                    // switches downloads to the Curl web client mode.
                    case SupportedPlatforms.Android:

                    
                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_ANDROID;
                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;
                        if (DLP.DownloaderSettings != null) { DLP.DownloaderSettings.WebServiceMode = WebClientMode.Curl; }
                             
                        break;

                    // Linux sets ApplicationPath to a fixed absolute folder, ignoring
                    // overrideApplicationPath. It sends extra logs to a fixed file and uses the
                    // HttpRequest web client.
                    case SupportedPlatforms.Linux:

                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_LINUX;
                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;

                        if (DLP.GeneralSettings != null)
                        {
                            DLP.GeneralSettings.ApplicationPath = "/ims/player/";
                        }

                        LogWriter.ExtraLoggingFile ="/var/log/player.log";

                        if (DLP.DownloaderSettings != null) { DLP.DownloaderSettings.WebServiceMode = WebClientMode.HttpRequest; }

                        break;

                    // iOS looks for two app folders under the personal folder that differ only in
                    // the case of the directory name. It prefers the lower-cased one.
                    case SupportedPlatforms.Ios:

                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_APPLE_IOS;
                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;

                        string app1 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), GLOBAL.DIR_APP_ROOT.ToLower());
                        string app2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), GLOBAL.DIR_APP_ROOT);

                        // If the lower-cased folder exists, it is used, and a folder with the
                        // original casing is deleted, so only the lower-cased one remains.
                        // Otherwise an existing original-cased folder is used.
                        if (System.IO.Directory.Exists(app1))
                        {
                            LogWriter.WriteLine("Using " + app1, LogMode.Information, SourceThread.System);
                            if (DLP.GeneralSettings != null) { DLP.GeneralSettings.ApplicationPath = app1; }

                            if(Directory.Exists(app2))
                            {
                                LogWriter.WriteLine("Delete Folder", LogMode.Information, SourceThread.System);
                                FileSystem.DeleteDirectory(app2);
                            }
                        }
                        else if (System.IO.Directory.Exists(app2)) 
                        {
                            LogWriter.WriteLine("Using " + app2, LogMode.Information, SourceThread.System);
                            if (DLP.GeneralSettings != null) { DLP.GeneralSettings.ApplicationPath = app2; }
                        }
                        else
                        {
                            // When neither folder exists, the original-cased folder is chosen and
                            // then created. Each of the three choices is logged.
                            LogWriter.WriteLine("Using " + app2, LogMode.Information, SourceThread.System);
                            if (DLP.GeneralSettings != null) { DLP.GeneralSettings.ApplicationPath = app2; }
                            FileSystem.CreateDirectory(app2);
                        }
                       

                        break;

                    // macOS is the only platform here that turns Microsoft date handling off. Its
                    // application path ends up in the personal folder.
                    case SupportedPlatforms.Osx:
                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_APPLE_IOS;
                        JavaScriptDateHandling.UseMicrosoftDateHandling = false;

                        if (DLP.GeneralSettings != null)
                        {                            
                            DLP.GeneralSettings.ApplicationPath = "./";
                            DLP.GeneralSettings.ApplicationPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            // The app folder is the personal folder joined with DIR_APP_ROOT. It
                            // is created when absent and then stored as ApplicationPath.
                            string app = Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.DIR_APP_ROOT);
                            if (!Directory.Exists(app))
                            {
                                FileSystem.CreateDirectory(app);
                            }
                            DLP.GeneralSettings.ApplicationPath = app; 
                        }


                        GLOBAL.DIRECTORY_SEPERATOR = "/";
                        
                        break;


                    // Tizen uses overrideApplicationPath as the application folder and creates it
                    // first if it is missing. Downloads use the HttpRequest web client.
                    case SupportedPlatforms.Tizen:

                        GLOBAL.DIRECTORY_SEPERATOR = "/";

                        GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_APPLE_IOS;
                        JavaScriptDateHandling.UseMicrosoftDateHandling = true;

                        if (!System.IO.Directory.Exists(overrideApplicationPath))
                        {
                            System.IO.Directory.CreateDirectory(overrideApplicationPath);
                        }

                        DLP.GeneralSettings.ApplicationPath = overrideApplicationPath;
                        DLP.DownloaderSettings.WebServiceMode = WebClientMode.HttpRequest;

                        break; 
                }
               
            }
            catch (Exception ex)
            {
                // Failures in the platform stage are logged at Debug level only, and setup still
                // continues into the finally block.
                LogWriter.WriteLine("SetEnvironment " + ex.Message, LogMode.Debug, SourceThread.System);                
            }
            finally
            {
                // Runs after every outcome of the platform stage. DownloaderSettings receives the
                // API key chosen above, or, if no case ran, the value already in GLOBAL. It relies
                // on the first stage having created DownloaderSettings.
                DLP.DownloaderSettings.ApiKey = GLOBAL.API_KEY_CURRENT;
                DLP.DownloaderSettings.Username = GLOBAL.NETWORK_USER;
                DLP.DownloaderSettings.Password = GLOBAL.NETWORK_PASSWORD;
                DLP.DownloaderSettings.Domain = GLOBAL.NETWORK_DOMAIN;
                
            }
        }

        /// <summary>
        /// Sends a playlist choice to the target that AppMode selects. The local route passes the
        /// whole profile item to the current channel, while the remote route passes only the
        /// playlist name.
        /// </summary>
        public static void RequestPlaylistSelection(ProfileItem profileItem, bool nowNext, bool shuffle, ProfileResumeType resumeType, string resumeTime, bool repeat)
        {
            if (DLP.AppMode == OperatingMode.Player)
            {
                // In SPA interface mode, the nowNext argument is replaced by true. Every other
                // interface mode forwards the caller's nowNext.
                if (DLP.Player[DLP.ChannelIndex].Settings.UserInterfaceMode == UserInterfaceType.SpaMode)
                {
                    DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.LoadPlaylist, profileItem, true, shuffle, PlayerUser.LocalUser);
                }
                else
                {
                    DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.LoadPlaylist, profileItem, nowNext, shuffle, PlayerUser.LocalUser);
                }
                
            }
           else if(DLP.AppMode == OperatingMode.Remote)
            {
                // In remote mode, only Music, Events and User profiles send anything; other
                // profile types are dropped without a log. In every remote call the fourth
                // argument is the constant true, whatever shuffle value the caller passed.
                switch (profileItem.ProfileType_Id)
                {
                    case ProfileType.Music:
                    case ProfileType.Events:

                        // Music and Events both send LoadPlaylist, and the first boolean mirrors
                        // nowNext.
                        if (nowNext)
                        {
                            DLP.RemoteClient.RequestCommand(PlayerCommands.LoadPlaylist, profileItem.PlaylistName, true, true, PlayerUser.RemoteUser);
                        }
                        else
                        {
                            DLP.RemoteClient.RequestCommand(PlayerCommands.LoadPlaylist, profileItem.PlaylistName, false, true, PlayerUser.RemoteUser);
                        }
                        
                        break;
                    // User playlists use separate commands for now and next, and the first boolean
                    // still mirrors nowNext.
                    case ProfileType.User:
                        if (nowNext)
                        {
                            DLP.RemoteClient.RequestCommand(PlayerCommands.PlayUserPlaylistNow, profileItem.PlaylistName, true, true, PlayerUser.RemoteUser);
                        }
                        else
                        {
                            DLP.RemoteClient.RequestCommand(PlayerCommands.PlayUserPlaylistNext, profileItem.PlaylistName, false, true, PlayerUser.RemoteUser);
                        }
                        
                        break; 
                }
            }
        }

        /// <summary>
        /// Only PlayAdvertByName is acted on; any other command is ignored in both modes. Both
        /// routes send just the item's file name, so playItem must carry a file name, and its other
        /// fields are not used.
        /// </summary>
        public static void RequestAdvertPlayback(PlayerCommands command, PlayItem playItem)
        {
            if (DLP.AppMode == OperatingMode.Player)
            {
                if (command == PlayerCommands.PlayAdvertByName)
                {
                    DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.PlayAdvertByName, playItem.FileName); 
                }
            }
            else if(DLP.AppMode == OperatingMode.Remote)
            {
                if (command == PlayerCommands.PlayAdvertByName)
                {
                    DLP.RemoteClient.RequestCommand(PlayerCommands.PlayAdvertByName, playItem.FileName); 
                }
            }
        }

        /// <summary>
        /// Routes track actions to the current target. Locally, PlayByPlayItem sends the whole item
        /// and PlayNextByIndex sends its index. RatingChange sends the file name followed by
        /// enabled and then favorite, which is the reverse of the order of this method's
        /// parameters.
        /// </summary>
        public static void RequestChangeTrackStatus(PlayerCommands command, PlayItem playItem, bool favorite, bool enabled)
        {
            if (DLP.AppMode == OperatingMode.Player)
            {
                switch (command)
                {
                    case PlayerCommands.PlayByPlayItem:
                        DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.PlayByPlayItem, playItem); 
                        break;
                    case PlayerCommands.PlayNextByIndex:
                        DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.PlayNextByIndex, playItem.Index); 
                        break;
                    case PlayerCommands.RatingChange:
                        DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.RatingChange, playItem.FileName, enabled, favorite); 
                        break; 
                }
               
            }  
            else if(DLP.AppMode == OperatingMode.Remote)
            {
                // Remote mode maps both PlayByIndex and PlayByPlayItem to PlayByIndex with the
                // item's index, so only the index reaches the remote player. The local route does
                // not handle PlayByIndex.
                switch(command)
                {
                    case PlayerCommands.PlayByIndex:
                    case PlayerCommands.PlayByPlayItem:
                        DLP.RemoteClient.RequestCommand(PlayerCommands.PlayByIndex, playItem.Index);
                        break;
                    case PlayerCommands.PlayNextByIndex:
                        DLP.RemoteClient.RequestCommand(PlayerCommands.PlayNextByIndex, playItem.Index);
                        break;
                    case PlayerCommands.RatingChange:
                        DLP.RemoteClient.RequestCommand(PlayerCommands.RatingChange, playItem.FileName, enabled, favorite);  
                        break; 
                }
                

               
            }
        }

        /// <summary>
        /// Forwards one of three shuffle commands to the target that AppMode selects; any other
        /// command is ignored.
        /// </summary>
        public static void RequestShufflePlaylist(PlayerCommands command, PlaylistSortType shuffle)
        {
            if (DLP.AppMode == OperatingMode.Player)
            {
                switch (command)
                {
                    case PlayerCommands.Shuffle:
                        DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.Shuffle);
                        break; 
                    case PlayerCommands.ShuffleBpm:
                        // ShuffleBpm is the only command with arguments: the constant 5, passed
                        // unchanged in both routes, and the caller's sort type.
                        DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.ShuffleBpm, 5, shuffle);
                        break;
                    case PlayerCommands.ShuffleFeatureArtist:
                        DLP.Player[DLP.ChannelIndex].RequestCommand(PlayerCommands.ShuffleFeatureArtist);
                        break; 
                }
             
            }
            else if(DLP.AppMode == OperatingMode.Remote)
            {
                switch (command)
                {
                    case PlayerCommands.Shuffle:
                        DLP.RemoteClient.RequestCommand(PlayerCommands.Shuffle);
                        break;
                    case PlayerCommands.ShuffleBpm:
                        DLP.RemoteClient.RequestCommand(PlayerCommands.ShuffleBpm, 5, shuffle);
                        break;
                    case PlayerCommands.ShuffleFeatureArtist:
                        DLP.RemoteClient.RequestCommand(PlayerCommands.ShuffleFeatureArtist);
                        break;
                }
           
            }
        }

        /// <summary>
        /// Fetches this player's settings from the web API using the licence key and applies each
        /// changed entry to the general, downloader or per-channel settings in memory. Nothing here
        /// writes them to disk. Returns true when at least one value changed, so the caller can
        /// save. Returns false when the server sends nothing, when nothing changed, or when an
        /// outer error occurs.
        /// </summary>
        public static bool DownloadConfig(WebApiClientConnectionSettings connectionSettings)
        {
            try
            {
                WebApiClientPlayer client = new WebApiClientPlayer(connectionSettings.Clone(), SourceThread.Downloader);
                // restartRequired is set only by the three proxy settings, and always together
                // with saveRequired.
                bool restartRequired = false;
                bool saveRequired = false;

                LogWriter.WriteLine("Downloading New Configuration...", LogMode.Debug, SourceThread.Downloader);
                // The request is keyed by the licence key. A null GeneralSettings makes this line
                // throw, and the outer catch then returns false.
                List<PlayerSetting> newDeviceSettings = client.GetPlayerSettings(DLP.GeneralSettings.LicenceKey);
                // A null list means the server returned no settings. A WebApiException thrown by
                // the request is handled separately by the outer catch.
                if(newDeviceSettings == null)
                {
                    LogWriter.WriteLine("No settings from server.", LogMode.Warning,SourceThread.Downloader);
                    return false; 
                }
                {

                    // Each entry is handled inside its own try. A bad value, such as abc for an
                    // integer setting, throws FormatException, is logged, and the loop moves on to
                    // the next entry; changes already made are kept.
                    foreach (PlayerSetting item in newDeviceSettings)
                    {
                        try
                        {
                            string attribute = item.Name;
                            string value = item.Value;
                            bool global = item.ReadOnly;
                            int channel = item.ChannelNo;
                            LogWriter.WriteLine("Setting " + attribute, LogMode.Information, SourceThread.Server);

                            // Channel numbers of 0 or below map to channel 1. A number past the
                            // end of Player makes the per-channel cases throw, and the error is
                            // logged for that entry only.
                            if (channel <= 0) { channel = 1; }

                            AppConfigAttributes importedAttribute;

                            try
                            {
                                // Matching ignores case, so MasterVolume selects mastervolume. A
                                // name that is not in the enum becomes unknown and later reaches
                                // the default branch.
                                importedAttribute = (AppConfigAttributes)System.Enum.Parse(typeof(AppConfigAttributes), attribute, true);
                            }
                            catch (Exception ex)
                            {

                                LogWriter.WriteLine("Setting Change Request Failed: Can't parse " + attribute + " this is not a valid typeof(AppConfigAttributes) " + ex.Message, LogMode.Warning, SourceThread.Server);
                                importedAttribute = AppConfigAttributes.unknown;
                            }

                            // Entries flagged ReadOnly are skipped after parsing. An unparsable
                            // read-only name still logs the parse warning, but nothing is applied.
                            if (global) { continue; }

                            switch (importedAttribute)
                            {
                                // These attributes are recognised but refused. Each one is logged
                                // as unsupported and skipped without setting saveRequired, so
                                // local paths, logging, update sources and port settings cannot be
                                // changed by the server through this method.
                                case AppConfigAttributes.lastupdated:
                                case AppConfigAttributes.macaddress:
                                case AppConfigAttributes.channels:
                                case AppConfigAttributes.media_path:
                                case AppConfigAttributes.application_path:
                                case AppConfigAttributes.logging:
                                case AppConfigAttributes.runupdatenow:
                                case AppConfigAttributes.writespeedinbytes:
                                case AppConfigAttributes.sleepbetweenwritesinmilliseconds:
                                case AppConfigAttributes.player:
                                case AppConfigAttributes.playerargs:
                                case AppConfigAttributes.bufferinseconds:
                                case AppConfigAttributes.ramdiskpath:
                                case AppConfigAttributes.updatefile:
                                case AppConfigAttributes.updatecdromdevice:
                                case AppConfigAttributes.updatecdrompath:
                                case AppConfigAttributes.updatecdromfile:
                                case AppConfigAttributes.lcdportname:
                                case AppConfigAttributes.lcdportrate:
                                case AppConfigAttributes.redirectfileoutput:
                                case AppConfigAttributes.downloadupdateswhilesilent:
                                case AppConfigAttributes.runonupdatecomplete:
                                case AppConfigAttributes.playerlog:
                                case AppConfigAttributes.downloaderlog:
                                case AppConfigAttributes.serverlog:
                                case AppConfigAttributes.logsizeinbytes:
                                case AppConfigAttributes.diskspacemanagement:
                                case AppConfigAttributes.downloadertemp:
                                case AppConfigAttributes.serverlogging:
                                case AppConfigAttributes.lastgroup:
                                case AppConfigAttributes.outoflicence:
                                case AppConfigAttributes.smswhitelist:
                                case AppConfigAttributes.storageroot:
                                case AppConfigAttributes.downloadattempts:
                                    LogWriter.WriteLine("The requested setting change request is not supported for " + importedAttribute, LogMode.Warning, SourceThread.Server);
                                    continue;
                                case AppConfigAttributes.menupincode:
                                    continue;  //Don't update the pin code, in case the remote client is out of date.

                                // Most cases below follow the same pattern: skip the entry when
                                // the converted value equals the current one; otherwise set
                                // saveRequired, assign the value and log. The timeout is an
                                // integer in milliseconds on the downloader settings.
                                case AppConfigAttributes.webgetconnectiontimeoutinmilliseconds:
                                    if (DLP.DownloaderSettings.TimeoutInMilliSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.TimeoutInMilliSeconds = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;   
                                
                                                                
                                // Turning playlist sync on also raises CheckSyncServerPlaylistsNow
                                // when a server object exists. Turning it off changes only the
                                // setting.
                                case AppConfigAttributes.syncplaylists:
                                    if (DLP.GeneralSettings.SyncPlaylists == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.SyncPlaylists = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    if (DLP.GeneralSettings.SyncPlaylists && DLP.Server != null) { DLP.Server.CheckSyncServerPlaylistsNow = true; }
                                    break;

                                // The new code is stored and also copied into the remote server's
                                // ValidationCode when a remote server exists. The log line leaves
                                // the value out, as the pin code and proxy password cases do.
                                case AppConfigAttributes.remotecode:
                                    if (DLP.GeneralSettings.HttpdAuthorisationNumber == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.HttpdAuthorisationNumber = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    if (DLP.RemoteServer != null) { DLP.RemoteServer.ValidationCode = value; }
                                    if (DLP.RemoteServer != null && DLP.RemoteServer.ValidationCode != null) { DLP.RemoteServer.ValidationCode = value; }
                                    break;

                                // The IP address and port are stored as text, so a port of 080
                                // counts as different from 80 and is saved.
                                case AppConfigAttributes.remoteip:
                                    if (DLP.GeneralSettings.HttpIp == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.HttpIp = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.remoteport:
                                    if (DLP.GeneralSettings.HttpPort == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.HttpPort = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The setting is stored on the general settings; this method does
                                // not start or stop any server.
                                case AppConfigAttributes.remoteenabled:
                                    if (DLP.GeneralSettings.HttpdAutoStart == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.HttpdAutoStart = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Stored on the downloader settings and converted with
                                // Convert.ToBoolean, like the other flags below.
                                case AppConfigAttributes.dynamicdownloads:
                                    if (DLP.DownloaderSettings.DynamicDownloads == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DynamicDownloads = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;



                                // The first per-channel case. It reads and writes
                                // Player[channel].Settings, so Player must be filled up to that
                                // channel.
                                case AppConfigAttributes.playlistgeneratormode:
                                    if (DLP.Player[channel].Settings.PlaylistGenerationMode == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.PlaylistGenerationMode = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Source types are compared and stored as raw text.
                                case AppConfigAttributes.playlistsourcetypes:
                                    if (DLP.Player[channel].Settings.PlaylistSourceTypes == value) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.PlaylistSourceTypes = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Both attribute names set the same field. A value that does not
                                // parse as UserInterfaceType leaves the Interactive default, so a
                                // bad value switches the channel to Interactive unless it is
                                // already in that mode. The parse error goes to the console, not
                                // to the log.
                                case AppConfigAttributes.uimode:
                                case AppConfigAttributes.userinterfacemode:
                                    UserInterfaceType type = UserInterfaceType.Interactive;

                                    try
                                    {
                                        type = (UserInterfaceType)Enum.Parse(typeof(UserInterfaceType), value, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine(ex);
                                    }

                                    if (DLP.Player[channel].Settings.UserInterfaceMode == type) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.UserInterfaceMode = type;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Boolean settings use Convert.ToBoolean, which accepts True or
                                // false in any letter case. It throws FormatException for values
                                // such as 1 or yes, and that error is logged for the entry.
                                case AppConfigAttributes.kioskmode:
                                    if (DLP.GeneralSettings.UserKioskMode == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.UserKioskMode = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.webkioskmode:
                                    if (DLP.GeneralSettings.WebKioskMode == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.WebKioskMode = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The kiosk timeout is an integer on the general settings; no
                                // range is checked.
                                case AppConfigAttributes.webkiosktimeout:
                                    if (DLP.GeneralSettings.WebKioskTimeOut == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.WebKioskTimeOut = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.jukeboxenabled:
                                    if (DLP.Player[channel].Settings.JukeboxEnabled == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.JukeboxEnabled = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The crossfade duration, minimum, maximum and speed all live on
                                // the channel's CrossFade object as integers.
                                case AppConfigAttributes.crossfadeduration:
                                    if (DLP.Player[channel].Settings.CrossFade.Duration == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.CrossFade.Duration = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Volume is stored exactly as converted, with no range check; any
                                // value that fits an Int32 is kept.
                                case AppConfigAttributes.mastervolume:
                                    if (DLP.Player[channel].Settings.MasterVolume == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.MasterVolume = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.sendsignaldata:
                                    if (DLP.Player[channel].Settings.SendSignalData == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.SendSignalData = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.trackcollision:
                                    // Convert.ToInt32 runs before the emptiness test. An empty
                                    // string therefore throws and is logged for this entry, while
                                    // null converts to 0 and is then skipped by the null test.
                                    if (DLP.Player[channel].Settings.TrackCollisionDepth == Convert.ToInt32(value) || string.IsNullOrEmpty(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.TrackCollisionDepth = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.artistcollision:
                                    // The artist collision depth is handled exactly like the track
                                    // collision depth above, including the handling of empty and
                                    // null values.
                                    if (DLP.Player[channel].Settings.ArtistCollisionDepth == Convert.ToInt32(value) || string.IsNullOrEmpty(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.ArtistCollisionDepth = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.videoartisttitle:
                                    // The test compares text with the stored number, but the value
                                    // is stored through Convert.ToInt32. With 5 stored and 05
                                    // received, the texts differ, so 5 is stored again and
                                    // saveRequired is set.
                                    if (DLP.Player[channel].Settings.OsdTrackInfoTimeOut.ToString() == value) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.OsdTrackInfoTimeOut = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.videodatetimeformat:
                                    // The server sends line breaks as the two characters backslash
                                    // and n. They are turned into real newlines before the
                                    // comparison, so an escaped value matches a stored two-line
                                    // format.
                                    value = value.Replace("\\n", "\n");
                                    if (DLP.Player[channel].Settings.DisplayClockFormat == value) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DisplayClockFormat = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.videoosdlogo:
                                    // The logo timeout uses the same text comparison and integer
                                    // store as videoartisttitle, so differently padded digits also
                                    // count as a change.
                                    if (DLP.Player[channel].Settings.OsdLogoTimeOut.ToString() == value) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.OsdLogoTimeOut = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;



                                // Allowed days and hours are kept as the server's text and
                                // compared exactly.
                                case AppConfigAttributes.alloweddownloaddays:
                                    if (DLP.DownloaderSettings.AllowedDownloadDays == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.AllowedDownloadDays = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Unlike menupincode above, this pin code is applied to the
                                // general settings.
                                case AppConfigAttributes.pincode:
                                    if (DLP.GeneralSettings.PinCode == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.PinCode = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.alloweddownloadhours:
                                    if (DLP.DownloaderSettings.AllowedDownloadHours == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.AllowedDownloadHours = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The alternate URL and port are stored as text on the downloader
                                // settings.
                                case AppConfigAttributes.alturl:
                                    if (DLP.DownloaderSettings.AlternateUrl == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.AlternateUrl = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.altport:
                                    if (DLP.DownloaderSettings.AltPort == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.AltPort = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The update check interval is set per channel, in seconds, as an
                                // integer.
                                case AppConfigAttributes.checkinseconds:
                                    if (DLP.Player[channel].Settings.CheckForUpdatesInSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.CheckForUpdatesInSeconds = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The new licence key is used by later requests; this run already
                                // fetched with the old key.
                                case AppConfigAttributes.licence:
                                    if (DLP.GeneralSettings.LicenceKey == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.LicenceKey = value;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The three proxy settings also set restartRequired, which adds a
                                // warning after the loop. The method returns true either way,
                                // because saveRequired is set as well.
                                case AppConfigAttributes.proxypassword:
                                    if (DLP.DownloaderSettings.ProxyPassword == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.ProxyPassword = value;
                                    restartRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.proxyserver:
                                    if (DLP.DownloaderSettings.ProxyServer == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.ProxyServer = value;
                                    restartRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.proxyuser:
                                    if (DLP.DownloaderSettings.ProxyUser == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.ProxyUser = value;
                                    restartRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The status check interval is an integer number of seconds on the
                                // general settings.
                                case AppConfigAttributes.statuscheckin:
                                    if (DLP.GeneralSettings.CheckStatusInSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.CheckStatusInSeconds = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.checkinstatuspertrack:
                                    if (DLP.GeneralSettings.CheckInStatusPerTrack == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.CheckInStatusPerTrack = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.downloadquota:
                                    // The server value is in millions of bytes, so 50 becomes
                                    // 50,000,000. That product is compared with the stored byte
                                    // count, so an unchanged quota is skipped.
                                    if (DLP.DownloaderSettings.DownloadQuotaInBytes == Convert.ToInt64(value) * 1000000L) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DownloadQuotaInBytes = Convert.ToInt64(value) * 1000000L;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.downloadoperatingmode:
                                    if (DLP.DownloaderSettings.DownloadOperatingMode == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DownloadOperatingMode = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.downloadtracksmax:
                                    if (DLP.DownloaderSettings.DownloadMaxTracks == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DownloadMaxTracks = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Parsed as Int32, so a limit above 2,147,483,647 throws
                                // OverflowException, which is logged for this entry.
                                case AppConfigAttributes.maxdirectdownloadlimitbytes:
                                    if (DLP.DownloaderSettings.MaxDirectDownloadSizeBytes == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.MaxDirectDownloadSizeBytes = Convert.ToInt32(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;


                                case AppConfigAttributes.reboot:
                                    // TimeUtils.FormatToSeconds converts the value for both the
                                    // test and the assignment, so texts that give the same number
                                    // of seconds count as unchanged.
                                    if (DLP.GeneralSettings.RebootTimeInSeconds == TimeUtils.FormatToSeconds(value)) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.RebootTimeInSeconds = TimeUtils.FormatToSeconds(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The WiFi monitor flag is set per channel as a boolean.
                                case AppConfigAttributes.wifimonitor:
                                    if (DLP.Player[channel].Settings.WiFiMonitor == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.WiFiMonitor = Convert.ToBoolean(value);
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.diskspacethreshold:
                                    if (DLP.DownloaderSettings.DiskSpaceThreshold == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DiskSpaceThreshold = Convert.ToInt32(value);
                                    // From here on, many cases also raise the settings object's
                                    // own SaveRequired flag, in addition to the local saveRequired
                                    // that decides the return value.
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.diskspacewarning:
                                    if (DLP.DownloaderSettings.DiskSpaceWarning == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DiskSpaceWarning = Convert.ToInt32(value);
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The artwork flag also raises the downloader settings'
                                // SaveRequired flag.
                                case AppConfigAttributes.downloadartwork:
                                    if (DLP.DownloaderSettings.DownloadArtwork == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DownloadArtwork = Convert.ToBoolean(value);
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // This log line and the next two include the channel number.
                                case AppConfigAttributes.contentcollision:
                                    if (DLP.Player[channel].Settings.VisualContentCollision == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.VisualContentCollision = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully to channel " + channel, LogMode.Information, SourceThread.Server);
                                    break;

                                // An unparsable mode is logged as an error and the entry is
                                // skipped. This differs from the interface mode case, which falls
                                // back to a default.
                                case AppConfigAttributes.webservicemode:

                                    WebClientMode webmode;
                                    try
                                    {
                                        webmode = (WebClientMode)System.Enum.Parse(typeof(WebClientMode), value, true);
                                    }
                                    catch
                                    {
                                        LogWriter.WriteLine("Setting Change Request for All Channels Attribute=" + importedAttribute + " Value=" + value + " failed to parse enum", LogMode.Error, SourceThread.Server);
                                        continue;
                                    }

                                    if (DLP.DownloaderSettings.WebServiceMode == webmode) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.WebServiceMode = webmode;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully to channel " + channel, LogMode.Information, SourceThread.Server);
                                    break;

                                // Parsed case-insensitively as PlayerOutputMode. A failure skips
                                // the entry; success updates the channel and raises its
                                // SaveRequired flag.
                                case AppConfigAttributes.videooutputmode:

                                    PlayerOutputMode playermode;
                                    try
                                    {
                                        playermode = (PlayerOutputMode)System.Enum.Parse(typeof(PlayerOutputMode), value, true);
                                    }
                                    catch
                                    {
                                        LogWriter.WriteLine("Setting Change Request for All Channels Attribute=" + importedAttribute + " Value=" + value + " failed to parse enum", LogMode.Error, SourceThread.Server);
                                        continue;
                                    }

                                    if (DLP.Player[channel].Settings.VideoOutputMode == playermode) { continue; }

                                    saveRequired = true;
                                    DLP.Player[channel].Settings.VideoOutputMode = playermode;
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully to channel " + channel, LogMode.Information, SourceThread.Server);
                                    break;


                                // The audio insert ratio is an integer per channel.
                                case AppConfigAttributes.insertaudioratio:
                                    if (DLP.Player[channel].Settings.InsertRatioAudio == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.InsertRatioAudio = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully to channel " + channel, LogMode.Information, SourceThread.Server);
                                    break;

                                // The following per-channel flags and numbers use the same
                                // pattern. Each one also raises Settings.SaveRequired on the
                                // channel that was named.
                                case AppConfigAttributes.reloadoverlayhourly:
                                    if (DLP.Player[channel].Settings.ReloadOverlayPlaylistEveryHour == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.ReloadOverlayPlaylistEveryHour = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.sendplaybackreports:
                                    if (DLP.Player[channel].Settings.SendPlaybackReports == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.SendPlaybackReports = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The playback query method is stored as an integer code per
                                // channel.
                                case AppConfigAttributes.queryplaybackmethod:
                                    if (DLP.Player[channel].Settings.QueryPlaybackMethod == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.QueryPlaybackMethod = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The start, end, minimum duration, logo and display OSD times are
                                // separate integer settings, each stored as received in seconds on
                                // the channel.
                                case AppConfigAttributes.displayosdstartinseconds:
                                    if (DLP.Player[channel].Settings.DisplayOsdStartInSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DisplayOsdStartInSeconds = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.remotepauseallowed:
                                    if (DLP.Player[channel].Settings.RemotePauseAllowed == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.RemotePauseAllowed = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.remotevolumeallowed:
                                    if (DLP.Player[channel].Settings.RemoteVolumeAllowed == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.RemoteVolumeAllowed = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.displayosdendinseconds:
                                    if (DLP.Player[channel].Settings.DisplayOsdEndInSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DisplayOsdEndInSeconds = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.displayosdminduration:
                                    if (DLP.Player[channel].Settings.DisplayOsdMinimumDuration == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DisplayOsdMinimumDuration = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.displayosdlogoinseconds:
                                    if (DLP.Player[channel].Settings.DisplayOsdLogoInSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DisplayOsdLogoInSeconds = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.displayosdinseconds:
                                    if (DLP.Player[channel].Settings.DisplayOsdInSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DisplayOsdInSeconds = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Another per-channel boolean, converted with Convert.ToBoolean.
                                case AppConfigAttributes.reinitdirectshow:
                                    if (DLP.Player[channel].Settings.ReInitaliseDirectShow == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.ReInitaliseDirectShow = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.layoutpresetenabled:
                                    if (DLP.Player[channel].Settings.LayoutPresetEnabled == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.LayoutPresetEnabled = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.jukeboxvoteup:
                                    if (DLP.Player[channel].Settings.JukeboxVoteUp == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.JukeboxVoteUp = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The ticker message is text, stored exactly as received.
                                case AppConfigAttributes.defaulttickermessage:
                                    if (DLP.Player[channel].Settings.DefaultTickerMessage == value) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.DefaultTickerMessage = value;
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.jukeboxprevious:
                                    if (DLP.Player[channel].Settings.JukeboxSubmitPreviousOnChangeTrack == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.JukeboxSubmitPreviousOnChangeTrack = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The ticker speed and update interval are integers per channel,
                                // with no range check.
                                case AppConfigAttributes.overridetickerspeed:
                                    if (DLP.Player[channel].Settings.TickerOverrideSpeedInPx == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.TickerOverrideSpeedInPx = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.tickerupdateintervalms:
                                    if (DLP.Player[channel].Settings.TickerUpdateIntervalInMs == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.TickerUpdateIntervalInMs = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;



                                // The compressor flag and compressor index are separate settings:
                                // one is a boolean, the other an integer.
                                case AppConfigAttributes.compressor:
                                    if (DLP.Player[channel].Settings.AudioCompressor == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.AudioCompressor = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.compressorindex:
                                    if (DLP.Player[channel].Settings.AudioCompressorIndex == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.AudioCompressorIndex = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The crossfade minimum and maximum volumes are set independently;
                                // nothing here checks that the minimum is at or below the maximum.
                                case AppConfigAttributes.crossfademin:
                                    if (DLP.Player[channel].Settings.CrossFade.MinVolume == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.CrossFade.MinVolume = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.crossfademax:
                                    if (DLP.Player[channel].Settings.CrossFade.MaxVolume == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.CrossFade.MaxVolume = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.crossfadespeed:
                                    if (DLP.Player[channel].Settings.CrossFade.Speed == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.CrossFade.Speed = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.evenchristmas:
                                    if (DLP.Player[channel].Settings.EvenChristmas == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.EvenChristmas = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.autodetectcrossfade:
                                    if (DLP.Player[channel].Settings.AutoDetectCrossfade == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.AutoDetectCrossfade = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The crossfade detection threshold is an integer per channel.
                                case AppConfigAttributes.autodetectcrossfadethreshold:
                                    if (DLP.Player[channel].Settings.AutoDetectCrossfadeThreshold == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.AutoDetectCrossfadeThreshold = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.featuredartist:
                                    if (DLP.Player[channel].Settings.FeaturedArtist == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.FeaturedArtist = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The featured artist depth is an integer per channel, separate
                                // from the featured artist flag above.
                                case AppConfigAttributes.featuredartistmaxdepth:
                                    if (DLP.Player[channel].Settings.FeaturedArtistMaxDepth == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.FeaturedArtistMaxDepth = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Stored as raw text on the channel.
                                case AppConfigAttributes.advertcompletedinterupt:
                                    if (DLP.Player[channel].Settings.AdvertCompleteInterupt == value) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.AdvertCompleteInterupt = value;
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;
                               
                                case AppConfigAttributes.shufflevisuals:
                                    if (DLP.Player[channel].Settings.ShuffleVisuals == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.ShuffleVisuals = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The browser timeout is an integer in milliseconds per channel.
                                case AppConfigAttributes.webbrowsertimeoutinmilliseconds:
                                    if (DLP.Player[channel].Settings.WebBrowserTimeoutInMilliSeconds == Convert.ToInt32(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.WebBrowserTimeoutInMilliSeconds = Convert.ToInt32(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // Convert.ToString of a string returns the same text, so this
                                // compares and stores the value as received.
                                case AppConfigAttributes.webbrowsertimeoutimage:
                                    if (DLP.Player[channel].Settings.WebBrowserTimeoutImage == Convert.ToString(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.WebBrowserTimeoutImage = Convert.ToString(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.customfilters:
                                    if (DLP.Player[channel].Settings.CustomFilters == Convert.ToString(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.CustomFilters = Convert.ToString(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The main, support, contact and help URLs are text on the general
                                // settings, and each raises that object's SaveRequired flag.
                                case AppConfigAttributes.urlmain:
                                    if (DLP.GeneralSettings.UrlMain == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.UrlMain = value;
                                    DLP.GeneralSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.urlsupport:
                                    if (DLP.GeneralSettings.UrlSupport == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.UrlSupport = value;
                                    DLP.GeneralSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.urlcontact:
                                    if (DLP.GeneralSettings.UrlContact == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.UrlContact = value;
                                    DLP.GeneralSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.urlhelp:
                                    if (DLP.GeneralSettings.UrlHelp == value) { continue; }
                                    saveRequired = true;
                                    DLP.GeneralSettings.UrlHelp = value;
                                    DLP.GeneralSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The update device, file system, mount path and OS-mount flag are
                                // downloader settings. Text values are compared exactly.
                                case AppConfigAttributes.updatedevice:
                                    if (DLP.DownloaderSettings.DeviceUpdate == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DeviceUpdate = value;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.updatefs:
                                    if (DLP.DownloaderSettings.DeviceFileSystem == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DeviceFileSystem = value;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.updatepath:
                                    if (DLP.DownloaderSettings.DeviceMountPoint == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DeviceMountPoint = value;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.updatemountedbyos:
                                    if (DLP.DownloaderSettings.DeviceMountedbyOs == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.DeviceMountedbyOs = Convert.ToBoolean(value);
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The external downloader's application, arguments and temporary
                                // path are all stored as text on the downloader settings.
                                case AppConfigAttributes.webgetapplication:
                                    if (DLP.DownloaderSettings.ExternalDownloaderApp == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.ExternalDownloaderApp = value;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.webgetapplicationarguments:
                                    if (DLP.DownloaderSettings.ExternalDownloaderArgs == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.ExternalDownloaderArgs = value;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                case AppConfigAttributes.webgetapplicationtemppath:
                                    if (DLP.DownloaderSettings.ExternalDownloadTempPath == value) { continue; }
                                    saveRequired = true;
                                    DLP.DownloaderSettings.ExternalDownloadTempPath = value;
                                    DLP.DownloaderSettings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;

                                // The last per-channel flag before the default branch.
                                case AppConfigAttributes.interruptenabled:
                                    if (DLP.Player[channel].Settings.InterruptEnabled == Convert.ToBoolean(value)) { continue; }
                                    saveRequired = true;
                                    DLP.Player[channel].Settings.InterruptEnabled = Convert.ToBoolean(value);
                                    DLP.Player[channel].Settings.SaveRequired = true;
                                    LogWriter.WriteLine("Setting Change Request Attribute=" + importedAttribute + " Value=" + value + " has been saved sucessfully", LogMode.Information, SourceThread.Server);
                                    break;
                                    
                                // Enum members with no case here, including unknown from a failed
                                // parse, are logged and skipped without setting saveRequired.
                                default:
                                    LogWriter.WriteLine("The requested setting change request is unknown for " + importedAttribute, LogMode.Warning, SourceThread.Server);
                                    continue;
                                   
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catches per-entry errors such as conversion failures or a channel
                            // outside Player, so one bad entry does not stop the rest.
                            LogWriter.WriteLine("Error " + ex.Message, LogMode.Error, SourceThread.Server);
                        }

                    }

                    // Logged once after the loop, however many proxy fields changed.
                    if (restartRequired) { LogWriter.WriteLine("Network settings changed, app restart required.", LogMode.Warning, SourceThread.Server); }
                   
                    
                    // restartRequired only ever comes with saveRequired, so in practice the result
                    // follows saveRequired.
                    if (saveRequired || restartRequired) { return true; }
                    return false; 
                }
            }
            catch (WebApiException) 
            {
                // A WebApiException from the settings request is treated as the server holding no
                // settings. It is logged at Information level and reported as no change.
                LogWriter.WriteLine("No settings found on server.", LogMode.Information, SourceThread.Server);
                return false; 
            }
            catch (Exception ex)
            {
              // Any other failure outside an entry, such as a null GeneralSettings when the
              // licence key is read, ends the download and returns false.
              LogWriter.WriteLine("Error Channels " + ex.Message, LogMode.Error, SourceThread.Server);
              return false; 
            }
            finally 
            {
                // Runs on every exit path, including the early return for a null list, so the
                // completion message appears even when nothing was applied.
                LogWriter.WriteLine("Download Configuration Complete.", LogMode.Information, SourceThread.Server);
            }
        }

        /// <summary>
        /// Builds the English and Chinese text tables and a new PlayerSkin with fixed colours and
        /// fonts, then attaches the table that matches language. Each call replaces DLP.Skin,
        /// discarding any earlier skin and its language. A language other than English or Chinese
        /// leaves Language at the PlayerSkin default.
        /// </summary>
        public static void SetDefaultSkin(LanguageMode language)
        {
            // English labels, grouped by screen: generic buttons, registration, playlist input,
            // passwords, settings pages, main menus and context menus.
            PlayerLanguage skin = new PlayerLanguage
            {
                AppName = "ZendeRa",
                GenericButtonOk = "OK",
                GenericButtonApply = "Apply",
                GenericButtonCancel = "Cancel",
                GenericButtonYes = "Yes",
                GenericButtonNo = "No",
                GenericButtonTest = "Test",
                GenericQuestionCorrect = "Correct?",
                GenericPleaseTryAgain = "Please try again.",
                GenericPlaylist = "Playlist",
                GenericNewPlaylist = "<New Playlist>",
                GenericTimed = "Timed",
                GenericWarning = "Warning",
                GenericPlayerRunning = "ZendeRa is already running on this machine.",
                GenericHeadingPlaylist = "Playlist",
                GenericHeadingTracks = "Tracks",

                NotificationMinimise = "The player will continue to run in the system tray, click to resume or right click for the main menu.",

                RegistrationHeading = "registration",
                RegistrationEnterInstallCode = "Please enter your install code.",
                RegistrationInstallCodeInUse = "The install code you entered is in use, please try again or contact your administrator.",
                RegistrationInstallCodeDisabled = "The install code you entered is disabled, please try another or contact your administrator.",
                RegistrationInstallCodeInvalid = "The install code you entered is not recognised, please try again or contact your administrator.",

                PlaylistInputHeading = "playlist name",
                PlaylistInputCaption = "Please enter a name for your playlist.",
                PlaylistNeedsMusicCaption = "Please select some music tracks.",

                PasswordCaption = "Please enter your password.",
                Password = "Password",
                PasswordMismatch = "Password does not match.",

                InputBlankCaption = "Input cannot be blank.",

                PlaylistPlayShuffle = "Shuffle",
                PlaylistPlayInOrder = "Order",
                PlaylistPlayOnce = "Once",
                PlaylistPlayForever = "Forever",
                PlaylistPlayNow = "Now",
                PlaylistPlayNext = "Next",

                SettingsPlayerTitle = "audio video",
                SettingsPlayerSoundBalance = "Channel",
                SettingsPlayerSoundCard = "Soundcard",
                SettingsPlayerCrossfade = "Crossfade",
                SettingsPlayerAdvertBoost = "Advert Volume Boost",
                SettingsPlayerAutoCrossfade = "Auto Crossfade",
                SettingsPlayerGraphicsCard = "Graphics Card",
                SettingsPlayerGraphicsOutput = "Graphics Output",
                SettingsPlayerGraphicsMode = "Output Mode",
                SettingsPlayerGraphicsModeChangedCaption = "Changing the output mode requires the software to be restarted.",
                SettingsPlayerAutoBlend = "Auto Blend Video",
                SettingsPlayerHwAcceleration = "Hardware Acceleration",

                SettingsPlaylistTitle = "playlist",
                SettingsPlaylistMode = "Playlist generation mode",
                SettingsPlaylistArtistCollision = "Artist Collision",
                SettingsPlaylistTrackCollision = "Track Collision",
                SettingsPlaylistCollisionTipDefault = "Generate playlist using the collision settings",
                SettingsPlaylistCollisionTipAuto = "Generate playlist automatically calculating the best settings to minimise repetition",

                SettingsSystemPassword = "Password",
                SettingsSystemConfirmPassword = "Confirm Password",
                SettingsSystemStartup = "Start this application when windows starts",
                SettingsSystemRemote = "Allow remote control app connections",
                SettingsSystemService = "Run this application as a service",

                SettingsDownloadsDaysAllowed = "Days downloads allowed",
                SettingsDownloadsHoursAllowed = "Hours downloads allowed",
                SettingsDownloadsProxyServer = "Proxy server:port",
                SettingsDownloadsProxyUser = "Proxy username",
                SettingsDownloadsProxyPassword = "Proxy password",

                MainMenuUserPlaylists = "Playlists",
                MainMenuUserTimeTable = "Timetable",
                MainMenuUserFavourite = "Favourite",
                MainMenuUserDisabled = "Disabled",
                MainMenuUserLogsPlayback = "Playback",
                MainMenuUserLogsSystem = "System",
                MainMenuUserLogsDownloads = "Downloads",
                MainMenuUserLogsConection = "Server",
                MainMenuUserLogsRemote = "Remote",

                MainMenuPlayerPlaylist = "Playlist",
                MainMenuPlayerAdverts = "Adverts",
                MainMenuPlayerTimeTable = "Timetable",
                MainMenuPlayerEvents = "Events",
                MainMenuPlayerDiscover = "Discover",
                MainMenuPlayerDownloads = "Downloads",
                MainMenuPlayerUser = "User",
                MainMenuPlayerSettings = "Settings",
                MainMenuPlayerLogs = "Logs",
                MainMenuPlayerZone = "Channel",
                MainMenuPlayerZones = "Channels",
                MainMenuPlayerSettingSystem = "General",
                MainMenuPlayerSettingDownloads = "Downloads",
                MainMenuPlayerSettingRemote = "Remote",
                MainMenuPlayerAbout = "About",

                ContextMenuDownloads = "Connection",
                ContextMenuCheckinTest = "Test Connection",
                ContextMenuDownloadUpdates = "Download Updates Now",
                ContextMenuDownloadConfiguration = "Download Configuration",
                ContextMenuTools = "Tools",
                ContextMenuPlayerSettings = "Player Settings",
                ContextMenuPlaylistSetting = "Playlist Settings",
                ContextMenuGeneralSettings = "General Settings",
                ContextMenuDownloadSettings = "Download Settings",
                ContextMenuHelp = "Help",
                ContextMenuAbout = "About",
                ContextMenuExit = "Exit",

                ContextMenuShuffle = "Shuffle",
                ContextMenuShuffleArtist = "Shuffle by Artist",
                ContextMenuShuffleTempoLowHigh = "Shuffle by Tempo (Low -> High)",
                ContextMenuShuffleTempoHighLow = "Shuffle by Tempo (High -> Low)",

                ContextMenuPlayTrack = "Play",
                ContextMenuPlayTrackNext = "Play Next",
                ContextMenuResumeTimeTable = "Resume TimeTable",
                ContextMenuPreviewTrack = "Preview",
                ContextMenuRateFavourite = "Favourite",
                ContextMenuRateDisable = "Disable",
                ContextMenuRateNormal = "Normal",

                // Playlists
                ContextMenuPlayPlaylist = "Play",
                ContextMenuPlayPlaylistNext = "Play Next",
                ContextMenuRemovePlaylist = "Delete",
                ContextMenuLibraryLoadAll = "Load All",
                ContextMenuLibraryLoadStyles = "Load by Styles",
                ContextMenuLibraryLoadEra = "Load by Era",
                ContextMenuLibraryLoadTempo = "Load by Tempo",
                ContextMenuSortArtist = "Sort by Artist",
                ContextMenuSortTitle = "Sort by Title",
                ContextMenuSortStyle = "Sort by Style",
                ContextMenuSortEra = "Sort by Era",
                ContextMenuSortTempo = "Sort by Tempo",
                ContextMenuSaveMusicToPlaylist = "Add music to",

                ContextMenuLanguage = "Language",
                ContextMenuLanguageEnglish = "English",
                ContextMenuLanguageChinese = "中文",

                ContextMenuDiscoverRemoveItem = "Remove",
                ContextMenuDiscoverRemmoveAll = "Clear Requests",
                ContextMenuDiscoverServicePause = "Pause Service",
                ContextMenuDiscoverServiceResume = "Resume Service",

                DiscoverClearRequests = "Are you sure you wish to clear all the requests?"
                
            };

          
            // Chinese labels, filled in the same groups as the English table. Both tables are
            // built on every call, even though only one is attached.
            PlayerLanguage ch = new PlayerLanguage
            {
                AppName = "ZendeRa",
                GenericButtonOk = "好",
                GenericButtonApply = "应用",
                GenericButtonCancel = "取消",
                GenericButtonYes = "是",
                GenericButtonNo = "没有",
                GenericButtonTest = "测试",
                GenericQuestionCorrect = "正确？",
                GenericPleaseTryAgain = "请再试一次。",
                GenericPlaylist = "播放列表",
                GenericNewPlaylist = "<新播放列表>",
                GenericTimed = "时控",
                GenericWarning = "警告",
                GenericPlayerRunning = "ZendeRa已经在这台机器上运行。",
                GenericHeadingPlaylist = "播放列表",
                GenericHeadingTracks = "歌曲",

                PasswordCaption = "请输入您的密码。",
                InputBlankCaption = "输入不能为空",

                NotificationMinimise = "玩家将继续在系统托盘中运行，单击恢复或右键单击主菜单。",

                Password = "密码",
                PasswordMismatch = "密码不匹配。",

                RegistrationHeading = "注册",
                RegistrationEnterInstallCode = "请输入您的安装许可证。",
                RegistrationInstallCodeInUse = "",
                RegistrationInstallCodeDisabled = "您输入的许可证代码正在使用中，请重试或联系您的管理员。",
                RegistrationInstallCodeInvalid = "您输入的许可证代码无法识别，请重试或联系您的管理员。",

                PlaylistInputHeading = "播放列表名称",
                PlaylistInputCaption = "请为您的播放列表输入一个名称。",
                PlaylistNeedsMusicCaption = "请选择一些音乐曲目。",

                PlaylistPlayShuffle = "随机播放列表",
                PlaylistPlayInOrder = "订单播放列表",
                PlaylistPlayOnce = "玩一次",
                PlaylistPlayForever = "按顺序播放",
                PlaylistPlayNow = "现在播放",
                PlaylistPlayNext = "接下来玩",

                SettingsPlayerTitle = "音频视频",
                SettingsPlayerSoundBalance = "音频平衡",
                SettingsPlayerSoundCard = "声卡",
                SettingsPlayerCrossfade = "交叉淡入淡出",
                SettingsPlayerAdvertBoost = "广告音量提升",
                SettingsPlayerAutoCrossfade = "自动交叉淡入淡出",
                SettingsPlayerGraphicsCard = "图形卡",
                SettingsPlayerGraphicsOutput = "图形输出",
                SettingsPlayerGraphicsModeChangedCaption = "改变输出模式需要软件重新启动。",
                SettingsPlayerGraphicsMode = "图形模式",
                SettingsPlayerAutoBlend = "自动混合视频",
                SettingsPlayerHwAcceleration = "硬件加速",

                SettingsPlaylistTitle = "播放列表",
                SettingsPlaylistMode = "播放列表生成",
                SettingsPlaylistArtistCollision = "艺术家碰撞",
                SettingsPlaylistTrackCollision = "跟踪碰撞",
                SettingsPlaylistCollisionTipDefault = "使用碰撞设置生成播放列表",
                SettingsPlaylistCollisionTipAuto = "生成播放列表自动计算最佳设置以最大限度地减少重复",

                SettingsSystemPassword = "密码",
                SettingsSystemConfirmPassword = "确认密码",
                SettingsSystemStartup = "在Windows启动时启动此应用程序",
                SettingsSystemRemote = "允许远程控制应用连接",
                SettingsSystemService = "将该应用程序作为服务运行",

                SettingsDownloadsDaysAllowed = "允许下载日子",
                SettingsDownloadsHoursAllowed = "允许下载小时",
                SettingsDownloadsProxyServer = "代理服务器：端口",
                SettingsDownloadsProxyUser = "代理用户名",
                SettingsDownloadsProxyPassword = "代理密码",

                MainMenuUserPlaylists = "播放列表",
                MainMenuUserTimeTable = "时间表",
                MainMenuUserFavourite = "喜爱",
                MainMenuUserDisabled = "残",
                MainMenuUserLogsPlayback = "回放",
                MainMenuUserLogsSystem = "系统",
                MainMenuUserLogsDownloads = "下载",
                MainMenuUserLogsConection = "连接",
                MainMenuUserLogsRemote = "远程",

                MainMenuPlayerPlaylist = "播放列表",
                MainMenuPlayerAdverts = "广告",
                MainMenuPlayerTimeTable = "时间表",
                MainMenuPlayerEvents = "活动",
                MainMenuPlayerDiscover = "发现",
                MainMenuPlayerDownloads = "下载",
                MainMenuPlayerUser = "用户",
                MainMenuPlayerSettings = "设置",
                MainMenuPlayerLogs = "日志",
                MainMenuPlayerZone = "区",
                MainMenuPlayerZones = "区",
                MainMenuPlayerSettingSystem = "一般",
                MainMenuPlayerSettingDownloads = "下载",
                MainMenuPlayerSettingRemote = "遥控",
                MainMenuPlayerAbout = "远程",

                ContextMenuDownloads = "连接",
                ContextMenuCheckinTest = "测试连接",
                ContextMenuDownloadUpdates = "立即下载更新",
                ContextMenuDownloadConfiguration = "下载配置",
                ContextMenuTools = "工具",
                ContextMenuPlayerSettings = "播放器设置",
                ContextMenuPlaylistSetting = "播放列表设置",
                ContextMenuGeneralSettings = "常规设置",
                ContextMenuDownloadSettings = "下载设置",
                ContextMenuHelp = "帮帮我",
                ContextMenuAbout = "关于",
                ContextMenuExit = "出口",

                ContextMenuShuffle = "随机播放列表",
                ContextMenuShuffleArtist = "艺术家洗牌",
                ContextMenuShuffleTempoLowHigh = "按Tempo随机播放（低 - >高）",
                ContextMenuShuffleTempoHighLow = "按Tempo随机播放（高 - >低）",

                ContextMenuPlayTrack = "播放音乐",
                ContextMenuPlayTrackNext = "播放下一个",
                ContextMenuResumeTimeTable = "恢复TimeTable",    
                ContextMenuPreviewTrack = "预习",
                ContextMenuRateFavourite = "喜爱",
                ContextMenuRateDisable = "禁用",
                ContextMenuRateNormal = "正常",

                // Playlists
                ContextMenuPlayPlaylist = "播放播放列表",
                ContextMenuPlayPlaylistNext = "播放播放列表下一步",
                ContextMenuRemovePlaylist = "删除播放列表",
                ContextMenuLibraryLoadAll = "加载所有音乐",
                ContextMenuLibraryLoadStyles = "按样式加载音乐",
                ContextMenuLibraryLoadEra = "按十年载入音乐",
                ContextMenuLibraryLoadTempo = "按速度加载音乐",
                ContextMenuSortArtist = "按艺术家排序",
                ContextMenuSortTitle = "按标题排序",
                ContextMenuSortStyle = "按风格排序",
                ContextMenuSortEra = "按时代排序",
                ContextMenuSortTempo = "按节拍排序",
                ContextMenuSaveMusicToPlaylist = "添加音乐",

                ContextMenuLanguage = "语言",
                ContextMenuLanguageEnglish = "English",
                ContextMenuLanguageChinese = "中文",

                ContextMenuDiscoverRemoveItem = "删除",
                ContextMenuDiscoverRemmoveAll = "清除请求",
                ContextMenuDiscoverServicePause = "暂停服务",
                ContextMenuDiscoverServiceResume = "恢复服务",

                DiscoverClearRequests = "恢复服务"
               
            };

            // A new skin object is built on every call. Each SkinColor takes four numeric
            // components, all four font slots use one font family, and HighlightColor1 and
            // TextColor2 share the same components.
            DLP.Skin = new PlayerSkin
            {
                ImageSeed = "0", 
                ButtonBackgroundColor1 = new SkinColor(38, 43, 56  , 255),
                ButtonBackgroundColor2 = new SkinColor(0, 0, 0  , 255),
                ButtonForegroundColor1 = new SkinColor(255, 255, 255, 255),
                ButtonForegroundColor2 = new SkinColor(255, 255, 255, 255),
                BackgroundColor1 = new SkinColor(38, 43, 56  , 255),
                BackgroundControlColor1 = new SkinColor(42, 42, 42  , 255),
                HighlightColor1 = new SkinColor(51, 211, 250, 255),
                
                FontHeading1 = "Segoe UI",
                FontTitle1 = "Segoe UI",
                FontBody1 = "Segoe UI",
                FontButton1 = "Segoe UI",
               
                TextColor1 = new SkinColor(255, 255, 255, 255),
                TextColor2 = new SkinColor(51, 211, 250, 255),
                TextColor3 = new SkinColor(250, 250, 250, 250),
                TextColor4 = new SkinColor(250, 250, 250, 250),
                TextColor5 = new SkinColor(220, 0, 0, 0),
                TextShadow1 = new SkinColor(0, 0, 0, 255),  
                OverlayTransparent1 = new SkinColor(14, 14, 14, 120)
            };
          
         
            // Only English and Chinese are mapped. The table is chosen after the skin is built, so
            // Language is the last field set.
            switch(language)
            {
                case LanguageMode.English: DLP.Skin.Language = skin;
                    break;
                case LanguageMode.Chinese: DLP.Skin.Language = ch;
                    break;
            }  
          
        }   
        
        /// <summary>
        /// The numeric values are written out explicitly, so they stay fixed if the members are
        /// reordered. The Request methods handle only Player and Remote.
        /// </summary>
        public enum OperatingMode
        {
            Player = 0,
            Remote = 1, 
            BroadcastClientMode = 2
        }

        /// <summary>
        /// The choice stored in ViewPlaylistMode, which starts at Playlist; the values are fixed at
        /// 0 and 1.
        /// </summary>
        public enum UiPlaylistMode
        {
            Playlist = 0,
            Albums = 1
        }
    }

    
}
