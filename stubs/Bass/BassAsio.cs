// Stand-in for the Un4seen BASSASIO add-on (Un4seen.BassAsio): one ASIO device with 2 outputs; once started, a
// thread calls each enabled, unpaused output's ASIOPROC with a buffer sized to the time passed at its rate.
namespace Un4seen.BassAsio
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Un4seen.Bass;

    public delegate int ASIOPROC(bool input, int channel, IntPtr buffer, int length, IntPtr user);

    public enum BASSASIOInit
    {
        BASS_ASIO_DEFAULT = 0,
        BASS_ASIO_THREAD = 1
    }

    public enum BASSASIOFormat
    {
        BASS_ASIO_FORMAT_FLOAT = 19
    }

    public enum BASSASIOReset
    {
        BASS_ASIO_RESET_PAUSE = 4
    }

    public class BASS_ASIO_DEVICEINFO
    {
        public string name;
    }

    public class BASS_ASIO_INFO
    {
        public int outputs;
    }

    public class BASS_ASIO_CHANNELINFO
    {
        public string name;
    }

    public static class BassAsio
    {
        private const int Outputs = 2;
        private static readonly object sync = new object();
        private static readonly ASIOPROC[] procs = new ASIOPROC[Outputs];
        private static readonly IntPtr[] users = new IntPtr[Outputs];
        private static readonly bool[] paused = new bool[Outputs];
        private static readonly double[] rates = new double[Outputs];
        private static readonly float[] volumes = { 1, 1 };
        private static readonly double[] due = new double[Outputs];
        private static bool init;
        private static bool started;
        private static double rate = 44100;
        private static Thread thread;
        private static BASSError error;

        private static bool Result(bool ok, BASSError failure)
        {
            error = ok ? BASSError.BASS_OK : failure;
            return ok;
        }

        private static bool Ready(bool input, int channel)
        {
            return Result(init, BASSError.BASS_ERROR_INIT) && Result(!input && channel >= 0 && channel < Outputs, BASSError.BASS_ERROR_HANDLE);
        }

        public static BASSError BASS_ASIO_ErrorGetCode()
        {
            lock (sync) return error;
        }

        /// <summary>
        /// Always gives this one device, where BASSASIO lists the ASIO drivers installed on the
        /// machine.
        /// </summary>
        public static BASS_ASIO_DEVICEINFO[] BASS_ASIO_GetDeviceInfos()
        {
            return new[] { new BASS_ASIO_DEVICEINFO { name = "ASIO Default" } };
        }

        public static bool BASS_ASIO_Init(int device, BASSASIOInit flags)
        {
            lock (sync)
            {
                if (!Result(device == 0, BASSError.BASS_ERROR_DEVICE) || !Result(!init, BASSError.BASS_ERROR_ALREADY))
                    return false;
                init = true;
                return true;
            }
        }

        public static bool BASS_ASIO_SetDevice(int device)
        {
            lock (sync) return Result(device == 0, BASSError.BASS_ERROR_DEVICE) && Result(init, BASSError.BASS_ERROR_INIT);
        }

        public static BASS_ASIO_INFO BASS_ASIO_GetInfo()
        {
            lock (sync) return Result(init, BASSError.BASS_ERROR_INIT) ? new BASS_ASIO_INFO { outputs = Outputs } : null;
        }

        public static BASS_ASIO_CHANNELINFO BASS_ASIO_ChannelGetInfo(bool input, int channel)
        {
            lock (sync) return Ready(input, channel) ? new BASS_ASIO_CHANNELINFO { name = "Output " + (channel + 1) } : null;
        }

        public static bool BASS_ASIO_ChannelEnable(bool input, int channel, ASIOPROC proc, IntPtr user)
        {
            lock (sync)
            {
                if (!Ready(input, channel))
                    return false;
                procs[channel] = proc;
                users[channel] = user;
                return true;
            }
        }

        /// <summary>
        /// The format argument is ignored: the call only checks the channel, and Run sizes every
        /// callback buffer as 32-bit floats, where BASSASIO sets the channel's sample format to the
        /// one given.
        /// </summary>
        public static bool BASS_ASIO_ChannelSetFormat(bool input, int channel, BASSASIOFormat format)
        {
            lock (sync) return Ready(input, channel);
        }

        public static double BASS_ASIO_GetRate()
        {
            lock (sync) return Result(init, BASSError.BASS_ERROR_INIT) ? rate : -1;
        }

        public static bool BASS_ASIO_SetRate(double value)
        {
            lock (sync)
            {
                if (!Result(init && value > 0, BASSError.BASS_ERROR_INIT))
                    return false;
                rate = value;
                return true;
            }
        }

        public static double BASS_ASIO_ChannelGetRate(bool input, int channel)
        {
            lock (sync) return Ready(input, channel) ? (rates[channel] > 0 ? rates[channel] : rate) : -1;
        }

        public static bool BASS_ASIO_ChannelSetRate(bool input, int channel, double value)
        {
            lock (sync)
            {
                if (!Ready(input, channel))
                    return false;
                rates[channel] = value;
                return true;
            }
        }

        /// <summary>
        /// The volume is only stored; Run never applies it to the buffer, whereas BASSASIO scales
        /// the channel's output by it.
        /// </summary>
        public static bool BASS_ASIO_ChannelSetVolume(bool input, int channel, float volume)
        {
            lock (sync)
            {
                if (!Ready(input, channel))
                    return false;
                volumes[channel] = volume;
                return true;
            }
        }

        public static bool BASS_ASIO_ChannelPause(bool input, int channel)
        {
            lock (sync)
            {
                if (!Ready(input, channel))
                    return false;
                paused[channel] = true;
                return true;
            }
        }

        public static bool BASS_ASIO_ChannelReset(bool input, int channel, BASSASIOReset flags)
        {
            lock (sync)
            {
                if (!Ready(input, channel))
                    return false;
                if ((flags & BASSASIOReset.BASS_ASIO_RESET_PAUSE) != 0)
                    paused[channel] = false;
                return true;
            }
        }

        public static bool BASS_ASIO_IsStarted()
        {
            lock (sync) return started;
        }

        /// <summary>
        /// bufLen is ignored: Run wakes about every 10 ms and passes a buffer sized to the time
        /// since its last pass, where an ASIO driver calls back with a fixed buffer length.
        /// </summary>
        public static bool BASS_ASIO_Start(int bufLen)
        {
            lock (sync)
            {
                if (!Result(init, BASSError.BASS_ERROR_INIT) || !Result(!started, BASSError.BASS_ERROR_ALREADY))
                    return false;
                started = true;
                thread = new Thread(Run) { IsBackground = true, Name = "ASIO stand-in" };
                thread.Start();
                return true;
            }
        }

        public static bool BASS_ASIO_Stop()
        {
            Thread running;
            lock (sync)
            {
                if (!Result(started, BASSError.BASS_ERROR_INIT))
                    return false;
                started = false;
                running = thread;
                thread = null;
            }
            if (running != Thread.CurrentThread)
                running.Join();
            return true;
        }

        public static bool BASS_ASIO_Free()
        {
            if (BASS_ASIO_IsStarted())
                BASS_ASIO_Stop();
            lock (sync)
            {
                if (!Result(init, BASSError.BASS_ERROR_INIT))
                    return false;
                init = false;
                for (int i = 0; i < Outputs; i++)
                {
                    procs[i] = null;
                    paused[i] = false;
                    rates[i] = 0;
                    volumes[i] = 1;
                }
                rate = 44100;
                return true;
            }
        }

        private static void Run()
        {
            IntPtr buffer = IntPtr.Zero;
            int size = 0;
            long last = Bass.Clock.ElapsedTicks;
            try
            {
                while (true)
                {
                    Thread.Sleep(10);
                    List<KeyValuePair<int, int>> calls = new List<KeyValuePair<int, int>>();
                    lock (sync)
                    {
                        if (!started)
                            return;
                        long now = Bass.Clock.ElapsedTicks;
                        double seconds = (now - last) / (double)System.Diagnostics.Stopwatch.Frequency;
                        last = now;
                        for (int i = 0; i < Outputs; i++)
                        {
                            if (procs[i] == null || paused[i])
                                continue;
                            due[i] += seconds * (rates[i] > 0 ? rates[i] : rate);
                            int samples = (int)due[i];
                            due[i] -= samples;
                            if (samples > 0)
                                calls.Add(new KeyValuePair<int, int>(i, samples * sizeof(float)));
                        }
                    }
                    foreach (KeyValuePair<int, int> call in calls)
                    {
                        if (call.Value > size)
                        {
                            if (buffer != IntPtr.Zero)
                                Marshal.FreeHGlobal(buffer);
                            size = call.Value;
                            buffer = Marshal.AllocHGlobal(size);
                        }
                        ASIOPROC proc;
                        IntPtr user;
                        lock (sync)
                        {
                            proc = procs[call.Key];
                            user = users[call.Key];
                        }
                        if (proc != null)
                            proc(false, call.Key, buffer, call.Value, user);
                    }
                }
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
