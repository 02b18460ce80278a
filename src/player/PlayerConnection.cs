/*
 * Describes a player connection: name, address, channel and network lists, licence key, auth code,
 * MAC address, licence status and version, each optional under DataContract serialization.
 * PlayerConnectionIndex copies a connection's values and adds an index and a channel name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using com.torrino.web;

namespace com.torrino.player
{
    [DataContract(Name = "PlayerConnection")]
    public class PlayerConnection
    {
        [DataMember(Name = "Name", IsRequired = false, Order = 1)]
        public string Name { get; set; }

        [DataMember(Name = "Address", IsRequired = false, Order = 2)]
        public string Address { get; set; }

        [DataMember(Name = "Channels", IsRequired = false, Order = 3)]
        public List<string> Channels { get; set; }

        [DataMember(Name = "Network", IsRequired = false, Order = 4)]
        public List<String> Network { get; set; }

        [DataMember(Name = "LicenceKey", IsRequired = false, Order = 5)]
        public Guid LicenceKey { get; set; }

        [DataMember(Name = "AuthCode", IsRequired = false, Order = 6)]
        public string AuthCode { get; set; }

        [DataMember(Name = "MacAddress", IsRequired = false, Order = 7)]
        public string MacAddress { get; set; }

        [DataMember(Name = "LicenceKeyStatus", IsRequired = false, Order = 8)]
        public LicenceStatus LicenceKeyStatus { get; set; }

        /// <summary>
        /// Version has no Order, and the DataContract serializer writes members without an Order
        /// before the ordered ones.
        /// </summary>
        [DataMember(Name = "Version", IsRequired = false)]
        public string Version { get; set; }
    }


    public class PlayerConnectionIndex : PlayerConnection
    {
        /// <summary>
        /// Leaves every property at its type default.
        /// </summary>
        public PlayerConnectionIndex()
        {
            
        }
        /// <summary>
        /// Each base property is copied by assignment, so Channels and Network are the same list
        /// objects as in the source connection, and changes through one show in the other.
        /// </summary>
        public PlayerConnectionIndex(PlayerConnection connection, String channelName, int index)
        {
            this.Name = connection.Name;
            this.ChannelName= channelName;
            this.Address = connection.Address ;
            this.Channels = connection.Channels ;
            this.Network = connection.Network ;
            this.LicenceKey = connection.LicenceKey ;
            this.AuthCode = connection.AuthCode ;
            this.MacAddress = connection.MacAddress ;
            this.LicenceKeyStatus = connection.LicenceKeyStatus ;
            this.Version = connection.Version;
            this.Index = index;
            
        }

        [DataMember(Name = "Index", IsRequired = false, Order = 1)]
        public int Index { get; set; }

        [DataMember(Name = "ChannelName", IsRequired = false, Order = 2)]
        public string ChannelName { get; set; }
    }
}
