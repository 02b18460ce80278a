/*
 * Adds disk, device, schedule and artwork options to the inherited connection settings. The
 * constructor also sets defaults for the inherited proxy, alternate URL and timeout members.
 */
namespace com.torrino.config
{
    using com.torrino.drawing;
    using com.torrino.web;

    /// <summary>
    /// Downloader settings on top of the web API connection settings. DownloadSettings reads the
    /// update device, mount point, file system and allowed days/hours with these values as the
    /// fallbacks. The inherited Clone copies every member.
    /// </summary>
    public class DownloadConfiguration : WebApiClientConnectionSettings
    {
        public DownloadConfiguration()
        {
            this.ProxyServer = "";
            this.ProxyPort = "";
            this.ProxyUser = "";
            this.ProxyPassword = "";
            this.ProxyDomain = "";
            this.AlternateUrl = "";
            this.AltPort = "";
            // 30000 ms, thirty seconds.
            this.TimeoutInMilliSeconds = 30000;
            // 20,000,000 bytes, about 19 MiB (20000000 / 1048576).
            this.MaxDirectDownloadSizeBytes = 20000000;
            // Both are percentages: the threshold of 95 sits above the warning level of 85.
            this.DiskSpaceThreshold = 95;
            this.DiskSpaceWarning = 85;
            this.DiskSpaceManagement = "";
            this.DeviceUpdate = "";
            // vfat is the Linux file system type name for FAT volumes.
            this.DeviceFileSystem = "vfat";
            this.DeviceMountPoint = "";
            // Comma-separated lowercase three-letter day names; all seven days are allowed by
            // default.
            this.AllowedDownloadDays = "mon,tue,wed,thu,fri,sat,sun";
            // Two-digit hours from 00 to 23; all 24 are allowed by default.
            this.AllowedDownloadHours = "00,01,02,03,04,05,06,07,08,09,10,11,12,13,14,15,16,17,18,19,20,21,22,23";
            this.ArtworkQuality = ImageQuality.High;
            // 10 tracks. DownloadQuotaInBytes has no default and stays 0.
            this.DownloadMaxTracks = 10;
        }

        public int DiskSpaceThreshold { get; set; }
        public int DiskSpaceWarning { get; set; }
        public string ProxyPort { get; set; }
        public string ProxyDomain { get; set; }
        public string DiskSpaceManagement { get; set; }
        public string DeviceUpdate { get; set; }
        public string DeviceFileSystem { get; set; }
        public string DeviceMountPoint { get; set; }
        public bool DeviceMountedbyOs { get; set; }
        public string AllowedDownloadDays { get; set; }
        public string AllowedDownloadHours { get; set; }
        public bool DownloadArtwork { get; set; }
        public ImageQuality ArtworkQuality { get; set; }
        public bool DynamicDownloads { get; set; }
        public int DownloadOperatingMode { get; set; }
        public int DownloadMaxTracks { get; set; }
        public long DownloadQuotaInBytes { get; set; }
        /// <summary>
        /// A separate flag from ChannelConfiguration.SaveRequired; this class has its own.
        /// </summary>
        public bool SaveRequired { get; set; }
    }
}
