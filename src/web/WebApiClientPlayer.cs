/*
 * Wraps the player endpoints of a web API. Each public method of WebApiClientPlayer fills
 * placeholders in a relative resource template and passes it, with an HTTP verb and an optional
 * JSON body, to the inherited Request. The JSON reply is turned into player, licence, zone,
 * playlist, ticker or feed objects with JavaScriptSerializer. Apart from Test and the constructor,
 * every call catches its own exceptions, logs them verbosely on the caller's source thread and
 * returns a fallback (null, false, -1 or LicenceStatus.Error), so an empty reply and a failure
 * look the same to callers. WebApiCustomResponse maps an internal response code to an HTTP status
 * and a readable message, and WebApiException and WebApiValidationException carry such a response,
 * the latter with a list of validation messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using com.torrino.common;
using com.torrino.downloader;
using com.torrino.player;
using Newtonsoft.Json;

namespace com.torrino.web
{
    public class WebApiClientPlayer : WebApiClientBase
    {
        public WebApiClientPlayer(WebApiClientConnectionSettings connectionSettings, SourceThread thread)
            : base(connectionSettings, thread)
        {
            // The default address and module are applied only when the base constructor left
            // BaseUrl null or empty. A configured BaseUrl keeps whatever Module the base set, and
            // the log line is written only in this branch.
            if (String.IsNullOrEmpty(this.BaseUrl))
            {
                this.BaseUrl = "https://api-player.example";
                this.Module = WebApiReferenceLibrary.Player.Url;
                LogWriter.WriteLine("WebApiClientPlayer " + this.BaseUrl + this.Module, LogMode.Verbose, this._sourceThread);
            }
        }

        //********************** PLAYER SOFTWARE ******************************

        //test that the web api is working
        public Boolean Test()
        {
            // The {apiKey} placeholder here, and in every template below, is never substituted in
            // this class; the string reaches Request with it still in place.
            string resource = "test/?apiKey={apiKey}";
            
            // The reply is discarded and nothing is caught, so this returns true whenever Request
            // completes and otherwise lets its exception reach the caller.
            Request("GET", resource, string.Empty);

            return true;
        }

        //search player
        public PlayerInfo SearchPlayer(string installCode)
        {
            try
            {
                var serializer = new JavaScriptSerializer();
                
                string resource = "?apiKey={apiKey}&installCode={installCode}";
                // string.Replace with a null installCode removes the placeholder, so the query is
                // sent with an empty installCode value rather than failing here.
                resource = resource.Replace("{installCode}", installCode);

                string json = Request("GET", resource, string.Empty);
                // An empty or null reply yields null, the same value a thrown exception gives
                // below, so callers cannot tell an empty answer from a failed request.
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<PlayerInfo>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including one from deserialization, is logged with only its
                // Message and then swallowed, so the stack trace is not kept anywhere.
                LogWriter.WriteLine("SearchPlayer " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //get licence status
        public LicenceStatus GetLicenceStatus(string licenceKey, string macAddress)
        {
            try
            {
                var serializer = new JavaScriptSerializer();

                // The licence key is the first path segment and the MAC address a query value;
                // both are inserted without URL encoding.
                string resource = "{licenceKey}/licencestatus/?apiKey={apiKey}&macAddress={macAddress}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{macAddress}", macAddress);

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    // The reply is read as a bare integer and cast to LicenceStatus. The cast
                    // accepts any integer, so a number with no matching enum member passes through
                    // unchanged instead of throwing.
                    return (LicenceStatus)serializer.Deserialize<Int32>(json);
                }
                else
                {
                    // An empty reply and any exception both map to LicenceStatus.Error, so an
                    // Error status reported by the server is indistinguishable from a transport or
                    // parse failure.
                    return LicenceStatus.Error;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetLicenceStatus " + ex.Message, LogMode.Verbose, this._sourceThread);
                return LicenceStatus.Error;
            }
        }

        //player zone
        public List<Zone> GetPlayerZones(string licenceKey)
        {
            try
            {
                var serializer = new JavaScriptSerializer();

                // licenceKey is the leading path segment of every licence-scoped resource in this
                // class, and here the zone list hangs directly beneath it.
                string resource = "{licenceKey}/zone/?apiKey={apiKey}";
                resource = resource.Replace("{licenceKey}", licenceKey);

                string json = Request("GET", resource, string.Empty);

                if (!String.IsNullOrEmpty(json))
                {
                    // The raw zone JSON is written to the verbose log before it is parsed, so it
                    // is recorded even when deserialization then throws.
                    LogWriter.WriteLine(json.ToString(), LogMode.Verbose, this._sourceThread);
                    return serializer.Deserialize<List<Zone>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetPlayerZones " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //player settings
        public List<PlayerSetting> GetPlayerSettings(string licenceKey)
        {
            try
            {
                var serializer = new JavaScriptSerializer();

                string resource = "{licenceKey}/setting/?apiKey={apiKey}";
                resource = resource.Replace("{licenceKey}", licenceKey);

                string json = Request("GET", resource, string.Empty);

                if (!String.IsNullOrEmpty(json))
                {
                    // As with zones, the raw settings JSON is logged before parsing, so a reply
                    // that fails to deserialize can still be inspected in the log.
                    LogWriter.WriteLine(json.ToString(), LogMode.Verbose, this._sourceThread);
                    return serializer.Deserialize<List<PlayerSetting>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (WebApiException ex)
            {
                // C# requires the WebApiException and JsonSerializationException catches to come
                // before the catch for Exception. All three return null and differ only in log
                // text, so the split affects logging alone.
                LogWriter.WriteLine("GetPlayerSettings WebApiException " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
            catch (JsonSerializationException ex)
            {
                LogWriter.WriteLine("JsonSerializationException " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }    
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetPlayerSettings " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //distribution project
        public DistributionProject SubmitDistributionProjectStatus(string licenceKey, string macAddress, DistributionProject distributionProject, long distributionProjectId)
        {
            try
            {
                var serializer = new JavaScriptSerializer();

                string resource = "{licenceKey}/distributionproject/{distributionProjectId}/?apiKey={apiKey}&macAddress={macAddress}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                // distributionProjectId is written as its decimal text into the path, e.g. 42
                // gives "distributionproject/42/".
                resource = resource.Replace("{distributionProjectId}", distributionProjectId.ToString());
                resource = resource.Replace("{macAddress}", macAddress);

                // The whole project is serialized as the PUT body, addressed by the id in the path
                // rather than any id inside the object.
                string json = Request("PUT", resource, serializer.Serialize(distributionProject));

                if (!String.IsNullOrEmpty(json))
                {
                    // The parameter is reassigned to the server's returned copy, which is what the
                    // caller receives; being passed by value, the caller's own reference is not
                    // changed.
                    distributionProject = serializer.Deserialize<DistributionProject>(json);
                    return distributionProject;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SubmitDistributionProjectStatus " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //player status
        public List<PlayerCommand> SubmitPlayerStatus(string licenceKey, string macAddress, List<PlayerMessage> checkInMessages)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                string resource = "{licenceKey}/message/?apiKey={apiKey}&macAddress={macAddress}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{macAddress}", macAddress);

                // All check-in messages go in one POST body as a JSON array. An empty reply gives
                // null rather than an empty list, so callers must check for null before iterating
                // the returned commands.
                string json = Request("POST", resource, serializer.Serialize(checkInMessages));

                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<List<PlayerCommand>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SubmitPlayerStatus " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //player play log
        public bool SubmitPlayLog(PlayLog playLog, string licenceKey)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                // Unlike the other calls, this one passes an explicit timeout to Request's
                // four-argument overload, given in milliseconds: 180000 / 1000 = 180 seconds.
                string resource = "{licenceKey}/playlog/?apiKey={apiKey}";
                resource = resource.Replace("{licenceKey}", licenceKey);

                //timeout after 3 minutes
                string json = Request("POST", resource, serializer.Serialize(playLog), 180000);

                // The server answers with a JSON boolean. An empty reply and any exception both
                // return false, so false covers rejection and failure alike.
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<bool>(json);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SubmitPlayLog " + ex.Message, LogMode.Verbose, this._sourceThread);
                return false;
            }
        }

        //player live tickers
        public List<Ticker> GetLiveTickers(string licenceKey, int zoneId, DateTime localDateTime)
        {
            try
            {
                // The zone id is nested under the licence key in the path, and the player's local
                // time travels as a query value.
                string resource = "{licenceKey}/zone/{zoneId}/ticker/?apiKey={apiKey}&localDateTime={localDateTime}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{zoneId}", zoneId.ToString());
                // The en-GB culture's general pattern gives day/month/year then 24-hour time
                // (dd/MM/yyyy HH:mm:ss) whatever the machine's culture, so the layout is fixed.
                // The text goes into the query as formatted, slashes, space and colons included.
                resource = resource.Replace("{localDateTime}", localDateTime.ToString(new CultureInfo("en-GB")));

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    // Here the serializer is created only once a non-empty reply has arrived, so
                    // an empty reply returns null without building one.
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    return serializer.Deserialize<List<Ticker>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetLiveTickers " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //get track genres
        public List<Genre> GetTrackGenres(string licenceKey, bool addAllGenresItem)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                string resource = "{licenceKey}/track/genre/?apiKey={apiKey}&addAllGenresItem={addAllGenresItem}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                // bool.ToString gives "True" or "False" with a capital first letter, and that
                // exact text is what the query carries.
                resource = resource.Replace("{addAllGenresItem}", addAllGenresItem.ToString());

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<List<Genre>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetTrackGenres " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //search tracks
        public List<TrackArtistTitle> SearchTracks(string licenceKey, string artist, string title, int genreId)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Artist and title are URL encoded below while licenceKey and genreId go in as
                // they are. For example, an artist of "A & B" becomes "A+%26+B", so the ampersand
                // cannot split the query.
                string resource = "{licenceKey}/track/?apiKey={apiKey}&artist={artist}&title={title}&genreId={genreId}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                // Artist and title go into the query URL encoded. A null value
                // makes Replace drop the placeholder, so the parameter is sent empty.
                resource = resource.Replace("{artist}", WebUtility.UrlEncode(artist));
                resource = resource.Replace("{title}", WebUtility.UrlEncode(title));
                // genreId is sent as its decimal text, e.g. 12 becomes "genreId=12".
                resource = resource.Replace("{genreId}", genreId.ToString());

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<List<TrackArtistTitle>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SearchTracks " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //post player checkin
        public PlayerCheckIn SubmitPlayerCheckIn(PlayerCheckIn playerCheckIn, string licenceKey, string macAddress)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                
                string resource = "{licenceKey}/checkin/?apiKey={apiKey}&macAddress={macAddress}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{macAddress}", macAddress);

                // The check-in is posted as JSON and a new instance built from the reply is
                // returned, not the object passed in; an empty reply or an exception gives null.
                string json = Request("POST", resource, serializer.Serialize(playerCheckIn));
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<PlayerCheckIn>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SubmitPlayerCheckIn " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //zone playlist
        public List<ZonePlaylist> GetZonePlaylists(string licenceKey, int zoneId)
        {
            try
            {
                
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                string resource = "{licenceKey}/zone/{zoneId}/playlist/?apiKey={apiKey}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                // The zone id follows the licence key in the path, e.g. licence key K and zone 3
                // give "K/zone/3/playlist/".
                resource = resource.Replace("{zoneId}", zoneId.ToString());

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<List<ZonePlaylist>>(json); 
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetZonePlaylists " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        public List<ZonePlaylist> GetZonePlaylistTracks(string licenceKey, int zoneId)
        {
            try
            {

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The same List<ZonePlaylist> type is returned as by GetZonePlaylists; the request
                // differs only by the extra "/track/" path segment.
                string resource = "{licenceKey}/zone/{zoneId}/playlist/track/?apiKey={apiKey}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{zoneId}", zoneId.ToString());

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<List<ZonePlaylist>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged under the GetZonePlaylists prefix, so log lines from
                // this method and GetZonePlaylists share one label.
                LogWriter.WriteLine("GetZonePlaylists " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }

        //sync zone playlist
        public int SyncZonePlaylistTracks(List<ZonePlaylist> zonePlaylists, string licenceKey, int zoneId)
        {
            try
            {

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // This is the same resource GetZonePlaylistTracks reads with GET; here the full
                // playlist list is POSTed to it and the server replies with an integer.
                string resource = "{licenceKey}/zone/{zoneId}/playlist/track/?apiKey={apiKey}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{zoneId}", zoneId.ToString());
                
                string json = Request("POST", resource, serializer.Serialize(zonePlaylists));

                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<int>(json);
                }
                else
                {
                    // -1 stands for both an empty reply and any exception, so a server that itself
                    // answered -1 could not be told apart from a failure.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SyncZonePlaylistTracks " + ex.Message, LogMode.Verbose, this._sourceThread);
                return -1;
            }
        }

        //sync get zone signage feeds
        public List<ZoneSignageFeed> GetZoneSignageFeeds(string licenceKey, int zoneId, DateTime lastSynced)
        {
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The template's {lastSyncedDate} placeholder fills the lastSynced query key.
                string resource = "{licenceKey}/zone/{zoneId}/feed/?apiKey={apiKey}&lastSynced={lastSyncedDate}";
                resource = resource.Replace("{licenceKey}", licenceKey);
                resource = resource.Replace("{zoneId}", zoneId.ToString());
                // The date uses the same fixed en-GB layout as GetLiveTickers, so both calls send
                // day/month/year with 24-hour time.
                resource = resource.Replace("{lastSyncedDate}", lastSynced.ToString(new CultureInfo("en-GB")));

                string json = Request("GET", resource, string.Empty);
                if (!String.IsNullOrEmpty(json))
                {
                    return serializer.Deserialize<List<ZoneSignageFeed>>(json);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetZoneSignageFeeds " + ex.Message, LogMode.Verbose, this._sourceThread);
                return null;
            }
        }
    }

    //web api response
    [System.Runtime.Serialization.DataContract(Name = "CustomResponse")]
    public class WebApiCustomResponse
    {
        //constructor
        public WebApiCustomResponse()
        {
            //initialise
            this.Code = WebApiCustomResponseCode.Ok;
            // The parameterless constructor leaves Message empty rather than the "Ok" text
            // SetMessage gives for Code Ok. A default response and one built with
            // WebApiCustomResponseCode.Ok therefore differ in Message.
            this.Status = HttpStatusCode.OK;
            this.Message = string.Empty;
            this.MessageDetail = string.Empty;
            this.ValidationMessages = null;
        }

        //constructor
        public WebApiCustomResponse(WebApiCustomResponseCode code)
        {
            //initialise - set the http status
            this.Code = code;
            // Status and Message are both derived from the code. Codes with a status case but no
            // message case, such as Updated, Deleted and Created, end with a status and an empty
            // Message, and codes outside both switches end with status OK and an empty Message.
            this.SetHttpStatus(code);
            this.SetMessage(code);
            this.MessageDetail = string.Empty;
            this.ValidationMessages = null;
        }

        //constructor
        public WebApiCustomResponse(WebApiCustomResponseCode code, string messageDetail)
        {
            //initialise
            this.Code = code;
            this.SetHttpStatus(code);
            this.SetMessage(code);
            // messageDetail is stored as given, null included, while the readable Message still
            // comes from the code.
            this.MessageDetail = messageDetail;
            this.ValidationMessages = null;
        }

        //constructor
        public WebApiCustomResponse(WebApiCustomResponseCode code, List<ValidationMessage> validationMessages)
        {
            //initialise
            this.Code = code;
            this.SetHttpStatus(code);
            this.SetMessage(code);
            this.MessageDetail = string.Empty;
            // The list is stored by reference, so later changes to the caller's list show in this
            // response.
            this.ValidationMessages = validationMessages;
        }

        //**PUBLIC PROPERTIES**

        //status code - mapped to http status code
        [System.Runtime.Serialization.DataMember(Name = "Status")]
        public HttpStatusCode Status { get; set; }

        //our own status code
        [System.Runtime.Serialization.DataMember(Name = "Code")]
        public WebApiCustomResponseCode Code { get; set; }

        //readable message
        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message { get; set; }

        //additional message info
        [System.Runtime.Serialization.DataMember(Name = "Detail")]
        public string MessageDetail { get; set; }

        //a list of validation messages
        [System.Runtime.Serialization.DataMember(Name = "ValidationMessages")]
        public List<ValidationMessage> ValidationMessages { get; set; }

        //**PUBLIC METHODS**

        //set the status code based on the code property
        public void SetHttpStatus(WebApiCustomResponseCode code)
        {
            // Status is preset to OK so it always holds a value. Codes are grouped: success codes
            // give 200 or 201, server-side failures 500, NotImplemented 501, key, parameter, body
            // and timeout problems 400, a disabled or unauthorised key 403, a missing resource
            // 404; e.g. ApiKeyDisabled gives Forbidden.
            this.Status = HttpStatusCode.OK;

            switch (code)
            {
                case WebApiCustomResponseCode.Ok:
                case WebApiCustomResponseCode.Updated:
                case WebApiCustomResponseCode.Deleted:
                    this.Status = HttpStatusCode.OK;
                    break;
                case WebApiCustomResponseCode.Created:
                    this.Status = HttpStatusCode.Created;
                    break;
                case WebApiCustomResponseCode.GeneralError:
                case WebApiCustomResponseCode.InternalError:
                case WebApiCustomResponseCode.DatabaseConnectionUnavailable:
                    this.Status = HttpStatusCode.InternalServerError;
                    break;
                case WebApiCustomResponseCode.NotImplemented:
                    this.Status = HttpStatusCode.NotImplemented;
                    break;
                case WebApiCustomResponseCode.ApiKeyNullOrEmpty:
                case WebApiCustomResponseCode.ApiKeyInvalid:
                case WebApiCustomResponseCode.ApiKeyNotFound:
                case WebApiCustomResponseCode.ApiKeyMethodNotFound:
                case WebApiCustomResponseCode.PathParameterNullOrEmpty:
                case WebApiCustomResponseCode.PathParameterInvalid:
                case WebApiCustomResponseCode.QueryParameterNullOrEmpty:
                case WebApiCustomResponseCode.QueryParameterInvalid:
                case WebApiCustomResponseCode.BodyContentNullOrEmpty:
                case WebApiCustomResponseCode.BodyContentInvalid:
                case WebApiCustomResponseCode.TimeoutError:
                case WebApiCustomResponseCode.BodyContentPropertyNullOrEmpty:
                case WebApiCustomResponseCode.BodyContentPropertyInvalid:
                    this.Status = HttpStatusCode.BadRequest;
                    break;
                case WebApiCustomResponseCode.ApiKeyDisabled:
                case WebApiCustomResponseCode.ApiKeyMethodUnauthorised:
                    this.Status = HttpStatusCode.Forbidden;
                    break;
                case WebApiCustomResponseCode.ResourceNotFound:
                    this.Status = HttpStatusCode.NotFound;
                    break;
                default:
                    //unhandled code
                    this.Status = HttpStatusCode.OK;
                    // Only an unlisted code makes this method touch Message, clearing it along
                    // with resetting the status to OK.
                    this.Message = string.Empty;
                    break;
            }
        }

        //set the message based on the code property
        public void SetMessage(WebApiCustomResponseCode code)
        {
            // Message is cleared first, so a code with no case here ends empty rather than keeping
            // text from an earlier code; each listed code gets one fixed English string.
            this.Message = string.Empty;

            switch (code)
            {
                case WebApiCustomResponseCode.Ok:
                    this.Message = "Ok";
                    break;
                case WebApiCustomResponseCode.GeneralError:
                    this.Message = "Error";
                    break;
                case WebApiCustomResponseCode.InternalError:
                    this.Message = "Internal error";
                    break;
                case WebApiCustomResponseCode.TimeoutError:
                    this.Message = "Timeout error";
                    break;
                case WebApiCustomResponseCode.NotImplemented:
                    this.Message = "Not implemented";
                    break;
                case WebApiCustomResponseCode.ApiKeyNullOrEmpty:
                    this.Message = "Api key null or empty";
                    break;
                case WebApiCustomResponseCode.ApiKeyInvalid:
                    this.Message = "Invalid api key";
                    break;
                case WebApiCustomResponseCode.ApiKeyNotFound:
                    this.Message = "Api key not found";
                    break;
                case WebApiCustomResponseCode.ApiKeyDisabled:
                    this.Message = "Api key disabled";
                    break;
                case WebApiCustomResponseCode.ApiKeyMethodNotFound:
                    this.Message = "Api key method not found";
                    break;
                case WebApiCustomResponseCode.ApiKeyMethodUnauthorised:
                    this.Message = "Api key method unauthorised";
                    break;
                case WebApiCustomResponseCode.PathParameterNullOrEmpty:
                    this.Message = "Path parameter null or empty";
                    break;
                case WebApiCustomResponseCode.PathParameterInvalid:
                    this.Message = "Path parameter invalid";
                    break;
                case WebApiCustomResponseCode.QueryParameterNullOrEmpty:
                    this.Message = "Query parameter null or empty";
                    break;
                case WebApiCustomResponseCode.QueryParameterInvalid:
                    this.Message = "Query parameter invalid";
                    break;
                case WebApiCustomResponseCode.BodyContentNullOrEmpty:
                    this.Message = "Body content null or empty";
                    break;
                case WebApiCustomResponseCode.BodyContentInvalid:
                    this.Message = "Body content invalid";
                    break;
                case WebApiCustomResponseCode.BodyContentPropertyNullOrEmpty:
                    this.Message = "Body content property null or empty";
                    break;
                case WebApiCustomResponseCode.BodyContentPropertyInvalid:
                    this.Message = "Body content property invalid";
                    break;
                case WebApiCustomResponseCode.ResourceNotFound:
                    this.Message = "Resource not found";
                    break;
                case WebApiCustomResponseCode.DatabaseConnectionUnavailable:
                    this.Message = "Database connection unavailable";
                    break;
                default:
                    break;
            }
        }
    }

    //validation exception
    public class WebApiValidationException : WebApiException
    {
        //constructor
        public WebApiValidationException(WebApiCustomResponse customResponse, List<ValidationMessage> validationMessages)
            : base(customResponse)
        {
            // This list is separate from customResponse.ValidationMessages, and neither is copied
            // into the other. It is stored as given, so a null list here makes ToString below
            // throw when it reads Count.
            this.ValidationMessages = validationMessages;
        }

        //constructor
        public WebApiValidationException(WebApiCustomResponse customResponse, ValidationMessage validationMessage)
            : base(customResponse)
        {
            // A single message is wrapped in a new one-element list, so the count shown by
            // ToString is 1.
            this.ValidationMessages = new List<ValidationMessage> { validationMessage };
        }

        //constructor
        public WebApiValidationException(WebApiCustomResponse customResponse, string moduleName, string propertyName, string message)
            : base(customResponse)
        {
            // The three strings are passed straight to a new ValidationMessage, which becomes the
            // only entry of a new list.
            this.ValidationMessages = new List<ValidationMessage> { new ValidationMessage(moduleName, propertyName, message) };
        }

        //**PUBLIC PROPERTIES**
        public List<ValidationMessage> ValidationMessages { get; set; }

        //**PUBLIC METHODS**

        //to string
        public override string ToString()
        {
            // Only the number of validation messages is shown, not their text; with one wrapped
            // message the last field reads 1.
            return string.Format("HttpStatus: {0}, Code: {1}, Message: {2}, Details: {3}, Validation Messsages: {4}",
                this.CustomResponse.Status, this.CustomResponse.Code, this.CustomResponse.Message, this.CustomResponse.MessageDetail, this.ValidationMessages.Count.ToString());
        }
    }

    //web api exception
    public class WebApiException : System.Exception
    {
        //constructor
        public WebApiException(HttpStatusCode code)
            : base()
        {
            // The object initializer runs after the default constructor, so Status is the given
            // code while Code stays Ok and Message empty. The exception's own Message is the
            // framework's default text.
            CustomResponse = new WebApiCustomResponse() { Status = code };
        }

        //constructor
        public WebApiException(WebApiCustomResponse customResponse)
            : base(customResponse.Message)
        {
            // customResponse must not be null: its Message is read for the base exception message
            // before this body runs.
            this.CustomResponse = customResponse;
        }

        //constructor
        public WebApiException(WebApiCustomResponseCode code, string message)
            : base(message)
        {
            // The same text becomes both the exception's Message and the response's MessageDetail,
            // while the response's Message comes from the code. E.g. (ResourceNotFound, "x") gives
            // Status NotFound, Message "Resource not found", Detail "x" and exception Message "x".
            this.CustomResponse = new WebApiCustomResponse(code, message);
        }

        //**PUBLIC PROPERTIES**
        public WebApiCustomResponse CustomResponse { get; set; }

        //**PUBLIC METHODS**

        //override to string
        public override string ToString()
        {
            // CustomResponse is read directly, so setting it to null through its public setter
            // makes this throw. Validation messages are left out here and appear only in the
            // derived override.
            return "HttpStatus: " + this.CustomResponse.Status
                + ", Code:" + this.CustomResponse.Code
                + ", Message: " + this.CustomResponse.Message
                + ", Details: " + this.CustomResponse.MessageDetail;
        }
    }
}
