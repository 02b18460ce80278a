/*
 * Holds one named setting value with its read-only flag, level text, channel number and product
 * type id for DataContract serialization. The parameterless constructor gives empty strings and
 * zeros, and the other stores its six arguments as given.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.player
{
    /// <summary>
    /// media, this is for sending data between a client and the playout player.
    /// </summary>
    [DataContract(Name = "PlayerSetting")]
    public class PlayerSetting
    {
        public PlayerSetting()
        {
            this.Name = String.Empty;
            this.Value = String.Empty;
            this.ReadOnly = false;
            this.Level = String.Empty;
            this.ChannelNo = 0;
            this.ProductTypeId = 0;
        }

        public PlayerSetting(String settingName,
                            String settingValue,
                            Boolean readOnly,
                            String level,
                            Int32 channelNo,
                            Int32 productTypeId)
        {
            this.Name = settingName;
            this.Value = settingValue;
            this.ReadOnly = readOnly;
            this.Level = level;
            this.ChannelNo = channelNo;
            this.ProductTypeId = productTypeId;
        }
        [DataMember(Name = "Name", Order = 1)]
        public String Name { get; set; }

        [DataMember(Name = "Value", Order = 2)]
        public String Value { get; set; }

        /// <summary>
        /// ReadOnly is only stored; every property has a public setter, so this class does not stop
        /// a read-only value from being changed.
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 3)]
        public Boolean ReadOnly { get; set; }

        [DataMember(Name = "Level", Order = 4)]
        public String Level { get; set; }

        [DataMember(Name = "ChannelNo", Order = 5)]
        public Int32 ChannelNo { get; set; }

        [DataMember(Name = "ProductTypeId", Order = 6)]
        public Int32 ProductTypeId { get; set; }

    }
}
