/*
 * Groups the client's user-facing text strings into one data contract, with one string property
 * per message and no constructor or logic. Every string starts null in code. Because no member
 * sets IsRequired, a payload missing any entry still deserializes and leaves that property null.
 * DiscoverSkin carries an instance of this class as its Language member.
 */
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for DiscoverLanguage Information
    /// </summary>
    [DataContract(Name = "DiscoverLanguage")]
    public class DiscoverLanguage
    {
        /// <summary>
        /// No member sets Order, so DataContractSerializer writes them alphabetically by Name
        /// rather than in the source order below. Where a new string is added in the class does not
        /// change where it lands on the wire.
        /// </summary>
        [DataMember(Name = "AppName")]
        public string AppName { get; set; }

        /// <summary>
        /// Each Name repeats its property name exactly, and the payload must match that Name, case
        /// included. Renaming only the property keeps the wire format, while editing the Name
        /// string changes it.
        /// </summary>
        [DataMember(Name = "LocationButtonTryAgain")]
        public string LocationButtonTryAgain { get; set; }

        [DataMember(Name = "LocationButtonImHere")]
        public string LocationButtonImHere { get; set; }

        [DataMember(Name = "LocationTextOnline")]
        public string LocationTextOnline { get; set; }

        [DataMember(Name = "LocationTextOffline")]
        public string LocationTextOffline { get; set; }

        [DataMember(Name = "NowPlayingTextNowPlaying")]
        public string NowPlayingTextNowPlaying { get; set; }

        [DataMember(Name = "NowPlayingTextUpNext")]
        public string NowPlayingTextUpNext { get; set; }

        /// <summary>
        /// Unlike the two entries above, NowPlayingPrevious, NowPlayingRejected and
        /// NowPlayingSearch have no Text infix, so payloads must use these exact keys.
        /// </summary>
        [DataMember(Name = "NowPlayingPrevious")]
        public string NowPlayingPrevious { get; set; }

        [DataMember(Name = "NowPlayingRejected")]
        public string NowPlayingRejected { get; set; }

        [DataMember(Name = "NowPlayingSearch")]
        public string NowPlayingSearch { get; set; }

        [DataMember(Name = "GenreButtonAllMusic")]
        public string GenreButtonAllMusic { get; set; }

        [DataMember(Name = "RequestButtonPreview")]
        public string RequestButtonPreview { get; set; }

        [DataMember(Name = "RequestButtonPreviewStop")]
        public string RequestButtonPreviewStop { get; set; }

        [DataMember(Name = "RequestButtonBuy")]
        public string RequestButtonBuy { get; set; }

        [DataMember(Name = "RequestButtonRequest")]
        public string RequestButtonRequest { get; set; }

        [DataMember(Name = "RequestHeaderTitle")]
        public string RequestHeaderTitle { get; set; }

        [DataMember(Name = "RequestHeaderRate")]
        public string RequestHeaderRate { get; set; }

        /// <summary>
        /// These message strings sit side by side, and this class keeps no mapping from a request
        /// result to any one of them.
        /// </summary>
        [DataMember(Name = "ServiceMessageNoInternet")]
        public string ServiceMessageNoInternet { get; set; }

        [DataMember(Name = "ServiceMessageConnectionFailed")]
        public string ServiceMessageConnectionFailed { get; set; }

        [DataMember(Name = "ServiceMessageNoPropertiesFound")]
        public string ServiceMessageNoPropertiesFound { get; set; }

        [DataMember(Name = "ServiceMessageNoLink")]
        public string ServiceMessageNoLink { get; set; }

        [DataMember(Name = "ServiceMessageRequestAccepted")]
        public string ServiceMessageRequestAccepted { get; set; }

        [DataMember(Name = "ServiceMessageRequestRejected")]
        public string ServiceMessageRequestRejected { get; set; }

        [DataMember(Name = "ServiceMessageRequestRejectedGeneric")]
        public string ServiceMessageRequestRejectedGeneric { get; set; }

        [DataMember(Name = "AcceptedMessageGeneric")]
        public string AcceptedMessageGeneric { get; set; }

        /// <summary>
        /// The rejection texts are separate properties, not a lookup keyed by the
        /// TrackRejectionMessage enum. Adding a rejection case therefore means adding a property
        /// with a matching Name.
        /// </summary>
        [DataMember(Name = "RejectionMessageGenericRejected")]
        public string RejectionMessageGenericRejected { get; set; }

        [DataMember(Name = "RejectionMessageCurrentlyPlaying")]
        public string RejectionMessageCurrentlyPlaying { get; set; }

        [DataMember(Name = "RejectionMessageAlreadyRequested")]
        public string RejectionMessageAlreadyRequested { get; set; }

        [DataMember(Name = "RejectionMessageFailedCollision")]
        public string RejectionMessageFailedCollision { get; set; }

        [DataMember(Name = "RejectionMessageTrackMissingCollection")]
        public string RejectionMessageTrackMissingCollection { get; set; }

        [DataMember(Name = "RejectionMessageTrackMissingFile")]
        public string RejectionMessageTrackMissingFile { get; set; }

        [DataMember(Name = "RejectionMessageUserRejected")]
        public string RejectionMessageUserRejected { get; set; }

        [DataMember(Name = "RejectionMessageUserDisabled")]
        public string RejectionMessageUserDisabled { get; set; }

        [DataMember(Name = "RejectionMessagePlayingNow")]
        public string RejectionMessagePlayingNow { get; set; }

        [DataMember(Name = "RejectionMessagePlayingNext")]
        public string RejectionMessagePlayingNext { get; set; }

        [DataMember(Name = "RejectionMessageQueueFull")]
        public string RejectionMessageQueueFull { get; set; }

        [DataMember(Name = "ZoneInteractivityMessageSuspended")]
        public string ZoneInteractivityMessageSuspended { get; set; }

        [DataMember(Name = "ZoneInteractivityMessageOffline")]
        public string ZoneInteractivityMessageOffline { get; set; }

        [DataMember(Name = "ZoneInteractivityMessageZoneUnavailable")]
        public string ZoneInteractivityMessageZoneUnavailable { get; set; }

        [DataMember(Name = "ZoneInteractivityMessageGeneral")]
        public string ZoneInteractivityMessageGeneral { get; set; }

        /// <summary>
        /// Values are stored verbatim: nothing here formats or trims them, or falls back to another
        /// language. An empty or null string is passed on as it is.
        /// </summary>
        [DataMember(Name = "AppGenericLoading")]
        public string AppGenericLoading { get; set; }

        [DataMember(Name = "AppGenericRating")]
        public string AppGenericRating { get; set; }

        [DataMember(Name = "AppGenericConnecting")]
        public string AppGenericConnecting { get; set; }

        [DataMember(Name = "AppGenericRequesting")]
        public string AppGenericRequesting { get; set; }

        [DataMember(Name = "AppGenericOK")]
        public string AppGenericOK { get; set; }

        [DataMember(Name = "AppGenericCancel")]
        public string AppGenericCancel { get; set; }

        /// <summary>
        /// Each AppInitCheck entry is followed by a counterpart with the Error suffix, so the ten
        /// members form five pairs.
        /// </summary>
        [DataMember(Name = "AppInitCheckNetwork")]
        public string AppInitCheckNetwork { get; set; }

        [DataMember(Name = "AppInitCheckNetworkError")]
        public string AppInitCheckNetworkError { get; set; }

        [DataMember(Name = "AppInitCheckDisk")]
        public string AppInitCheckDisk { get; set; }

        [DataMember(Name = "AppInitCheckDiskError")]
        public string AppInitCheckDiskError { get; set; }

        [DataMember(Name = "AppInitCheckLogin")]
        public string AppInitCheckLogin { get; set; }

        [DataMember(Name = "AppInitCheckLoginError")]
        public string AppInitCheckLoginError { get; set; }

        [DataMember(Name = "AppInitCheckLocation")]
        public string AppInitCheckLocation { get; set; }

        [DataMember(Name = "AppInitCheckLocationError")]
        public string AppInitCheckLocationError { get; set; }

        [DataMember(Name = "AppInitCheckResult")]
        public string AppInitCheckResult { get; set; }

        [DataMember(Name = "AppInitCheckResultError")]
        public string AppInitCheckResultError { get; set; }
    }

}
