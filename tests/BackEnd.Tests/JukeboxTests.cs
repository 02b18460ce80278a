/*
 * Enables the jukebox for a channel in zone 7 and has the Discover API answer the snapshot with a
 * 30-second poll interval and two requests: track 5 and the playlist's first track. The first
 * playback check plays the playlist's first track and the snapshot exchange then runs off the test
 * thread, so the test waits up to five seconds for requests to arrive. The request for the playing
 * track is rejected, and the next check plays track 5 and empties the request list.
 */
namespace BackEnd.Tests
{
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using BackEnd.Tests.Support;
    using com.torrino.discover;
    using com.torrino.dlp;
    using com.torrino.player;
    using Xunit;

    // The channel's jukebox sends a snapshot to the Discover API; requests it gets back play before the playlist.
    public class JukeboxTests
    {
        [Fact]
        public void Snapshot_IsSubmitted_RequestsPlayBeforeThePlaylist_CurrentTrackRejected()
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                api.PointAt(DLP.DownloaderSettings);
                root.Channel.ZoneId = 7;
                root.Channel.JukeboxEnabled = true;
                using (var channel = ChannelLoop.Open(root, s => new SharedPlayerChannel(s)))
                {
                    var playlistFirst = channel.PlayListItems[0];
                    // Request 78 names the track that will already be playing, which is what
                    // produces the single rejection checked below.
                    api.Put("v1/discover/zone/7/playlistsnapshot", "{\"ZoneSnapshotPollInterval\":30,\"MaxNumberOfNextTracks\":5,\"MaxNumberOfPreviousTracks\":5," +
                        "\"RequestedTracks\":[{\"TrackId\":5,\"ChannelTrackRequestId\":77},{\"TrackId\":" + playlistFirst.TrackId + ",\"ChannelTrackRequestId\":78}]}");

                    channel.Step("CheckPlayback");
                    Assert.Same(playlistFirst, channel.NowPlaying);
                    var clock = Stopwatch.StartNew();
                    // Polls every 100 ms for at most five seconds, because the requests arrive off
                    // the test thread.
                    while (channel.Jukebox.Requests.Count == 0 && clock.Elapsed.TotalSeconds < 5)
                        Thread.Sleep(100);

                    Assert.Contains("Current", Assert.Single(api.Posted("v1/discover/zone/7/playlistsnapshot")));
                    Assert.Equal(30, channel.Jukebox.PushSnapshotInSeconds);
                    var reject = Assert.Single(channel.Jukebox.Rejects);
                    Assert.Equal(TrackRejectionMessage.CurrentlyPlaying, reject.TrackRejectionMessageId);

                    channel.Step("CheckPlayback");
                    Assert.Equal("5", channel.NowPlaying.TrackId);
                    Assert.Empty(channel.Jukebox.Requests.Items);
                }
            }
        }
    }
}
