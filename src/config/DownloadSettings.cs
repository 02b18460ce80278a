/*
 * Loads, saves and formats download-related settings kept in one INI file under the application's
 * settings directory, using Nini's IniConfigSource. The constructor runs Read, which makes sure
 * the directory and file exist and then copies each key of a single section into the inherited
 * properties, using defaults for missing keys. Write copies the properties back into the same
 * section and saves the file. Read and Write share one lock, while the per-channel distribution id
 * helpers open the file separately without it. ToString renders either the full setting set or
 * only the allowed days and hours.
 */
using com.torrino.common;
using com.torrino.device;
using com.torrino.web;
using System;
using System.IO;
using System.Text;
using Nini.Config;

namespace com.torrino.config
{
    /// <summary>
    /// Holds the download settings in properties inherited from DownloadConfiguration and keeps
    /// them in step with the settings file "Download" plus the settings extension.
    /// </summary>
    public class DownloadSettings : DownloadConfiguration
    {
        /// <summary>
        /// Serialises Read and Write on the same instance, so a save cannot interleave with a load
        /// of the same file from another thread; GetDistId, SetDistId and ToString do not take it.
        /// </summary>
        private readonly object ReadWriteLock = new object();
      
        /// <summary>
        /// Loads the file immediately; with a null or empty appPath, Read returns at once and every
        /// property keeps the value it had from the base class.
        /// </summary>
        public DownloadSettings(string appPath)
        {
            Read(appPath);
        }

