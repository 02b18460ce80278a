/*
 * Extends Link with the text a link shows. The full constructor passes url, target mode and
 * tooltip to the Link constructor and keeps only LinkText itself.
 */
using com.torrino.common;
using System;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "TextLink")]
    public class TextLink : Link
    {
        #region Constructor
        public TextLink()
        {
            LinkText = String.Empty;
        }

        public TextLink(String url, String targetMode, String tooltip, String linkText) : base(url, targetMode, tooltip)
        {
            LinkText = linkText;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description of a LinkText
        /// link text
        /// </summary>
        [DataMember(Name = "LinkText")]
        public String LinkText { set; get; } = String.Empty;
        #endregion
    }
}
