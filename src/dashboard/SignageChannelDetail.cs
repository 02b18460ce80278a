/*
 * Adds a list of SignageSchedule entries to SignageChannel and forwards all other values to the
 * SignageChannel constructor.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "SignageChannelDetail")]
    public class SignageChannelDetail : SignageChannel
    {
        /// <summary>
        /// Repeats the SignageChannel defaults but spells them out, with the orientation name
        /// "Unknown" instead of empty text and a new status holding an empty details list and a
        /// default overall entry; the schedules start as an empty list.
        /// </summary>
        public SignageChannelDetail()
            :   base(0, string.Empty, 0, 0, string.Empty, string.Empty,
                     OrientationId.Unknown, "Unknown", new SignageStatus { Details = new List<SignageStatusDetail>(),
                                                                           Overall = new SignageStatusDetail() },
                     string.Empty, false)
        {
            this.Schedules = new List<SignageSchedule>();
        }

        /// <summary>
        /// The schedules argument sits between orientationName and status, which differs from the
        /// SignageChannel parameter order, and the list is kept by reference.
        /// </summary>
        public SignageChannelDetail(int id, string siteProjectId, int channelGroupId, int channelNo, 
                              string channelName, string siteName, OrientationId orientation, 
                              string orientationName, List<SignageSchedule> schedules, SignageStatus status, 
                              string playerStatus, bool isOnline)
            :   base(id, siteProjectId, channelGroupId, channelNo, channelName, siteName,
                     orientation, orientationName, status, playerStatus, isOnline)
        {
            Schedules = schedules;
        }

        [DataMember(Name = "Schedules")]
        public List<SignageSchedule> Schedules
        {
            get;
            set;
        }
    }
}
