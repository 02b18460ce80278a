/*
 * Runs the dashboard web client against an ApiStandIn and checks the pure mappings in
 * DashboardHelper. The first test puts a schedule list at the schedule path, signs in, reads the
 * list back, and checks what the sign-in posted. The second asks for a schedule id that was never
 * put and expects a WebApiException carrying the server's not-found text. The theories feed inline
 * cases into the helper: when all players are loaded, how a player media type maps to a library
 * type, and how active-status text maps to a filter and back.
 */
using System;
using com.torrino.common;
using com.torrino.dashboard;
using com.torrino.player;
using com.torrino.web;
using BackEnd.Tests.Support;
using Xunit;

namespace BackEnd.Tests
{
    public class DashboardTests
    {
        private const string UserPath = "v1/dashboard/user";
        /// <summary>
        /// The user id 7 in this path matches the id the tests pass to the client, so the client's
        /// request lands on the path that was put.
        /// </summary>
        private const string SchedulePath = "v1/dashboard/user/7/type/3/dashboard/signage/schedule";

        [Fact]
        public void SignInThenSchedulesThroughTheStandIn()
        {
            using (var api = new ApiStandIn())
            {
                var client = new WebApiClientDashboard(api.Settings);
                // The list is put before any call so the client's read finds it; the empty arrays
                // keep the schedule's media and channel lists present but empty.
                api.Put(SchedulePath, "[{\"Id\":31,\"Name\":\"Morning\",\"Mon\":true,\"MediaItems\":[],\"Channels\":[]}]");

                // Signing in posts the user to UserPath; the first assertion below expects exactly
                // one such post, and that it carries the username.
                client.SignInUser("ann", new DashboardWebUser { Username = "ann", Password = "pw" });
                var schedules = client.GetDashboardSignageSchedules(7, LogonTypeId.Client, PlayerGroupingId.Client, "12", ActiveStatusSelectId.InactiveOnly);

                Assert.Contains("\"Username\":\"ann\"", Assert.Single(api.Posted(UserPath)));
                Assert.Equal(31, Assert.Single(schedules).Id);
                Assert.Equal("Morning", schedules[0].Name);
            }
        }

        [Fact]
        public void MissingScheduleRaisesTheServersMessage()
        {
            using (var api = new ApiStandIn())
            {
                var client = new WebApiClientDashboard(api.Settings);

                // Id 99 was never put, so the request fails; the message shows that a single
                // schedule is read from SchedulePath plus "/" and the id.
                var ex = Assert.Throws<WebApiException>(() => client.GetDashboardSignageSchedule(7, LogonTypeId.Client, PlayerGroupingId.Client, "12", 99));

                Assert.Contains("Not found: " + SchedulePath + "/99", ex.Message);
            }
        }

        [Theory]
        [InlineData(LogonTypeId.Brand, PlayerGroupingId.None, true)]
        [InlineData(LogonTypeId.Brand, PlayerGroupingId.Client, false)]
        [InlineData(LogonTypeId.Site, PlayerGroupingId.SingleSite, true)]
        public void AllPlayersAreLoadedOnlyForTheUsersOwnGrouping(LogonTypeId logon, PlayerGroupingId grouping, bool expected)
        {
            // Brand with no grouping and Site with a single site load all players; Brand with a
            // client grouping does not.
            Assert.Equal(expected, DashboardHelper.LoadAllPlayersRequired(logon, grouping));
        }

        [Theory]
        [InlineData(MediaType.Music, true, true, 0, MediaLibraryMediaType.AudioVideo)]
        [InlineData(MediaType.Advert, false, true, 0, MediaLibraryMediaType.Video)]
        [InlineData(MediaType.Visual, true, false, 0, MediaLibraryMediaType.Audio)]
        [InlineData(MediaType.Music, false, false, 0, MediaLibraryMediaType.Unknown)]
        [InlineData(MediaType.Image, false, false, 0, MediaLibraryMediaType.Image)]
        [InlineData(MediaType.WebsiteUrl, false, false, 31, MediaLibraryMediaType.App)]
        [InlineData(MediaType.WebsiteUrl, false, false, 1, MediaLibraryMediaType.WebsiteUrl)]
        public void PlayerMediaTypesMapToLibraryTypes(MediaType type, bool audio, bool video, int origin, MediaLibraryMediaType expected)
        {
            // For Music, Advert and Visual the audio and video flags decide the type: both give
            // AudioVideo, video only Video, audio only Audio, neither Unknown. For WebsiteUrl,
            // origin 31 gives App and origin 1 gives WebsiteUrl.
            Assert.Equal(expected, DashboardHelper.MapPlayerMediaTypeToMediaLibraryMediaType(type, audio, video, origin, 0));
        }

        [Theory]
        [InlineData("y", ActiveStatusSelectId.ActiveOnly, "Y")]
        [InlineData("N", ActiveStatusSelectId.InactiveOnly, "N")]
        [InlineData("", ActiveStatusSelectId.All, "NULL")]
        [InlineData(null, ActiveStatusSelectId.ActiveOnly, "Y")]
        public void ActiveStatusTextAndFilterMapBothWays(string text, ActiveStatusSelectId status, string back)
        {
            // "y" parses as ActiveOnly, so the match ignores case; an empty string gives All,
            // which writes back as "NULL", and null gives ActiveOnly, so text does not always
            // round-trip.
            Assert.Equal(status, DashboardHelper.GetEnumActiveStatusFromString(text));
            Assert.Equal(back, DashboardHelper.GetStringActiveStatusFromEnum(status));
        }
    }
}
