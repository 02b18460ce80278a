/*
 * Plays an audio file through BASS on an ASIO output channel behind the IVideoMediaPlayer
 * interface. Play decodes the file into a float stream and adds it to the mixer kept in that
 * device channel's AudioMixer slot in Asio.SoundCards. It records the stream as Stream1 or Stream2
 * according to the player index, then starts ASIO and unpauses the channel, while BassAsioProc's
 * callback reads from that mixer. Two wrappers can share one device channel and its mixer, one per
 * slot. Fade changes the stream's own volume, and on fade-down it detaches the stream and clears
 * the slot; Dispose clears the slot and frees the stream.
 */
using System;
using com.torrino.common;
using com.torrino.config;
using com.torrino.player;
using DirectShowLib;
using MediaType = com.torrino.player.MediaType;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.BassAsio;

namespace com.torrino.video
{
	public class BassAsioWrapper : IVideoMediaPlayer, IDisposable
	{
		/// <summary>
		/// BASS handle of the current decode stream; 0 before the first successful Play.
		/// </summary>
		private int _streamId;
		/// <summary>
		/// Mixer the stream was added to; it may have been created by the other wrapper sharing
		/// this device channel.
		/// </summary>
		private int _mixerId;
		/// <summary>
		/// Flipped by Pause to choose between pausing and unpausing the ASIO channel; Play sets it
		/// true.
		/// </summary>
		private bool _isPlaying;
		/// <summary>
		/// 1 selects the slot's Stream1; any other value selects Stream2.
		/// </summary>
		private int _playerIndex;

		public int LevelL { get; set; }
		public int LevelR { get; set; }

		#region Properties ...

		private int _bassBufferLength = -1;
		private ChannelConfiguration Settings { get; set; }
		private PlayItem NowPlaying { get; set; }
		public int ChannelIndex { get; set; }

		// Concrete impl ...
		public string MediaPath { get; set; }
		public int DeviceId { get; set; }
		public int ChannelId { get; set; }

		#endregion

		#region Constructor ...

		/// <summary>
		/// Stores the root path, the device and channel that index Asio.SoundCards and its
		/// Decoders, and the slot number; no BASS call is made before Play.
		/// </summary>
		public BassAsioWrapper(string rootPath, int device, int channel, int playerIndex)
		{
			this.MediaPath = rootPath;
			this.DeviceId = device;
			this.ChannelId = channel;
			this._playerIndex = playerIndex;
		}

		#endregion

		// Interface methods ...
		#region Interface properties ...

		public long Position
		{ 
			get;
			private set;
		}

		public long Duration
		{
			get;
			private set;
		}

		public int Volume
		{
			get;
		}

		public bool Mute { get; set; }

		public int Count
		{
			get;
		}

		public CrossFade CrossfadeSettings { get; set; }

		#endregion

		#region Initialise ...

		/// <summary>
		/// Only records settings, crossfade and item and returns 0. Unlike Play, it keeps a null
		/// CrossFade as null, which SetAudioFade treats as fade up at once.
		/// </summary>
		public int Init(ref Device device, PlayerOutputMode mode, MediaType mType, IntPtr displayFormHandle, System.Drawing.Size displayFormSize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices)
		{
			this.Settings = channelSettings;
			this.CrossfadeSettings = channelSettings.CrossFade;
			this.NowPlaying = mediaItem;
			return 0;
		}

