/*
 * Brings up and tears down the player channels, downloader, server, optional remote-control server
 * and keyboard interrupt broker, all held in static members of DLP. The constructor loads settings
 * and checks storage for channel 1. Start then gets zones from the web API, or falls back to
 * per-channel settings files when there are none. It starts each channel in turn and waits for it
 * to finish initialising before starting the next. Dispose, and Stop through it, stops each
 * component and sets its DLP member to null. Join blocks the caller until the shutdown flag is
 * set.
 */
using com.torrino.common;
using com.torrino.config;
using com.torrino.player;
using com.torrino.server;
using com.torrino.web;
using net.zendera.dlp;
using net.zendera.windows;
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace com.torrino.dlp
{
    /// <summary>
    /// The shared RC and DLP service.
    /// </summary>
    public class SharedService : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedService"/> class.
        /// </summary>
        public SharedService()
        {
            // Errors are only logged, so construction never throws even if settings fail to load.
            try
            {
                // The downloader falls back to the general application path when it has none of
                // its own.
                if (string.IsNullOrEmpty(DLP.DownloaderSettings.ApplicationPath))
                    DLP.DownloaderSettings.ApplicationPath = DLP.GeneralSettings.ApplicationPath;

                // Settings must load before the next line reads VerboseLogging from them.
                DLP.LoadSettings(DLP.GeneralSettings.ApplicationPath);

                GLOBAL.MODE_LOGGING_VERBOSE = DLP.GeneralSettings.VerboseLogging;

                // CheckStorage receives the channel-1 settings by reference, and the local is not
                // used afterwards.
                var ss = new PlayerSettings(1, DLP.GeneralSettings.ApplicationPath);
                DLP.CheckStorage(ref ss, DLP.GeneralSettings.ApplicationPath);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SharedService " + ex.Message, LogMode.Wtf, SourceThread.Service);
            }
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the total number of channels that were started by <see cref="Start"/>.
        /// </summary>
        /// <value>
        /// The total channels.
        /// </value>
        public int TotalChannels { get; set; }

        /// <summary>
        /// True if running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public virtual bool Start()
        {
            try
            {
                List<Zone> zones = new List<Zone>();

                // The web API cache is cleared before any zones are requested.
                WebApiClientPlayer client = new WebApiClientPlayer(DLP.DownloaderSettings.Clone(),SourceThread.Service);
                client.CleanCache();

                int channelIndex = 1;

                // Index 0 holds a null placeholder so each player's list index equals its 1-based
                // channel number. This runs before the checks below, so an early false return
                // leaves only the placeholder.
                DLP.Player = new List<SharedPlayerChannel> { null };

                if (DLP.GeneralSettings == null)
                    return false;

                if (string.IsNullOrEmpty(DLP.GeneralSettings.LicenceKey))
                {
                    LogWriter.WriteLine("No licence key: the service does not start.", LogMode.Warning, SourceThread.Service);
                    return false;
                }

                try
                {
                    // Zones are always fetched on platforms other than Linux and Android. On those
                    // two they are fetched only when channel 1 has no settings file; otherwise
                    // zones stays empty and offline mode starts from the saved files.
                    bool JustCreateZone = true;

                    if (DLP.CurrentPlatform == SupportedPlatforms.Linux) JustCreateZone = false;
                    if (DLP.CurrentPlatform == SupportedPlatforms.Android) JustCreateZone = false;

                    if (!File.Exists(Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.SETTINGS_DIR, GLOBAL.SETTINGS_CHANNEL_FILE_NAME + channelIndex + GLOBAL.SETTING_FILE_EXTENSION)))
                    {
                        JustCreateZone = true;
                    }
                        
                    if (JustCreateZone)
                    {
                        zones = client.GetPlayerZones(DLP.GeneralSettings.LicenceKey);

                        LogWriter.WriteLine("Zones=" + zones.Count,
                            LogMode.Information, SourceThread.Service);
                    }
                }
                catch (Exception ex)
                {
                    // A failed fetch leaves zones empty, so start-up continues in offline mode.
                    LogWriter.WriteLine("GetPlayerZones " + ex.Message, LogMode.Error, SourceThread.Service);
                }

                if (zones == null || zones.Count == 0)
                {
                    LogWriter.WriteLine("Starting Offline Mode.",LogMode.Information,SourceThread.Service);

                    channelIndex = 1;
                    // The scan stops at the first channel number with no settings file, up to
                    // channel 255. For example, with files for channels 1 to 3 it breaks at 4.
                    for (; channelIndex < 256; channelIndex++)
                    {
                        if (!File.Exists(Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.SETTINGS_DIR, GLOBAL.SETTINGS_CHANNEL_FILE_NAME + channelIndex + GLOBAL.SETTING_FILE_EXTENSION)))
                        {
                            LogWriter.WriteLine("No more configurations found at " + channelIndex, LogMode.Information, SourceThread.Service);
                            break;
                        }

                        var ss = new PlayerSettings(channelIndex, DLP.GeneralSettings.ApplicationPath);
                        DLP.CheckStorage(ref ss, DLP.GeneralSettings.ApplicationPath);
                        DLP.Player.Add(new NativePlayer(ss));
                        DLP.Player[channelIndex].Start();

                        // Polls every 200 ms until the channel stops initialising, so channels
                        // come up strictly one after another.
                        while (DLP.Player[channelIndex].Initalising)
                            Thread.Sleep(200);

                        // In single-channel mode only the first channel is started.
                        if (GLOBAL.MODE_SINGLE_CHANNEL)
                            break;

                    }
                }
                else
                {
                    LogWriter.WriteLine("Starting Online. ", LogMode.Information, SourceThread.Service);

                    foreach (Zone zone in zones)
                    {
                        var ss = new PlayerSettings(channelIndex, DLP.GeneralSettings.ApplicationPath);
                        // The zone is applied to the settings before storage is checked and the
                        // player is built from them.
                        ss.SetZone(zone);

                        DLP.CheckStorage(ref ss, DLP.GeneralSettings.ApplicationPath);
                        DLP.Player.Add(new NativePlayer(ss));


                        DLP.Player[channelIndex].Start();

                        while (DLP.Player[channelIndex].Initalising)
                            Thread.Sleep(200);

                        channelIndex++;

                        if (GLOBAL.MODE_SINGLE_CHANNEL)
                            break;
                    }
                }

                // channelIndex is one past the last channel started, so subtracting 1 gives the
                // count; three zones give 4 - 1 = 3.
                LogWriter.WriteLine("Channels Started " + (channelIndex - 1), LogMode.Information, SourceThread.Service);

                // This stores channelIndex itself, the next unused index, rather than the logged
                // count.
                TotalChannels = channelIndex;

                // The downloader and server start only after every channel has finished
                // initialising.
                DLP.Downloader = new NativeDownloader(DLP.DownloaderSettings);
                DLP.Downloader.Start();

                DLP.Server = new NativeServer(DLP.GeneralSettings);
                DLP.Server.Start(DLP.DownloaderSettings);

                if (DLP.GeneralSettings.HttpdAutoStart)
                {
                    LogWriter.WriteLine("Starting Remote Control Server", LogMode.Information, SourceThread.Service);

                    List<string> channelNames = new List<string>();


                    // Names are collected in channel order starting at 1, which skips the
                    // placeholder.
                    for (int i = 1; i < DLP.Player.Count; i++)
                    {
                        channelNames.Add(DLP.Player[i].Settings.ZoneName);
                    }

                    DLP.RemoteServer = new SharedRemoteServer();
                    // new Guid throws if the licence key is not in GUID form. The outer catch then
                    // returns false, while the downloader and server are already running.
                    DLP.RemoteServer.Start(System.Convert.ToInt32(DLP.GeneralSettings.HttpPort),
                    System.IO.Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.DIRECTORY_HTTPD) + GLOBAL.DIRECTORY_SEPERATOR,
                    DLP.GeneralSettings.HttpIp,
                    channelNames,
                    DLP.GeneralSettings.SiteName,
                    new Guid(DLP.GeneralSettings.LicenceKey),
                    DLP.GeneralSettings.LicenceStat,
                    DLP.GeneralSettings.HttpdAuthorisationNumber);

                }

                // Because | binds tighter than &&, the platform test reads as Linux or Osx. The
                // broker therefore starts only when DLP.ChannelIndex names an existing channel
                // with interrupts enabled on one of those two platforms. The ?. makes the null
                // placeholder at index 0 fail the test.
                if (DLP.ChannelIndex < DLP.Player.Count
                    && DLP.Player[DLP.ChannelIndex]?.Settings.InterruptEnabled == true
                    && DLP.CurrentPlatform == SupportedPlatforms.Linux
                    | DLP.CurrentPlatform == SupportedPlatforms.Osx)
                {
                    DLP.Interupts = new SharedInteruptBroker();
                    DLP.Interupts.Start();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Anything already started stays running until Stop or Dispose is called.
                LogWriter.WriteLine("Start " + ex.Message, LogMode.Wtf, SourceThread.Service);
                return false;
            }
            finally
            {
                // This runs on every exit, including the early false returns and the catch, so
                // IsRunning is true after any Start call.
                IsRunning = true;
            }
        }

        /// <summary>
        /// Restarts the specified zone.
        /// </summary>
        /// <param name="channelIndex">Index of the channel.</param>
        public virtual void Restart(int channelIndex)
        {
            try
            {
                // A channel without a settings file is left as it is.
                if (!File.Exists(Path.Combine(DLP.GeneralSettings.ApplicationPath, GLOBAL.SETTINGS_DIR, GLOBAL.SETTINGS_CHANNEL_FILE_NAME + channelIndex + GLOBAL.SETTING_FILE_EXTENSION)))
                {
                    LogWriter.WriteLine("No configuration found for channel " + channelIndex, LogMode.Information, SourceThread.Service);
                    return;
                }
                    

                // An index outside DLP.Player throws here, and the catch below logs it.
                SharedPlayerChannel ss = DLP.Player[channelIndex];
                ss?.Restart();

                while (DLP.Player[channelIndex].Initalising) Thread.Sleep(200);


            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Stop " + ex.Message, LogMode.Wtf, SourceThread.Service);
            }
            finally
            {
                // Whatever the outcome, IsRunning is false after every Restart call.
                IsRunning = false;
            }
        }

        /// <summary>
        /// Stops this instance
        /// </summary>
        public virtual void Stop()
        {
            try
            {
                // All teardown goes through Dispose, so Stop and Dispose leave the same state.
                Dispose();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Stop " + ex.Message, LogMode.Wtf, SourceThread.Service);
            }
            finally
            {
                IsRunning = false;
            }
        }

        /// <summary>
        /// Releases the unused resources.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (DLP.Player != null)
                {
                    // Each channel is stopped before it is disposed, and ?. skips the null
                    // placeholder at index 0.
                    foreach (SharedPlayerChannel zone in DLP.Player)
                    {
                        zone?.Stop();
                        zone?.Dispose();
                    }

                    // The list is cleared and then dropped, so DLP.Player is null until Start
                    // builds a new one.
                    DLP.Player.Clear();
                    DLP.Player = null;
                }

                // Each component is stopped, disposed and nulled in turn, all inside one try. An
                // exception in any step skips every later step.
                DLP.Downloader?.Stop();
                DLP.Downloader?.Dispose();
                DLP.Downloader = null;

                DLP.Server?.Stop();
                DLP.Server?.Dispose();
                DLP.Server = null;

                // The remote server and client are stopped and nulled without being disposed.
                DLP.RemoteServer?.Stop();
                DLP.RemoteServer = null;
                DLP.RemoteClient?.Stop();
                DLP.RemoteClient = null;

                // The interrupt broker is aborted last, after the players it sends commands to are
                // gone.
                DLP.Interupts?.Stop();
                DLP.Interupts = null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Dispose " + ex.Message, LogMode.Wtf, SourceThread.Service);
            }
            finally
            {
                // IsRunning ends false even when teardown failed part way.
                this.IsRunning = false;
            }
        }


        /// <summary>
        /// Waits until the application is closing.
        /// </summary>
        public void Join()
        {
            try
            {
                // Checks the shutdown flag once a second, so Join can return up to a second after
                // the flag is set.
                while (!GLOBAL.MODE_SHUTDOWN_APP)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Join " + ex.Message, LogMode.Wtf, SourceThread.Service);
            }
        }

        #endregion Public Methods
    }
}
