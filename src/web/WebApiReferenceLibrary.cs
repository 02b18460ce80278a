/*
 * Holds the constant strings and numbers from which web API request paths are assembled: host
 * roots per module, a path prefix per module, relative method templates with brace tokens, the
 * tokens themselves, HTTP verb names and numeric method ids. Joining a BaseUrl host, a module's
 * Url prefix and one of that module's Method templates gives a request path with {name} tokens in
 * it. Each token can then be replaced with a value by searching for the matching Parameter
 * constant. Every member is a compile-time constant, and the nested structs only group names. The
 * Endpoint structs repeat the bare path segments and query keys that appear inside the templates.
 */
namespace com.torrino.web
{
    /// <summary>
    /// A static class holding only public const members. C# copies const values into each assembly
    /// that uses them at compile time, so a changed value reaches another assembly only after that
    /// assembly is rebuilt.
    /// </summary>
    public static class WebApiReferenceLibrary
    {
        #region Method Constants
        /// <summary>
        /// This is the four-letter text "null", not a null reference. Any comparison against it
        /// matches only that literal text.
        /// </summary>
        public const string POST_NULL = "null";

        /// <summary>
        /// Every Url constant below starts with the literal text "v1/" rather than being built from
        /// this constant, so changing ApiVersion alone leaves every module prefix as it is.
        /// </summary>
        public const string ApiVersion = "v1";

        /// <summary>
        /// This is the same token text that sits inside most templates. Replacing it in
        /// "test/?apiKey={apiKey}" with a key K gives "test/?apiKey=K".
        /// </summary>
        public const string ApiKeyQueryParameter = "{apiKey}";
        /// <summary>
        /// This equals the whole query part of the templates whose only query field is the key. For
        /// example, Discover.Method.TestDiscoverModule is "test/" followed by exactly this text.
        /// Appending it to a template that already contains "?" would produce a second "?".
        /// </summary>
        public const string ApiKeyQuery = "?apiKey={apiKey}";

        #region BaseUrl Struct
        /// <summary>
        /// Host roots, one per module plus Default. They carry no trailing slash, while each module
        /// Url has no leading slash and ends with one. Joining therefore needs exactly one "/"
        /// between host and Url, giving host + "/" + "v1/download/" for the Download module.
        /// </summary>
        public struct BaseUrl
        {
            public const string Default = @"https://api.mediaportal.example";
            public const string Player = @"https://api-player.mediaportal.example";
            public const string Discover = @"https://api-discover.mediaportal.example";
            public const string Download = @"https://api-download.mediaportal.example";
            public const string Dashboard = @"https://api-dashboard.mediaportal.example";
        }
        #endregion

        #region Dashboard Struct
        /// <summary>
        /// Legacy-shaped dashboard templates. Apart from the test, sign-in and two password
        /// templates, every Method value here begins with
        /// "user/{webUserId}/type/{webUserLogonTypeId}/". Each call therefore names the user and
        /// logon type in the path and passes the key as the first query field.
        /// </summary>
        public struct Dashboard
        {
            /// <summary>
            /// This has the same text as Dashboardv2.Url, so both template sets resolve under one
            /// prefix. Joining it with TestDashboardModule gives
            /// "v1/dashboard/test/?apiKey={apiKey}".
            /// </summary>
            public const string Url = @"v1/dashboard/";

            #region Endpoint Struct
            /// <summary>
            /// Holds two kinds of text: path segments such as "signage", "schedule" and "reset",
            /// and query keys such as "live", "playerGrouping" and "pageSizeMax". The query keys
            /// are the left-hand side of the "key={token}" pairs in the Method templates; the
            /// matching Parameter constant is the right-hand side.
            /// </summary>
            public struct Endpoint
            {
                
                public const string Channel = @"channel";
                public const string Connectivity = @"connectivity";
                public const string Country = @"country";
                public const string Dashboard = @"dashboard";
                public const string Filter = @"filter";
                public const string Grouping = @"grouping";
                public const string Library = @"library";
                public const string Map = @"map";
                public const string MediaItem = @"mediaItem";
                public const string Menu = @"menu";
                public const string Player = @"player";
                public const string Schedule = @"schedule";
                public const string ScheduleProcessRequest = @"scheduleProcessRequest";
                public const string AllSchedulesProcessRequest = @"allSchedulesProcessRequest";
                /// <summary>
                /// This value, with its double l, appears verbatim as a path segment in
                /// Method.DashboardSignageChannelProcessRequest. Changing either one without the
                /// other makes the segment list and the template disagree.
                /// </summary>
                public const string ChannellProcessRequest = @"channellProcessRequest";
                public const string MediaLibraryFileType = @"mediaLibraryFileType";
                public const string Password = @"password";
                /// <summary>
                /// Reset and forgot are the last segments after "password/" in the two password
                /// templates; forgot sits directly under "user/", while reset sits under
                /// "user/{webUserId}/".
                /// </summary>
                public const string PasswordReset = @"reset";
                public const string PasswordForgot = @"forgot";
                public const string ScheduleMediaItem = @"scheduleMediaItem";
                /// <summary>
                /// Appears only as the literal segment in "schedule/detail/", the path shared by
                /// the insert and update schedule-detail templates.
                /// </summary>
                public const string ScheduleDetail = @"detail";
                public const string Signage = @"signage";
                public const string Test = @"test";
                public const string Username = @"username";
                /// <summary>
                /// These are the literal segments placed before {webUserId} and
                /// {webUserLogonTypeId} in the common dashboard path prefix.
                /// </summary>
                public const string WebUser = @"user";
                public const string WebUserLogonType = @"type";


                /// <summary>
                /// A query key, not a token. Its value slot is Parameter.LivePlayersOnly,
                /// "{livePlayersOnly}", whose text differs from the key. The token therefore can't
                /// be obtained by wrapping this key in braces.
                /// </summary>
                public const string LivePlayersOnly = @"live";
                public const string PlayerGrouping = @"playerGrouping";
                public const string PlayerGroupingDetail = @"playerGroupingDetail";
                /// <summary>
                /// Here the key text and the token text coincide, giving the pair
                /// "webUserIdentifierId={webUserIdentifierId}" in the signage templates.
                /// </summary>
                public const string WebUserIdentifierId = @"webUserIdentifierId";

                public const string FilterConnectivity = @"filterConnectivity";
                public const string FilterCountry = @"filterCountry";
                public const string FilterText = @"filterText";

                /// <summary>
                /// Paging keys used only by GetDashboardPlayers. Values of 0 and 50, for example,
                /// turn that part of the query into "&amp;pageSizeStart=0&amp;pageSizeMax=50".
                /// </summary>
                public const string PlayerPageSizeMax = @"pageSizeMax";
                public const string PlayerPageSizeStart = @"pageSizeStart";

