using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using com.torrino.common;
using com.torrino.discover;
using BackEnd.Tests.Support;
using Xunit;

namespace BackEnd.Tests
{
    public class DiscoverTests : IDisposable
    {
        /// <summary>
        /// Captured when the test instance is built, before a test can replace the skin, so Dispose
        /// can restore it.
        /// </summary>
        private readonly DiscoverSkin _skin = Discover.Skin;

        /// <summary>
        /// xUnit creates a new instance for every test and disposes it afterwards, so this reset
        /// runs after each test; the three transaction queues are emptied so leftover work is not
        /// picked up by the next service.
        /// </summary>
        public void Dispose()
        {
            Discover.Skin = _skin;
            Discover.CurrentSnapshot = null;
            Discover.CurrentMusicZones = null;
            Discover.CurrentProperty = null;
            Discover.NowPlaying = null;
            Discover.JukeboxUserId = 0;
            Discover.JukeboxPollInterval = 10;
            Discover.TransationMode.Clear();
            Discover.TransactionDownload.Clear();
            Discover.TransactionRating.Clear();
            Discover.Connection = null;
            Discover.RootPath = null;
        }

        /// <summary>
        /// Builds the quoted JSON date form used by the snapshot payloads, milliseconds since
        /// 1970-01-01 wrapped as \/Date(n)\/; one second past the epoch gives "\/Date(1000)\/", and
        /// the long cast drops any fraction.
        /// </summary>
        private static string MsDate(DateTime utc)
        {
            return "\"\\/Date(" + (long)(utc - new DateTime(1970, 1, 1)).TotalMilliseconds + ")\\/\"";
        }

        /// <summary>
        /// Runs once with no config file and once with an empty one. Without a file the service
        /// writes the registered user id 77 into it; with an empty file the contents are expected
        /// to stay empty, yet the user id still comes from the server in both cases.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void ServiceRegistersUserLoadsZoneSnapshotAndSendsRatings(string configText)
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                Discover.RootPath = root.Path;
                Discover.SetEnvironment(SupportedPlatforms.Android, root.Path);
                api.PointAt(Discover.Connection);
                Directory.CreateDirectory(Discover.ConfigPath);
                // null leaves no config file at all, while "" creates one that exists but holds
                // nothing.
                if (configText != null) File.WriteAllText(Discover.ConfigFile, configText);
                api.Put("v1/discover/4/user", "{\"UserId\":77,\"DiscoverId\":4,\"Username\":\"u\"}");
                api.Put("v1/discover/4/property/5/musiczone", "[{\"DiscoverZoneId\":9,\"PropertyId\":5,\"ZoneName\":\"Bar\",\"ZoneImageUrl\":\"bar.png\"}]");
                // Track 500 has playback status 1 and is expected as NowPlaying; track 501 has
                // status 2, request status 1 and requester 77, which is expected to produce the
                // single announcement "B - Mine"; ZoneStatusPollInterval 45 is expected to end up
                // in JukeboxPollInterval.
                api.Put("v1/discover/4/musiczone/9/playlistsnapshot", "{\"ZoneStatusPollInterval\":45,\"SnapshotPlaylist\":{\"PlaylistId\":3,\"PlaylistName\":\"Evening\"},\"SnapshotTracks\":["
                    + "{\"TrackId\":500,\"Reference\":500,\"Artist\":\"A\",\"Title\":\"Now\",\"TrackPlaybackStatusId\":1,\"Playtime\":" + MsDate(DateTime.UtcNow) + "},"
                    + "{\"TrackId\":501,\"Reference\":501,\"Artist\":\"B\",\"Title\":\"Mine\",\"TrackPlaybackStatusId\":2,\"TrackRequestStatusId\":1,\"RequestedDiscoverUserId\":77,\"Playtime\":" + MsDate(DateTime.UtcNow.AddHours(1)) + "}]}");
                api.Put("v1/discover/4/musiczone/9/track/1234/rating", "true");
                Discover.CurrentProperty = new Property { PropertyId = 5, PropertyName = "Hotel" };
                var announced = new List<string>();
                bool loaded = false;

                using (var service = new DiscoverSharedService(true))
                {
                    service.SnapshotLoadedEvent += (s, e) => loaded = true;
                    service.TrackTransactionNotificationEvent += (s, e) => announced.Add(e.Message);
                    // Queued before Start so the service's first passes ask for the zones and the
                    // snapshot and send the rating without further prompting.
                    Discover.TransationMode.Add(DataTransationMode.GetZones);
                    Discover.TransationMode.Add(DataTransationMode.GetSnapShot);
                    // The rating is expected to be posted to the zone 9, track 1234 URL carrying a
                    // FiveStarRatingValue of 4.
                    Discover.TransactionRating.Add(new TrackTransaction(9, 77, 1234, 4));
                    service.Start();
                    for (int i = 0; i < 150 && !(loaded && announced.Count > 0 && api.Posted("v1/discover/4/musiczone/9/track/1234/rating").Length > 0); i++)
                        Thread.Sleep(100);
                    service.Stop();
                }

