/*
 * Serializable record of a distribution project's id, status and message, exchanged through
 * DataContract serialization under fixed member names and order.
 */
using System.Runtime.Serialization;

namespace com.torrino.downloader
{
    [DataContract(Name = "DistributionProject")]
    public class DistributionProject
    {
        /// <summary>
        /// The defaults are id 0, status Unassigned and an empty message, so a default-constructed
        /// instance starts with a non-null message.
        /// </summary>
        public DistributionProject()
        {
            this.DistributionProjectId = 0;
            this.DistributionProjectStatus = DistributionProjectStatus.Unassigned;
            this.Message = string.Empty;
        }

        public DistributionProject(long distributionProjectId, DistributionProjectStatus distributionProjectStatus, string message)
        {
            this.DistributionProjectId = distributionProjectId;
            this.DistributionProjectStatus = distributionProjectStatus;
            this.Message = message;
        }

        /// <summary>
        /// The Name and Order values fix the serialized form: renaming a C# property leaves it
        /// unchanged, but editing these attributes changes it.
        /// </summary>
        [DataMember(Name = "DistributionProjectId", Order = 1)]
        public long DistributionProjectId { get; set; }

        [DataMember(Name = "DistributionProjectStatus", Order = 2)]
        public DistributionProjectStatus DistributionProjectStatus { get; set; }

        [DataMember(Name = "Message", Order = 3)]
        public string Message { get; set; }
    }
}
