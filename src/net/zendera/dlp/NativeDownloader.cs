/*
 * Hooks the two events of the shared download daemon at construction: a settings change logs a
 * warning and saves settings for index 0, and a downloader change refreshes the disk usage monitor
 * from the application settings.
 */
using com.torrino.video;
using com.torrino.common;
using com.torrino.config;
using com.torrino.server;
using com.torrino.dlp;

namespace net.zendera.dlp
{
    public class NativeDownloader : SharedDownloadDaemon
    {

        public NativeDownloader(DownloadConfiguration appConfig)
            : base(appConfig)
        {
            // enable the events
            this.DownloaderSettingsChangedEvent += new DownloaderSettingsChanged((sender, e) =>
            {
                LogWriter.WriteLine("Saving Native Settings.", LogMode.Warning, SourceThread.Downloader);
                DLP.SaveSettings(0);
            });

            this.DownloaderChangedEvent += new DownloaderChanged((sender, e) =>
            {
                // A null or empty DiskSpaceManagement value skips the monitor entirely, so its
                // earlier warning and threshold levels stay in place.
                if (!string.IsNullOrEmpty(AppSettings.DiskSpaceManagement))
                {
                    DiskUsageMonitor.WarningLevel = AppSettings.DiskSpaceWarning;
                    DiskUsageMonitor.ThresholdLevel = AppSettings.DiskSpaceThreshold;
                    DiskUsageMonitor.GetDiskUsage(AppSettings.DiskSpaceManagement);
                    if (DiskUsageMonitor.Status == com.torrino.device.DiskUsageStatus.Stop) { }
                }
            });
        }
    }
}
