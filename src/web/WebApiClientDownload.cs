/*
 * Client for the download web API that fetches a file's hash, size, metadata or a byte range,
 * building URL-escaped queries and passing them to the inherited Request. Each of the four fetch
 * methods catches every exception, logs its message at Verbose and returns a sentinel, null or -1
 * for the size, and returns the same sentinel for an empty response, so a caller cannot tell a
 * failure from an empty reply. The constructor applies the built-in host and module only when the
 * base left BaseUrl empty.
 */
using System;
using System.Net.Sockets;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;

using com.torrino.common;
using com.torrino.downloader;

namespace com.torrino.web
{
    public class WebApiClientDownload : WebApiClientBase
    {
        #region Application lifetime methods

        /// <summary>
        /// As in the other clients, defaults and the log line apply only when the base left BaseUrl
        /// empty.
        /// </summary>
        public WebApiClientDownload(WebApiClientConnectionSettings connectionSettings, SourceThread thread) : base(connectionSettings, thread)
        {
            if (string.IsNullOrEmpty(BaseUrl))
            {
                //DNS
                BaseUrl = "https://api-download.musicservice.example"; //external
                Module = WebApiReferenceLibrary.Download.Url;

                LogWriter.WriteLine("WebApiClientDownload " + BaseUrl + Module, LogMode.Verbose, _sourceThread);
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Unlike the file methods, this has no catch, so a failed test reaches the caller as an
        /// exception; the response is discarded.
        /// </summary>
        public bool Test()
        {
            string url = @"test/?apiKey={apiKey}";

            string response = Request("GET", url, string.Empty);

            return true;
        }

        #endregion

        #region Public Methods

        public string GetFileHash(string downloadId, string fileName)
        {
            try
            {
                // Get standard serializer
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                string url = @"{downloadId}/file/hash/?apiKey={apiKey}&fileName={fileName}";
                // downloadId and fileName are URL encoded, so a file name with spaces, '&' or '#'
                // keeps the query intact.
                url = url.Replace("{downloadId}", Uri.EscapeDataString(downloadId));
                // A null downloadId or fileName makes EscapeDataString throw, which the catch
                // below turns into a null result.
                url = url.Replace("{fileName}", Uri.EscapeDataString(fileName));

                string response = Request("GET", url, string.Empty);

                // The reply is parsed as a JSON string, so the quoted text "abc" comes back as abc
                // without quotes.
                if (!String.IsNullOrEmpty(response))
                    return serializer.Deserialize<string>(response);
                else
                    return null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetFileHash " + ex.Message, LogMode.Verbose, _sourceThread);
                return null;
            }
        }

        public long GetFileSize(string downloadId, string fileName)
        {
            try
            {
                // Get standard serializer
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                string url = @"{downloadId}/file/size/?apiKey={apiKey}&fileName={fileName}";
                url = url.Replace("{downloadId}", Uri.EscapeDataString(downloadId));
                url = url.Replace("{fileName}", Uri.EscapeDataString(fileName));

                string response = Request("GET", url, string.Empty);

                // -1 marks both an empty reply and any failure, so a real size is always 0 or
                // more.
                if (!String.IsNullOrEmpty(response))
                    return serializer.Deserialize<long>(response);
                else
                    return -1;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetFileSize " + ex.Message, LogMode.Verbose, _sourceThread);
                return -1;
            }
        }

        public DownloadFileInfo DownloadFile(string downloadId, string filename, long offsetInBytes, int sizeInBytes)
        {
            try
            {
                // Get standard serializer
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                string url = @"{downloadId}/file/?apiKey={apiKey}&fileName={fileName}&offsetInBytes={offsetInBytes}&sizeInBytes={sizeInBytes}";
                url = url.Replace("{downloadId}", Uri.EscapeDataString(downloadId));
                url = url.Replace("{fileName}", Uri.EscapeDataString(filename));
                url = url.Replace("{offsetInBytes}", offsetInBytes.ToString());
                // Offset and size are written as plain integers, e.g. offset 1048576 and size
                // 65536 give "&offsetInBytes=1048576&sizeInBytes=65536", and are passed through as
                // given.
                url = url.Replace("{sizeInBytes}", sizeInBytes.ToString());

                string response = Request("GET", url, string.Empty);

                if (!String.IsNullOrEmpty(response))
                    return serializer.Deserialize<DownloadFileInfo>(response);
                else
                    return null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("DownloadFile " + ex.Message, LogMode.Verbose, _sourceThread);
                return null;
            }
        }

        public DownloadFileInfo GetDownloadFileInfo(string downloadId, string filename)
        {
            try
            {
                // Get standard serializer
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                string url = @"{downloadId}/file/info/?apiKey={apiKey}&fileName={fileName}";
                url = url.Replace("{downloadId}", Uri.EscapeDataString(downloadId));
                url = url.Replace("{fileName}", Uri.EscapeDataString(filename));

                // Same query as DownloadFile without the byte range, parsed into the same
                // DownloadFileInfo type.
                string response = Request("GET", url, string.Empty);

                if (!String.IsNullOrEmpty(response))
                    return serializer.Deserialize<DownloadFileInfo>(response);
                else
                    return null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("GetDownloadFileInfo " + ex.Message, LogMode.Verbose, _sourceThread);
                return null;
            }
        }
        #endregion
    }
}
