/*
 * Event payload for downloader progress: a message, two progress counters, daemon status, file
 * counts, bytes left, estimated time and a preformatted speed string.
 */
using System;

namespace com.torrino.downloader
{
    public class DownloaderEventArgs : EventArgs
    {
        /// <summary>
        /// StorageUsed is not set here and stays 0 until assigned separately.
        /// </summary>
        public DownloaderEventArgs(string message, int major, int minor, DownloadDaemonStatus status, int remaining, int estimatedtime, int total, long bytesremaining, string speed)
        {
            this.Message = message;
            this.ProgressMajor = major;
            this.ProgressMinor = minor;
            this.Status = status;
            this.FilesRemaining = remaining;
            this.TimeRemaining = estimatedtime;
            this.Total = total;
            this.BytesRemaining = bytesremaining;
            this.Speed = speed;
        }

        public string Message { get; set; }

        public int ProgressMajor { get; set; }

        public int ProgressMinor { get; set; }

        public DownloadDaemonStatus Status { get; set; }

        public string Speed { get; set; }

        public int TimeRemaining { get; set; }

        public int FilesRemaining { get; set; }

        public int Total { get; set; }

        public long BytesRemaining { get; set; }

        public long StorageUsed { get; set; }

        /// <summary>
        /// Lists every property except StorageUsed, in a fixed bracketed form for logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[DownloaderEventArgs: Message={0}, ProgressMajor={1}, ProgressMinor={2}, Status={3}, Speed={4}, TimeRemaining={5}, FilesRemaining={6}, Total={7}, BytesRemaining={8}]", Message, ProgressMajor, ProgressMinor, Status, Speed, TimeRemaining, FilesRemaining, Total, BytesRemaining);
        }
    }
}
