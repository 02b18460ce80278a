/*
 * Groups a username, a password, a new password and an API key into one data contract. All four
 * are plain strings marked [DataMember], so each is written as-is whenever the object is
 * serialized.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardWebUserCredentials")]
    public class DashboardWebUserCredentials
    {
        /// <summary>
        /// Every field starts as empty text rather than null, so a partly filled instance still
        /// serializes all four members, with blank values.
        /// </summary>
        public DashboardWebUserCredentials()
        {
            Username = string.Empty;
            Password = string.Empty;
            NewPassword = string.Empty;
            ApiKey = string.Empty;
        }

        public DashboardWebUserCredentials(string username, string password, string newPassword,
                                            string apiKey)
        {
            Username = username;
            Password = password;
            NewPassword = newPassword;
            ApiKey = apiKey;
        }

        [DataMember(Name = "Username")]
        public string Username
        {
            get;
            set;
        }

        [DataMember(Name = "Password")]
        public string Password
        {
            get;
            set;
        }

        [DataMember(Name = "NewPassword")]
        public string NewPassword
        {
            get;
            set;
        }

        [DataMember(Name = "ApiKey")]
        public string ApiKey
        {
            get;
            set;
        }
    }
}
