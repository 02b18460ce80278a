using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.torrino.common;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.downloader;
using com.torrino.encryption;
using com.torrino.player;
using com.torrino.utilities;
using com.torrino.web;
using BackEnd.Tests.Support;
using net.zendera.dlp;
using Xunit;

namespace BackEnd.Tests
{
    public class DownloaderTests : IDisposable
    {
        private const string Key = "TEST-KEY";
        private readonly TempRoot _root = new TempRoot();
        private readonly ApiStandIn _api = new ApiStandIn();

        public DownloaderTests()
        {
            DLP.Service = new NativeService { TotalChannels = 2 };
            DLP.GeneralSettings.LicenceKey = Key;
            _api.PointAt(DLP.DownloaderSettings);
        }

        public void Dispose()
        {
            DLP.Downloader = null;
            DLP.Service = null;
            DLP.Player = null;
            _api.Dispose();
            _root.Dispose();
        }

        private static byte[] Content(string name, int length = 1024)
        {
            return Enumerable.Range(0, length).Select(i => (byte)(name[i % name.Length] + i)).ToArray();
        }

        private static void RunUntil(SharedDownloadDaemon downloader, Func<bool> done, int seconds)
        {
            try
            {
                downloader.Start();
                LoadedChannel.Wait(done, seconds);
            }
            finally
            {
                downloader.Dispose();
            }
        }

        [Fact]
        public void ChannelMediaIsDownloadedInCheckedPartsAndUnlistedFilesDeleted()
        {
            DLP.DownloaderSettings.MaxDirectDownloadSizeBytes = 1000;
            DLP.DownloaderSettings.MaxDataSize = 400;
            var channel = new LoadedChannel(_root, 1, "Lobby");
            LoadedChannel.Install(channel);
            _api.Put("v1/player/" + Key + "/zone", "[{\"ZoneId\":1,\"ZoneName\":\"Lobby\",\"ChannelGroupId\":3}]");
            var media = channel.Downloads.Select(d => d.FileName).ToList();
            foreach (string file in media)
                _api.PutFile(GLOBAL.DIRECTORY_SERVER_CONTENT + "/" + file, Content(file));
            string unlisted = Path.Combine(_root.MediaPath, ChannelDatabase.Path, "old.mp3");
            Directory.CreateDirectory(Path.GetDirectoryName(unlisted));
            File.WriteAllText(unlisted, "no longer listed");
            var downloader = new NativeDownloader(DLP.DownloaderSettings);
            DLP.Downloader = downloader;

            RunUntil(downloader, () => downloader.DaemonStatus == DownloadDaemonStatus.Complete, 40);

            Assert.Equal(DownloadDaemonStatus.Complete, downloader.DaemonStatus);
            Assert.NotEmpty(media);
            foreach (string file in media)
                Assert.Equal(Content(file), File.ReadAllBytes(Path.Combine(_root.MediaPath, file)));
            Assert.False(File.Exists(unlisted));
        }

        [Theory]
        [InlineData("same", true)]
        [InlineData("bad md5", false)]
        [InlineData("bad size", false)]
        public void DirectDownloadIsKeptOnlyWhenSizeAndMd5MatchTheServer(string served, bool kept)
        {
            const string file = "content/video/clip.mp4";
            string text = new string('a', 100);
            _api.PutFile(file, Encoding.ASCII.GetBytes(text));
            _api.Put(file, served == "same" ? text : served == "bad md5" ? new string('b', 100) : text + "more");
            var transfer = new WebApiFileTransferServices(DLP.DownloaderSettings.Clone(), Key, SourceThread.Downloader);
            string folder = Path.Combine(_root.MediaPath, "video");
            Directory.CreateDirectory(folder);

            var result = transfer.DownloadFile(file, folder, null, 100, false, GLOBAL.PASSKEY);

            Assert.Equal(kept ? DownloadResult.DownloadOk : DownloadResult.DownloadFailed, result);
            Assert.Equal(kept, File.Exists(Path.Combine(folder, "clip.mp4")));
            Assert.Empty(Directory.GetFiles(Path.Combine(_root.Path, GLOBAL.DIRECTORY_DOWNLOADS)));
        }

        [Fact]
        public void ChunkedDownloadWhoseSizeIsAWholeNumberOfPartsCompletes()
        {
            const int length = 800;
            DLP.DownloaderSettings.MaxDirectDownloadSizeBytes = 0;
            DLP.DownloaderSettings.MaxDataSize = 400;
            const string file = "content/audio/song.mp3";
            _api.PutFile(file, Content(file, length));
            var transfer = new WebApiFileTransferServices(DLP.DownloaderSettings.Clone(), Key, SourceThread.Downloader);
            string folder = Path.Combine(_root.MediaPath, "audio");
            Directory.CreateDirectory(folder);
            DownloadResult result = DownloadResult.DownloadFailed;

            var worker = new System.Threading.Thread(() => result = transfer.DownloadFile(file, folder, null, length, false, GLOBAL.PASSKEY));
            worker.Start();
            bool finished = worker.Join(10000);
            if (!finished)
                worker.Abort();

            Assert.True(finished, "chunked download did not finish");
            Assert.Equal(DownloadResult.DownloadOk, result);
            Assert.Equal(Content(file, length), File.ReadAllBytes(Path.Combine(folder, "song.mp3")));
        }

