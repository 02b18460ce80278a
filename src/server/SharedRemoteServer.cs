using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.torrino.common;
using com.torrino.device;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.web;

namespace com.torrino.server
{
    /// <summary>
    /// The remote-control server: listens on ip:port and answers each connection with an
    /// HttpProcessor on its own thread. Requests must end with ValidationCode (or the magic key).
    /// </summary>
    public class SharedRemoteServer
    {
        private TcpListener _listener;
        private string _docRoot;
        private PlayerConnection _connection;

        public string ValidationCode { get; set; }

        /// <summary>
        /// This player as a remote controller sees it, with the current validation code.
        /// </summary>
        public PlayerConnection Connection
        {
            get
            {
                // Start must have run first, since _connection is only set there; the code is
                // copied on every read so it follows later changes to ValidationCode.
                _connection.AuthCode = ValidationCode;
                return _connection;
            }
        }

        public void Start(int port, string docRoot, string ip, List<string> channelNames, string siteName, Guid licenceKey, LicenceStatus licenceStatus, string authCode)
        {
            try
            {
                // Stopping first frees the previous listener's port before binding again.
                Stop();
                _docRoot = docRoot;
                ValidationCode = authCode;
                // An empty ip listens on all interfaces; text that is no address makes Parse
                // throw, which is logged below and leaves the server stopped.
                IPAddress address = string.IsNullOrEmpty(ip) ? IPAddress.Any : IPAddress.Parse(ip);
                // On all interfaces every local address is advertised, and Address takes the
                // first, or null when there is none.
                List<string> addresses = address.Equals(IPAddress.Any) ? NetworkDevice.GetIpAddress(false) : new List<string> { address.ToString() };
                _connection = new PlayerConnection
                {
                    Name = siteName,
                    Address = addresses.FirstOrDefault(),
                    Channels = channelNames,
                    Network = addresses.Select(a => GLOBAL.REMOTE_PROTOCOL + a + ":" + port).ToList(),
                    LicenceKey = licenceKey,
                    MacAddress = DLP.GeneralSettings.MachineKey,
                    LicenceKeyStatus = licenceStatus,
                    Version = DLP.CurrentVersion
                };

                _listener = new TcpListener(address, port);
                _listener.Start();
                // The listener goes in as the thread argument, so the loop keeps using the one it
                // was started with even after _listener is replaced.
                new Thread(Listen) { Name = "RemoteServer", IsBackground = true }.Start(_listener);
                LogWriter.WriteLine("Remote control server listening on " + address + ":" + port, LogMode.Information, SourceThread.RemoteServer);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Remote control server start " + ex.Message, LogMode.Error, SourceThread.RemoteServer);
            }
        }

        public void Stop()
        {
            try
            {
                _listener?.Stop();
                // Cleared so a second Stop does nothing.
                _listener = null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Remote control server stop " + ex.Message, LogMode.Error, SourceThread.RemoteServer);
            }
        }

        /// <summary>
        /// Ends when the listener is stopped.
        /// </summary>
        private void Listen(object listener)
        {
            try
            {
                // Checked only between connections; a blocked AcceptSocket ends only when the
                // listener is stopped.
                while (!GLOBAL.MODE_SHUTDOWN_APP)
                {
                    // Stopping the listener makes this throw, which is the normal way the loop
                    // ends and is logged as information below.
                    Socket socket = ((TcpListener)listener).AcceptSocket();
                    // The code is read for each connection, so a changed ValidationCode applies to
                    // new connections only.
                    var processor = new HttpProcessor(_docRoot, socket, ValidationCode);
                    new Thread(processor.HttpProcess) { Name = "HttpProcessor", IsBackground = true }.Start();
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                LogWriter.WriteLine("Remote control server stopped", LogMode.Information, SourceThread.RemoteServer);
            }
        }
    }
}
