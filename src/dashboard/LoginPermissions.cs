/*
 * Collects what a dashboard login may do or see: access flags for tickers, digital signage and
 * remote playlist changes, flags that hide individual dashboard sections, a flag limiting the
 * login to live players, and two integer rule-set numbers. The class only carries these values;
 * enforcing them is left to whatever code reads them.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "LoginPermissions")]
    public class LoginPermissions
    {
        /// <summary>
        /// The defaults grant no feature access and hide no section, so a default object denies the
        /// three access features and shows every section.
        /// </summary>
        public LoginPermissions()
        {
            AccessTickers = false;
            AccessDigitalSignage = false;
            ChangeRemotePlaylist = false;
            // The Hide flags work the other way from the access flags: true removes a section,
            // while for AccessTickers and the other access flags true allows the feature.
            HideSummarySection = false;
            HideDetailsSection = false;
            HideInteractionSection = false;
            HideContentSection = false;
            HideServiceSection = false;
            HidePropertySection = false;
            LivePlayersOnly = false;
            AdvertisingRuleSet = 0;
            PasswordRuleSet = 0;
        }

        /// <summary>
        /// Takes twelve values in the same order as the properties, and the ten booleans are
        /// positional, so swapping two of them still compiles but changes which feature or section
        /// is affected.
        /// </summary>
        public LoginPermissions(bool accessTickers, bool accessDigitalSignage, bool changeRemotePlaylist, bool hideSummarySection, bool hideDetailsSection, bool hideInteractionSection, bool hideContentSection, bool hideServiceSection, bool hidePropertySection, bool livePlayersOnly, int advertisingRuleSet, int passwordRuleSet)
        {
            AccessTickers = accessTickers;
            AccessDigitalSignage = accessDigitalSignage;
            ChangeRemotePlaylist = changeRemotePlaylist;
            HideSummarySection = hideSummarySection;
            HideDetailsSection = hideDetailsSection;
            HideInteractionSection = hideInteractionSection;
            HideContentSection = hideContentSection;
            HideServiceSection = hideServiceSection;
            HidePropertySection = hidePropertySection;
            LivePlayersOnly = livePlayersOnly;
            AdvertisingRuleSet = advertisingRuleSet;
            PasswordRuleSet = passwordRuleSet;
        }

        [DataMember(Name = "AccessTickers")]
        public bool AccessTickers
        {
            get;
            set;
        }

        [DataMember(Name = "AccessDigitalSignage")]
        public bool AccessDigitalSignage
        {
            get;
            set;
        }

        [DataMember(Name = "ChangeRemotePlaylist")]
        public bool ChangeRemotePlaylist
        {
            get;
            set;
        }

        [DataMember(Name = "HideSummarySection")]
        public bool HideSummarySection
        {
            get;
            set;
        }

        [DataMember(Name = "HideDetailsSection")]
        public bool HideDetailsSection
        {
            get;
            set;
        }

        [DataMember(Name = "HideInteractionSection")]
        public bool HideInteractionSection
        {
            get;
            set;
        }

        [DataMember(Name = "HideContentSection")]
        public bool HideContentSection
        {
            get;
            set;
        }

        [DataMember(Name = "HideServiceSection")]
        public bool HideServiceSection
        {
            get;
            set;
        }

        [DataMember(Name = "HidePropertySection")]
        public bool HidePropertySection
        {
            get;
            set;
        }

        [DataMember(Name = "LivePlayersOnly")]
        public bool LivePlayersOnly
        {
            get;
            set;
        }

        [DataMember(Name = "AdvertisingRuleSet")]
        public int AdvertisingRuleSet
        {
            get;
            set;
        }

        /// <summary>
        /// Both rule-set values are plain integers that default to zero, and the class does not
        /// check them against any list of valid sets.
        /// </summary>
        [DataMember(Name = "PasswordRuleSet")]
        public int PasswordRuleSet
        {
            get;
            set;
        }
    }
}
