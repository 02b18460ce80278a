// Stand-in for the management web API (the player, download, discover, misc and dashboard modules), which can't be
// reached from here. A small HttpListener program on 127.0.0.1:PORT serving a data folder that a test or a run fills:
//   GET/DELETE <path>       -> the oldest file of <data>/<path>.queue/ (taken away), else <data>/<path>.json, else the
//                              content file <data>/<path> (else <data>/files/<path>), else 404 with the API's error body
//   POST/PUT <path>         -> the body is appended to <data>/<path>.posted (one body a line), then answered as GET,
//                              else as the client expects: [] for status messages, true for play logs, the count of a
//                              synchronised list, else the body itself (echo)
//   v1/download/{id}/file[/info|/hash|/size]?fileName=..  -> computed from the real file <data>/files/<fileName>
//   licencestatus and install-code searches                -> always refused
// <path> is the URL path without its leading and trailing '/', e.g. v1/player/<licence>/zone.
namespace ApiServer
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Web;

    public class ApiServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFolder;
        private readonly object _lock = new object();

        public ApiServer(int port, string dataFolder)
        {
            _dataFolder = dataFolder;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            var server = new ApiServer(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : "api-data");
            server.Start();
            Console.WriteLine("ApiServer listening on 127.0.0.1, data " + Path.GetFullPath(server._dataFolder));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Directory.CreateDirectory(_dataFolder);
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    try
                    {
                        var context = _listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Handle(context));
                    }
                    catch (Exception)
                    {
                        // Stopped.
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            string answer;
            byte[] content = null;
            try
            {
                var request = context.Request;
                string path = request.Url.AbsolutePath.Trim('/');
                var query = HttpUtility.ParseQueryString(request.Url.Query);
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                string[] segments = path.Split('/');

                if (segments.Contains("licencestatus") || query["installCode"] != null)
                {
                    status = 403;
                    answer = Error(403, 4031, "Refused: this stand-in grants no licence.");
                }
                else if (segments.Length >= 4 && segments[1] == "download" && segments[3] == "file")
                {
                    answer = FileAnswer(segments.Length > 4 ? segments[4] : "", query, out status);
                }
                else
                {
                    answer = Stored(path, request.HttpMethod, body, out status);
                    string file = Path.Combine(_dataFolder, path.Replace('/', Path.DirectorySeparatorChar));
                    if (!File.Exists(file)) file = Path.Combine(_dataFolder, "files", path.Replace('/', Path.DirectorySeparatorChar));
                    if (status == 404 && File.Exists(file))
                    {
                        status = 200;
                        content = File.ReadAllBytes(file);
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                answer = Error(500, 5002, ex.Message);
            }

            var bytes = content ?? Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = content == null ? "application/json; charset=utf-8" : "application/octet-stream";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Stored(string path, string method, string body, out int status)
        {
            status = 200;
            string file = Path.Combine(_dataFolder, path.Replace('/', Path.DirectorySeparatorChar));
            lock (_lock)
            {
                bool write = method == "POST" || method == "PUT";
                if (write)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.AppendAllText(file + ".posted", body.Replace("\n", " ") + "\n");
                }

                if (Directory.Exists(file + ".queue"))
                {
                    var next = Directory.GetFiles(file + ".queue").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
                    if (next != null)
                    {
                        string queued = File.ReadAllText(next);
                        File.Delete(next);
                        return queued;
                    }
                }

                if (File.Exists(file + ".json"))
                    return File.ReadAllText(file + ".json");

                if (!write)
                {
                    status = 404;
                    return Error(404, 4040, "Not found: " + path);
                }
            }

            string last = path.Split('/').Last();
            if (last == "message")
                return "[]";
            if (last == "playlog")
                return "true";
            if (last == "track" && body.TrimStart().StartsWith("[", StringComparison.Ordinal))
                return Newtonsoft.Json.Linq.JArray.Parse(body).Count.ToString();
            return body;
        }

        private string FileAnswer(string what, System.Collections.Specialized.NameValueCollection query, out int status)
        {
            status = 200;
            string file = Path.Combine(_dataFolder, "files", (query["fileName"] ?? "").Replace('\\', '/').TrimStart('/'));
            if (!File.Exists(file))
            {
                status = 404;
                return Error(404, 4040, "No such file: " + query["fileName"]);
            }

            byte[] data = File.ReadAllBytes(file);
            switch (what)
            {
                case "hash":
                    return Quote(Md5(data));
                case "size":
                    return data.LongLength.ToString();
                case "info":
                    return "{\"Hash\":" + Quote(Md5(data)) + ",\"Size\":" + data.LongLength + ",\"Data\":null}";
                default:
                    long offset = long.Parse(query["offsetInBytes"] ?? "0");
                    int size = int.Parse(query["sizeInBytes"] ?? data.Length.ToString());
                    var part = data.Skip((int)Math.Min(offset, data.LongLength)).Take(size).ToArray();
                    return "{\"Hash\":" + Quote(Md5(part)) + ",\"Size\":" + part.Length + ",\"Data\":\"" + Convert.ToBase64String(part) + "\"}";
            }
        }

        private static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(data));
        }

        private static string Quote(string text)
        {
            return Newtonsoft.Json.JsonConvert.ToString(text);
        }

        private static string Error(int status, int code, string message)
        {
            return "{\"Status\":" + status + ",\"Code\":" + code + ",\"Message\":" + Quote(message) + ",\"MessageDetail\":null,\"ValidationMessages\":null}";
        }
    }
}
