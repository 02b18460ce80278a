using System;
using System.IO;
using System.Reflection;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.video;
using DirectShowLib;
using Un4seen.Bass;
using BackEnd.Tests.Support;
using Xunit;

namespace BackEnd.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// Writes 64 zero bytes under the given name so the engine finds a file, and returns a 180
        /// second music item pointing at it; the content is not real media.
        /// </summary>
        private static PlayItem Item(string mediaPath, string file, bool video = false)
        {
            File.WriteAllBytes(Path.Combine(mediaPath, file), new byte[64]);
            return new PlayItem { FileName = file, ServerPath = "", Title = file, HasAudio = true, HasVideo = video, MediaType = PlayItemType.Music, DurationInSeconds = 180 };
        }

        /// <summary>
        /// Reads a private instance field by name; a name that does not exist makes GetField return
        /// null and the call throw.
        /// </summary>
        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // A deck sounds while its VLC player or DirectShow graph runs or its BASS stream exists and moves on.
        internal static bool Sounding(IVideoMediaPlayer deck)
        {
            // A deck that is neither the VLC nor the DirectShow wrapper is treated as a BASS deck
            // and must have a _streamId field.
            if (deck is VideoLanClientWrapper)
                return ((Vlc.DotNet.Core.VlcMediaPlayer)Field(deck, "_mediaPlayer"))?.IsPlaying() == true;
            if (deck is DirectXAudioVideo2)
            {
                // Starts at Stopped so a missing media control reads as silent; the zero timeout
                // asks for the graph's state without waiting.
                var state = FilterState.Stopped;
                ((IMediaControl)Field(deck, "_mediaCtrl"))?.GetState(0, out state);
                return state == FilterState.Running;
            }
            int stream = (int)Field(deck, "_streamId");
            // BASS returns -1 for a position it cannot read, so a dead stream fails the first
            // check; a live one must advance during the 200 ms sleep, which makes every BASS probe
            // take that long.
            long before = Bass.BASS_ChannelGetPosition(stream);
            Thread.Sleep(200);
            return before >= 0 && Bass.BASS_ChannelGetPosition(stream) > before;
        }

        /// <summary>
        /// For each output mode, starting a second item with a one-second crossfade must switch to
        /// a new deck that plays while the first one goes silent.
        /// </summary>
        [Theory]
        [InlineData(PlayerOutputMode.Audio, ChannelLoop.Renderer)]
        [InlineData(PlayerOutputMode.Bass, "Default")]
        [InlineData(PlayerOutputMode.BassAsio, "ASIO Default")]
        public void CrossfadeHandsTheChannelToTheOtherDeck(PlayerOutputMode mode, string renderer)
        {
            var devices = new BassAudioHelper();
            using (var root = new TempRoot())
            {
                // Devices are enumerated before the engine picks its renderer by name, and are
                // released in finally only after the engine has exited.
                devices.InitAudioDevices();
                devices.InitAsioDevices();
                var settings = new PlayerSettings(1, root.Path) { VideoOutputMode = mode, AudioRenderer = renderer, HasVideo = false };
                var engine = new PlaybackEngine(settings.Index) { Settings = settings };
                try
                {
                    engine.Init(settings.ScreenIndex, settings.VideoOutputMode, string.Empty);

                    engine.Play(mode, PlaylistSource.Music, Item(root.MediaPath, "one.mp3"), settings, new CrossFade(1));
                    IVideoMediaPlayer first = engine.GetCurrentPlayer(true);
                    engine.Play(mode, PlaylistSource.Music, Item(root.MediaPath, "two.mp3"), settings, new CrossFade(1));
                    IVideoMediaPlayer second = engine.GetCurrentPlayer(true);
                    // Waits at most 25 rounds for the outgoing deck to fall silent; with BASS each
                    // round also spends 200 ms inside Sounding, so the limit is about 7.5 seconds
                    // rather than 2.5.
                    for (int i = 0; i < 25 && Sounding(first); i++)
                        Thread.Sleep(100);

                    Assert.NotSame(first, second);
                    Assert.True(Sounding(second), "the incoming deck plays");
                    Assert.False(Sounding(first), "the outgoing deck has faded out");
                }
                finally
                {
                    // The engine exits and is disposed before the devices its decks used are
                    // released.
                    engine.Exit();
                    engine.Dispose();
                    devices.ReleaseBassDevices();
                    devices.ReleaseAsioDevices();
                }
            }
        }

        [Fact]
        public void RssReaderReadsTheFeedItemsInOrderThenReloads()
        {
            using (var api = new ApiStandIn())
            {
                api.Put("feeds/news", "<?xml version=\"1.0\"?><rss><channel><title>News</title>"
                    + "<item><title>T1</title><description>D1</description></item>"
                    + "<item><title>T2</title><description>D2</description></item></channel></rss>");
                var reader = new RssReader("n", api.Url + "feeds/news", false, false, false);

                reader.Read(reader.Url, false, false, false);

                Assert.True(reader.FeedReady);
                Assert.Equal("News", reader.Title);
                Assert.Equal("T1: D1", reader.Next);
                Assert.Equal("T2: D2", reader.Next);
                // The third Next may be either item because running past the end starts the feed
                // again; the count of 2 afterwards shows that reload added no duplicate items.
                Assert.Contains(reader.Next, new[] { "T1: D1", "T2: D2" });
                Assert.Equal(2, reader.ItemFeeds.Count);
            }
        }

        /// <summary>
        /// Builds one visual element of a scene; the control name is the type plus "1", and extra
        /// attributes are inserted verbatim before the closing slash.
        /// </summary>
        private static string Visual(string type, int x, int y, int w, int h, string extra = "")
        {
            return "<visual ControlType=\"" + type + "\" ControlName=\"" + type + "1\" LocationX=\"" + x + "\" LocationY=\"" + y + "\" LocationZ=\"0\" SizeX=\"" + w + "\" SizeY=\"" + h + "\" " + extra + " />";
        }

        /// <summary>
        /// Loads a scene and checks, for each video mode, that a video crossfade silences the old
        /// deck, that an image plays on the secondary surface for its duration, that the video area
        /// is scaled from the scene size, and that pause, resume and volume reach the back end.
        /// </summary>
        [Theory]
        [InlineData(PlayerOutputMode.Vlc)]
        [InlineData(PlayerOutputMode.Vmr9)]
        [InlineData(PlayerOutputMode.DirectX)]
        public void DisplayLoadsItsScenePlaysVideoAndImage(PlayerOutputMode mode)
        {
            using (var root = new TempRoot())
            {
                // A real 8x8 PNG, used both as the scene background and as the secondary image.
                using (var bitmap = new System.Drawing.Bitmap(8, 8))
                    bitmap.Save(Path.Combine(root.MediaPath, "back.png"), System.Drawing.Imaging.ImageFormat.Png);
                string scene = Path.Combine(DLP.GeneralSettings.ScenePath, "Test.xml");
                Directory.CreateDirectory(DLP.GeneralSettings.ScenePath);
                File.WriteAllText(scene, "<?xml version=\"1.0\"?><Scene><visuals Name=\"T\" Enabled=\"True\" Duration=\"0\" Width=\"800\" Height=\"600\">"
                    + Visual("background", 0, 0, 800, 600, "BackImage=\"" + Path.Combine(root.MediaPath, "back.png") + "\"")
                    + Visual("video", 0, 0, 640, 480)
                    + Visual("web", 640, 0, 160, 480)
                    + Visual("ticker", 0, 560, 800, 40, "RSSName=\"News\" RSSSpeed=\"5\"")
                    + Visual("datetime", 0, 480, 200, 40)
                    + "</visuals></Scene>");
                var settings = new PlayerSettings(1, root.Path) { VideoOutputMode = mode, HasVideo = true, AudioRenderer = ChannelLoop.Renderer, SizeX = 800, SizeY = 600 };
                var engine = new PlaybackEngine(settings.Index) { Settings = settings };
                // Gives DLP.Player a single empty slot while the display runs; finally sets it
                // back to null.
                DLP.Player = new System.Collections.Generic.List<SharedPlayerChannel> { null };
                try
                {
                    // Init runs on a background thread joined with a 20 second limit, so a hanging
                    // init fails the assertion instead of stalling the run, and the thread cannot
                    // keep the process alive.
                    var init = new Thread(() => engine.Init(settings.ScreenIndex, settings.VideoOutputMode, string.Empty)) { IsBackground = true };
                    init.Start();
                    Assert.True(init.Join(20000), "Init returns");
                    engine.ChangeLayout(scene, false);
                    // Waits up to 5 seconds, polling every 100 ms, for the display to report the
                    // scene as loaded.
                    for (int i = 0; i < 50 && engine.Display.LoadedScene != scene; i++)
                        Thread.Sleep(100);

                    PlayItem clip = Item(root.MediaPath, "clip.mp4", true);
                    engine.Play(mode, PlaylistSource.Music, Item(root.MediaPath, "first.mp4", true), settings, new CrossFade(1));
                    IVideoMediaPlayer outgoing = engine.GetCurrentPlayer(false);
                    engine.Play(mode, PlaylistSource.Music, clip, settings, new CrossFade(1));
                    for (int i = 0; i < 25 && Sounding(outgoing); i++)
                        Thread.Sleep(100);
                    Assert.False(Sounding(outgoing), "the outgoing video has faded out");
                    var image = new PlayItem { FileName = "back.png", ServerPath = "", MediaType = PlayItemType.Image, DurationInSeconds = 10, IsParent = false };
                    engine.Display.Play(image, PlaylistSource.VisualSecondary);
                    // Waits up to 10 seconds for the secondary surface to stop reporting finished;
                    // with a 10 second image the later check expects it still running.
                    for (int i = 0; i < 100 && (engine.Display.IsSecondaryFinished()); i++)
                        Thread.Sleep(100);

                    Assert.Equal(scene, engine.Display.LoadedScene);
                    // The video visual is 640 wide in an 800 wide scene, so its width scales with
                    // the display: an 800 pixel display gives 640, a 1024 pixel one gives 819
                    // after integer division.
                    Assert.Equal(engine.Display.Width * 640 / 800, engine.Display.VideoSize.Width);
                    Assert.True(engine.Display.IsSecondaryEnabled());
                    Assert.False(engine.Display.IsSecondaryFinished(), "the image shows for its duration");
                    Assert.False(engine.GetCurrentPlayer(false).IsPlayerFinished(1, QueryPlaybackMethod.GetPosition, ref clip), "video deck plays");
                    IVideoMediaPlayer video = engine.GetCurrentPlayer(false);
                    video.Pause();
                    Assert.False(Sounding(video), "paused");
                    video.Play(settings.Index);
                    Assert.True(Sounding(video), "resumed");
                    // DirectShow's IBasicAudio volume runs from -10000 for silence to 0 for full
                    // level in hundredths of a decibel, and the test expects 35 to land at -3250
                    // on that scale.
                    video.SetVolume(35);
                    if (video is DirectXAudioVideo2)
                    {
                        ((IBasicAudio)Field(video, "_basicAudio")).get_Volume(out int volume);
                        Assert.Equal(-3250, volume);
                    }
                }
                finally
                {
                    // The ticker's thread ends only on the application's shutdown flag.
                    var ticker = engine.Display == null ? null : (Thread)Field(Field(engine.Display, "_ticker"), "_tickerThread");
                    // The flag is lowered again after the join so later code in the same process
                    // is not told to shut down.
                    GLOBAL.MODE_SHUTDOWN_APP = true;
                    ticker?.Join(3000);
                    GLOBAL.MODE_SHUTDOWN_APP = false;
                    engine.Exit();
                    engine.Dispose();
                    DLP.Player = null;
                }
            }
        }
    }
}
