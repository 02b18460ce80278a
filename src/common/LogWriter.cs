/*
 * Fans each formatted log line out to several sinks held in static properties, which Init clears
 * and start-up code then sets. One lock covers the whole fan-out, so lines from different threads
 * reach each file whole and in a single order, and LastMessage matches the last line written. File
 * failures inside Append are printed to the console and swallowed.
 */
namespace com.torrino.common
{
    using System;
    using System.Globalization;
    using System.IO;
    using com.torrino.player;

    /// <summary>
    /// Writes each line (time, channel, mode, source, message; tab-separated) to the console,
    /// to PlayerLogs when set and to ExtraLoggingFile (under ExtraLoggingPath when relative)
    /// when set. Playback lines (SourceThread.User) also go to the channel's daily file under
    /// ExtraLoggingPath (yyyyMMdd_ChannelN.log), which the log view reads. A file that reached
    /// ExtraLoggingMaxLength bytes is moved to ".1" and started anew.
    /// </summary>
    public static class LogWriter
    {
        private static readonly object _lock = new object();

        public static string ExtraLoggingPath { get; set; }
        public static string ExtraLoggingFile { get; set; }
        /// <summary>
        /// A value of zero or less turns rotation off, so files then grow without limit.
        /// </summary>
        public static int ExtraLoggingMaxLength { get; set; }
        /// <summary>
        /// Keeps the raw message with its line breaks, unlike the flattened text that is written
        /// out. It is updated even when the file writes fail.
        /// </summary>
        public static string LastMessage { get; private set; } = string.Empty;
        public static LogFile PlayerLogs { get; set; }

        public static void Init()
        {
            lock (_lock)
            {
                ExtraLoggingPath = null;
                ExtraLoggingFile = null;
                ExtraLoggingMaxLength = 0;
                PlayerLogs = null;
                LastMessage = string.Empty;
            }
        }

        public static void WriteLine(string message, LogMode mode, SourceThread sourceThread)
        {
            WriteLine(0, message, mode, sourceThread);
        }

        public static void WriteLine(int channelIndex, string message, LogMode mode, SourceThread sourceThread)
        {
            if (mode == LogMode.Verbose && !GLOBAL.MODE_LOGGING_VERBOSE)
                return;

            DateTime now = DateTime.Now;
            // "a\r\nb" becomes "a b": "\r\n" is replaced first, so a Windows line break yields one
            // space, not two.
            string text = (message ?? string.Empty).Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
            // The invariant culture keeps the timestamp's digits and separators the same on every
            // locale. Mode and source print as enum names, such as Error and Player.
            string line = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\t" + channelIndex + "\t" + mode + "\t" + sourceThread + "\t" + text;

            lock (_lock)
            {
                LastMessage = message ?? string.Empty;
                Console.WriteLine(line);
                PlayerLogs?.Add(new LogData { TimeStamp = now, Mode = mode, Source = sourceThread, Message = text });

                if (!string.IsNullOrEmpty(ExtraLoggingFile))
                    Append(Path.Combine(ExtraLoggingPath ?? string.Empty, ExtraLoggingFile), line);

                if (sourceThread == SourceThread.User && !string.IsNullOrEmpty(ExtraLoggingPath))
                    Append(Path.Combine(ExtraLoggingPath, now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "_" + GLOBAL.SETTINGS_CHANNEL_USER + channelIndex + GLOBAL.FILE_EXTENSION_LOGS_V2), line);
            }
        }

        private static void Append(string fileName, string line)
        {
            try
            {
                string directory = Path.GetDirectoryName(fileName);
                // A bare file name has an empty directory part, so no folder is created.
                if (!string.IsNullOrEmpty(directory))
                    Directory.CreateDirectory(directory);

                var info = new FileInfo(fileName);
                // Keeps one backup. With a limit of 1000 and a 1000-byte file, the old .1 is
                // deleted (File.Delete ignores a missing file), the file becomes .1, and this line
                // starts a new file.
                if (ExtraLoggingMaxLength > 0 && info.Exists && info.Length >= ExtraLoggingMaxLength)
                {
                    File.Delete(fileName + ".1");
                    File.Move(fileName, fileName + ".1");
                }

                File.AppendAllText(fileName, line + Environment.NewLine);
            }
            catch (Exception ex)
            {
                // Written straight to the console, not through WriteLine, so a failing file cannot
                // start a loop.
                Console.WriteLine("LogWriter " + ex.Message);
            }
        }
    }
}
