using System.Runtime.Serialization;

namespace com.torrino.web
{
    /// <summary>
    /// One validation failure in a web API response: the module and property it concerns and the text.
    /// </summary>
    [DataContract(Name = "ValidationMessage")]
    public class ValidationMessage
    {
        public ValidationMessage(string moduleName, string propertyName, string message)
        {
            ModuleName = moduleName;
            PropertyName = propertyName;
            Message = message;
        }

        [DataMember(Name = "ModuleName")]
        public string ModuleName { get; set; }

        [DataMember(Name = "PropertyName")]
        public string PropertyName { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }
}
