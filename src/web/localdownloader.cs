/*
 * Fetches one file over HTTP with WebClient, or hands it to an external downloader program, and
 * saves it under a destination folder. The settings overload fills in the temp path, splits the
 * URL into base and file name, and passes credentials to the full overload. The full overload sets
 * credentials and an optional proxy through DownloadProxy, reads the whole response into memory,
 * and writes it to a ".part" file, optionally in throttled chunks. It then renames that file over
 * the destination. Speed and EndTicks are left on the instance for the caller to read after the
 * call.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

using com.torrino.common;
using File = System.IO.File;

namespace com.torrino.web
{

    public static class DownloadProxy
    {
        /// <summary>
        /// Returns null when no proxy server is given, which leaves WebClient's default proxy in
        /// use. Credentials are attached only when a proxy user name is given.
        /// </summary>
        public static WebProxy SetupProxy(string proxyUser, string proxyPassword, string proxyServer)
        {
            //Create a proxy if required
            if (!string.IsNullOrEmpty(proxyServer))
            {
                NetworkCredential proxyUsr = null;
                if (!string.IsNullOrEmpty(proxyUser))
                {
                    proxyUsr = new NetworkCredential(proxyUser, proxyPassword);
                }
                var proxy = new WebProxy(proxyServer);
                if (proxyUsr != null)
                    proxy.Credentials = proxyUsr;

                return proxy;
            }
            return null;
        }
    }

    public class DownloadFile : IDisposable
    {
        private const string ExtensionPart = ".part";
        private const string DownloadFilename = "ZendeRa";
        /// <summary>
        /// Downloads of this many bytes or fewer leave Speed unchanged, because timings of small
        /// transfers are too coarse.
        /// </summary>
        private const int MinSpeedLength = 500000;
        public string Message { get; } = "";

        public DownloadStatus Status { get; set; } = DownloadStatus.Running;

        public DownloadFile()
        {
            WebClientDownload = new WebClient();
        }

        public void Dispose()
        {
            WebClientDownload?.Dispose();
        }

        public WebClient WebClientDownload { get; private set; }
        public double Speed { get; set; }
        public long EndTicks { get; set; }

        /// <summary>
        /// The URL is split at its last "/" into base and file name, and that name is also used for
        /// the saved file. The proxy credential is always built, even from null fields. Throttling
        /// and redirect are turned off by passing 0, 0 and an empty string.
        /// </summary>
        public DownloadResult FromWebServer(WebApiClientConnectionSettings settings, string sourceFileUrl, string destinationFolder, long destinationBytes)
        {
            if (string.IsNullOrEmpty(settings.ExternalDownloadTempPath))
            {
                settings.ExternalDownloadTempPath = Path.Combine(settings.ApplicationPath, GLOBAL.DIRECTORY_DOWNLOADS);
                if (!settings.ExternalDownloadTempPath.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal))
                    settings.ExternalDownloadTempPath += GLOBAL.DIRECTORY_SEPERATOR;
            }
            return FromWebServer(sourceFileUrl.Substring(0, sourceFileUrl.LastIndexOf('/')), Path.GetFileName(sourceFileUrl),
                                    destinationFolder, Path.GetFileName(sourceFileUrl), new NetworkCredential(settings.Username, settings.Password),
                                    new NetworkCredential(settings.ProxyUser, settings.ProxyPassword), settings.ProxyServer, 0, 0, string.Empty, settings.ExternalDownloaderApp,
                                    settings.ExternalDownloaderArgs, settings.ExternalDownloadTempPath, destinationBytes);
        }

        public DownloadResult FromWebServer(string sourceFileUrl, string sourceFileName, string destinationFolder, string destinationFileName,
            NetworkCredential webServerUser, NetworkCredential proxyServerUser, string proxyServer, int writeSpeedInBytes, int sleepBetweenWritesInMilliseconds, string reDirectFileOutput, 
            string wgetApp, string wgetArgs, string tempFolder, long destinationBytes)
        {
            sourceFileUrl = sourceFileUrl.Replace('\\', '/');
            destinationFolder = destinationFolder.Replace('\\', '/');
            sourceFileName = sourceFileName.Replace('\\', '/');
            if (!sourceFileUrl.EndsWith("/", StringComparison.Ordinal))
                sourceFileUrl += "/";
            if (!destinationFolder.EndsWith("/", StringComparison.Ordinal))
                destinationFolder += "/";
            try
            {
                // When an external program is configured, it does the whole job and WebClient is
                // not used. Any exception from it becomes DownloadFailed.
                if (!string.IsNullOrEmpty(wgetApp))
                    return ExternalDownloader.DownloadFile(sourceFileUrl, sourceFileName, destinationFolder, destinationFileName, wgetApp, wgetArgs, tempFolder, destinationBytes);
            }
            catch
            {
                return DownloadResult.DownloadFailed;
            }

            if(WebClientDownload == null)
                WebClientDownload = new WebClient();
            if (webServerUser != null)
                WebClientDownload.Credentials = webServerUser;

            Uri tempUri;
            if (reDirectFileOutput == "")
                tempUri = new Uri(sourceFileUrl + sourceFileName);
            else
                tempUri = new Uri(reDirectFileOutput);

            FileStream ww = null;

            FileInfo fiDestinationFile;
            try
            {
                // The read-only attribute is cleared on an existing destination so the later
                // delete and rename can replace it. Errors here are only printed.
                if(File.Exists(destinationFolder + destinationFileName))
                {
                    fiDestinationFile = new FileInfo(destinationFolder + destinationFileName);
                    // Clears the read-only attribute whenever it is set.
                    if ((fiDestinationFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        fiDestinationFile.Attributes &= ~FileAttributes.ReadOnly;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            // A proxy is set only when both the credential and the server are present. Failure to
            // build it returns ProxyFailed before any request is made.
            if (proxyServerUser != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(proxyServer))
                    {
                        WebClientDownload.Proxy = DownloadProxy.SetupProxy(proxyServerUser.UserName, proxyServerUser.Password, proxyServer);
                    }
                }
                catch(Exception pEx)
                {
                    Console.WriteLine(pEx.Message);
                    return DownloadResult.ProxyFailed;
                }
            }
            
            byte[] fileBin = null;
            try
            {
                var downloadStartDateTime = DateTime.Now;
                long downloadStart = downloadStartDateTime.Ticks;

                // DownloadData holds the entire file in memory, so memory use grows with file
                // size.
                fileBin = WebClientDownload.DownloadData(tempUri);

                downloadStartDateTime = DateTime.Now;
                long downloadEnded = downloadStartDateTime.Ticks;
                try
                {
                    // There are 10,000,000 ticks per second. Speed uses GetUpperBound(0), which is
                    // the length minus one, and falls back to 10 when the elapsed time rounds to
                    // zero.
                    EndTicks = downloadEnded - downloadStart;
                    var timeInSeconds = (downloadEnded - downloadStart) / (10000000.0);
                    if (fileBin.Length > MinSpeedLength)
                    {
                        if(timeInSeconds != 0)
                            Speed = fileBin.GetUpperBound(0) / timeInSeconds;
                        else
                            Speed = 10;
                    }
                }
                catch { }

                try
                {
                    ww = new FileStream(destinationFolder + destinationFileName + ExtensionPart, FileMode.Create);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    return DownloadResult.DestinationFileFailed;
                }

                if (writeSpeedInBytes <= 0)
                {
                    ww.Write(fileBin, 0, fileBin.Length);
                }
                else
                {
                    // Example: 1,050,000 bytes at 500,000 per write. The first write covers
                    // 0–500,000, the loop (i = 1 only) writes 500,000–1,000,000 and sleeps, and
                    // the tail write covers the last 50,000 bytes.
                    if (fileBin.Length > writeSpeedInBytes)
                    {
                        int i = 0, startwrite = 0;
                        ww.Write(fileBin, startwrite, writeSpeedInBytes);
                        for (i = 1; i < fileBin.Length / writeSpeedInBytes; i++)
                        {
                            startwrite = startwrite + writeSpeedInBytes;
                            ww.Write(fileBin, startwrite, writeSpeedInBytes);
                            Thread.Sleep(sleepBetweenWritesInMilliseconds);
                        }
                        //pickup the trail if bytes left over
                        startwrite = startwrite + writeSpeedInBytes;
                        ww.Write(fileBin, startwrite, fileBin.Length - startwrite);
                    }
                    else
                        ww.Write(fileBin, 0, fileBin.Length);
                }
                ww.Close();

                FileInfo fi = new FileInfo(destinationFolder + destinationFileName + ExtensionPart);
                // An empty ".part" file is removed, and the method still reaches DownloadOk with
                // no destination file. CheckFinalFile's existence check then turns this into a
                // failure.
                if (fi.Length <= 0)
                {
                    //Remove bad download
                    try { fi.Delete(); }
                    catch { }
                }
                else
                {
                    if (System.IO.File.Exists(destinationFolder + destinationFileName))
                    {
                        try
                        {
                            System.IO.File.Delete(destinationFolder + destinationFileName);
                        }
                        catch (Exception deleteEx)
                        {
                            Console.WriteLine("DEBUG: FromWebServer() " + deleteEx);
                        }
                    }
                    // Data goes to ".part" first and is renamed only after the write completes, so
                    // a destination file of this name is never half-written by this method.
                    fi.MoveTo(destinationFolder + destinationFileName);
                }
            }
            catch (Exception)
            {
                if (File.Exists(destinationFolder + "\\" + destinationFileName + ExtensionPart))
                    File.Delete(destinationFolder + "\\" + destinationFileName + ExtensionPart);
                return DownloadResult.DownloadFailed;
            }
            finally
            {
                if (ww != null)
                    ww.Dispose();
                tempUri = null;
                fileBin = null;
                ww = null;
            }
            return DownloadResult.DownloadOk;
        }
    }
}
