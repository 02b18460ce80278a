/*
 * Pairs a signage schedule Id with a list of SignageScheduleMediaItemOrder entries, each holding a
 * schedule media item Id and an OrderIndex, which gives a compact form of item order for that
 * schedule.
 */
using com.torrino.common;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace com.torrino.dashboard
{
    [DataContract(Name = "SignageScheduleMediaItemsOrdering")]
    public class SignageScheduleMediaItemsOrdering
    {
        #region Constructor
        public SignageScheduleMediaItemsOrdering()
        {
            ScheduleId = 0;
            ScheduleMediaItems = new List<SignageScheduleMediaItemOrder>();
        }

        public SignageScheduleMediaItemsOrdering(int scheduleId, List<SignageScheduleMediaItemOrder> scheduleMediaItems)
        {
            ScheduleId = scheduleId;
            // The list reference is stored as given, and nothing here checks that its Ids belong
            // to ScheduleId or that its OrderIndex values are unique.
            ScheduleMediaItems = scheduleMediaItems;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of an ScheduleId
        /// a Schedule Id
        /// </summary>
        [DataMember(Name = "ScheduleId")]
        public int ScheduleId { set; get; }

        [DataMember(Name = "ScheduleMediaItems")]
        public List<SignageScheduleMediaItemOrder> ScheduleMediaItems { set; get; }
        #endregion
    }
}
