using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.torrino.common;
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
    /// <summary>A channel loaded from its database the way its player thread loads it (Init), without the thread.</summary>
    internal sealed class LoadedChannel : SharedPlayerChannel
    {
        /// <summary>
        /// Builds the database before Init, so Init has rows to load; otherwise the channel would
        /// load from an empty folder.
        /// </summary>
        public LoadedChannel(TempRoot root, int index, string zoneName)
            : base(new PlayerSettings(index, root.Path) { ZoneName = zoneName })
        {
            ChannelDatabase.Create(root.DatabaseFile(index));
            Init(root.Path, false, true);
        }

        /// <summary>DLP.Player as the service fills it: slot 0 empty, then the channels.</summary>
        public static void Install(params SharedPlayerChannel[] channels)
        {
            // Slot 0 stays null so that DLP.Player[n] is channel n; the tests read channel 1 as
            // DLP.Player[1].
            var players = new List<SharedPlayerChannel> { null };
            players.AddRange(channels);
            DLP.Player = players;
        }

        /// <summary>
        /// Polls every 100 ms until done() holds or the time runs out. It returns silently on
        /// timeout, so callers must assert the outcome afterwards.
        /// </summary>
        public static void Wait(Func<bool> done, int seconds)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !done() && DateTime.UtcNow < end;)
                Thread.Sleep(100);
        }
    }

    public class RemoteControlTests : IDisposable
    {
        private const string AuthCode = "4711";
        private readonly TempRoot _root = new TempRoot();
        private readonly SharedRemoteServer _server = new SharedRemoteServer();
        private readonly int _port;

        public RemoteControlTests()
        {
            // Port 0 lets the OS pick a free loopback port. The probe is stopped so the server can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Channel 1 is named "Lobby" to match the zone list passed to Start and the names the
            // tests expect.
            LoadedChannel.Install(new LoadedChannel(_root, 1, "Lobby"));
            DLP.RemoteServer = _server;
            _server.Start(_port, _root.Path, "127.0.0.1", new List<string> { "Lobby" }, "Test site", Guid.Empty, LicenceStatus.Error, AuthCode);
        }

        public void Dispose()
        {
            // DLP's statics are shared by every test, so they are reset here, with ChannelIndex
            // back to 1.
            _server.Stop();
            DLP.RemoteServer = null;
            DLP.Player = null;
            DLP.ChannelIndex = 1;
            _root.Dispose();
        }

        /// <summary>
        /// Returns the status code for error responses as well, with an empty body. WebExceptions
        /// without a response, such as a timeout, still throw.
        /// </summary>
        private HttpStatusCode Get(string pathAndQuery, out string body)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + _port + pathAndQuery);
            request.Timeout = 5000;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    body = reader.ReadToEnd();
                    return response.StatusCode;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse failed)
            {
                body = string.Empty;
                return failed.StatusCode;
            }
        }

        [Fact]
        public void StatusCommandAnswersWithTheChannelsStatus()
        {
            var code = Get("/v1/remote/zone/1/command/Status?apiKey=" + AuthCode, out var body);

            Assert.Equal(HttpStatusCode.OK, code);
            var status = new JavaScriptSerializer().Deserialize<ChannelStatus>(body);
            Assert.Equal("Lobby", status.Name);
            Assert.Equal(DLP.Player[1].PlaylistName, status.Playlist);
        }

        /// <summary>
        /// A wrong key, a missing key and an unknown API version must each be refused with 403.
        /// </summary>
        [Theory]
        [InlineData("/v1/remote/zone/1/command/Status?apiKey=9999")]
        [InlineData("/v1/remote/zone/1/command/Status")]
        [InlineData("/v2/remote/zone/1/command/Status?apiKey=" + AuthCode)]
        public void RequestWithoutTheRightCodeOrVersionIsForbidden(string pathAndQuery)
        {
            Assert.Equal(HttpStatusCode.Forbidden, Get(pathAndQuery, out _));
        }

        [Fact]
        public void AnotherPlayerIsReadAndCommandedThroughItsServer()
        {
            var native = new NativeServer(DLP.GeneralSettings);
            native.LinkEvents();
            var client = new SharedRemoteClient(DLP.GeneralSettings);
            try
            {
                var discovery = new WebApiRemoteControl(new WebApiClientConnectionSettings { WebServiceMode = WebClientMode.HttpRequest, ApiKey = AuthCode, TimeoutInMilliSeconds = 5000 }, SourceThread.RemoteClient)
                {
                    BaseUrl = "http://127.0.0.1:" + _port
                };
                PlayerConnection connection = discovery.GetRemoteChannels();
                Assert.Equal(new List<string> { "Lobby" }, connection.Channels);

                client.Start(new WebApiClientConnectionSettings());
                client.SetConnection(new PlayerConnectionIndex(connection, connection.Channels[0], 1));
                // The command is sent only after the client has the remote status and playlist.
                // Wait does not fail, so the asserts below do the checking.
                LoadedChannel.Wait(() => client.LastStatus.Name == "Lobby" && client.RemotePlaylist.Count > 0, 10);
                client.RequestCommand(PlayerCommands.Volume, 35);
                LoadedChannel.Wait(() => DLP.Player[1].Settings.MasterVolume == 35, 10);

                Assert.Equal("Lobby", client.LastStatus.Name);
                Assert.NotEmpty(client.RemotePlaylist);
                Assert.Equal(DLP.Player[1].PlayListItems.Count, client.RemotePlaylist.Count);
                Assert.Equal(35, DLP.Player[1].Settings.MasterVolume);
            }
            finally
            {
                // Runs even when an assert fails, so the client and the event links don't carry
                // over into other tests.
                client.Stop();
                native.UnlinkEvents();
            }
        }
    }
}
