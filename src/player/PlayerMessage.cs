/*
 * Pairs a PlayerMessages code with one text value and a channel number, serialized in that order.
 */
using System;
using System.Runtime.Serialization;

using com.torrino.server;

namespace com.torrino.player
{
    /// <summary>
    /// media, this is for sending data between a client and the playout player.
    /// </summary>
    [DataContract(Name = "PlayerMessage")]
    public class PlayerMessage
    {
        public PlayerMessage()
        {
            // Defaults to a General message with an empty value on channel 0.
            this.Code = PlayerMessages.General;
            this.Value = String.Empty;
            this.ChNo = 0;
        }
        public PlayerMessage(PlayerMessages messageCode, String messageValue, Int32 channelNo)
        {
            this.Code = messageCode;
            this.Value = messageValue;
            this.ChNo = channelNo;
              
        }

        [DataMember(Name = "Code", Order = 1)]
        public PlayerMessages Code { get; set; }

        [DataMember(Name = "Value", Order = 2)]
        public String Value { get; set; }

        [DataMember(Name = "ChNo", Order = 3)]
        public Int32 ChNo { get; set; }

        public override String ToString()
        {
            // A General message with an empty value gives "MGeneral " with a trailing space.
            return "M" + this.Code + " " + this.Value;
        }
    }

}
