/*
 * Holds a player's identity and licence record: id, project, site name, address, licence key, MAC
 * address and licence status. Each is optional under DataContract serialization and written in a
 * fixed order.
 */
using System;
using System.Runtime.Serialization;
using com.torrino.web;

namespace com.torrino.player

{
    [DataContract(Name = "PlayerInfo")]
    public class PlayerInfo
    {
        /// <summary>
        /// Defaults give empty strings instead of null, the default Guid for the key and status
        /// Created.
        /// </summary>
        public PlayerInfo()
        {
            this.PlayerId = 0;
            this.ProjectId = String.Empty;
            this.Sitename = String.Empty;
            this.Address = String.Empty;
            this.LicenceKey = new Guid();
            this.MacAddress = String.Empty;
            this.LicenceKeyStatus = LicenceStatus.Created;
        }
        /// <summary>
        /// Stores every argument as given without checks, so null strings passed here stay null,
        /// unlike the parameterless defaults.
        /// </summary>
        public PlayerInfo(int playerId,
                            String projectId,
                            String sitename,
                            String address,
                            Guid licenceKey,
                            String macAddress,
                            LicenceStatus licenceKeyStatusId)
        {
            this.PlayerId = playerId;
            this.ProjectId = projectId;
            this.Sitename = sitename;
            this.Address = address;
            this.LicenceKey = licenceKey;
            this.MacAddress = macAddress;
            this.LicenceKeyStatus = licenceKeyStatusId;

        }
        /// <summary>
        /// PlayerId, get or set PlayerId.
        /// </summary>
        [DataMember(Name = "PlayerId", IsRequired = false, Order = 1)]
        public Int32 PlayerId { get; set; }

        [DataMember(Name = "ProjectId", IsRequired = false, Order = 2)]
        public String ProjectId { get; set; }

        [DataMember(Name = "Sitename", IsRequired = false, Order = 3)]
        public String Sitename { get; set; }

        [DataMember(Name = "Address", IsRequired = false, Order = 4)]
        public String Address { get; set; }

        [DataMember(Name = "LicenceKey", IsRequired = false, Order = 5)]
        public Guid LicenceKey { get; set; }

        [DataMember(Name = "MacAddress", IsRequired = false, Order = 6)]
        public String MacAddress { get; set; }


        /// <summary>
        /// the state of licenceStatus, get or set licenceStatus state.
        /// </summary>
        [DataMember(Name = "LicenceKeyStatus", IsRequired = false, Order = 7)]
        public LicenceStatus LicenceKeyStatus { get; set; }

    }
}
