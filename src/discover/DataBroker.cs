/*
 * Queues download and track jobs in a locked, first-in-first-out list, carries notification text
 * with an optional track, and forwards jukebox server calls to a web client. Producers call
 * ServerTransaction.Add, optionally rejecting a job whose Source or TrackId is already queued, and
 * a consumer takes items in insertion order with Next until it returns null. Clear drops every
 * queued item except DownloadTransaction jobs in GetBrand mode. DataBroker holds one
 * WebApiClientDiscover built from Discover.Connection.Clone() and passes each request straight to
 * it, filling in request objects for track requests and ratings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using com.torrino.web;
using com.torrino.discover;
using com.torrino.common;

namespace com.torrino.discover
{
    /// <summary>
    /// A download job; ServerTransaction.Add with checkExists compares two of these only by Source,
    /// so jobs with the same Source but different Desination or mode count as duplicates.
    /// </summary>
    public class DownloadTransaction
    {
        public DownloadTransaction(string Source, string Destination, DataTransationMode TransactionMode)
        {
            this.Source = Source;
            this.Desination = Destination;
            this.TransactionMode = TransactionMode;
        }

        public string Source { get; set; }
        public string Desination { get; set; }
        public DataTransationMode TransactionMode { get; set; }
    }

    public class ServerTransaction
    {
        /// <summary>
        /// Every method that reads or changes TransactionObject except Count takes this lock, so
        /// Add, Clear and Next run one at a time across threads.
        /// </summary>
        private readonly object TransactionLock = new object();
        /// <summary>
        /// Holds DownloadTransaction, TrackTransaction or any other object in arrival order; index
        /// 0 is the next item Next returns.
        /// </summary>
        private readonly List<object> TransactionObject = new List<object>();

        public int Count { get { return TransactionObject.Count; } }
        /// <summary>
        /// Contains uses each item's Equals, which the two transaction classes here do not
        /// override, so it only skips the very same instance; two separate jobs with equal Source
        /// are both queued.
        /// </summary>
        public void Add(object d)
        {
            lock (TransactionLock)
            {
                try
                {
                    if (!TransactionObject.Contains(d))
                    {
                        TransactionObject.Add(d);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
        /// <summary>
        /// Returns false when a same-kind queued item already has this Source or TrackId, otherwise
        /// appends and returns true. Example: with a DownloadTransaction whose Source is "a"
        /// queued, adding another with Source "a" returns false, while a TrackTransaction with
        /// TrackId 5 is checked only against queued TrackTransactions. With checkExists false, or
        /// for objects of any other type, the item is always appended.
        /// </summary>
        public bool Add(object d, bool checkExists)
        {
            lock (TransactionLock)
            {
                try
                {
                    // Each comparison is made only when d has the same type as the queued
                    // item. Any exception is written to the
                    // console, and the method then returns true.
                    if (checkExists)
                    {
                        foreach (object item in TransactionObject)
                        {

                            if (item is DownloadTransaction && d is DownloadTransaction)
                            {
                                if ((item as DownloadTransaction).Source == (d as DownloadTransaction).Source)
                                {
                                    return false;
                                }

                            }
                            else if (item is TrackTransaction && d is TrackTransaction)
                            {
                                if ((item as TrackTransaction).TrackId == (d as TrackTransaction).TrackId)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    TransactionObject.Add(d);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return true;

        }
        /// <summary>
        /// Only DownloadTransaction items with TransactionMode GetBrand survive, in their original
        /// order; TrackTransactions and other objects give null from the as cast, which never
        /// equals GetBrand, so they are removed.
        /// </summary>
        public void Clear()
        {
            lock (TransactionLock)
            {
                try
                {
                    if (TransactionObject.Count > 0)
                    {

                        // Walking from the end keeps RemoveAt from shifting items that have not
                        // yet been checked.
                        for (int i = TransactionObject.Count - 1; i >= 0; i--)
                        {
                            if ((TransactionObject[i] as DownloadTransaction)?.TransactionMode != DataTransationMode.GetBrand)
                            {
                                TransactionObject.RemoveAt(i);
                            }

                        }
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
        /// <summary>
        /// Takes and removes the oldest item; returns null when the queue is empty.
        /// </summary>
        public object Next()
        {
            lock (TransactionLock)
            {
                try
                {

                    if (TransactionObject.Count >= 1)
                    {
                        object t = TransactionObject[0];
                        TransactionObject.RemoveAt(0);
                        return t;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return null;
        }
    }
    /// <summary>
    /// The two-string constructor leaves Track null, so handlers must check it before use.
    /// </summary>
    public class ServiceNotificationEventArgs : EventArgs
    {


        public ServiceNotificationEventArgs(string messageTitle, string messageBody)
        {
            Message = messageTitle;
            Body = messageBody;
        }
        public ServiceNotificationEventArgs(DiscoverPlaylistTrack t, string messageTitle, string messageBody)
        {
            Message = messageTitle;
            Body = messageBody;
            this.Track = t;
        }
        public string Message { get; set; }
        public string Body { get; set; }
        public DiscoverPlaylistTrack Track { get; set; }
    }
    /// <summary>
    /// Each constructor sets only one of Rating and SourceId; the other keeps its default, zero for
    /// Rating.
    /// </summary>
    public class TrackTransaction
    {
        public TrackTransaction(int JukeboxZoneId, int JukeboxUserId, long TrackId, int Rating)
        {
            this.JukeboxZoneId = JukeboxZoneId;
            this.JukeboxUserId = JukeboxUserId;
            this.TrackId = TrackId;
            this.Rating = Rating;
        }
        public TrackTransaction(int JukeboxZoneId, int JukeboxUserId, long TrackId, ApplicationSource source)
        {
            this.JukeboxZoneId = JukeboxZoneId;
            this.JukeboxUserId = JukeboxUserId;
            this.TrackId = TrackId;
            this.SourceId = source;
        }

        public int JukeboxZoneId { get; set; }
        public int JukeboxUserId { get; set; }
        public long TrackId { get; set; }
        public int Rating { get; set; }

        public ApplicationSource SourceId { get; set; }
    }
    /// <summary>
    /// Thin wrapper: each method makes one call on JukeboxConnection and returns its result
    /// unchanged.
    /// </summary>
    public class DataBroker
    {
        private readonly WebApiClientDiscover JukeboxConnection;

        /// <summary>
        /// Creates a Communications Object for Connecting to the Server
        /// </summary>
        /// <param name="UserName">Client Account User Name</param>
        /// <param name="Password">Client Account User Password</param>
        /// <param name="Domain">Client Account Domain Name</param>
        /// <param name="TimeOut">Connection Timeout</param>
        /// <param name="BaseUrl">Server Hosting Url</param>
        /// <param name="EndPoint">Service Endpoint</param>
        /// <param name="UseMicrosoftDateHandling">Microsoft Server, Tells the Time Convertors To Use the MS Javascript Date Handling</param>
        public DataBroker(string UserName, string Password, string Domain, int TimeOut, string BaseUrl, string EndPoint, bool UseMicrosoftDateHandling)
        {
            this.JukeboxConnection = new WebApiClientDiscover(Discover.Connection.Clone(), SourceThread.Discover);
            // The flag is static and only ever set to true here, so once any broker turns it on,
            // later brokers built with false still see it on.
            if (UseMicrosoftDateHandling)
            {
                JavaScriptDateHandling.UseMicrosoftDateHandling = true;
            }

        }

        #region Properties

        /// <summary>
        /// Longitude and Latitude go through in the same order the caller gives them.
        /// </summary>
        public List<Property> GetProperties(int JukeboxId, double Longitude, double Latitude)
        {
            return JukeboxConnection.SearchProperties(JukeboxId, Longitude, Latitude);
        }
        #endregion

        #region Music Zone Access
        /// <summary>
        /// Gets the Playlist For A Music Zone
        /// </summary>
        /// <param name="JukeboxId">Jukebox Id</param>
        /// <param name="JukeboxZoneId">Zone Id</param>
        /// <param name="ViewId">Playback Status View</param>
        /// <param name="LangId">Language To Use</param>
        public MusicZonePlaylistSnapshot GetZoneSnapShot(int JukeboxId, int JukeboxZoneId, TrackPlaybackStatusView ViewId, string LangId)
        {
            return JukeboxConnection.GetMusicZonePlaylistSnapshot(JukeboxId, JukeboxZoneId, ViewId, LangId);
        }
        public List<MusicZone> GetZones(int JukeboxId, int PropertyId, string LangId)
        {
            return JukeboxConnection.GetMusicZones(JukeboxId, PropertyId, LangId);
        }

        public List<DiscoverPlaylist> GetPlaylists(int JukeboxId, int JukeboxZoneId)
        {
            return JukeboxConnection.GetMusiczoneInteractivePlaylists(JukeboxId, JukeboxZoneId);

        }
        public List<DiscoverPlaylistTrack> GetTracks(int JukeboxId, int JukeboxZoneId, int PlaylistId, string LanguageCode)
        {
            return JukeboxConnection.GetMusiczoneInteractivePlaylistTracks(JukeboxId, JukeboxZoneId, PlaylistId, LanguageCode);
        }

        public Track GetTrackDetails(int JukeboxId, string LanguageCode, int TrackId)
        {

            // The wrapper takes LanguageCode before TrackId, but the client call takes TrackId
            // first.
            return JukeboxConnection.GetTrackDetails(JukeboxId, TrackId, LanguageCode); ;
        }

        /// <summary>
        /// Requests A Track To Be Played Next
        /// </summary>
        public bool RequestTrack(int JukeboxZoneId, int JukeboxUserId, long TrackId, ApplicationSource AppSource)
        {
            // The zone id is stored in ChannelTrackRequestId and is also passed as the zone
            // argument below.
            TrackRequest ztr = new TrackRequest
            {
                ChannelTrackRequestId = JukeboxZoneId,
                DiscoverUserId = JukeboxUserId,
                TrackId = TrackId,
                ApplicationSourceId = AppSource
            };
            // The jukebox id comes from the static Discover.JukeboxId, not from a parameter, so
            // requests always target that jukebox.
            return JukeboxConnection.SubmitMusiczoneTrackRequest(ztr, Discover.JukeboxId, JukeboxZoneId, TrackId);
        }
        /// <summary>
        /// Change The Track Rating
        /// </summary>
        public bool RateTrack(int JukeboxZoneId, int JukeboxUserId, long TrackId, int Rating)
        {
            // The source is always JukeboxApp and the type always FiveStarRating; Rating is
            // forwarded with no range check here.
            TrackRating ztr = new TrackRating
            {
                ApplicationSourceId = ApplicationSource.JukeboxApp,
                DiscoverUserId = JukeboxUserId,
                TrackId = TrackId,
                TrackRatingTypeId = TrackRatingType.FiveStarRating,
                FiveStarRatingValue = Rating
            };

            // As with RequestTrack, Discover.JukeboxId selects the jukebox.
            return JukeboxConnection.SubmitMusiczoneTrackRating(ztr, Discover.JukeboxId, JukeboxZoneId, TrackId);
        }
        /// <summary>
        /// User Sign Up
        /// </summary>
        public User RegisterJukeboxUser(int JukeboxId, User User)
        {
            return JukeboxConnection.RegisterUser(JukeboxId, User);
        }

        /// <summary>
        /// User Sign In
        /// </summary>
        public User SignInJukeboxUser(int JukeboxId, int LanguageId, string UserName, string Password)
        {
            // SpecifyKind changes only the Kind flag, not the clock value, so the local time of
            // the call is sent marked as UTC.
            return JukeboxConnection.SignInUser(JukeboxId, UserName, Password, DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc), LanguageId);
        }

        #endregion
    }
}
