/*
 * Drives a serial-attached device for one player channel, using two worker threads. The reader
 * thread polls the port. When the port is closed it reloads the device settings from an INI
 * section and reopens it; otherwise it parses incoming responses into LastStatusString and
 * LastInputSelected and asks the server to check in. The writer thread sends whatever command is
 * pending in RequestSendString once a second. Both threads and Stop take a lock on the current
 * SerialPort object. Start has to run first, because every log call reads Settings.Index.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using Nini.Config;

namespace com.torrino.dlp
{
    public class Rs232Daemon
	{
	    /// <summary>
	    /// This object is also the lock target for both threads and Stop. OpenPort(String) replaces
	    /// it with a new instance, so later locks are taken on the new object.
	    /// </summary>
	    private SerialPort _rs232Port = new SerialPort();
	    /// <summary>
	    /// ReadConfiguration replaces this on each reconnect attempt; until then it holds the
	    /// Rs232Configuration defaults.
	    /// </summary>
	    private Rs232Configuration _rs232Config = new Rs232Configuration();

	    private Thread _rs232DataReaderThread;
	    private Thread _rs232DataWriterThread;

        private PlayerSettings Settings { get; set; }
        private string RootPath { get; set; }
        public string LastStatusString { get; private set; }


        /// <summary>
        /// Sentinel meaning no input number has been parsed since the last open attempt; OpenPort
        /// resets LastInputSelected to it in its finally block.
        /// </summary>
        private const Int32 InputNotSet = -1;
	    /// <summary>
	    /// Holds the number that follows RspHeader in the most recent device response that carried
	    /// one.
	    /// </summary>
	    public Int32 LastInputSelected { get; private set; }

	    /// <summary>
	    /// Pending command that DataWriter sends within about a second and then clears to empty.
	    /// Setting it again before pickup overwrites the earlier value, so only the last one is
	    /// sent.
	    /// </summary>
	    public string RequestSendString { get; set; }
        /// <summary>
        /// Kept after sending so DataReader can treat a later OK response as confirmation of this
        /// request.
        /// </summary>
        public string LastRequestSendString { get; set; }


        public Rs232Daemon()
	    {
	        LastStatusString = "";
            LastInputSelected = InputNotSet;
	    }
       
        /// <summary>
        /// Does the same as Stop: sends the disconnect commands and aborts both worker threads.
        /// </summary>
        public void Dispose()
	    {
            Stop();
	    }

	    public void Start(String rootPath, PlayerSettings channelSettings)
	    {
	        // Settings and RootPath are stored before Stop runs so that Stop's logging and the
	        // threads' configuration reads have them. Stop ends any earlier threads, so calling
	        // Start again restarts cleanly.
	        try
	        {
                Settings = channelSettings;
                RootPath = rootPath;

                Stop();

                LogWriter.WriteLine(Settings.Index, "Starting RS232 Device Daemon", LogMode.Information, SourceThread.COMDevice);
                _rs232DataReaderThread = new Thread(DataReader) { Name = "DataReaderThread" };
                _rs232DataReaderThread.Start();
	            // Sleep(0) gives up the rest of the time slice so the new thread can begin
	            // running; it does not guarantee that the reader starts before the writer.
	            Thread.Sleep(0);
                _rs232DataWriterThread = new Thread(DataWriter) { Name = "DataWriterThread" };
                _rs232DataWriterThread.Start();
                Thread.Sleep(0);
            }
	        catch (Exception ex)
	        {
	            LogWriter.WriteLine(Settings.Index, "RS232Daemon.Start() " + ex.Message, LogMode.Error, SourceThread.COMDevice);
	        }
	    }
        public void Stop()
        {
            // Sends the OnDisconnect commands while holding the port lock, then aborts the writer
            // and then the reader. The reader's finally block closes the port on its way out.
            try
            {
                LogWriter.WriteLine(Settings.Index, "Stopping RS232 Device Daemon", LogMode.Information, SourceThread.COMDevice);
                lock (_rs232Port)
                {
                    OnDisconnect();
                    if (_rs232DataWriterThread != null) _rs232DataWriterThread.Abort();
                    if (_rs232DataReaderThread != null) _rs232DataReaderThread.Abort();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon.Start() " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
        }
        private void ReadConfiguration()
        {
            // Builds the path root/configuration/devices file from the GLOBAL constants and reads
            // the section named by Settings.DeviceRs232. If reading fails inside the initializer,
            // the assignment never happens and the previous _rs232Config stays in place. A failure
            // after that point leaves the new object only partly filled.
            try
            {
                LogWriter.WriteLine(Settings.Index, "Reading RS232 Device Configuration", LogMode.Verbose, SourceThread.COMDevice);
                String devicesFileName = RootPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_CONFIGURATION + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.SETTINGS_FILE_DEVICES + GLOBAL.FILE_EXTENSION_SETTING;
                String section = Settings.DeviceRs232;
                IConfigSource source = new IniConfigSource(devicesFileName);
                // A BaudRate of 0, the default, makes OpenPort(String) refuse the port. The enum
                // names are parsed case-insensitively, so "odd" matches Parity.Odd.
                _rs232Config = new Rs232Configuration
                    {
                        Port = Convert.ToString(source.Configs[section].Get("PORT", "COM1")),
                        BaudRate = Convert.ToInt32(source.Configs[section].Get("BAUDRATE", "0")),
                        DataBits = Convert.ToInt32(source.Configs[section].Get("DATABITS", "8")),
                        Parity = (Parity)Enum.Parse(typeof(Parity), source.Configs[section].Get("PARITY", "None"), true),
                        FlowControl = (Handshake)Enum.Parse(typeof(Handshake), source.Configs[section].Get("FLOWCONTROL", "None"), true),
                        StopBits = (StopBits)Enum.Parse(typeof(StopBits), source.Configs[section].Get("STOPBITS", "None"), true),
                        CmdType = (CommandType)Enum.Parse(typeof(CommandType), source.Configs[section].Get("COMMANDTYPE", "String"), true),
                        CmdPowerOn = Convert.ToString(source.Configs[section].Get("POWERON", "")),
                        CmdPowerOff = Convert.ToString(source.Configs[section].Get("POWEROFF", "")),
                        CmdCecOn = Convert.ToString(source.Configs[section].Get("CECON", "")),
                        CmdCecOff = Convert.ToString(source.Configs[section].Get("CECOFF", "")),
                        CmdStatus = Convert.ToString(source.Configs[section].Get("STATUS", "S")),
                        CmdDelimeter = Convert.ToString(source.Configs[section].Get("CMDDELIMETER", ",")),
                        CmdTerminator = FormatEscapeChars(Convert.ToString(source.Configs[section].Get("CMDTERMINATOR", ""))),
                        RspTerminator = FormatEscapeChars(Convert.ToString(source.Configs[section].Get("RSPTERMINATOR", ""))),
                        RspStatus = Convert.ToString(source.Configs[section].Get("RSPSTATUS", "1")),
                        RspOk = Convert.ToString(source.Configs[section].Get("RSPOK", "OK")),
                        RspHeader = Convert.ToString(source.Configs[section].Get("RSPHEADER", "")),
                    };
                // Connect and disconnect sequences are split on the command delimiter, so "PWR
                // ON,INPUT 1" with "," becomes two commands sent in that order.
                _rs232Config.OnConnect = FormatCmdToList(Convert.ToString(source.Configs[section].Get("ONCONNECT", "")), _rs232Config.CmdDelimeter);
                _rs232Config.OnDisconnect = FormatCmdToList(Convert.ToString(source.Configs[section].Get("ONDISCONNECT", "")), _rs232Config.CmdDelimeter);
                // Caps how many bytes DataReader collects per pass; the default is 100.
                _rs232Config.CmdMaxLength = Convert.ToInt32(source.Configs[section].Get("CMDMAXLENGTH", "100"));
                _rs232Config.CmdInputSelect = new List<String>();
                // Runs for cnt 1 through 9, giving nine entries. Index 0 holds SELECTINPUT1, and a
                // missing key defaults to "PORT 1", "PORT 2" and so on.
                for (Int32 cnt = 1; cnt < 10; cnt++)
                {
                    _rs232Config.CmdInputSelect.Add(Convert.ToString(source.Configs[section].Get("SELECTINPUT" + cnt, "PORT " + cnt)));
                }
                LogWriter.WriteLine(Settings.Index, "Read RS232 Device Configuration " + _rs232Config.ToString(Settings.Index), LogMode.Verbose, SourceThread.COMDevice);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "ReadConfiguration " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
        }
        private List<String> FormatCmdToList(String cmd, String delimeter)
        {
            // An empty delimiter keeps the whole text as one command. Otherwise empty pieces are
            // dropped, so "" or ",," gives an empty list and nothing is sent.
            try
            {
                if (String.IsNullOrEmpty(delimeter))
                {
                    return new List<String> {cmd};
                }
                return cmd.Split(delimeter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon FormatCmdToList() " + ex.Message, LogMode.Error, SourceThread.COMDevice);
                return new List<String> { cmd };
            }
        }
        /// <summary>
        /// Converts the literal two-character sequences \n and \r from the INI text into real LF
        /// and CR characters; for example "\r\n" typed in the file becomes CR LF.
        /// </summary>
        private String FormatEscapeChars(String value)
        {
            return value.Replace("\\n", "\n").Replace("\\r", "\r");
        }
        private String FormatCmdToString(String cmd, String terminator)
        {
            return cmd + terminator;
        }
        private List<Byte> FormatCmdToBytes(String cmd, String delimeter, String terminator)
        {
            // In Byte mode each delimited token must be a decimal value from 0 to 255; for example
            // "2,80,79" with "," yields bytes 2, 80 and 79. Terminator tokens are parsed the same
            // way and appended. Any parse failure is logged, null is returned, and the exception
            // this causes in WritePort is caught and logged there.
            try
            {
                List<Byte> values = new List<Byte>();
                foreach (String value in cmd.Split(delimeter.ToCharArray()).ToList())
                {
                    values.Add(Byte.Parse(value));
                }
                lock (_rs232Port)
                {
                    // The check reads CmdTerminator from the configuration rather than the
                    // terminator parameter; when it is empty, only the command bytes are returned.
                    if (String.IsNullOrEmpty(_rs232Config.CmdTerminator)) return values;
                    foreach (String value in terminator.Split(delimeter.ToCharArray()).ToList())
                    {
                        values.Add(Byte.Parse(value));
                    }
                }
                return values;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "ConvertCmdToBytes Failed " + cmd + " " + ex.Message, LogMode.Error, SourceThread.COMDevice);
                return null;
            }
        }

        private void OpenPort()
        {
            // Closes first, which sends the disconnect commands. It then tries either the named
            // port or, for "*", each system port name in the order returned, stopping at the first
            // one that opens. The finally block clears LastInputSelected so an input number from
            // an earlier connection is not reported.
            try
            {
                ClosePort();
                LogWriter.WriteLine(Settings.Index, "Opening RS232 Port", LogMode.Verbose, SourceThread.COMDevice);
                if (String.IsNullOrEmpty(_rs232Config.Port)) throw new Exception("PortName Empty or Null");
                if (_rs232Config.Port == "*")
                {
                    LogWriter.WriteLine(Settings.Index, "Device Port Search *", LogMode.Verbose, SourceThread.COMDevice);
                    String[] ports = SerialPort.GetPortNames();
                    foreach (String port in ports)
                    {
                        if (OpenPort(port))
                        {
                            LogWriter.WriteLine(Settings.Index, "Device Port Open " + port, LogMode.Verbose, SourceThread.COMDevice);
                            break;
                        }
                    }
                }
                else
                {
                    if (OpenPort(_rs232Config.Port)) LogWriter.WriteLine(Settings.Index, "Device Port Open " + _rs232Config.Port, LogMode.Verbose, SourceThread.COMDevice);
                }
                // After a successful open, OnConnect queues RspStatus for the writer thread rather
                // than writing it here.
                if (_rs232Port != null && _rs232Port.IsOpen) OnConnect();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
            finally
            {
                LastInputSelected = InputNotSet;
            }
        }
        private void ClosePort()
        {
            // Sends the disconnect commands before closing, and does this only when the port is
            // actually open.
            try
            {
                if (_rs232Port != null && _rs232Port.IsOpen)
                {
                    OnDisconnect();
                    LogWriter.WriteLine(Settings.Index, "Closing RS232 Port", LogMode.Verbose, SourceThread.COMDevice);
                    _rs232Port.Close();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
        }
        private void OnConnect()
        {
            // Only sets the pending command; the write itself happens on the DataWriter thread
            // after its next one-second sleep.
            try
            {
                lock (_rs232Port)
                {
                    RequestSendString = _rs232Config.RspStatus;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon OnConnect() " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
        }
        private void OnDisconnect()
        {
            // Writes each disconnect command immediately, on the calling thread. The lock is
            // re-entrant for the thread that already holds it, so calls from Stop or from
            // DataReader's reconnect path do not block themselves.
            try
            {
                lock (_rs232Port)
                {
                    LogWriter.WriteLine(Settings.Index, "RS232Daemon OnDisconnect. " + _rs232Config.OnDisconnect, LogMode.Verbose, SourceThread.COMDevice);
                    WritePort(_rs232Config.CmdType, _rs232Config.OnDisconnect, _rs232Config.CmdDelimeter, _rs232Config.CmdTerminator);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon OnConnect() " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
        }
	    private Boolean OpenPort(String portName)
	    {
	        // Creates a fresh SerialPort for every attempt, so a failed attempt leaves a closed
	        // object that DataReader sees as not open and retries later. A Parity failure abandons
	        // this port. StopBits and Handshake failures are only logged, and the port opens with
	        // the SerialPort defaults for those values. The method returns true only when Open
	        // succeeds.
	        try
	        {
                _rs232Port = new SerialPort(portName);
                if (_rs232Config.BaudRate <= 0) throw new Exception("Baudrate 0");
                _rs232Port.BaudRate = _rs232Config.BaudRate;
                // A DataBits value of zero or less leaves the SerialPort default in place.
                if (_rs232Config.DataBits > 0) _rs232Port.DataBits = _rs232Config.DataBits;
	            try
	            {
	                _rs232Port.Parity = _rs232Config.Parity;
	            }
	            catch (Exception ex)
	            {
                    LogWriter.WriteLine(Settings.Index, "RS232Daemon Error Setting Parity " + ex.Message, LogMode.Error, SourceThread.COMDevice);
	                return false;
	            }
	            try
	            {
	                _rs232Port.StopBits = _rs232Config.StopBits;
	            }
	            catch (Exception ex)
	            {
	                LogWriter.WriteLine(Settings.Index, "RS232Daemon Error Setting StopBits " + ex.Message, LogMode.Error, SourceThread.COMDevice);
	            }
	            try
	            {
	                _rs232Port.Handshake = _rs232Config.FlowControl;
	            }
	            catch (Exception ex)
	            {
	                LogWriter.WriteLine(Settings.Index, "RS232Daemon Error Setting Handshake " + ex.Message, LogMode.Error, SourceThread.COMDevice);
	            }
	            try
	            {
	                _rs232Port.Open();
                    LogWriter.WriteLine(Settings.Index, "Opened RS232 Port OK", LogMode.Verbose, SourceThread.COMDevice);
	                return true;
	            }
	            catch (Exception ex)
	            {
                    LogWriter.WriteLine(Settings.Index, "RS232Daemon Error Opening Port " + ex.Message, LogMode.Error, SourceThread.COMDevice);
	                return false;
	            }
	        }
	        catch (Exception ex)
	        {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon " + ex.Message, LogMode.Error, SourceThread.COMDevice);
	            return false;
	        }
	    }
        private void WritePort(CommandType cmdType, List<String> cmd, String delimeter, String terminator)
        {
            // Sends each list entry as a separate command, in list order.
            foreach (String cmdObject in cmd)
            {
                WritePort(cmdType, cmdObject, delimeter, terminator);
            }
        }
        private void WritePort(CommandType cmdType, String cmd, String delimeter, String terminator)
        {
            // Null or empty commands are skipped, and nothing is written unless the port is open.
            // String mode appends the terminator, so "PWR" with a CR terminator goes out as
            // "PWR\r". Any CommandType other than Byte or String writes nothing.
            try
            {
                if (String.IsNullOrEmpty(cmd)) return;
                switch (cmdType)
                {
                    case CommandType.Byte:
                        if (_rs232Port.IsOpen)
                        {
                            List<Byte> values = FormatCmdToBytes(cmd, delimeter, terminator);
                            _rs232Port.Write(values.ToArray(), 0, values.Count);
                        }
                        break;
                    case CommandType.String:
                        if (_rs232Port.IsOpen) _rs232Port.Write(FormatCmdToString(cmd, terminator));
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(Settings.Index, "RS232Daemon WritePort() " + ex.Message, LogMode.Error, SourceThread.COMDevice);
            }
        }
        private void DataWriter()
        {
            // Polls once a second until the shutdown flag is set. The write happens under the port
            // lock so it cannot interleave with DataReader's reading or reconnecting.
            while (!GLOBAL.MODE_SHUTDOWN_APP)
            {
                try
                {
                    Thread.Sleep(1000);
                    lock (_rs232Port)
                    {
                        if (!String.IsNullOrEmpty(RequestSendString))
                        {
                            try
                            {
                                try
                                {
                                    LastRequestSendString = RequestSendString;
                                    LogWriter.WriteLine(Settings.Index, "RS232Daemon Input Change Request. " + RequestSendString, LogMode.Verbose, SourceThread.COMDevice);
                                    WritePort(_rs232Config.CmdType, RequestSendString, _rs232Config.CmdDelimeter, _rs232Config.CmdTerminator);
                                }
                                catch (IndexOutOfRangeException)
                                {
                                }
                            }
                            finally
                            {
                                // Cleared in finally, so a command whose write fails is not
                                // retried on every later pass.
                                RequestSendString = "";
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // The abort raised by Stop ends the loop.
                    break;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(Settings.Index, "RS232Daemon " + ex.Message, LogMode.Error, SourceThread.COMDevice);
                }
            }
        }
        private void DataReader()
        {
            // Polls every 250 ms. When the port is closed it reloads the configuration, reopens
            // the port and then waits five seconds while still holding the lock, so the writer is
            // held back for that time.
            try
            {
                while (!GLOBAL.MODE_SHUTDOWN_APP)
                {
                    try
                    {
                        Thread.Sleep(250);
	                    if (_rs232Port == null) continue;
	                    lock (_rs232Port)
	                    {
	                        if (!_rs232Port.IsOpen)
	                        {
	                            ReadConfiguration();
	                            OpenPort();
	                            Thread.Sleep(5000);
	                        }
	                        if (!_rs232Port.IsOpen) continue;
	                        if (_rs232Port.BytesToRead == 0) continue;
	                        // The 500 ms timeout limits how long ReadByte can wait if the reported
	                        // bytes are not actually delivered.
	                        _rs232Port.ReadTimeout = 500;
	                        List<Byte> byteList = new List<Byte>();
	                        // Drains the available bytes into the buffer. At CmdMaxLength the byte
	                        // just read is discarded and the rest stay for the next pass; with a
	                        // limit of 100 and 150 bytes waiting, 100 are kept, the 101st is
	                        // dropped and 49 remain.
	                        while (!GLOBAL.MODE_SHUTDOWN_APP)
	                        {
	                            if (_rs232Port.BytesToRead == 0) break;
	                            Byte b = Convert.ToByte(_rs232Port.ReadByte());
	                            if (byteList.Count >= _rs232Config.CmdMaxLength) break;
	                            byteList.Add(b);
	                        }
	                        // Trim removes surrounding whitespace, including CR/LF terminators, so
	                        // a response made only of whitespace is ignored.
	                        String status = Encoding.Default.GetString(byteList.ToArray()).Trim();
	                        if (String.IsNullOrEmpty(status)) continue;

	                        LogWriter.WriteLine(Settings.Index, "RS232Daemon Input Changed " + (status), LogMode.Verbose, SourceThread.COMDevice);
	                        LastStatusString = status;
	                        // The OK match is case-insensitive and counts only when a command has
	                        // been recorded as sent.
	                        if (!String.IsNullOrEmpty(LastRequestSendString) && status.ToLower().Equals(_rs232Config.RspOk.ToLower()))
	                        {
	                            LogWriter.WriteLine(Settings.Index, "RS232Daemon Input Selected Confirmed" + (LastRequestSendString), LogMode.Verbose, SourceThread.COMDevice);
	                            DLP.Server.RequestCheckIn();
	                        }
	                        else if (status.ToLower().Contains(_rs232Config.RspHeader.ToLower()))
	                        {
	                            Int32 pos = status.ToLower().IndexOf(_rs232Config.RspHeader.ToLower(), StringComparison.Ordinal) + _rs232Config.RspHeader.Length;
	                            status = status.Substring(pos).Trim();
	                            Int32 statusValue = Convert.ToInt32(status);
	                            LastInputSelected = statusValue;
	                            // This compares text rather than numbers, so with RspStatus "1"
	                            // the response "01" takes the other branch. Both branches request
	                            // a check-in; only the log message differs.
	                            if (status.Equals(_rs232Config.RspStatus))
	                            {
                                    LogWriter.WriteLine(Settings.Index, "RS232Daemon Input Selected " + LastInputSelected, LogMode.Verbose, SourceThread.COMDevice);
	                                DLP.Server.RequestCheckIn();
	                            }
	                            else
	                            {
                                    LogWriter.WriteLine(Settings.Index, "RS232Daemon Other Selected " + LastInputSelected, LogMode.Verbose, SourceThread.COMDevice);
	                                DLP.Server.RequestCheckIn();
	                            }
	                        }
	                    }
                    }
                    catch (ThreadAbortException)
                    {
                        break;
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine(Settings.Index, "RS232Daemon " + ex.Message, LogMode.Error, SourceThread.COMDevice);
                    }
                }
            }
            finally
            {
                // Runs when the loop ends through the shutdown flag or an abort, closing the port
                // after sending its disconnect commands.
                ClosePort();
            }
        }
	}
}
