// Runs the management web API stand-in (stubs/ApiServer) on a free loopback port over a temp data folder.
namespace BackEnd.Tests.Support
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using com.torrino.config;
    using com.torrino.web;

    public sealed class ApiStandIn : IDisposable
    {
        private readonly ApiServer.ApiServer _server;
        private int _queued;

        public ApiStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            DataFolder = Path.Combine(Path.GetTempPath(), "backend-api-" + Guid.NewGuid().ToString("N"));
            Url = "http://127.0.0.1:" + Port + "/";
            _server = new ApiServer.ApiServer(Port, DataFolder);
            _server.Start();
        }

        public int Port { get; }
        public string Url { get; }
        public string DataFolder { get; }

        /// <summary>New download settings (defaults) pointing at the stand-in (ALTURL = Url, HttpRequest mode).</summary>
        public DownloadSettings Settings
        {
            get
            {
                var settings = new DownloadSettings(null);
                PointAt(settings);
                return settings;
            }
        }

        public void PointAt(WebApiClientConnectionSettings settings)
        {
            settings.AlternateUrl = Url;
            settings.AltPort = "";
            settings.WebServiceMode = WebClientMode.HttpRequest;
        }

        /// <summary>Stores the answer to GET path (path without leading '/', e.g. v1/player/KEY/zone).</summary>
        public void Put(string path, string json)
        {
            var file = Local(path) + ".json";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }

        /// <summary>Queues a one-time answer for path; queued answers are served oldest first, before Put's.</summary>
        public void Queue(string path, string json)
        {
            var folder = Local(path) + ".queue";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, Interlocked.Increment(ref _queued).ToString("D6") + ".json"), json);
        }

        /// <summary>Stores a file served by the download API (v1/download/{id}/file?fileName=name).</summary>
        public void PutFile(string fileName, byte[] bytes)
        {
            var file = Path.Combine(DataFolder, "files", fileName.Replace('\\', '/').TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }

        /// <summary>The bodies POSTed or PUT to path, one a line (empty when none).</summary>
        public string[] Posted(string path)
        {
            var file = Local(path) + ".posted";
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        private string Local(string path)
        {
            return Path.Combine(DataFolder, path.Trim('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public void Dispose()
        {
            _server.Stop();
            try { Directory.Delete(DataFolder, true); }
            catch (IOException) { }
        }
    }
}