        //# get and set the distribution id based on the channel index
        public long GetDistId(int channelIndex, string appPath)
        {
            // Reads key "DISTRIBUTIONID" plus the index from a freshly loaded copy of the file, so
            // channel 3 reads "DISTRIBUTIONID3"; a missing key yields the default "0" and so
            // returns 0, while non-numeric text makes Convert.ToInt64 throw to the caller.
            return Convert.ToInt64((new IniConfigSource(Path.Combine(appPath, GLOBAL.SETTINGS_DIR, "Download" + GLOBAL.SETTING_FILE_EXTENSION))).Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DISTRIBUTIONID" + channelIndex, "0"));
        }
        public void SetDistId(int channelIndex, string appPath, long distId)
        {
            // Loads the file from disk before changing it, so Save rewrites the file with all
            // existing keys plus this one.
            IConfigSource source = new IniConfigSource(Path.Combine(appPath, GLOBAL.SETTINGS_DIR, "Download" + GLOBAL.SETTING_FILE_EXTENSION));
            // The id is stored as decimal text under the same per-channel key that GetDistId reads
            // back.
            source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DISTRIBUTIONID" + channelIndex, distId.ToString());
            source.Save();
        }

        /// <summary>
        /// Populates every property from the settings file; errors are logged, not thrown, so
        /// callers cannot tell a failed load from a successful one.
        /// </summary>
        public void Read(string appPath)
        {
            lock (ReadWriteLock)
            {
                try
                {
                    // With no application path there is nothing to locate, so properties keep
                    // their current values.
                    if (string.IsNullOrEmpty(appPath))
                        return;

                    if (!Directory.Exists(Path.Combine(appPath, GLOBAL.SETTINGS_DIR)))
                        Directory.CreateDirectory(Path.Combine(appPath, GLOBAL.SETTINGS_DIR));

                    var settingsFileName = Path.Combine(appPath, GLOBAL.SETTINGS_DIR, "Download" + GLOBAL.SETTING_FILE_EXTENSION);

                    // Runs before the existence check, so if this call removes the file, the
                    // branch below writes a new one.
                    FileSystem.DeleteIf0KFile(settingsFileName);

                    //# ensure the file exists to avoid exceptions
                    if (!File.Exists(settingsFileName))
                    {
                        // A new file gets a comment line and the section header, so the section
                        // lookups below find a config instead of failing; this branch writes it as
                        // UTF-16 (Encoding.Unicode).
                        using (var sWriter = new StreamWriter(settingsFileName, false, System.Text.Encoding.Unicode))
                        {
                            sWriter.WriteLine(";New NINI File Started " + DateTime.Now);
                            sWriter.WriteLine("[" + GLOBAL.SETTINGS_SECTION_TORRINO + "]");
                        }
                    }

                   
                    // Loads the file as it stands, after the header guarantee above.
                    IConfigSource source = new IniConfigSource(settingsFileName);
                    

                    // The web mode gets its own try so that a bad value only affects this one
                    // property and the remaining keys still load.
                    try
                    {
                        // Parsing ignores case; a missing key parses the text "WebService", and
                        // text that Enum.Parse rejects falls through to the catch.
                        WebServiceMode = (WebClientMode)Enum.Parse(typeof(WebClientMode), source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("WEBMODE", "WebService"), true);
                    }
                    catch
                    {
                        WebServiceMode = WebClientMode.HttpRequest;
                    }
                    // Threshold defaults to 95 and warning to 85; non-numeric text makes
                    // Convert.ToInt32 throw, and the outer catch then stops reading, so properties
                    // after the failing key keep their previous values.
                    DiskSpaceThreshold = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DISKSPACETHRESHOLD", "95"));
                    DiskSpaceWarning = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DISKSPACEWARNING", "85"));
                    ProxyServer = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("PROXYSERVER", ""));
                    ProxyPort = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("PROXYPORT", ""));
                    ProxyUser = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("USERNAME", ""));
                    // The stored text is passed through DecryptText with GLOBAL.PASSKEY, matching
                    // the EncryptText call in Write.
                    ProxyPassword = encryption.Des.DecryptText(Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("PASSWORD", "")), GLOBAL.PASSKEY);
                    ProxyDomain = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOMAIN", ""));
                    // Only the alternate URL and port are trimmed, and only on load; Write stores
                    // them as they are held.
                    AlternateUrl = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("ALTURL", "")).Trim();
                    AltPort = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("ALTPORT", "")).Trim();
                    DiskSpaceManagement = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DISKMOUNTPOINT", ""));
                    // These device keys and the allowed days and hours default to the property's
                    // own current value, so a missing key leaves whatever was set before rather
                    // than blanking it.
                    DeviceUpdate = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DEVICEFORUPDATES", DeviceUpdate));
                    DeviceFileSystem = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DEVICEFORUPDATEFS", DeviceFileSystem));
                    DeviceMountPoint = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DEVICEFORUPDATEMOUNTPOINT", DeviceMountPoint));
                    // Convert.ToBoolean accepts "True" or "False" in any case, which round-trips
                    // with bool.ToString used by Write.
                    DeviceMountedbyOs = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DEVICEMOUNTEDBYOS", "False"));
                    AllowedDownloadDays = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DAYSALLOWED", AllowedDownloadDays));
                    AllowedDownloadHours = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("HOURSALLOWED", AllowedDownloadHours));
                    DownloadArtwork = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADARTWORK", "False"));
                    ExternalDownloaderApp = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADAPP", ""));
                    ExternalDownloaderArgs = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADARGS", ""));
                    ExternalDownloadTempPath = Convert.ToString(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADTEMP", ""));

                    // Connection timeout defaults to 30000 milliseconds.
                    TimeoutInMilliSeconds = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADCONTIMEOUTMS", (30000).ToString()));
                    DynamicDownloads = Convert.ToBoolean(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DYNAMICDOWNLOAD", "False"));
                    // Despite the key name, the value is read as a byte count, defaulting to
                    // 20000000 and stored back unchanged by Write.
                    MaxDirectDownloadSizeBytes = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DIRECTDOWNLOADMAXMB", (20000000).ToString()));
                    // Mode defaults to 0 and maximum tracks to 10.
                    DownloadOperatingMode = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADMODE", "0"));
                    DownloadMaxTracks = Convert.ToInt32(source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Get("DOWNLOADMAXTRACKS", (10).ToString()));

                    // An empty temp path is left empty instead of being turned into a bare
                    // separator by the step below.
                    if (string.IsNullOrEmpty(ExternalDownloadTempPath))
                        return;

                    //# ensure ends with seperator
                    if (!ExternalDownloadTempPath.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal))
                        ExternalDownloadTempPath += GLOBAL.DIRECTORY_SEPERATOR;

                }
                catch (Exception e)
                {
                    // Any failure is logged at level 0 as an error on the Player thread;
                    // properties assigned before the failure keep their new values.
                    LogWriter.WriteLine(0, "Download Settings :: Read :: " + e, LogMode.Error, SourceThread.Player);
                }
            }
        }

        /// <summary>
        /// Saves every property to the settings file and returns true on success, or false for an
        /// empty appPath or any exception, which is logged.
        /// </summary>
        public bool Write(string appPath)
        {
            lock (ReadWriteLock)
            {
                try
                {
                    // Unlike Read, returns false so the caller knows nothing was saved.
                    if (string.IsNullOrEmpty(appPath))
                        return false;

                    if (!Directory.Exists(Path.Combine(appPath, GLOBAL.SETTINGS_DIR)))
                        Directory.CreateDirectory(Path.Combine(appPath, GLOBAL.SETTINGS_DIR));

                    var settingsFileName = Path.Combine(appPath, GLOBAL.SETTINGS_DIR, "Download" + GLOBAL.SETTING_FILE_EXTENSION);

                    //# ensure the file exists to avoid exceptions
                    if (!File.Exists(settingsFileName))
                    {
                        // This branch uses StreamWriter's default encoding, unlike the UTF-16 file
                        // Read creates.
                        using (var sWriter = new StreamWriter(settingsFileName))
                        {
                            sWriter.WriteLine(";New File Started " + DateTime.Now);
                            sWriter.WriteLine("[" + GLOBAL.SETTINGS_SECTION_TORRINO + "]");
                        }
                    }

                    // Loading before setting keeps keys this method does not own, such as the
                    // DISTRIBUTIONID entries written by SetDistId.
                    IniConfigSource source = new IniConfigSource(settingsFileName);

                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DISKSPACETHRESHOLD", DiskSpaceThreshold.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DISKSPACEWARNING", DiskSpaceWarning.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("PROXYSERVER", ProxyServer);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("PROXYPORT", ProxyPort);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("USERNAME", ProxyUser);
                    // The password is saved only in encrypted form, the reverse of the decrypt
                    // step in Read.
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("PASSWORD", encryption.Des.EncryptText(ProxyPassword, GLOBAL.PASSKEY));
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOMAIN", ProxyDomain);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("ALTURL", AlternateUrl);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("ALTPORT", AltPort);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("WEBMODE", WebServiceMode.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DISKMOUNTPOINT", DiskSpaceManagement);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DEVICEFORUPDATES", DeviceUpdate);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DEVICEFORUPDATEFS", DeviceFileSystem);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DEVICEFORUPDATEMOUNTPOINT", DeviceMountPoint);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DEVICEMOUNTEDBYOS", DeviceMountedbyOs.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DAYSALLOWED", AllowedDownloadDays);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("HOURSALLOWED", AllowedDownloadHours);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADARTWORK", DownloadArtwork.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADAPP", ExternalDownloaderApp);
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADARGS", ExternalDownloaderArgs);
                    // Stores the temp path with any separator appended by Read.
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADTEMP", ExternalDownloadTempPath);

                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADCONTIMEOUTMS", TimeoutInMilliSeconds.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DYNAMICDOWNLOAD", DynamicDownloads.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DIRECTDOWNLOADMAXMB", MaxDirectDownloadSizeBytes.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADMODE", DownloadOperatingMode.ToString());
                    source.Configs[GLOBAL.SETTINGS_SECTION_TORRINO].Set("DOWNLOADMAXTRACKS", DownloadMaxTracks.ToString());

                    // Save rewrites the file with the loaded keys plus the values set above.
                    source.Save();

                    // Cleared only after Save succeeds, so a failed write leaves the flag as it
                    // was.
                    SaveRequired = false;

                    return true;

                }
                catch (Exception e)
                {
                    LogWriter.WriteLine(0, "Download Settings :: Write :: " + e, LogMode.Error, SourceThread.Player);
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds text for the settings via SettingFormatter; any format other than Expanded or
        /// Basic yields an empty string.
        /// </summary>
        public string ToString(DownloadSettingsFormat format)
        {
            StringBuilder sbContents = new StringBuilder();
            // On an exception the error is logged and the lines appended so far are still
            // returned.
            try
            {
                if (format == DownloadSettingsFormat.Expanded)
                {
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.diskspacethreshold, DiskSpaceThreshold.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.diskspacewarning, DiskSpaceWarning.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.proxyserver, ProxyServer));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.proxyport, ProxyPort));
                    // The password appears in encrypted form, the same text Write stores.
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.proxypassword, encryption.Des.EncryptText(ProxyPassword, GLOBAL.PASSKEY)));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.proxydomain, ProxyDomain));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.proxyuser, ProxyUser));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.alturl, AlternateUrl));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.altport, AltPort));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webservicemode, WebServiceMode.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.diskspacemanagement, DiskSpaceManagement));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.updatedevice, DeviceUpdate));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.updatefs, DeviceFileSystem));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.updatepath, DeviceMountPoint));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.updatemountedbyos, DeviceMountedbyOs.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.alloweddownloaddays, AllowedDownloadDays));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.alloweddownloadhours, AllowedDownloadHours));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.downloadartwork, DownloadArtwork.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webgetapplication, ExternalDownloaderApp));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webgetapplicationarguments, ExternalDownloaderArgs));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webgetapplicationtemppath, ExternalDownloadTempPath));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.webgetconnectiontimeoutinmilliseconds, TimeoutInMilliSeconds.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.dynamicdownloads, DynamicDownloads.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.maxdirectdownloadlimitbytes, MaxDirectDownloadSizeBytes.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.downloadoperatingmode, DownloadOperatingMode.ToString()));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.downloadtracksmax, DownloadMaxTracks.ToString()));
                }
                else if (format == DownloadSettingsFormat.Basic)
                {
                    // Basic lists only the allowed download days and hours.
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.alloweddownloaddays, AllowedDownloadDays));
                    sbContents.AppendLine(SettingFormatter.FormatSettings(AppConfigAttributes.alloweddownloadhours, AllowedDownloadHours));
                }

            }
            catch (Exception e)
            {
                LogWriter.WriteLine(0, "Download Settings :: ToString " + e, LogMode.Error, SourceThread.Player);
            }

            return sbContents.ToString();
        }
    }
}
