/*
 * Wraps a dashboard web API as typed calls. Each public method fills a relative URL template with
 * its arguments using string replacement. It then passes the HTTP verb, the URL and a JSON body
 * string to the inherited Request method, and turns the JSON text that comes back into the result
 * type with a new JavaScriptSerializer. Most routes sit under
 * user/{webUserId}/type/{webUserLogonTypeId}/, with enum arguments sent as their integer values
 * and booleans as True or False. The {apiKey} token is never replaced here and reaches Request as
 * written. The methods share only the inherited BaseUrl, Module and Request, and none of them
 * relies on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace com.torrino.web
{
    /// <summary>
    /// Every call goes through the inherited Request with a verb, a relative URL and a body string.
    /// The base address and module path live in BaseUrl and Module, set by one of the two
    /// constructors below.
    /// </summary>
    public class WebApiClientDashboard : com.torrino.web.WebApiClientBase
    {
        /// <summary>
        /// Dashboard Web Api Client.
        /// </summary>
        /// <param name="connectionSettings"></param>
        public WebApiClientDashboard(WebApiClientConnectionSettings connectionSettings)
            : base(connectionSettings)
        {
            // BaseUrl is read after the base constructor has run, so a value it already set wins.
            // Only when BaseUrl is null or empty are the fixed address and the Dashboard module
            // path from WebApiReferenceLibrary used.
            if (string.IsNullOrEmpty(this.BaseUrl))
            {
                this.BaseUrl = "https://api-dashboard.example";
                // Module is only set inside this branch, so when BaseUrl was already present,
                // Module keeps whatever the base constructor left in it.
                this.Module = WebApiReferenceLibrary.Dashboard.Url;
            }
        }

        /// <summary>
        /// Overwrites BaseUrl and Module with the given strings and has no fallback to the default
        /// address, so null or empty values are kept as they are. The thread argument goes only to
        /// the base constructor.
        /// </summary>
        public WebApiClientDashboard(WebApiClientConnectionSettings connectionSettings, string baseUrl, string dashboarUrl, com.torrino.common.SourceThread thread)
            : base(connectionSettings, thread)
        {
            this.BaseUrl = baseUrl;
            this.Module = dashboarUrl;
        }

        /// <summary>
        /// Sends a GET with an empty body to the test route and returns true whenever Request
        /// returns, whatever payload it gives back. The only way this method does not return true
        /// is an exception from Request.
        /// </summary>
        public bool Test()
        {
            // Only {apiKey} appears in this template, and nothing here replaces it, so the string
            // goes to Request exactly as written.
            var url = "test/?apiKey={apiKey}";
            var responsePayload = this.Request("GET", url, string.Empty);
            return true;
        }

        /// <summary>
        /// Posts the given user, serialized as JSON, to the user route with the username in the
        /// query string. The reply is read as a DashboardWebUser, so the returned object is a new
        /// instance built from the response, not the one passed in.
        /// </summary>
        public com.torrino.dashboard.DashboardWebUser SignInUser(string username, com.torrino.dashboard.DashboardWebUser dashboardUser)
        {
            var serializer = new JavaScriptSerializer();

            var url = "user/?apiKey={apiKey}&username={username}";
            // The username goes in without URL escaping, so a space or an ampersand lands in the
            // query as typed. Convert.ToString leaves a null username null, and Replace with a
            // null value removes the token, leaving username= with nothing after it.
            url = url.Replace("{username}", Convert.ToString(username));

            // Serialize and Deserialize use the same serializer with its default settings,
            // including the default maximum JSON length of 2097152 characters, beyond which
            // JavaScriptSerializer throws InvalidOperationException.
            return serializer.Deserialize<com.torrino.dashboard.DashboardWebUser>(this.Request("POST", url, serializer.Serialize(dashboardUser)));
        }

        /// <summary>
        /// Posts to the forgotten-password route for a username. The body is
        /// serializer.Serialize(string.Empty), which is the two-character JSON text "" rather than
        /// an empty body, and the answer is read as a GenericResult.
        /// </summary>
        public com.torrino.dashboard.GenericResult DashboardPasswordForgot(string username)
        {
            var serializer = new JavaScriptSerializer();

            var url = "user/password/forgot/?apiKey={apiKey}&username={username}";
            url = url.Replace("{username}", Convert.ToString(username));
            return serializer.Deserialize<com.torrino.dashboard.GenericResult>(this.Request("POST", url, serializer.Serialize(string.Empty)));
        }

        /// <summary>
        /// Posts the serialized dashboardUser to the reset route for webUserId. The id travels only
        /// in the path, so 42 gives user/42/password/reset/, while everything else comes from the
        /// serialized object.
        /// </summary>
        public com.torrino.dashboard.GenericResult DashboardPasswordReset(int webUserId, com.torrino.dashboard.DashboardWebUser dashboardUser)
        {
            var serializer = new JavaScriptSerializer();

            var url = "user/{webUserId}/password/reset/?apiKey={apiKey}";
            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            return serializer.Deserialize<com.torrino.dashboard.GenericResult>(this.Request("POST", url, serializer.Serialize(dashboardUser)));
        }

        /// <summary>
        /// Fetches the menu items for one user and logon type, with the live flag sent in the
        /// query.
        /// </summary>
        public List<com.torrino.dashboard.DashboardMenuItem> GetDashboardMenu(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly)
        {
            var serializer = new JavaScriptSerializer();
            // Replace changes every occurrence of a token and leaves the string alone when the
            // token is absent. The values here are integers and booleans, which cannot contain
            // braces, so the order of the three calls below does not change the result.
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/menu/?apiKey={apiKey}&live={livePlayersOnly}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            // The enum is cast to int before conversion, so the path carries its number rather
            // than its name: a LogonTypeId whose value is 2 yields type/2.
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            // bool.ToString gives True or False with a capital letter, so the query reads
            // live=True or live=False. Every method with a livePlayersOnly flag sends it this way.
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());

            return serializer.Deserialize<List<com.torrino.dashboard.DashboardMenuItem>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Uses the same route shape and replacements as GetDashboardMenu, ending in dashboard/
        /// instead of dashboard/menu/, and reads the reply as a list of DashboardKpi.
        /// </summary>
        public List<com.torrino.dashboard.DashboardKpi> GetDashboardSummary(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/?apiKey={apiKey}&live={livePlayersOnly}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());

            return serializer.Deserialize<List<com.torrino.dashboard.DashboardKpi>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Makes the same three replacements on the dashboard/map/ route, but the reply is read as
        /// a single MapPlot object rather than a list.
        /// </summary>
        public com.torrino.dashboard.MapPlot GetDashboardSummaryMap(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/map/?apiKey={apiKey}&live={livePlayersOnly}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());

            return serializer.Deserialize<com.torrino.dashboard.MapPlot>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Lists player groupings on the player/grouping/ route, filling the user, type and live
        /// values the same way as the dashboard calls above.
        /// </summary>
        public List<com.torrino.dashboard.PlayerGroupingBase> GetDashboardPlayerGroupings(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/player/grouping/?apiKey={apiKey}&live={livePlayersOnly}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());

            return serializer.Deserialize<List<com.torrino.dashboard.PlayerGroupingBase>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets the details of one grouping. playerGroupingId becomes a path segment by its integer
        /// value, and webUserIdentifierId goes into the query as given.
        /// </summary>
        public List<com.torrino.dashboard.PlayerGroupingDetailLookup> GetDashboardPlayerGroupingDetails(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/player/grouping/{playerGrouping}/?apiKey={apiKey}&live={livePlayersOnly}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            // webUserIdentifierId is a string inserted without escaping. A null value removes the
            // token, leaving webUserIdentifierId= empty at the end of the query.
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<List<com.torrino.dashboard.PlayerGroupingDetailLookup>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Returns the connectivity choices for the player filter. Unlike the grouping details
        /// call, the grouping here is sent in the query as playerGrouping, together with the text
        /// playerGroupingDetail.
        /// </summary>
        public List<com.torrino.dashboard.GenericLookup> GetPlayerFilterOptionsConnectivity(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string playerGroupingDetail)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/player/filter/connectivity/?apiKey={apiKey}&live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            // playerGroupingDetail is inserted raw, and a null value leaves playerGroupingDetail=
            // empty because Replace drops the token.
            url = url.Replace("{playerGroupingDetail}", playerGroupingDetail);

            return serializer.Deserialize<List<com.torrino.dashboard.GenericLookup>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Identical to GetPlayerFilterOptionsConnectivity except for the country/ segment and the
        /// Country list it returns.
        /// </summary>
        public List<com.torrino.dashboard.Country> GetPlayerFilterOptionsCountry(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string playerGroupingDetail)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/player/filter/country/?apiKey={apiKey}&live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{playerGroupingDetail}", playerGroupingDetail);

            return serializer.Deserialize<List<com.torrino.dashboard.Country>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Returns one page of players. The page start index is sent under the query name
        /// pageSizeStart, and the page size under pageSizeMax. Connectivity is sent as its enum
        /// integer, country as a plain integer, and the text filter escaped as a query value.
        /// </summary>
        public com.torrino.dashboard.DashboardPlayerPage GetDashboardPlayers(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, bool livePlayersOnly, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string playerGroupingDetail, int pageStartIndex, int pageSizeMax, com.torrino.dashboard.ConnectivityStatusFilter filterConnectivity, int filterCountry, string filterText)
        {
            var serializer = new JavaScriptSerializer();
            // With pageStartIndex 50, pageSizeMax 25, a filterConnectivity whose value is 1,
            // filterCountry 0 and the filter text "a & b", the query ends
            // pageSizeStart=50&pageSizeMax=25&filterConnectivity=1&filterCountry=0&filterText=a%20%26%20b.
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/player/?apiKey={apiKey}&live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}&pageSizeStart={pageSizeStart}&pageSizeMax={pageSizeMax}&filterConnectivity={filterConnectivity}&filterCountry={filterCountry}&filterText={filterText}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{livePlayersOnly}", livePlayersOnly.ToString());
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            // Unlike the filter text further down, playerGroupingDetail is not escaped, so it goes
            // into the query exactly as passed.
            url = url.Replace("{playerGroupingDetail}", playerGroupingDetail);
            url = url.Replace("{pageSizeStart}", pageStartIndex.ToString());
            url = url.Replace("{pageSizeMax}", pageSizeMax.ToString());
            url = url.Replace("{filterConnectivity}", Convert.ToString((int)filterConnectivity));
            url = url.Replace("{filterCountry}", filterCountry.ToString());
            // The filter text is escaped before it is inserted, so spaces or characters such as &
            // or # inside it stay part of the value. A null filter text sends an empty filterText
            // parameter.
            url = url.Replace("{filterText}", Uri.EscapeDataString(filterText ?? string.Empty));

            // Nothing here checks the paging values; they are sent as given, so -1 becomes
            // pageSizeStart=-1. The whole page is read back as one DashboardPlayerPage object.
            return serializer.Deserialize<com.torrino.dashboard.DashboardPlayerPage>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets one player's summary by playerProjectId, which fills the path segment named
        /// {SiteProjectId}.
        /// </summary>
        public com.torrino.dashboard.DashboardPlayerDetailSummary GetPlayerSummary(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, string playerProjectId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/player/{SiteProjectId}/?apiKey={apiKey}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            // ToString on a string returns the same text, but a null playerProjectId throws
            // NullReferenceException here, before any request is made. The other string arguments
            // in this class just lose their token when null.
            url = url.Replace("{SiteProjectId}", playerProjectId.ToString());

            return serializer.Deserialize<com.torrino.dashboard.DashboardPlayerDetailSummary>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets the signage media library. active is turned into text by
        /// DashboardHelper.GetStringActiveStatusFromEnum rather than cast to int, so the query
        /// value is whatever string that helper returns.
        /// </summary>
        public com.torrino.dashboard.SignageMediaLibrary GetDashboardSignageLibrary(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.common.ActiveStatusSelectId active)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}&active={active}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{active}", com.torrino.dashboard.DashboardHelper.GetStringActiveStatusFromEnum(active));

            return serializer.Deserialize<com.torrino.dashboard.SignageMediaLibrary>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets one media item's detail. mediaItemId becomes a path segment after library/, so 7
        /// gives dashboard/signage/library/7/.
        /// </summary>
        public com.torrino.dashboard.SignageMediaItemDetail GetDashboardSignageLibraryMediaItem(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int mediaItemId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/{mediaItemId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{mediaItemId}", mediaItemId.ToString());
            
            return serializer.Deserialize<com.torrino.dashboard.SignageMediaItemDetail>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Creates a media item by POSTing it as JSON to the library route. The reply is read as a
        /// new SignageMediaItem, and the mediaItem passed in is left unchanged.
        /// </summary>
        public com.torrino.dashboard.SignageMediaItem InsertDashboardSignageMediaItem(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.dashboard.SignageMediaItem mediaItem)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<com.torrino.dashboard.SignageMediaItem>(this.Request("POST", url, serializer.Serialize(mediaItem)));
        }

        /// <summary>
        /// Uses the same URL as InsertDashboardSignageMediaItem with PUT instead of POST, so the
        /// item to update is identified only by what the serialized mediaItem carries.
        /// </summary>
        public com.torrino.dashboard.SignageMediaItem UpdateDashboardSignageMediaItem(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.dashboard.SignageMediaItem mediaItem)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<com.torrino.dashboard.SignageMediaItem>(this.Request("PUT", url, serializer.Serialize(mediaItem)));
        }

        /// <summary>
        /// Lists signage schedules, filtered by the active status text from DashboardHelper in the
        /// same way as GetDashboardSignageLibrary.
        /// </summary>
        public List<com.torrino.dashboard.SignageScheduleDetail> GetDashboardSignageSchedules(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.common.ActiveStatusSelectId active)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}&active={active}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{active}", com.torrino.dashboard.DashboardHelper.GetStringActiveStatusFromEnum(active));

            return serializer.Deserialize<List<com.torrino.dashboard.SignageScheduleDetail>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets one schedule media item by id through the scheduleMediaItem/ route, with the id
        /// converted with Convert.ToString, and reads it as a SignageScheduleMediaItem.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleMediaItem GetDashboardSignageScheduleMediaItem(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int signageScheduleMediaItemId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/scheduleMediaItem/{scheduleMediaItemId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{playerGroupingDetail}", webUserIdentifierId);
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleMediaItemId}", Convert.ToString(signageScheduleMediaItemId));

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleMediaItem>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Reads the link between one schedule and one channel. The URL is the same one
        /// InsertDashboardSignageScheduleChannel posts to; the two calls differ only by GET versus
        /// POST.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleChannel GetDashboardSignageScheduleChannelByScheduleAndChannel(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId, int channelId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/channel/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{playerGroupingDetail}", webUserIdentifierId);
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", Convert.ToString(scheduleId));
            url = url.Replace("{channelId}", Convert.ToString(channelId));

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleChannel>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets one schedule by scheduleId, so 12 gives dashboard/signage/schedule/12/, and reads
        /// it as a SignageScheduleDetail.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleDetail GetDashboardSignageSchedule(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", scheduleId.ToString());

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleDetail>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Creates a schedule with a POST to the schedule/ route. The returned SignageSchedule is a
        /// new object built from the reply.
        /// </summary>
        public com.torrino.dashboard.SignageSchedule InsertDashboardSignageSchedule(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.dashboard.SignageSchedule schedule)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<com.torrino.dashboard.SignageSchedule>(this.Request("POST", url, serializer.Serialize(schedule)));
        }

        /// <summary>
        /// Uses the same URL as InsertDashboardSignageSchedule with PUT, so the schedule to change
        /// is named only inside the serialized body.
        /// </summary>
        public com.torrino.dashboard.SignageSchedule UpdateDashboardSignageSchedule(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.dashboard.SignageSchedule schedule)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<com.torrino.dashboard.SignageSchedule>(this.Request("PUT", url, serializer.Serialize(schedule)));
        }

        /// <summary>
        /// Lists signage channels. This is the one signage call whose URL carries
        /// playerGroupingDetail, inserted unescaped next to playerGrouping.
        /// </summary>
        public List<com.torrino.dashboard.SignageChannelDetail> GetDashboardSignageChannels(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string playerGroupingDetail, string webUserIdentifierId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/channel/?apiKey={apiKey}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{playerGroupingDetail}", playerGroupingDetail);
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<List<com.torrino.dashboard.SignageChannelDetail>>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Gets one channel by the channelId in the path and returns a single SignageChannelDetail,
        /// where GetDashboardSignageChannels returns a list.
        /// </summary>
        public com.torrino.dashboard.SignageChannelDetail GetDashboardSignageChannel(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int channelId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/channel/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{channelId}", channelId.ToString());

            return serializer.Deserialize<com.torrino.dashboard.SignageChannelDetail>(this.Request("GET", url, string.Empty));
        }

        /// <summary>
        /// Links a channel to a schedule. Both ids go into the path, so 12 and 5 give
        /// schedule/12/channel/5/, and the body is the JSON text "" from serializing an empty
        /// string. The reply is read as int, so it has to be a bare JSON number.
        /// </summary>
        public int InsertDashboardSignageScheduleChannel(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId, int channelId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/channel/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", scheduleId.ToString());
            url = url.Replace("{channelId}", channelId.ToString());

            return serializer.Deserialize<int>(this.Request("POST", url, serializer.Serialize(string.Empty)));
        }

        /// <summary>
        /// Updates a schedule-channel link with a PUT to schedule/{scheduleId}/channel/. No channel
        /// id appears in this path, so the channel comes only from the serialized scheduleChannel.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleChannel UpdateDashboardSignageScheduleChannel(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId, com.torrino.dashboard.SignageScheduleChannel scheduleChannel)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/channel/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", scheduleId.ToString());

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleChannel>(this.Request("PUT", url, serializer.Serialize(scheduleChannel)));
        }

        /// <summary>
        /// Adds a media item to the schedule given by scheduleId by posting the item as JSON to
        /// schedule/{scheduleId}/mediaItem/. The reply is read as a new SignageScheduleMediaItem.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleMediaItem InsertDashboardSignageScheduleMediaItem(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId, com.torrino.dashboard.SignageScheduleMediaItem scheduleMediaItem)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/mediaItem/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", scheduleId.ToString());

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleMediaItem>(this.Request("POST", url, serializer.Serialize(scheduleMediaItem)));
        }

        /// <summary>
        /// Uses the same URL as InsertDashboardSignageScheduleMediaItem with PUT, so the item that
        /// changes is named only by the body.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleMediaItem UpdateDashboardSignageScheduleMediaItem(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId, com.torrino.dashboard.SignageScheduleMediaItem scheduleMediaItem)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/mediaItem/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", scheduleId.ToString());

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleMediaItem>(this.Request("PUT", url, serializer.Serialize(scheduleMediaItem)));
        }

        /// <summary>
        /// Creates a schedule detail with a POST to the fixed schedule/detail/ segment. No
        /// scheduleId appears in the URL, so the body carries everything about the detail.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleDetail InsertDashboardSignageScheduleDetail(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.dashboard.SignageScheduleDetail scheduleDetail)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/detail/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);

            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleDetail>(this.Request("POST", url, serializer.Serialize(scheduleDetail)));
        }

        /// <summary>
        /// PUT counterpart of InsertDashboardSignageScheduleDetail on the same URL, with the reply
        /// read as a SignageScheduleDetail.
        /// </summary>
        public com.torrino.dashboard.SignageScheduleDetail UpdateDashboardSignageScheduleDetail(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, com.torrino.dashboard.SignageScheduleDetail scheduleDetail)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/detail/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            
            return serializer.Deserialize<com.torrino.dashboard.SignageScheduleDetail>(this.Request("PUT", url, serializer.Serialize(scheduleDetail)));
        }

        /// <summary>
        /// Sends a GET to scheduleProcessRequest/{scheduleId}/ for one schedule. The reply is read
        /// as Boolean, so it has to be JSON true or false.
        /// </summary>
        public Boolean DashboardSignageSingleScheduleProcessRequest(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int scheduleId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/scheduleProcessRequest/{scheduleId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{scheduleId}", scheduleId.ToString());

            return serializer.Deserialize<Boolean>(this.Request("GET", url, string.Empty));
        }
        
        /// <summary>
        /// Works like DashboardSignageSingleScheduleProcessRequest, but the route
        /// allSchedulesProcessRequest/ has no id segment; only the user, type, grouping and
        /// identifier are sent.
        /// </summary>
        public Boolean DashboardSignageAllSchedulesProcessRequest(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/allSchedulesProcessRequest/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            
            return serializer.Deserialize<Boolean>(this.Request("GET", url, string.Empty));
        }
        
        /// <summary>
        /// Follows the same pattern for a channel: channelId fills the segment after
        /// channellProcessRequest/, so 5 gives channellProcessRequest/5/. The Boolean reply is read
        /// the same way.
        /// </summary>
        public Boolean DashboardSignageChannelProcessRequest(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, int channelId)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/channellProcessRequest/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{channelId}", channelId.ToString());
            
            return serializer.Deserialize<Boolean>(this.Request("GET", url, string.Empty));
        }
        
        /// <summary>
        /// Looks up a media library file type by extension, which becomes an unescaped path
        /// segment. mp4 gives mediaLibraryFileType/mp4/, while a null extension removes the token
        /// and leaves mediaLibraryFileType//.
        /// </summary>
        public com.torrino.dashboard.MediaLibraryFileType MediaLibraryFileTypeGetByExtension(int webUserId, com.torrino.dashboard.LogonTypeId logonTypeId, com.torrino.dashboard.PlayerGroupingId playerGroupingId, string webUserIdentifierId, string extension)
        {
            var serializer = new JavaScriptSerializer();
            var url = "user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/mediaLibraryFileType/{extension}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

            url = url.Replace("{webUserId}", Convert.ToString(webUserId));
            url = url.Replace("{webUserLogonTypeId}", Convert.ToString((int)logonTypeId));
            url = url.Replace("{playerGrouping}", Convert.ToString((int)playerGroupingId));
            url = url.Replace("{webUserIdentifierId}", webUserIdentifierId);
            url = url.Replace("{extension}", extension);

            return serializer.Deserialize<com.torrino.dashboard.MediaLibraryFileType>(this.Request("GET", url, string.Empty));
        }
    }
}
