/*
 * Defines the enumerations that the discover namespace exchanges through the data contract
 * serializer, plus one plain mode enum. Most types carry DataContract with EnumMember on each
 * member, so member names become the serialized values, and renaming a member or a contract name
 * changes what peers send and read. Some contracts reserve 0 as NotApplicable or All, while
 * CompatibleLanguage, Gender and UserStatus start at 1 and leave 0 unnamed.
 */
using System.Runtime.Serialization;

namespace com.torrino.discover
{
#region Enumerations

    /// <summary>
    /// The contract name is ProfileTypeId rather than the CLR name. The CLR type can be renamed
    /// without touching serialized data, but changing this Name argument cannot.
    /// </summary>
    [DataContract(Name = "ProfileTypeId")]
    public enum ProfileType
    {
        /// <summary>
        /// NotApplicable = 0 is also default(ProfileType), so an unset field reads as
        /// NotApplicable.
        /// </summary>
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        ProfiledMusic = 1,
        [EnumMember]
        AdvertSchedule = 2,
        [EnumMember]
        SpecialEvent = 3,
        [EnumMember]
        VisualSchedule = 4,
        [EnumMember]
        UserPlaylist = 5,
        [EnumMember]
        Stations = 6,
        [EnumMember]
        Blocks = 7,
        [EnumMember]
        Genres = 8,
        [EnumMember]
        Favourites = 9,
        [EnumMember]
        Dayparts = 10,
        [EnumMember]
        Timeslots = 11,
        [EnumMember]
        UserFavourites = 12,
        [EnumMember]
        UserDisabled = 13,
        [EnumMember]
        UserDisabledArtists = 14,
        [EnumMember]
        UserSkipped = 15
    }

    [DataContract(Name = "FilterType")]
    public enum FilterType
    {
        FilterTempo = 1,
        FilterGenre = 2,
        FilterEra = 3,
        SortOrder = 4
    }

    [DataContract(Name = "ErrorCode")]
    public enum ErrorCode
    {
        /// <summary>
        /// Codes are grouped by hundreds: 100 and 101 for the SQL database timeouts and 200 for the
        /// WCF service. This leaves room in each group for new codes.
        /// </summary>
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        SqlDatabaseConnectionTimeout = 100,
        [EnumMember]
        SqlDatabaseCommandTimeout = 101,
        /// <summary>
        /// WcfServiceConnectionTimout is spelled as declared, and that spelling is the serialized
        /// name, so correcting it changes the contract.
        /// </summary>
        [EnumMember]
        WcfServiceConnectionTimout = 200
    }

    [DataContract(Name = "ArtworkDisplayType")]
    public enum ArtworkDisplayType
    {
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        StyleImages = 1,
        [EnumMember]
        TrackArtwork = 2
    }
    /// <summary>
    /// Every member carries EnumMember, so the data contract serializer accepts each of these
    /// values.
    /// </summary>
    [DataContract]
    public enum TrackRejectionMessage
    {
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        CurrentlyPlaying = 1,
        [EnumMember]
        AlreadyRequested = 2,
        [EnumMember]
        FailedOnCollision = 3,
        [EnumMember]
        MissingFromZoneCollection = 4,
        [EnumMember]
        MissingFromPlayer = 5,
        [EnumMember]
        UserRejected = 6,
        [EnumMember]
        ServerRejected = 7,
        [EnumMember]
        UserDisabled = 8,
        [EnumMember]
        QueueMaxReached = 9
    }

    /// <summary>
    /// No member has the value 0, so default(CompatibleLanguage) is an unnamed value. An unset
    /// field holds 0, not English.
    /// </summary>
    [DataContract]
    public enum CompatibleLanguage
    {
        [EnumMember]
        English = 1,
        [EnumMember]
        ChineseSimplified = 2,
        [EnumMember]
        ChineseTraditional = 3,
        [EnumMember]
        French = 4,
        [EnumMember]
        German = 5,
        [EnumMember]
        Japanese = 6,
        [EnumMember]
        Spanish = 7
    }

    /// <summary>
    /// RalleriaOnlne is the serialized member name, so correcting its spelling changes the wire
    /// contract.
    /// </summary>
    [DataContract]
    public enum ApplicationSource
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        TorrinoOnline = 1,
        [EnumMember]
        RalleriaOnlne = 2,
        [EnumMember]
        AllaRelOnline = 3,
        [EnumMember]
        JukeboxApp = 4,
        [EnumMember]
        ZendeRa = 5
    }

    [DataContract]
    public enum Gender
    {
        [EnumMember]
        Male = 1,
        [EnumMember]
        Female = 2
    }

    [DataContract]
    public enum TrackRequestStatus
    {
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        Requested = 1,
        [EnumMember]
        Rejected = 2,
        [EnumMember]
        Profiled = 3,
        [EnumMember]
        Manual = 4,
        [EnumMember]
        RequestRetrieved = 5,
        [EnumMember]
        RequestSuccessful = 6
    }

    [DataContract]
    public enum TrackRatingType
    {
        None = 0,
        FiveStarRating = 1,
        LikeDislike = 2
    }

    [DataContract]
    public enum TrackPlaybackStatus
    {
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        Now = 1,
        [EnumMember]
        Next = 2,
        [EnumMember]
        Previous = 3,
        [EnumMember]
        Rejected = 4
    }

    /// <summary>
    /// The combined views are separate numbers, not bit flags. NowAndNext is 4, whereas Now | Next
    /// would be 1 | 2 = 3, which is Previous, so compare views by equality rather than with bitwise
    /// operators.
    /// </summary>
    [DataContract(Name = "TrackPlaybackStatusView")]
    public enum TrackPlaybackStatusView
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Now = 1,
        [EnumMember]
        Next = 2,
        [EnumMember]
        Previous = 3,
        [EnumMember]
        NowAndNext = 4,
        [EnumMember]
        NowAndPrevious = 5,
        [EnumMember]
        PreviousAndNext = 6
    }

    /// <summary>
    /// Like Gender, numbering starts at 1, so 0 is not a named status.
    /// </summary>
    [DataContract]
    public enum UserStatus
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Disabled = 2
    }

    [DataContract]
    public enum ZoneInteractivityLevel
    {
        [EnumMember]
        NotApplicable = 0,
        [EnumMember]
        ReadOnly = 1,
        [EnumMember]
        FullInteractive = 2,
        [EnumMember]
        SuspendedByUserOnPlayer = 3,
        [EnumMember]
        Offline = 4,
        [EnumMember]
        NonInteractivePlaylist = 5
    }

    /// <summary>
    /// Has no DataContract attribute, so it is outside the serialized contract. Its numbers run 0
    /// to 6, with TransactionComplete = 5 placed between the Get modes and GetSearchStyles = 6
    /// after it.
    /// </summary>
    public enum DataTransationMode
    {
        GetProperties = 0,
        GetZones = 1,
        GetSnapShot = 2,
        GetSearch = 3,
        GetBrand = 4,
        TransactionComplete = 5,
        GetSearchStyles = 6,
    }
#endregion
}
