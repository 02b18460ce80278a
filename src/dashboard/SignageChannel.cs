/*
 * Extends Channel with digital-signage data: a site name, a primary orientation and its display
 * name, a SignageStatus made of an overall detail and a list of details, a player status string
 * and an online flag. Both constructors pass the channel's id, site project id, group id, number
 * and name to the Channel constructor before setting these fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "SignageChannel")]
    public class SignageChannel : Channel
    {
        /// <summary>
        /// Passes zero and empty values to Channel and starts the orientation at
        /// OrientationId.Unknown.
        /// </summary>
        public SignageChannel()
            :   base(0, string.Empty, 0, 0, string.Empty)
        {
            SiteName = string.Empty;
            PrimaryOrientation = OrientationId.Unknown;
            PrimaryOrientationName = string.Empty;
            // Builds the status with an empty details list and a default overall entry, so code
            // that reads Status.Overall or Status.Details on a default channel finds objects
            // instead of null.
            Status = new SignageStatus { Details = new List<SignageStatusDetail>(),
                                         Overall = new SignageStatusDetail() };
            PlayerStatus = string.Empty;
            IsOnline = false;
        }

        public SignageChannel(int id, string siteProjectId, int channelGroupId, int channelNo, 
                              string channelName, string siteName, OrientationId orientation, 
                              string orientationName, SignageStatus status, string playerStatus, bool isOnline)
                :   base(id, siteProjectId, channelGroupId, channelNo, channelName)
        {
            SiteName = siteName;
            PrimaryOrientation = orientation;
            PrimaryOrientationName = orientationName;
            Status = status;
            PlayerStatus = playerStatus;
            IsOnline = isOnline;
        }

        [DataMember(Name = "SiteName")]
        public string SiteName
        {
            get;
            set;
        }

        [DataMember(Name = "PrimaryOrientation")]
        public OrientationId PrimaryOrientation
        {
            get;
            set;
        }

        [DataMember(Name = "PrimaryOrientationName")]
        public string PrimaryOrientationName
        {
            get;
            set;
        }

        /// <summary>
        /// Serialized under the name SignageStatus rather than Status, so consumers of the
        /// serialized form must use that key.
        /// </summary>
        [DataMember(Name = "SignageStatus")]
        public SignageStatus Status
        {
            get;
            set;
        }

        [DataMember(Name = "PlayerStatus")]
        public string PlayerStatus
        {
            get;
            set;
        }

        [DataMember(Name = "IsOnline")]
        public bool IsOnline
        {
            get;
            set;
        }
    }
}
