/*
 * Holds the connection and download options shared by the web API client and its downloaders:
 * credentials, proxy details, timeout, buffer sizes, transfer mode, external downloader command
 * and temp folder. Instances are passed by reference, so the file transfer service and the
 * downloader can change fields in place, such as filling in the temp path or switching the mode. A
 * copy constructor and a shallow Clone give callers their own instance to change.
 */
using System;
using com.torrino.common;
using com.torrino.device;

namespace com.torrino.web
{
    public class WebApiClientConnectionSettings : ICloneable
    {
        #region Constructors

        /// <summary>
        /// Proxy fields start as empty strings rather than null, so the IsNullOrEmpty checks on
        /// them see "no proxy". The timeout starts at 30,000 ms and the direct-download ceiling at
        /// 20,000,000 bytes. Every other property keeps its type default.
        /// </summary>
        public WebApiClientConnectionSettings(bool useMicrosoftDateHandling, string apiKey, string username, string password, string domain)
        {
            ApiKey = apiKey;
            Username = username;
            Password = password;
            Domain = domain;

            ProxyServer = string.Empty;
            ProxyUser = string.Empty;
            ProxyPassword = string.Empty;

            TimeoutInMilliSeconds = 30000;
            MaxDirectDownloadSizeBytes = 20000000;
        }

        /// <summary>
        /// Every property keeps its type default here: null strings, false flags and zero numbers.
        /// A zero MaxDirectDownloadSizeBytes means only a size of 0 or less passes the
        /// direct-download test in CheckMethod.
        /// </summary>
        public WebApiClientConnectionSettings()
        {

        }

        /// <summary>
        /// Takes each value from baseObject property by property, so a null baseObject throws
        /// NullReferenceException before anything is set.
        /// </summary>
        public WebApiClientConnectionSettings(WebApiClientConnectionSettings baseObject)
        {
            ApiKey = baseObject.ApiKey;
            Username = baseObject.Username;
            Password = baseObject.Password;
            Domain = baseObject.Domain;

            ProxyServer = baseObject.ProxyServer;
            ProxyUser = baseObject.ProxyUser;
            ProxyPassword = baseObject.ProxyPassword;

            TimeoutInMilliSeconds = baseObject.TimeoutInMilliSeconds;
            UseCredentialCache = baseObject.UseCredentialCache;
            IgnoreCertificates = baseObject.IgnoreCertificates;
            
            WebServiceMode = baseObject.WebServiceMode;
            MaxDataSize = baseObject.MaxDataSize;

            MaxDirectDownloadSizeBytes = baseObject.MaxDirectDownloadSizeBytes;

            ExternalDownloaderApp = baseObject.ExternalDownloaderApp;
            ExternalDownloaderArgs = baseObject.ExternalDownloaderArgs;
            ExternalDownloadTempPath = baseObject.ExternalDownloadTempPath;
            
            MaxDirectDownloadSizeBytes = baseObject.MaxDirectDownloadSizeBytes;
            
            AltPort = baseObject.AltPort;
            AlternateUrl = baseObject.AlternateUrl;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The explicit interface member forwards to the typed Clone, so code holding an ICloneable
        /// gets the same shallow copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        public string ApiKey { get; set; }
        public string Domain { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        public string ProxyServer { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }

        public int TimeoutInMilliSeconds { get; set; }
        public bool UseCredentialCache { get; set; }
        public bool IgnoreCertificates { get; set; }

        public int MaxDataSize { get; set; }
        public int MaxDirectDownloadSizeBytes { get; set; }
        public WebClientMode WebServiceMode { get; set; }

        public string ExternalDownloaderApp { get; set; }
        public string ExternalDownloaderArgs { get; set; }
        public string ExternalDownloadTempPath { get; set; }
        public string ApplicationPath { get; set; }
        public string AltPort { get; set; }
        public string AlternateUrl { get; set; }


        #region Methods
        /// <summary>
        /// MemberwiseClone copies every backing field, ApplicationPath included. Strings are shared
        /// between the two instances, which is harmless because strings are immutable.
        /// </summary>
        public WebApiClientConnectionSettings Clone()
        {
            return (WebApiClientConnectionSettings) MemberwiseClone();
        }
        #endregion
    }
}