                public const string TotalWebUserPlayerCount = @"totalPlayerCount";

                /// <summary>
                /// Query key carried only by the library-list and schedule-list templates, paired
                /// with the token "{active}".
                /// </summary>
                public const string ActiveRecords = @"active";

      
            }
            #endregion

            #region Method Struct
            /// <summary>
            /// Each value is a path relative to Dashboard.Url, followed by a query. A like-named
            /// string exists in Dashboardv2.Method with a different shape, and a like-named int
            /// exists in MethodId, for example GetDashboardSummary and 601. These are linked by
            /// name only; nothing in the code ties them together.
            /// </summary>
            public struct Method
            {
                public const string TestDashboardModule = @"test/?apiKey={apiKey}";
                /// <summary>
                /// The username travels as a query value. A name containing "&amp;", "=" or spaces
                /// must be URL-encoded before replacing {username}, or the query splits into extra
                /// fields.
                /// </summary>
                public const string SignInUser = @"user/?apiKey={apiKey}&username={username}";

                public const string DashboardPasswordForgot = @"user/password/forgot/?apiKey={apiKey}&username={username}";
                /// <summary>
                /// Carries {webUserId} in the path but not the logon type, unlike the templates
                /// that follow it.
                /// </summary>
                public const string DashboardPasswordReset = @"user/{webUserId}/password/reset/?apiKey={apiKey}";

                /// <summary>
                /// With webUserId 42, logon type 2 and key K, the path part becomes
                /// "user/42/type/2/dashboard/menu/?apiKey=K&amp;live=" followed by whatever text
                /// replaces {livePlayersOnly}.
                /// </summary>
                public const string GetDashboardMenu = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/menu/?apiKey={apiKey}&live={livePlayersOnly}";
                public const string GetDashboardSummary = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/?apiKey={apiKey}&live={livePlayersOnly}";
                public const string GetDashboardSummaryMap = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/map/?apiKey={apiKey}&live={livePlayersOnly}";
                public const string GetDashboardPlayerGroupings = @"user/{webUserId}/type/{webUserLogonTypeId}/player/grouping/?apiKey={apiKey}&live={livePlayersOnly}";
                /// <summary>
                /// Here {playerGrouping} is a path segment. In the filter, player and signage
                /// templates below, it is a query value instead.
                /// </summary>
                public const string GetDashboardPlayerGroupingDetails = @"user/{webUserId}/type/{webUserLogonTypeId}/player/grouping/{playerGrouping}/?apiKey={apiKey}&live={livePlayersOnly}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// Both filter-option templates carry the grouping and grouping-detail tokens as
                /// query values. They differ only in their last path segment, "connectivity" or
                /// "country".
                /// </summary>
                public const string GetPlayerFilterOptionsConnectivity = @"user/{webUserId}/type/{webUserLogonTypeId}/player/filter/connectivity/?apiKey={apiKey}&live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}";
                public const string GetPlayerFilterOptionsCountry = @"user/{webUserId}/type/{webUserLogonTypeId}/player/filter/country/?apiKey={apiKey}&live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}";
                /// <summary>
                /// This is the longest template: after the key it carries eight query fields. Any
                /// token left unreplaced is sent as literal brace text. Free text must be encoded:
                /// filterText "A&amp;B" inserted raw yields "&amp;filterText=A&amp;B", which turns
                /// "B" into a separate field.
                /// </summary>
                public const string GetDashboardPlayers = @"user/{webUserId}/type/{webUserLogonTypeId}/player/?apiKey={apiKey}&live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}&pageSizeStart={pageSizeStart}&pageSizeMax={pageSizeMax}&filterConnectivity={filterConnectivity}&filterCountry={filterCountry}&filterText={filterText}";

                /// <summary>
                /// The token {SiteProjectId} starts with a capital letter, unlike the other tokens.
                /// A case-sensitive replace only matches it when searching with
                /// Parameter.SiteProjectId exactly. This template has no grouping query.
                /// </summary>
                public const string GetPlayerSummary = @"user/{webUserId}/type/{webUserLogonTypeId}/player/{SiteProjectId}/?apiKey={apiKey}";

