/*
 * Plays one audio file for a channel through the BASS library behind the same player interface the
 * video players implement. Init only records settings. Play builds the file path, creates a stream
 * and keeps its handle in _streamId, which every later call acts on, so Play must run first. Each
 * method selects the configured output device before touching the stream. IsPlayerFinished reports
 * the end a crossfade early. Fade ramps the volume in tenths, blocking the calling thread for the
 * whole ramp.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using DirectShowLib;
using MediaType = com.torrino.player.MediaType;
using com.torrino.common;
using com.torrino.config;
using com.torrino.player;
using Un4seen.Bass;
using Un4seen.BassAsio;

namespace com.torrino.video
{
    public class BassAudioWrapper : IVideoMediaPlayer, IDisposable
    {
        private readonly BassAudioHelper _bassHelper = new BassAudioHelper();
        private readonly int _channelIndex;
        private readonly string _mediaPath;
        /// <summary>
        /// BASS output device set by the constructor and selected before the stream calls.
        /// </summary>
        private readonly int _deviceId = 1;
        /// <summary>
        /// Stream handle from Play; 0 before the first Play, which IsPlayerFinished treats as
        /// finished.
        /// </summary>
        private int _streamId;

        public BassAudioWrapper(int channelIndex, string mediaPath, int deviceId)
        {
            _channelIndex = channelIndex;
            _mediaPath = mediaPath;
            _deviceId = deviceId;
        }

        private ChannelConfiguration Settings { get; set; }
        private PlayItem NowPlaying { get; set; }
        public long Position { get; private set; }
        public long Duration { get; private set; }
        public int Volume { get; }
        public bool Mute { get; set; }
        public int Count { get; }
        public CrossFade CrossfadeSettings { get; set; }

        /// <summary>
        /// Only records settings and item; no stream exists until Play.
        /// </summary>
        public int Init(ref Device device, PlayerOutputMode mode, MediaType mType, IntPtr displayFormHandle,
                        Size displayFormSize, ChannelConfiguration channelSettings, PlayItem mediaItem,
                        DsDevice[] dsSoundCardDevices)
        {
            Settings = channelSettings;
            NowPlaying = mediaItem;

            return 0;
        }

        public int Play(ref Device device, PlayerOutputMode playbackMode, MediaType mediaFileType, IntPtr displayHandle,
                        Size displaySize, ChannelConfiguration channelSettings, PlayItem mediaItem,
                        DsDevice[] dsSoundCardDevices)
        {
            Settings = channelSettings;
            NowPlaying = mediaItem;

            Bass.BASS_SetDevice(_deviceId);

            string path = NowPlaying.LongFileName(_mediaPath, Settings.RamDiskMediaPath, Settings.Index);

            // The channel's balance setting decides the flags the stream is created with.
            BASSFlag bassFlags = _bassHelper.GetBassFlagFromBalance(channelSettings.BassChannelId);
            LogWriter.WriteLine(_channelIndex, "ChannelFlags() " + bassFlags, LogMode.Verbose, SourceThread.MediaPlayer);
            _streamId = Bass.BASS_StreamCreateFile (path, 0, 0, bassFlags);

            // Starts at full volume on BASS's 0 to 1 scale; SetVolume and Fade change it later.
            Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 1);
            
            long length = Bass.BASS_ChannelGetLength (_streamId);// length in bytes
            // Converts the byte length to seconds and truncates, e.g. 183.7 s becomes 183, which
            // IsPlayerFinished compares against.
            Duration = (long)Bass.BASS_ChannelBytes2Seconds (_streamId, length); // the time length

            Bass.BASS_ChannelPlay (_streamId, false);

            return 0;
        }

        public int Play(int channelIndex)
        {
            Bass.BASS_SetDevice(_deviceId);

            // Passing false resumes from the current position, so this continues a stream stopped
            // by Pause.
            Bass.BASS_ChannelPlay(_streamId, false);

            return 0;
        }

        public void Seek(int channelIndex, float positionPercent)
        {
            Bass.BASS_SetDevice(_deviceId);

            // Length is split into hundredths and the percent truncated to a whole number, e.g.
            // 1,000,000 bytes at 37.6 gives 10,000 * 37 = 370,000 bytes, then converted to seconds
            // for the position call.
            long targetLen = (Bass.BASS_ChannelGetLength(_streamId) / 100) * (long)(positionPercent);
            double seconds = Bass.BASS_ChannelBytes2Seconds(_streamId, targetLen);
            Bass.BASS_ChannelSetPosition(_streamId, seconds);
        }

        public int Stop(int channelIndex)
        {
            Bass.BASS_SetDevice(_deviceId);

            Bass.BASS_ChannelStop (_streamId);

            // The stream is freed after stopping, while _streamId keeps its old value.
            if (_streamId != 0)
            {
                Bass.BASS_StreamFree (_streamId);
            }

            return 0;
        }

        public int SetVolume(int percentage)
        {
            try
            {
                Bass.BASS_SetDevice(_deviceId);

                // Percent to BASS's 0 to 1 scale, e.g. 75 becomes 0.75.
                var volumePercentage = (float)percentage / 100;
                Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, volumePercentage);
                return 0;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(_channelIndex, "SetVolume() " + ex, LogMode.Error, SourceThread.MediaPlayer);
                return -1;
            }
        }

        public bool IsPlayerFinished(int channelIndex, QueryPlaybackMethod queryMethod, ref PlayItem media)
        {
            if (_streamId == 0)
            {
                return true;
            }
            // GetPosition reads the stream itself; any other method compares the wall clock with
            // the item's scheduled end.
            if (queryMethod == QueryPlaybackMethod.GetPosition)
            {
                //get the bass sample position and determine if it is near the end as calculated by
                //the fade time setting in the config
                Bass.BASS_SetDevice(_deviceId);

                long pos = Bass.BASS_ChannelGetPosition(_streamId);
                Position = (long)Bass.BASS_ChannelBytes2Seconds(_streamId, pos);

                // E.g. a 180 s stream with a 5 s crossfade reports finished from 175 s on.
                long crossFadePos = Duration - Settings.CrossFade.Duration;

                if (Position >= crossFadePos)
                {
                    return true;
                }
                return false;
            }
            if (NowPlaying.EndTimeInSeconds == -1)
            {
                //end time not set
                return false;
            }
            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds, compared with
            // the end time minus the item's crossfade.
            if (DateTime.Now.Ticks / 10000000 >= NowPlaying.EndTimeInSeconds - NowPlaying.CrossFade)
            {
                return true;
            }
            return false;
        }

        public void Fade(CrossfadeType requestFade, CrossfadeDirection crossfadeDirection)
        {
            BassAsio.BASS_ASIO_SetDevice(_deviceId);

            var steps = 100;

            // Milliseconds slept between volume steps: ten steps of 0.1 then span about Duration
            // seconds, e.g. 3 gives 300 ms per step.
            steps = this.CrossfadeSettings.Duration * 1000 / 10;

            var range = 0.1f;

            switch (requestFade)
            {
                // Immediate cases set the volume in one call and leave the stream running.
                case CrossfadeType.Mute:
                case CrossfadeType.FadeDownNow:
                    Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 0);
                    break;

                case CrossfadeType.NoFade:
                case CrossfadeType.FadeUpNow:
                    Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 1);
                    break;

                case CrossfadeType.FadeDown:
                    //current Volume.
                    var decVolume = 1.0f;

                    // Starts from full volume whatever the current level, lowers it 0.1 per step,
                    // and stops the stream once it has been clamped to zero.
                    while (requestFade != CrossfadeType.FadeComplete)
                    {
                        decVolume -= range;
                        if (decVolume <= 0)
                            decVolume = 0;
                        Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, decVolume);
                        if (Math.Abs(decVolume - 0) <= 0)
                        {
                            this.Stop(_channelIndex);
                            requestFade = CrossfadeType.FadeComplete;
                            break;
                        }

                        Thread.Sleep(steps);
                    }
                    break;

                case CrossfadeType.FadeUp:
                    //current Volume.
                    var incVolume = 0.0f;

                    // Rises from silence in 0.1 steps until clamped at 1; the stream keeps
                    // playing.
                    while (requestFade != CrossfadeType.FadeComplete)
                    {
                        incVolume += range;
                        if (incVolume >= 1)
                            incVolume = 1;
                        Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, incVolume);
                        if (incVolume >= 1)
                        {
                            requestFade = CrossfadeType.FadeComplete;
                            break;
                        }
                        Thread.Sleep(steps);
                    }
                    break;
            }
        }

        public void SetAudioFade(int channelIndex, MediaType mType)
        {
        }

        public int Pause()
        {
            Bass.BASS_SetDevice(_deviceId);

            Bass.BASS_ChannelPause(_streamId);

            return 0;
        }

        public void ResizeVideoWindow(int channelIndex, PlayerOutputMode playbackMode, int x, int y, int width, int height,
                                      IntPtr handle)
        {
        }

        /// <summary>
        /// Nothing is released here; the stream is freed only by Stop.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
