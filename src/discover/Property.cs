/*
 * Describes a property as a data contract made of an id, name, address, description, image url,
 * zone names, last access time, validation code and brand id. The parameterless constructor gives
 * every member a non-null default. The other constructor stores its arguments as given, nulls
 * included.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.torrino.discover
{
    [DataContract(Name = "Property")]
    public class Property
    {
        #region Constructors

        public Property()
        {
            PropertyId = 0;
            PropertyName = string.Empty;
            Address = string.Empty;
            Description = string.Empty;
            ImageUrl = string.Empty;
            ZoneNames = string.Empty;
            // Converts the fixed literal and then marks it UTC through SpecifyKind, which changes
            // only the Kind and not the clock value, so the default is a fixed placeholder time
            // rather than a missing value.
            LastAccessed = DateTime.SpecifyKind(Convert.ToDateTime("1900-01-01"), DateTimeKind.Utc);
            ValidationCode = string.Empty;
            BrandId = 0;
        }

        public Property(int intPropertyId, string strPropertyName, string strAddress, string strDescription, string strImageUrl, string strZoneNames, DateTime dtLastAccessed, string strValidationCode, int intBrandId)
        {
            PropertyId = intPropertyId;
            PropertyName = strPropertyName;
            Address = strAddress;
            Description = strDescription;
            ImageUrl = strImageUrl;
            ZoneNames = strZoneNames;
            // Stored as passed, keeping its Kind; unlike the default, nothing here marks or
            // converts it to UTC.
            LastAccessed = dtLastAccessed;
            ValidationCode = strValidationCode;
            BrandId = intBrandId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// IsRequired is false on every member, so DataContractSerializer accepts payloads that
        /// omit any of them.
        /// </summary>
        [DataMember(Name = "PropertyId", IsRequired = false, Order = 1)]
        public int PropertyId { get; set; }

        [DataMember(Name = "PropertyName", IsRequired = false, Order = 2)]
        public string PropertyName { get; set; }

        [DataMember(Name = "Address", IsRequired = false, Order = 3)]
        public string Address { get; set; }

        [DataMember(Name = "Description", IsRequired = false, Order = 4)]
        public string Description { get; set; }

        [DataMember(Name = "ImageUrl", IsRequired = false, Order = 5)]
        public string ImageUrl { get; set; }

        [DataMember(Name = "ZoneNames", IsRequired = false, Order = 6)]
        public string ZoneNames { get; set; }

        [DataMember(Name = "LastAccessed", IsRequired = false, Order = 7)]
        public DateTime LastAccessed { get; set; }

        [DataMember(Name = "ValidationCode", IsRequired = false, Order = 8)]
        public string ValidationCode { get; set; }

        [DataMember(Name = "BrandId", IsRequired = false, Order = 9)]
        public int BrandId { get; set; }

        #endregion
    }
}
