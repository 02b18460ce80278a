/*
 * Holds constants for folder and file names, settings keys, platform versions and display
 * defaults, plus a few writable static flags. Const members are compiled into the code that uses
 * them, so code in other assemblies must be rebuilt to see a changed value. The static fields can
 * change at run time, and every reader sees the last assignment. Several names share one value:
 * SETTINGS_DIR and SETTING_FILE_EXTENSION are aliases, and three channel constants hold the same
 * text.
 */
namespace com.torrino.common
{
    /// <summary>
    /// Names, paths and flags shared by the whole player. The static fields are set at start-up.
    /// Versions carry the platform in their second part (1 Windows, 2 Android, 3 iOS, 4 Linux,
    /// 5 OS X), as SharedRemoteClient reads it.
    /// </summary>
    public static class GLOBAL
    {
        /// <summary>
        /// Static rather than const because the separator comes from the running system: a
        /// backslash on Windows, a slash on Linux, Android, iOS and OS X.
        /// </summary>
        public static string DIRECTORY_SEPERATOR = System.IO.Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Writable at run time, unlike the APIKEY_ constants below.
        /// </summary>
        public static string API_KEY_CURRENT = string.Empty;
        public static bool MODE_DEBUG_VIDEO = false;
        public static bool MODE_DEBUG_VIDEO_IDENTITY = false;
        public static bool MODE_HIDE_CURSOR = false;
        public static bool MODE_LOGGING = false;
        /// <summary>
        /// LogWriter.WriteLine checks this before formatting and returns at once for
        /// LogMode.Verbose entries while it is false, which is its default.
        /// </summary>
        public static bool MODE_LOGGING_VERBOSE = false;
        public static bool MODE_SHUTDOWN_APP = false;
        public static bool MODE_SINGLE_CHANNEL = false;

        public const string APPLICATION_NAME = "Back end";
        public const string VERSION_BUILD = "2.0.0";
        public const string VERSION_WINDOWS_2 = "2.1.0";
        public const string VERSION_ANDROID = "2.2.0";
        public const string VERSION_OS_IOS = "2.3.0";
        public const string VERSION_LINUX = "2.4.0";
        public const string VERSION_OS_OSX = "2.5.0";

        public const string APIKEY_WINDOWS = "api-key-windows";
        public const string APIKEY_LINUX = "api-key-linux";
        public const string APIKEY_ANDROID = "api-key-android";
        public const string APIKEY_APPLE_IOS = "api-key-ios";
        public const string APIKEY_DISCOVER_ANDROID = "api-key-discover-android";
        public const string APIKEY_DISCOVER_IOS = "api-key-discover-ios";

        public const string URL_MAIN = "https://www.player.example/";
        public const string URL_HELP = "https://help.player.example/";

        public const string DIR_APP_ROOT = "Player";
        public const string DIRECTORY_ARTWORK = "Artwork";
        public const string DIRECTORY_CACHE = "Cache";
        public const string DIRECTORY_CHECK_DATABASE = "Check";
        public const string DIRECTORY_CONFIGURATION = "Settings";
        public const string DIRECTORY_DATABASE = "Database";
        public const string DIRECTORY_DOWNLOADS = "Downloads";
        public const string DIRECTORY_HTTPD = "Httpd";
        public const string DIRECTORY_IMAGES = "Images";
        public const string DIRECTORY_LICENCE = "Licence";
        /// <summary>
        /// PlayLog.FileName puts each zone's daily play log here under the application path, for
        /// example appPath/Logs/yyyyMMdd_3.playlog for zone 3.
        /// </summary>
        public const string DIRECTORY_LOGS = "Logs";
        public const string DIRECTORY_MEDIA = "Media";
        public const string DIRECTORY_NETWORK = "Network";
        public const string DIRECTORY_OFFLINE_UPDATES = "Updates";
        public const string DIRECTORY_PLAYLISTS = "Playlists";
        /// <summary>
        /// The constant's name and the folder name differ: code refers to DIRECTORY_PLG, while the
        /// disk holds a folder named PlaylistState.
        /// </summary>
        public const string DIRECTORY_PLG = "PlaylistState";
        public const string DIRECTORY_RAM = "RamDisk";
        public const string DIRECTORY_SCENES = "Scenes";
        public const string DIRECTORY_SKINS = "Skins";
        public const string DIRECTORY_WEB = "Web";
        public const string DIRECTORY_SERVER_CONTENT = "content";
        public const string DIRECTORY_SERVER_GROUPS = "groups";
        /// <summary>
        /// Alias of DIRECTORY_CONFIGURATION ("Settings"). PlayerSettings builds its folder from
        /// this alias, so changing DIRECTORY_CONFIGURATION moves both.
        /// </summary>
        public const string SETTINGS_DIR = DIRECTORY_CONFIGURATION;

        public const string FILE_EXTENSION_SETTING = ".ini";
        /// <summary>
        /// Alias of FILE_EXTENSION_SETTING. PlayerSettings appends it to give names such as
        /// Channel0.ini.
        /// </summary>
        public const string SETTING_FILE_EXTENSION = FILE_EXTENSION_SETTING;
        public const string FILE_EXTENSION_DATABASE = ".db";
        public const string FILE_EXTENSION_MD5 = ".md5";
        public const string FILE_EXTENSION_XML = ".xml";
        public const string FILE_EXTENSION_COMPRESSOR = ".cmp";
        /// <summary>
        /// LogWriter ends each channel's daily playback file with this, giving
        /// yyyyMMdd_Channel0.log for channel 0.
        /// </summary>
        public const string FILE_EXTENSION_LOGS_V2 = ".log";

