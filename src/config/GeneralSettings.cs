/*
 * Loads and saves the application's general settings as key/value pairs in one section of an INI
 * file, using the Nini library. Read finds the file in the configuration folder under the
 * application path and creates it with just a comment and the section header if it is missing. It
 * then copies each key into the inherited properties, using a default for any key that is absent.
 * Write resolves the same file, sets the persisted properties back into that section and saves it,
 * clearing SaveRequired on success. Read and Write share a private lock, and the folder properties
 * and ToString derive from the values Read loaded.
 */
namespace com.torrino.config
{
    using com.torrino.common;
    using com.torrino.device;
    using com.torrino.player;
    using com.torrino.ui;
    using com.torrino.utilities;
    using com.torrino.web;
    using Nini.Config;
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Most setting properties used here come from GeneralConfiguration. This class adds
    /// persistence to one INI section, folder paths derived from ApplicationPath, and a text dump
    /// of the values.
    /// </summary>
    public class GeneralSettings : GeneralConfiguration
    {
        /// <summary>
        /// Guards only Read and Write against each other on the same instance. The folder
        /// properties, the plain properties and ToString take no lock, so ToString running
        /// alongside Read can see a mix of old and new values.
        /// </summary>
        private readonly object ReadWriteLock = new object();

        /// <summary>
        /// Read logs and swallows its own exceptions, so construction does not throw on a missing
        /// or malformed file. It only leaves some properties at their prior values.
        /// </summary>
        public GeneralSettings(string appPath)
        {
            this.Read(appPath);
        }

        public string WebPath
        {
            get
            {
                // Rebuilt from ApplicationPath on every access, so it follows whatever Read last
                // stored. For an ApplicationPath of C:\App and a directory name of web,
                // Path.Combine gives C:\App\web, and the separator constant is then appended so a
                // file name can be concatenated directly.
                return (Path.Combine(this.ApplicationPath, GLOBAL.DIRECTORY_WEB) + GLOBAL.DIRECTORY_SEPERATOR);
            }
        }
        public string SkinPath
        {
            get
            {
                // Unlike the other folder properties, this joins the parts by string concatenation
                // inside a one-element Path.Combine and appends no trailing separator. Callers
                // must add one before appending a file name.
                return Path.Combine(new string[] { this.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SKINS });
            }
        }
        public string LicencePath
        {
            get
            {
                return (Path.Combine(this.ApplicationPath, GLOBAL.DIRECTORY_LICENCE) + GLOBAL.DIRECTORY_SEPERATOR);
            }
        }
        public string ScenePath
        {
            get
            {
                return (Path.Combine(this.ApplicationPath, GLOBAL.DIRECTORY_SCENES) + GLOBAL.DIRECTORY_SEPERATOR);
            }
        }
        public string ArtworkPath
        {
            get
            {
                return (Path.Combine(this.ApplicationPath, GLOBAL.DIRECTORY_ARTWORK) + GLOBAL.DIRECTORY_SEPERATOR);
            }
        }

        /// <summary>
        /// Neither Read nor Write persists these two values, so they live only in memory.
        /// </summary>
        public string HelpPageUrl { get; set; }
        public string MenuPinCode { get; set; }
        /// <summary>
        /// Set by Read and by Write to the full path of the file each last resolved.
        /// </summary>
        public string configFile { get; set; }
        /// <summary>
        /// Set to true whenever Read or Write has to create the file. Nothing here sets it back to
        /// false, so once true it stays true for the instance.
        /// </summary>
        public bool ConfigurationNew { get; set; }

