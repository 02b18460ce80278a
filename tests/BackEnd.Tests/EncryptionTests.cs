/*
 * Checks encryption from end to end: a download stored encrypted is decrypted by RamDiskHelper
 * into a per-channel folder on the RAM disk, files of other media types are copied there as they
 * are, and the cache keeps a small set of files and removes the rest. The USB instruction file is
 * encrypted with the pass key and read back the way the daemon splits it. The last theory shows
 * which passwords FileEncryptor treats as equal. Each test works in its own TempRoot.
 */
namespace BackEnd.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using BackEnd.Tests.Support;
    using com.torrino.common;
    using com.torrino.encryption;
    using com.torrino.player;
    using com.torrino.web;
    using Xunit;

    // Media encryption (download -> RAM-disk cache), the USB instruction file, the RAM-disk cache rules.
    // The proxy password (Des) is covered by SettingsTests.
    public class EncryptionTests
    {
        [Fact]
        public void EncryptedDownload_IsDecryptedIntoTheRamDiskCache()
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                // Bytes are i times 7 cut to a byte, a fixed pattern whose on-disk copy can be
                // compared against it before and after decryption.
                var media = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
                api.PutFile("content/track1.mp3", media);
                var settings = api.Settings;
                settings.ApplicationPath = root.Path;
                settings.MaxDirectDownloadSizeBytes = 0;
                var destination = Path.Combine(root.MediaPath, "content") + "/";
                Directory.CreateDirectory(destination);
                var transfer = new WebApiFileTransferServices(settings, "encryption-test", SourceThread.Downloader);

                // Passing true with the pass key stores the file encrypted, which the NotEqual
                // below confirms by reading the raw bytes.
                Assert.Equal(DownloadResult.DownloadOk, transfer.DownloadFile("content/track1.mp3", destination, null, media.Length, true, GLOBAL.PASSKEY));
                Assert.NotEqual(media, File.ReadAllBytes(destination + "track1.mp3"));

                var ramDisk = Path.Combine(root.Path, GLOBAL.DIRECTORY_RAM);
                // Channel 1 caches into the RAM-disk folder named "1"; when the helper is disposed
                // it removes what it cached, as the last assertion shows.
                using (var cache = new RamDiskHelper(1, root.MediaPath, ramDisk, true))
                {
                    var track = new PlayItem { FileName = "track1.mp3", ServerPath = "content", BaseMediaType = 1 };
                    cache.CacheFiles(track, null);
                    // With the RAM disk and channel given, LongFileName resolves to the cached
                    // copy, which must equal the original plain bytes.
                    Assert.Equal(media, File.ReadAllBytes(track.LongFileName(root.MediaPath, ramDisk, 1)));
                }
                Assert.False(File.Exists(Path.Combine(ramDisk, "1", "track1.mp3")));
            }
        }

        [Fact]
        public void RamDiskCache_CopiesOtherMediaAsIs_KeepsTwoFiles_RemovesLeftovers()
        {
            using (var root = new TempRoot())
            {
                var ramDisk = Path.Combine(root.Path, GLOBAL.DIRECTORY_RAM);
                var channelCache = Path.Combine(ramDisk, "1");
                Directory.CreateDirectory(channelCache);
                File.WriteAllText(Path.Combine(channelCache, "old.mp3"), "left from the last run");
                // Type 3 items, unlike the type 1 track in the first test, are copied as they are,
                // so each cached file's text is its own name.
                var items = Enumerable.Range(1, 4).Select(i => new PlayItem { FileName = "v" + i + ".mpg", ServerPath = "content", BaseMediaType = 3 }).ToArray();
                foreach (var item in items)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(item.LongFileName(root.MediaPath)));
                    File.WriteAllText(item.LongFileName(root.MediaPath), item.FileName);
                }

                using (var cache = new RamDiskHelper(1, root.MediaPath, ramDisk, true))
                {
                    // The constructor clears files left from an earlier run before anything is
                    // cached.
                    Assert.False(File.Exists(Path.Combine(channelCache, "old.mp3")));
                    cache.CacheFiles(items[0], items[1]);
                    cache.CacheFiles(items[1], items[2]);
                    Assert.Equal("v3.mpg", File.ReadAllText(Path.Combine(channelCache, "v3.mpg")));
                    // After caching v1 with v2, then v2 with v3, cleaning leaves exactly two
                    // files, v2 and v3; v1 is gone.
                    cache.CleanCache();
                    Assert.Equal(new[] { "v2.mpg", "v3.mpg" }, Directory.GetFiles(channelCache).Select(Path.GetFileName).OrderBy(f => f).ToArray());
                }
                Assert.Empty(Directory.GetFiles(channelCache));
            }
        }

        [Fact]
        public void UsbInstructionFile_EncryptedWithPassKey_ReadsBackAsTheDaemonSplitsIt()
        {
            using (var root = new TempRoot())
            {
                var plain = Path.Combine(root.Path, "update.txt");
                var encrypted = Path.Combine(root.Path, GLOBAL.FILE_UPDATE_INSTRUCTION);
                File.WriteAllText(plain, "HEADER\n***ALL***\t1\t5\n");
                Assert.True(new FileEncryptor(GLOBAL.PASSKEY).EncryptFile(plain, encrypted, GLOBAL.PASSKEY));
                Assert.DoesNotContain("***ALL***", Encoding.ASCII.GetString(File.ReadAllBytes(encrypted)));

                // The decrypted bytes may hold NUL padding, so NULs are dropped and empty pieces
                // removed before comparing the two lines.
                var lines = new ASCIIEncoding().GetString(new FileEncryptor(GLOBAL.PASSKEY).DecryptFile(encrypted, GLOBAL.PASSKEY))
                    .Replace("\0", "").Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { "HEADER", "***ALL***\t1\t5" }, lines);
            }
        }

        [Theory]
        [InlineData("abc", "abc01234")]
        [InlineData("abcdefgh-XYZ", "abcdefghQQ")]
        [InlineData("ab-cd", "abcd0123")]
        public void FileEncryptor_PasswordIsEightCharactersWithoutDashes(string encryptWith, string decryptWith)
        {
            using (var root = new TempRoot())
            {
                var plain = Path.Combine(root.Path, "plain.txt");
                var encrypted = Path.Combine(root.Path, "plain.dat");
                var decrypted = Path.Combine(root.Path, "plain.out");
                File.WriteAllText(plain, "instruction");
                var encryptor = new FileEncryptor(encryptWith);
                Assert.True(encryptor.EncryptFile(plain, encrypted, encryptWith));
                Assert.True(encryptor.DecryptFile(encrypted, decrypted, decryptWith));
                Assert.Equal("instruction", File.ReadAllText(decrypted));
            }
        }
    }
}
