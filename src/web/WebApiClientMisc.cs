/*
 * Client for a further API module, defaulting to WebApiReferenceLibrary.RemoteControl.Url, that
 * offers a connectivity test and a call posting a user id to obtain an int.
 */
using System.Net.Sockets;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;

using com.torrino.common;
using com.torrino.discover;

namespace com.torrino.web
{
    public class WebApiClientMisc : WebApiClientBase
    {
        #region Application lifetime methods

        /// <summary>
        /// Web Api client defaulting to defined information.
        /// </summary>
        public WebApiClientMisc(WebApiClientConnectionSettings connectionSettings, SourceThread thread) : base(connectionSettings, thread)
        {
            // The default host, module and log line apply only when the base left BaseUrl empty.
            if (string.IsNullOrEmpty(BaseUrl))
            {
                //DNS
                BaseUrl = "https://api.musicservice.example"; //external                
                Module = WebApiReferenceLibrary.RemoteControl.Url;

                LogWriter.WriteLine("WebApiClientMisc " + BaseUrl + Module, LogMode.Verbose, _sourceThread);
            }
        }

        /// <summary>
        /// Web Api client defaulting to defined information.
        /// </summary>
        public WebApiClientMisc(WebApiClientConnectionSettings connectionSettings, string baseUrl, SourceThread thread)
            : base(connectionSettings, thread)
        {
            // BaseUrl is overwritten even when the base set it, null included; Module gets the
            // default only if still empty.
            BaseUrl = baseUrl;
            if (string.IsNullOrEmpty(Module))
                Module = WebApiReferenceLibrary.RemoteControl.Url;
        }

        /// <summary>
        /// Web Api client defaulting to defined information.
        /// </summary>
        public WebApiClientMisc(WebApiClientConnectionSettings connectionSettings, string baseUrl, string module, SourceThread thread)
            : base(connectionSettings, thread)
        {
            // Both values are taken as given with no fallback, so null or empty arguments stay
            // null or empty.
            BaseUrl = baseUrl;
            Module = module;
        }

        #endregion

        #region Public Static Methods

        public bool Test()
        {
            string url = @"test/?apiKey={apiKey}";

            string response = Request("GET", url, string.Empty);

            return true;
        }

        public int SetCrmSessionToken(int userId)
        {
            // Get standard serializer
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // The user id goes as the JSON body, e.g. 42 is sent as "42", and the reply is parsed
            // as an int.
            string url = @"crm/sessiontoken/?apiKey={apiKey}";            

            //deserialize with standard deserializer
            return serializer.Deserialize<int>(Request("POST", url, serializer.Serialize(userId)));
        }

        #endregion
    }
}
