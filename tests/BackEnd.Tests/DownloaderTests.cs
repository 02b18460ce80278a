/*
 * Drives the downloader's store-and-forward, direct download, channel database and USB update
 * steps, using files in a TempRoot and answers from an ApiStandIn. The steps share static state in
 * DLP: the constructor installs a two-channel service and points DLP.DownloaderSettings at the
 * api, and Dispose clears DLP.Service and DLP.Player so the next test starts without them. The
 * private steps of SharedDownloadDaemon are reached by reflection through Step and Field and
 * called in the order the daemon would run them. Media bytes come from Content, so any copied file
 * can be checked against a fresh computation.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own root and api,
        /// both released in Dispose.
        /// </summary>
        private readonly TempRoot _root = new TempRoot();
        private readonly ApiStandIn _api = new ApiStandIn();

        public DownloaderTests()
        {
            DLP.Service = new NativeService { TotalChannels = 2 };
            _api.PointAt(DLP.DownloaderSettings);
        }

        public void Dispose()
        {
            DLP.Service = null;
            DLP.Player = null;
            _api.Dispose();
            _root.Dispose();
        }

        /// <summary>
        /// Byte i is the name's character at i modulo its length plus i, cut to a byte; for "ab",
        /// byte 0 is 97 and byte 1 is 98 + 1 = 99. Different names give different bytes, and the
        /// same name always gives the same ones.
        /// </summary>
        private static byte[] Content(string name, int length = 1024)
        {
            return Enumerable.Range(0, length).Select(i => (byte)(name[i % name.Length] + i)).ToArray();
        }

        /// <summary>
        /// GetMethod finds only a non-public instance method of that name; if none exists it
        /// returns null and the Invoke call throws, and an exception inside the step comes back
        /// wrapped in a TargetInvocationException.
        /// </summary>
        private static object Step(SharedDownloadDaemon downloader, string name, params object[] args)
        {
            return typeof(SharedDownloadDaemon).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(downloader, args);
        }

        /// <summary>
        /// Returns null for an unknown name, so a misspelt field fails at the SetValue or GetValue
        /// that follows.
        /// </summary>
        private static FieldInfo Field(string name)
        {
            return typeof(SharedDownloadDaemon).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        // The steps the store-and-forward loop runs once its licence and channel checks pass (the loop itself waits for a key).
        [Fact]
        public void ChannelMediaIsDownloadedInCheckedPartsAndUnlistedFilesDeleted()
        {
            // Content files are 1024 bytes, above this 1000-byte direct limit, so the transfer
            // goes the parted way with parts of at most 400 bytes.
            DLP.DownloaderSettings.MaxDirectDownloadSizeBytes = 1000;
            DLP.DownloaderSettings.MaxDataSize = 400;
            var channel = new LoadedChannel(_root, 1, "Lobby");
            LoadedChannel.Install(channel);
            var media = channel.Downloads.Select(d => d.FileName).ToList();
            foreach (string file in media)
                _api.PutFile(GLOBAL.DIRECTORY_SERVER_CONTENT + "/" + file, Content(file));
            // This file sits in the media folder but in no channel's download list, so
            // CheckDeleteFiles is expected to remove it.
            string unlisted = Path.Combine(_root.MediaPath, ChannelDatabase.MediaFolder, "old.mp3");
            Directory.CreateDirectory(Path.GetDirectoryName(unlisted));
            File.WriteAllText(unlisted, "no longer listed");
            var downloader = new NativeDownloader(DLP.DownloaderSettings);

            Step(downloader, "InitDownloader");
            Field("_restartDownloader").SetValue(downloader, false);
            Step(downloader, "CheckDownloadsRemaining", true, true, true);
            Step(downloader, "CheckDeleteFiles");
            // The master download list handed in is the private field that CheckDownloadsRemaining
            // filled on the step before.
            Step(downloader, "DownloadTrackList", 0, new Zone(), Field("_masterDownloads").GetValue(downloader), true);

            // Guards the loop below, which would pass without checking anything if the channel
            // listed no media.
            Assert.NotEmpty(media);
            foreach (string file in media)
                Assert.Equal(Content(file), File.ReadAllBytes(Path.Combine(_root.MediaPath, file)));
            Assert.False(File.Exists(unlisted));
        }

        [Theory]
        [InlineData("same", true)]
        [InlineData("bad size", false)]
        public void DirectDownloadIsKeptOnlyWhenSizeAndMd5MatchTheServer(string served, bool kept)
        {
            const string file = "content/video/clip.mp4";
            string text = new string('a', 100);
            _api.PutFile(file, Encoding.ASCII.GetBytes(text));
            // The same path also gets a text answer: with "same" it is the 100 characters served
            // as the file, with "bad size" it is 104, so the server's size and hash no longer
            // match the fetched file.
            _api.Put(file, served == "same" ? text : text + "more");
            var transfer = new WebApiFileTransferServices(DLP.DownloaderSettings.Clone(), DLP.GeneralSettings.LicenceKey, SourceThread.Downloader);
            string folder = Path.Combine(_root.MediaPath, "video");
            Directory.CreateDirectory(folder);

            // False here with the pass key stores the file as it came, unlike the encrypted
            // download in EncryptionTests.
            var result = transfer.DownloadFile(file, folder, null, 100, false, GLOBAL.PASSKEY);

            Assert.Equal(kept ? DownloadResult.DownloadOk : DownloadResult.DownloadFailed, result);
            Assert.Equal(kept, File.Exists(Path.Combine(folder, "clip.mp4")));
            // The downloads folder is empty whether or not the file was kept, so a rejected
            // download leaves no partial file behind.
            Assert.Empty(Directory.GetFiles(Path.Combine(_root.Path, GLOBAL.DIRECTORY_DOWNLOADS)));
        }

        private string ServedDatabase()
        {
            // Built under "served" so it stays apart from the live database path that the checks
            // write to.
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
            // The zone list puts zone 5 in channel group 3, which is why the database is served
            // from group 3's folder and GroupId must be 3.
            _api.Put("v1/player//zone", "[{\"ZoneId\":5,\"ZoneName\":\"Lobby\",\"ChannelGroupId\":3}]");
            _api.PutFile(group, File.ReadAllBytes(served));
            // The mismatch case keeps the hash-tab-name layout but gives a 32-character hash of
            // zeros, which differs from the served file's hash.
            _api.PutFile(group + GLOBAL.FILE_EXTENSION_MD5, md5Matches ? File.ReadAllBytes(served + GLOBAL.FILE_EXTENSION_MD5) : Encoding.ASCII.GetBytes(new string('0', 32) + "\t" + GLOBAL.FILE_PLAYER_DATABASE));
            var checks = new DatabaseChecks();

            bool taken = checks.DownloadDatabase(true, _root.Path, new PlayerSettings(1, _root.Path), DLP.DownloaderSettings, DLP.GeneralSettings);

            Assert.Equal(md5Matches, taken);
            Assert.Equal(3, checks.GroupId);
            Assert.Equal(md5Matches, File.Exists(_root.DatabaseFile(1)));
            if (md5Matches)
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(_root.DatabaseFile(1)));
        }

        [Fact]
        public void LiveDatabaseIsKeptWhenTheServedOneCannotBeFetched()
        {
            // A live database exists and nothing is served at the group path, so the fetch fails
            // and the live file's bytes must be unchanged.
            string live = ChannelDatabase.Create(_root.DatabaseFile(1));
            byte[] before = File.ReadAllBytes(live);
            _api.Put("v1/player//zone", "[{\"ZoneId\":5,\"ZoneName\":\"Lobby\",\"ChannelGroupId\":3}]");

            Assert.False(new DatabaseChecks().DownloadDatabase(true, _root.Path, new PlayerSettings(1, _root.Path), DLP.DownloaderSettings, DLP.GeneralSettings));
            Assert.Equal(before, File.ReadAllBytes(live));
        }

        // The stick holds a database at its root (taken as it is) or, with an instruction file, in the offline updates folder for group 3.
        private string UsbStick(string instruction)
        {
            string stick = Path.Combine(_root.Path, "usb") + "/";
            string update = Path.Combine(stick, GLOBAL.DIRECTORY_OFFLINE_UPDATES, "3");
            Directory.CreateDirectory(update);
            Directory.CreateDirectory(Path.Combine(stick, GLOBAL.DIRECTORY_MEDIA));
            // With no instruction the database goes to the stick's root; with one it goes into the
            // offline updates folder for group 3, where the instruction file also goes.
            string served = ServedDatabase(), database = Path.Combine(instruction == null ? stick : update, GLOBAL.FILE_PLAYER_DATABASE);
            File.Copy(served, database);
            File.Copy(served + GLOBAL.FILE_EXTENSION_MD5, database + GLOBAL.FILE_EXTENSION_MD5);
            if (instruction != null)
            {
                string plain = Path.Combine(_root.Path, "instruction.txt");
                // A header line, then one tab-separated line of licence, channel and group values
                // given by the caller.
                File.WriteAllText(plain, "LICENCE\tCHANNEL\tGROUP\n" + instruction + "\n");
                Assert.True(new FileEncryptor(GLOBAL.PASSKEY).EncryptFile(plain, Path.Combine(update, GLOBAL.FILE_UPDATE_INSTRUCTION), GLOBAL.PASSKEY));
            }
            // One media file at the root, one in the media folder and one text file; the update
            // test expects both media files copied and the text file left behind.
            File.WriteAllBytes(Path.Combine(stick, "song.mp3"), Content("song"));
            File.WriteAllBytes(Path.Combine(stick, GLOBAL.DIRECTORY_MEDIA, "clip.mp4"), Content("clip"));
            File.WriteAllText(Path.Combine(stick, "readme.txt"), "not media");
            DLP.DownloaderSettings.DeviceMountedbyOs = true;
            return stick;
        }

        // The step the USB thread runs for a stick the system has mounted.
        private static SharedDownloadDaemon RunUsbUpdate(string stick)
        {
            var downloader = new NativeDownloader(DLP.DownloaderSettings);
            Step(downloader, "ProcessStorageUpdate", "", stick, "", DLP.GeneralSettings.DataPath, DLP.GeneralSettings.MediaPath);
            return downloader;
        }

        [Fact]
        public void UsbUpdateCopiesTheSticksDatabaseAndMedia()
        {
            string stick = UsbStick(null);
            // Channel 1 must be installed, because the stick's database is copied to channel 1's
            // database file.
            LoadedChannel.Install(new LoadedChannel(_root, 1, "Lobby"));

            RunUsbUpdate(stick);

            Assert.Equal(File.ReadAllBytes(Path.Combine(stick, GLOBAL.FILE_PLAYER_DATABASE)), File.ReadAllBytes(_root.DatabaseFile(1)));
            Assert.Equal(Content("song"), File.ReadAllBytes(Path.Combine(_root.MediaPath, "song.mp3")));
            Assert.Equal(Content("clip"), File.ReadAllBytes(Path.Combine(_root.MediaPath, "clip.mp4")));
            Assert.False(File.Exists(Path.Combine(_root.MediaPath, "readme.txt")));
        }

        // An instruction line with no licence names no player, not even one without a key.
        [Fact]
        public void UsbUpdateWhoseInstructionNamesNoLicenceIsRefused()
        {
            // The line has an empty licence field, channel 1 and group 3.
            string stick = UsbStick("\t1\t3");

            var downloader = RunUsbUpdate(stick);

            // The refusal leaves this exact message, and neither the database nor any media is
            // copied.
            Assert.Equal("USB attached but not valid update for this license", downloader.LastMessage);
            Assert.False(File.Exists(_root.DatabaseFile(1)));
            Assert.False(File.Exists(Path.Combine(_root.MediaPath, "song.mp3")));
        }
    }
}
