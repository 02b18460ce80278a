/*
 * Holds the minimal identity of a player as a data contract: a numeric player id, a project id as
 * a string and a display name.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardPlayerBase")]
    public class DashboardPlayerBase
    {
        /// <summary>
        /// Starts with a zero id and empty strings, so an unfilled instance serializes with blank
        /// values instead of nulls.
        /// </summary>
        public DashboardPlayerBase()
        {
            PlayerId = 0;
            ProjectId = string.Empty;
            PlayerName = string.Empty;
        }

        public DashboardPlayerBase(int playerId, string projectId, string playerName)
        {
            this.PlayerId = playerId;
            this.ProjectId = projectId;
            this.PlayerName = playerName;
        }

        [DataMember(Name = "PlayerId")]
        public int PlayerId
        {
            get;
            set;
        }

        [DataMember(Name = "ProjectId")]
        public string ProjectId
        {
            get;
            set;
        }

        [DataMember(Name = "PlayerName")]
        public string PlayerName
        {
            get;
            set;
        }
    }
}
