/*
 * Describes one language option with an id, name, code and default flag, serialized in Order 1 to
 * 4. DiscoverInfo holds a list of these.
 */
using System;
using System.Runtime.Serialization;

namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for Language
    /// </summary>
    [DataContract(Name = "Language")]
    public class Language
    {
        /// <summary>
        /// class constructor
        /// </summary>
        public Language()
        {
            // The default constructor gives empty strings and false, while the full one copies its
            // arguments unchecked. Nothing here stops several Language objects in one list from
            // all having DefaultLanguage set.
            this.LanguageId = 0;
            this.LanguageName = String.Empty;
            this.LanguageCode = String.Empty;
            this.DefaultLanguage = false;
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public Language(int intLanguageId, string strLanguageName, string strLanguageCode, bool blnDefaultLanguage)
        {
            this.LanguageId = intLanguageId;
            this.LanguageName = strLanguageName;
            this.LanguageCode = strLanguageCode;
            this.DefaultLanguage = blnDefaultLanguage;
        }

        [DataMember(Name = "LanguageId", Order = 1)]
        public int LanguageId { get; set; }

        [DataMember(Name = "LanguageName", Order = 2)]
        public string LanguageName { get; set; }

        [DataMember(Name = "LanguageCode", Order = 3)]
        public string LanguageCode { get; set; }

        [DataMember(Name = "DefaultLanguage", Order = 4)]
        public bool DefaultLanguage { get; set; }
    }
}
