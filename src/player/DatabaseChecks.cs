/*
 * Keeps a channel's local player database in step with the server copy for its channel group, and
 * reports whether the live file was replaced. DownloadDatabase reads the channel's zone record
 * through the player web client and stores its fields in the public properties. It then decides
 * whether a fresh download is needed and works in a check folder beside the live database: it
 * fetches the group's checksum file, verifies the existing copies, downloads the database when
 * required, copies the verified check copy over the live file, and finally fetches the zone image.
 * DatabasePath and Check0KDatabase locate a database file under a root path and clear it when it
 * is empty.
 */
namespace com.torrino.player
{
    using System;
    using System.Globalization;
    using System.IO;
    using torrino.common;
    using torrino.config;
    using torrino.downloader;
    using torrino.utilities;
    using torrino.web;

    public class DatabaseChecks
    {
        /// <summary>
        /// These are set from the server's zone record by each DownloadDatabase call that gets that
        /// far; UpdateDatabase is converted to UTC, and GroupId may be replaced by the channel
        /// configuration's group when the server gives zero or less.
        /// </summary>
        public DateTime UpdateDatabase { get; set; }
        public int GroupId { get; set; }
        public string ChannelImageLocation { get; set; }
        public int ChannelId { get; set; }
        public string ZoneName { get; set; }

        /// <summary>
        /// Builds rootPath/DIRECTORY_DATABASE/channelIndex/ followed by a file named
        /// DIRECTORY_DATABASE plus FILE_EXTENSION_DATABASE; it only combines strings and does not
        /// check that the folders or file exist.
        /// </summary>
        public string DatabasePath(string rootPath, int channelIndex)
        {
            var resourceLocation =
                Path.Combine(
                    rootPath,
                    GLOBAL.DIRECTORY_DATABASE,
                    channelIndex.ToString(),
                    GLOBAL.DIRECTORY_DATABASE + GLOBAL.FILE_EXTENSION_DATABASE);
            return resourceLocation;
        }

