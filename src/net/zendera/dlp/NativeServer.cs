/*
 * Extends the shared server with platform handlers for player events; Start and Stop chain to the
 * base class and then subscribe or unsubscribe five handlers on PlayerEventHandler. The handlers
 * build a channel 0 status report from the OS version, a fixed power state and optional mobile and
 * Wi-Fi statistics. They also return network details as text, reboot the machine, apply and
 * persist a master volume, and reload downloader settings. Every handler catches its own
 * exceptions and logs them through LogWriter, returning an empty or fallback value instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Un4seen.Bass;
using Un4seen.BassAsio;
using com.torrino.video;
using com.torrino.common;
using com.torrino.device;
using com.torrino.config;
using com.torrino.player;
using com.torrino.server;
using com.torrino.dlp;

namespace net.zendera.dlp
{
    public class NativeServer : SharedServer
    {
        #region Constructor

        public NativeServer(GeneralConfiguration config)
            : base(config)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Events are linked after the base start so the base setup runs first; each call adds one
        /// more subscription per event, so Start and Stop must be paired to keep a single handler
        /// on each.
        /// </summary>
        public override void Start(com.torrino.web.WebApiClientConnectionSettings settings)
        {
            base.Start(settings);
            this.LinkEvents();
        }

        public override void Stop()
        {
            base.Stop();
            this.UnlinkEvents();
        }

        public override void LinkEvents()
        {
            base.LinkEvents();
            // One try covers all five subscriptions, so an exception part way leaves the earlier
            // ones attached and skips the rest.
            try
            {
                PlayerEventHandler.ReloadSettingsEvent += new PlayerEventHandler.ReloadSettingsEventHandler(PlayerEventHandler_ReloadSettingsEvent);
                PlayerEventHandler.CreateStatusMessageEvent += new PlayerEventHandler.CreateStatusMessage(PlayerEventHandler_CreateStatusMessageEvent);
                PlayerEventHandler.RestartOperatingSystemEvent += PlayerEventHandler_RestartOperatingSystemEvent;
                PlayerEventHandler.MasterVolumeChangedEvent += PlayerEventHandler_MasterVolumeChanged;
                PlayerEventHandler.SubmitNetworkInformationEvent += new PlayerEventHandler.SubmitNetworkInformation(PlayerEventHandler_SubmitNetworkInformation);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine("LinkEvents " + e.Message, LogMode.Error, SourceThread.Server);
            }
        }

        public override void UnlinkEvents()
        {
            base.UnlinkEvents();
            try
            {
                // The removal uses delegates built from the same methods, which C# treats as equal
                // to the ones added, so each removal cancels one earlier subscription.
                PlayerEventHandler.ReloadSettingsEvent -= new PlayerEventHandler.ReloadSettingsEventHandler(PlayerEventHandler_ReloadSettingsEvent);
                PlayerEventHandler.CreateStatusMessageEvent -= new PlayerEventHandler.CreateStatusMessage(PlayerEventHandler_CreateStatusMessageEvent);
                PlayerEventHandler.RestartOperatingSystemEvent -= PlayerEventHandler_RestartOperatingSystemEvent;
                PlayerEventHandler.MasterVolumeChangedEvent -= PlayerEventHandler_MasterVolumeChanged;
                PlayerEventHandler.SubmitNetworkInformationEvent -= new PlayerEventHandler.SubmitNetworkInformation(PlayerEventHandler_SubmitNetworkInformation);

            }
            catch (Exception e)
            {
                LogWriter.WriteLine("UnlinkEvents " + e.Message, LogMode.Error, SourceThread.Server);
            }

        }

        #endregion

        #region private methods

        /// <summary>
        /// Every entry goes to channel 0, and each data source sits in its own try so that one
        /// failing source still lets the others and the version entry through.
        /// </summary>
        private List<PlayerMessage> PlayerEventHandler_CreateStatusMessageEvent(object sender, System.EventArgs e)
        {
            MessageBuilder message = new MessageBuilder();
            int channel = 0;
            try
            {
                LogWriter.WriteLine("CreateNativeStatusMessageEvent ", LogMode.Verbose, SourceThread.Server);

                message.Add(channel, PlayerMessages.PlayerVersion, GLOBAL.VERSION_WINDOWS_2);

                try
                {
                    // The four Version parts are joined with dots: major 10, minor 0, build 19045
                    // and revision 0 give "10.0.19045.0". A failure is added to the message as an
                    // Error entry as well as logged.
                    message.Add(channel, PlayerMessages.PlatformVersion, Environment.OSVersion.Version.Major + "." +
                        Environment.OSVersion.Version.Minor + "." +
                        Environment.OSVersion.Version.Build + "." +
                        Environment.OSVersion.Version.Revision
                        );
                }
                catch (Exception ex)
                {
                    message.Add(channel, PlayerMessages.Error, "Unable to get platform version. " + ex.Message);
                    LogWriter.WriteLine("CreateNativeStatusMessageEvent " + ex.Message, LogMode.Error, SourceThread.Server);
                }

                // add power state
                try
                {
                    // The power state is always reported as "1"; the catch would put the exception
                    // text in its place.
                    message.Add(channel, PlayerMessages.PowerState, "1");
                }
                catch (Exception pex)
                {
                    message.Add(channel, PlayerMessages.PowerState, pex.Message);
                }

                try
                {
                    // Mobile stats are read only when the mobile configuration file exists under
                    // the application's configuration directory, and SIM, network type and signal
                    // are each added only when not null.
                    if (File.Exists(Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.DIRECTORY_CONFIGURATION, GLOBAL.FILE_MOBILE_CONF)))
                    {

                        // add specific network stats
                        MobileData networkStats = NetworkDevice.GetMobileStats(Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.DIRECTORY_CONFIGURATION, GLOBAL.FILE_MOBILE_CONF));
                        if (networkStats.Sim != null)
                            message.Add(channel, PlayerMessages.SimSerialNumber, networkStats.Sim);
                        if (networkStats.Network != null)
                            message.Add(channel, PlayerMessages.NetworkConnectionType, networkStats.Network);
                        if (networkStats.Signal != null)
                            message.Add(channel, PlayerMessages.GSMSignal, networkStats.Signal);

                    }
                }
                catch (Exception e3)
                {
                    LogWriter.WriteLine("Error getting mobile stats " + e3.Message, LogMode.Error, SourceThread.Server);
                }

                try
                {
                    // This block runs after the mobile one and adds entries under the same
                    // NetworkConnectionType and GSMSignal keys, so when both files exist the
                    // builder is given both sets.
                    if (File.Exists("/usr/bin/check_wifi"))
                    {
                        MobileData wifiStats = NetworkDevice.GetWifiStats();
                        if (wifiStats.Network != null)
                            message.Add(channel, PlayerMessages.NetworkConnectionType, wifiStats.Network);
                        if (wifiStats.Signal != null)
                            message.Add(channel, PlayerMessages.GSMSignal, wifiStats.Signal);
                        if (wifiStats.Quality != null)
                            message.Add(channel, PlayerMessages.SignalQuality, wifiStats.Quality);
                    }
                }
                catch (Exception e3)
                {
                    LogWriter.WriteLine("Error getting mobile stats " + e3.Message, LogMode.Error, SourceThread.Server);
                }

                // Without a player list, the reply holds only the channel 0 entries gathered
                // above.
                if (DLP.Player == null)
                    return message.Messages;

                for (channel = 1; channel < DLP.Player.Count; channel++)
                {

                }

            }
            catch (Exception exception)
            {
                // Whatever entries were added before the error are still returned.
                LogWriter.WriteLine("ServerProcess Status " + exception.Message, LogMode.Error, SourceThread.Server);
            }

            return message.Messages;
        }

        /// <summary>
        /// Returns the Wi-Fi details, a newline, then the MAC address message; without the
        /// check_wifi file the first part is empty, so the text begins with the newline. Any
        /// failure yields an empty string.
        /// </summary>
        private string PlayerEventHandler_SubmitNetworkInformation(object sender, PlayerEventArgs e)
        {
            try
            {
                string networkStats = string.Empty;
                if (File.Exists("/usr/bin/check_wifi"))
                {
                    networkStats = NetworkDevice.GetWifiStats().Details;
                }
                return networkStats + "\n" + NetworkDevice.GetWifiNetworkMacAddressMessage();

            }
            catch (Exception e2)
            {
                LogWriter.WriteLine("PlayerEventHandler_SubmitNetworkInformation " + e2.Message, LogMode.Error, SourceThread.Server);
                return string.Empty;
            }
        }

        private void PlayerEventHandler_RestartOperatingSystemEvent(object sender, RestartOSEventArgs e)
        {
            try
            {
                // Two reboot commands are started one after the other without waiting, first
                // through su and then directly; if starting the first throws, the second is not
                // tried because both share one catch.
                Process p = new Process { StartInfo = new ProcessStartInfo("su", "-c reboot") };
                p.Start();

                Process p2 = new Process { StartInfo = new ProcessStartInfo("reboot") };
                p2.Start();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("PlayerEventHandler_RestartOperatingSystemEvent " + ex.Message, LogMode.Error, SourceThread.Server);
            }
        }

        private int PlayerEventHandler_MasterVolumeChanged(object sender, PlayerEventArgs e)
        {
            try
            {
                // The volume is parsed from ExtraData, stored on that channel's settings and saved
                // for that channel. The parsed value is returned, and after a failure the same
                // conversion is returned instead.
                DLP.Player[e.Channel].Settings.MasterVolume = Convert.ToInt32(e.ExtraData);
                DLP.SaveSettings(e.Channel);
                return Convert.ToInt32(e.ExtraData);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("ServerProcess PlayerEventHandler_SetMasterVolume " + ex.Message, LogMode.Error, SourceThread.Server);
                return Convert.ToInt32(e.ExtraData);
            }
        }

        private void PlayerEventHandler_ReloadSettingsEvent(object sender, PlayerEventArgs e)
        {
            try
            {
                // The current downloader settings are cloned before being passed to
                // DownloadConfig, and then the settings for index 0 are saved.
                DLP.DownloadConfig(DLP.DownloaderSettings.Clone());
                DLP.SaveSettings(0);
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine("ServerProcess PlayerEventHandler_ReloadSettingsEvent " + exception.Message, LogMode.Error, SourceThread.Server);
            }
        }

        #endregion

    }
}
