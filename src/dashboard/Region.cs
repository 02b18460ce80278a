/*
 * Holds a region's numeric id and name as a serializable data contract.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "Region")]
    public class Region
    {
        /// <summary>
        /// A default region has id zero and an empty name rather than null.
        /// </summary>
        public Region()
        {
            RegionId = 0;
            RegionName = string.Empty;
        }

        public Region(int regionId, string regionName)
        {
            RegionId = regionId;
            RegionName = regionName;
        }

        [DataMember(Name = "RegionId")]
        public int RegionId
        {
            get;
            set;
        }

        [DataMember(Name = "RegionName")]
        public string RegionName
        {
            get;
            set;
        }
    }
}