        /// <summary>
        /// Returns true only when the live database file was overwritten from the check copy; false
        /// covers both "nothing to change" and every failure, which are told apart only in the log.
        /// Setting forceDownload skips the allowed days and hours window and forces a fresh
        /// download.
        /// </summary>
        public bool DownloadDatabase(bool forceDownload, string storageRoot, ChannelConfiguration channelConfig,
            DownloadConfiguration downloadConfig, GeneralConfiguration systemConfig)
        {
            try
            {
                // Outside the configured download days and hours, a call that is not forced stops
                // here without touching the network.
                if (!forceDownload && !DownloadHelper.DownloadTimeReady(downloadConfig.AllowedDownloadDays, downloadConfig.AllowedDownloadHours))
                {
                    return false;
                }
            }
            catch (Exception ex2)
            {
                // A failure while checking the time window is only logged, so the call carries on
                // as if the window were open.
                LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase  " + ex2.Message, LogMode.Error, SourceThread.Player);
            }

            WebApiFileTransferServices downloader = null;
            try
            {
                var config = downloadConfig.Clone();
                downloader = new WebApiFileTransferServices(config, systemConfig.LicenceKey, SourceThread.Player);

                // Creates, in order, storageRoot/DIRECTORY_DATABASE, its per-channel subfolder
                // named by the channel index, and the check subfolder inside that; the downloads
                // below write into the check folder, so these folders must exist first.
                var databasePath = Path.Combine(storageRoot, GLOBAL.DIRECTORY_DATABASE);
                if (!Directory.Exists(databasePath))
                {
                    Directory.CreateDirectory(databasePath);
                }

                databasePath = Path.Combine(databasePath, channelConfig.Index.ToString());
                if (!Directory.Exists(databasePath))
                {
                    Directory.CreateDirectory(databasePath);
                }

                var checkPath = Path.Combine(databasePath, GLOBAL.DIRECTORY_CHECK_DATABASE);
                if (!Directory.Exists(checkPath))
                {
                    Directory.CreateDirectory(checkPath);
                }

                // localstorage is the live database, localCheckStorage is a scratch copy used only
                // for comparison, and localCheckStorageFinal is the checked copy that is
                // downloaded and later copied over the live file.
                var localstorage = Path.Combine(databasePath, GLOBAL.FILE_PLAYER_DATABASE);
                var localCheckStorage = Path.Combine(checkPath, GLOBAL.FILE_PLAYER_DATABASE_TMP);
                var localCheckStorageFinal = Path.Combine(checkPath, GLOBAL.FILE_PLAYER_DATABASE);

                // commitOverWrite decides whether the live file is replaced at the end;
                // forceCommit decides whether a new database is downloaded first.
                var commitOverWrite = false;
                var forceCommit = false;
                var playerClient = new WebApiClientPlayer(downloadConfig.Clone(), SourceThread.Player);
                try
                {
                    try
                    {
                        // A null zone list ends the call with false before any property has been
                        // changed.
                        var zones = playerClient.GetPlayerZones(systemConfig.LicenceKey);
                        if (zones == null)
                        {
                            LogWriter.WriteLine("GetPlayerZones Failed.", LogMode.Warning, SourceThread.Player);
                            return false;
                        }

                        // The zone list is indexed from zero while the channel index starts at
                        // one, so channel 1 reads zones[0]; a channel index past the end of the
                        // list, or a value that cannot be converted, lands in the catch below and
                        // returns false.
                        this.UpdateDatabase = Convert.ToDateTime(zones[channelConfig.Index-1].LastUpdated).ToUniversalTime();
                        this.GroupId = Convert.ToInt32(zones[channelConfig.Index-1].ChannelGroupId);
                        this.ChannelImageLocation = Convert.ToString(zones[channelConfig.Index-1].ZoneImageLocation);
                        this.ChannelId = Convert.ToInt32(zones[channelConfig.Index-1].ZoneId);
                        this.ZoneName = Convert.ToString(zones[channelConfig.Index-1].ZoneName);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(channelConfig.Index, ex.Message, LogMode.Error, SourceThread.Player);
                        return false;
                    }
                }
                finally
                {
                    playerClient = null;
                }

                // A server group id of zero or less falls back to the group configured for the
                // channel.
                if (this.GroupId <= 0)
                {
                    this.GroupId = Convert.ToInt32(channelConfig.ChannelGroupId);
                }

                // Something fundamental has look badly wrong,
                // So lets just abort
                if (this.GroupId <= 0)
                {
                    LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Invalid GroupId", LogMode.Error,
                        SourceThread.Player);
                    return false;
                }

                // Any of three conditions forces a download: the caller asked for one, the
                // server's last-updated time differs from the configured one, or the group id in
                // use differs from the configured group.
                if (forceDownload)
                {
                    forceCommit = true;
                }

                //
                // We need to compare this against the server database version number here ...
                // Don't re-download
                //
                if (this.UpdateDatabase.ToString("yyyyMMddHHmmss") !=
                    Convert.ToDateTime(channelConfig.LastUpdated, new CultureInfo("en-GB")).ToString("yyyyMMddHHmmss"))
                {
                    // Reached when the two times differ at one-second resolution, because both are
                    // compared as yyyyMMddHHmmss strings; the configured time is parsed with en-GB
                    // rules, so its day comes before its month.
                    forceCommit = true;
                }

                if (channelConfig.ChannelGroupId.ToString() != this.GroupId.ToString())
                {
                    forceCommit = true;
                }

                try
                {
                    // The old checksum file is deleted before a new one is fetched, so a checksum
                    // left from an earlier run is not reused; this is the same path that is later
                    // tested as localCheckStorageFinal plus the md5 extension.
                    var md5Sumfile = Path.Combine(checkPath, GLOBAL.FILE_PLAYER_DATABASE + GLOBAL.FILE_EXTENSION_MD5);
                    if (File.Exists(md5Sumfile))
                    {
                        File.Delete(md5Sumfile);
                    }

                    // The checksum is fetched from DIRECTORY_SERVER_GROUPS/<group id>/ into the
                    // check folder. A non-zero result is only logged, and the steps below then run
                    // without a checksum file, whereas an exception ends the call with false.
                    if (downloader.DownloadFile(
                        GLOBAL.DIRECTORY_SERVER_GROUPS + @"/" + this.GroupId + "/" + GLOBAL.FILE_PLAYER_DATABASE + GLOBAL.FILE_EXTENSION_MD5,
                        checkPath, string.Empty, 0, false, string.Empty) == 0)
                    {
                        LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloaded Database Checksum Ok",
                            LogMode.Information, SourceThread.Player);
                    }
                    else
                    {
                        LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloaded Database Checksum Failed",
                            LogMode.Error, SourceThread.Player);
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloading Channel Checksum Failed: " + ex.Message,
                        LogMode.Error, SourceThread.Player);
                    return false;
                }