                /// <summary>
                /// The list template adds the "active" field. The single-item, insert and update
                /// library templates do not carry it.
                /// </summary>
                public const string GetDashboardSignageLibrary = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}&active={active}";
                public const string GetDashboardSignageLibraryMediaItem = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/{mediaItemId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                /// <summary>
                /// The insert and update media-item strings are identical, so nothing in the path
                /// tells the two apart. Whatever distinguishes them has to come from elsewhere in
                /// the request, such as the HttpMethod verb used.
                /// </summary>
                public const string InsertDashboardSignageMediaItem = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageMediaItem = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/library/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// The schedule list mirrors the library list: the same query plus "active". The
                /// single-schedule template puts {scheduleId} in the path instead.
                /// </summary>
                public const string GetDashboardSignageSchedules = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}&active={active}";
                public const string GetDashboardSignageSchedule = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                /// <summary>
                /// The insert and update schedule strings are identical, just as the media-item
                /// pair above.
                /// </summary>
                public const string InsertDashboardSignageSchedule = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageSchedule = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// Among the signage templates, this is the only one that carries
                /// {playerGroupingDetail} as well as {playerGrouping}.
                /// </summary>
                public const string GetDashboardSignageChannels = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/channel/?apiKey={apiKey}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}&webUserIdentifierId={webUserIdentifierId}";
                public const string GetDashboardSignageChannel = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/channel/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// The insert template names both the schedule and the channel in the path, while
                /// the update template names only the schedule. This template's string is identical
                /// to GetDashboardSignageScheduleChannelByScheduleAndChannel below.
                /// </summary>
                public const string InsertDashboardSignageScheduleChannel = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/channel/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageScheduleChannel = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/channel/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// The insert and update schedule-media-item strings are identical, both hanging
                /// off "schedule/{scheduleId}/mediaItem/".
                /// </summary>
                public const string InsertDashboardSignageScheduleMediaItem = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/mediaItem/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageScheduleMediaItem = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/mediaItem/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                
                /// <summary>
                /// The insert and update schedule-detail strings are identical and carry no id in
                /// the path.
                /// </summary>
                public const string InsertDashboardSignageScheduleDetail = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/detail/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageScheduleDetail = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/detail/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// Uses the single camel-case segment "scheduleMediaItem" followed by its own id.
                /// This differs from the "schedule/{scheduleId}/mediaItem/" path used for insert
                /// and update.
                /// </summary>
                public const string GetDashboardSignageScheduleMediaItem = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/scheduleMediaItem/{scheduleMediaItemId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string GetDashboardSignageScheduleChannelByScheduleAndChannel = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/schedule/{scheduleId}/channel/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// The three process-request templates differ in their path ids: one schedule by
                /// {scheduleId}, all schedules with no id, and one channel by {channelId}.
                /// </summary>
                public const string DashboardSignageSingleScheduleProcessRequest = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/scheduleProcessRequest/{scheduleId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string DashboardSignageAllSchedulesProcessRequest = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/allSchedulesProcessRequest/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string DashboardSignageChannelProcessRequest = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/channellProcessRequest/{channelId}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// The extension fills a path segment, so its value must not contain "/". With
                /// "png", the path ends "mediaLibraryFileType/png/?apiKey=" followed by the key and
                /// the two grouping fields.
                /// </summary>
                public const string MediaLibraryFileTypeGetByExtension = @"user/{webUserId}/type/{webUserLogonTypeId}/dashboard/signage/mediaLibraryFileType/{extension}/?apiKey={apiKey}&playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
            }
            #endregion

            #region Parameter Struct
            /// <summary>
            /// Each value is the exact token text, braces included, as it appears in the templates
            /// above. Replacement by ordinary string search is case-sensitive, so these values and
            /// the templates have to change together.
            /// </summary>
            public struct Parameter
            {
                public const string ActiveRecords = @"{active}";
                public const string ChannelId = @"{channelId}";
                public const string Filter = @"{filter}";
                public const string FilterConnectivity = @"{filterConnectivity}";
                public const string FilterCountry = @"{filterCountry}";
                public const string FilterText = @"{filterText}";
                public const string LivePlayersOnly = @"{livePlayersOnly}";
                public const string MediaItemId = @"{mediaItemId}";
                public const string PlayerGrouping = @"{playerGrouping}";
                public const string PlayerGroupingDetail = @"{playerGroupingDetail}";
                public const string PlayerPageSizeMax = @"{pageSizeMax}";
                public const string PlayerPageSizeStart = @"{pageSizeStart}";
                public const string ScheduleId = @"{scheduleId}";
                public const string Extension = @"{extension}";
                public const string ScheduleMediaItemId = @"{scheduleMediaItemId}";
                /// <summary>
                /// The only token in this set with a capital first letter; it matches the
                /// {SiteProjectId} in GetPlayerSummary.
                /// </summary>
                public const string SiteProjectId = @"{SiteProjectId}";
                public const string TotalWebUserPlayerCount = @"{totalPlayerCount}";
                public const string Username = @"{username}";
                public const string WebUserId = @"{webUserId}";
                public const string WebUserIdentifierId = @"{webUserIdentifierId}";
                public const string WebUserLogonTypeId = @"{webUserLogonTypeId}";
            }
            #endregion
        }
        #endregion

        #region Dashboardv2 Struct
        /// <summary>
        /// This has the same Url prefix as Dashboard, but shorter templates. Apart from the two
        /// password templates, no template here carries {apiKey}, {webUserId} or
        /// {webUserLogonTypeId}, so the key, user id and logon type are not part of any path or
        /// query built from these strings.
        /// </summary>
        public struct Dashboardv2
        {
            public const string Url = @"v1/dashboard/";

            #region Endpoint Struct
            /// <summary>
            /// This has the same values as Dashboard.Endpoint, plus three segments, "auth",
            /// "refresh" and "hello". Those three appear in Method.RefreshAuthTokens and
            /// Method.HelloWorld.
            /// </summary>
            public struct Endpoint
            {

                public const string Channel = @"channel";
                public const string Connectivity = @"connectivity";
                public const string Country = @"country";
                public const string Dashboard = @"dashboard";
                public const string Filter = @"filter";
                public const string Grouping = @"grouping";
                public const string Library = @"library";
                public const string Map = @"map";
                public const string MediaItem = @"mediaItem";
                public const string Menu = @"menu";
                public const string Player = @"player";
                public const string Schedule = @"schedule";
                public const string ScheduleProcessRequest = @"scheduleProcessRequest";
                public const string AllSchedulesProcessRequest = @"allSchedulesProcessRequest";
                public const string ChannellProcessRequest = @"channellProcessRequest";
                public const string MediaLibraryFileType = @"mediaLibraryFileType";
                public const string Password = @"password";
                public const string PasswordReset = @"reset";
                public const string PasswordForgot = @"forgot";
                public const string ScheduleMediaItem = @"scheduleMediaItem";
                public const string ScheduleDetail = @"detail";
                public const string Signage = @"signage";
                public const string Test = @"test";
                public const string Username = @"username";
                public const string WebUser = @"user";
                public const string WebUserLogonType = @"type";
                public const string Authorisation = @"auth";
                public const string Refresh = @"refresh";
                public const string HelloWorld = @"hello";


                public const string LivePlayersOnly = @"live";
                public const string PlayerGrouping = @"playerGrouping";
                public const string PlayerGroupingDetail = @"playerGroupingDetail";
                public const string WebUserIdentifierId = @"webUserIdentifierId";

                public const string FilterConnectivity = @"filterConnectivity";
                public const string FilterCountry = @"filterCountry";
                public const string FilterText = @"filterText";

                public const string PlayerPageSizeMax = @"pageSizeMax";
                public const string PlayerPageSizeStart = @"pageSizeStart";

                public const string TotalWebUserPlayerCount = @"totalPlayerCount";

                public const string ActiveRecords = @"active";


            }
            #endregion

            #region Method Struct
            public struct Method
            {
                /// <summary>
                /// This has no query at all. Joined with the Url, it gives "v1/dashboard/hello/".
                /// </summary>
                public const string HelloWorld = @"hello/";

                public const string TestDashboardModule = @"test/";

                /// <summary>
                /// Joined with the Url, this gives "v1/dashboard/user/auth/refresh/". SignInUser is
                /// bare "user/", without the username query that Dashboard.Method.SignInUser
                /// carries.
                /// </summary>
                public const string RefreshAuthTokens = @"user/auth/refresh/";
                public const string SignInUser = @"user/";

                /// <summary>
                /// These two password templates have the same text as their Dashboard counterparts,
                /// and are the only ones in this struct that still carry the key and, for reset,
                /// the user id.
                /// </summary>
                public const string DashboardPasswordForgot = @"user/password/forgot/?apiKey={apiKey}&username={username}";
                public const string DashboardPasswordReset = @"user/{webUserId}/password/reset/?apiKey={apiKey}";

