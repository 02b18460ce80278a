/*
 * Sends HTTP requests to a web API, either through an external curl process or through
 * HttpWebRequest, chosen by the WebServiceMode in a per-instance settings object. Construction
 * stores the result of Clone on the given settings and runs CheckCurlExists. In Curl mode that
 * step finds a curl binary, fills default arguments and a temp directory, and falls back to
 * HttpRequest mode when no binary is found. Request validates its arguments, counts the call and
 * dispatches to RequestCurl or RequestHttp; both expand the {apiKey} placeholder and build the
 * full URL from EndPoint and the method path through FormatUrl.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Diagnostics;
using com.torrino.common;
using Newtonsoft.Json;

namespace com.torrino.web
{
    public class WebApiClientBase
    {
        /// <summary>
        /// Candidate curl locations, tried in this order by CheckCurlExists; the first existing
        /// file wins. Entries containing CurlAppToken have that token replaced with the settings'
        /// ApplicationPath before the check.
        /// </summary>
        private readonly string[] CurlProgram =
        {
            "/usr/bin/curl"
            , CurlAppToken + "/bin/curl"
            , "/system/xbin/curl"
            , "/data/local/bin/curl"
            , "C:\\Windows\\System32\\curl.exe"
            , CurlAppToken + "bin\\curl.exe"
        };

        public const int ProcessTimeoutInMsShort = 30000;
        public const int ProcessTimeoutInMsLong  = 120000;
        private const string CurlContentType = "application/json; charset=utf-8";
        private const string CurlAccept = "*/*";
        private const string CurlAppToken = "<APPPATH>";
        private const string CurlProxy = "<PROXYSERVER>";
        private const string CurlProxyUser = "<PROXYUSER>";
        private const string CurlProxyPass = "<PROXYPASS>";
        private const string CurlProxyProtocol = "https://";
        /// <summary>
        /// 60000 ms times 60 is 3,600,000 ms; RequestCurl waits this long for curl to exit before
        /// killing it.
        /// </summary>
        private const int CurlMaximumWait = 60000 * 60; // 60 minutes
        /// <summary>
        /// Set only by CheckCurlExists; while it is false, Request switches Curl mode to
        /// HttpRequest before dispatching.
        /// </summary>
        protected bool CurlBinaryFound = false;
        /// <summary>
        /// Built by CheckCurlExists as either the proxy server alone or user:password@server, and
        /// passed to curl with --proxy when non-empty.
        /// </summary>
        private string CurlProxyString = "";
        protected SourceThread _sourceThread = SourceThread.System;

        public WebApiClientConnectionSettings AppSettings { get; set; }

        public string BaseUrl { get; set; }
        public string Module { get; set; }

        public string FormatEndPoint(string url)
        {
            string quote = "";
            
            // Set the alternate url.  This comes from the settings file or can be passed as an override.
            if ( !string.IsNullOrEmpty(AppSettings.AlternateUrl) )
            {
                url = AppSettings.AlternateUrl;
            }

            if (!url.EndsWith("/", StringComparison.Ordinal))
            {
                quote = "/";
            }

            if ( string.IsNullOrEmpty(AppSettings.AltPort) )
            {
                return url + quote;
            }
            
            return url.TrimEnd('/') + ":" + AppSettings.AltPort + "/";
        }

        /// <summary>
        /// Format the Base and Module properties into the complete endpoint.
        /// 
        /// if AlternateUrl is set then EndPoint will revert to the value in AlternateUrl.
        /// </summary>
        public string EndPoint
        {
            get
            {
                string quote = "";
                string addquote = "";

                // Set the alternate url.  This comes from the settings file or can be passed as an override.
                if ( !string.IsNullOrEmpty(AppSettings.AlternateUrl) )
                {
                    BaseUrl = AppSettings.AlternateUrl;
                }

                if (!BaseUrl.EndsWith("/", StringComparison.Ordinal))
                {
                    quote = "/";
                }
                
                if ( Module.StartsWith("/", StringComparison.Ordinal ) )
                {
                    Module  = Module.Substring(1, Module.Length - 1);
                }

                // An empty Module adds no slash, so the result is just the base URL with its
                // trailing slash.
                if (!string.IsNullOrEmpty(Module) && !Module.EndsWith("/", StringComparison.Ordinal))
                {
                    addquote = "/";
                }

                if ( string.IsNullOrEmpty(AppSettings.AltPort) )
                {
                    return BaseUrl + quote + Module + addquote;
                }
                
                return BaseUrl.TrimEnd('/') + ":" + AppSettings.AltPort + "/" + Module + addquote;
            }
        }

        /// <summary>
        /// This is the general method interface used to call the request methods for this class.
        /// 
        /// Depending on how the class is initialised depends on how the call is made.  
        /// By default http or https should be used.  
        /// 
        /// Execution is based on the AppSetting.WebServiceMode enumum
        /// </summary>
        public string Request(string httpMethod, string methodEndpoint, string jsonBody)
        {
             // Delegates with the configured TimeoutInMilliSeconds, so callers of this overload
             // cannot set a per-call timeout.
             LogWriter.WriteLine(0, "HTTP Request " + httpMethod + " " + methodEndpoint + " " + jsonBody, LogMode.Verbose, _sourceThread);

             return Request(httpMethod, methodEndpoint, jsonBody, AppSettings.TimeoutInMilliSeconds);
        }
        
        /// <summary>
        /// Runs curl as a child process. The JSON body goes through a temp .xml file and the
        /// response comes back through a temp .txt file, both named by a random number in
        /// ExternalDownloadTempPath. Returns the response text, or an empty string when curl exits
        /// non-zero or cannot be started; most other failures are logged and swallowed. Throws
        /// FileNotFoundException only when no curl binary exists even after CheckCurlExists runs
        /// again.
        /// </summary>
        public string RequestCurl(string httpMethod, string methodEndpoint, string jsonBody, int timeoutInMilliSeconds)
        {        
            // Check to see if the method has been called without the setup being handled,
            // for example, C# called without the external.downloader node being defined.
            if ( string.IsNullOrEmpty(AppSettings.ExternalDownloadTempPath) )
            {
                // Repeats the default from CheckCurlExists, because that step does nothing unless
                // the mode is Curl. The separator suffix matters because file names are appended
                // below by plain concatenation.
                AppSettings.ExternalDownloadTempPath = Path.Combine(AppSettings.ApplicationPath, GLOBAL.DIRECTORY_DOWNLOADS);
                if(!AppSettings.ExternalDownloadTempPath.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal)) {
                    AppSettings.ExternalDownloadTempPath += GLOBAL.DIRECTORY_SEPERATOR;
                }
            }

            string output = String.Empty;
            // Both temp file names share this id, so the .xml request and the .txt response of one
            // call can be matched.
            int randomId = new Random().Next(int.MaxValue);
			int exitCode = 0;
			
            ProcessStartInfo pInfo = new ProcessStartInfo();
            Process p = new Process();

            // Setup temporary files for curl in/out, curl insists on using a temp file.
            string tempOutputFile = AppSettings.ExternalDownloadTempPath + randomId + ".txt";
            string tempInputFile = AppSettings.ExternalDownloadTempPath + randomId + ".xml";

            if (!File.Exists(AppSettings.ExternalDownloaderApp))
            {
                // Retries discovery, which may set ExternalDownloaderApp; the second check decides
                // whether the call can proceed.
                CheckCurlExists(AppSettings);
            }
                
            if (!File.Exists(AppSettings.ExternalDownloaderApp))
            {
                LogWriter.WriteLine(0,"Curl Not Found", LogMode.Error, _sourceThread);
                throw new FileNotFoundException("Curl Not Found Exception, Please install cURL.");
            }
            
            try
            {
                // The file is written even for an empty body. It is passed to curl only when
                // jsonBody is non-empty, but the finally block removes it either way.
                using (StreamWriter tempRequestWriter = new StreamWriter(tempInputFile))
                {
                    tempRequestWriter.Write(jsonBody);
                }
                                    
                // Add Request Parameters.
                pInfo.FileName = AppSettings.ExternalDownloaderApp;
                
                // Format the method endpoint
                methodEndpoint = methodEndpoint.Replace("{apiKey}", AppSettings.ApiKey);

                // Add the command line arguements for more output for troubleshooting
                pInfo.Arguments += AppSettings.ExternalDownloaderArgs + " -s";

                // CurlProxyString may hold the proxy password; MaskSecrets hides it before the
                // command line is logged.
                if (!String.IsNullOrEmpty(CurlProxyString))
                {
                    pInfo.Arguments += " --proxy " + QuoteArgument(CurlProxyString);
                }

                pInfo.Arguments += " --anyauth ";
                if (AppSettings.IgnoreCertificates)
                {
                    pInfo.Arguments += " -k";
                }
                // -K - makes curl read extra config from standard input. The username and password
                // are written there after start, which keeps them out of the argument string that
                // is logged.
                pInfo.Arguments += " -K -";
                pInfo.Arguments += " -H \"Content-Type: application/json; charset=utf-8\"";
                if (!string.IsNullOrEmpty(jsonBody))
                {
                    // The @ prefix makes curl send the file's content as the body rather than the
                    // path text.
                    pInfo.Arguments += " -d " + QuoteArgument("@" + tempInputFile);
                }
                
                // Curl takes whole seconds, so milliseconds are rounded up: 30000 gives 30 and
                // 1500 gives 2. A zero timeout adds no option, and the overall wait is still
                // bounded by CurlMaximumWait.
                if (timeoutInMilliSeconds != 0)
                { pInfo.Arguments += " --connect-timeout " + ((timeoutInMilliSeconds + 999) / 1000); }

                pInfo.Arguments += " -X " + httpMethod;
                
                // Format the complete url correctly.
                pInfo.Arguments += " " + QuoteArgument(FormatUrl(EndPoint, methodEndpoint).ToString());

                // Add the temp txt output file
                pInfo.Arguments += " -o " + QuoteArgument(tempOutputFile);

                // Standard input must be redirected for the credentials written below, and
                // redirection requires UseShellExecute to be false.
                pInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pInfo.CreateNoWindow = true;
                pInfo.UseShellExecute = false;
                pInfo.RedirectStandardInput = true;

                // Secrets are masked in both the logged and the console copy of the command line.
                LogWriter.WriteLine(0,MaskSecrets(pInfo.FileName + " " + pInfo.Arguments), LogMode.Verbose, _sourceThread);
Console.WriteLine(MaskSecrets(pInfo.FileName + " " + pInfo.Arguments));
                p = Process.Start(pInfo);
                
                try
                {
                    // Returning here still runs the outer finally, so the temp files are deleted.
                    if (p == null)
                    {
                        return String.Empty;
                    }

                    // Writes the curl config line user = "name:password". Backslashes are escaped
                    // first and double quotes second, so the quoted value survives curl's config
                    // parsing; closing the stream ends the config.
                    p.StandardInput.WriteLine("user = \"" + (AppSettings.Username + ":" + AppSettings.Password).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
                    p.StandardInput.Close();

                    // If curl is still running after CurlMaximumWait, it is killed before the exit
                    // code is read.
                    p.WaitForExit(CurlMaximumWait); // Maximum duration of asset download from the feed in this case
                    if (!p.HasExited)
                        p.Kill();

                    exitCode = p.ExitCode;
                }
                catch (Exception ex)
                {
                    // A failure here leaves exitCode at 0, so the output file is still read below
                    // if it exists.
                    LogWriter.WriteLine(0,"Curl Error: " + ex.Message, LogMode.Error, _sourceThread);
                }

                // Check the outcome of the process
				if (exitCode != 0)
				{
					LogWriter.WriteLine(0,"Curl Error: " + exitCode, LogMode.Error, _sourceThread);
				}
				else
				{
					if (File.Exists(tempOutputFile))
					{
						using (StreamReader strm = new StreamReader(tempOutputFile))
						{
							output = strm.ReadToEnd();
						}
					}
            	}
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(0,"RequestCurl " + ex.Message, LogMode.Error, _sourceThread);
            }
            finally
            {
            	try
            	{
                	if (p != null)
                    	p.Close();
            	}
            	catch (Exception ex)
            	{
                	LogWriter.WriteLine(0,"RequestCurl CloseProcess: " + ex.Message, LogMode.Error, _sourceThread);
            	}
				finally
				{
					if (p != null)
						p.Dispose();
					
					p = null;
				}
            	try
            	{
            		// Curl takes a small time to release the resource files
            		System.Threading.Thread.Sleep(1000);
                	// Each deletion has its own try, so a failure on the input file does not stop
                	// the output file from being removed.
                	if (File.Exists(tempInputFile))
                	{
                    	File.Delete(tempInputFile);
                	}
            	}
            	catch (Exception ex)
            	{
                	LogWriter.WriteLine(0,"RequestCurl DeleteRequestFile: " + ex.Message, LogMode.Error, _sourceThread);
            	}
            	try
            	{
                	if (File.Exists(tempOutputFile))
                	{
                    	File.Delete(tempOutputFile);
                	}
            	}
            	catch (Exception ex)
            	{
                	LogWriter.WriteLine(0,"RequestCurl DeleteResponseFile: " + ex.Message, LogMode.Error, _sourceThread);
            	}
            }

            // With a non-zero exit code, callers get an empty string, the same as for an empty
            // response.
            if (exitCode != 0)
				return String.Empty;

            return output;
        }

        /// <summary>
        /// Sends the request through HttpWebRequest, using the same URL building as RequestCurl,
        /// and returns the response body. On a WebException that carries a response, the error body
        /// is deserialized to WebApiCustomResponse and thrown as WebApiException; otherwise the
        /// WebException is rethrown.
        /// </summary>
        public string RequestHttp(string httpMethod, string methodEndpoint, string jsonBody, int timeoutInMilliSeconds)
        {
            HttpWebRequest webRequest = null;
            NetworkCredential proxyUser = null;
            string output = string.Empty;

            try
            {
                // Format the method endpoint
                methodEndpoint = methodEndpoint.Replace("{apiKey}", AppSettings.ApiKey);

                // Configure the Request
                webRequest = (HttpWebRequest)WebRequest.Create(FormatUrl(EndPoint, methodEndpoint));
                // Unlike RequestCurl, the timeout is applied as given, in milliseconds.
                webRequest.Timeout = timeoutInMilliSeconds;
                webRequest.ContentType = CurlContentType;
                webRequest.Accept = CurlAccept;
                webRequest.Method = httpMethod;

                if (AppSettings.IgnoreCertificates)
                {
                    // Accepts any server certificate for this request only, since the callback is
                    // set on the request rather than globally.
                    webRequest.ServerCertificateValidationCallback = (sender, cert, chain, ssl) => true;
                }

                NetworkCredential credentials;
                if (string.IsNullOrEmpty(AppSettings.Domain))
                {
                    credentials = new NetworkCredential(AppSettings.Username, AppSettings.Password);
                }
                else
                {
                    credentials = new NetworkCredential(AppSettings.Username, AppSettings.Password, AppSettings.Domain);
                }
                
                // Extend a credential cache object to contain the credential. Add to the request.
                if (AppSettings.UseCredentialCache) 
                {
                    // Registers the credentials for the ntlm scheme only, with EndPoint as the URI
                    // prefix, so other authentication schemes get no credentials from the cache.
                    CredentialCache credentialCache = new CredentialCache 
                    {
                        {new Uri(EndPoint), "ntlm", credentials}
                    };

                    webRequest.Credentials = credentialCache;
                }
                else if (!string.IsNullOrEmpty(credentials.UserName))
                {
                    webRequest.Credentials = credentials;
                }

                // Add proxy configuration if settings are present ...if testing in house
                if (!string.IsNullOrEmpty(AppSettings.ProxyServer))
                {
                    if (!string.IsNullOrEmpty(AppSettings.ProxyUser))
                    {
                        proxyUser = new NetworkCredential(AppSettings.ProxyUser,AppSettings.ProxyPassword);
                    }
                    // bypassOnLocal false sends local addresses through the proxy too; proxyUser
                    // stays null when no proxy user is set.
                    var proxy = new WebProxy(AppSettings.ProxyServer, false, null) { Credentials = proxyUser };
                    webRequest.Proxy = proxy;
                }
                
                if (!string.IsNullOrEmpty(jsonBody))
                {
                    // ContentLength must be the UTF-8 byte count, not the string length, and must
                    // be set before the request stream is opened.
                    byte[] body = new UTF8Encoding().GetBytes(jsonBody);
                    webRequest.ContentLength = body.Length;

                    using (Stream webRequestStream = webRequest.GetRequestStream())
                    {
                        webRequestStream.Write(body, 0, body.Length);
                    }
                }

                // Perform the http processing
                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                {
                    using (StreamReader streamReader1 = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException()))
                    {
                        output = streamReader1.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                // Error responses with a body are converted to WebApiException. That exception
                // leaves this block, because only JsonReaderException is caught here.
                try
                {
                    if (ex.Response != null)
                    {
                        using (StreamReader streamReader1 = new StreamReader(ex.Response.GetResponseStream() ?? throw new InvalidOperationException()))
                        {
                            output = streamReader1.ReadToEnd();
                        }

                        JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                        WebApiCustomResponse webApiException =
                            jsonSerializer.Deserialize<WebApiCustomResponse>(output);
                        throw new WebApiException(webApiException);
                    }
                }
                catch (JsonReaderException)
                {
                    // The body could not be parsed as the error shape, so the original
                    // WebException is passed on.
                    throw ex;
                }

                // Reached only when the WebException has no response.
                throw;
            }
            finally
            {
                webRequest = null;
            }
            
            return output;
        }
        
        /// <summary>
        /// Validates its arguments, then dispatches by WebServiceMode. When no curl binary was
        /// found, Curl mode is downgraded to HttpRequest for this call and later ones.
        /// WebApiRequestCounter.Count is incremented once per dispatched call, before the request
        /// runs, so failed requests are counted too.
        /// </summary>
        public string Request(string httpMethod, string methodEndpoint, string jsonBody, int timeoutInMilliSeconds)
        {
            if (string.IsNullOrEmpty(httpMethod))
            { throw new Exception("WebApiClientBase :: Request :: The method endpoint cannot be blank or empty"); }

            if (string.IsNullOrEmpty(methodEndpoint))
            { throw new Exception("WebApiClientBase :: Request :: The http method cannot be blank or empty"); }
            
            // Check the WebClientMode.  If not default to https if possible.

            if (AppSettings.WebServiceMode == WebClientMode.Curl)
            {
                // Check if Curl Availability ok
                if (!CurlBinaryFound)
                {
                    AppSettings.WebServiceMode = WebClientMode.HttpRequest;
                }
            }
            
            WebApiRequestCounter.Count++;

            switch (AppSettings.WebServiceMode)
            {
                case WebClientMode.Curl:
                    return RequestCurl(httpMethod, methodEndpoint, jsonBody, timeoutInMilliSeconds);

                case WebClientMode.WebService:
                case WebClientMode.HttpRequest:
                case WebClientMode.WebApi:
                    return RequestHttp(httpMethod, methodEndpoint, jsonBody, timeoutInMilliSeconds);
                default:
                    throw new NotSupportedException();
            }
        }
        
        private Uri FormatUrl(params string[] urlParts) 
        {
            string combinedUrl = string.Empty;

            foreach (string urlPart in urlParts) 
            {
                //Why do this because the EndPoint will kill the combinedUrl if the 
                // BaseUrl does not have the / terminator.  It is supposed to default to
                // the Base Uri but generates an invalid url error
                if (urlPart.Length > 0)
                {
                    if (urlPart.EndsWith("/", StringComparison.Ordinal))
                    {
                        combinedUrl += urlPart;
                    }
                    else 
                    {
                        combinedUrl = combinedUrl + urlPart + "/";
                    }
                }
            }

            if (combinedUrl.EndsWith("/", StringComparison.Ordinal))
            {
               combinedUrl = combinedUrl.Substring(0, combinedUrl.Length - 1);
            }
            
            return new Uri(combinedUrl);
        }

        /// <summary>
        /// Wraps value in double quotes using Windows command-line escaping. Backslashes are
        /// literal unless they precede a quote, so a run before a quote is doubled plus one
        /// escaping backslash. A trailing run is doubled because the closing quote follows.
        /// Example: a"b becomes "a\"b", C:\tmp\ becomes "C:\tmp\\", and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            StringBuilder quoted = new StringBuilder("\"");
            // Counts pending backslashes; they are emitted only once the next character decides
            // whether they need doubling.
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (ch == '"')
                {
                    quoted.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    quoted.Append('\\', backslashes);
                }

                backslashes = 0;
                quoted.Append(ch);
            }

            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// Replaces every occurrence of the password, the proxy password and the API key with
        /// asterisks. Empty secrets are skipped, because String.Replace rejects an empty search
        /// string.
        /// </summary>
        private string MaskSecrets(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (!string.IsNullOrEmpty(AppSettings.Password))
            {
                text = text.Replace(AppSettings.Password, "********");
            }

            if (!string.IsNullOrEmpty(AppSettings.ProxyPassword))
            {
                text = text.Replace(AppSettings.ProxyPassword, "********");
            }

            if (!string.IsNullOrEmpty(AppSettings.ApiKey))
            {
                text = text.Replace(AppSettings.ApiKey, "********");
            }

            return text;
        }

        /// <summary>
        /// Later mode switches and path defaults are made on AppSettings. Discovery runs
        /// immediately, so curl availability is settled here unless RequestCurl retries it.
        /// </summary>
        public WebApiClientBase(WebApiClientConnectionSettings connectionSettings, SourceThread thread)
        {
            AppSettings = connectionSettings.Clone();
            _sourceThread = thread;

            // Defensive checks and programming
            CheckCurlExists(connectionSettings);
        }
        
        /// <summary>
        /// Same as the other constructor, but leaves _sourceThread at SourceThread.System for log
        /// entries.
        /// </summary>
        public WebApiClientBase(WebApiClientConnectionSettings connectionSettings)
        {
            AppSettings = connectionSettings.Clone();
            
            // Defensive checks and programming
            CheckCurlExists(connectionSettings);
        }

        /// <summary>
        /// Acts only in Curl mode. Keeps a configured ExternalDownloaderApp if that file exists,
        /// otherwise takes the first existing CurlProgram entry. It then fills default arguments
        /// and the temp directory, builds CurlProxyString, and switches AppSettings to HttpRequest
        /// if no binary was found. Any exception is logged and swallowed, which can leave
        /// CurlBinaryFound false.
        /// </summary>
        private void CheckCurlExists(WebApiClientConnectionSettings connectionSettings)
        {
            // Look for the presense of CURL
            try
            {
                if (AppSettings.WebServiceMode == WebClientMode.Curl) 
                {
                    if (!File.Exists(AppSettings.ExternalDownloaderApp))
                    {
                        // Checks for the presence of curl binary in the following directory locations
                        foreach (string binary in CurlProgram)
                        {
                            string curlPath = binary;
                            curlPath = curlPath.Replace(CurlAppToken, connectionSettings.ApplicationPath);
                            if (File.Exists(curlPath))
                            {
                                LogWriter.WriteLine(0,
                                    "Curl Webmode configured curl found at: " + curlPath
                                    , LogMode.Information, _sourceThread);
                                AppSettings.ExternalDownloaderApp = curlPath;
                                CurlBinaryFound = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        CurlBinaryFound = true;
                    }

                    // Set some defaults if not configured.
                    if (string.IsNullOrEmpty(AppSettings.ExternalDownloaderArgs))
                    {
                        // Fills only empty arguments; configured arguments are kept as they are.
                        AppSettings.ExternalDownloaderArgs = AppSettings.IgnoreCertificates ? "-k" : string.Empty;
                    }
                            
                    if (string.IsNullOrEmpty(AppSettings.ExternalDownloadTempPath))
                    {
                        AppSettings.ExternalDownloadTempPath = Path.Combine(connectionSettings.ApplicationPath, GLOBAL.DIRECTORY_DOWNLOADS);
						if (!AppSettings.ExternalDownloadTempPath.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal)) {
							AppSettings.ExternalDownloadTempPath += GLOBAL.DIRECTORY_SEPERATOR;
						}
                    }
                            
                    // A failure to create the directory is logged and otherwise ignored.
                    if (!Directory.Exists(AppSettings.ExternalDownloadTempPath))
                    {
                        if ( string.IsNullOrEmpty(AppSettings.ExternalDownloadTempPath))
                        {
                            if (!string.IsNullOrEmpty(connectionSettings.ApplicationPath))
                            {
                                AppSettings.ExternalDownloadTempPath = Path.Combine(connectionSettings.ApplicationPath, GLOBAL.DIRECTORY_DOWNLOADS);
								if ( !AppSettings.ExternalDownloadTempPath.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal) ) {
									AppSettings.ExternalDownloadTempPath += GLOBAL.DIRECTORY_SEPERATOR;
								}
                            }
                        }

                        try
                        {
                            Directory.CreateDirectory(AppSettings.ExternalDownloadTempPath);
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteLine(ex.Message, LogMode.Error, _sourceThread);
                        }
                    }
                
                    if (!String.IsNullOrEmpty(AppSettings.ProxyServer))
                    {
                    if (String.IsNullOrEmpty(AppSettings.ProxyUser))
                    {
                        CurlProxyString = AppSettings.ProxyServer;
                    }
                    else
                    {
                        // Credentials are embedded as user:password@server; MaskSecrets hides the
                        // password in the log line below.
                        CurlProxyString = AppSettings.ProxyUser+":"+AppSettings.ProxyPassword+"@"+AppSettings.ProxyServer;
                    }
                        LogWriter.WriteLine(0,"Curl Proxy: using " + MaskSecrets(CurlProxyString), LogMode.Warning, _sourceThread);
                    }
                
                    if (!CurlBinaryFound)
                    {
LogWriter.WriteLine(0,"Curl Webmode selected but curl could not be found, default to https", LogMode.Verbose, _sourceThread);

                        // Switching the mode here makes Request use HttpWebRequest for this
                        // instance from then on.
                        AppSettings.WebServiceMode = WebClientMode.HttpRequest;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(0,"CheckCurl " + ex.Message, LogMode.Error, _sourceThread);
            }
        }

        /// <summary>
        /// Deletes every .txt and .xml file directly in the temp directory, which are the
        /// extensions RequestCurl uses, whoever wrote them. Matching is ordinal and case-sensitive.
        /// A failure on one file is logged and the loop continues.
        /// </summary>
        public void CleanCache()
        {
            try
            {
                if (string.IsNullOrEmpty(AppSettings.ExternalDownloadTempPath))
                { 
                    AppSettings.ExternalDownloadTempPath = Path.Combine(AppSettings.ApplicationPath, GLOBAL.DIRECTORY_DOWNLOADS);
                }
                    
                foreach (string file in Directory.GetFiles(AppSettings.ExternalDownloadTempPath))
                {
                    try
                    {
                        if(file.EndsWith(".txt", StringComparison.Ordinal) | file.EndsWith(".xml", StringComparison.Ordinal))
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(0,"Failed to remove temp file " + file + " " + ex.Message, LogMode.Error, _sourceThread);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(0,"Failed to clean the cache directory.  " + ex.Message, LogMode.Error, _sourceThread);
            }
        }
    }
}
