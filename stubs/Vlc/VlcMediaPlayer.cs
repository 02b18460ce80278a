// Stand-in for Vlc.DotNet.Core (the VLC media player): VlcMediaPlayer "plays" the media it is given: play, pause
// (a toggle), stop; Time and Position advance with real time up to Length (from a WAV or MP3 file, else 180 s).
namespace Vlc.DotNet.Core
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Un4seen.Bass;

    public interface IAudioManagement
    {
        int Volume { get; set; }
    }

    public sealed class VlcMediaPlayer : IDisposable
    {
        private readonly object sync = new object();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private string mediaFile;
        private bool hasMedia;
        private bool playing;
        private bool paused;
        private long time;
        private long length;
        private long startMs;

        public VlcMediaPlayer(DirectoryInfo vlcLibDirectory) : this(vlcLibDirectory, null)
        {
        }

        public VlcMediaPlayer(DirectoryInfo vlcLibDirectory, string[] options)
        {
            Audio = new AudioManagement();
        }

        public IntPtr VideoHostControlHandle { get; set; }

        public IAudioManagement Audio { get; }

        public long Length
        {
            get { lock (sync) return length; }
        }

        public long Time
        {
            get
            {
                lock (sync)
                {
                    Update();
                    return time;
                }
            }
            set
            {
                lock (sync)
                {
                    Update();
                    if (hasMedia)
                        time = Math.Min(Math.Max(0, value), length);
                }
            }
        }

        public float Position
        {
            get { lock (sync) return length == 0 ? 0 : (float)Time / length; }
        }

        public void SetMedia(Uri uri)
        {
            SetMedia(uri.IsFile ? uri.LocalPath : null);
        }

        public void SetMedia(FileInfo file)
        {
            SetMedia(file.FullName);
        }

        public void SetMedia(Stream stream)
        {
            FileStream fileStream = stream as FileStream;
            SetMedia(fileStream == null ? null : fileStream.Name);
        }

        private void SetMedia(string file)
        {
            lock (sync)
            {
                playing = paused = false;
                time = 0;
                mediaFile = file;
                hasMedia = true;
                length = 0;
            }
        }

        public void Play()
        {
            lock (sync)
            {
                if (!hasMedia)
                    return;
                Update();
                if (length == 0)
                {
                    int freq, chans;
                    length = mediaFile != null && File.Exists(mediaFile) ? MediaFile.Read(mediaFile, out freq, out chans) : 180000;
                }
                if (time >= length)
                    time = 0;
                playing = true;
                paused = false;
                startMs = clock.ElapsedMilliseconds;
            }
        }

        public void Pause()
        {
            lock (sync)
            {
                Update();
                if (playing)
                {
                    playing = false;
                    paused = true;
                }
                else if (paused)
                    Play();
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                playing = paused = false;
                time = 0;
            }
        }

        public bool IsPlaying()
        {
            lock (sync)
            {
                Update();
                return playing;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Update()
        {
            if (!playing)
                return;
            long now = clock.ElapsedMilliseconds;
            time = Math.Min(time + now - startMs, length);
            startMs = now;
            if (time >= length)
                playing = false;
        }

        private sealed class AudioManagement : IAudioManagement
        {
            public int Volume { get; set; } = 100;
        }
    }
}
