using System;
using System.Collections.Generic;
using System.Linq;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.server;
using com.torrino.web;
using BackEnd.Tests.Support;
using net.zendera.dlp;
using Xunit;

namespace BackEnd.Tests
{
    public class ServerTests : IDisposable
    {
        private const string MessagePath = "v1/player//message";
        /// <summary>
        /// Created per test instance; its path holds the channel's settings and is deleted in
        /// Dispose.
        /// </summary>
        private readonly TempRoot _root = new TempRoot();

        /// <summary>
        /// Runs before each test, so DLP.Player[1] refers to a channel whose settings live under
        /// this test's root.
        /// </summary>
        public ServerTests()
        {
            DLP.GeneralSettings.MachineKey = "00-11-22-33-44-55";
            LoadedChannel.Install(new SharedPlayerChannel(new PlayerSettings(1, _root.Path)));
        }

        public void Dispose()
        {
            DLP.Player = null;
            _root.Dispose();
        }

        /// <summary>
        /// Turns one posted body, a JSON array, back into the messages the player sent.
        /// </summary>
        private static List<PlayerMessage> Messages(string posted)
        {
            return new JavaScriptSerializer().Deserialize<List<PlayerMessage>>(posted);
        }

        /// <summary>
        /// The values become the command's argument list; passing none gives an empty list.
        /// </summary>
        private static PlayerCommand Command(int id, PlayerCommands code, int channel, params string[] values)
        {
            return new PlayerCommand(id, code, values.ToList(), channel);
        }

        /// <summary>
        /// The first check-in is answered with two commands and the second with text that is not a
        /// command list, so the replies to commands 7 and 8 must appear in both the second and
        /// third posts. The licence state the server reports ends as Error while the stored one
        /// stays unchanged.
        /// </summary>
        [Fact]
        public void CheckInRunsTheServersCommandsAndSendsTheirRepliesUntilAccepted()
        {
            using (var api = new ApiStandIn())
            {
                var serializer = new JavaScriptSerializer();
                api.Queue(MessagePath, serializer.Serialize(new List<PlayerCommand>
                {
                    Command(7, PlayerCommands.Volume, 1, "35"),
                    Command(8, PlayerCommands.SubmitPlayerSettings, 0)
                }));
                api.Queue(MessagePath, "not a command list");
                var stored = DLP.GeneralSettings.LicenceStat;
                var server = new NativeServer(DLP.GeneralSettings);
                try
                {
                    server.Start(api.Settings);
                    // Waits for the first post and for the volume command to reach channel 1
                    // before asking for the next check-in.
                    LoadedChannel.Wait(() => api.Posted(MessagePath).Length >= 1 && DLP.Player[1].Settings.MasterVolume == 35, 10);
                    server.RequestCheckIn();
                    LoadedChannel.Wait(() => api.Posted(MessagePath).Length >= 2, 10);
                    server.RequestCheckIn();
                    LoadedChannel.Wait(() => api.Posted(MessagePath).Length >= 3, 10);
                }
                finally
                {
                    server.Stop();
                }

                var posts = api.Posted(MessagePath).Select(Messages).ToList();
                Assert.Contains(posts[0], m => m.Code == PlayerMessages.PlayerVersion);
                Assert.Equal(35, DLP.Player[1].Settings.MasterVolume);
                // Stepping the channel's command check writes the volume into its settings, which
                // a new PlayerSettings then reads back from the same root.
                DLP.Player[1].Step("CheckCommands");
                Assert.Equal(35, new PlayerSettings(1, _root.Path).MasterVolume);
                // Post 0 is the opening report with the player version; posts 1 and 2 both carry
                // the same replies.
                foreach (var replies in posts.Skip(1).Take(2))
                {
                    Assert.Equal(new[] { "7", "8" }, replies.Where(m => m.Code == PlayerMessages.CommandId).Select(m => m.Value));
                    Assert.Contains("licence=", replies.Single(m => m.Code == PlayerMessages.PlayerSettings).Value);
                }
                Assert.Equal(LicenceStatus.Error, server.LicenceStatus);
                Assert.Equal(stored, DLP.GeneralSettings.LicenceStat);
            }
        }

