/*
 * Runs the downloader as a hidden child process and turns its outcome into a DownloadResult. A
 * download counts as done only when the program exits with code 0 and leaves a non-empty part
 * file. The finally block deletes any part file left behind, and exceptions inside the try are
 * logged and returned rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using com.torrino.common;

namespace com.torrino.web
{
    /// <summary>
    /// Downloads one file with the configured external program (curl, or wget): the configured
    /// arguments come first, then quiet mode, the output file and the URL. The file is written to
    /// the temp folder as name.part and moved to the destination when the program succeeds.
    /// </summary>
    public static class ExternalDownloader
    {
        /// <summary>
        /// 60000 ms times 60 is 3,600,000 ms, so a download may run for one hour before its process
        /// is killed.
        /// </summary>
        private const int MaximumWaitInMilliseconds = 60000 * 60;
        private const string ExtensionPart = ".part";

        public static DownloadResult DownloadFile(string sourceFileUrl, string sourceFileName, string destinationFolder, string destinationFileName,
            string wgetApp, string wgetArgs, string tempFolder, long destinationBytes)
        {
            if (string.IsNullOrEmpty(destinationFolder) || string.IsNullOrEmpty(destinationFileName))
                return DownloadResult.DestinationNullOrEmpty;

            // With no temp folder the part file sits beside the target: folder C:\d and name a.mp3
            // give C:\d\a.mp3.part.
            string tempFile = Path.Combine(string.IsNullOrEmpty(tempFolder) ? destinationFolder : tempFolder, destinationFileName + ExtensionPart);
            string destinationFile = Path.Combine(destinationFolder, destinationFileName);
            // Only the file name counts, case-insensitively: C:\tools\WGET.exe gets the wget
            // options, and any other program gets the curl options.
            bool wget = Path.GetFileNameWithoutExtension(wgetApp).StartsWith("wget", StringComparison.OrdinalIgnoreCase);
            try
            {
                // URL and file name are joined as plain text, so the URL must end with its
                // separator; a malformed result throws and is caught below.
                string url = new Uri(sourceFileUrl + sourceFileName).AbsoluteUri;
                ProcessStartInfo pInfo = new ProcessStartInfo
                {
                    FileName = wgetApp,
                    Arguments = wgetArgs + (wget ? " -q -O " : " -s -f -o ") + "\"" + tempFile + "\" \"" + url + "\"",
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };

                LogWriter.WriteLine("External download " + pInfo.FileName + " " + url, LogMode.Verbose, SourceThread.Downloader);
                using (Process p = Process.Start(pInfo))
                {
                    if (p == null)
                        return DownloadResult.ExternalDownloaderFailed;

                    if (!p.WaitForExit(MaximumWaitInMilliseconds))
                    {
                        p.Kill();
                        return DownloadResult.EternalDownloaderTimeOut;
                    }

                    // Server errors end up here too: curl gets -f, and wget exits non-zero on an
                    // HTTP error.
                    if (p.ExitCode != 0)
                    {
                        LogWriter.WriteLine("External downloader exit code " + p.ExitCode + " " + url, LogMode.Error, SourceThread.Downloader);
                        return DownloadResult.ExternalDownloaderExitCodeInvalid;
                    }
                }

                // A missing or empty part file counts as a failed download even after exit code 0.
                if (!File.Exists(tempFile) || new FileInfo(tempFile).Length == 0)
                    return DownloadResult.ExternalDownloaderFailed;

                // File.Move throws when the destination exists, so an older copy is deleted first.
                if (File.Exists(destinationFile))
                    File.Delete(destinationFile);
                File.Move(tempFile, destinationFile);
                return DownloadResult.DownloadOk;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("External downloader " + ex.Message, LogMode.Error, SourceThread.Downloader);
                return DownloadResult.ExternalDownloaderException;
            }
            finally
            {
                // Runs on every return, including those inside the using block; after a successful
                // move the part file is already gone.
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
            }
        }
    }
}
