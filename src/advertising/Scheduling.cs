/*
 * Holds the data contracts for advertising scheduling: a channel group extended with
 * subscription-calculation results, an advertising request, its detailed form with generation
 * settings and messages, and the message record itself. No method computes anything. Each class
 * has a parameterless constructor that sets neutral values (zeros, empty strings, NotApplicable or
 * Unknown enum members, MODEL.DefaultDateTime), plus fuller constructors that store the given
 * arguments unchecked. AdvertisingRequestDetail inherits AdvertisingRequest and adds a list of
 * advert group ids, one AdvertisingRequestGenerationSettings and a list of AdvertisingMessage, so
 * one detail object carries the whole request. The DataMember Name values, not the property names,
 * fix the serialized field names. DataContractSerializer does not run constructors, so an instance
 * it builds leaves absent members at CLR defaults (null, 0, false) rather than the values set
 * below.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using com.torrino.common;
using com.torrino.dashboard;

namespace com.torrino.advertising
{
    #region Channel Group Creation

    /// <summary>
    /// A ChannelGroup plus the outcome of a subscription calculation: the subscriber count, the new
    /// group it maps to, the schedule set, a status and a distribution request id.
    /// </summary>
    [DataContract(Name = "SubscriptionCalculationChannelGroup")]
    public class SubscriptionCalculationChannelGroup : ChannelGroup
    {
        /// <summary>
        /// This chains to ChannelGroup's parameterless constructor, so the base values it sets here
        /// overwrite whatever that constructor assigned.
        /// </summary>
        public SubscriptionCalculationChannelGroup()
        {
            Id = 0;
            Name = string.Empty;
            ClientProjectId = string.Empty;
            TransmissionTypeId = 0;

            //...extended properies, so set the necessary defaults...
            IconId = 0;
            Subscribers = 0;
            NewChannelGroupId = 0;
            NewChannelGroupName = string.Empty;
            AdvertScheduleSetId = 0;
            AdvertScheduleSet = string.Empty;
            // NoActionTaken is the starting status, so a group that the calculation never touched
            // can be told apart from one it processed.
            StatusId = SubscriptionCalculationStatusId.NoActionTaken;
            IncludesChannelGroups = string.Empty;
            DistributionRequestId = 0;
        }

        /// <summary>
        /// Passes the four identity values to ChannelGroup and takes the icon and subscriber count.
        /// The result fields get the same neutral values as the parameterless constructor, ready
        /// for the calculation to fill in.
        /// </summary>
        public SubscriptionCalculationChannelGroup(int id, string name, string clientProjectId, int transmissionTypeId, int iconId, int subscribers)
            : base(id, name, clientProjectId, transmissionTypeId)
        {
            //...extended properies, so set the necessary defaults...
            IconId = iconId;
            Subscribers = subscribers;
            NewChannelGroupId = 0;
            NewChannelGroupName = string.Empty;
            AdvertScheduleSetId = 0;
            AdvertScheduleSet = string.Empty;
            StatusId = SubscriptionCalculationStatusId.NoActionTaken;
            IncludesChannelGroups = string.Empty;
            DistributionRequestId = 0;
        }

        /// <summary>
        /// Rebuilds a fully calculated group, for example from stored data. Every argument is
        /// stored as given, with no range or null checks, so a null name or a negative count passes
        /// straight through.
        /// </summary>
        public SubscriptionCalculationChannelGroup(int id, string name, string clientProjectId, int transmissionTypeId, int iconId, int subscribers, int newChannelGroupId, string newChannelGroupName, int advertScheduleSetId, string advertScheduleSet, SubscriptionCalculationStatusId statusId, string includesChannelGroups, int distributionRequestId)
            : base(id, name, clientProjectId, transmissionTypeId)
        {
            IconId = iconId;
            Subscribers = subscribers;
            NewChannelGroupId = newChannelGroupId;
            NewChannelGroupName = newChannelGroupName;
            AdvertScheduleSetId = advertScheduleSetId;
            AdvertScheduleSet = advertScheduleSet;
            StatusId = statusId;
            IncludesChannelGroups = includesChannelGroups;
            DistributionRequestId = distributionRequestId;
        }

        [DataMember(Name = "IconId")]
        public int IconId { get; set; }

        [DataMember(Name = "Subscribers")]
        public int Subscribers { get; set; }

        [DataMember(Name = "NewChannelGroupId")]
        public int NewChannelGroupId { get; set; }

        /// <summary>
        /// The wire name is "NewChannelGroup", not the property name, so any payload or consumer
        /// must use that key.
        /// </summary>
        [DataMember(Name = "NewChannelGroup")]
        public string NewChannelGroupName { get; set; }

        [DataMember(Name = "AdvertScheduleSetId")]
        public int AdvertScheduleSetId { get; set; }

        /// <summary>
        /// The schedule set is held as both an id and a string, and nothing here keeps the two
        /// consistent; whoever sets one must set the other.
        /// </summary>
        [DataMember(Name = "AdvertScheduleSet")]
        public string AdvertScheduleSet { get; set; }

        [DataMember(Name = "StatusId")]
        public SubscriptionCalculationStatusId StatusId { get; set; }

        /// <summary>
        /// A single string rather than a collection; this class sets no format for it, and the
        /// parameterless default is empty.
        /// </summary>
        [DataMember(Name = "IncludesChannelGroups")]
        public string IncludesChannelGroups { get; set; }

        [DataMember(Name = "DistributionRequestId")]
        public int DistributionRequestId { get; set; }
    }

    #endregion

    #region Player Advertising Scheduling

    /// <summary>
    /// One request to generate player advertising schedules, carrying its status, type, priority,
    /// requester ids, dates and retry count.
    /// </summary>
    [DataContract(Name = "AdvertisingRequest")]
    public class AdvertisingRequest
    {
        /// <summary>
        /// Status starts as Unknown, while type and priority start as NotApplicable. Code that
        /// tests for an unset request must check the member that each field actually uses.
        /// </summary>
        public AdvertisingRequest()
        {
            Id = 0;
            StatusId = AdvertisingRequestStatusId.Unknown;
            TypeId = AdvertisingRequestTypeId.NotApplicable;
            PriorityId = AdvertisingRequestPriorityId.NotApplicable;
            Name = string.Empty;
            SubscribersUsingAdvertGroupId = 0;
            SubscribersUsingChannelId = 0;
            RequestedBy = 0;
            RequestedByWebUser = 0;
            // MODEL.DefaultDateTime stands for "not set" on both dates instead of a nullable
            // DateTime, so comparisons must be made against that value.
            DateRequired = MODEL.DefaultDateTime;
            DateProcessed = MODEL.DefaultDateTime;
            Attempts = 0;
        }

        /// <summary>
        /// Assigns every field from its argument without validation; the dates are stored as given,
        /// including MODEL.DefaultDateTime.
        /// </summary>
        public AdvertisingRequest(int id, AdvertisingRequestStatusId statusId, AdvertisingRequestTypeId advertisingRequestTypeId, AdvertisingRequestPriorityId priorityId, string advertisingRequestName, int subscribersUsingAdvertGroupId, int subscribersUsingChannelId, int requestedBy, int requestedByWebUser, DateTime dateRequired, DateTime dateProcessed, int attempts)
        {
            Id = id;
            StatusId = statusId;
            TypeId = advertisingRequestTypeId;
            PriorityId = priorityId;
            Name = advertisingRequestName;
            SubscribersUsingAdvertGroupId = subscribersUsingAdvertGroupId;
            SubscribersUsingChannelId = subscribersUsingChannelId;
            RequestedBy = requestedBy;
            RequestedByWebUser = requestedByWebUser;
            DateRequired = dateRequired;
            DateProcessed = dateProcessed;
            Attempts = attempts;
        }

        [DataMember(Name = "Id")]
        public int Id { get; set; }

        [DataMember(Name = "StatusId")]
        public AdvertisingRequestStatusId StatusId { get; set; }

        [DataMember(Name = "TypeId")]
        public AdvertisingRequestTypeId TypeId { get; set; }

        [DataMember(Name = "PriorityId")]
        public AdvertisingRequestPriorityId PriorityId { get; set; }

        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "SubscribersUsingAdvertGroupId")]
        public int SubscribersUsingAdvertGroupId { get; set; }

        [DataMember(Name = "SubscribersUsingChannelId")]
        public int SubscribersUsingChannelId { get; set; }

        [DataMember(Name = "RequestedBy")]
        public int RequestedBy { get; set; }

        [DataMember(Name = "RequestedByWebUser")]
        public int RequestedByWebUser { get; set; }

        [DataMember(Name = "DateRequired")]
        public DateTime DateRequired { get; set; }

        [DataMember(Name = "DateProcessed")]
        public DateTime DateProcessed { get; set; }

        /// <summary>
        /// A plain counter with no limit here; any retry cap must be applied by the code that
        /// increments it.
        /// </summary>
        [DataMember(Name = "Attempts")]
        public int Attempts { get; set; }
    }

    /// <summary>
    /// Extends a request with the advert group ids it covers, the settings used to generate
    /// schedules, and the messages produced while processing.
    /// </summary>
    [DataContract(Name = "AdvertisingRequestDetail")]
    public class AdvertisingRequestDetail : AdvertisingRequest
    {
        /// <summary>
        /// The base parameterless constructor runs first and already sets these fields to the same
        /// values. The two subscriber ids are not repeated here and keep the 0 the base assigned.
        /// </summary>
        public AdvertisingRequestDetail()
        {
            Id = 0;
            StatusId = AdvertisingRequestStatusId.Unknown;
            TypeId = AdvertisingRequestTypeId.NotApplicable;
            PriorityId = AdvertisingRequestPriorityId.NotApplicable;
            Name = string.Empty;
            RequestedBy = 0;
            RequestedByWebUser = 0;
            DateRequired = MODEL.DefaultDateTime;
            DateProcessed = MODEL.DefaultDateTime;
            Attempts = 0;

            //...extended properties...
            AdvertGroups = new List<int>();
            // Creating empty lists and a settings object means callers can add items or read
            // settings without null checks. Note that these settings come from the parameterless
            // constructor, so they have zeros and falses, not the working defaults.
            GenerationSettings = new AdvertisingRequestGenerationSettings();
            Messages = new List<AdvertisingMessage>();
        }

        public AdvertisingRequestDetail(int id, AdvertisingRequestStatusId statusId, AdvertisingRequestTypeId typeId, AdvertisingRequestPriorityId priorityId, string advertisingRequestName, int subscribersUsingAdvertGroupId, int subscribersUsingChannelId, int requestedBy, int requestedByWebUser, DateTime dateRequired, DateTime dateProcessed, int attempts, List<int> advertGroups, AdvertisingRequestGenerationSettings generationSettings, List<AdvertisingMessage> messages)
            : base(id, statusId, typeId, priorityId, advertisingRequestName, subscribersUsingAdvertGroupId, subscribersUsingChannelId, requestedBy, requestedByWebUser, dateRequired, dateProcessed, attempts)
        {
            // The lists and the settings object are stored by reference, not copied. A caller that
            // later changes its list changes this request, and a null argument leaves the property
            // null.
            AdvertGroups = advertGroups;
            GenerationSettings = generationSettings;
            Messages = messages;
        }

        [DataMember(Name = "AdvertGroups")]
        public List<int> AdvertGroups { get; set; }  
                
        [DataMember(Name = "GenerationSettings")]
        public AdvertisingRequestGenerationSettings GenerationSettings { get; set; }

        [DataMember(Name = "Messages")]
        public List<AdvertisingMessage> Messages { get; set; }

    }

    /// <summary>
    /// The options that control one schedule generation run: identity and category, randomisation
    /// switches, timing limits, generation horizons, bulk-copy use, distribution-request handling,
    /// and channel-group merging.
    /// </summary>
    [DataContract(Name = "AdvertisingRequestGenerationSettings")]
    public class AdvertisingRequestGenerationSettings
    {
        /// <summary>
        /// Every numeric option is 0 and every switch is false here, except AdvertGroupType
        /// (Advert) and MaintainSingleChannelSubscriptions (true). This is a different baseline
        /// from the six-argument constructor.
        /// </summary>
        public AdvertisingRequestGenerationSettings()
        {
            AdvertisingRequestId = 0;
            CustomerId = string.Empty;
            AdvertPrefix = string.Empty;
            AdvertisingCategory = AdvertisingCategoryId.NotApplicable;
            AdvertGroupType = AdvertGroupTypeId.Advert;
            PlaylistOption = PlaylistOptionId.NotApplicable;
            PlayerToRandomisePlaylist = false;
            RandomiseHourlyRotationPlayOrder = false;
            RandomiseAdSlotSequence = false;
            MinimumTimeBetweenSlotsInSeconds = 0;
            AdvertDurationLimitInSeconds = 0;
            PrayerTimeslotIshaOffsetInMinutes = 0;
            NumberOfDaysToGenerateSchedules = 0;
            NumberOfDaysToGeneratePrayerTimes = 0;
            TagLengthForChannelGroupName = 0;
            ChannelSubscriptionMaintainNaming = false;
            UseBulkCopy = false;
            BulkCopyBatchSize = 0;
            SendDistributionRequests = false;
            AssignDistributionRequestsToUserId = 0;
            MergeChannelGroups = false;
            MaintainSingleChannelSubscriptions = true;
        }

        /// <summary>
        /// Takes the identity and category values and applies working defaults for everything else.
        /// </summary>
        public AdvertisingRequestGenerationSettings(int advertisingRequestId, string customerId, string advertPrefix, AdvertisingCategoryId advertisingCategory, AdvertGroupTypeId advertGroupType, PlaylistOptionId playlistOption)
        {
            AdvertisingRequestId = advertisingRequestId;
            CustomerId = customerId;
            AdvertPrefix = advertPrefix;
            AdvertisingCategory = advertisingCategory;
            AdvertGroupType = advertGroupType;
            PlaylistOption = playlistOption;

            //...set the defaults...
            PlayerToRandomisePlaylist = false;
            RandomiseHourlyRotationPlayOrder = false;
            // Unlike the parameterless constructor, this one turns slot-sequence randomisation on
            // and sets non-zero limits. For example, MinimumTimeBetweenSlotsInSeconds is 5 here
            // but 0 from new().
            RandomiseAdSlotSequence = true;
            MinimumTimeBetweenSlotsInSeconds = 5;
            AdvertDurationLimitInSeconds = 3;
            PrayerTimeslotIshaOffsetInMinutes = 0;
            // Sets horizons of 30 days of schedules and 365 days of prayer times, against 0 for
            // both from the parameterless constructor.
            NumberOfDaysToGenerateSchedules = 30;
            NumberOfDaysToGeneratePrayerTimes = 365;
            TagLengthForChannelGroupName = 5;
            ChannelSubscriptionMaintainNaming = true;
            // Bulk copy is on here with batches of 10000 rows, whereas the parameterless
            // constructor leaves it off with a batch size of 0.
            UseBulkCopy = true;
            BulkCopyBatchSize = 10000;
            SendDistributionRequests = true;
            // Distribution requests are sent and assigned to user id 70 by default. Anything built
            // through new() instead sends none and assigns to 0.
            AssignDistributionRequestsToUserId = 70;
            MergeChannelGroups = false;
            MaintainSingleChannelSubscriptions = true;
        }

        /// <summary>
        /// Sets every option explicitly and stores each value as passed; nothing checks for
        /// negative seconds, days or batch sizes.
        /// </summary>
        public AdvertisingRequestGenerationSettings(int advertisingRequestId, string customerId, string advertPrefix, AdvertisingCategoryId advertisingCategory, AdvertGroupTypeId advertGroupType, PlaylistOptionId playlistOption, bool playerToRandomisePlaylist, bool randomiseHourlyRotationPlayOrder, bool randomiseAdSlotSequence, int minimumTimeBetweenSlotsInSeconds, int advertDurationLimitInSeconds, int prayerTimeslotIshaOffsetInMinutes, int numberOfDaysToGenerateSchedules, int numberOfDaysToGeneratePrayerTimes, int tagLengthForChannelGroupName, bool channelSubscriptionMaintainNaming, bool useBulkCopy, int bulkCopyBatchSize, bool sendDistributionRequests, int assignDistributionRequestsToUserId, bool mergeChannelGroups, bool maintainSingleChannelSubscriptions)
        {
            AdvertisingRequestId = advertisingRequestId;
            CustomerId = customerId;
            AdvertPrefix = advertPrefix;
            AdvertisingCategory = advertisingCategory;
            AdvertGroupType = advertGroupType;
            PlaylistOption = playlistOption;
            PlayerToRandomisePlaylist = playerToRandomisePlaylist;
            RandomiseHourlyRotationPlayOrder = randomiseHourlyRotationPlayOrder;
            RandomiseAdSlotSequence = randomiseAdSlotSequence;
            MinimumTimeBetweenSlotsInSeconds = minimumTimeBetweenSlotsInSeconds;
            AdvertDurationLimitInSeconds = advertDurationLimitInSeconds;
            PrayerTimeslotIshaOffsetInMinutes = prayerTimeslotIshaOffsetInMinutes;
            NumberOfDaysToGenerateSchedules = numberOfDaysToGenerateSchedules;
            NumberOfDaysToGeneratePrayerTimes = numberOfDaysToGeneratePrayerTimes;
            TagLengthForChannelGroupName = tagLengthForChannelGroupName;
            ChannelSubscriptionMaintainNaming = channelSubscriptionMaintainNaming;
            UseBulkCopy = useBulkCopy;
            BulkCopyBatchSize = bulkCopyBatchSize;
            SendDistributionRequests = sendDistributionRequests;
            AssignDistributionRequestsToUserId = assignDistributionRequestsToUserId;
            MergeChannelGroups = mergeChannelGroups;
            MaintainSingleChannelSubscriptions = maintainSingleChannelSubscriptions;
        }

        [DataMember(Name = "AdvertisingRequestId")]
        public int AdvertisingRequestId { get; set; }

        [DataMember(Name = "CustomerId")]
        public string CustomerId { get; set; }

        [DataMember(Name = "AdvertPrefix")]
        public string AdvertPrefix { get; set; }

        [DataMember(Name = "AdvertisingCategory")]
        public AdvertisingCategoryId AdvertisingCategory { get; set; }

        [DataMember(Name = "AdvertGroupType")]
        public AdvertGroupTypeId AdvertGroupType { get; set; }

        [DataMember(Name = "PlaylistOption")]
        public PlaylistOptionId PlaylistOption { get; set; }

        [DataMember(Name = "PlayerToRandomisePlaylist")]
        public bool PlayerToRandomisePlaylist { get; set; }

        [DataMember(Name = "RandomiseHourlyRotationPlayOrder")]
        public bool RandomiseHourlyRotationPlayOrder { get; set; }

        [DataMember(Name = "RandomiseAdSlotSequence")]
        public bool RandomiseAdSlotSequence { get; set; }

        /// <summary>
        /// The time is in seconds, as the name states; the default is 5 through the six-argument
        /// constructor and 0 otherwise.
        /// </summary>
        [DataMember(Name = "MinimumTimeBetweenSlotsInSeconds")]
        public int MinimumTimeBetweenSlotsInSeconds { get; set; }

        [DataMember(Name = "AdvertDurationLimitInSeconds")]
        public int AdvertDurationLimitInSeconds { get; set; }

        /// <summary>
        /// This offset is in minutes, unlike the second-based slot and duration limits above; every
        /// constructor without an explicit value sets it to 0.
        /// </summary>
        [DataMember(Name = "PrayerTimeslotIshaOffsetInMinutes")]
        public int PrayerTimeslotIshaOffsetInMinutes { get; set; }

        [DataMember(Name = "NumberOfDaysToGenerateSchedules")]
        public int NumberOfDaysToGenerateSchedules { get; set; }

        [DataMember(Name = "NumberOfDaysToGeneratePrayerTimes")]
        public int NumberOfDaysToGeneratePrayerTimes { get; set; }

        /// <summary>
        /// This is a length for a tag taken from a channel-group name; the six-argument constructor
        /// sets it to 5, and its use lies outside these classes.
        /// </summary>
        [DataMember(Name = "TagLengthForChannelGroupName")]
        public int TagLengthForChannelGroupName { get; set; }

        [DataMember(Name = "ChannelSubscriptionMaintainNaming")]
        public bool ChannelSubscriptionMaintainNaming { get; set; }

        [DataMember(Name = "UseBulkCopy")]
        public bool UseBulkCopy { get; set; }

        [DataMember(Name = "BulkCopyBatchSize")]
        public int BulkCopyBatchSize { get; set; }

        [DataMember(Name = "SendDistributionRequests")]
        public bool SendDistributionRequests { get; set; }

        /// <summary>
        /// This is a user id, not a count, and it is read together with SendDistributionRequests.
        /// </summary>
        [DataMember(Name = "AssignDistributionRequestsToUserId")]
        public int AssignDistributionRequestsToUserId { get; set; }

        [DataMember(Name = "MergeChannelGroups")]
        public bool MergeChannelGroups { get; set; }

        /// <summary>
        /// This is the only switch that is true from both the parameterless and the six-argument
        /// constructors.
        /// </summary>
        [DataMember(Name = "MaintainSingleChannelSubscriptions")]
        public bool MaintainSingleChannelSubscriptions { get; set; }

    }

    /// <summary>
    /// One entry in a request's message list, holding a type, text, time and a frequency count.
    /// </summary>
    [DataContract(Name = "AdvertisingMessage")]
    public class AdvertisingMessage
    {
        public AdvertisingMessage()
        {
            Type = AdvertisingMessageTypeId.NotApplicable;
            Description = string.Empty;
            TimeStamp = MODEL.DefaultDateTime;
            Frequency = 0;
        }

        /// <summary>
        /// Only type and text are taken; TimeStamp stays at MODEL.DefaultDateTime and Frequency at
        /// 0, so a caller that needs a real time must set it afterwards.
        /// </summary>
        public AdvertisingMessage(AdvertisingMessageTypeId type, string description)
        {
            Type = type;
            Description = description;
            TimeStamp = MODEL.DefaultDateTime;
            Frequency = 0;
        }

        /// <summary>
        /// Stores all four values as given, with no check on the time or the count.
        /// </summary>
        public AdvertisingMessage(AdvertisingMessageTypeId type, string description, DateTime timeStamp, int frequency)
        {
            Type = type;
            Description = description;
            TimeStamp = timeStamp;
            Frequency = frequency;
        }

        [DataMember(Name = "Type")]
        public AdvertisingMessageTypeId Type { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        [DataMember(Name = "TimeStamp")]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// The serialized name is "Frequncy" exactly as written, which differs from the property
        /// name. Changing it changes the contract that any reader of these messages expects.
        /// </summary>
        [DataMember(Name = "Frequncy")]
        public int Frequency { get; set; }
    }

    #endregion

}
