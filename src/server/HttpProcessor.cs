/*
 * Serves one accepted socket as a minimal HTTP/1.0 endpoint for remote-control commands.
 * HttpProcess wraps the socket in a stream reader and writer, then loops ParseRequest, ReadHeaders
 * and WriteResponse. WriteResponse hands the URL to DlphttpRequest.Parse with the code given at
 * construction, runs the resulting command through MessageParser and writes the reply text as the
 * body. A static counter shared by all instances tracks running processors, and ParseRequest
 * answers 502 once it exceeds ten. Status lines and headers go through the StreamWriter, which is
 * flushed each time, while body bytes go straight to the NetworkStream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.server
{
   
    public class HttpProcessor : IDisposable
    {
        // this has threads (processes) that run for sending remote control commands
        static int _threads;

        /// <summary>
        /// The code handed to DlphttpRequest.Parse for every request on this connection.
        /// </summary>
        readonly string _writecode = "";

        readonly Socket _s;
        NetworkStream _ns;
        StreamReader _sr;
        StreamWriter _sw;
        string _method;
        string _url;
        string _protocol;
        Hashtable _headers;
        string _request;
        readonly bool _keepAlive;
        int _numRequests;
        /// <summary>
        /// Copy buffer for response bodies; each NetworkStream.Write in WriteResponse sends at most
        /// this many bytes.
        /// </summary>
        byte[] _bytes = new byte[4096];

        public HttpProcessor(string docRoot, Socket s, string validcode)
        {
            _s = s;
            _writecode = validcode;
            _headers = new Hashtable();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the reader, writer and stream before closing the socket. Nulling _bytes and
        /// _headers means the instance cannot serve again after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            _sr?.Dispose();

            _sw?.Dispose();

            _ns?.Dispose();

            _s?.Close();

            _headers = null;
            _bytes = null;
        }

        public void HttpProcess()
        {
            try
            {
                // The static _threads counter covers every instance and changes only through
                // Interlocked. It is raised before the streams open and lowered in finally, so a
                // failure anywhere still frees the slot.
                Interlocked.Increment(ref _threads);
                _ns = new NetworkStream(_s, FileAccess.ReadWrite);
                _sr = new StreamReader(_ns);
                _sw = new StreamWriter(_ns);

                // A request whose headers fail to parse is skipped and the loop reads the next
                // request line. ParseRequest returning false ends the connection.
                while (ParseRequest())
                {
                    if (ReadHeaders())
                    {
                        WriteResponse();

                        // With _keepAlive false, the connection ends after the first response,
                        // which matches the "Connection: close" header that WriteResult sends.
                        if (!_keepAlive)
                        {
                            _ns.Close();
                            _s.Shutdown(SocketShutdown.Both);
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Interlocked.Decrement(ref _threads);
                // Disposal happens here, so the instance must not be used after HttpProcess
                // returns.
                Dispose(true);
            }
        }

        public bool ParseRequest()
        {
            try
            {
                _numRequests++;
                // The shared count includes this processor, so the eleventh concurrent one gets
                // 502 and its connection ends.
                if (_threads > 10)
                {
                    WriteError(502, "Server temporarily overloaded");
                    return false;
                }

                try
                {
                    _request = null;
                    // A read error leaves _request null, which is handled the same as the client
                    // closing the connection.
                    _request = _sr.ReadLine();
                }
                catch (IOException)
                {
                    // shouldn't be any error handling for this - if the request is null we exit
                }

                if (_request == null)
                {
                    return false;
                }

                string[] tokens = _request.Split(' ');
                // Expects "METHOD URL PROTOCOL"; a URL containing a raw space gives more than
                // three tokens and is rejected.
                if (tokens.Length != 3)
                {
                    WriteError(400, "Bad request");
                    return false;
                }

                _method = tokens[0];
                _url = tokens[1];
                if (!_url.StartsWith("/"))
                {
                    WriteError(400, "Bad URL");
                    return false;
                }

                int pos = 0;
                // Decodes %XX escapes in place. For "/a%20b", pos is 2, HexUnescape returns ' '
                // and moves pos to 5, which gives "/a b". The search resumes at start + 1, so a
                // '%' produced by decoding "%25" is kept rather than decoded again. An invalid
                // escape yields the '%' itself and advances one character.
                while ((pos = _url.IndexOf("%", pos, StringComparison.Ordinal)) != -1)
                {
                    int start = pos;
                    _url = _url.Substring(0, pos) + Uri.HexUnescape(_url, ref pos) + _url.Substring(pos);
                    pos = start + 1;
                }

                _protocol = tokens[2];
                if (!_protocol.StartsWith("HTTP/"))
                {
                    WriteError(400, "Bad protocol: " + _protocol);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool ReadHeaders()
        {
            try
            {
                string line;
                string last = null;

                // Reads up to the blank line that ends the header block, and a line starting with
                // whitespace is appended to the previous header's value. Returns false if the
                // stream ends first, or after sending 400 for a line without a colon.
                while ((line = _sr.ReadLine()) != null && line != "")
                {
                    if (last != null && Char.IsWhiteSpace(line[0]))
                    {
                        _headers[last] += line;
                    }
                    else
                    {
                        int offset = line.IndexOf(":", StringComparison.Ordinal);
                        if (offset != -1)
                        {
                            last = line.Substring(0, offset);
                            string value = line.Substring(offset + 1).Trim();
                            _headers[last] = value;
                        }
                        else
                        {
                            WriteError(400, "Bad header: " + line);
                            return false;
                        }
                    }
                }
                return line != null;
            }
            catch
            {
                return false;
            }
        }

        public void WriteResponse()
        {
            try
            {
                // do a simple test to see if the remote port support is active
                if (_url.ToLower().EndsWith("test"))
                {
                    WriteError(200, "OK");
                    return;
                }

                DlphttpRequest request = new DlphttpRequest();

                if (request.Parse(_url, _writecode))
                {
                    string response = "OK";

                    List<PlayerCommand> Cmds = new List<PlayerCommand> {request.Command};

                    // The reply is the value of the last message that is neither CommandExecuted
                    // nor CommandId. If no message qualifies, the default "OK" stays.
                    foreach (PlayerMessage m in MessageParser.Parse(Cmds))
                    {
                        if (m.Code != PlayerMessages.CommandExecuted && m.Code != PlayerMessages.CommandId)
                        {
                            response = m.Value;
                        }
                    }

                    // An empty value from the parser gives 403 rather than an empty 200 body.
                    if (!string.IsNullOrEmpty(response))
                    {
                        MemoryStream ms = null;
                        
                        try
                        {
                            ms = new MemoryStream(Encoding.UTF8.GetBytes(response));
                            ms.Position = 0;

                            long fileLength = ms.Length;

                            // Content-Length is the UTF-8 byte count, not the character count of
                            // response.
                            WriteSuccess(ms.Length);

                            using (BufferedStream bs = new BufferedStream(ms))
                            {
                                // The BufferedStream now owns ms and disposes it, and clearing the
                                // local stops the finally block from disposing it a second time.
                                ms = null;

                                int read;
                                // Copies in chunks of at most 4096 bytes, and fileLength stops the
                                // loop once the declared length has been written.
                                while (fileLength > 0 && (read = bs.Read(_bytes, 0, (int) Math.Min(fileLength, _bytes.Length))) != 0)
                                {
                                    _ns.Write(_bytes, 0, read);
                                    fileLength -= read;
                                }

                                _ns.Flush();
                            }
                        }
                        finally
                        {
                            ms?.Dispose();
                        }
                    }
                    else
                    {
                        WriteForbidden();
                    }
                }
                else
                {
                    WriteForbidden();
                }
            }
            catch (FileNotFoundException)
            {
                // File-system exceptions map to 404 and 403; any other exception is dropped
                // without writing a response.
                WriteFailure();
            }
            catch (DirectoryNotFoundException)
            {
                WriteForbidden();
            }
            catch
            {
            }
        }

        public void WriteSuccess(long length)
        {
            WriteResult(200, "OK", length);
        }

        public void WriteFailure()
        {
            WriteError(404, "File not found");
        }

        public void WriteForbidden()
        {
            WriteError(403, "Forbidden");
        }

        public void WriteError(int status, string message)
        {
            try
            {
                // The body is a small HTML heading repeating the status, and its Length is sent as
                // Content-Length.
                string content = "<h1>HTTP/1.0 " + status + " " + message + "</h1>";

                WriteResult(status, message, content.Length);

                _sw.Write(content);
                _sw.Flush();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the status line, the Content-Length and Connection headers and the blank
        /// separator, then flushes so that body bytes later written to _ns come after the headers.
        /// </summary>
        public void WriteResult(int status, string message, long length)
        {
            try
            {
                _sw.Write("HTTP/1.0 " + status + " " + message + "\r\n");
                _sw.Write("Content-Length: " + length + "\r\n");
                _sw.Write(_keepAlive ? "Connection: Keep-Alive\r\n" : "Connection: close\r\n");
                _sw.Write("\r\n");
                _sw.Flush();
            }
            catch
            {
            }
        }
    }
}
