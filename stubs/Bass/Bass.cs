// Stand-in for the Un4seen BASS audio library (Un4seen.Bass, Bass.Net): one "Default" output device; file streams
// get their length from the file (WAV header, MP3 frame headers, else 180 s), play with positions that advance in
// real time, hold their volume attribute, and decode streams advance as a mixer (BassMix) is read.
namespace Un4seen.Bass
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    [Flags]
    public enum BASSFlag
    {
        BASS_DEFAULT = 0,
        BASS_SAMPLE_FLOAT = 0x100,
        BASS_STREAM_DECODE = 0x200000,
        BASS_SPEAKER_FRONT = 0x1000000,
        BASS_SPEAKER_REAR = 0x2000000,
        BASS_SPEAKER_CENLFE = 0x3000000,
        BASS_SPEAKER_REAR2 = 0x4000000,
        BASS_SPEAKER_LEFT = 0x10000000,
        BASS_SPEAKER_RIGHT = 0x20000000,
        BASS_SPEAKER_FRONTLEFT = BASS_SPEAKER_FRONT | BASS_SPEAKER_LEFT,
        BASS_SPEAKER_FRONTRIGHT = BASS_SPEAKER_FRONT | BASS_SPEAKER_RIGHT,
        BASS_SPEAKER_REARLEFT = BASS_SPEAKER_REAR | BASS_SPEAKER_LEFT,
        BASS_SPEAKER_REARRIGHT = BASS_SPEAKER_REAR | BASS_SPEAKER_RIGHT,
        BASS_SPEAKER_CENTER = BASS_SPEAKER_CENLFE | BASS_SPEAKER_LEFT,
        BASS_SPEAKER_LFE = BASS_SPEAKER_CENLFE | BASS_SPEAKER_RIGHT,
        BASS_SPEAKER_REAR2LEFT = BASS_SPEAKER_REAR2 | BASS_SPEAKER_LEFT,
        BASS_SPEAKER_REAR2RIGHT = BASS_SPEAKER_REAR2 | BASS_SPEAKER_RIGHT
    }

    [Flags]
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT = 0,
        BASS_DEVICE_CPSPEAKERS = 0x400
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2
    }

    public enum BASSError
    {
        BASS_OK = 0,
        BASS_ERROR_FILEOPEN = 2,
        BASS_ERROR_HANDLE = 5,
        BASS_ERROR_INIT = 8,
        BASS_ERROR_ALREADY = 14,
        BASS_ERROR_DEVICE = 23
    }

    public class BASS_DEVICEINFO
    {
        public string name;
        public string driver;
        public string id;
        public string status;
        public string type;
    }

    public class BASS_INFO
    {
        public int speakers;
    }

    public class BASS_CHANNELINFO
    {
        public int freq;
        public int chans;

        public override string ToString()
        {
            return freq + " Hz, " + chans + " channels";
        }
    }

    public static class BassNet
    {
        /// <summary>
        /// Both arguments are ignored in this stub; Bass.Net uses them to register the wrapper.
        /// </summary>
        public static void Registration(string email, string key)
        {
        }
    }

    internal class BassStream
    {
        public int Freq;
        public int Chans;
        public int SampleBytes;
        public long Length;
        public long Position;
        public bool Playing;
        public long PlayStartMs;
        public float Volume = 1;
        public int Mixer;

        public int FrameBytes
        {
            get { return Chans * SampleBytes; }
        }

        public double BytesPerSecond
        {
            get { return (double)Freq * FrameBytes; }
        }

        // Brings a playing stream's position up to the present; it stops at the end.
        public void Update(long nowMs)
        {
            if (!Playing)
            {
                return;
            }
            long pos = Position + (long)((nowMs - PlayStartMs) / 1000.0 * Freq) * FrameBytes;
            PlayStartMs = nowMs;
            Position = Math.Min(pos, Length);
            if (Position >= Length)
            {
                Playing = false;
            }
        }
    }

    public static class Bass
    {
        internal static readonly object Sync = new object();
        internal static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly Dictionary<int, BassStream> streams = new Dictionary<int, BassStream>();
        private static readonly bool[] deviceInit = new bool[1];
        private static int nextHandle = 1;
        private static int device;
        /// <summary>
        /// One error code is shared by all threads here, unlike BASS, which keeps the error code
        /// per thread.
        /// </summary>
        private static BASSError error;

        private static bool Result(bool ok, BASSError failure)
        {
            error = ok ? BASSError.BASS_OK : failure;
            return ok;
        }

        private static BassStream Find(int handle)
        {
            BassStream stream;
            streams.TryGetValue(handle, out stream);
            if (stream != null)
            {
                stream.Update(Clock.ElapsedMilliseconds);
            }
            Result(stream != null, BASSError.BASS_ERROR_HANDLE);
            return stream;
        }

        internal static int Add(BassStream stream)
        {
            int handle = nextHandle++;
            streams[handle] = stream;
            return handle;
        }

        public static BASSError BASS_ErrorGetCode()
        {
            lock (Sync) return error;
        }

        public static BASS_DEVICEINFO[] BASS_GetDeviceInfos()
        {
            lock (Sync)
            {
                return new[]
                {
                    new BASS_DEVICEINFO { name = "Default", driver = "stand-in", id = "0", type = "Speakers",
                        status = deviceInit[0] ? "Enabled, Default, Init" : "Enabled, Default" }
                };
            }
        }

        /// <summary>
        /// Only device 0 exists here and -1 fails with BASS_ERROR_DEVICE, whereas in BASS device 0
        /// is the no-sound device and -1 selects the default output.
        /// </summary>
        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            lock (Sync)
            {
                if (device < 0 || device >= deviceInit.Length)
                    return Result(false, BASSError.BASS_ERROR_DEVICE);
                if (deviceInit[device])
                    return Result(false, BASSError.BASS_ERROR_ALREADY);
                deviceInit[device] = true;
                Bass.device = device;
                return Result(true, BASSError.BASS_OK);
            }
        }

        public static bool BASS_SetDevice(int device)
        {
            lock (Sync)
            {
                if (device < 0 || device >= deviceInit.Length)
                    return Result(false, BASSError.BASS_ERROR_DEVICE);
                Bass.device = device;
                return Result(deviceInit[device], BASSError.BASS_ERROR_INIT);
            }
        }

        public static bool BASS_GetInfo(BASS_INFO info)
        {
            lock (Sync)
            {
                if (!Result(deviceInit[device], BASSError.BASS_ERROR_INIT))
                    return false;
                // Always two speakers in this stub; BASS reports the speakers of the device.
                info.speakers = 2;
                return true;
            }
        }

        public static bool BASS_Free()
        {
            lock (Sync)
            {
                // Streams are kept after freeing here, unlike BASS, which frees every stream of
                // the device with it.
                bool wasInit = deviceInit[device];
                deviceInit[device] = false;
                return Result(wasInit, BASSError.BASS_ERROR_INIT);
            }
        }

        /// <summary>
        /// Offset and length are ignored and no BASS_Init is needed here, unlike BASS, which fails
        /// with BASS_ERROR_INIT before initialisation.
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            lock (Sync)
            {
                if (!Result(File.Exists(file), BASSError.BASS_ERROR_FILEOPEN))
                    return 0;
                BassStream stream = new BassStream { SampleBytes = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0 ? 4 : 2 };
                long ms = MediaFile.Read(file, out stream.Freq, out stream.Chans);
                stream.Length = (long)(ms / 1000.0 * stream.Freq) * stream.FrameBytes;
                return Add(stream);
            }
        }

        public static bool BASS_StreamFree(int handle)
        {
            lock (Sync)
            {
                bool found = streams.Remove(handle);
                foreach (BassStream stream in streams.Values)
                {
                    if (stream.Mixer == handle)
                        stream.Mixer = 0;
                }
                return Result(found, BASSError.BASS_ERROR_HANDLE);
            }
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                if (stream == null)
                    return false;
                if (restart || stream.Position >= stream.Length)
                    stream.Position = 0;
                stream.Playing = true;
                stream.PlayStartMs = Clock.ElapsedMilliseconds;
                return true;
            }
        }

        public static bool BASS_ChannelStop(int handle)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                if (stream != null)
                    stream.Playing = false;
                return stream != null;
            }
        }

        // A paused stream keeps its position, as a stopped one does here.
        public static bool BASS_ChannelPause(int handle)
        {
            // Succeeds for a stream that is not playing, where BASS fails with BASS_ERROR_NOPLAY.
            return BASS_ChannelStop(handle);
        }

        public static long BASS_ChannelGetLength(int handle)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                return stream == null ? -1 : stream.Length;
            }
        }

        public static long BASS_ChannelGetPosition(int handle)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                return stream == null ? -1 : stream.Position;
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, double seconds)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                if (stream == null)
                    return false;
                // A position past the end is clamped to the length and succeeds, unlike BASS,
                // which fails with BASS_ERROR_POSITION.
                stream.Position = Math.Min(Math.Max(0, (long)(seconds * stream.Freq)) * stream.FrameBytes, stream.Length);
                return true;
            }
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                return stream == null || pos < 0 ? -1 : pos / stream.BytesPerSecond;
            }
        }

        public static BASS_CHANNELINFO BASS_ChannelGetInfo(int handle)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                return stream == null ? null : new BASS_CHANNELINFO { freq = stream.Freq, chans = stream.Chans };
            }
        }

        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            lock (Sync)
            {
                // The attribute argument is ignored: any attribute sets the volume, and negative
                // values become 0.
                BassStream stream = Find(handle);
                if (stream != null)
                    stream.Volume = Math.Max(0, value);
                return stream != null;
            }
        }

        // Reading a decode stream moves it on by the bytes read; reading a mixer moves on every stream in it
        // by the same time. The data is silence.
        public static int BASS_ChannelGetData(int handle, IntPtr buffer, int length)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                if (stream == null)
                    return -1;
                // The length is taken only as a byte count; BASS also reads BASS_DATA flags from
                // it.
                long frames = length / stream.FrameBytes;
                if (stream.Length != long.MaxValue)
                {
                    frames = Math.Min(frames, (stream.Length - stream.Position) / stream.FrameBytes);
                    // At the end this returns -1 with the error code left at BASS_OK, where BASS
                    // sets BASS_ERROR_ENDED.
                    if (frames <= 0)
                        return -1;
                }
                stream.Position += frames * stream.FrameBytes;
                foreach (KeyValuePair<int, BassStream> source in streams)
                {
                    if (source.Value.Mixer == handle)
                    {
                        long add = (long)((double)frames * source.Value.Freq / stream.Freq) * source.Value.FrameBytes;
                        source.Value.Position = Math.Min(source.Value.Position + add, source.Value.Length);
                    }
                }
                int bytes = (int)(frames * stream.FrameBytes);
                if (buffer != IntPtr.Zero)
                    Marshal.Copy(new byte[bytes], 0, buffer, bytes);
                return bytes;
            }
        }

        internal static bool AddToMixer(int mixer, int handle)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                if (stream == null || Find(mixer) == null)
                    return false;
                stream.Mixer = mixer;
                return true;
            }
        }

        internal static bool RemoveFromMixer(int handle)
        {
            lock (Sync)
            {
                BassStream stream = Find(handle);
                if (stream == null || stream.Mixer == 0)
                    return false;
                stream.Mixer = 0;
                return true;
            }
        }
    }
}