		/// <summary>
		/// Returns 0 on success, and -1 when the device cannot be selected, the file stream cannot
		/// be created or an exception is caught.
		/// </summary>
		public int Play(ref Device device, PlayerOutputMode playbackMode, MediaType mediaFileType, IntPtr displayHandle, System.Drawing.Size displaySize, ChannelConfiguration channelSettings, PlayItem mediaItem, DsDevice[] dsSoundCardDevices)
		{
			try 
			{
				this.Settings = channelSettings;
				// A missing CrossFade becomes a default instance, so that IsPlayerFinished and
				// Fade can read its Duration.
				this.CrossfadeSettings = channelSettings.CrossFade ?? new CrossFade();
	            this.NowPlaying = mediaItem;

				if (!BassAsio.BASS_ASIO_SetDevice(this.DeviceId))
				{
					LogWriter.WriteLine(ChannelId,"BASS_ASIO_SetDevice " + Un4seen.Bass.Bass.BASS_ErrorGetCode(), LogMode.Error, SourceThread.MediaPlayer);
					return -1;
				}

				// A stream from an earlier Play is cleared from this slot and freed first, so a
				// repeat Play replaces the stream instead of adding a second one.
				if (_streamId != 0)
				{
					switch (_playerIndex)
					{
						case 1:
							Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream1 = 0;
							break;
						default:
							Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream2 = 0;
							break;
					}

					LogWriter.WriteLine(ChannelId, "FreeStream " + this._streamId, LogMode.Verbose, SourceThread.MediaPlayer);
					Un4seen.Bass.Bass.BASS_StreamFree(_streamId);
					_streamId = 0;
				}
				
				string fileName = NowPlaying.LongFileName(this.MediaPath, Settings.RamDiskMediaPath, this.Settings.Index);
				// BASS_STREAM_DECODE gives a decode-only stream that cannot play on its own; its
				// samples reach the device only through the mixer below.
				_streamId = Un4seen.Bass.Bass.BASS_StreamCreateFile(fileName, 0, 0, BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_STREAM_DECODE);
				LogWriter.WriteLine(ChannelId,"CreateStream " + this._streamId, LogMode.Verbose, SourceThread.MediaPlayer);

				if (this._streamId == 0)
				{
					LogWriter.WriteLine(ChannelId, "Unable to create file stream", LogMode.Warning, SourceThread.MediaPlayer);
					return -1;
				}

				LogWriter.WriteLine(ChannelId,"Set Stream Volume 1.0f "+ this._streamId, LogMode.Verbose, SourceThread.MediaPlayer);
				Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 1);
				
				// get the stream length
				long len = Un4seen.Bass.Bass.BASS_ChannelGetLength(_streamId); 
				LogWriter.WriteLine(ChannelId, "Stream Length " + len, LogMode.Verbose, SourceThread.MediaPlayer);

				// Converting bytes to seconds and casting to long drops the fraction, so 185.7 s
				// becomes 185.
				this.Duration = (long)Bass.BASS_ChannelBytes2Seconds(_streamId, len); // the length in seconds
				LogWriter.WriteLine(ChannelId, "Stream Duration " + this.Duration, LogMode.Verbose, SourceThread.MediaPlayer);

				// The first Play on a device channel creates a mono 44100 Hz decode mixer; later
				// Plays from either slot reuse it, so both streams mix into one output.
				if (Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Mixer == 0)
				{
					this._mixerId = BassMix.BASS_Mixer_StreamCreate(44100, 1, BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_STREAM_DECODE);
				}
				else
				{
					this._mixerId = Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Mixer;
				}

				BassMix.BASS_Mixer_StreamAddChannel(this._mixerId, this._streamId, BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_STREAM_DECODE);

				Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Mixer = this._mixerId;

				// A non-zero value already in this slot is only logged and then overwritten.
				switch (_playerIndex)
				{
					case 1:
						if (Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream1 != 0)
						{
							LogWriter.WriteLine(ChannelId, "StreamId Not unset ", LogMode.Warning, SourceThread.MediaPlayer);
						}
						Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream1 = this._streamId;
						break;
					default:
						if (Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream2 != 0)
						{
							LogWriter.WriteLine(ChannelId, "StreamId Not unset ", LogMode.Warning, SourceThread.MediaPlayer);
						}
						Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream2 = this._streamId;
						break;
				}
					
				if (!BassAsio.BASS_ASIO_IsStarted())
				{
					BassAsio.BASS_ASIO_Start(0);
				}

				// set the source rate
				BASS_CHANNELINFO chInfo = Un4seen.Bass.Bass.BASS_ChannelGetInfo(_streamId);
				LogWriter.WriteLine(ChannelId, "Stream Format " + chInfo, LogMode.Verbose, SourceThread.MediaPlayer);

				int mixFreq = Un4seen.Bass.Bass.BASS_ChannelGetInfo(this._mixerId).freq;
				double mRate = BassAsio.BASS_ASIO_GetRate();
				LogWriter.WriteLine(ChannelId, "Set Device Rate " + mRate + " -> " + mixFreq, LogMode.Verbose, SourceThread.MediaPlayer);
				// The device rate is set to the mixer's rate, which also changes it for any other
				// stream already playing on that device.
				BassAsio.BASS_ASIO_SetRate(mixFreq);

				// Rates are compared after truncating the double rate to int, and the channel rate
				// is changed only when it differs.
				if ((int)BassAsio.BASS_ASIO_ChannelGetRate(false, this.ChannelId) != mixFreq)
				{
					BassAsio.BASS_ASIO_ChannelSetRate(false, this.ChannelId, mixFreq);
					LogWriter.WriteLine(ChannelId, "Set Channel Frequency " + mixFreq, LogMode.Verbose, SourceThread.MediaPlayer);
				}

				// Clearing the pause flag unpauses the output channel, which also undoes an
				// earlier Stop or Pause.
				BassAsio.BASS_ASIO_ChannelReset(false, this.ChannelId, BASSASIOReset.BASS_ASIO_RESET_PAUSE);
				_isPlaying = true;

				return 0;
			}

