/*
 * Carries a channel record for serialization by extending the dashboard Channel with a site
 * channel name, group names, an advert schedule set id and name, and an icon id. The parameterless
 * constructor sets every one of these to zero or an empty string. It does the same for the five
 * values the other constructor passes to the base. The full constructor forwards its first five
 * arguments to the base constructor and assigns the remaining six here.
 */
using System.Runtime.Serialization;
namespace com.torrino.advertising {
    #region DATACONTRACT MODELS

        [DataContract( Name = "SubscriptionCalculationChannel" )]
		public class SubscriptionCalculationChannel : com.torrino.dashboard.Channel
        {
            public SubscriptionCalculationChannel() : base()
            {
                // Inherited members are reset here too, so an instance made in code starts with no
                // null strings. Data contract deserialization skips constructors, so entries
                // absent from the data still come back null.
                Id = 0;
                SiteProjectId = string.Empty;
                ChannelGroupId = 0;
                ChannelNo = 0;
                Name = string.Empty;
                SiteChannelName = string.Empty;
                ChannelGroupName = string.Empty;
                NewChannelGroupName = string.Empty;
                AdvertScheduleSetId = 0;
                AdvertScheduleSet = string.Empty;
                IconId = 0;
            }

            public SubscriptionCalculationChannel(int id, string siteProjectId, int channelGroupId, int channelNo, string name, string siteChannelName, string channelGroupName, string newChannelGroupName, int advertScheduleSetId, string advertScheduleSet, int iconId)
                : base( id, siteProjectId, channelGroupId, channelNo, name )
            {
                SiteChannelName = siteChannelName;
                ChannelGroupName = channelGroupName;
                NewChannelGroupName = newChannelGroupName;
                AdvertScheduleSetId = advertScheduleSetId;
                AdvertScheduleSet = advertScheduleSet;
                IconId = iconId;
            }

            [DataMember(Name = "SiteChannelName")]
            public string SiteChannelName { get; set; }

             [DataMember(Name = "ChannelGroup")]
            public string ChannelGroupName { get; set; }

            [DataMember(Name = "NewChannelGroup")]
            public string NewChannelGroupName { get; set; }

			[DataMember (Name = "AdvertScheduleSetId")]
			public int AdvertScheduleSetId { get; set; }

			[DataMember (Name = "AdvertScheduleSet")]
			public string AdvertScheduleSet { get; set; }

			[DataMember (Name = "IconId")]
			public int IconId { get; set; }
        }
    #endregion
}
