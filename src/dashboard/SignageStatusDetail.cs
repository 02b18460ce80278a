/*
 * Holds one signage status entry made of a SignageStatusCategory, description text, extra text and
 * two flags. A new entry starts in the Black category with empty text, AllowPublish true and
 * HasChanged false, and with no full constructor its values are set through the properties.
 */
using com.torrino.common;
using System;
using System.Runtime.Serialization;


namespace com.torrino.dashboard
{
    [DataContract(Name = "SignageStatusDetail")]
    public class SignageStatusDetail
    {
        #region Constructor
        public SignageStatusDetail()
        {
            Category = SignageStatusCategory.Black;
            Description = String.Empty; 
            ExtraDetail = String.Empty;
            AllowPublish = true;
            HasChanged = false;
        }
        #endregion

        #region Properties
        [DataMember(Name = "Category")]
        public SignageStatusCategory Category { set; get; }

        [DataMember(Name = "Description")]
        public String Description { set; get; }

        [DataMember(Name = "ExtraDetail")]
        public String ExtraDetail { set; get; }

        [DataMember(Name = "AllowPublish")]
        public bool AllowPublish { set; get; }

        [DataMember(Name = "HasChanged")]
        public bool HasChanged { set; get; }
        #endregion
    }
}
