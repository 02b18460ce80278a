// The web API clients against the stand-in (stubs/ApiServer) on loopback: zones, file transfers, licence status, dates.
namespace BackEnd.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using BackEnd.Tests.Support;
    using com.torrino.common;
    using com.torrino.dlp;
    using com.torrino.player;
    using com.torrino.web;
    using Xunit;

    /// <summary>
    /// Each test builds a TempRoot first, so the clients read their settings from a temp folder,
    /// and then an ApiStandIn that answers the clients' requests on loopback.
    /// </summary>
    public class WebClientTests
    {
        // No licence key is made: the empty key is an empty URL path segment / download id for the stand-in.
        private const string LicenceKey = "";
        private const string Asset = "content/clip.mp4";
        /// <summary>
        /// The instant that both date forms used in this file encode. Assertions compare it after
        /// ToUniversalTime, so the machine's time zone does not change the outcome.
        /// </summary>
        private static readonly DateTime Instant = DateTimeOffset.FromUnixTimeMilliseconds(1700000000000).UtcDateTime;

        [Fact]
        public void GetPlayerZonesReadsTheStoredZonesWithMicrosoftDates()
        {
            using (new TempRoot())
            using (var api = new ApiStandIn())
            {
                // Sets the body returned for this path. LastUpdated uses the Microsoft
                // "\/Date(ms)\/" form, and 3000000000 is larger than int.MaxValue (2147483647), so
                // TotalContentBytes must be read as a long to come back intact.
                api.Put("v1/player/" + LicenceKey + "/zone",
                    "[{\"ZoneId\":7,\"ZoneNo\":2,\"ZoneName\":\"Bar\",\"HasVideo\":true,\"LastUpdated\":\"\\/Date(1700000000000)\\/\",\"TotalContentBytes\":3000000000}]");

                // Assert.Single fails unless exactly one zone is parsed, and it returns that zone.
                var zone = Assert.Single(new WebApiClientPlayer(api.Settings, SourceThread.Downloader).GetPlayerZones(LicenceKey));

                Assert.Equal(7, zone.ZoneId);
                Assert.Equal(2, zone.ZoneNo);
                Assert.Equal("Bar", zone.ZoneName);
                Assert.True(zone.HasVideo);
                Assert.Equal(3000000000L, zone.TotalContentBytes);
                Assert.Equal(Instant, zone.LastUpdated.ToUniversalTime());
            }
        }

        // Up to MaxDirectDownloadSizeBytes the file comes in one request, above it in MaxDataSize parts
        // (2500 bytes: 3 parts with a short last one; 3000 bytes: 4 parts, the last one empty).
        [Theory]
        [InlineData(2500, 20000000)]
        [InlineData(2500, 0)]
        [InlineData(3000, 0)]
        public void DownloadFileLandsTheServersBytes(int size, int maxDirect)
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                // With seed 1, byte i is (i + 1) truncated to 8 bits, so the content repeats every
                // 256 bytes and a part placed at the wrong offset still changes the file.
                var bytes = Data(size, 1);
                api.PutFile(Asset, bytes);
                var transfer = Transfer(api, maxDirect);

                // The download runs through Run, so a chunked transfer that keeps retrying fails
                // the test after 30 s instead of hanging it.
                Assert.Equal(DownloadResult.DownloadOk, Run(() => transfer.DownloadFile(Asset, root.MediaPath, null, size, false, "")));

                Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(root.MediaPath, "clip.mp4")));
                // An empty temp download folder shows that any parts were removed once the file
                // was joined.
                Assert.Empty(Directory.GetFileSystemEntries(DLP.DownloaderSettings.ExternalDownloadTempPath));
            }
        }

        // Direct: the web server's copy differs from the one the download API describes. Chunked: the file
        // changes on the server after the first part. Either way the joined file fails the server's hash.
        [Theory]
        [InlineData(20000000)]
        [InlineData(0)]
        public void DownloadFileRejectsBytesThatFailTheServersHash(int maxDirect)
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                // The API's copy is built with seed 1, while the file written straight into
                // DataFolder uses seed 2. The bytes served directly therefore differ from the ones
                // the API describes.
                api.PutFile(Asset, Data(2500, 1));
                var served = Path.Combine(api.DataFolder, Asset);
                Directory.CreateDirectory(Path.GetDirectoryName(served));
                File.WriteAllBytes(served, Data(2500, 2));
                var transfer = Transfer(api, maxDirect);
                // The handler runs on each file transfer change event and rewrites the API's copy
                // with the seed-2 bytes. In the chunked case, the parts after the first then come
                // from different content.
                transfer.FileTransferChangedEvent += (sender, e) => api.PutFile(Asset, Data(2500, 2));

                Assert.Equal(DownloadResult.DownloadFailed, Run(() => transfer.DownloadFile(Asset, root.MediaPath, null, 2500, false, "")));

                // After a failed hash check the target file must not exist, and no files may
                // remain in the temp download folder. Only files are checked here, so empty
                // subfolders would still pass.
                Assert.False(File.Exists(Path.Combine(root.MediaPath, "clip.mp4")));
                Assert.Empty(Directory.GetFiles(DLP.DownloaderSettings.ExternalDownloadTempPath));
            }
        }

        [Fact]
        public void GetLicenceStatusTurnsTheRefusalIntoError()
        {
            using (new TempRoot())
            using (var api = new ApiStandIn())
            {
                // Nothing is put for the licence status path, so the call gets no stored answer,
                // and the client must map that to LicenceStatus.Error.
                Assert.Equal(LicenceStatus.Error, new WebApiClientPlayer(api.Settings, SourceThread.Service).GetLicenceStatus(LicenceKey, "00:00:00:00:00:00"));
            }
        }

        [Theory]
        [InlineData(true, "\"\\/Date(1700000000000)\\/\"")]
        [InlineData(false, "\"2023-11-14T22:13:20Z\"")]
        public void SerializerWritesDatesInTheChosenFormAndReadsBoth(bool microsoft, string json)
        {
            // The date flag is process-wide, so it is saved and restored in finally. This keeps a
            // failed assertion from leaving the chosen format set for later tests.
            bool saved = JavaScriptDateHandling.UseMicrosoftDateHandling;
            try
            {
                JavaScriptDateHandling.UseMicrosoftDateHandling = microsoft;
                var serializer = new JavaScriptSerializer();

                // Writing follows the flag: true gives the "\/Date(ms)\/" form, and false gives
                // the ISO 8601 UTC form.
                Assert.Equal(json, serializer.Serialize(Instant));
                // Reading must accept both forms whatever the flag is set to, so the loop parses
                // each one into a Zone.
                foreach (var form in new[] { "\"\\/Date(1700000000000)\\/\"", "\"2023-11-14T22:13:20Z\"" })
                    Assert.Equal(Instant, serializer.Deserialize<Zone>("{\"LastUpdated\":" + form + "}").LastUpdated.ToUniversalTime());
            }
            finally
            {
                JavaScriptDateHandling.UseMicrosoftDateHandling = saved;
            }
        }

        /// <summary>
        /// Changes the shared DLP.DownloaderSettings object. TempRoot swaps that object in and out,
        /// so these changes end with the test.
        /// </summary>
        private static WebApiFileTransferServices Transfer(ApiStandIn api, int maxDirect)
        {
            var settings = DLP.DownloaderSettings;
            api.PointAt(settings);
            // With 1000-byte parts, the 2500- and 3000-byte files used here span several parts
            // whenever the direct limit is below their size.
            settings.MaxDataSize = 1000;
            settings.MaxDirectDownloadSizeBytes = maxDirect;
            return new WebApiFileTransferServices(settings, LicenceKey, SourceThread.Downloader);
        }

        private static byte[] Data(int size, int seed)
        {
            // Example: size 3 and seed 2 give the bytes 2, 4 and 6.
            return Enumerable.Range(0, size).Select(i => (byte)(i * seed + seed)).ToArray();
        }

        // The chunked download retries missing parts without end: bound it and stop the thread on a timeout.
        private static DownloadResult Run(Func<DownloadResult> download)
        {
            // Kept nullable so a download that never returns can be told apart from every real
            // DownloadResult.
            DownloadResult? result = null;
            // A background thread does not keep the test process alive if the download is still
            // running when the test ends.
            var thread = new Thread(() => result = download()) { IsBackground = true };
            thread.Start();
            if (!thread.Join(30000))
                thread.Abort();
            Assert.True(result.HasValue, "the download did not finish");
            return result.Value;
        }
    }
}