                /// <summary>
                /// The menu and summary templates sit under "dashboard/", while
                /// GetDashboardSummaryMap begins directly with "map/". Each takes only the "live"
                /// query field.
                /// </summary>
                public const string GetDashboardMenu = @"dashboard/menu/?live={livePlayersOnly}";
                public const string GetDashboardSummary = @"dashboard/?live={livePlayersOnly}";
                public const string GetDashboardSummaryMap = @"map/?live={livePlayersOnly}";
                public const string GetDashboardPlayerGroupings = @"player/grouping/?live={livePlayersOnly}";
                /// <summary>
                /// As in the legacy template, the grouping is a path segment here. The identifier
                /// is the only field added to the "live" query.
                /// </summary>
                public const string GetDashboardPlayerGroupingDetails = @"player/grouping/{playerGrouping}/?live={livePlayersOnly}&webUserIdentifierId={webUserIdentifierId}";

                public const string GetPlayerFilterOptionsConnectivity = @"player/filter/connectivity/?live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}";
                public const string GetPlayerFilterOptionsCountry = @"player/filter/country/?live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}";
                /// <summary>
                /// This carries the same eight query fields as
                /// Dashboard.Method.GetDashboardPlayers, but starts with "live" instead of the key,
                /// so the first field follows "?" and the rest follow "&amp;".
                /// </summary>
                public const string GetDashboardPlayers = @"player/?live={livePlayersOnly}&playerGrouping={playerGrouping}&playerGroupingDetail={playerGroupingDetail}&pageSizeStart={pageSizeStart}&pageSizeMax={pageSizeMax}&filterConnectivity={filterConnectivity}&filterCountry={filterCountry}&filterText={filterText}";

                /// <summary>
                /// Ends with "/" and has no query. Any fields a caller appends must begin with "?".
                /// </summary>
                public const string GetPlayerSummary = @"player/{SiteProjectId}/";

                /// <summary>
                /// The library list takes only "active", with no grouping or identifier fields,
                /// unlike the media-item templates that follow.
                /// </summary>
                public const string GetDashboardSignageLibrary = @"signage/library/?active={active}";
                public const string GetDashboardSignageLibraryMediaItem = @"signage/library/{mediaItemId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                /// <summary>
                /// The insert and update strings are identical here too, so the path does not
                /// distinguish them.
                /// </summary>
                public const string InsertDashboardSignageMediaItem = @"signage/library/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageMediaItem = @"signage/library/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// The schedule list keeps the grouping and identifier fields as well as "active",
                /// unlike the library list above.
                /// </summary>
                public const string GetDashboardSignageSchedules = @"signage/schedule/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}&active={active}";
                public const string GetDashboardSignageSchedule = @"signage/schedule/{scheduleId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string InsertDashboardSignageSchedule = @"signage/schedule/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageSchedule = @"signage/schedule/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// This has no query at all, where the Dashboard version carries four fields
                /// including {playerGroupingDetail}.
                /// </summary>
                public const string GetDashboardSignageChannels = @"signage/channel/";
                public const string GetDashboardSignageChannel = @"signage/channel/{channelId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                /// <summary>
                /// As in Dashboard, the insert path names both schedule and channel, and the update
                /// path names only the schedule.
                /// </summary>
                public const string InsertDashboardSignageScheduleChannel = @"signage/schedule/{scheduleId}/channel/{channelId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageScheduleChannel = @"signage/schedule/{scheduleId}/channel/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                public const string InsertDashboardSignageScheduleMediaItem = @"signage/schedule/{scheduleId}/mediaItem/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageScheduleMediaItem = @"signage/schedule/{scheduleId}/mediaItem/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                public const string InsertDashboardSignageScheduleDetail = @"signage/schedule/detail/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string UpdateDashboardSignageScheduleDetail = @"signage/schedule/detail/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                public const string GetDashboardSignageScheduleMediaItem = @"signage/scheduleMediaItem/{scheduleMediaItemId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                /// <summary>
                /// This string is identical to InsertDashboardSignageScheduleChannel above.
                /// </summary>
                public const string GetDashboardSignageScheduleChannelByScheduleAndChannel = @"signage/schedule/{scheduleId}/channel/{channelId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                public const string DashboardSignageSingleScheduleProcessRequest = @"signage/scheduleProcessRequest/{scheduleId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string DashboardSignageAllSchedulesProcessRequest = @"signage/allSchedulesProcessRequest/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
                public const string DashboardSignageChannelProcessRequest = @"signage/channellProcessRequest/{channelId}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";

                public const string MediaLibraryFileTypeGetByExtension = @"signage/mediaLibraryFileType/{extension}/?playerGrouping={playerGrouping}&webUserIdentifierId={webUserIdentifierId}";
            }
            #endregion

            #region Parameter Struct
            /// <summary>
            /// This holds the same token set as Dashboard.Parameter, but it is a separate copy.
            /// Editing a value in one struct leaves the other unchanged.
            /// </summary>
            public struct Parameter
            {
                public const string ActiveRecords = @"{active}";
                public const string ChannelId = @"{channelId}";
                public const string Filter = @"{filter}";
                public const string FilterConnectivity = @"{filterConnectivity}";
                public const string FilterCountry = @"{filterCountry}";
                public const string FilterText = @"{filterText}";
                public const string LivePlayersOnly = @"{livePlayersOnly}";
                public const string MediaItemId = @"{mediaItemId}";
                public const string PlayerGrouping = @"{playerGrouping}";
                public const string PlayerGroupingDetail = @"{playerGroupingDetail}";
                public const string PlayerPageSizeMax = @"{pageSizeMax}";
                public const string PlayerPageSizeStart = @"{pageSizeStart}";
                public const string ScheduleId = @"{scheduleId}";
                public const string Extension = @"{extension}";
                public const string ScheduleMediaItemId = @"{scheduleMediaItemId}";
                public const string SiteProjectId = @"{SiteProjectId}";
                public const string TotalWebUserPlayerCount = @"{totalPlayerCount}";
                public const string Username = @"{username}";
                public const string WebUserId = @"{webUserId}";
                public const string WebUserIdentifierId = @"{webUserIdentifierId}";
                public const string WebUserLogonTypeId = @"{webUserLogonTypeId}";
            }
            #endregion
        }
        #endregion

        #region Discovery Struct
        /// <summary>
        /// Most Method templates begin with the {discoverId} path segment. The exceptions are the
        /// test template, GetDiscoverDetails, which begins with "?", and the two templates that
        /// begin with "zone/{ZoneId}".
        /// </summary>
        public struct Discover
        {
            public const string Url = @"v1/discover/";

            #region Endpoint Struct
            /// <summary>
            /// Some values repeat: PlaylistTrack and Track are both "track", and MusicZoneRequest
            /// and TrackRequest are both "request". Searching by value therefore finds more than
            /// one name.
            /// </summary>
            public struct Endpoint
            {
                public const string Discover = @"discover";
                public const string User = @"user";
                public const string Language = @"language";
                public const string Log = @"log";
                public const string Dashboard = @"dashboard";
                public const string Property = @"property";
                public const string Location = @"location";
                public const string MusicZone = @"musiczone";
                public const string Zone = @"zone";
                public const string MusicZoneRequest = @"request";
                public const string Playlist = @"playlist";
                public const string PlaylistTrack = @"track";
                public const string PlaylistSnapshot = @"playlistsnapshot";
                public const string PlaylistSearchOptions = @"searchoptions";
                public const string Track = @"track";
                public const string TrackRequest = @"request";
                public const string TrackRating = @"rating";
                public const string Test = @"test";
            }
            #endregion

