/*
 * Sets up, lists and frees audio output devices through the BASS and BASSASIO libraries, and turns
 * channel choices into BASS speaker flags. Most methods walk a device list by position and use the
 * loop index as the device number. Several call SetDevice on each device in turn, which changes
 * the library's current device as a side effect. InitAsioDevices fills the shared Asio.SoundCards
 * list with one BassAsioProc per ASIO device, then enables and starts the output channels. The
 * Release methods free every device with the same index walk, and the lookup methods return names
 * or indices that can be passed back into the channel calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.video
{
    public class BassAudioHelper
    {
        /// <summary>
        /// Sample rate in Hz passed to every BASS_Init call in this class.
        /// </summary>
        public const int FrequencyDefault = 44100;

        /// <summary>
        /// Adds exactly one entry to Asio.SoundCards for each enumerated ASIO device, in
        /// enumeration order, on success and on failure alike. If the list starts empty, entry i
        /// therefore lines up with ASIO device i.
        /// </summary>
        public void InitAsioDevices()
        {
            // Initialises BASS device 0 at the default rate before any ASIO setup; the return
            // value is not used.
            Bass.BASS_Init(0, FrequencyDefault, 0, IntPtr.Zero);
            Un4seen.BassAsio.BASS_ASIO_DEVICEINFO[] devices = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetDeviceInfos();
            // Running ASIO device index, advanced at the end of each pass so it stays in step with
            // the foreach.
            int i = 0;
            foreach (Un4seen.BassAsio.BASS_ASIO_DEVICEINFO device in devices)
            {
                if (Un4seen.BassAsio.BassAsio.BASS_ASIO_Init(i, Un4seen.BassAsio.BASSASIOInit.BASS_ASIO_THREAD))
                {
                    // The device has just been initialised, so it is made current before querying
                    // it; if that fails, a placeholder entry keeps the list aligned.
                    if (Un4seen.BassAsio.BassAsio.BASS_ASIO_SetDevice(i) == false)
                    {
                        LogWriter.WriteLine("Init ASIO SetDevice " + device.name + " " + Un4seen.BassAsio.BassAsio.BASS_ASIO_ErrorGetCode(), LogMode.Error, SourceThread.Ui);
                        BassAsioProc asioProc = new BassAsioProc(null);
                        Asio.SoundCards.Add(asioProc);
                        continue;
                    }
                    // GetInfo reads the current device, so it depends on the SetDevice call above
                    // succeeding.
                    var info = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetInfo();
                    BassAsioProc proc = new BassAsioProc(info);
                    Asio.SoundCards.Add(proc);
                    // A null Info still leaves its entry in the list, which keeps later indices
                    // aligned, but no channels are set up.
                    if (proc.Info == null)
                    {
                        LogWriter.WriteLine("Init ASIO BASS_ASIO_GetInfo " + device.name + " " + Un4seen.BassAsio.BassAsio.BASS_ASIO_ErrorGetCode(), LogMode.Error, SourceThread.Ui);
                        continue;
                    }
                    // Enables every output channel with the card's callback and switches it to
                    // float samples.
                    for (int j = 0; j < proc.Info.outputs; ++j)
                    {
                        // Reads the callback back through SoundCards[i], which is the proc just
                        // added only when the list index matches the device index.
                        Un4seen.BassAsio.BassAsio.BASS_ASIO_ChannelEnable(false, j, Asio.SoundCards[i].AsioProc, IntPtr.Zero);
                        Un4seen.BassAsio.BassAsio.BASS_ASIO_ChannelSetFormat(false, j, Un4seen.BassAsio.BASSASIOFormat.BASS_ASIO_FORMAT_FLOAT);
                    }
                }
                else
                {
                    LogWriter.WriteLine("Init ASIO " + device.name + " " + Un4seen.BassAsio.BassAsio.BASS_ASIO_ErrorGetCode(), LogMode.Error, SourceThread.Ui);
                    BassAsioProc asioProc = new BassAsioProc(null);
                    Asio.SoundCards.Add(asioProc);
                }
                // Runs once per device, after its channels are configured, and starts whichever
                // ASIO device is current if it is not already running.
                if (Un4seen.BassAsio.BassAsio.BASS_ASIO_IsStarted() == false)
                {
                    Un4seen.BassAsio.BassAsio.BASS_ASIO_Start(0);
                    Console.WriteLine(Un4seen.BassAsio.BassAsio.BASS_ASIO_ErrorGetCode());
                }
                i++;
            }

        }

    /// <summary>
    /// Calls BASS_Init on every listed device index with the speaker-assignment flag. A failure,
    /// such as a device that is already initialised, is logged and the loop goes on.
    /// </summary>
    public void InitAudioDevices()
    {
      BASS_DEVICEINFO[] devices = Bass.BASS_GetDeviceInfos();
      int i = 0;
      foreach (BASS_DEVICEINFO device in devices)
      {
        if (!Bass.BASS_Init(i, FrequencyDefault, BASSInit.BASS_DEVICE_CPSPEAKERS, IntPtr.Zero))
        {
          LogWriter.WriteLine(0, "Bass Init Failed, already initalised device?", LogMode.Error, SourceThread.MediaPlayer);
        }
        i++;
      }
    }
        /// <summary>
        /// Returns device names in BASS index order, so an array position is a valid device number.
        /// The Console lines only print diagnostics.
        /// </summary>
        public string[] GetAudioDevices()
        {

            List<string> devices = new List<string>();
            BASS_DEVICEINFO[] devicesinfo = Bass.BASS_GetDeviceInfos();
            int i = 0;
            foreach (BASS_DEVICEINFO device in devicesinfo)
            {
                devices.Add(device.name);
                Console.WriteLine(device.id);
                Console.WriteLine(device.name);
                Console.WriteLine(device.driver);
                Console.WriteLine(device.status);
                Console.WriteLine(device.type);
                Console.WriteLine(device.ToString());
                i++;
            }
            return devices.ToArray();
        }
        /// <summary>
        /// Builds labels "tx 1" to "tx N" for the N speakers that BASS reports for a device. For
        /// example, 2 speakers give {"tx 1","tx 2"}.
        /// </summary>
        public string[] GetAudioChannels(int index)
        {

            List<string> chan = new List<string>();
            // A negative index returns null, while a failed GetInfo returns an empty array, so
            // callers must handle both.
            if (index < 0)
            {
                return null;
            }
            // Changes the current BASS device as a side effect.
            Bass.BASS_SetDevice(index);
            BASS_INFO inf = new BASS_INFO();
      
            if (Bass.BASS_GetInfo(inf))
            {
                
                
                // Starts at 1 so the labels are one-based.
                for (int i = 1; i < inf.speakers + 1; i++)
                {
                    chan.Add("tx " + i);
                }
            }

            return chan.ToArray();
        }
        /// <summary>
        /// Returns the index of the first device whose name matches exactly (ordinal,
        /// case-sensitive), or -1 if none does.
        /// </summary>
        public int GetDeviceByName(string name)
        {
            BASS_DEVICEINFO[] devices = Bass.BASS_GetDeviceInfos();
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].name.Equals(name))
                {
                    return i;

                }
            }
            return -1;
        }
        /// <summary>
        /// Same lookup as GetDeviceByName, but over the ASIO device list.
        /// </summary>
        public int GetAsioDeviceByName(string name)
        {
            Un4seen.BassAsio.BASS_ASIO_DEVICEINFO[] devices = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetDeviceInfos();
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].name.Equals(name))
                {
                    return i;

                }
            }
            return -1;

        }
        /// <summary>
        /// Returns ASIO device names in index order and prints each device's output channel info to
        /// the console.
        /// </summary>
        public string[] GetAsioDevices()
        {
            List<string> devices = new List<string>();
            Un4seen.BassAsio.BASS_ASIO_DEVICEINFO[] devicesinfo = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetDeviceInfos();
            int i = 0;
            foreach (Un4seen.BassAsio.BASS_ASIO_DEVICEINFO device in devicesinfo)
            {
                devices.Add(device.name);

                // Selects each device in turn, so the last device stays current afterwards.
                Un4seen.BassAsio.BassAsio.BASS_ASIO_SetDevice(i);
                var info = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetInfo();
                if (info != null)
                {
                    for (int j = 0; j < info.outputs; ++j)
                    {
                        Console.WriteLine(Un4seen.BassAsio.BassAsio.BASS_ASIO_ChannelGetInfo(false, j));
                    }
                }
       
                i++;
            }
            return devices.ToArray();
        }
        /// <summary>
        /// Frees each ASIO device by making it current first, because BASS_ASIO_Free acts on the
        /// current device.
        /// </summary>
        public void ReleaseAsioDevices()
        {
            Un4seen.BassAsio.BASS_ASIO_DEVICEINFO[] devices = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetDeviceInfos();
            for (int i = 0; i < devices.Length; i++)
            {
                Un4seen.BassAsio.BassAsio.BASS_ASIO_SetDevice(i);
                Un4seen.BassAsio.BassAsio.BASS_ASIO_Free();
            }
        }
        /// <summary>
        /// Same select-then-free walk for BASS devices.
        /// </summary>
        public void ReleaseBassDevices()
        {
          BASS_DEVICEINFO[] devices = Bass.BASS_GetDeviceInfos();
          for (int i = 0; i < devices.Length; i++)
          {
            Bass.BASS_SetDevice(i);
            Bass.BASS_Free();
          }
        }

        /// <summary>
        /// Lists output channel names for one ASIO device. In stereo mode only the even channels
        /// are listed, each standing for a pair; for example, 8 outputs give the names of channels
        /// 0, 2, 4 and 6.
        /// </summary>
        public string[] GetAsioChannels(int deviceId, bool stereo)
        {
            int step = 1;
            if (stereo == true)
            {
                step = 2;
            }
            List<string> chan = new List<string>();
            if (Un4seen.BassAsio.BassAsio.BASS_ASIO_SetDevice(deviceId))
            {

                Un4seen.BassAsio.BASS_ASIO_INFO inf = Un4seen.BassAsio.BassAsio.BASS_ASIO_GetInfo();
                if (inf != null)
                {

                    // If a channel's info is null it is skipped, so a position in the result may
                    // not equal channel index/step.
                    for (int i = 0; i < inf.outputs; i+=step)
                    {
                        var chaninfo = Un4seen.BassAsio.BassAsio.BASS_ASIO_ChannelGetInfo(false, i);

                        if (chaninfo != null)
                        {
                            chan.Add(chaninfo.name);
                        }

                    }
                }
            }
            return chan.ToArray();
        }

        /// <summary>
        /// Maps a StereoChannel choice to a BASS speaker flag; unknown values fall back to the
        /// front pair.
        /// </summary>
        public BASSFlag GetBassFlagFromBalance(StereoChannel stereoChannel)
        {

            switch (stereoChannel)
            {
                case StereoChannel.Centre:
                    return BASSFlag.BASS_SPEAKER_FRONT;
                case StereoChannel.Left:
                    return BASSFlag.BASS_SPEAKER_FRONTLEFT;
                case StereoChannel.Right:
                    return BASSFlag.BASS_SPEAKER_FRONTRIGHT;
                // The Sub choices use the centre/LFE pair: stereo takes both, left takes centre
                // and right takes LFE.
                case StereoChannel.SubStereo:
                    return BASSFlag.BASS_SPEAKER_CENLFE;
                case StereoChannel.SubLeft:
                    return BASSFlag.BASS_SPEAKER_CENTER;
                case StereoChannel.SubRight:
                    return BASSFlag.BASS_SPEAKER_LFE;
                case StereoChannel.RearStereo:
                    return BASSFlag.BASS_SPEAKER_REAR;
                case StereoChannel.RearLeft:
                    return BASSFlag.BASS_SPEAKER_REARLEFT;
                case StereoChannel.RearRight:
                    return BASSFlag.BASS_SPEAKER_REARRIGHT;
                case StereoChannel.Rear2Stereo:
                    return BASSFlag.BASS_SPEAKER_REAR2;
                case StereoChannel.Rear2Left:
                    return BASSFlag.BASS_SPEAKER_REAR2LEFT;
                case StereoChannel.Rear2Right:
                    return BASSFlag.BASS_SPEAKER_REAR2RIGHT;
                default:
                    return BASSFlag.BASS_SPEAKER_FRONT;

            }
        }
        /// <summary>
        /// Maps a zero-based channel number to a single speaker flag in the order FL, FR, RL, RR,
        /// C, LFE, R2L, R2R. Any other number gives BASS_DEFAULT.
        /// </summary>
        public BASSFlag GetBassFlagFromBalance(int channel)
        {

            switch (channel)
            {
                case 0:
                    return BASSFlag.BASS_SPEAKER_FRONTLEFT;
                case 1:
                    return BASSFlag.BASS_SPEAKER_FRONTRIGHT;
                case 2:
                    return BASSFlag.BASS_SPEAKER_REARLEFT;
                case 3:
                    return BASSFlag.BASS_SPEAKER_REARRIGHT;
                case 4:
                    return BASSFlag.BASS_SPEAKER_CENTER;
                case 5:
                    return BASSFlag.BASS_SPEAKER_LFE;
                case 6:
                    return BASSFlag.BASS_SPEAKER_REAR2LEFT;
                case 7:
                    return BASSFlag.BASS_SPEAKER_REAR2RIGHT;
                default:
                    return BASSFlag.BASS_DEFAULT;

            }

        }
    }
}
