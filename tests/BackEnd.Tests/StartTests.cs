using System.IO;
using System.Linq;
using com.torrino.common;
using com.torrino.dlp;
using net.zendera.dlp;
using BackEnd.Tests.Support;
using Xunit;

namespace BackEnd.Tests
{
    public class StartTests
    {
        [Fact]
        public void ServiceWithoutLicenceKeyStopsAtTheCheckAfterCreatingItsFolders()
        {
            using (var root = new TempRoot())
            {
                // Both folders are removed so the test proves that Start recreates them before the
                // licence check.
                Directory.Delete(DLP.GeneralSettings.MediaPath, true);
                Directory.Delete(Path.Combine(root.Path, GLOBAL.SETTINGS_DIR), true);
                // A fresh log, so the asserts below see only this run's messages.
                LogWriter.PlayerLogs = new LogFile(5000);
                var service = new NativeService();
                try
                {
                    Assert.True(string.IsNullOrEmpty(DLP.GeneralSettings.LicenceKey));

                    // Start returns false without a licence key, yet the service stays running.
                    // Only slot 0 exists in the player list, and no downloader is created.
                    Assert.False(service.Start());

                    Assert.True(service.IsRunning);
                    Assert.True(Directory.Exists(DLP.GeneralSettings.MediaPath));
                    Assert.True(File.Exists(Path.Combine(root.Path, GLOBAL.SETTINGS_DIR, GLOBAL.SETTINGS_CHANNEL_FILE_NAME + 1 + GLOBAL.SETTING_FILE_EXTENSION)));
                    Assert.Equal(new SharedPlayerChannel[] { null }, DLP.Player);
                    Assert.Null(DLP.Downloader);
                    Assert.Contains(LogWriter.PlayerLogs.Items, l => l.Message.StartsWith("Starting Application."));
                    Assert.Contains(LogWriter.PlayerLogs.Items, l => l.Message.StartsWith("No licence key"));
                    Assert.DoesNotContain(LogWriter.PlayerLogs.Items, l => l.Message.StartsWith("Channels Started"));
                }
                finally
                {
                    // Stop and reset even on failure, so later tests don't inherit a running
                    // service or its player list.
                    service.Stop();
                    DLP.Player = null;
                }
            }
        }
    }
}
