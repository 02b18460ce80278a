namespace BackEnd.Tests
{
    using System.Windows.Forms;
    using BackEnd.Tests.Support;
    using com.torrino.common;
    using com.torrino.player;
    using com.torrino.server;
    using net.zendera.windows;
    using Xunit;

    public class LogWriterTests
    {
        // The channel's play lines (SourceThread.User) are read by the log view (fields 0, 5, 6);
        // the log requests filter the shared log file by source.
        [Fact]
        public void LogLines_AreReadByTheLogViewAndTheLogRequests()
        {
            using (var root = new TempRoot())
            {
                LogWriter.ExtraLoggingPath = root.Path + GLOBAL.DIRECTORY_LOGS + "/";
                LogWriter.ExtraLoggingFile = "player.log";
                var played = new PlayItem { Artist = "Artist A", Title = "Song A1", FileName = "track1.mp3", DurationInSeconds = 180 };
                LogWriter.WriteLine(1, played.ToPlayBackLog(ProfileType.Music), LogMode.Information, SourceThread.User);
                LogWriter.WriteLine(1, "checked in", LogMode.Information, SourceThread.Server);

                using (var view = new ListView())
                {
                    new ListViewDataAdapter(root.Path).LoadLogView(1, view, root.Path);
                    Assert.Single(view.Items);
                    Assert.Equal("Artist A", view.Items[0].SubItems[1].Text);
                    Assert.Equal("Song A1", view.Items[0].SubItems[2].Text);
                }

                var serverLog = PlayerEventHandler.OnSubmitServerLogs(1, 10);
                Assert.EndsWith("checked in", serverLog);
                Assert.DoesNotContain("Song A1", serverLog);
            }
        }
    }
}
