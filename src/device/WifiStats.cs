/*
 * Reads wireless link statistics, either from /proc/net/wireless or by running the check_wifi
 * script and reading /tmp/wlan0.log afterwards. Both parsers turn the data into a MobileData whose
 * Network is "Wi-Fi" and whose Details holds the raw text. Both take the third non-empty line,
 * split it on spaces, and read its third and fourth fields as quality and signal. A missing file
 * gives null, while a parse error is logged and still returns the partly filled object.
 * ParseSignal maps a dBm level to a 1 to 100 scale, and ParsePercentage turns "a/b" text into a
 * percent.
 */
namespace com.torrino.device
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using com.torrino.common;

    public class WifiStats
    {
        public const string WifiCheck = "/usr/bin/check_wifi";

        private const string LinkQualityToken = "Link Quality=";
        private const string LinkQualitySubToken = "quality=";

        private const string SignalLevelToken = "Signal level=";
        private const string SignalLevelSubToken = "level=";

        private const string FrequencyToken = "Frequency:";

        private const string NetworkTypeToken = "Wi-Fi";

        /// <summary>
        /// Parse wireless file /proc/net/wireless
        /// </summary>
        /// <returns></returns>
        public MobileData ParseWireless()
        {
            MobileData data = new MobileData();

            try
            {
                if (!File.Exists("/proc/net/wireless"))
                {
                    return null;
                }

                string wirelessData = "";
                using (StreamReader streamReader = new StreamReader("/proc/net/wireless"))
                {
                    wirelessData = streamReader.ReadToEnd();
                }

                // In /proc/net/wireless the first two lines are headers, so lines[2] is the first
                // interface row, and any further interfaces are ignored. For a row like "wlan0:
                // 0000 70. -40. ...", items[2] is "70." and items[3] is "-40.".
                string[] lines = wirelessData.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                data.Details = wirelessData;
                data.Network = NetworkTypeToken;

                if (lines.GetUpperBound(0) >= 2)
                {
                    string[] items = lines[2].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    if (items.GetUpperBound(0) >= 3)
                    {
                        // Replacing the dot with a space and then trimming turns "-40." into "-40"
                        // and "70." into "70".
                        data.Signal = items[3].Replace('.', ' ').Trim();
                        data.Quality = items[2].Replace('.', ' ').Trim();
                    }
                }

                // The object's ToString output is what gets logged, fields joined by spaces.
                LogWriter.WriteLine("WiFiParse " + data, LogMode.Verbose, SourceThread.Server);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine("WiFiParse " + e.Message, LogMode.Error, SourceThread.Server);
            }

            return data;
        }

        /// <summary>
        /// Parse wireless command output /usr/bin/check_wifi
        /// Wireless data for /tmp/wlan0.log
        /// </summary>
        public MobileData Parse()
        {
            MobileData data = new MobileData();

            try
            {
                if (!File.Exists(WifiCheck))
                {
                    return null;
                }

                using (Process process = new Process())
                {
                    process.StartInfo.FileName = WifiCheck;
                    process.Start();
                    // Waits at most five seconds. The code then goes on whether or not the script
                    // has finished, and reads whatever the log holds at that moment.
                    process.WaitForExit(5000); //wait for 5 seconds    
                }

                // Checked only after the script has run, because the script is what the code
                // relies on to produce this file.
                if (!File.Exists("/tmp/wlan0.log"))
                {
                    return null;
                }

                string wirelessData = "";
                using (StreamReader streamReader = new StreamReader("/tmp/wlan0.log"))
                {
                    wirelessData = streamReader.ReadToEnd();
                }

                string[] lines = wirelessData.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                data.Details = wirelessData;
                data.Network = NetworkTypeToken;

                // Uses the same row and field positions as ParseWireless, so the log is read as if
                // it had the /proc/net/wireless layout.
                if (lines.GetUpperBound(0) >= 2)
                {
                    string[] items = lines[2].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    if (items.GetUpperBound(0) >= 3)
                    {
                        data.Signal = items[3].Replace('.', ' ').Trim();
                        data.Quality = items[2].Replace('.', ' ').Trim();
                    }
                }

                LogWriter.WriteLine("WiFiParse " + data, LogMode.Verbose, SourceThread.Server);
            }
            catch (Exception e)
            {
                LogWriter.WriteLine("WiFiParse " + e.Message, LogMode.Error, SourceThread.Server);
            }

            return data;
        }

        /// <summary>
        /// Divides the two parts of "a/b" and scales to a percent, so "35/70" gives "50".
        /// Convert.ToInt32 rounds halves to even. Text that does not parse, a missing denominator,
        /// or a zero denominator (infinity, which overflows the conversion) is logged, and the
        /// input is returned unchanged.
        /// </summary>
        private string ParsePercentage(string quality)
        {
            try
            {
                string[] qaulityLevels = quality.Split("/".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                double percent1 = Convert.ToDouble(qaulityLevels[0]);
                double percent2 = Convert.ToDouble(qaulityLevels[1]);
                int per = Convert.ToInt32((percent1 / percent2) * 100);
                return per.ToString();
            }
            catch (Exception e)
            {
                LogWriter.WriteLine("WiFiParse " + e.Message, LogMode.Error, SourceThread.Server);
                return quality;
            }
        }

        /// <summary>
        /// Maps a dBm level onto a 1 to 100 scale. A level of -50 or above gives "100", -100 or
        /// below gives "1", and values in between give 2 × (level + 100), so -75 gives "50". Text
        /// that does not parse gives "-1", and parsing follows the current culture's number format.
        /// </summary>
        public string ParseSignal(string signal)
        {
            try
            {
                double maxSignal = -50;
                double minSignal = -100;
                double level;
                if (!double.TryParse(signal, out level))
                {
                    return "-1";
                }

                if (level >= maxSignal)
                {
                    return "100";
                }

                if (level <= minSignal)
                {
                    return "1";
                }

                return Convert.ToInt32(2 * (level + 100)).ToString();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return signal;
            }
        }
    }
}
