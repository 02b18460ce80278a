/*
 * Describes one purchase link for a track as a data contract: a long id, a source id, the url and
 * a display order. The parameterless constructor zeroes the numbers and empties the url.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.torrino.discover
{
    [DataContract(Name = "TrackPurchaseLink")]
    public class TrackPurchaseLink
    {
        #region Constructors

        public TrackPurchaseLink()
        {
            TrackPurchaseLinkId = 0;
            TrackPurchaseSourceId = 0;
            PurchaseUrl = string.Empty;
            DisplayOrder = 0;
        }

        /// <summary>
        /// Stores each argument unchanged; nothing in this class checks the url or the display
        /// order.
        /// </summary>
        public TrackPurchaseLink(long lngTrackPurchaseLinkId, int intTrackPurchaseSourceId, string strPurchaseUrl, 
            int intDisplayOrder)
        {
            TrackPurchaseLinkId = lngTrackPurchaseLinkId;
            TrackPurchaseSourceId = intTrackPurchaseSourceId;
            PurchaseUrl = strPurchaseUrl;
            DisplayOrder = intDisplayOrder;
        }

        #endregion

        #region Properties

        [DataMember(Name = "TrackPurchaseLinkId", IsRequired = false, Order = 1)]
        public long TrackPurchaseLinkId { get; set; }

        [DataMember(Name = "TrackPurchaseSourceId", IsRequired = false, Order = 2)]
        public int TrackPurchaseSourceId { get; set; }

        [DataMember(Name = "PurchaseUrl", IsRequired = false, Order = 3)]
        public string PurchaseUrl { get; set; }

        /// <summary>
        /// DisplayOrder is only a stored number; this class does no sorting by it.
        /// </summary>
        [DataMember(Name = "DisplayOrder", IsRequired = false, Order = 4)]
        public int DisplayOrder { get; set; }

        #endregion
    }
}