            #region Method Struct
            public struct Method
            {
                /// <summary>
                /// This is relative to Url, so the joined path is
                /// "v1/discover/test/?apiKey={apiKey}".
                /// </summary>
                public const string TestDiscoverModule = @"test/?apiKey={apiKey}";

                /// <summary>
                /// Because this begins with "?", joining gives "v1/discover/?apiKey=...". The
                /// discoverUrl value may itself contain ":", "/", "?" or "&amp;", so it has to be
                /// URL-encoded to stay a single query value.
                /// </summary>
                public const string GetDiscoverDetails = @"?apiKey={apiKey}&discoverUrl={discoverUrl}";

                public const string RegisterUser = @"{discoverId}/user/?apiKey={apiKey}";
                /// <summary>
                /// UpdateUserByName identifies the user by a query value. UpdateUser identifies the
                /// user by a {userId} path segment and adds a password reset code query field.
                /// </summary>
                public const string UpdateUserByName = @"{discoverId}/user/?apiKey={apiKey}&userName={userName}";
                public const string UpdateUser = @"{discoverId}/user/{userId}/?apiKey={apiKey}&passwordResetCode={passwordResetCode}";
                /// <summary>
                /// The language goes in the path by {languageId}, whereas several templates below
                /// take a {languageCode} query value. These are two different tokens.
                /// </summary>
                public const string LogUserLanguage = @"{discoverId}/user/{userId}/language/{languageId}/log/?apiKey={apiKey}";

                public const string GetUserDashboard = @"{discoverId}/user/{userId}/dashboard/?apiKey={apiKey}";

                /// <summary>
                /// The query key "searchstring" is lowercase, while its token {searchString} is
                /// camel case. The longitude and latitude values are plain text: number formatting
                /// under a culture that uses a decimal comma would put "," where "." is expected.
                /// </summary>
                public const string GetProperties = @"{discoverId}/property/?apiKey={apiKey}&longitude={longitude}&latitude={latitude}&searchstring={searchString}";
                public const string GetPropertyDetails = @"{discoverId}/property/{propertyId}/?apiKey={apiKey}";
                /// <summary>
                /// This adds a validation code to the same longitude and latitude pair. Here the
                /// property is a path segment rather than a search result.
                /// </summary>
                public const string CheckPropertyLocation = @"{discoverId}/property/{propertyId}/location/?apiKey={apiKey}&longitude={longitude}&latitude={latitude}&validationCode={validationCode}";
                public const string LogUserPropertyAccess = @"{discoverId}/property/{propertyId}/user/{userId}/log/?apiKey={apiKey}";
                /// <summary>
                /// The path order is reversed from LogUserPropertyAccess:
                /// "user/{userId}/property/log/" here, against
                /// "property/{propertyId}/user/{userId}/log/" there.
                /// </summary>
                public const string CheckUserPropertyAccessHistory = @"{discoverId}/user/{userId}/property/log/?apiKey={apiKey}";

                /// <summary>
                /// Zones are listed under a property, but the zone templates below address a zone
                /// directly by {discoverZoneId} under "musiczone/".
                /// </summary>
                public const string GetMusicZones = @"{discoverId}/property/{propertyId}/musiczone/?apiKey={apiKey}&languageCode={languageCode}";
                public const string LogUserZoneAccess = @"{discoverId}/musiczone/{discoverZoneId}/user/{userId}/log/?apiKey={apiKey}";
                public const string GetMusicZonePlaylistSnapshot = @"{discoverId}/musiczone/{discoverZoneId}/playlistsnapshot/?apiKey={apiKey}&trackPlaybackStatusView={trackPlaybackStatusView}&languageCode={languageCode}";
                public const string GetMusicZoneInteractivePlaylists = @"{discoverId}/musiczone/{discoverZoneId}/playlist/?apiKey={apiKey}";
                /// <summary>
                /// This carries six filter fields after the key. For example, tempo 90 to 120
                /// yields "&amp;tempoFrom=90&amp;tempoTo=120". Any field left as its token is sent
                /// as brace text.
                /// </summary>
                public const string GetMusicZoneInteractivePlaylistTracks = @"{discoverId}/musiczone/{discoverZoneId}/playlist/{playlistId}/track/?apiKey={apiKey}&languageCode={languageCode}&tempoFrom={tempoFrom}&tempoTo={tempoTo}&eraFrom={eraFrom}&eraTo={eraTo}&genreId={genreId}";
                /// <summary>
                /// The {filterOptions} and {sortOptions} tokens are held by
                /// Parameter.GetFilterOptions and Parameter.GetSortOptions, whose names do not
                /// match the token text.
                /// </summary>
                public const string GetMusicZoneInteractivePlaylistSearchOptions = @"{discoverId}/musiczone/{discoverZoneId}/playlist/{playlistId}/searchoptions/?apiKey={apiKey}&languageCode={languageCode}&filterOptions={filterOptions}&sortOptions={sortOptions}";

                /// <summary>
                /// The request and rating templates share the path up to "track/{trackId}/" and
                /// differ only in the final segment.
                /// </summary>
                public const string SubmitMusicZoneTrackRequest = @"{discoverId}/musiczone/{discoverZoneId}/track/{trackId}/request/?apiKey={apiKey}";
                public const string SubmitMusicZoneTrackRating = @"{discoverId}/musiczone/{discoverZoneId}/track/{trackId}/rating/?apiKey={apiKey}";

                /// <summary>
                /// This rates a track without naming a zone. GetTrackDetails also adds a language
                /// code query field.
                /// </summary>
                public const string SubmitTrackRating = @"{discoverId}/track/{trackId}/rating/?apiKey={apiKey}";
                public const string GetTrackDetails = @"{discoverId}/track/{trackId}/?apiKey={apiKey}&languageCode={languageCode}";


                /// <summary>
                /// These two templates begin with "zone/{ZoneId}" rather than the
                /// discover-and-musiczone prefix. They use the capitalised token {ZoneId}, which is
                /// different text from {discoverZoneId} and from Player's {zoneId}.
                /// </summary>
                public const string SubmitMusicZonePlaylistSnapshot = @"zone/{ZoneId}/playlistsnapshot/?apiKey={apiKey}";

