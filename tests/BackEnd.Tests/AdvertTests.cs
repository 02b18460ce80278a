namespace BackEnd.Tests
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using BackEnd.Tests.Support;
    using com.torrino.dlp;
    using com.torrino.player;
    using Xunit;

    // Adverts and visual playlists on a channel (the front end is a flag saying whether a track still plays).
    public class AdvertTests
    {
        [Fact]
        public void Channel_PlaysAnAdvertByName_AndItsVisualPlaylistBesideTheMusic()
        {
            using (var root = new TempRoot())
            {
                root.Channel.HasVideo = true;
                using (var channel = ChannelLoop.Open(root, s => new SharedPlayerChannel(s)))
                {
                    Assert.Equal(new[] { 0, 43200 }, channel.Adverts.Select(a => a.PlayTimeInSeconds));
                    Assert.Equal(new[] { "visual11.jpg", "visual12.jpg" }, channel.PrimaryVisuals.Select(v => v.FileName));

                    channel.Step("CheckPlayback");
                    var music = channel.NowPlaying;
                    Assert.False(music.IsAdvert);
                    Assert.Equal("visual11.jpg", channel.PrimaryVisualNowPlaying.FileName);
                    Assert.Same(music, channel.NowPlaying);

                    channel.Command(PlayerCommands.PlayAdvertByName, "track10.mp3");
                    Assert.Equal("Advert One", channel.NowPlaying.Title);
                    Assert.Equal(0, channel.NowPlaying.CrossFade);
                }
            }
        }

        // A timed advert cuts into the playing track at its time; an untimed one waits for the track's end.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DueAdvert_TimedCutsIn_UntimedWaitsForTheTrackToEnd(bool timed)
        {
            using (var root = new TempRoot())
            {
                var due = (int)DateTime.Now.TimeOfDay.TotalSeconds + 2;
                ChannelDatabase.AddSchedule(ChannelDatabase.Create(root.DatabaseFile()), 102, 1, "track10.mp3", due, timed, 0);
                bool playing = false;
                using (var channel = new SharedPlayerChannel(root.Channel))
                {
                    channel.IsPlayerPlayingEvent += (s, e) => playing;
                    ChannelDatabase.WriteMedia(root.DatabaseFile(), root.MediaPath);
                    channel.Step("Init", root.Path, false, true);
                    channel.Step("CheckPlayback");
                    Assert.False(channel.NowPlaying.IsAdvert);
                    playing = true;

                    var clock = Stopwatch.StartNew();
                    while ((int)DateTime.Now.TimeOfDay.TotalSeconds <= due && clock.Elapsed.TotalSeconds < 5)
                        Thread.Sleep(100);
                    channel.Step("CheckPlayback");
                    Assert.Equal(timed, channel.NowPlaying.IsAdvert);

                    playing = false;
                    if (!timed)
                        channel.Step("CheckPlayback");
                    Assert.Equal("track10.mp3", channel.NowPlaying.FileName);
                }
            }
        }
    }
}
