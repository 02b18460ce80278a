/*
 * Groups one overall SignageStatusDetail with a list of further details, and a new instance has a
 * default Overall and an empty Details list, so neither starts null.
 */
using com.torrino.common;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "SignageStatus")]
    public class SignageStatus
    {
        #region Constructor
        public SignageStatus()
        {
            Overall = new SignageStatusDetail();
            Details = new List<SignageStatusDetail>();
        }
        #endregion

        #region Properties
        [DataMember(Name = "Overall")]
        public SignageStatusDetail Overall { set; get; }

        [DataMember(Name = "Details")]
        public List<SignageStatusDetail> Details { set; get; }
        #endregion
    }
}
