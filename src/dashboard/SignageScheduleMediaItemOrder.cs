using com.torrino.common;
using System.Runtime.Serialization;


namespace com.torrino.dashboard
{
    /// <summary>
    /// Id and new position pair used when reordering items within a schedule.
    /// </summary>
    [DataContract(Name = "SignageScheduleMediaItemOrder")]
    public class SignageScheduleMediaItemOrder
    {
        #region Constructor
        public SignageScheduleMediaItemOrder()
        {
            Id = 0;
            OrderIndex = 0;
        }

        public SignageScheduleMediaItemOrder(int id, int orderIndex)
        {
            Id = id;
            OrderIndex = orderIndex;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of an Id
        /// a Schedule Media Item Id
        /// </summary>
        [DataMember(Name = "Id")]
        public int Id { set; get; }

        /// <summary>
        /// Description of an OrderIndex
        /// a playlist order index
        /// </summary>
        [DataMember(Name = "OrderIndex")]
        public int OrderIndex { set; get; }
        #endregion
    }
}
