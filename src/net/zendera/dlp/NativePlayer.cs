/*
 * Binds the base channel's play, state, seek, visual and settings events to one PlaybackEngine,
 * which the constructor creates and Dispose exits. Track-level calls go to the engine's deck for
 * NowPlaying or the event's item, and play and pause also reach the engine itself. Every channel
 * shares the static PlayerEventHandler events, so their handlers act only when the event's Channel
 * equals this channel's Settings.Index. An exception anywhere in the constructor is logged, and
 * the rest of the setup is skipped.
 */
using System;
using com.torrino.common;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.server;
using com.torrino.video;

namespace net.zendera.dlp
{
    /// <summary>
    /// A channel that plays through its own PlaybackEngine and, when its settings name an RS232
    /// device, drives that device.
    /// </summary>
    public class NativePlayer : SharedPlayerChannel
    {
        private readonly PlaybackEngine _engine;
        private readonly Rs232Daemon _rs232;

        public NativePlayer(PlayerSettings settings)
            : base(settings)
        {
            try
            {
                // The engine is keyed by the channel index and holds the settings object before
                // Init is called.
                _engine = new PlaybackEngine(settings.Index) { Settings = settings };
                _engine.Init(settings.ScreenIndex, settings.VideoOutputMode, string.Empty);

                PlayTrackEvent += NativePlayer_PlayTrackEvent;
                IsPlayerPlayingEvent += NativePlayer_IsPlayerPlayingEvent;
                ChangePlayStateEvent += NativePlayer_ChangePlayStateEvent;
                UserSeekChangedEvent += NativePlayer_UserSeekChangedEvent;
                PlayVisualItemEvent += NativePlayer_PlayVisualItemEvent;
                SettingsChangedEvent += NativePlayer_SettingsChangedEvent;
                PlayerEventHandler.ReloadTickerEvent += PlayerEventHandler_ReloadTickerEvent;

                // The daemon and its input handler exist only when a device name is set; otherwise
                // _rs232 stays null.
                if (!string.IsNullOrEmpty(settings.DeviceRs232))
                {
                    _rs232 = new Rs232Daemon();
                    _rs232.Start(DLP.GeneralSettings.ApplicationPath, settings);
                    // This is the only subscription, so PlayerEventHandler_VideoInputChangedEvent
                    // never runs with _rs232 null.
                    PlayerEventHandler.VideoInputChangedEvent += PlayerEventHandler_VideoInputChangedEvent;
                }
            }
            catch (Exception ex)
            {
                LogMessage("NativePlayer " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // When called with disposing false, nothing below runs.
            if (!disposing)
                return;
            // The static events hold a reference to this instance. Both handlers are removed, the
            // input one whether or not it was added, so neither reaches a disposed channel.
            PlayerEventHandler.ReloadTickerEvent -= PlayerEventHandler_ReloadTickerEvent;
            PlayerEventHandler.VideoInputChangedEvent -= PlayerEventHandler_VideoInputChangedEvent;
            // These calls are null-conditional because the constructor can fail before the fields
            // are set; the engine is exited before it is disposed.
            _rs232?.Stop();
            _engine?.Exit();
            _engine?.Dispose();
        }

        /// <summary>
        /// The deck that plays the item: the video deck for video, else the audio deck.
        /// </summary>
        private IVideoMediaPlayer Deck(PlayItem item)
        {
            return _engine.GetCurrentPlayer(!item.HasVideo);
        }

        private void NativePlayer_PlayTrackEvent(object sender, PlayItemEventArgs e)
        {
            // The copy keeps the channel's volumes, speed, name and direction but takes the item's
            // own CrossFade value.
            CrossFade fade = Settings.CrossFade;
            _engine.Play(Settings.VideoOutputMode, e.PlaylistSource, e.Item, Settings,
                new CrossFade(fade.MinVolume, fade.MaxVolume, fade.Speed, e.Item.CrossFade, fade.Name) { Direction = fade.Direction });
        }

        private bool NativePlayer_IsPlayerPlayingEvent(object sender, PlayItemEventArgs e)
        {
            IVideoMediaPlayer deck = Deck(e.Item);
            PlayItem item = e.Item;
            // This is true only when a deck exists and does not report the item finished. item is
            // a local copy of the reference, so anything the deck assigns to it leaves e.Item
            // unchanged.
            return deck != null && !deck.IsPlayerFinished(Settings.Index, (QueryPlaybackMethod)Settings.QueryPlaybackMethod, ref item);
        }

        private void NativePlayer_ChangePlayStateEvent(object sender, PlayStateEventArgs e)
        {
            try
            {
                // The deck is chosen from NowPlaying, not from the event, and failures in this
                // method are logged.
                IVideoMediaPlayer deck = Deck(NowPlaying);
                switch (e.PlayStatus)
                {
                    case PlayerState.Playing:
                        deck?.Play(Settings.Index);
                        _engine.Play();
                        break;
                    case PlayerState.Paused:
                        deck?.Pause();
                        _engine.Pause();
                        break;
                    // Dispose stops only the deck and makes no engine call; other states are
                    // ignored.
                    case PlayerState.Dispose:
                        deck?.Stop(Settings.Index);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogMessage("ChangePlayState " + ex.Message, LogMode.Error, SourceThread.Player);
            }
        }

        private void NativePlayer_UserSeekChangedEvent(object sender, float position)
        {
            Deck(NowPlaying)?.Seek(Settings.Index, position);
        }

        /// <summary>
        /// Web pages and images go to the display's primary visual window.
        /// </summary>
        private void NativePlayer_PlayVisualItemEvent(object sender, PlayItemEventArgs e)
        {
            // Other media types are ignored, and nothing happens while the engine has no Display.
            if (e.Item.MediaType == PlayItemType.Web || e.Item.MediaType == PlayItemType.Image)
                _engine.Display?.Play(e.Item, PlaylistSource.VisualPrimary);
        }

        private void NativePlayer_SettingsChangedEvent(object sender, EventArgs e)
        {
            // The engine gets the channel's current Settings, and the new master volume reaches
            // the playing deck at once.
            _engine.Settings = Settings;
            Deck(NowPlaying)?.SetVolume(Settings.MasterVolume);
        }

        private void PlayerEventHandler_ReloadTickerEvent(object sender, PlayerEventArgs e)
        {
            // The ticker is reloaded only for this channel and only when the engine has a Display.
            if (e.Channel == Settings.Index && _engine.Display != null)
                _engine.ReloadTicker();
        }

        /// <summary>
        /// The RS232 writer sends the requested input to the device on its next poll.
        /// </summary>
        private void PlayerEventHandler_VideoInputChangedEvent(object sender, PlayerEventArgs e)
        {
            // ExtraData is the string the daemon is handed.
            if (e.Channel == Settings.Index)
                _rs232.RequestSendString = e.ExtraData;
        }
    }
}