        /// <summary>
        /// The whole body sits under one catch-all handler, so a failing conversion stops the read
        /// at that key. Properties assigned before it keep their new values, later ones keep what
        /// they held, and the error goes to the log rather than to the caller.
        /// </summary>
        public void Read(string appPath)
        {
            lock (this.ReadWriteLock)
            {
                try
                {
                    // A null or empty path returns before anything is touched, leaving every
                    // property unchanged, ApplicationPath included.
                    if (string.IsNullOrEmpty(appPath))
                    {
                        return;
                    }
                    String perminantPath = Path.Combine(appPath, GLOBAL.DIRECTORY_CONFIGURATION);
                    if (Directory.Exists(perminantPath) == false)
                    {
                        // The folder has to exist before the file can be created in the branch
                        // below.
                        Directory.CreateDirectory(perminantPath);
                    }

                    this.configFile = Path.Combine(appPath, GLOBAL.DIRECTORY_CONFIGURATION, GLOBAL.SETTINGS_FILE_GENERAL + GLOBAL.FILE_EXTENSION_SETTING);
                    // Runs before the existence check, so if this call removes the file, the
                    // branch below recreates it.
                    FileSystem.DeleteIf0KFile(configFile);
                    if (!File.Exists(this.configFile))
                    { 
                        this.ConfigurationNew = true;
                        // The new file holds only a comment and the section header. The header
                        // matters because every lookup below indexes that section by name, and
                        // each key then falls back to its default. Encoding.Unicode writes this
                        // file as UTF-16.
                        using (StreamWriter writer = new StreamWriter(this.configFile, false, Encoding.Unicode))
                        {
                            // The leading semicolon marks an INI comment, so the parser ignores
                            // the timestamp line.
                            writer.WriteLine(";New File Started " + DateTime.Now);
                            writer.WriteLine("[" + GLOBAL.SETTINGS_SECTION_TORRINO + "]");
                        }
                    }



                    // Nini parses the file here, and each Get below returns its supplied default
                    // when the key is absent.
                    IConfigSource source = new IniConfigSource(this.configFile);
                    this.LicenceKey = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("LICENCEKEY", ""));
                    this.MachineKey = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("MACHINEKEY", ""));
                    // Taken from the argument, not from the STORAGEROOT key that Write stores. The
                    // folder properties therefore follow wherever the application is started from.
                    this.ApplicationPath = appPath;
                    // Convert.ToBoolean accepts only True or False text, ignoring case and
                    // surrounding spaces. Any other value throws and, through the outer catch,
                    // ends the read at this key.
                    this.LoggingEnabled = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("LOGGING", bool.TrueString));
                    this.VerboseLogging = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("VERBOSE", bool.FalseString));
                    this.StartupParams = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("STARTUPPARAMS", ""));
                    this.LoadOnStartup = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("LOADONSTARTUP", bool.TrueString));
                    this.MinimiseOnStartup = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("MINIMISEONSTARTUP", bool.FalseString));
                    this.Password = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("PASSWORD", ""));
                    // The address defaults to the loopback address, and the port default comes
                    // from a shared constant.
                    this.HttpIp = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("HTTPDIP", "127.0.0.1"));
                    this.HttpPort = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("HTTPDPORT", GLOBAL.REMOTE_PORT));
                    this.HttpdAutoStart = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("HTTPDENABLED", bool.FalseString));
                    this.HttpdAuthorisationNumber = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("HTTPDAUTHCODE", "1234567890"));
                    this.AudioCompressor = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("AUDIOCOMPRESSOR", bool.TrueString));
                    this.ExportiTunes = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("EXPORTITUNES", bool.FalseString));
                    this.AudioRenderer = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("AUDIOCARD", ""));
                    // Enum.Parse runs with ignoreCase set to true, so a value in any letter case
                    // matches a member name. An unknown name throws and ends the read through the
                    // outer catch.
                    this.Balance = (StereoChannel)Enum.Parse(typeof(StereoChannel), source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("AUDIOBALANCE", "Centre"), true);
                    this.TrackPlayItem = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("TRACKPLAYITEM", bool.TrueString));
                    this.ShowInTaskBar = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("SHOWINTASKBAR", bool.TrueString));
                    this.AutoConfigureSound = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("AUTOCONFIGURE", bool.FalseString));
                    this.UrlMain = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("URLMAIN", "");
                    this.UrlSupport = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("URLSUPPORT", "");
                    this.UrlContact = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("URLCONTACT", "");
                    this.UrlHelp = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("URLHELP", "");
                    this.SendPlaybackReports = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("PLAYBACKREPORTS", bool.FalseString));
                    this.CheckInStatusPerTrack = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("CHECKINPERTRACK", bool.FalseString));
                    this.ExchangeSettings = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("EXCHANGESETTINGS", bool.TrueString));
                    // Convert.ToInt32 throws on non-numeric or out-of-range text, which ends the
                    // read here. The same applies to the two integer keys that follow.
                    this.UiScreenIndex = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("UISCREENINDEX", "1"));
                    // The default is the value of MODEL.UpdateStatusinSeconds at the moment of
                    // reading, turned into text, so an absent key follows that value.
                    this.CheckStatusInSeconds = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("CHECKINSECONDS", MODEL.UpdateStatusinSeconds.ToString()));
                    // Write does not set STATUS, so the file keeps whatever value this key already
                    // holds.
                    this.LicenceStat = (LicenceStatus)Enum.Parse(typeof(LicenceStatus), source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("STATUS", LicenceStatus.Created.ToString()), true);
                    this.UserEmail = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("USEREMAILADDRESS", string.Empty);
                    this.SiteName = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("SITENAME", "");
                    this.SiteAddress = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("SITEADDRESS", "");
                    this.CachePath = source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADCACHE", "");
                    this.SyncPlaylists = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("SYNCPLAYLISTS", bool.FalseString));
                    this.UserKioskMode = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("KIOSKMODE", bool.FalseString));
                    this.WebKioskMode = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("KIOSKWEBMODE", bool.FalseString));
                    this.WebKioskTimeOut = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("KIOSKWEBTIMEOUT", "42"));
                    try
                    {
                        // This inner handler swallows any parse failure and leaves
                        // RebootTimeInSeconds at its earlier value, so a bad time string does not
                        // stop the keys after it.
                        this.RebootTimeInSeconds = TimeUtils.FormatToSeconds(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DAILYREBOOT", "00:00:00"));
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The default is the current Language, so an absent key keeps it
                        // unchanged. An unrecognised name falls back to English instead of
                        // aborting.
                        this.Language = (LanguageMode)Enum.Parse(typeof(LanguageMode), source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("LANGUAGE", this.Language.ToString()), true);
                    }
                    catch
                    {
                        this.Language = LanguageMode.English;
                    }
                }
                catch (Exception ex)
                {
                    // Logged at level 0 under the player source and not rethrown, so callers
                    // cannot tell that the read stopped early.
                    LogWriter.WriteLine(0, "General Settings :: Read :: " + ex, LogMode.Error, SourceThread.Player);
                }
            }
        }

        /// <summary>
        /// Returns true only after Save completes. A null or empty path, or any exception, returns
        /// false and leaves SaveRequired as it was, so the caller can try again.
        /// </summary>
        public bool Write(string appPath)
        {
            lock (this.ReadWriteLock)
            {
                try
                {
                    if (string.IsNullOrEmpty(appPath))
                    {
                        return false;
                    }
                    // Builds paths by concatenating the separator constant instead of using
                    // Path.Combine. Unlike Read, it does not call FileSystem.DeleteIf0KFile first.
                    if (!Directory.Exists(appPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_CONFIGURATION))
                    {
                        Directory.CreateDirectory(appPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_CONFIGURATION);
                    }
                    this.configFile = appPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_CONFIGURATION + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.SETTINGS_FILE_GENERAL + GLOBAL.FILE_EXTENSION_SETTING;
                    if (!File.Exists(this.configFile))
                    {
                        this.ConfigurationNew = true;
                        // This file uses the StreamWriter default encoding rather than the Unicode
                        // encoding Read uses. It still writes the section header that every Set
                        // below indexes.
                        using (StreamWriter writer = new StreamWriter(this.configFile))
                        {
                            writer.WriteLine(";New File Started " + DateTime.Now);
                            writer.WriteLine("[" + GLOBAL.SETTINGS_SECTION_TORRINO + "]");
                        }
                    }
                    // Loading the existing file first means keys this method does not set, such as
                    // STATUS, survive when Save rewrites it.
                    IniConfigSource source = new IniConfigSource(this.configFile);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("LICENCEKEY", this.LicenceKey);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("MACHINEKEY", this.MachineKey);
                    // Stored in the file, but Read ignores it and takes ApplicationPath from its
                    // argument.
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("STORAGEROOT", this.ApplicationPath);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("LOGGING", this.LoggingEnabled.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("VERBOSE", this.VerboseLogging.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("STARTUPPARAMS", this.StartupParams);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("LOADONSTARTUP", this.LoadOnStartup.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("MINIMISEONSTARTUP", this.MinimiseOnStartup.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("PASSWORD", this.Password);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("HTTPDIP", this.HttpIp);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("HTTPDPORT", this.HttpPort);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("HTTPDENABLED", this.HttpdAutoStart.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("HTTPDAUTHCODE", this.HttpdAuthorisationNumber);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("AUDIOCOMPRESSOR", this.AudioCompressor.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("EXPORTITUNES", this.ExportiTunes.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("AUDIOCARD", this.AudioRenderer);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("AUDIOBALANCE", this.Balance.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("TRACKPLAYITEM", this.TrackPlayItem.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("SHOWINTASKBAR", this.ShowInTaskBar.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("AUTOCONFIGURE", this.AutoConfigureSound.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("URLMAIN", this.UrlMain);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("URLSUPPORT", this.UrlSupport);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("URLCONTACT", this.UrlContact);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("URLHELP", this.UrlHelp);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("PLAYBACKREPORTS", this.SendPlaybackReports.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("CHECKINPERTRACK", this.CheckInStatusPerTrack.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("EXCHANGESETTINGS", this.ExchangeSettings.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("UISCREENINDEX", this.UiScreenIndex.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("CHECKINSECONDS", this.CheckStatusInSeconds.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("USEREMAILADDRESS", this.UserEmail);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("SITENAME", this.SiteName);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("SITEADDRESS", this.SiteAddress);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADCACHE", this.CachePath);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("SYNCPLAYLISTS", this.SyncPlaylists.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("LANGUAGE", this.Language.ToString());
                    // Stored as time text produced by TimeUtils, which Read turns back into
                    // seconds with TimeUtils.FormatToSeconds.
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DAILYREBOOT", TimeUtils.FormatToHourMinutesSeconds(this.RebootTimeInSeconds, false));
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("KIOSKMODE", this.UserKioskMode.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("KIOSKWEBMODE", this.WebKioskMode.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("KIOSKWEBTIMEOUT", this.WebKioskTimeOut.ToString());
                    // Save writes back to the same file the source was loaded from. SaveRequired
                    // is cleared only after that succeeds.
                    source.Save();
                    this.SaveRequired = false;
                    return true;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(0, "General Settings :: Write :: " + ex, LogMode.Error, SourceThread.Player);
                }
                // Reached only after an exception has been logged.
                return false;
            }
        }

        /// <summary>
        /// Declared without override, so it hides object.ToString rather than replacing it. Only
        /// calls made through a reference typed as GeneralSettings reach this method; string
        /// interpolation and calls through an object or base-typed reference do not.
        /// </summary>
        public string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The builder is returned even after an exception, so the output then holds only the
            // lines formatted before the failure.
            try
            {
                // Emits one formatted line per setting through SettingFormatter, without taking
                // ReadWriteLock. Password and licence key appear exactly as stored.
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.licence, this.LicenceKey));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.macaddress, this.MachineKey));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.storageroot, this.ApplicationPath));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.logging, this.LoggingEnabled.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.verbose, this.VerboseLogging.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.startupparams, this.StartupParams));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.loadonstartup, this.LoadOnStartup.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.minimiseonstartup, this.MinimiseOnStartup.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.password, this.Password));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.remoteip, this.HttpIp));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.remoteport, this.HttpPort));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.remotecode, this.HttpdAuthorisationNumber));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.remoteenabled, this.HttpdAutoStart.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.compressor, this.AudioCompressor.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.exportitunes, this.ExportiTunes.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.audiorenderer, this.AudioRenderer));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.balance, this.Balance.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.trackplayitem, this.TrackPlayItem.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.showintaskbar, this.ShowInTaskBar.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.autoconfiguresound, this.AutoConfigureSound.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.urlmain, this.UrlMain));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.urlsupport, this.UrlSupport));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.urlcontact, this.UrlContact));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.urlhelp, this.UrlHelp));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.sendplaybackreports, this.SendPlaybackReports.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.checkinstatuspertrack, this.CheckInStatusPerTrack.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.exchangesettingsonstart, this.ExchangeSettings.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.uiscreenindex, this.UiScreenIndex.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.checkinseconds, this.CheckStatusInSeconds.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.useremail, this.UserEmail));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.name, this.SiteName));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.address, this.SiteAddress));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.cache_path, this.CachePath));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.syncplaylists, this.SyncPlaylists.ToString()));
                // Uses the same TimeUtils conversion as Write, so this dump and the saved file
                // show the reboot time in the same form.
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.reboot, TimeUtils.FormatToHourMinutesSeconds(this.RebootTimeInSeconds, false)));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.language, this.Language.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.kioskmode, this.UserKioskMode.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webkioskmode, this.WebKioskMode.ToString()));
                builder.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webkiosktimeout, this.WebKioskTimeOut.ToString()));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(0, "General Settings :: ToString :: " + ex, LogMode.Error, SourceThread.Player);
            }
            return builder.ToString();
        }
    }
}
