/*
 * Decides whether the current local day and hour fall inside a download window given as text, and
 * allows the download when the check throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using com.torrino.common;

namespace com.torrino.downloader
{
    public static class DownloadHelper
    {
        /// <summary>
        /// Both tests are ordinal substring searches. The day test looks for the lowercase en-GB
        /// three-letter day name, and the hour test for the two-digit 24-hour hour. On a Tuesday at
        /// 09:xx, "mon,tue" with "08,09,10" gives true. An empty days or time string means no
        /// restriction.
        /// </summary>
        public static bool DownloadTimeReady(string validdays, string validtime)
        {
            try
            {
                if (string.IsNullOrEmpty(validdays))
                {
                    return true;
                }

                if (string.IsNullOrEmpty(validtime))
                {
                    return true;
                }

                if (validdays.ToLower().IndexOf(DateTime.Now.ToString("ddd", new CultureInfo("en-GB")).ToLower(), StringComparison.Ordinal) != -1)
                {
                    if (validtime.ToLower().IndexOf(DateTime.Now.ToString("HH", new CultureInfo("en-GB")), StringComparison.Ordinal) != -1)
                    {
                        return true;
                    }
                }

                return false; 
            }
            catch (Exception we)
            {
                // After logging the error, the download is allowed.
                LogWriter.WriteLine("DownloadTimeReady " + we, LogMode.Error, SourceThread.Downloader);
                return true;
            }
        }
    } 
}