                public const string GetMusicZoneTrackRequests = @"zone/{ZoneId}/track/request/?apiKey={apiKey}";

            }
            #endregion

            #region Parameters Struct
            /// <summary>
            /// The constant names here do not always match the token text, for example MusicZoneId
            /// and GetFilterOptions. Finding a token's constant means searching by value rather
            /// than by name.
            /// </summary>
            public struct Parameter
            {
                public const string DiscoverId = @"{discoverId}";
                public const string DiscoverUrl = @"{discoverUrl}";
                public const string DiscoverUser = @"{discoverUser}";

                public const string UserId = @"{userId}";
                public const string UserName = @"{userName}";
                public const string PasswordResetCode = @"{passwordResetCode}";

                /// <summary>
                /// This holds {discoverZoneId}, the zone token of the musiczone templates. ZoneId
                /// below holds the different token {ZoneId}.
                /// </summary>
                public const string MusicZoneId = @"{discoverZoneId}";
                public const string ZoneId = @"{ZoneId}";

                public const string Longitude = @"{longitude}";
                public const string Latitude = @"{latitude}";
                public const string SearchString = @"{searchString}";

                public const string PropertyId = @"{propertyId}";
                public const string ValidationCode = @"{validationCode}";

                public const string LanguageCode = @"{languageCode}";
                public const string LanguageId = @"{languageId}";

                public const string TrackPlaybackStatusView = @"{trackPlaybackStatusView}";

                public const string PlaylistId = @"{playlistId}";
                public const string TempoFrom = @"{tempoFrom}";
                public const string TempoTo = @"{tempoTo}";
                public const string EraFrom = @"{eraFrom}";
                public const string EraTo = @"{eraTo}";
                public const string GenreId = @"{genreId}";

                public const string TrackId = @"{trackId}";

                public const string ApplicationSourceId = @"{applicationSourceId}";


                public const string GetFilterOptions = @"{filterOptions}";
                public const string GetSortOptions = @"{sortOptions}";
            }
            #endregion
        }
        #endregion

        #region Download Struct
        /// <summary>
        /// Every file template begins with {downloadId} followed by "file/". The file name travels
        /// as a query value, so names with spaces, "&amp;" or "#" need URL-encoding.
        /// </summary>
        public struct Download
        {
            public const string Url = @"v1/download/";

            #region Endpoint Struct
            /// <summary>
            /// The segments "file", "hash", "size" and "info" appear in that order in the
            /// templates, as in "file/hash/".
            /// </summary>
            public struct Endpoint
            {
                public const string Download = @"download";
                public const string Hash = @"hash";
                public const string Size = @"size";
                public const string File = @"file";
                public const string Info = @"info";
                public const string Test = @"test";
            }
            #endregion

            #region Method Struct
            public struct Method
            {
                public const string TestDownloadModule = @"test/?apiKey={apiKey}";

                /// <summary>
                /// The hash, size and info templates differ only in their last path segment; each
                /// takes the same downloadId, key and file name.
                /// </summary>
                public const string GetFileHash = @"{downloadId}/file/hash/?apiKey={apiKey}&fileName={fileName}";

                public const string GetFileSize = @"{downloadId}/file/size/?apiKey={apiKey}&fileName={fileName}";

                public const string GetDownloadFileInfo = @"{downloadId}/file/info/?apiKey={apiKey}&fileName={fileName}";

                /// <summary>
                /// This is the only template with byte fields. Both offsetInBytes and sizeInBytes
                /// are filled per request alongside the file name, for example
                /// "&amp;offsetInBytes=0&amp;sizeInBytes=65536".
                /// </summary>
                public const string DownloadFile = @"{downloadId}/file/?apiKey={apiKey}&fileName={fileName}&offsetInBytes={offsetInBytes}&sizeInBytes={sizeInBytes}";

            }
            #endregion

            #region Parameters Struct
            /// <summary>
            /// The constant names Filename and OffSetInBytes differ in case from their tokens
            /// {fileName} and {offsetInBytes}. Only the values matter for replacement.
            /// </summary>
            public struct Parameter
            {
                public const string DownloadId = @"{downloadId}";
                public const string Filename = @"{fileName}";
                public const string OffSetInBytes = @"{offsetInBytes}";
                public const string SizeInBytes = @"{sizeInBytes}";
            }
            #endregion
        }
        #endregion

        #region HttpMethod Struct
        /// <summary>
        /// Verb names as uppercase strings. Inside WebApiReferenceLibrary, the simple name
        /// HttpMethod resolves to this nested struct, because a nested type takes precedence over
        /// any imported type of the same name.
        /// </summary>
        public struct HttpMethod
        {
            public const string GET = @"GET";
            public const string POST = @"POST";
            public const string PUT = @"PUT";
            public const string DELETE = @"DELETE";
            public const string OPTIONS = @"OPTIONS";
        }
        #endregion

        #region ApiMethodId Struct
        /// <summary>
        /// Plain int ids, grouped by range: 100s for discover calls, 300s for player, 400s for
        /// download, 500s for misc and 600s for dashboard. An id is paired with a template only by
        /// sharing its name.
        /// </summary>
        public struct MethodId
        {
            public const int TestDiscoverModule = 100;
            public const int GetDiscoverDetails = 101;
            public const int RegisterUser = 102;
            /// <summary>
            /// Sits in the 100 block with the discover user calls. The dashboard sign-in has its
            /// own id, DashboardSignIn, in the 600 block.
            /// </summary>
            public const int SignInUser = 103;
            public const int ResetUserPassword = 104;
            public const int ChangeUserPassword = 105;
            public const int ValidateUserPasswordReset = 106;

            public const int LogUserLanguage = 107;
            public const int GetUserDashboard = 108;

            public const int GetProperties = 109;
            public const int SearchProperties = 110;
            public const int SearchPropertiesByString = 111;
            public const int GetPropertyDetails = 112;

            public const int CheckPropertyLocation = 113;
            public const int LogUserPropertyAccess = 114;
            public const int CheckUserPropertyAccessHistory = 115;

            public const int GetMusicZones = 116;
            public const int LogUserZoneAccess = 117;
            public const int GetMusicZonePlaylistSnapshot = 118;

            public const int SubmitMusicZonePlaylistSnapshot = 119;

            public const int GetMusicZoneInteractivePlaylists = 120;
            public const int GetMusicZoneInteractivePlaylistTracks = 121;
            public const int GetMusicZoneInteractivePlaylistSearchOptions = 122;

            public const int SubmitMusicZoneTrackRequest = 123;
            public const int GetMusicZoneTrackRequests = 124;

            public const int SubmitMusicZoneTrackRating = 125;
            public const int SubmitTrackRating = 126;
            public const int GetTrackDetails = 127;