        /// <summary>
        /// "loud" is not a usable volume, so command 1 still gets its id but with an Error reply,
        /// and the volume stays at 100. The licence status command gets NotImplemented and no id,
        /// and the commands after the failure still run.
        /// </summary>
        [Fact]
        public void FailingCommandIsReportedAndTheRestStillRun()
        {
            var stored = DLP.GeneralSettings.LicenceStat;
            var replies = MessageParser.Parse(new List<PlayerCommand>
            {
                Command(1, PlayerCommands.Volume, 1, "loud"),
                Command(2, PlayerCommands.Mute, 1),
                Command(3, PlayerCommands.LicenceStatus, 0, "99"),
                Command(4, PlayerCommands.SubmitPlayerSettings, 0)
            });

            Assert.Equal(new[] { "1", "2", "4" }, replies.Where(m => m.Code == PlayerMessages.CommandId).Select(m => m.Value));
            Assert.Contains("Error Executing Command", replies.Single(m => m.Code == PlayerMessages.Error).Value);
            Assert.Single(replies, m => m.Code == PlayerMessages.NotImplemented);
            Assert.Single(replies, m => m.Code == PlayerMessages.PlayerSettings);
            Assert.Equal(100, DLP.Player[1].Settings.MasterVolume);
            Assert.Equal(stored, DLP.GeneralSettings.LicenceStat);
        }

        /// <summary>
        /// The status reply is built during Parse and still shows the first item, while NowPlaying
        /// moves on only after the channel steps through its commands.
        /// </summary>
        [Fact]
        public void NextAndStatusReachTheLoadedChannelAndTheReplyCarriesItsState()
        {
            using (var channel = ChannelLoop.Open(_root, s => new SharedPlayerChannel(s)))
            {
                LoadedChannel.Install(channel);
                // One playback step gives the channel an item to report before the commands
                // arrive.
                channel.Step("CheckPlayback");
                var first = channel.NowPlaying;

                var replies = MessageParser.Parse(new List<PlayerCommand> { Command(1, PlayerCommands.Next, 1), Command(2, PlayerCommands.Status, 1) });
                channel.Step("CheckCommands");

                Assert.Equal(new[] { "1", "2" }, replies.Where(m => m.Code == PlayerMessages.CommandId).Select(m => m.Value));
                var status = new JavaScriptSerializer().Deserialize<ChannelStatus>(replies.Single(m => m.Code == PlayerMessages.ChannelStatus).Value);
                Assert.Equal("Current", status.Playlist);
                Assert.Equal(first.FileName, status.NowPlaying.FileName);
                Assert.NotEqual(first.FileName, channel.NowPlaying.FileName);
            }
        }

        /// <summary>
        /// The server's events stay linked while the commands are parsed and are unlinked in
        /// finally so later tests start unlinked; the system reply must begin with the OS version
        /// and a line break.
        /// </summary>
        [Fact]
        public void SystemAndNetworkRepliesCarryTheHostsInformation()
        {
            var server = new NativeServer(DLP.GeneralSettings);
            server.LinkEvents();
            try
            {
                var replies = MessageParser.Parse(new List<PlayerCommand>
                {
                    Command(1, PlayerCommands.SubmitSystemInformation, 0),
                    Command(2, PlayerCommands.SubmitNetworkInformation, 0)
                });

                string system = replies.Single(m => m.Code == PlayerMessages.SystemInfo).Value;
                Assert.StartsWith("OS " + Environment.OSVersion.Version + Environment.NewLine, system);
                Assert.Contains("Filesystem", system);
                Assert.Contains("Wifi MAC Address:", replies.Single(m => m.Code == PlayerMessages.NetworkInfo).Value);
            }
            finally
            {
                server.UnlinkEvents();
            }
        }

        /// <summary>
        /// The first value is the source URL and the second the file name to store under
        /// DownloadPath.
        /// </summary>
        [Fact]
        public void DownloadFileCommandStoresTheSourceUnderTheTargetName()
        {
            using (var api = new ApiStandIn())
            {
                api.Put("files/setup", "payload");

                MessageParser.Parse(new List<PlayerCommand> { Command(1, PlayerCommands.DownloadFile, 0, api.Url + "files/setup", "run.sh") });

                Assert.Equal("payload", System.IO.File.ReadAllText(System.IO.Path.Combine(DLP.GeneralSettings.DownloadPath, "run.sh")));
            }
        }

        [Fact]
        public void InstallCodeRefusedByTheServerIsNotActivated()
        {
            using (var api = new ApiStandIn())
            {
                api.PointAt(DLP.DownloaderSettings);
                var activation = new SharedPinActivation();
                var errors = new List<string>();
                var completed = false;
                activation.ProgressErrorEvent += (s, e) => errors.Add(e.Message);
                activation.ProgressCompletedEvent += (s, e) => completed = true;

                activation.SyncProcessPinCode("123456", "00-11-22-33-44-55");

                Assert.False(completed);
                Assert.Contains("Incorrect code", Assert.Single(errors));
                Assert.Equal(-1, activation.SiteStatus);
                Assert.Null(activation.SiteLicenceKey);
            }
        }
    }
}
