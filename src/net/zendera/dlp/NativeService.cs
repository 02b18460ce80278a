/*
 * Brings the audio layer up and down around the shared service lifecycle. The constructor points
 * extra logging at the playback log path and logs the start. Start registers BassNet and
 * initialises audio and ASIO devices before the base service starts, while Stop shuts the base
 * service down first and then releases the devices.
 */
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.video;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.BassAsio;


namespace net.zendera.dlp
{
    public class NativeService : SharedService
    {
        public NativeService()
            : base()
        {
            LogWriter.ExtraLoggingPath = DLP.GeneralSettings.PlaybackLogs;
            LogWriter.WriteLine("Starting Application. " + GLOBAL.APPLICATION_NAME + " v" + GLOBAL.VERSION_LINUX, LogMode.Information, SourceThread.Service);
        }

        public override bool Start()
        {
            // register bassnet for the player
            BassNet.Registration("BASS_REGISTRATION_EMAIL", "BASS_REGISTRATION_KEY");

            // Setup audio devices on startup
            BassAudioHelper audio = new BassAudioHelper();
            // Standard devices are set up before ASIO ones, and Stop releases them in that same
            // order.
            audio.InitAudioDevices();
            audio.InitAsioDevices();
            return base.Start();
        }

        public override void Stop()
        {
            base.Stop();

            BassAudioHelper audio = new BassAudioHelper();
            if (!BassAsio.BASS_ASIO_IsStarted())
                BassAsio.BASS_ASIO_Stop();

            audio.ReleaseBassDevices();
            audio.ReleaseAsioDevices();
        }


    }
}