            /// <summary>
            /// Player ids start at 300. Their names mirror Player.Method templates, for example
            /// SubmitPlayLog and 307.
            /// </summary>
            public const int TestPlayerModule = 300;
            public const int SearchPlayer = 301;
            public const int GetLicenceStatus = 302;
            public const int GetPlayerZones = 302;
            public const int GetPlayerSettings = 304;

            public const int SubmitDistributionProjectStatus = 305;
            public const int SubmitPlayerStatus = 306;
            public const int SubmitPlayLog = 307;

            public const int GetLiveTickers = 308;

            public const int GetTrackGenres = 309;
            public const int SearchTracks = 310;

            public const int SubmitPlayerCheckIn = 311;

            public const int GetZonePlaylists = 312;
            public const int GetZonePlaylistTracks = 313;

            public const int SyncZonePlaylistTracks = 314;

            public const int GetZoneSignageFeeds = 315;

            /// <summary>
            /// The numeric order differs from template order: DownloadFile, 402, sits between
            /// GetFileHash and GetFileSize.
            /// </summary>
            public const int TestDownloadModule = 400;
            public const int GetFileHash = 401;
            public const int DownloadFile = 402;
            public const int GetFileSize = 403;
            public const int GetDownloadFileInfo = 404;

            public const int TestMiscModule = 500;

            /// <summary>
            /// The name pairs with Misc.Method.SetCRMSessionToken apart from the letter case of
            /// "Crm", so a case-sensitive name search misses the pair.
            /// </summary>
            public const int SetCrmSessionToken = 501;

            /// <summary>
            /// Numbering in the 600 block does not follow topic: GetPlayerFilterOptionsCountry,
            /// 602, sits among the summary ids. These names match both Dashboard.Method and
            /// Dashboardv2.Method templates.
            /// </summary>
            public const int TestDashboardModule = 600;
            public const int GetDashboardSummary = 601;
            public const int GetPlayerFilterOptionsCountry = 602;
            public const int GetDashboardSummaryMap = 603;
            public const int GetDashboardMenu = 604;
            public const int GetDashboardPlayerGroupings = 605;
            public const int GetDashboardPlayerGroupingDetails = 606;
            public const int GetDashboardPlayers = 607;
            public const int GetPlayerFilterOptionsConnectivity = 608;
            public const int GetDashboardSignageLibrary = 609;
            public const int GetDashboardSignageLibraryMediaItem = 610;
            public const int GetDashboardSignageSchedules = 611; 
            public const int GetDashboardSignageSchedule = 612;
            public const int InsertDashboardSignageMediaItem = 613;
            public const int UpdateDashboardSignageMediaItem = 614;
            public const int InsertDashboardSignageSchedule = 615;
            public const int UpdateDashboardSignageSchedule = 616;
            public const int GetDashboardSignageChannels = 617;
            public const int GetDashboardSignageChannel = 618;
            public const int InsertDashboardSignageScheduleChannel = 619;
            public const int UpdateDashboardSignageScheduleChannel = 620;
            public const int InsertDashboardSignageScheduleDetail = 621;
            public const int UpdateDashboardSignageScheduleDetail = 622;
            public const int GetPlayerSummary = 623;
            public const int InsertDashboardSignageScheduleMediaItem = 624;
            public const int UpdateDashboardSignageScheduleMediaItem = 625;
            public const int DashboardSignIn = 626;
            public const int GetDashboardSignageScheduleMediaItem = 627;
            public const int GetDashboardSignageScheduleChannelByScheduleAndChannel = 628;

            public const int DashboardSignageSingleScheduleProcessRequest = 629;
            public const int DashboardSignageAllSchedulesProcessRequest = 630;
            public const int DashboardSignageChannelProcessRequest = 631;

            public const int MediaLibraryFileTypeGetByExtension = 632;

            public const int DashboardPasswordForgot = 633;
            public const int DashboardPasswordReset = 634;

            /// <summary>
            /// Matches Method.RefreshAuthTokens, which exists only in Dashboardv2.Method.
            /// </summary>
            public const int RefreshAuthTokens = 635;

        }
        #endregion

        #region Misc Struct
        /// <summary>
        /// A small module with two templates, both ending with the key as their only query field.
        /// </summary>
        public struct Misc
        {
            public const string Url = @"v1/misc/";

            #region Endpoint Struct
            public struct Endpoint
            {
                public const string Misc = @"misc";
                public const string Crm = @"crm";
                public const string SessionToken = @"sessiontoken";
                public const string Test = @"test";
            }
            #endregion

            #region Method Struct
            public struct Method
            {
                public const string TestMiscModule = @"test/?apiKey={apiKey}";
                /// <summary>
                /// Joined with Url, this gives "v1/misc/crm/sessiontoken/?apiKey={apiKey}".
                /// </summary>
                public const string SetCRMSessionToken = @"crm/sessiontoken/?apiKey={apiKey}";
            }
            #endregion

            #region Parameters Struct
            public struct Parameter
            {
                public const string UserId = @"{userId}";
            }
            #endregion
        }
        #endregion

        #region Player Struct
        /// <summary>
        /// Apart from the test template and SearchPlayer, every Method template begins with a
        /// {licenceKey} path segment, so the licence key comes before any zone, project or track
        /// segment.
        /// </summary>
        public struct Player
        {
            public const string Url = @"v1/player/";

            #region Endpoint Struct
            public struct Endpoint
            {
                public const string Player = @"player";
                public const string Zone = @"zone";
                public const string LicenceStatus = @"licencestatus";
                public const string Message = @"message";
                public const string Command = @"command";
                public const string Setting = @"setting";
                public const string DistributionProject = @"distributionproject";
                public const string Ticker = @"ticker";
                public const string Playlist = @"playlist";
                public const string PlayLog = @"playlog";
                public const string Patch = @"patch";
                public const string Track = @"track";
                public const string Genre = @"genre";
                public const string TrackSearchOption = @"tracksearchoption";
                public const string CheckIn = @"checkin";
                public const string Test = @"test";
                public const string SignageFeed = @"feed";
            }
            #endregion

            #region Method Struct
            public struct Method
            {
                public const string TestPlayerModule = @"test/?apiKey={apiKey}";

                /// <summary>
                /// This begins with "?", so joining gives
                /// "v1/player/?apiKey=...&amp;installCode=...", with no path segment after the
                /// prefix.
                /// </summary>
                public const string SearchPlayer = @"?apiKey={apiKey}&installCode={installCode}";
                /// <summary>
                /// macAddress is a query value in the licence-status, distribution-project,
                /// player-status and check-in templates, but not in the zone, setting or play-log
                /// templates.
                /// </summary>
                public const string GetLicenceStatus = @"{licenceKey}/licencestatus/?apiKey={apiKey}&macAddress={macAddress}";