        private string ServedDatabase()
        {
            string file = ChannelDatabase.Create(Path.Combine(_root.Path, "served", GLOBAL.FILE_PLAYER_DATABASE));
            ChannelDatabase.AddTrack(file, 20, "Artist S", "Served", "POP", 100, 2020);
            Md5Sum.CreateMd5File(file, false);
            return file;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ChannelDatabaseIsTakenOnlyWhenItsMd5Matches(bool md5Matches)
        {
            DLP.DownloaderSettings.MaxDirectDownloadSizeBytes = -1;
            string served = ServedDatabase();
            string group = GLOBAL.DIRECTORY_SERVER_GROUPS + "/3/" + GLOBAL.FILE_PLAYER_DATABASE;
            _api.Put("v1/player/" + Key + "/zone", "[{\"ZoneId\":5,\"ZoneName\":\"Lobby\",\"ChannelGroupId\":3}]");
            _api.PutFile(group, File.ReadAllBytes(served));
            _api.PutFile(group + GLOBAL.FILE_EXTENSION_MD5, md5Matches ? File.ReadAllBytes(served + GLOBAL.FILE_EXTENSION_MD5) : Encoding.ASCII.GetBytes(new string('0', 32) + "\tDatabase.db"));
            var checks = new DatabaseChecks();

            bool taken = checks.DownloadDatabase(true, _root.Path, new PlayerSettings(1, _root.Path), DLP.DownloaderSettings, DLP.GeneralSettings);

            Assert.Equal(md5Matches, taken);
            Assert.Equal(3, checks.GroupId);
            Assert.Equal(md5Matches, File.Exists(_root.DatabaseFile(1)));
            if (md5Matches)
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(_root.DatabaseFile(1)));
        }

        private string UsbStick(string instruction, bool md5Matches)
        {
            string stick = Path.Combine(_root.Path, "usb") + "/";
            string update = Path.Combine(stick, GLOBAL.DIRECTORY_OFFLINE_UPDATES, "3");
            Directory.CreateDirectory(update);
            Directory.CreateDirectory(Path.Combine(stick, GLOBAL.DIRECTORY_MEDIA));
            string served = ServedDatabase();
            File.Copy(served, Path.Combine(update, GLOBAL.FILE_PLAYER_DATABASE));
            File.WriteAllText(Path.Combine(update, GLOBAL.FILE_PLAYER_DATABASE + GLOBAL.FILE_EXTENSION_MD5), md5Matches ? File.ReadAllText(served + GLOBAL.FILE_EXTENSION_MD5) : new string('0', 32));
            string plain = Path.Combine(_root.Path, "instruction.txt");
            File.WriteAllText(plain, "LICENCE\tCHANNEL\tGROUP\n" + instruction + "\n");
            Assert.True(new FileEncryptor(GLOBAL.PASSKEY).EncryptFile(plain, Path.Combine(update, GLOBAL.FILE_UPDATE_INSTRUCTION), GLOBAL.PASSKEY));
            File.WriteAllBytes(Path.Combine(stick, "song.mp3"), Content("song"));
            File.WriteAllBytes(Path.Combine(stick, GLOBAL.DIRECTORY_MEDIA, "clip.mp4"), Content("clip"));
            File.WriteAllText(Path.Combine(stick, "readme.txt"), "not media");
            File.WriteAllText(Path.Combine(_root.Path, "device"), "");
            DLP.DownloaderSettings.DeviceUpdate = Path.Combine(_root.Path, "device");
            DLP.DownloaderSettings.DeviceMountPoint = stick;
            DLP.DownloaderSettings.DeviceMountedbyOs = true;
            LoadedChannel.Install(new SharedPlayerChannel(new PlayerSettings(1, _root.Path)));
            return stick;
        }

        [Fact]
        public void UsbUpdateCopiesTheDatabaseAndMediaForTheChannelItNames()
        {
            string stick = UsbStick(Key + "\t1\t3", true);
            LoadedChannel.Install(new LoadedChannel(_root, 1, "Lobby"));
            string marker = Path.Combine(stick, Key);

            RunUntil(new NativeDownloader(DLP.DownloaderSettings), () => File.Exists(marker), 45);

            Assert.Equal("OK", File.ReadAllText(marker).Trim());
            Assert.Equal(File.ReadAllBytes(Path.Combine(stick, GLOBAL.DIRECTORY_OFFLINE_UPDATES, "3", GLOBAL.FILE_PLAYER_DATABASE)), File.ReadAllBytes(_root.DatabaseFile(1)));
            Assert.Equal(Content("song"), File.ReadAllBytes(Path.Combine(_root.MediaPath, "song.mp3")));
            Assert.Equal(Content("clip"), File.ReadAllBytes(Path.Combine(_root.MediaPath, "clip.mp4")));
            Assert.False(File.Exists(Path.Combine(_root.MediaPath, "readme.txt")));
        }

        [Theory]
        [InlineData("OTHER-KEY\t1\t3", true)]
        [InlineData(Key + "\t2\t3", true)]
        [InlineData(Key + "\t1\t3", false)]
        public void UsbUpdateForAnotherPlayerOrWithABadDatabaseIsRefused(string instruction, bool md5Matches)
        {
            string stick = UsbStick(instruction, md5Matches);
            var downloader = new NativeDownloader(DLP.DownloaderSettings);
            var messages = new List<string>();
            downloader.DownloaderChangedEvent += (s, e) => { lock (messages) messages.Add(e.Message); };

            RunUntil(downloader, () => { lock (messages) return messages.Contains("USB attached but not valid update for this license"); }, 15);

            Assert.Contains("USB attached but not valid update for this license", messages);
            Assert.False(File.Exists(_root.DatabaseFile(1)));
            Assert.False(File.Exists(Path.Combine(_root.MediaPath, "song.mp3")));
            Assert.False(File.Exists(Path.Combine(stick, Key)));
        }
    }
}