			catch (Exception ex)
			{
				LogWriter.WriteLine(ChannelId, "Play() " + ex, LogMode.Error, SourceThread.MediaPlayer);
				return -1;
			}
		}

		void _plm_Play_Notification(object sender, EventArgs e)
		{
		}

		#endregion

		#region Playback control methods ...

		public int Play(int channelIndex)
		{
			return 0;
		}

		/// <summary>
		/// The percent is turned into bytes and then into seconds. Division comes first and the
		/// percent is truncated: for a length of 1,000,050 bytes and 37.9 percent, 1,000,050/100 =
		/// 10,000 and 10,000*37 = 370,000 bytes.
		/// </summary>
		public void Seek(int channelIndex, float positionPercent)
		{
			Un4seen.Bass.Bass.BASS_SetDevice(this.DeviceId);
			long pos = Un4seen.Bass.Bass.BASS_ChannelGetLength(_streamId) / 100 * (long)positionPercent;
			double duration = Bass.BASS_ChannelBytes2Seconds(_streamId, pos); // the length in seconds
			Un4seen.Bass.Bass.BASS_ChannelSetPosition(_streamId, duration);
		}

		/// <summary>
		/// Pauses the whole ASIO output channel; the stream stays in the mixer and keeps its
		/// position.
		/// </summary>
		public int Stop(int channelIndex)
		{
			BassAsio.BASS_ASIO_SetDevice(this.DeviceId);
			BassAsio.BASS_ASIO_ChannelPause(false, this.ChannelId);

			return 0;
		}

		/// <summary>
		/// With GetPosition it reports finished once the whole-second position reaches Duration
		/// minus the crossfade, so that the next item can start during the fade: Duration 200 with
		/// crossfade 5 returns true from 195. Otherwise an EndTimeInSeconds of -1 means the item
		/// never finishes.
		/// </summary>
		public bool IsPlayerFinished(int channelIndex, QueryPlaybackMethod queryMethod, ref PlayItem media)
		{
			if (queryMethod == QueryPlaybackMethod.GetPosition)
			{
				BassAsio.BASS_ASIO_SetDevice(this.DeviceId);
				long pos = Un4seen.Bass.Bass.BASS_ChannelGetPosition(_streamId);
				this.Position = (long)Bass.BASS_ChannelBytes2Seconds(_streamId, pos);
				if (this.Position >= (this.Duration - this.CrossfadeSettings.Duration))
				{
					return true;
				}
				return false;
			}

			if (NowPlaying.EndTimeInSeconds == -1)
			{
				return false;
			}

			// Ticks / 10,000,000 gives whole seconds from DateTime's zero point in local time, so
			// EndTimeInSeconds must be on that same scale.
			if (DateTime.Now.Ticks/10000000 < (NowPlaying.EndTimeInSeconds - NowPlaying.CrossFade))
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Volume ...

		/// <summary>
		/// Sets the ASIO channel volume, not the stream's, so it affects both slots mixed there; 75
		/// becomes 0.75. It returns -1 only when an exception is caught.
		/// </summary>
		public int SetVolume(int percentage)
		{
			try 
			{
				BassAsio.BASS_ASIO_SetDevice(this.DeviceId);
				float volume = percentage / 100f;
				BassAsio.BASS_ASIO_ChannelSetVolume(false, this.ChannelId, volume);
				return 0;
			}

			catch (Exception ex)
			{
				LogWriter.WriteLine(ChannelId, "SetVolume() " + ex, LogMode.Error, SourceThread.MediaPlayer);
				return -1;
			}
		}

		/// <summary>
		/// Works on the stream volume attribute. FadeDown and FadeUp step it by 0.1 and block the
		/// calling thread between steps.
		/// </summary>
		public void Fade(CrossfadeType requestFade, CrossfadeDirection crossfadeDirection)
		{
			// Set by the fade-down cases; the finally block then detaches the stream and clears
			// this slot, even after an early return or a caught exception.
			bool remove = false;

			try
			{
				BassAsio.BASS_ASIO_SetDevice(this.DeviceId);

				// One tenth of the crossfade in milliseconds per 0.1 step: a 5 s crossfade gives
				// 5*1000/10 = 500 ms, about 5 s in all.
				int delay = this.CrossfadeSettings.Duration * 1000 / 10;

				if (_streamId == 0)
				{
					return;
				}

				switch (requestFade)
				{
					case CrossfadeType.Mute:
					case CrossfadeType.FadeDownNow:
						remove = true;
						Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 0);
						break;
					
					case CrossfadeType.NoFade:
					case CrossfadeType.FadeUpNow:
						Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 1);
						break;

					case CrossfadeType.FadeDown:
						remove = true;
						float volDown = 1;

						// Volume falls by 0.1 and is clamped at 0, where the method returns.
						// Shutting down the application ends the loop with the volume part way
						// down.
						while (!GLOBAL.MODE_SHUTDOWN_APP)
						{
							volDown -= 0.1f;

							if (volDown <= 0) 
							{
								volDown = 0;
							}

							Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, volDown);

							if (volDown <= 0)
							{
								Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 0);
								return;
							}
							System.Threading.Thread.Sleep(delay);
						} break;

