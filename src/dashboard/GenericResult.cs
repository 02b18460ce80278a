/*
 * Reports the outcome of an operation as a success flag plus a list of text messages.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "GenericResult")]
    public class GenericResult
    {
        /// <summary>
        /// Starts as a failure with an empty message list, so success has to be set explicitly.
        /// </summary>
        public GenericResult()
        {
            Success = false;
            Messages = new List<string>();
        }

        public GenericResult(bool success, List<string> messages)
        {
            Success = success;
            Messages = messages;
        }

        [DataMember(Name = "Success")]
        public bool Success
        {
            get;
            set;
        }

        [DataMember(Name = "Messages")]
        public List<string> Messages
        {
            get;
            set;
        }
    }
}