                try
                {
                    //
                    // Validate the current local database, remove the old check file.
                    //
                    if (File.Exists(localCheckStorage))
                    {
                        File.Delete(localCheckStorage);
                    }

                    // A missing live file or a missing check copy forces a download; both checks
                    // run, and each can set forceCommit.
                    if (!File.Exists(localstorage))
                    {
                        LogWriter.WriteLine(channelConfig.Index,
                            "DownloadDatabase Missing Database, Download Forced", LogMode.Warning, SourceThread.Player);
                        forceCommit = true;
                    }

                    if (!File.Exists(localCheckStorageFinal))
                    {
                        LogWriter.WriteLine(channelConfig.Index,
                            "DownloadDatabase Missing Check Database, Download Forced", LogMode.Warning, SourceThread.Player);
                        forceCommit = true;
                    }
                    else
                    {
                        // When the check copy passes Md5Sum.VerifyMd5File, the live file is copied
                        // to the scratch path and compared with the check copy. A mismatch sets
                        // commitOverWrite, so the live file is restored from the check copy
                        // without a new download unless forceCommit is also set.
                        if (Md5Sum.VerifyMd5File(localCheckStorageFinal))
                        {
                            LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Validated Check Database Ok", LogMode.Information,
                                SourceThread.Player);

                            File.Copy(localstorage, localCheckStorage, true);
                            if (Md5Sum.VerifyMd5Files(localCheckStorageFinal, localCheckStorage))
                            {
                                LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Validated Check Database against Final Database Ok",
                                    LogMode.Information, SourceThread.Player);
                            }
                            else
                            {
                                LogWriter.WriteLine(channelConfig.Index,
                                    "DownloadDatabase Invalidated Check Database against Final Database, Checksum Failed, Commit Forced",
                                    LogMode.Warning, SourceThread.Player);
                                commitOverWrite = true;
                            }

                            // The scratch copy is needed only for that comparison and is removed
                            // afterwards.
                            if (File.Exists(localCheckStorage))
                            {
                                File.Delete(localCheckStorage);
                            }
                        }
                        else
                        {
                            LogWriter.WriteLine(channelConfig.Index,
                                "DownloadDatabase Invalidated Check Database, Checksum Failed, Download Forced", LogMode.Warning,
                                SourceThread.Player);
                            // A check copy that fails verification is replaced by a fresh
                            // download.
                            forceCommit = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors here are logged, and the run continues with whatever flags had been
                    // set before the failure.
                    LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase There was a problem validating the existing database files: " +
                                                 ex.Message, LogMode.Error, SourceThread.Player);
                }

                try
                {
                    if (forceCommit)
                    {
                        // This is the same path as localCheckStorageFinal; deleting it first keeps
                        // an older check copy from being left in place.
                        var fileLocalStorage = Path.Combine(checkPath, GLOBAL.FILE_PLAYER_DATABASE);
                        if (File.Exists(fileLocalStorage))
                        {
                            File.Delete(fileLocalStorage);
                        }

                        // A non-zero result ends the call with false and leaves the live database
                        // as it was.
                        if (downloader.DownloadFile(
                            GLOBAL.DIRECTORY_SERVER_GROUPS + @"/" + this.GroupId + "/" + GLOBAL.FILE_PLAYER_DATABASE,
                            checkPath, string.Empty, 0, false, string.Empty) == 0)
                        {
                            LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloaded Database Ok",
                                LogMode.Information, SourceThread.Player);
                        }
                        else
                        {
                            LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloaded Database failed",
                                LogMode.Error, SourceThread.Player);
                            return false;
                        }

                        // File downloaded, so lets check the md5 if possible
                        if (File.Exists(localCheckStorageFinal + GLOBAL.FILE_EXTENSION_MD5) == false)
                        {
                            LogWriter.WriteLine(channelConfig.Index,
                                "DownloadDatabase Database downloaded but no md5 file found, commiting anyway.",
                                LogMode.Information, SourceThread.Player);
                            commitOverWrite = true;
                        }
                        else
                        {
                            if (Md5Sum.VerifyMd5File(localCheckStorageFinal))
                            {
                                LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Validated Database Ok", LogMode.Information,
                                    SourceThread.Player);
                                commitOverWrite = true;
                            }
                            else
                            {
                                LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Invalidated Database, Commit Aborted",
                                    LogMode.Warning, SourceThread.Player);
                                commitOverWrite = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception here is logged, and the commit below still runs if
                    // commitOverWrite was already set.
                    LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloading Database Failed: " + ex.Message, LogMode.Error,
                        SourceThread.Player);
                }

                // The live file is replaced by deleting it and then copying the check copy over
                // it; File.Delete does nothing when the file is absent, as on a first run, and an
                // exception in either step reaches the outer catch and returns false.
                if (commitOverWrite)
                {
                    File.Delete(localstorage);
                    File.Copy(localCheckStorageFinal, localstorage, true);

                    try
                    {
                        if (string.IsNullOrEmpty(this.ChannelImageLocation) == false)
                        {
                            // Image paths are built under systemConfig.ApplicationPath, not under
                            // storageRoot. The download is expected to land under the image's own
                            // file name and is then moved to FILE_ZONE_IMAGE, replacing any
                            // earlier image.
                            var checkImageFile = Path.Combine(systemConfig.ApplicationPath, GLOBAL.DIRECTORY_DATABASE, channelConfig.Index.ToString(),
                                Path.GetFileName(this.ChannelImageLocation));
                            var downloadFolder = Path.Combine(systemConfig.ApplicationPath, GLOBAL.DIRECTORY_DATABASE, channelConfig.Index.ToString());
                            var destFile = Path.Combine(systemConfig.ApplicationPath, GLOBAL.DIRECTORY_DATABASE, channelConfig.Index.ToString(),
                                GLOBAL.FILE_ZONE_IMAGE);

                            // Backslashes in the stored location become forward slashes in the
                            // server path, so a location of zones\a.png is requested as
                            // DIRECTORY_SERVER_CONTENT/zones/a.png.
                            var URI = GLOBAL.DIRECTORY_SERVER_CONTENT + "/" + this.ChannelImageLocation.Replace('\\', '/');

                            // Deleting an old file of that name first ensures that File.Move reads
                            // the newly downloaded image.
                            if (File.Exists(checkImageFile))
                            {
                                File.Delete(checkImageFile);
                            }

                            if (downloader.DownloadFile(URI, downloadFolder, string.Empty, 0, false, string.Empty) == 0)
                            {
                                if (File.Exists(destFile))
                                {
                                    File.Delete(destFile);
                                }

                                // File.Move throws when its source is absent; that exception, like
                                // any other image failure, is only logged.
                                File.Move(checkImageFile, destFile);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloading Image Failed, Continue: " + ex.Message,
                            LogMode.Error, SourceThread.Player);
                    }
                    
                    // The call reports success whenever the database was committed, whether or not
                    // the image step worked.
                    LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloading Database OK.", LogMode.Information, SourceThread.Player);
                    return true;
                }

                // Reached when nothing set commitOverWrite, including when a forced download
                // failed verification.
                LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloading Database No Changes Required.", LogMode.Information,
                    SourceThread.Player);
                return false;
            }
            catch (Exception ex)
            {
                // Covers failures outside the inner handlers, such as folder creation or the
                // commit copy.
                LogWriter.WriteLine(channelConfig.Index, "DownloadDatabase Downloading Database Failed: " + ex.Message, LogMode.Error,
                    SourceThread.Player);
                return false;
            }
            finally
            {
                downloader = null;
                
            }
        }

        /// <summary>
        /// Returns true when the file at DatabasePath is absent, or was zero bytes long and has
        /// been deleted. It returns false when a non-empty file exists or an error occurs: for
        /// example, a 0-byte file is removed and reported as true, while a 2 KB file is left in
        /// place and reported as false.
        /// </summary>
        public bool Check0KDatabase(string rootPath, int channelIndex)
        {
            try
            {
                var databasePath = this.DatabasePath(rootPath, channelIndex);
                if (File.Exists(databasePath))
                {
                    var fileBeingBuilt = new FileInfo(databasePath);
                    if (fileBeingBuilt.Length == 0)
                    {
                        fileBeingBuilt.Delete();
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, ex.ToString(), LogMode.Error, SourceThread.Player);
                return false;
            }
        }
    }
}
