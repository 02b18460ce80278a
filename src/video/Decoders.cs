/*
 * Per-device ASIO output state: each BassAsioProc holds one AudioMixer slot per output channel, or
 * none when Info is null, plus a callback that fills a channel's buffer from its slot's mixer.
 */
using System;
using System.Collections.Generic;
using Un4seen.BassAsio;

namespace com.torrino.video
{
	public class AudioMixer
	{
		public int Mixer { get; set; }
		public int Stream1 { get; set; }
		public int Stream2 { get; set; }

		public AudioMixer()
		{
		}
	}

	public class BassAsioProc
	{
		public List<AudioMixer> Decoders;
		public ASIOPROC AsioProc;
		public BASS_ASIO_INFO Info;

		public BassAsioProc(BASS_ASIO_INFO info)
		{
			Decoders = new List<AudioMixer>();
			AsioProc = AsioCallback;
			Info = info;

			if (Info == null)
			{
				return;
			}

			for (int i = 0; i < Info.outputs; i++)
			{
				Decoders.Add(new AudioMixer());
			}
		}

		/// <summary>
		/// Returns the bytes written, or 0, meaning no data, when the channel has no mixer,
		/// BASS_ChannelGetData returns -1, or an access violation is caught.
		/// </summary>
		private int AsioCallback(bool input, int channel, IntPtr buffer, int length, IntPtr user)
		{
			int renderLen;

			try
			{
				if (Decoders[channel].Mixer == 0)
				{
					return 0;
				}

				// get data from the mixer
				int getLen = Un4seen.Bass.Bass.BASS_ChannelGetData(Decoders[channel].Mixer, buffer, length);

				if (getLen < 0)
				{
					return 0;
				}

				renderLen = getLen;				/* set value to return */

			}
			catch (AccessViolationException)
			{
				return 0;
			}

			return renderLen;
		}
	}
}
