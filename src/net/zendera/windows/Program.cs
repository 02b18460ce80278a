namespace net.zendera.windows
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using com.torrino.common;
    using com.torrino.dlp;
    using net.zendera.dlp;

    /// <summary>
    /// The start: environment, skin, the service started behind the splash, then the main window.
    /// One optional argument, the IP address of another player, makes this a remote control of it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var platform = Environment.OSVersion.Platform == PlatformID.Unix ? SupportedPlatforms.Linux : SupportedPlatforms.Windows;
            DLP.SetEnvironment(platform, Application.StartupPath);
            if (DLP.Skin == null)
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
            }
            // The log views read the in-memory log, which only the Windows environment creates.
            if (LogWriter.PlayerLogs == null)
            {
                LogWriter.PlayerLogs = new LogFile(5000);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            DLP.Service = new NativeService();
            if (args.Length > 0)
            {
                DLP.AppMode = DLP.OperatingMode.Remote;
                DLP.RemoteClient = new SharedRemoteClient(DLP.GeneralSettings);
                DLP.RemoteClient.Start(DLP.DownloaderSettings);
            }

            new Thread(() =>
            {
                DLP.Service.Start();
                if (DLP.RemoteClient != null)
                {
                    ConnectRemote(args[0]);
                }
            }) { Name = "ServiceStart", IsBackground = true }.Start();

            Application.Run(new FrmSplash());
            Application.Run(new FrmMain());

            GLOBAL.MODE_SHUTDOWN_APP = true;
            DLP.Service.Stop();
        }

        /// <summary>
        /// Asks the player at that address for its channels and controls its first one.
        /// </summary>
        private static void ConnectRemote(string address)
        {
            DLP.RemoteClient.AddPlayerByIp(address);
            var connection = DLP.RemoteClient.PlayerConnectionIndexRecords().Find(c => c.Address == address || (c.Network != null && c.Network.Exists(n => n.Contains("//" + address + ":"))));
            if (connection == null)
            {
                LogWriter.WriteLine("No player answered at " + address, LogMode.Warning, SourceThread.RemoteClient);
                return;
            }
            DLP.RemoteClient.SetConnection(connection);
            LogWriter.WriteLine("Remote control of " + connection.Name + " at " + address, LogMode.Information, SourceThread.RemoteClient);
        }
    }
}