                Assert.Equal(77, Discover.JukeboxUserId);
                Assert.Equal(configText ?? "77", File.ReadAllText(Discover.ConfigFile));
                Assert.True(loaded);
                Assert.Equal(500, Discover.NowPlaying.TrackId);
                Assert.Equal(45, Discover.JukeboxPollInterval);
                Assert.Equal(Discover.Skin.Language.AcceptedMessageGeneric + "B - Mine", Assert.Single(announced));
                Assert.Contains("\"FiveStarRatingValue\":4", Assert.Single(api.Posted("v1/discover/4/musiczone/9/track/1234/rating")));
            }
        }

        [Fact]
        public void BrandSkinWithoutSeedsKeepsTheBrandsFiles()
        {
            using (var root = new TempRoot())
            {
                Discover.RootPath = root.Path;
                Discover.SetEnvironment(SupportedPlatforms.Android, root.Path);
                // The brand folder is looked up by ValidationCode, so "B5" points at BrandPath/B5.
                Discover.CurrentProperty = new Property { PropertyId = 5, ValidationCode = "B5" };
                string brand = Path.Combine(Discover.BrandPath, "B5");
                Directory.CreateDirectory(brand);
                File.WriteAllText(Path.Combine(brand, "brand.json"), "{}");
                File.WriteAllText(Path.Combine(brand, "back.png"), "image");

                using (var service = new DiscoverSharedService(true))
                {
                    // Applied twice so the second pass must also leave the brand's own files in
                    // place when the folder holds no seed files.
                    service.ApplyBrandSkinFile();
                    service.ApplyBrandSkinFile();
                }

                Assert.True(File.Exists(Path.Combine(brand, "back.png")));
            }
        }

        /// <summary>
        /// The snapshot holds track 10 playing now, track 20 queued by this user 77 and track 21
        /// queued by user 88. Track 10 is rejected as playing, track 20 as a collision with the
        /// user's own request, and track 30 is accepted with a limit of 15, rejected with a limit
        /// of 2 since two tracks are queued, and accepted with 0.
        /// </summary>
        [Theory]
        [InlineData(10, 15, TrackRejectionMessage.CurrentlyPlaying)]
        [InlineData(20, 15, TrackRejectionMessage.FailedOnCollision)]
        [InlineData(30, 15, TrackRejectionMessage.NotApplicable)]
        [InlineData(30, 2, TrackRejectionMessage.QueueMaxReached)]
        [InlineData(30, 0, TrackRejectionMessage.NotApplicable)]
        public void RequestsAreCheckedAgainstTheSnapshot(int trackId, int zoneMax, TrackRejectionMessage expected)
        {
            Discover.SetDefaultSkin(CompatibleLanguage.English);
            Discover.Skin.MaxTrackPerZone = zoneMax;
            Discover.JukeboxUserId = 77;
            Discover.CurrentSnapshot = new MusicZonePlaylistSnapshot
            {
                SnapshotTracks = new List<DiscoverPlaylistTrack>
                {
                    new DiscoverPlaylistTrack { TrackId = 10, TrackPlaybackStatusId = TrackPlaybackStatus.Now },
                    new DiscoverPlaylistTrack { TrackId = 20, TrackPlaybackStatusId = TrackPlaybackStatus.Next, RequestedDiscoverUserId = 77 },
                    new DiscoverPlaylistTrack { TrackId = 21, TrackPlaybackStatusId = TrackPlaybackStatus.Next, RequestedDiscoverUserId = 88 },
                }
            };

            Assert.Equal(expected, Discover.ValidateRequest(trackId));
            // Only the accepted outcome maps to an empty message; every rejection must carry text.
            Assert.Equal(expected == TrackRejectionMessage.NotApplicable, Discover.TrackRejectionIdToMessage(expected) == string.Empty);
        }

        /// <summary>
        /// Online with full interactivity selects the zone normally, a non-interactive playlist
        /// selects it read-only, an offline zone fails with its message, and no connection fails
        /// with the internet message whatever the zone's level.
        /// </summary>
        [Theory]
        [InlineData(true, ZoneInteractivityLevel.FullInteractive, true, false, "")]
        [InlineData(true, ZoneInteractivityLevel.NonInteractivePlaylist, true, true, "")]
        [InlineData(true, ZoneInteractivityLevel.Offline, false, false, "The zone you have selected is offline.")]
        [InlineData(false, ZoneInteractivityLevel.FullInteractive, false, false, "The application cannot connect to the internet, please check you have mobile or WiFi enabled and try again.")]
        public void ZoneSelectionFollowsTheZonesInteractivity(bool online, ZoneInteractivityLevel level, bool expected, bool readOnly, string message)
        {
            // Cleared first so a read-only flag left by an earlier case cannot satisfy the
            // expectation; index 0 below picks the single zone.
            Discover.CurrentZoneReadOnly = false;
            Discover.CurrentMusicZones = new List<MusicZone> { new MusicZone { ZoneInteractivityLevelId = level } };

            Assert.Equal(expected, Discover.ValidateZoneSelectionDisplayErrors(online, 0, out string error));
            Assert.Equal(readOnly, Discover.CurrentZoneReadOnly);
            Assert.Equal(message, error);
        }
    }
}
