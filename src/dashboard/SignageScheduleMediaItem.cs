using com.torrino.common;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    /// <summary>
    /// Links a media item into a schedule with its position, active flag and publish status.
    /// </summary>
    [DataContract(Name = "SignageScheduleMediaItem")]
    public class SignageScheduleMediaItem
    {
        #region Constructor
        /// <summary>
        /// Nested item and status are created so a fresh entry never holds null members.
        /// </summary>
        public SignageScheduleMediaItem()
        {
            Id = 0;
            ScheduleId = 0;
            MediaItem = new SignageMediaItem();
            OrderIndex = 0;
            Active = ActiveStatusId.Active;
            Status = new SignageStatus();
        }

        /// <summary>
        /// Keeps the given mediaItem and status as passed, including null.
        /// </summary>
        public SignageScheduleMediaItem(int id, int scheduleId, SignageMediaItem mediaItem, int orderIndex, ActiveStatusId active, SignageStatus status)
        {
            Id = id;
            ScheduleId = scheduleId;
            MediaItem = mediaItem;
            OrderIndex = orderIndex;
            Active = active;
            Status = status;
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
        /// Description of an ScheduleId
        /// a Schedule Id
        /// </summary>
        [DataMember(Name = "ScheduleId")]
        public int ScheduleId { set; get; }

        /// <summary>
        /// Description of an MediaItem
        /// a media item
        /// </summary>
        [DataMember(Name = "MediaItem")]
        public SignageMediaItem MediaItem { set; get; }

        /// <summary>
        /// Description of an OrderIndex
        /// a playlist order index
        /// </summary>
        [DataMember(Name = "OrderIndex")]
        public int OrderIndex { set; get; }

        /// <summary>
        /// Description of an Active
        /// an active
        /// </summary>
        [DataMember(Name = "Active")]
        public ActiveStatusId Active { set; get; }

        /// <summary>
        /// Description of a Status
        /// a status
        /// </summary>
        [DataMember(Name = "SignageStatus")]
        public SignageStatus Status { set; get; }
        #endregion
    }
}
