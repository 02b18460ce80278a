/*
 * Holds a discover service's settings as a serializable data contract: ids, name, URL, rating
 * type, language list, support address, style sheet list and company id. The default constructor
 * fills in empty values and the full constructor copies every argument. The DataMember attributes
 * fix the wire names and order, and mark DiscoverId and DiscoverUrl as required.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    [DataContract(Name = "DiscoverInfo")]
    public class DiscoverInfo
    {
        /// <summary>
        /// class constructor
        /// </summary>
        public DiscoverInfo()
        {
            // The two lists are left null rather than empty, and CompanyId is not set here, so it
            // keeps the int default 0. DataContractSerializer creates instances without running
            // constructors, so these defaults apply only to objects built in code.
            this.DiscoverId = 0;
            this.DiscoverName = string.Empty;
            this.DiscoverUrl = string.Empty;
            this.TrackRatingTypeId = TrackRatingType.None;
            this.AvailableLanguages = null;
            this.SupportEmailAddress = string.Empty;
            this.StyleSheets = null;
        }

        public DiscoverInfo(int discoverId, string discoverName, string discoverUrl, TrackRatingType trackRatingType, List<Language> availableLanguages, string supportEmailAddress, List<string> styleSheets, int companyId)
        {
            this.DiscoverId = discoverId;
            this.DiscoverName = discoverName;
            this.DiscoverUrl = discoverUrl;
            this.TrackRatingTypeId = trackRatingType;
            this.AvailableLanguages = availableLanguages;
            this.SupportEmailAddress = supportEmailAddress;
            this.StyleSheets = styleSheets;
            this.CompanyId = companyId;
        }

        /// <summary>
        /// With IsRequired set, DataContractSerializer throws when a payload lacks DiscoverId or
        /// DiscoverUrl, while any other member may be absent.
        /// </summary>
        [DataMember(Name = "DiscoverId", IsRequired = true, Order = 1)]
        public int DiscoverId { get; set; }

        [DataMember(Name = "DiscoverName", IsRequired = false, Order = 2)]
        public string DiscoverName { get; set; }

        [DataMember(Name = "DiscoverUrl", IsRequired = true, Order = 3)]
        public string DiscoverUrl { get; set; }

        [DataMember(Name = "TrackRatingTypeId", IsRequired = false, Order = 4)]
        public TrackRatingType TrackRatingTypeId { get; set; }

        [DataMember(Name = "AvailableLanguages", IsRequired = false, Order = 5)]
        public List<Language> AvailableLanguages { get; set; }

        [DataMember(Name = "SupportEmailAddress", IsRequired = false, Order = 6)]
        public string SupportEmailAddress { get; set; }

        [DataMember(Name = "StyleSheets", IsRequired = false, Order = 7)]
        public List<string> StyleSheets { get; set; }

        [DataMember(Name = "CompanyId", IsRequired = false, Order = 8)]
        public int CompanyId { get; set; }
    }
}
