/*
 * Represents a dashboard web user as a data contract: identity, logon type and client type, a
 * permissions object, and login-related fields for the username, the current and new password, a
 * login response message, and access and refresh tokens. Both constructors leave the password, new
 * password, message and token fields empty, so those fields only get values when code sets them
 * directly.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardWebUser")]
    public class DashboardWebUser
    {
        /// <summary>
        /// LogonTypeId.NA and ClientTypeId.NA mark unset types, and a new LoginPermissions has
        /// every flag false and both rule sets at zero.
        /// </summary>
        public DashboardWebUser()
        {
            WebUserId = 0;
            LogonTypeId = LogonTypeId.NA;
            ClientTypeId = ClientTypeId.NA;
            WebUserIdentifier = string.Empty;
            Permissions = new LoginPermissions();
            Username = string.Empty;
            Password = string.Empty;
            NewPassword = string.Empty;
            LoginResponseMessage = string.Empty;
            AccessToken = string.Empty;
            RefreshToken = string.Empty;
        }

        /// <summary>
        /// Keeps the passed permissions object by reference, so later changes to it are visible
        /// through Permissions.
        /// </summary>
        public DashboardWebUser(int webUserId, LogonTypeId logonTypeId, ClientTypeId clientTypeId, string webUserIdentifier,
                                string username, string name, LoginPermissions permissions)
        {
            WebUserId = webUserId;
            LogonTypeId = logonTypeId;
            ClientTypeId = clientTypeId;
            WebUserIdentifier = webUserIdentifier;
            Permissions = permissions;
            Username = username;
            // Credential, message and token fields are set to empty text here rather than taken as
            // arguments, so a user built with this constructor carries no password or tokens until
            // they are assigned.
            Password = string.Empty;
            NewPassword = string.Empty;
            LoginResponseMessage = string.Empty;
            AccessToken = string.Empty;
            RefreshToken = string.Empty;
        }

        [DataMember(Name = "WebUserId")]
        public int WebUserId
        {
            get;
            set;
        }

        [DataMember(Name = "LogonTypeId")]
        public LogonTypeId LogonTypeId
        {
            get;
            set;
        }

        [DataMember(Name = "ClientTypeId")]
        public ClientTypeId ClientTypeId
        {
            get;
            set;
        }

        [DataMember(Name = "WebUserIdentifier")]
        public string WebUserIdentifier
        {
            get;
            set;
        }

        [DataMember(Name = "Permissions")]
        public LoginPermissions Permissions
        {
            get;
            set;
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

        [DataMember(Name = "LoginResponseMessage")]
        public string LoginResponseMessage
        {
            get;
            set;
        }

        [DataMember(Name = "AccessToken")]
        public string AccessToken
        {
            get;
            set;
        }

        [DataMember(Name = "RefreshToken")]
        public string RefreshToken
        {
            get;
            set;
        }
    }
}
