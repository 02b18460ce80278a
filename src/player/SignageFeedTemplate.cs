/*
 * Data contract holding one string, Tbc, serialized under that name. Both the initializer and the
 * parameterless constructor make it empty.
 */
using System.Runtime.Serialization;

namespace com.torrino.player
{
    [DataContract(Name = "SignageFeedTemplate")]
    public class SignageFeedTemplate
    {
        [DataMember(Name = "Tbc")]
        public string Tbc { get; set; } = string.Empty;

        public SignageFeedTemplate()
        {
            Tbc = string.Empty;
        }

        public SignageFeedTemplate(string tbc)
        {
            Tbc = tbc;
        }
    }
}
