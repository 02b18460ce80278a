/*
 * Defines the serializable shapes the dashboard exchanges: signage schedules and their detail
 * form, channels, contacts, KPI tiles and summaries, menu trees, links, login details, media file
 * types and map plots. Each class has two constructors: a parameterless one that fills default
 * values, and a full one that copies every argument as given, with no validation. Detail classes
 * inherit a base shape, so their constructors forward the base fields and then add collections.
 * Lists and objects passed to constructors are stored by reference, so later changes by the caller
 * show through. Only members marked DataMember belong to the data contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization; 

namespace com.torrino.dashboard
{
    #region SignageSchedule

    #region SignageSchedule
    /// <summary>
    /// Base schedule shape: a date range, seven weekday flags and a daily time window, plus play
    /// order, orientation and status. Id and name pairs, such as StatusId and StatusName, are
    /// separate fields. Nothing here derives a name from its id, so whoever fills the object must
    /// keep each pair in step.
    /// </summary>
    [DataContract(Name = "SignageSchedule")]
    public class SignageSchedule
    {
        #region Constructors
        /// <summary>
        /// Defaults are zero ids and counters, empty strings and every weekday flag false. All four
        /// date and time fields get common.MODEL.DefaultDateTime, and each enum gets its not-set
        /// member.
        /// </summary>
        public SignageSchedule()
        {
            Id = 0;
            Name = String.Empty;
            Description = String.Empty;
            StartDate = common.MODEL.DefaultDateTime;
            EndDate = common.MODEL.DefaultDateTime;
            Mon = false;
            Tue = false;
            Wed = false;
            Thu = false;
            Fri = false;
            Sat = false;
            Sun = false;
            StartTime = common.MODEL.DefaultDateTime;
            EndTime = common.MODEL.DefaultDateTime;
            OrderIndex = 0;
            // A new schedule therefore starts as Open, with NotApplicable play order and Unknown
            // orientation, until the caller sets them.
            SchedulePlayOrderId = AdvertGroupPlayOrderId.NotApplicable;
            SchedulePlayOrderName = String.Empty;
            OrientationId = OrientationId.Unknown;
            OrientationName = String.Empty;
            TotalDuration = 0;
            StatusId = SignageScheduleStatusId.Open;
            StatusName = String.Empty;
            CreatedDate = common.MODEL.DefaultDateTime;
            ModifiedDate = common.MODEL.DefaultDateTime;
            // RunTimes starts as an empty list, so callers can add entries without a null check.
            RunTimes = new System.Collections.Generic.List<RunTime>();
        }

        /// <summary>
        /// Copies each argument straight into its property with no checks. Null strings or a null
        /// runTimes are kept as null, and the list is held by reference rather than copied.
        /// </summary>
        public SignageSchedule(int id, string name, string description, DateTime startDate, DateTime endDate, bool mon, bool tue, bool wed, bool thu, bool fri, bool sat, bool sun, DateTime startTime, DateTime endTime, int orderIndex, AdvertGroupPlayOrderId schedulePlayOrderId, string schedulePlayOrderName, OrientationId orientationId, string orientationName, long totalDuration, SignageScheduleStatusId statusId, string statusName, DateTime createdDate, DateTime modifiedDate, System.Collections.Generic.List<RunTime> runTimes)
        {
            Id = id;
            Name = name;
            Description = description;
            StartDate = startDate;
            EndDate = endDate;
            Mon = mon;
            Tue = tue;
            Wed = wed;
            Thu = thu;
            Fri = fri;
            Sat = sat;
            Sun = sun;
            StartTime = startTime;
            EndTime = endTime;
            OrderIndex = orderIndex;
            SchedulePlayOrderId = schedulePlayOrderId;
            SchedulePlayOrderName = schedulePlayOrderName;
            OrientationId = orientationId;
            OrientationName = orientationName;
            TotalDuration = totalDuration;
            StatusId = statusId;
            StatusName = statusName;
            CreatedDate = createdDate;
            ModifiedDate = modifiedDate;
            RunTimes = runTimes;
        }
        #endregion


        [DataMember(Name = "Id")]
        public int Id { get; set; }

        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Nothing in this class checks that StartDate comes before EndDate, or StartTime before
        /// EndTime. The values are stored exactly as supplied.
        /// </summary>
        [DataMember(Name = "StartDate")]
        public DateTime StartDate { get; set; }

        [DataMember(Name = "EndDate")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// One flag per weekday. With the default constructor all seven are false.
        /// </summary>
        [DataMember(Name = "Mon")]
        public bool Mon { get; set; }

        [DataMember(Name = "Tue")]
        public bool Tue { get; set; }

        [DataMember(Name = "Wed")]
        public bool Wed { get; set; }

        [DataMember(Name = "Thu")]
        public bool Thu { get; set; }

        [DataMember(Name = "Fri")]
        public bool Fri { get; set; }

        [DataMember(Name = "Sat")]
        public bool Sat { get; set; }

        [DataMember(Name = "Sun")]
        public bool Sun { get; set; }

        /// <summary>
        /// StartTime and EndTime are full DateTime values like the dates, and they default to the
        /// same common.MODEL.DefaultDateTime.
        /// </summary>
        [DataMember(Name = "StartTime")]
        public DateTime StartTime { get; set; }

        [DataMember(Name = "EndTime")]
        public DateTime EndTime { get; set; }

        [DataMember(Name = "OrderIndex")]
        public int OrderIndex { get; set; }

        [DataMember(Name = "SchedulePlayOrderId")]
        public AdvertGroupPlayOrderId SchedulePlayOrderId { get; set; }

        [DataMember(Name = "SchedulePlayOrderName")]
        public string SchedulePlayOrderName { get; set; }

        [DataMember(Name = "OrientationId")]
        public OrientationId OrientationId { get; set; }

        [DataMember(Name = "OrientationName")]
        public string OrientationName { get; set; }

        /// <summary>
        /// TotalDuration is a long, unlike the int Id and OrderIndex. This class stores it as given
        /// and does not compute it from RunTimes.
        /// </summary>
        [DataMember(Name = "TotalDuration")]
        public long TotalDuration { get; set; }

        [DataMember(Name = "StatusId")]
        public SignageScheduleStatusId StatusId { get; set; }

        [DataMember(Name = "StatusName")]
        public string StatusName { get; set; }

        [DataMember(Name = "CreatedDate")]
        public DateTime CreatedDate { get; set; }

        [DataMember(Name = "ModifiedDate")]
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// The default constructor creates this list empty. The full constructor stores whatever
        /// list it receives, or null.
        /// </summary>
        [DataMember(Name = "RunTimes")]
        public System.Collections.Generic.List<RunTime> RunTimes { get; set; }
    }
    #endregion

    #region SignageScheduleChannel
    /// <summary>
    /// Links a schedule to one channel, with an active flag. Channel holds a whole SignageChannel
    /// object rather than an id.
    /// </summary>
    [DataContract(Name = "SignageScheduleChannel")]
    public class SignageScheduleChannel
    {
        #region Constructors
        /// <summary>
        /// A fresh SignageChannel is created, so Channel is not null on an instance built this way,
        /// and the link starts as Active.
        /// </summary>
        public SignageScheduleChannel()
        {
            Id = 0;
            Channel = new SignageChannel();
            Active = common.ActiveStatusId.Active;
        }

        public SignageScheduleChannel(int id, SignageChannel channel, common.ActiveStatusId active)
        {
            Id = id;
            Channel = channel;
            Active = active;
        }

        #endregion


        [DataMember(Name = "Id")]
        public int Id { get; set; }

        [DataMember(Name = "Channel")]
        public SignageChannel Channel { get; set; }

        [DataMember(Name = "Active")]
        public common.ActiveStatusId Active { get; set; }
    }
    #endregion

    #endregion

    #region SignageScheduleDetail

    /// <summary>
    /// Extends SignageSchedule with the media items, channels and status of a schedule.
    /// </summary>
    [DataContract(Name = "SignageScheduleDetail")]
    public class SignageScheduleDetail : SignageSchedule
    {
        #region Constructors
        /// <summary>
        /// The base default constructor runs first, so all the schedule defaults apply. This body
        /// then adds empty MediaItems and Channels lists and a new SignageStatus.
        /// </summary>
        public SignageScheduleDetail()
        {
            MediaItems = new System.Collections.Generic.List<SignageScheduleMediaItem>();
            Channels = new System.Collections.Generic.List<SignageScheduleChannel>();
            Status = new SignageStatus();
        }

        /// <summary>
        /// screenOrientation and screenOrientationName go to the base as its orientation arguments,
        /// so they end up in OrientationId and OrientationName. The three extra arguments are
        /// stored as given.
        /// </summary>
        public SignageScheduleDetail(int id, string name, string description, DateTime startDate, DateTime endDate, bool mon, bool tue, bool wed, bool thu, bool fri, bool sat, bool sun, DateTime startTime, DateTime endTime, int orderIndex, AdvertGroupPlayOrderId schedulePlayOrderId, string schedulePlayOrderName, OrientationId screenOrientation, string screenOrientationName, long totalDuration, SignageScheduleStatusId statusId, string statusName, DateTime createdDate, DateTime modifiedDate, System.Collections.Generic.List<RunTime> runTimes, System.Collections.Generic.List<SignageScheduleMediaItem> mediaItems, System.Collections.Generic.List<SignageScheduleChannel> channels, SignageStatus status)
            : base(id, name, description, startDate, endDate, mon, tue, wed, thu, fri, sat, sun, startTime, endTime, orderIndex, schedulePlayOrderId, schedulePlayOrderName, screenOrientation, screenOrientationName, totalDuration, statusId, statusName, createdDate, modifiedDate, runTimes)
        {
            MediaItems = mediaItems;
            Channels = channels;
            Status = status;
        }
        #endregion


        [DataMember(Name = "MediaItems")]
        public System.Collections.Generic.List<SignageScheduleMediaItem> MediaItems { get; set; }

        [DataMember(Name = "Channels")]
        public System.Collections.Generic.List<SignageScheduleChannel> Channels { get; set; }

        /// <summary>
        /// The serialized member name is SignageStatus, not Status, so payloads must use that key
        /// for this property.
        /// </summary>
        [DataMember(Name = "SignageStatus")]
        public SignageStatus Status { get; set; }
    }
    #endregion

    #region Channel

    #region Channel
    /// <summary>
    /// Channel record with a numeric Id, a string SiteProjectId, a group id and a channel number.
    /// </summary>
    [DataContract(Name = "Channel")]
    public class Channel
    {
        #region Constructors
        /// <summary>
        /// Defaults to zero numbers and empty strings. The full constructor stores its arguments
        /// unchecked.
        /// </summary>
        public Channel()
        {
            Id = 0;
            SiteProjectId = String.Empty;
            ChannelGroupId = 0;
            ChannelNo = 0;
            Name = String.Empty;
        }

        public Channel(int id, string siteProjectId, int channelGroupId, int channelNo, string name)
        {
            Id = id;
            SiteProjectId = siteProjectId;
            ChannelGroupId = channelGroupId;
            ChannelNo = channelNo;
            Name = name;
        }
        #endregion
        [DataMember(Name = "Id")]
        public int Id { get; set; }

        [DataMember(Name = "SiteProjectId")]
        public string SiteProjectId { get; set; }

        [DataMember(Name = "ChannelGroupId")]
        public int ChannelGroupId { get; set; }

        [DataMember(Name = "ChannelNo")]
        public int ChannelNo { get; set; }

        [DataMember(Name = "Name")]
        public string Name { get; set; }
    }
    #endregion
    #endregion

    #region Contact

    #region Contact
    [DataContract(Name = "Contact")]
    public class Contact
    {
        #region Constructors
        /// <summary>
        /// Email and Description default to null while the other strings default to empty. Code
        /// that reads a fresh Contact must handle null for those two.
        /// </summary>
        public Contact()
        {
            Name = String.Empty;
            JobTitle = String.Empty;
            Phone = String.Empty;
            Email = null;
            Description = null;
            ImageFileName = String.Empty;
            ContactTypeId = 0;
        }

        public Contact(string name, string jobTitle, string phone, string email, string description, string imageFileName, int contactTypeId)
        {
            Name = name;
            JobTitle = jobTitle;
            Phone = phone;
            Email = email;
            Description = description;
            ImageFileName = imageFileName;
            ContactTypeId = contactTypeId;
        }
        #endregion

        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "JobTitle")]
        public string JobTitle { get; set; }

        [DataMember(Name = "Phone")]
        public string Phone { get; set; }

        [DataMember(Name = "Email")]
        public string Email { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        [DataMember(Name = "ImageFileName")]
        public string ImageFileName { get; set; }

        [DataMember(Name = "ContactTypeId")]
        public int ContactTypeId { get; set; }
    }
    #endregion

    #endregion

    #region DashBoard Kpi
    /// <summary>
    /// One dashboard KPI tile: header, main and secondary text, optional images and navigation
    /// link, a display position and a highlight status.
    /// </summary>
    [DataContract(Name = "DashboardKpi")]
    public class DashboardKpi
    {
        #region Constructors
        /// <summary>
        /// ImageLinks and NavigationLink start null rather than empty, so anything that renders
        /// them must null-check first.
        /// </summary>
        public DashboardKpi()
        {
            Header = String.Empty;
            KpiTextMain = String.Empty;
            KpiTextSecondary = String.Empty;
            ImageLinks = null;
            NavigationLink = null;
            DisplayOrderIndex = 0;
            KpiStatus = StatusHighlight.Normal;
            // KpiStatusName is taken from the enum's name once, here. For the default Normal
            // status it becomes "Normal".
            KpiStatusName = KpiStatus.ToString();
        }

        public DashboardKpi(
            string header
            , string mainText
            , string secondaryText
            , List<ImageLink> imageLinks
            , TextLink navigationLink
            , int displayOrderIndex
            , StatusHighlight kpiStatus)
        {
            Header = header;
            KpiTextMain = mainText;
            KpiTextSecondary = secondaryText;
            ImageLinks = imageLinks;
            NavigationLink = navigationLink;
            DisplayOrderIndex = displayOrderIndex;
            KpiStatus = kpiStatus;
            // As in the default constructor, KpiStatusName is computed only at construction.
            // Assigning KpiStatus later through its setter leaves KpiStatusName holding the old
            // text until it is set too.
            KpiStatusName = KpiStatus.ToString();
        }

        #endregion

        [DataMember(Name = "Header")]
        public string Header { get; set; } 

        [DataMember(Name = "KpiTextMain")]
        public string KpiTextMain { get; set; } 

        [DataMember(Name = "KpiTextSecondary")]
        public string KpiTextSecondary { get; set; }

        [DataMember(Name = "ImageLinks")]
        public List<ImageLink> ImageLinks { get; set; } 

        [DataMember(Name = "NavigationLink")]
        public TextLink NavigationLink { get; set; } 

        /// <summary>
        /// Stored as given. This class does not sort tiles by it.
        /// </summary>
        [DataMember(Name = "DisplayOrderIndex")]
        public int DisplayOrderIndex { get; set; } 

        /// <summary>
        /// KpiStatus and KpiStatusName are both serialized, so the enum and its text name travel
        /// side by side.
        /// </summary>
        [DataMember(Name = "KpiStatus")]
        public StatusHighlight KpiStatus { get; set; } 

        [DataMember(Name = "KpiStatusName")]
        public string KpiStatusName { get; set; } 
    }
    #endregion

    #region DashboardMenuItem
    /// <summary>
    /// Menu entry that can nest: Children holds further DashboardMenuItem objects, forming a tree
    /// of any depth.
    /// </summary>
    [DataContract(Name = "DashboardMenuItem")]
    public class DashboardMenuItem
    {
        #region Constructors
        /// <summary>
        /// Children starts as an empty list, so a leaf built this way has an empty Children rather
        /// than null.
        /// </summary>
        public DashboardMenuItem()
        {
            Name = string.Empty;
            Icon = string.Empty;
            Controller = string.Empty;
            Action = string.Empty;
            ToolTip = string.Empty;
            Children = new System.Collections.Generic.List<DashboardMenuItem>();
        }

        /// <summary>
        /// Stores children by reference. Passing null leaves Children null, which differs from the
        /// default constructor.
        /// </summary>
        public DashboardMenuItem(string name, string icon, string controller, string action, string toolTip, System.Collections.Generic.List<DashboardMenuItem> children)
        {
            Name = name;
            Icon = icon;
            Controller = controller;
            Action = action;
            ToolTip = toolTip;
            Children = children;
        }
        #endregion
        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "Icon")]
        public string Icon { get; set; }

        [DataMember(Name = "Controller")]
        public string Controller { get; set; }

        [DataMember(Name = "Action")]
        public string Action { get; set; }

        [DataMember(Name = "ToolTip")]
        public string ToolTip { get; set; }

        [DataMember(Name = "Children")]
        public System.Collections.Generic.List<DashboardMenuItem> Children { get; set; }
    }
    #endregion

    #region ImageLink
    /// <summary>
    /// Adds alt text and an image name to the Url, TargetMode and Tooltip inherited from Link.
    /// </summary>
    [DataContract(Name = "ImageLink")]
    public class ImageLink : Link
    {
        [DataMember(Name = "AltText")]
        public string AltText { get; set; } = string.Empty;

        /// <summary>
        /// The implicit Link() call runs first and sets TargetMode to "_self" and the other Link
        /// strings to empty. This body then empties AltText and ImageName.
        /// </summary>
        public ImageLink()
        {
            AltText = string.Empty;
            ImageName = string.Empty;
        }

        /// <summary>
        /// The three link arguments go to the Link constructor, then the two image fields are set.
        /// Null arguments are stored as null.
        /// </summary>
        public ImageLink(string url, string targetMode, string tooltip, string altText, string imageName) :
            base(url, targetMode, tooltip)
        {
            AltText = altText;
            ImageName = imageName;
        }

        /// <summary>
        /// ImageName has no initializer, so only the constructors give it a value.
        /// </summary>
        [DataMember(Name = "ImageName")]
        public string ImageName { get; set; }
    }
    #endregion

    #region Country
    /// <summary>
    /// Country id and name pair, defaulting to 0 and an empty name.
    /// </summary>
    [DataContract(Name = "Country")]
    public class Country
    {
        #region Constructors
        public Country()
        {
            CountryId = 0;
            CountryName = string.Empty;
        }

        public Country(int countryId, string countryName)
        {
            CountryId = countryId;
            CountryName = countryName;
        }

        #endregion

        [DataMember(Name = "CountryId")]
        public int CountryId { get; set; }

        [DataMember(Name = "CountryName")]
        public string CountryName { get; set; }
    }
    #endregion

    #region Link

    #region Link
    /// <summary>
    /// Base class for ImageLink. TargetMode holds an HTML link target, where "_self" opens the link
    /// in the same frame.
    /// </summary>
    [DataContract(Name = "Link")]
    public class Link
    {
        #region Constructors
        /// <summary>
        /// Sets the same values as the property initializers. Initializers run before any
        /// constructor body, so both constructors start from these defaults.
        /// </summary>
        public Link()
        {
            Url = string.Empty;
            TargetMode = "_self";
            Tooltip = string.Empty;
        }

        /// <summary>
        /// Overwrites the initializer defaults with the arguments, including null or empty ones. A
        /// caller that wants "_self" must pass it explicitly.
        /// </summary>
        public Link(string url, string targetMode, string tooltip)
        {
            Url = url;
            TargetMode = targetMode;
            Tooltip = tooltip;
        }
        #endregion

        [DataMember(Name = "Url")]
        public string Url { get; set; } = string.Empty;

        [DataMember(Name = "TargetMode")]
        public string TargetMode { get; set; } = "_self";

        [DataMember(Name = "Tooltip")]
        public string Tooltip { get; set; } = string.Empty;
    }
    #endregion

    #endregion

    #region LoginDetail

    #region LoginDetail
    /// <summary>
    /// Describes the signed-in web user: ids, logon type, client brand and group, user name, client
    /// type and granted permissions.
    /// </summary>
    [DataContract(Name = "LoginDetail")]
    public class LoginDetail
    {
        #region Constructors
        /// <summary>
        /// WebUserId 0 makes IsValid false until a real id is assigned. LogonTypeId starts at NA.
        /// </summary>
        public LoginDetail()
        {
            WebUserId = 0;
            LogonTypeId = LogonTypeId.NA;
            ClientBrandId = 0;
            ClientCompanyGroupId = 0;
            WebUsername = string.Empty;
        }

        public LoginDetail(int webUserId, LogonTypeId logonTypeId, int clientBrandId, int clientCompanyGroupId, string webUsername)
        {
            WebUserId = webUserId;
            LogonTypeId = logonTypeId;
            ClientBrandId = clientBrandId;
            ClientCompanyGroupId = clientCompanyGroupId;
            WebUsername = webUsername;
        }
        #endregion

        [DataMember(Name = "WebUserId")]
        public int WebUserId { get; set; }

        [DataMember(Name = "LogonTypeId")]
        public LogonTypeId LogonTypeId { get; set; }

        [DataMember(Name = "ClientBrandId")]
        public int ClientBrandId { get; set; }

        [DataMember(Name = "ClientCompanyGroupId")]
        public int ClientCompanyGroupId { get; set; }

        [DataMember(Name = "WebUsername")]
        public string WebUsername { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it keeps its type's default value unless assigned
        /// later.
        /// </summary>
        [DataMember(Name = "ClientTypeId")]
        public ClientTypeId ClientTypeId { get; set; }

        /// <summary>
        /// The initializer makes this an empty list, which Allowed relies on. If it is set to null,
        /// Allowed throws a NullReferenceException.
        /// </summary>
        [DataMember(Name = "LoginPermissions")]
        public List<LoginPermission> LoginPermissions { get; set; } = new List<LoginPermission>();

        /// <summary>
        /// Has no DataMember attribute, so it is not part of the data contract and is left out when
        /// the object is serialized through it.
        /// </summary>
        public bool LivePlayersOnly { get; set; } = false;

        /// <summary>
        /// True only for a positive WebUserId. For example, 42 is valid, while 0 (the default) and
        /// any negative id are not. It is computed on each read and is not serialized.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (WebUserId > 0);
            }
        }

        /// <summary>
        /// Searches LoginPermissions linearly using the default equality for LoginPermission.
        /// Duplicate entries do no harm, and an empty list denies every permission.
        /// </summary>
        public bool Allowed(LoginPermission loginPermission)
        {
            return LoginPermissions.Contains(loginPermission);
        }
    }
    #endregion

    #endregion

    #region MediaLibraryFile
    #region MediaLibraryFileTypeBase
    /// <summary>
    /// Base file type: an id and a display name, defaulting to Unknown and empty.
    /// </summary>
    [DataContract(Name = "MediaLibraryFileTypeBase")]
    public class MediaLibraryFileTypeBase
    {
        public MediaLibraryFileTypeBase()
        {
            Id = MediaLibraryFileTypeId.Unknown;
            Name = string.Empty;
        }

        public MediaLibraryFileTypeBase(MediaLibraryFileTypeId mediaLibraryFileTypeId, string name)
        {
            Id = mediaLibraryFileTypeId;
            Name = name;
        }


        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember(Name = "Id")]
        public MediaLibraryFileTypeId Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name")]
        public string Name { get; set; }
    }
    #endregion

    #region MediaLibraryFileType
    /// <summary>
    /// Adds an extension, a storage location, audio and video flags and a media type to the base id
    /// and name.
    /// </summary>
    [DataContract(Name = "MediaLibraryFileType")]
    public class MediaLibraryFileType : MediaLibraryFileTypeBase
    {
        /// <summary>
        /// The base default runs first (Id Unknown, Name empty). These defaults then mark no audio,
        /// no video and an Unknown media type.
        /// </summary>
        public MediaLibraryFileType()
        {
            Extension = string.Empty;
            Location = string.Empty;
            HasAudio = false;
            HasVideo = false;
            MediaType = MediaLibraryMediaType.Unknown;
        }

        /// <summary>
        /// Does not chain to the base two-argument constructor. The base default runs implicitly,
        /// and Id and Name are then overwritten here with the arguments.
        /// </summary>
        public MediaLibraryFileType(MediaLibraryFileTypeId mediaLibraryFileTypeId, string name, string extension, string location, bool hasAudio, bool hasVideo, MediaLibraryMediaType mediaLibraryMediaType)
        {
            Id = mediaLibraryFileTypeId;
            Name = name;
            Extension = extension;
            Location = location;
            HasAudio = hasAudio;
            HasVideo = hasVideo;
            MediaType = mediaLibraryMediaType;
        }


        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <value>The extension.</value>
        [DataMember(Name = "Extension")]
        public string Extension { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        [DataMember(Name = "Location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the has audio.
        /// </summary>
        /// <value>The has audio.</value>
        [DataMember(Name = "HasAudio")]
        public bool HasAudio { get; set; }

        /// <summary>
        /// Gets or sets the has video.
        /// </summary>
        /// <value>The has video.</value>
        [DataMember(Name = "HasVideo")]
        public bool HasVideo { get; set; }

        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        /// <value>The type of the media.</value>
        [DataMember(Name = "MediaType")]
        public MediaLibraryMediaType MediaType { get; set; }
    }
    #endregion


    #endregion

    #region SignageMediaItemDetail

    #region SignageMediaItem
    /// <summary>
    /// SignageMediaItem extended with the list of schedules that refer to the item.
    /// </summary>
    [DataContract(Name = "SignageMediaItemDetail")]
    public class SignageMediaItemDetail : SignageMediaItem
    {
        #region Constructors
        /// <summary>
        /// The implicit base default constructor supplies the media item defaults. This body only
        /// adds an empty Schedules list.
        /// </summary>
        public SignageMediaItemDetail()
        {
            Schedules = new System.Collections.Generic.List<SignageSchedule>();
        }

        /// <summary>
        /// Every argument except the last is forwarded unchanged, in the same order, to the
        /// SignageMediaItem constructor. Only schedules is stored here.
        /// </summary>
        public SignageMediaItemDetail(int id, string title, string fileName, int duration, DateTime startDate, DateTime endDate, int width, int height, OrientationId orientationId, string orientationName, MediaStatusId status, string statusName, string lastEncoderMessage, MediaLibraryFileType fileType, int fileSize, DateTime createdDate, string active, DateTime timeFrom, DateTime timeTo, string websiteUrl, string thumbnail, AspectRatio aspectRatio, string json, string jsonFileName, System.Collections.Generic.List<SignageSchedule> schedules)
            : base(id, title, fileName, duration, startDate, endDate, width, height, orientationId, orientationName, status, statusName, lastEncoderMessage, fileType, fileSize, createdDate, active, timeFrom, timeTo, websiteUrl, thumbnail, aspectRatio, json, jsonFileName)
        {
            Schedules = schedules;
        }
        #endregion

        [DataMember(Name = "Schedules")]
        public System.Collections.Generic.List<SignageSchedule> Schedules { get; set; }
    }
    #endregion

    #endregion


    #region MapPlot
    /// <summary>
    /// Map view data: a list of GPS points, a zoom level and a center point.
    /// </summary>
    [DataContract(Name = "MapPlot")]
    public class MapPlot
    {
        #region Constructors
        /// <summary>
        /// MapLocations and CenterPoint start null, so a map built this way has no points and no
        /// center until they are filled.
        /// </summary>
        public MapPlot()
        {
            MapLocations = null;
            ZoomLevel = 0;
            CenterPoint = null;
        }

        /// <summary>
        /// Stores the list and the center by reference, without checking that the center lies among
        /// the locations.
        /// </summary>
        public MapPlot(List<GpsLocation> mapLocations, int zoomLevel, GpsLocation centerPoint)
        {
            MapLocations = mapLocations;
            ZoomLevel = zoomLevel;
            CenterPoint = centerPoint;
        }
        #endregion


        [DataMember(Name = "MapLocations")]
        public List<GpsLocation> MapLocations { get; set; }

        [DataMember(Name = "ZoomLevel")]
        public int ZoomLevel { get; set; } = 5;

        [DataMember(Name = "CenterPoint")]
        public GpsLocation CenterPoint { get; set; }
    }
    #endregion


    #region Dashboard KPI Summary
    /// <summary>
    /// Bundles the KPI tiles with the estate map for one dashboard response.
    /// </summary>
    [DataContract(Name = "DashboardKpiSummary")]
    public class DashboardKpiSummary
    {
        #region Constructors
        /// <summary>
        /// Both members start null, not empty. Callers must set them or handle null before
        /// rendering.
        /// </summary>
        public DashboardKpiSummary()
        {
            DashboardKpis = null;
            EstateMap = null;
        }

        /// <summary>
        /// Stores both arguments by reference, as given.
        /// </summary>
        public DashboardKpiSummary(List<DashboardKpi> dashboardKpis, MapPlot estateMap)
        {
            DashboardKpis = dashboardKpis;
            EstateMap = estateMap;
        }
        #endregion

        [DataMember(Name = "DashboardKpis")]
        public List<DashboardKpi> DashboardKpis { get; set; }

        [DataMember(Name = "EstateMap")]
        public MapPlot EstateMap { get; set; }
    }
    #endregion
}
