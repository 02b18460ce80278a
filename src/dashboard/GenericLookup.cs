/*
 * Pairs an integer value with a display name as a simple serializable lookup entry.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "GenericLookup")]
    public class GenericLookup
    {
        public GenericLookup()
        {
            // A default entry uses -9999 as its value, so it cannot be mistaken for an entry whose
            // value is zero.
            LookupValue = -9999;
            LookupName = string.Empty;
        }

        public GenericLookup(int lookupValue, string lookupName)
        {
            LookupValue = lookupValue;
            LookupName = lookupName;
        }

        [DataMember(Name = "LookupValue")]
        public int LookupValue
        {
            get;
            set;
        }

        [DataMember(Name = "LookupName")]
        public string LookupName
        {
            get;
            set;
        }
    }
}
