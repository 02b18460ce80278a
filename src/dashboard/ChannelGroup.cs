/*
 * Carries a channel group as a data contract: a numeric id, a name, the client project id as a
 * string and a numeric transmission type id, each exposed as a named [DataMember].
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "ChannelGroup")]
    public class ChannelGroup
    {
        /// <summary>
        /// Leaves both strings empty rather than null and both ids at zero, so callers can read
        /// them without null checks.
        /// </summary>
        public ChannelGroup()
        {
            Id = 0;
            Name = string.Empty;
            ClientProjectId = string.Empty;
            TransmissionTypeId = 0;
        }

        public ChannelGroup(int id, string name, string clientProjectId, int transmissionTypeId)
        {
            Id                  = id;
            Name                = name;
            ClientProjectId     = clientProjectId;
            TransmissionTypeId  = transmissionTypeId;
        }

        [DataMember(Name = "Id")]
        public int Id
        {
            get;
            set;
        }

        [DataMember(Name = "Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "ClientProjectId")]
        public string ClientProjectId
        {
            get;
            set;
        }

        [DataMember(Name = "TransmissionTypeId")]
        public int TransmissionTypeId
        {
            get;
            set;
        }
    }
}
