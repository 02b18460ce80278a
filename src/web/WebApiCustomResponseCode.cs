using System.Runtime.Serialization;

namespace com.torrino.web
{
    /// <summary>
    /// Custom web responses
    /// </summary>
    [DataContract(Name = "CustomResponseCode")]
    public enum WebApiCustomResponseCode
    {
        /// <summary>
        /// Response ok
        /// </summary>
        [EnumMember]
        Ok = 2000,
        /// <summary>
        /// Returned entity has been updated
        /// </summary>
        [EnumMember]
        Updated = 2001,
        /// <summary>
        /// Returned entity has been deleted
        /// </summary>
        [EnumMember]
        Deleted = 2002,
        /// <summary>
        /// Returned new entity has been created
        /// </summary>
        [EnumMember]
        Created = 2010,
        /// <summary>
        /// General error unknown
        /// </summary>
        [EnumMember]
        GeneralError = 5001,
        /// <summary>
        /// Internal server error
        /// </summary>
        [EnumMember]
        InternalError = 5002,
        /// <summary>
        /// Database connection unavailable
        /// </summary>
        [EnumMember]
        DatabaseConnectionUnavailable = 5003,
        /// <summary>
        /// Method not implemented
        /// </summary>
        [EnumMember]
        NotImplemented = 5010,
        /// <summary>
        /// Timeout occured exception
        /// </summary>
        [EnumMember]
        TimeoutError = 5030,
        /// <summary>
        /// Api Key null or empty
        /// </summary>
        [EnumMember]
        ApiKeyNullOrEmpty = 4000,
        /// <summary>
        /// Invalid Api key used
        /// </summary>
        [EnumMember]
        ApiKeyInvalid = 4001,
        /// <summary>
        /// Api key not found
        /// </summary>
        [EnumMember]
        ApiKeyNotFound = 4002,
        /// <summary>
        /// Api key method not found
        /// </summary>
        [EnumMember]
        ApiKeyMethodNotFound = 4003,
        /// <summary>
        /// Path parameter null or empty
        /// </summary>
        [EnumMember]
        PathParameterNullOrEmpty = 4004,
        /// <summary>
        /// Path parameter invalid
        /// </summary>
        [EnumMember]
        PathParameterInvalid = 4005,
        /// <summary>
        /// Query parameter null or empty
        /// </summary>
        [EnumMember]
        QueryParameterNullOrEmpty = 4006,
        /// <summary>
        /// Query parameter invalid
        /// </summary>
        [EnumMember]
        QueryParameterInvalid = 4007,
        /// <summary>
        /// Body content null or empty
        /// </summary>
        [EnumMember]
        BodyContentNullOrEmpty = 4008,
        /// <summary>
        /// Body content invalid
        /// </summary>
        [EnumMember]
        BodyContentInvalid = 4009,
        /// <summary>
        /// Body content property null or empty
        /// </summary>
        [EnumMember]
        BodyContentPropertyNullOrEmpty = 40010,
        /// <summary>
        /// Body content property invalid
        /// </summary>
        [EnumMember]
        BodyContentPropertyInvalid = 40011,
        /// <summary>
        /// Api key is disabled
        /// </summary>
        [EnumMember]
        ApiKeyDisabled = 4030,
        /// <summary>
        /// Api key method is unauthorised
        /// </summary>
        [EnumMember]
        ApiKeyMethodUnauthorised = 4031,
        /// <summary>
        /// Resource not found
        /// </summary>
        [EnumMember]
        ResourceNotFound = 4040
    }

    /// <summary>
    /// Default messages available for Api responses
    /// </summary>
    public struct WebApiCustomResponseMessage
    {
        /// <summary>
        /// These constants pair by name with WebApiCustomResponseCode members; Updated, Deleted and
        /// Created have no message here.
        /// </summary>
        public const string Ok = "Ok";
        public const string GeneralError = "Error";
        public const string InternalError = "Internal error";
        public const string TimeoutError = "Timeout error";
        public const string NotImplemented = "Not implemented";
        public const string ApiKeyNullOrEmpty = "Api key null or empty";
        public const string ApiKeyInvalid = "Invalid api key";
        public const string ApiKeyNotFound = "Api key not found";
        public const string ApiKeyDisabled = "Api key disabled";
        public const string ApiKeyMethodNotFound = "Api key method not found";
        public const string ApiKeyMethodUnauthorised = "Api key method unauthorised";
        public const string PathParameterNullOrEmpty = "Path parameter null or empty";
        public const string PathParameterInvalid = "Path parameter invalid";
        public const string QueryParameterNullOrEmpty = "Query parameter null or empty";
        public const string QueryParameterInvalid = "Query parameter invalid";
        public const string BodyContentNullOrEmpty = "Body content null or empty";
        public const string BodyContentInvalid = "Body content invalid";
        public const string BodyContentPropertyNullOrEmpty = "Body content property null or empty";
        public const string BodyContentPropertyInvalid = "Body content property invalid";
        public const string ResourceNotFound = "Resource not found";
        public const string DatabaseConnectionUnavailable = "Database connection unavailable";
    }
}
