namespace BackEnd.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using BackEnd.Tests.Support;
    using com.torrino.common;
    using com.torrino.config;
    using com.torrino.dlp;
    using com.torrino.player;
    using com.torrino.web;
    using Xunit;

    // Settings files and server-pushed settings.
    public class SettingsTests
    {
        [Fact]
        public void GeneralAndDownloadSettings_WrittenAndReadBack_ProxyPasswordStoredEncrypted()
        {
            using (var root = new TempRoot())
            {
                // These writes go to the shared DLP.GeneralSettings instance and persist into
                // later tests in the same process.
                DLP.GeneralSettings.HttpPort = "8123";
                DLP.GeneralSettings.VerboseLogging = true;
                Assert.True(DLP.GeneralSettings.Write(root.Path));

                var download = DLP.DownloaderSettings;
                download.ProxyPassword = "pa55-word";
                download.AlternateUrl = "http://127.0.0.1:8999/";
                download.WebServiceMode = WebClientMode.HttpRequest;
                download.DiskSpaceThreshold = 90;
                Assert.True(download.Write(root.Path));
                // The file must not hold the password in plain text, yet reading it back must
                // return the original.
                Assert.DoesNotContain("pa55-word", File.ReadAllText(Path.Combine(root.Path, GLOBAL.SETTINGS_DIR, "Download" + GLOBAL.SETTING_FILE_EXTENSION)));

                var general = new GeneralSettings(root.Path);
                Assert.Equal("8123", general.HttpPort);
                Assert.True(general.VerboseLogging);

                var read = new DownloadSettings(root.Path);
                Assert.Equal("pa55-word", read.ProxyPassword);
                Assert.Equal("http://127.0.0.1:8999/", read.AlternateUrl);
                Assert.Equal(WebClientMode.HttpRequest, read.WebServiceMode);
                Assert.Equal(90, read.DiskSpaceThreshold);
            }
        }

        [Fact]
        public void ChannelSettings_SetZoneThenWrite_ReadBackByIndex()
        {
            using (var root = new TempRoot())
            {
                var zone = new Zone { ZoneId = 7, ZoneName = "Bar", ChannelGroupId = 3, HasAudio = true, HasVideo = true, LastUpdated = new DateTime(2024, 5, 6, 7, 8, 9) };
                var channel = new PlayerSettings(2, root.Path);
                channel.SetZone(zone);
                // SetZone alone marks the settings as needing a save.
                Assert.True(channel.SaveRequired);
                channel.ArtistCollisionDepth = 5;
                Assert.True(channel.Write(2));

                var read = new PlayerSettings(2, root.Path);
                Assert.Equal(7, read.ZoneId);
                Assert.Equal("Bar", read.ZoneName);
                Assert.Equal(3, read.ChannelGroupId);
                Assert.True(read.HasAudio && read.HasVideo);
                Assert.Equal(zone.LastUpdated, read.LastUpdated);
                Assert.Equal(5, read.ArtistCollisionDepth);
                // Each index has its own file, so channel 2's zone must not leak into channel 1.
                Assert.NotEqual("Bar", new PlayerSettings(1, root.Path).ZoneName);
            }
        }

        [Fact]
        public void DownloadConfig_AppliesServerRows_SkipsReadOnly_HonoursChannelNumbers()
        {
            // Saved so the finally block can restore the list other tests rely on.
            var players = DLP.Player;
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                try
                {
                    var first = new SharedPlayerChannel(new PlayerSettings(1, root.Path));
                    var second = new SharedPlayerChannel(new PlayerSettings(2, root.Path));
                    DLP.Player = new List<SharedPlayerChannel> { null, first, second };
                    int firstCollision = first.Settings.ArtistCollisionDepth;
                    string port = DLP.GeneralSettings.HttpPort;
                    // No rows from the server is a failure.
                    Assert.False(DLP.DownloadConfig(api.Settings));
                    // Row by row: ChannelNo 2 changes only the second channel, and ChannelNo 0
                    // lands on the first. The ReadOnly "remoteport" leaves HttpPort alone, and the
                    // unknown name is ignored. A downloadquota of 250 becomes 250,000,000 bytes.
                    // The C# literal yields JSON "HH:mm\\nddd", which decodes to the text
                    // HH:mm\nddd, a backslash then n, and that is applied as a real newline.
                    api.Put("v1/player//setting", "[" +
                        "{\"Name\":\"artistcollision\",\"Value\":\"" + (firstCollision + 4) + "\",\"ReadOnly\":false,\"ChannelNo\":2}," +
                        "{\"Name\":\"mastervolume\",\"Value\":\"55\",\"ReadOnly\":false,\"ChannelNo\":0}," +
                        "{\"Name\":\"remoteport\",\"Value\":\"9999\",\"ReadOnly\":true,\"ChannelNo\":0}," +
                        "{\"Name\":\"nosuchsetting\",\"Value\":\"1\",\"ReadOnly\":false,\"ChannelNo\":0}," +
                        "{\"Name\":\"downloadquota\",\"Value\":\"250\",\"ReadOnly\":false,\"ChannelNo\":0}," +
                        "{\"Name\":\"videodatetimeformat\",\"Value\":\"HH:mm\\\\nddd\",\"ReadOnly\":false,\"ChannelNo\":1}]");

                    Assert.True(DLP.DownloadConfig(api.Settings));

                    Assert.Equal(firstCollision + 4, second.Settings.ArtistCollisionDepth);
                    Assert.Equal(firstCollision, first.Settings.ArtistCollisionDepth);
                    Assert.Equal(55, first.Settings.MasterVolume);
                    Assert.Equal(port, DLP.GeneralSettings.HttpPort);
                    Assert.Equal(250000000L, DLP.DownloaderSettings.DownloadQuotaInBytes);
                    Assert.Equal("HH:mm\nddd", first.Settings.DisplayClockFormat);

                    // The same rows again change nothing.
                    Assert.False(DLP.DownloadConfig(api.Settings));
                }
                finally
                {
                    DLP.Player = players;
                }
            }
        }
    }
}