					case CrossfadeType.FadeUp:
						float volUp = 0;

						// The fade-up climbs from 0 to 1 and never removes the stream; shutting
						// down also leaves it part way.
						while (!GLOBAL.MODE_SHUTDOWN_APP)
						{
							volUp += 0.1f;

							if (volUp >= 1) 
							{
								volUp = 1;
							}

							Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, volUp);

							if (volUp >= 1)
							{
								Un4seen.Bass.Bass.BASS_ChannelSetAttribute(_streamId, BASSAttribute.BASS_ATTRIB_VOL, 1);
								return;
							}
							System.Threading.Thread.Sleep(delay);
						} break;

					case CrossfadeType.FadeComplete:
						return;

					default:
						// An unknown type throws here, but the exception is caught and logged
						// below.
						throw new ArgumentOutOfRangeException("requestFade", requestFade, null);
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(this.ChannelId, "Fade() " + e, LogMode.Error, SourceThread.MediaPlayer);
			}
			finally
			{
				if (remove)
				{
					if (_streamId != 0)
					{
						BassMix.BASS_Mixer_ChannelRemove(_streamId);
					}

					switch (_playerIndex)
					{
						case 1:
							Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream1 = 0;
							break;
						default:
							Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId].Stream2 = 0;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Music fades up over the crossfade, or at once when Duration is 0, and adverts come in at
		/// once. Visuals are silenced and removed from the mixer, and other types keep the volume
		/// Play set.
		/// </summary>
		public void SetAudioFade(int channelIndex, MediaType mType)
		{
			// If CrossfadeSettings is null, the stream is faded up at once and the media type is
			// not consulted.
			if (this.CrossfadeSettings == null)
			{
				Fade(CrossfadeType.FadeUpNow, CrossfadeDirection.Both);
				return;
			}

			switch (mType)
			{
				case MediaType.Music:
					if (this.CrossfadeSettings.Duration == 0)
					{
						Fade(CrossfadeType.FadeUpNow, CrossfadeDirection.Both);
					}
					else
					{
						Fade(CrossfadeType.FadeUp, this.CrossfadeSettings.Direction);
					}
				break;

				case MediaType.Advert:
					Fade(CrossfadeType.FadeUpNow, CrossfadeDirection.Both);
					break;

				case MediaType.Visual:
					Fade(CrossfadeType.FadeDownNow, CrossfadeDirection.Both);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Toggles the whole output channel between paused and running, so both slots' streams
		/// pause together.
		/// </summary>
		public int Pause()
		{
			BassAsio.BASS_ASIO_SetDevice(this.DeviceId);

			if (_isPlaying)
			{
				BassAsio.BASS_ASIO_ChannelPause(false, this.ChannelId);
				_isPlaying = false;
			}
			else
			{
				BassAsio.BASS_ASIO_ChannelReset(false, this.ChannelId, BASSASIOReset.BASS_ASIO_RESET_PAUSE);
				_isPlaying = true;
			}
			return 0;
		}

		public void ResizeVideoWindow(int channelIndex, PlayerOutputMode playbackMode, int x, int y, int width, int height, IntPtr handle)
		{
		}

		#region IDisposable Code ...

		public void Dispose()
		{
			// Only this player's slot and stream are released; the device and the other player
			// sharing it play on, and BassAudioHelper frees the device.
			if (_streamId != 0)
			{
				AudioMixer slot = Asio.SoundCards[this.DeviceId].Decoders[this.ChannelId];
				if (_playerIndex == 1) slot.Stream1 = 0; else slot.Stream2 = 0;
			}
			// Freeing the stream also removes it from the shared mixer.
			Un4seen.Bass.Bass.BASS_StreamFree(_streamId);
		}

		#endregion
	}
}
