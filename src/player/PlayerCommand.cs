/*
 * Carries one command to the player as a serializable issue id, command code, list of string
 * values and channel number. Channel and Command are read-only views of ChNo and Code, and
 * ToString and ToStringList render commands as text lines.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.player
{
    /// <summary>
    /// Common class for all commands for playing tasks
    /// </summary>
    [DataContract(Name = "PlayerCommand")]
    public class PlayerCommand
    {
        public PlayerCommand()
        {

            this.Id = 0;
            // The default command is a Status request with no values on channel 0.
            this.Code = PlayerCommands.Status;
            this.Value = null;
            this.ChNo = 0;

        }

        /// <summary>
        /// Value stays null and ChNo stays 0 here; ToString handles the null Value.
        /// </summary>
        public PlayerCommand(Int32 commandIssueId, PlayerCommands commandCode)
        {

            this.Id = commandIssueId;
            this.Code = commandCode;
        }

        public PlayerCommand(Int32 commandIssueId, PlayerCommands commandCode, List<string> commandValues, Int32 channelNo)
        {
            this.Id = commandIssueId;
            this.Code = commandCode;
            this.Value = commandValues;
            this.ChNo = channelNo;
        }


        [DataMember(Name = "Id", Order = 1)]
        public Int32 Id { get; set; }

        [DataMember(Name = "Code", Order = 2)]
        public PlayerCommands Code { get; set; }

        [DataMember(Name = "Value", Order = 3)]
        public List<String> Value { get; set; }

        [DataMember(Name = "ChNo", Order = 4)]
        public Int32 ChNo { get; set; }

        /// <summary>
        /// Without DataMember, Channel and Command are not written by the DataContract serializer.
        /// </summary>
        public Int32 Channel { get { return ChNo; } }


        /// <summary>
        /// Gives the numeric value of the Code enum.
        /// </summary>
        public Int32 Command { get { return (Int32)Code; } }

        public override String ToString()
        {

            // Code Status with values "a" and "b" gives "MStatus=a,b"; a null list gives
            // "MStatus=".
            return "M" + this.Code + "=" + (this.Value == null ? String.Empty : String.Join(",", this.Value));
        }

        public static String ToStringList(List<PlayerCommand> commands)
        {
            String m = String.Empty;
            foreach (PlayerCommand c in commands)
            {
                // Each command ends with "\r\n", so an empty list returns an empty string.
                m += c + "\r\n";
            }
            return m;
        }

    }
}