        /// <summary>
        /// Evaluated at compile time: "Database" + ".db" gives Database.db, and the temporary name
        /// adds .tmp after that.
        /// </summary>
        public const string FILE_PLAYER_DATABASE = DIRECTORY_DATABASE + FILE_EXTENSION_DATABASE;
        public const string FILE_PLAYER_DATABASE_TMP = FILE_PLAYER_DATABASE + ".tmp";
        public const string FILE_DEFAULT_IMAGE_LANDSCAPE = "DefaultLandscape.jpg";
        public const string FILE_DEFAULT_IMAGE_PORTRAIT = "DefaultPortrait.jpg";
        public const string FILE_DEFAULT_OSD = "DefaultOsd.bmp";
        public const string FILE_DEFAULT_VISUAL = "DefaultVisual.jpg";
        public const string FILE_LOADING_VIDEO = "Loading.jpg";
        public const string FILE_MOBILE_CONF = "mobile.conf";
        public const string FILE_PRE_UPDATE_SCRIPT = "preupdate.sh";
        public const string FILE_POST_UPDATE_SCRIPT = "postupdate.sh";
        public const string FILE_UPDATE_INSTRUCTION = "update.dat";
        public const string FILE_PRESET_PREFIX = "Preset";
        /// <summary>
        /// Each suffix carries its own underscore and extension, so FILE_PRESET_PREFIX followed by
        /// FILE_PRESET_ONE reads Preset_1.xml.
        /// </summary>
        public const string FILE_PRESET_ONE = "_1.xml";
        public const string FILE_PRESET_TWO = "_2.xml";
        public const string FILE_PRESET_THREE = "_3.xml";
        public const string FILE_SCENE_FULL_SCREEN = "Full Screen.xml";
        /// <summary>
        /// Has no extension, unlike FILE_SCENE_FULL_SCREEN above.
        /// </summary>
        public const string FILE_SCENE_PREVIEW_SECONDARY = "PreviewSecondary";
        public const string FILE_ZONE_IMAGE = "Zone.jpg";

        /// <summary>
        /// PlayerSettings writes this as the [TORRINO] header of a new channel file and looks the
        /// section up by the same name. With a different value, existing files would no longer
        /// match.
        /// </summary>
        public const string SETTINGS_SECTION_TORRINO = "TORRINO";
        public const string SETTINGS_FILE_GENERAL = "General";
        public const string SETTINGS_FILE_DEVICES = "Devices";
        /// <summary>
        /// The three channel constants hold the same text but are used separately: this one names
        /// the channel settings files, and SETTINGS_CHANNEL_USER names LogWriter's daily playback
        /// logs. Changing one leaves the others as they are.
        /// </summary>
        public const string SETTINGS_CHANNEL_FILE_NAME = "Channel";
        public const string SETTINGS_CHANNEL_NAME = "Channel";
        public const string SETTINGS_CHANNEL_USER = "Channel";

        public const string PASSKEY = "tR7#kQ2z";
        public const string NETWORK_USER = "";
        public const string NETWORK_PASSWORD = "";
        public const string NETWORK_DOMAIN = "";
        public const string REMOTE_PROTOCOL = "http://";
        /// <summary>
        /// The port is held as text, not as a number.
        /// </summary>
        public const string REMOTE_PORT = "8080";
        public const string REMOTE_MAGIC_KEY = "remote-control-key";

        public const string CAPTION_NEW_TRACKS = "New";
        public const string CHRISTMAS_KEYWORD = "christmas";
        public const string LOADING_DEFAULT = "Loading...";
        public const string PLAYITEM_ARTIST = "Artist";
        public const string PLAYITEM_TITLE = "Title";
        /// <summary>
        /// Tokens in braces, distinct from the bare PLAYITEM_ARTIST and PLAYITEM_TITLE names above.
        /// </summary>
        public const string PLAYITEM_PLACEHOLDER_ARTIST = "{Artist}";
        public const string PLAYITEM_PLACEHOLDER_TITLE = "{Title}";
        public const string PLAYITEM_PLACEHOLDER_GENRE = "{Genre}";
        public const string PLAYITEM_PLACEHOLDER_DURATION = "{Duration}";
        public const string PLAYITEM_PLACEHOLDER_BPM = "{Bpm}";
        public const string PLAYITEM_PLACEHOLDER_ERA = "{Era}";

        public const int DEFAULT_LOG_LINES = 100;
        /// <summary>
        /// A percentage on a 0 to 100 scale. DownloadConfiguration keeps its own disk space
        /// defaults of 95 and 85.
        /// </summary>
        public const int DISK_LIMIT_PERCENT = 80;
        public const int DYNAMIC_DOWNLOAD_CATALOG_CACHE = 20;
        /// <summary>
        /// 160 by 120 pixels, a 4:3 shape (160 / 120 = 4 / 3).
        /// </summary>
        public const int THUMBNAIL_WIDTH = 160;
        public const int THUMBNAIL_HEIGHT = 120;
    }
}
