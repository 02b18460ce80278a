/*
 * Picks an audio output device and a stereo balance for a 1-based channel number, using the audio
 * renderers that DirectXAudioVideo2 lists. When there are at least as many devices as channels,
 * each channel gets its own device at centre balance. Otherwise channels share devices in pairs,
 * with odd channels on the left and even channels on the right. Any exception yields a SoundCard
 * with an empty device name and centre balance.
 */
using System;
using System.Collections;
using System.Linq;
using com.torrino.video;

namespace com.torrino.player
{
    public static class SuggestSoundCard
    {
        public static SoundCard SuggestCard(int channelIndex, int totalChannels)
        {
            try
            {
                using (DirectXAudioVideo2 daVideo = new DirectXAudioVideo2())
                {
                    bool splitStereo = true;
                    ArrayList audioList = daVideo.ListAudioRenderers(channelIndex, false);

                    StereoChannel balance = StereoChannel.Centre;
                    String deviceName = "";

                    // If the totalChannels is mre than the number of cards test for a Stereo Split
                    if (totalChannels > audioList.Count) // need split Stereo
                        splitStereo = false;
                    else // do not need split
                        splitStereo = true;

                    if (!splitStereo)
                    {
                        if (channelIndex % 2 == 0) // Even
                            balance = StereoChannel.Right;
                        else
                            balance = StereoChannel.Left;
                    }

                    if (splitStereo)
                    {
                        // channelIndex is 1-based here, so channel 1 uses audioList[0]. An index
                        // past the list leaves the device name empty, and channel 0 throws into
                        // the catch.
                        if (channelIndex <= audioList.Count)
                            deviceName = (String)audioList[channelIndex - 1];
                    }
                    else
                    {
                        if (channelIndex <= (audioList.Count * 2))
                        {
                            // Channels pair up on one device: 1 and 2 use index 0, 3 gives 0.5
                            // rounded to 1, 4 gives 1, and 5 and 6 give 2. With 2 devices and 4
                            // channels, channel 5 exceeds the limit and gets an empty name but
                            // Left balance.
                            if (channelIndex >= 3)
                            {
                                // (E.g. if outputs = 5 then (5/2 = 2.5 -1) rounded (2)
                                double calcChannelIndex = (channelIndex / 2.0) - 1;
                                calcChannelIndex = Math.Round(calcChannelIndex, MidpointRounding.AwayFromZero);
                                deviceName = (String)audioList[Convert.ToInt32(calcChannelIndex)];
                            }
                            else
                            {
                                deviceName = (String)audioList[0];
                            }
                        }
                    }

                    Console.WriteLine("Suggested Card for Channel " + channelIndex + " is " + deviceName + " using " + balance.ToString() + " balance");
                    return new SoundCard(deviceName, balance);
                }
            }
            catch (Exception) { return new SoundCard("", StereoChannel.Centre); }
        }

        public class SoundCard
        {
            public String AudioRenderer = "";
            public StereoChannel Balance;

            public SoundCard(String name, StereoChannel balance)
            {
                AudioRenderer = name;
                Balance = balance;
            }
        }
    }
}
