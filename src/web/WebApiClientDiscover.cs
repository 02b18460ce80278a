/*
 * Wraps the discover web API as typed calls: each public method fills a relative URL template by
 * string replacement, passes it with an HTTP verb and a body to the inherited Request, and turns
 * the returned JSON text into a result with a new JavaScriptSerializer. The templates keep the
 * {apiKey} placeholder unreplaced and hand it to Request with the rest of the string. Constructors
 * run the base first and apply the built-in host and module only when the base left BaseUrl empty,
 * so values from the connection settings take precedence. Apart from GetMusiczoneTrackRequests,
 * request and parse failures reach the caller as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;

using com.torrino.common;

using Newtonsoft.Json;

using com.torrino.discover;

namespace com.torrino.web
{
    public class WebApiClientDiscover : WebApiClientBase
    {
        #region Application lifetime methods

        /// <summary>
        /// Defaults are applied only when the base constructor left BaseUrl empty; a BaseUrl
        /// already set by the base keeps whatever Module the base chose.
        /// </summary>
        public WebApiClientDiscover(WebApiClientConnectionSettings connectionSettings, SourceThread thread)
            : base(connectionSettings, thread)
        {
            if (string.IsNullOrEmpty(BaseUrl))
            {
                //DNS
                BaseUrl = "https://api-discover.musicservice.example"; //external 
                Module = WebApiReferenceLibrary.Discover.Url;

                // Logged at Verbose only on this default path, so nothing is written when the
                // connection settings supplied the URL.
                LogWriter.WriteLine("WebApiClientDiscover " + BaseUrl + Module, LogMode.Verbose, _sourceThread);
            }
        }

        /// <summary>
        /// When the base has not set BaseUrl from the connection settings, the baseUrl argument is
        /// used (or the built-in host when it is empty) together with the default module.
        /// </summary>
        public WebApiClientDiscover(WebApiClientConnectionSettings connectionSettings, string baseUrl, SourceThread thread)
            : this(connectionSettings, baseUrl, null, thread)
        {
        }

        /// <summary>
        /// When the base has not set BaseUrl from the connection settings, baseUrl and module are
        /// used, falling back to the built-in host and module when they are empty.
        /// </summary>
        public WebApiClientDiscover(WebApiClientConnectionSettings connectionSettings, string baseUrl, string module, SourceThread thread)
            : base(connectionSettings, thread)
        {
            // This constructor, like the first, only acts when the base left BaseUrl empty;
            // otherwise both the baseUrl and module arguments are ignored.
            if (string.IsNullOrEmpty(BaseUrl))
            {
                BaseUrl = string.IsNullOrEmpty(baseUrl) ? "https://api-discover.musicservice.example" : baseUrl;
                Module = string.IsNullOrEmpty(module) ? WebApiReferenceLibrary.Discover.Url : module;
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// The response is discarded; the result is true whenever Request returns, and any failure
        /// reaches the caller as an exception, never as false.
        /// </summary>
        public bool Test()
        {
            string url = @"test/?apiKey={apiKey}";

            string response = Request("GET", url, string.Empty);

            return true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Uri.EscapeDataString throws ArgumentNullException on a null discoverUrl, so that case
        /// fails before any request is sent.
        /// </summary>
        public DiscoverInfo GetDiscoverDetails(string discoverUrl)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"?apiKey={apiKey}&discoverUrl={discoverUrl}";
            // discoverUrl is URL encoded, so a value holding '&' or '?' stays a single query value.
            url = url.Replace("{discoverUrl}", Uri.EscapeDataString(discoverUrl));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<DiscoverInfo>(response);
        }

        /// <summary>
        /// The body is the caller's User serialized as JSON; the result is a new User parsed from
        /// the response, and only the local parameter is reassigned, not the caller's object.
        /// </summary>
        public User RegisterUser(int discoverId, User discoverUser)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/user/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));

            discoverUser = serializer.Deserialize<User>(Request("POST", url, serializer.Serialize(discoverUser)));

            return discoverUser;
        }

        public User SignInUser(int discoverId, string userName, string password, DateTime localDateTimeAccessed, int lastLanguageUsedId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // This User exists only as the PUT body: id 0, with the discover id, user name,
            // language, password and access time taken from the arguments and the remaining fields
            // fixed constants.
            User discoverUser = new User(0, discoverId, userName, string.Empty, string.Empty, Gender.Female, UserStatus.Active, lastLanguageUsedId, false, false, password, localDateTimeAccessed);

            string url = @"{discoverId}/user/?apiKey={apiKey}&userName={userName}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            // Convert.ToString on a string returns it unchanged, so discoverId 7 and userName
            // "ann" give "7/user/?apiKey={apiKey}&userName=ann".
            url = url.Replace("{userName}", Convert.ToString(userName));

            // ResetUserPassword sends PUT to this same URL template, so the two calls differ only
            // in the body each builds.
            discoverUser = serializer.Deserialize<User>(Request("PUT", url, serializer.Serialize(discoverUser)));

            return discoverUser;
        }

        public User ResetUserPassword(int discoverId, string userName)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // Uses the ten-argument User constructor, so no password or access time goes in the
            // body, and passes true in the ninth position where SignInUser passes false.
            User discoverUser = new User(0, discoverId, userName, string.Empty, string.Empty, Gender.Female, UserStatus.Active, 0, true, false);

            string url = @"{discoverId}/user/?apiKey={apiKey}&userName={userName}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{userName}", Convert.ToString(userName));

            discoverUser = serializer.Deserialize<User>(Request("PUT", url, serializer.Serialize(discoverUser)));

            return discoverUser;
        }

        public User ChangeUserPassword(int discoverId, int discoverUserId, string password)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // The access time is DateTime.UtcNow taken at call time, unlike SignInUser, which
            // sends the caller's local time.
            User discoverUser = new User(discoverUserId, discoverId, string.Empty, string.Empty, string.Empty, Gender.Female, UserStatus.Active, 0, true, false, password, DateTime.UtcNow);

            string url = @"{discoverId}/user/{userId}/?apiKey={apiKey}&passwordResetCode={passwordResetCode}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{userId}", Convert.ToString(discoverUserId));
            // The code is replaced with an empty string, so the key stays in the query with no
            // value, e.g. "3/user/12/?apiKey={apiKey}&passwordResetCode=".
            url = url.Replace("{passwordResetCode}", string.Empty);

            discoverUser = serializer.Deserialize<User>(Request("PUT", url, serializer.Serialize(discoverUser)));

            return discoverUser;
        }

        public User ValidateUserPasswordReset(int discoverId, int discoverUserId, Guid passwordResetCode)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // Same URL template and verb as ChangeUserPassword, but this body carries no password
            // and the query carries a real reset code.
            User discoverUser = new User(discoverUserId, discoverId, string.Empty, string.Empty, string.Empty, Gender.Female, UserStatus.Active, 0, true, false);

            string url = @"{discoverId}/user/{userId}/?apiKey={apiKey}&passwordResetCode={passwordResetCode}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{userId}", Convert.ToString(discoverUserId));
            // The "D" format gives the 36-character hyphenated form (8-4-4-4-12 hex digits);
            // Convert.ToString then returns that string unchanged.
            url = url.Replace("{passwordResetCode}", Convert.ToString(passwordResetCode.ToString("D")));

            discoverUser = serializer.Deserialize<User>(Request("PUT", url, serializer.Serialize(discoverUser)));

            return discoverUser;
        }

        public bool LogUserLanguage(int discoverId, int discoverUserId, int languageId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/user/{userId}/language/{languageId}/log/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{userId}", Convert.ToString(discoverUserId));
            url = url.Replace("{languageId}", Convert.ToString(languageId));

            // The body is the literal JSON null, so the POST carries no object; the response is
            // parsed as a JSON boolean.
            return serializer.Deserialize<bool>(Request("POST", url, "null"));
        }

        public UserDashboard GetUserDashboard(int discoverId, int discoverUserId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/user/{userId}/dashboard/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{userId}", Convert.ToString(discoverUserId));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<UserDashboard>(response);
        }
        
        /// <summary>
        /// Shares its template with both SearchProperties overloads; with all three filters blank
        /// the query ends "&amp;longitude=&amp;latitude=&amp;searchstring=".
        /// </summary>
        public List<Property> GetProperties(int discoverId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/?apiKey={apiKey}&longitude={longitude}&latitude={latitude}&searchstring={searchString}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{longitude}", string.Empty);
            url = url.Replace("{latitude}", string.Empty);
            url = url.Replace("{searchString}", string.Empty);

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<Property>>(response);
        }

        public List<Property> SearchProperties(int discoverId, double longitude, double latitude)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/?apiKey={apiKey}&longitude={longitude}&latitude={latitude}&searchstring={searchString}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            // double.ToString uses the current culture, so on a comma-decimal system 51.5 becomes
            // "51,5" and the Replace turns it back into "51.5".
            url = url.Replace("{longitude}", longitude.ToString().Replace(",", "."));
            url = url.Replace("{latitude}", latitude.ToString().Replace(",", "."));
            url = url.Replace("{searchString}", string.Empty);

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<Property>>(response);
        }

        /// <summary>
        /// Coordinates are sent blank and only the text filter is filled; a null searchString makes
        /// EscapeDataString throw before the request.
        /// </summary>
        public List<Property> SearchProperties(int discoverId, string searchString)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/?apiKey={apiKey}&longitude={longitude}&latitude={latitude}&searchstring={searchString}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{longitude}", string.Empty);
            url = url.Replace("{latitude}", string.Empty);
            // searchString is URL encoded, so spaces or '&' in the text are sent escaped.
            url = url.Replace("{searchString}", Uri.EscapeDataString(searchString));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<Property>>(response);
        }

        public Property GetPropertyDetails(int discoverId, int propertyId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/{propertyId}/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{propertyId}", Convert.ToString(propertyId));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<Property>(response);
        }

        public Int32 CheckPropertyLocation(int discoverId, int propertyId, double longitude, double latitude, string validationCode)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/{propertyId}/location/?apiKey={apiKey}&longitude={longitude}&latitude={latitude}&validationCode={validationCode}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{propertyId}", Convert.ToString(propertyId));
            // Convert.ToString(double) also follows the current culture, so the same comma-to-dot
            // replacement is applied here as in SearchProperties.
            url = url.Replace("{longitude}", Convert.ToString(longitude).Replace(",", "."));
            url = url.Replace("{latitude}", Convert.ToString(latitude).Replace(",", "."));
            // String.Replace treats a null replacement as empty, so a null validationCode leaves
            // "&validationCode=" with no value.
            url = url.Replace("{validationCode}", validationCode);

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<Int32>(response);
        }

        public bool LogUserPropertyAccess(int discoverId, int propertyId, int userId, DateTime localDateTimeAccessed)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/{propertyId}/user/{userId}/log/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{propertyId}", Convert.ToString(propertyId));
            url = url.Replace("{userId}", Convert.ToString(userId));

            // The body is only the DateTime, written by JavaScriptSerializer in its
            // \/Date(milliseconds)\/ form.
            return serializer.Deserialize<bool>(Request("POST", url, serializer.Serialize(localDateTimeAccessed)));
        }

        public bool CheckUserPropertyAccessHistory(int discoverId, int userId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/user/{userId}/property/log/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{userId}", Convert.ToString(userId));

            // A GET with no body whose JSON boolean reply is returned as is.
            return serializer.Deserialize<bool>(Request("GET", url, string.Empty));
        }

        public List<MusicZone> GetMusicZones(int discoverId, int propertyId, string languageCode)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/property/{propertyId}/musiczone/?apiKey={apiKey}&languageCode={languageCode}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{propertyId}", Convert.ToString(propertyId));
            // Convert.ToString of a null string is null, which Replace treats as empty, so a null
            // languageCode sends "&languageCode=".
            url = url.Replace("{languageCode}", Convert.ToString(languageCode));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<MusicZone>>(response);
        }

        public bool LogUserMusicZoneAccess(int discoverId, int discoverZoneId, int userId, DateTime localDateTimeAccessed)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/user/{userId}/log/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            url = url.Replace("{userId}", Convert.ToString(userId));

            // Same body shape as LogUserPropertyAccess, but the path is keyed by zone instead of
            // property.
            return serializer.Deserialize<bool>(Request("POST", url, serializer.Serialize(localDateTimeAccessed)));
        }

        public MusicZonePlaylistSnapshot GetMusicZonePlaylistSnapshot(int discoverId, int discoverZoneId, TrackPlaybackStatusView trackPlaybackStatusView, string languageCode)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/playlistsnapshot/?apiKey={apiKey}&trackPlaybackStatusView={trackPlaybackStatusView}&languageCode={languageCode}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            // The enum is cast to int so its numeric value goes in the query, e.g. a member whose
            // value is 2 is sent as "2", not as its name.
            url = url.Replace("{trackPlaybackStatusView}", Convert.ToString((int)trackPlaybackStatusView));
            url = url.Replace("{languageCode}", languageCode);

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<MusicZonePlaylistSnapshot>(response);
        }

        /// <summary>
        /// The path starts at "zone/" with no discover id segment, unlike the musiczone routes; the
        /// snapshot is serialized as the POST body.
        /// </summary>
        public MusicZoneRequest SubmitMusiczonePlaylistSnapshot(int zoneId, MusicZonePlaylistSnapshot musicZonePlaylistSnapshot)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"zone/{ZoneId}/playlistsnapshot/?apiKey={apiKey}";
            url = url.Replace("{ZoneId}", Convert.ToString(zoneId));

            //deserialize with standard deserializer
            return serializer.Deserialize<MusicZoneRequest>(Request("POST", url, serializer.Serialize(musicZonePlaylistSnapshot)));
        }

        /// <summary>
        /// Lists the zone's playlists; both ids are formatted as plain integers in the path.
        /// </summary>
        public List<DiscoverPlaylist> GetMusiczoneInteractivePlaylists(int discoverId, int discoverZoneId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/playlist/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<DiscoverPlaylist>>(response);
        }

        public List<DiscoverPlaylistTrack> GetMusiczoneInteractivePlaylistTracks(int discoverId, int discoverZoneId, int playlistId, string languageCode)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/playlist/{playlistId}/track/?apiKey={apiKey}&languageCode={languageCode}&tempoFrom={tempoFrom}&tempoTo={tempoTo}&eraFrom={eraFrom}&eraTo={eraTo}&genreId={genreId}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            url = url.Replace("{playlistId}", Convert.ToString(playlistId));
            url = url.Replace("{languageCode}", Convert.ToString(languageCode));
            // All five filters are blanked here, leaving each key present with no value; the
            // overload below fills them instead.
            url = url.Replace("{tempoFrom}", string.Empty);
            url = url.Replace("{tempoTo}", string.Empty);
            url = url.Replace("{eraFrom}", string.Empty);
            url = url.Replace("{eraTo}", string.Empty);
            url = url.Replace("{genreId}", string.Empty);

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<DiscoverPlaylistTrack>>(response);
        }

        /// <summary>
        /// Every filter is sent as an integer, so 0 appears as "0", which differs from the blank
        /// values of the shorter overload.
        /// </summary>
        public List<DiscoverPlaylistTrack> GetMusiczoneInteractivePlaylistTracks(int discoverId, int discoverZoneId, int playlistId, string languageCode, int tempoFrom, int tempoTo, int eraFrom, int eraTo, int genreId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/playlist/{playlistId}/track/?apiKey={apiKey}&languageCode={languageCode}&tempoFrom={tempoFrom}&tempoTo={tempoTo}&eraFrom={eraFrom}&eraTo={eraTo}&genreId={genreId}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            url = url.Replace("{playlistId}", Convert.ToString(playlistId));
            url = url.Replace("{languageCode}", Convert.ToString(languageCode));
            url = url.Replace("{tempoFrom}", Convert.ToString(tempoFrom));
            url = url.Replace("{tempoTo}", Convert.ToString(tempoTo));
            url = url.Replace("{eraFrom}", Convert.ToString(eraFrom));
            url = url.Replace("{eraTo}", Convert.ToString(eraTo));
            url = url.Replace("{genreId}", Convert.ToString(genreId));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<List<DiscoverPlaylistTrack>>(response);
        }

        public PlaylistSearchOptions GetMusiczoneInteractivePlaylistSearchOptions(int discoverId, int discoverZoneId, int playlistId, string languageCode, bool filterOptions, bool sortOptions)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/playlist/{playlistId}/searchoptions/?apiKey={apiKey}&languageCode={languageCode}&filterOptions={filterOptions}&sortOptions={sortOptions}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            url = url.Replace("{playlistId}", Convert.ToString(playlistId));
            url = url.Replace("{languageCode}", Convert.ToString(languageCode));
            // Convert.ToString(bool) gives "True" or "False" with a capital letter, and that exact
            // text goes into the query.
            url = url.Replace("{filterOptions}", Convert.ToString(filterOptions));
            url = url.Replace("{sortOptions}", Convert.ToString(sortOptions));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<PlaylistSearchOptions>(response);
        }

        public bool SubmitMusiczoneTrackRequest(TrackRequest trackRequest, int discoverId, int discoverZoneId, long trackId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // trackId is a long, so ids beyond the int range are still written in full.
            string url = @"{discoverId}/musiczone/{discoverZoneId}/track/{trackId}/request/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            url = url.Replace("{trackId}", Convert.ToString(trackId));

            //deserialize with standard deserializer
            return serializer.Deserialize<bool>(Request("POST", url, serializer.Serialize(trackRequest)));
        }

        /// <summary>
        /// Same route shape as SubmitMusiczoneTrackRequest, ending in rating instead of request,
        /// with the TrackRating as the POST body.
        /// </summary>
        public bool SubmitMusiczoneTrackRating(TrackRating trackRating, int discoverId, int discoverZoneId, long trackId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/musiczone/{discoverZoneId}/track/{trackId}/rating/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{discoverZoneId}", Convert.ToString(discoverZoneId));
            url = url.Replace("{trackId}", Convert.ToString(trackId));

            //deserialize with standard deserializer
            return serializer.Deserialize<bool>(Request("POST", url, serializer.Serialize(trackRating)));
        }

        public bool SubmitTrackRating(TrackRating trackRating, int discoverId, long trackId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // Rates a track without a zone segment, unlike SubmitMusiczoneTrackRating.
            string url = @"{discoverId}/track/{trackId}/rating/?apiKey={apiKey}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));            
            url = url.Replace("{trackId}", Convert.ToString(trackId));

            //deserialize with standard deserializer
            return serializer.Deserialize<bool>(Request("POST", url, serializer.Serialize(trackRating)));
        }

        public Track GetTrackDetails(int discoverId, long trackId, string languageCode)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string url = @"{discoverId}/track/{trackId}/?apiKey={apiKey}&languageCode={languageCode}";
            url = url.Replace("{discoverId}", Convert.ToString(discoverId));
            url = url.Replace("{trackId}", Convert.ToString(trackId));
            // A null languageCode is removed by Replace, leaving "&languageCode=" with no value.
            url = url.Replace("{languageCode}", Convert.ToString(languageCode));

            //run the web request
            string response = Request("GET", url, string.Empty);

            //deserialize with standard deserializer
            return serializer.Deserialize<Track>(response);
        }

        /// <summary>
        /// Retrieves the list of requests from the server
        /// </summary>
        public List<TrackRequest> GetMusiczoneTrackRequests(int zoneId)
        {           

            try
            {
                // Get standard serializer
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                // Uses the same "zone/" path prefix as SubmitMusiczonePlaylistSnapshot, with no
                // discover id.
                string url = @"zone/{ZoneId}/track/request/?apiKey={apiKey}";
                url = url.Replace("{ZoneId}", Convert.ToString(zoneId));

                //run the web request
                string response = Request("GET", url, string.Empty);

                //deserialize with standard deserializer
                return serializer.Deserialize<List<TrackRequest>>(response);            
            
            }
            catch (WebApiException webApiEx)
            {
                // A 404 reply becomes an empty list; any other status is rethrown with "throw;",
                // which keeps the stack trace, and because a rethrow from one catch clause skips
                // its sibling clauses it is not written to the console.
                if (webApiEx.CustomResponse.Status == HttpStatusCode.NotFound)
                    return new List<TrackRequest>();
                else throw;
            }
            catch (JsonSerializationException)
            {
                // A JsonSerializationException also yields an empty list, so the caller sees the
                // same result as for a zone with no requests.
                return new List<TrackRequest>();         
            }
            catch (Exception ex)
            {                
                // Every other exception is printed to the console and then rethrown unchanged.
                Console.WriteLine(ex);
                throw;
            }
        }

        #endregion
    }
}