                public const string GetPlayerZones = @"{licenceKey}/zone/?apiKey={apiKey}";
                public const string GetPlayerSettings = @"{licenceKey}/setting/?apiKey={apiKey}";

                public const string SubmitDistributionProjectStatus = @"{licenceKey}/distributionproject/{distributionProjectId}/?apiKey={apiKey}&macAddress={macAddress}";
                public const string SubmitPlayerStatus = @"{licenceKey}/message/?apiKey={apiKey}&macAddress={macAddress}";
                public const string SubmitPlayLog = @"{licenceKey}/playlog/?apiKey={apiKey}";

                /// <summary>
                /// The local date-time travels as query text. A "+" in an offset is commonly read
                /// back as a space unless it is encoded as "%2B".
                /// </summary>
                public const string GetLiveTickers = @"{licenceKey}/zone/{zoneId}/ticker/?apiKey={apiKey}&localDateTime={localDateTime}";


                public const string GetTrackGenres = @"{licenceKey}/track/genre/?apiKey={apiKey}&addAllGenresItem={addAllGenresItem}";
                /// <summary>
                /// Artist and title are free text in the query and need URL-encoding. Together with
                /// genreId, they form three filter fields.
                /// </summary>
                public const string SearchTracks = @"{licenceKey}/track/?apiKey={apiKey}&artist={artist}&title={title}&genreId={genreId}";

                public const string SubmitPlayerCheckIn = @"{licenceKey}/checkin/?apiKey={apiKey}&macAddress={macAddress}";


                public const string GetZonePlaylists = @"{licenceKey}/zone/{zoneId}/playlist/?apiKey={apiKey}";
                /// <summary>
                /// The get and sync playlist-track strings are identical, so only something outside
                /// the path can separate the two calls.
                /// </summary>
                public const string GetZonePlaylistTracks = @"{licenceKey}/zone/{zoneId}/playlist/track/?apiKey={apiKey}";

                public const string SyncZonePlaylistTracks = @"{licenceKey}/zone/{zoneId}/playlist/track/?apiKey={apiKey}";

                /// <summary>
                /// The query key is "lastSynced", held in QueryEndpoint, while the token is
                /// {lastSyncedDate}. The key and token texts differ.
                /// </summary>
                public const string GetZoneSignageFeeds = @"{licenceKey}/zone/{zoneId}/feed/?apiKey={apiKey}&lastSynced={lastSyncedDate}";
            }
            #endregion

            #region Parameter Struct
            public struct Parameter
            {
                public const string LicenceKey = @"{licenceKey}";

                public const string MacAddress = @"{macAddress}";

                public const string InstallCode = @"{installCode}";

                public const string DistributionProjectId = @"{distributionProjectId}";

                public const string ZoneId = @"{zoneId}";

                public const string LocalDateTime = @"{localDateTime}";

                public const string AddAllGenresItem = @"{addAllGenresItem}";

                public const string Artist = @"{artist}";
                public const string Title = @"{title}";
                public const string GenreId = @"{genreId}";

                public const string LastSyncedDate = @"{lastSyncedDate}";
            }
            #endregion

            #region QueryEndpoint Struct
            /// <summary>
            /// Holds query-key text kept apart from Endpoint. Its single value is the key paired
            /// with Parameter.LastSyncedDate in GetZoneSignageFeeds.
            /// </summary>
            public struct QueryEndpoint
            {
                public const string LastSyncedDate = @"lastSynced";
            }
            #endregion
        }
        #endregion

        #region Remote Struct
        /// <summary>
        /// Zones are addressed by {ZoneIndex}, and commands by {CommandId} beneath
        /// "zone/{ZoneIndex}/command/". All but one template end with the key as the only query
        /// field.
        /// </summary>
        public struct RemoteControl
        {
            public const string Url = @"v1/remote/";

            #region Endpoint Struct
            public struct Endpoint
            {
                public const string Test = "test";
                public const string Remote = "remote";
                public const string Register = "register";
                public const string Status = "status";
                public const string Command = "command";
                public const string Zone = "zone";
                public const string Zones = "zones";
            }
            #endregion

            #region Method Struct
            public struct Method
            {
                public const string TestRemoteControlModule = @"test/?apiKey={apiKey}";
                public const string GetMusicZones = @"?apiKey={apiKey}";
                /// <summary>
                /// The status, now-playing and snapshot templates are the same string,
                /// "zone/{ZoneIndex}/?apiKey={apiKey}", so the path does not distinguish these
                /// calls.
                /// </summary>
                public const string GetMusicZoneStatus = @"zone/{ZoneIndex}/?apiKey={apiKey}";
                public const string GetMusicZoneNowPlaying = @"zone/{ZoneIndex}/?apiKey={apiKey}";
                public const string GetMusicZoneSnapshot = @"zone/{ZoneIndex}/?apiKey={apiKey}";
                public const string PostPlayerCommand = @"zone/{ZoneIndex}/command/{CommandId}/?apiKey={apiKey}";
                /// <summary>
                /// This ends with "/" and carries no query, not even the key. Any fields appended
                /// must begin their own "?".
                /// </summary>
                public const string PostPlayerCommandWithParams = @"zone/{ZoneIndex}/command/{CommandId}/";
                /// <summary>
                /// The artwork and playlist templates add a fourth path segment after the command
                /// id. A value containing "/" for ProfileId, TrackRef or playlistname would add
                /// extra segments.
                /// </summary>
                public const string GetEventArtwork = @"zone/{ZoneIndex}/command/{CommandId}/{ProfileId}/?apiKey={apiKey}";
                public const string GetTrackArtwork = @"zone/{ZoneIndex}/command/{CommandId}/{TrackRef}/?apiKey={apiKey}";
                /// <summary>
                /// The Now and Next templates are identical strings. Any difference lies in the
                /// {CommandId} value supplied, not in the template.
                /// </summary>
                public const string SetEventPlaylistNow = @"zone/{ZoneIndex}/command/{CommandId}/{playlistname}/?apiKey={apiKey}";
                public const string SetEventPlaylistNext = @"zone/{ZoneIndex}/command/{CommandId}/{playlistname}/?apiKey={apiKey}";
            }
            #endregion

            #region Parameters Struct
            /// <summary>
            /// The {playlistname} token is all lowercase, while the others start each word with a
            /// capital letter. Case-sensitive replacement needs these exact values.
            /// </summary>
            public struct Parameter
            {
                public const string ZoneIndex = @"{ZoneIndex}";
                public const string CommandId = @"{CommandId}";
                public const string TrackRef = @"{TrackRef}";
                public const string ProfileId = @"{ProfileId}";
                public const string PlaylistName = @"{playlistname}";
            }
            #endregion
        }
        #endregion


        #endregion // Method Constants

    }
}
