// Stand-in for the Un4seen BASSmix add-on (Un4seen.Bass.AddOn.Mix): a mixer is an endless decode stream; reading it
// moves on the streams added to it (see Bass.BASS_ChannelGetData). Also holds the Un4seen.Bass.Misc namespace, imported
// by the callers, from which nothing is used.
namespace Un4seen.Bass.AddOn.Mix
{
    public static class BassMix
    {
        public static int BASS_Mixer_StreamCreate(int freq, int chans, BASSFlag flags)
        {
            lock (Bass.Sync)
            {
                return Bass.Add(new BassStream
                {
                    Freq = freq,
                    Chans = chans,
                    SampleBytes = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0 ? 4 : 2,
                    Length = long.MaxValue
                });
            }
        }

        public static bool BASS_Mixer_StreamAddChannel(int handle, int channel, BASSFlag flags)
        {
            return Bass.AddToMixer(handle, channel);
        }

        public static bool BASS_Mixer_ChannelRemove(int handle)
        {
            return Bass.RemoveFromMixer(handle);
        }
    }
}

namespace Un4seen.Bass.Misc
{
    internal static class Namespace
    {
    }
}
