/*
 * Contract for a disposable media player that plays a PlayItem through a Direct3D Device and
 * DirectShow sound card devices. Init and the full Play overload take the same setup arguments,
 * with the device passed by reference. Play(int), Seek, Stop and ResizeVideoWindow act on one
 * channel by index.
 */
using System;
using System.Drawing;
using com.torrino.config;
using com.torrino.player;
using DirectShowLib;
using MediaType = com.torrino.player.MediaType;
using Microsoft.DirectX.Direct3D;

namespace com.torrino.video
{
    /// <summary>
    /// Enforce the use of certain methods for DirectShow Playback
    /// </summary>
    public interface IVideoMediaPlayer : IDisposable
    {
        long Position { get; }
        long Duration { get; }
        int Volume { get; }
        /// <summary>
        /// Volume is read-only, so changes go through SetVolume, which takes a percentage.
        /// </summary>
        int SetVolume(int percentage);
        bool Mute { get; set; }
        int Count { get; }
        CrossFade CrossfadeSettings { set; get;}
        int Init(ref Device device, PlayerOutputMode mode, MediaType mType, IntPtr displayFormHandle, Size displayFormSize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices);
        int Play(ref Device device, PlayerOutputMode playbackMode, MediaType mediaFileType, IntPtr displayHandle, Size displaySize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices);
        int Play(int channelIndex);
        void Seek(int channelIndex, float positionPercent);
        int Stop(int channelIndex);
        /// <summary>
        /// The PlayItem is passed by ref, so an implementation may replace the caller's item.
        /// queryMethod chooses GetPosition or GetTime for reading progress.
        /// </summary>
        bool IsPlayerFinished(int channelIndex, QueryPlaybackMethod queryMethod, ref PlayItem media);
        void Fade(CrossfadeType requestFade, CrossfadeDirection crossfadeDirection);
        void SetAudioFade(int channelIndex, MediaType mType);
        int Pause();
        void ResizeVideoWindow(int channelIndex, PlayerOutputMode playbackMode, int x, int y, int width, int height, IntPtr handle);
    }
}
