/*
 * Opens a SharedPlayerChannel through ChannelLoop on a temporary root, runs one playback check so
 * a track is playing, then sends keyboard interrupts and checks what plays next. One key's action
 * replaces the playing track; another loads the Event playlist, and a repeat of that key is
 * ignored while the playlist runs.
 */
namespace BackEnd.Tests
{
    using System.Linq;
    using BackEnd.Tests.Support;
    using com.torrino.dlp;
    using com.torrino.player;
    using Xunit;

    // A key found in the channel's INTERRUPTS table runs that interrupt's action.
    public class InterruptTableTests
    {
        [Fact]
        public void Key_RunsTheInterruptsCommand()
        {
            using (var root = new TempRoot())
            using (var channel = ChannelLoop.Open(root, s => new SharedPlayerChannel(s)))
            {
                channel.Step("CheckPlayback");
                var playing = channel.NowPlaying;

                channel.Command(PlayerCommands.InterruptKeyboard, "f3");

                Assert.NotEqual(playing.TrackId, channel.NowPlaying.TrackId);
                // History then holds two entries, the track played first and the one the interrupt
                // started.
                Assert.Equal(2, channel.History.Count);
            }
        }

        [Fact]
        public void Key_LoadsTheNamedEventPlaylist_FurtherKeysWaitUntilItEnds()
        {
            using (var root = new TempRoot())
            using (var channel = ChannelLoop.Open(root, s => new SharedPlayerChannel(s)))
            {
                channel.Step("CheckPlayback");

                channel.Command(PlayerCommands.InterruptKeyboard, "F2");
                var interrupt = channel.NowPlaying;
                Assert.Equal("Event", channel.PlaylistName);
                // The Event playlist's first track is one of the two tracks with id 1 or 2.
                Assert.Contains(interrupt.TrackId, new[] { "1", "2" });

                channel.Command(PlayerCommands.InterruptKeyboard, "F2");
                Assert.Same(interrupt, channel.NowPlaying);
                // F9 has no entry in the channel's INTERRUPTS table.
                Assert.Null(channel.Interrupts.Find("F9"));
            }
        }
    }
}
