// A temporary application root with the program's settings created on it, as DLP.SetEnvironment and
// DLP.CheckStorage do for Linux (separator "/"), but rooted in a temp folder instead of /ims/player/.
namespace BackEnd.Tests.Support
{
    using System;
    using System.IO;
    using System.Threading;
    using com.torrino.common;
    using com.torrino.config;
    using com.torrino.dlp;
    using com.torrino.player;
    using com.torrino.web;

    public sealed class TempRoot : IDisposable
    {
        /// <summary>
        /// The static values the constructor overwrites. Field initialisers run before the
        /// constructor body, so these hold the values from before this root, and Dispose puts them
        /// back.
        /// </summary>
        private readonly string _separator = GLOBAL.DIRECTORY_SEPERATOR;
        private readonly string _apiKey = GLOBAL.API_KEY_CURRENT;
        private readonly bool _msDates = JavaScriptDateHandling.UseMicrosoftDateHandling;
        private readonly SupportedPlatforms _platform = DLP.CurrentPlatform;
        private readonly GeneralSettings _general = DLP.GeneralSettings;
        private readonly DownloadSettings _download = DLP.DownloaderSettings;

        public TempRoot()
        {
            // A GUID-named folder under the system temp path keeps each test's root apart from
            // every other test's. The trailing "/" matches the separator set just below, so later
            // paths can be built by appending names to Path.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "backend-test-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(Path);
            GLOBAL.DIRECTORY_SEPERATOR = "/";
            GLOBAL.API_KEY_CURRENT = GLOBAL.APIKEY_LINUX;
            JavaScriptDateHandling.UseMicrosoftDateHandling = true;
            DLP.CurrentPlatform = SupportedPlatforms.Linux;
            LogWriter.Init();
            DLP.GeneralSettings = new GeneralSettings(Path);
            DLP.DownloaderSettings = new DownloadSettings(Path);
            // If the loaded downloader settings have no application path, the temp root is used,
            // so that path also points inside this test's folder.
            if (string.IsNullOrEmpty(DLP.DownloaderSettings.ApplicationPath)) { DLP.DownloaderSettings.ApplicationPath = Path; }
            Channel = new PlayerSettings(1, Path);
            var channel = Channel;
            // CheckStorage takes the channel by ref, so it is passed through a local variable. The
            // get-only Channel property keeps the object built on the line above.
            DLP.CheckStorage(ref channel, Path);
        }

        /// <summary>The root folder, ending with '/'.</summary>
        public string Path { get; }

        /// <summary>Channel 1 (the first channel; DLP.Player[0] is a placeholder): Settings/Channel1.ini.</summary>
        public PlayerSettings Channel { get; }

        public string MediaPath => DLP.GeneralSettings.MediaPath;

        /// <summary>The channel database file a channel opens: Database/{index}/Database.db.</summary>
        public string DatabaseFile(int channelIndex = 1)
        {
            return new DatabaseChecks().DatabasePath(Path, channelIndex);
        }

        public void Dispose()
        {
            // Restores every captured static and then re-initialises LogWriter, so the writer
            // starts again under the restored settings rather than the temp ones.
            DLP.GeneralSettings = _general;
            DLP.DownloaderSettings = _download;
            DLP.CurrentPlatform = _platform;
            GLOBAL.DIRECTORY_SEPERATOR = _separator;
            GLOBAL.API_KEY_CURRENT = _apiKey;
            JavaScriptDateHandling.UseMicrosoftDateHandling = _msDates;
            LogWriter.Init();
            // Tries up to five deletes, waiting 200 ms after an IO or access error, for example a
            // file that is still open. If every attempt fails, the folder is left behind and no
            // exception escapes Dispose.
            for (int i = 0; i < 5 && Directory.Exists(Path); i++)
            {
                try { Directory.Delete(Path, true); }
                catch (IOException) { Thread.Sleep(200); }
                catch (UnauthorizedAccessException) { Thread.Sleep(200); }
            }
        }
    }
}
