/*
 * Represents a user account as a data contract. Three constructors give increasing control. The
 * parameterless one sets empty or fixed defaults. The second takes identity, profile and flag
 * values but fixes Password and LocalDateAccessed to defaults, and the third sets every member.
 * ToString turns the whole record into one comma-separated line.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.torrino.discover
{
    [DataContract(Name = "User")]
    public class User
    {
        #region Constructors

        /// <summary>
        /// A new user defaults to Female and Active, with an empty password and the fixed
        /// placeholder access time marked UTC.
        /// </summary>
        public User()
        {
            UserId = 0;
            DiscoverId = 0;
            Username = string.Empty;
            Forename = string.Empty;
            Surname = string.Empty;
            UserGender = Gender.Female;
            UserStatusId = UserStatus.Active;
            LastUsedLanguageId = 0;
            ResetPassword = false;
            ShareContactDetails = false;
            Password = string.Empty;
            // SpecifyKind changes only the Kind, so the value is the literal's time tagged as UTC.
            LocalDateAccessed = DateTime.SpecifyKind(Convert.ToDateTime("1900-01-01 00:00:00"), DateTimeKind.Utc);
        }

        /// <summary>
        /// Password stays empty and LocalDateAccessed gets the placeholder, so a user built this
        /// way never carries either value; the password flag argument is stored in ResetPassword.
        /// </summary>
        public User(int intUserId, int intDiscoverId, string strUsername, string strForename, string strSurname, Gender eUserGender, UserStatus eUserStatus, int intLastUsedLanguageId, bool blnResetPasswordSuccessful, bool blnShareContactDetails)
        {
            UserId = intUserId;
            DiscoverId = intDiscoverId;
            Username = strUsername;
            Forename = strForename;
            Surname = strSurname;
            UserGender = eUserGender;
            UserStatusId = eUserStatus;
            LastUsedLanguageId = intLastUsedLanguageId;
            ResetPassword = blnResetPasswordSuccessful;
            ShareContactDetails = blnShareContactDetails;
            Password = string.Empty;
            LocalDateAccessed = DateTime.SpecifyKind(Convert.ToDateTime("1900-01-01 00:00:00"), DateTimeKind.Utc);
        }

        /// <summary>
        /// The only constructor that sets Password and LocalDateAccessed from its arguments; the
        /// time keeps whatever Kind the caller gave it.
        /// </summary>
        public User(int intUserId, int intDiscoverId, string strUsername, string strForename, string strSurname, Gender eUserGender, UserStatus eUserStatus, int intLastUsedLanguageId, bool blnResetPasswordSuccessful, bool blnShareContactDetails, string password, DateTime localDateTimeAccessed)
        {
            UserId = intUserId;
            DiscoverId = intDiscoverId;
            Username = strUsername;
            Forename = strForename;
            Surname = strSurname;
            UserGender = eUserGender;
            UserStatusId = eUserStatus;
            LastUsedLanguageId = intLastUsedLanguageId;
            ResetPassword = blnResetPasswordSuccessful;
            ShareContactDetails = blnShareContactDetails;
            Password = password;
            LocalDateAccessed = localDateTimeAccessed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// UserId, DiscoverId and Username are IsRequired, so DataContractSerializer throws a
        /// SerializationException when any of them is missing on read. The other members may be
        /// absent and then stay at their CLR defaults, because deserialization skips constructors.
        /// </summary>
        [DataMember(Name = "UserId", IsRequired = true, Order = 1)]
        public int UserId { get; set; }

        [DataMember(Name = "DiscoverId", IsRequired = true, Order = 2)]
        public int DiscoverId { get; set; }

        [DataMember(Name = "Username", IsRequired = true, Order = 3)]
        public string Username { get; set; }

        [DataMember(Name = "Forename", IsRequired = false, Order = 4)]
        public string Forename { get; set; }

        [DataMember(Name = "Surname", IsRequired = false, Order = 5)]
        public string Surname { get; set; }

        [DataMember(Name = "UserGender", IsRequired = false, Order = 6)]
        public Gender UserGender { get; set; }

        [DataMember(Name = "UserStatusId", IsRequired = false, Order = 7)]
        public UserStatus UserStatusId { get; set; }

        [DataMember(Name = "LastUsedLanguageId", IsRequired = false, Order = 8)]
        public int LastUsedLanguageId { get; set; }

        [DataMember(Name = "ResetPassword", IsRequired = false, Order = 9)]
        public bool ResetPassword { get; set; }

        [DataMember(Name = "ShareContactDetails", IsRequired = false, Order = 10)]
        public bool ShareContactDetails { get; set; }

        /// <summary>
        /// Password is a data member, so any value set here is written out with the rest of the
        /// contract.
        /// </summary>
        [DataMember(Name = "Password", IsRequired = false, Order = 11)]
        public string Password { get; set; }

        [DataMember(Name = "LocalDateAccessed", IsRequired = false, Order = 12)]
        public DateTime LocalDateAccessed { get; set; }

        /// <summary>
        /// Joins every member with ", ", Password masked when set; null strings come out empty because
        /// string concatenation treats null as empty.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return UserId + ", " + DiscoverId + ", " + Username + ", " + Forename + ", " + Surname + ", " +
                    UserGender + ", " + UserStatusId + ", " + LastUsedLanguageId + ", " + ResetPassword.ToString() + ", " +
                    ShareContactDetails.ToString() + ", " + (string.IsNullOrEmpty(Password) ? string.Empty : "********") + ", " + LocalDateAccessed;
            }
            catch
            {
                // If building the line throws, this falls back to object.ToString, which returns
                // the type name.
                return base.ToString();
            }
        }

        #endregion
    }
}
