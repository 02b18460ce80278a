/*
 * Represents a four-part dotted version number as separate integers and converts it to and from
 * text.
 */
using com.torrino.common;
using System;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "SoftwareVersion")]
    public class SoftwareVersion
    {
        #region Constructor
        public SoftwareVersion()
        {
            Major = 0;
            Minor = 0;
            Build = 0;
            Revision = 0;
        }

        public SoftwareVersion(String softwareVersion)
        {
            String[] verArray = softwareVersion.Split(Convert.ToChar("."));
            if (verArray.Length == 4)
            {
                Major = Convert.ToInt32(verArray[0]);
                Minor = Convert.ToInt32(verArray[1]);
                Build = Convert.ToInt32(verArray[2]);
                Revision = Convert.ToInt32(verArray[3]);
            }
            else
            {
                Major = 0;
                Minor = 0;
                Build = 0;
                Revision = 0;
            }

        }

        public SoftwareVersion(int major, int minor, int build, int revision)
        {
            Major = major;
            Minor = minor;
            Build = build;
            Revision = revision;
        }
        #endregion

        #region Methods
        public override String ToString()
        {
            // Always writes all four parts, so the output parses back to the same values through
            // the string constructor.
            return String.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Revision).Trim();
        }
        #endregion

        #region Properties
        [DataMember(Name = "Major")]
        public int Major { set; get; }

        [DataMember(Name = "Minor")]
        public int Minor { set; get; }

        [DataMember(Name = "Build")]
        public int Build { set; get; }

        [DataMember(Name = "Revision")]
        public int Revision { set; get; }
        #endregion
    }
}
