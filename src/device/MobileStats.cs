/*
 * Reads a modem log file and fills a MobileData from lines that carry SIM, network-type and
 * signal-quality markers. Parse returns null only when the file is missing. Otherwise it returns a
 * MobileData that may be only partly filled, because errors are written to the console and not
 * thrown.
 */
namespace com.torrino.device
{
    using global::System;
    using global::System.IO;

    public class MobileStats
    {
        /// <summary>
        /// Each line is tested against the tokens anywhere in its text using a culture-sensitive
        /// match. The SIM token is tested first, and only the first token that matches is used for
        /// a line.
        /// </summary>
        private const string SimTolken = "ICCID:";
        private const string NetTolken = "CNTI:";
        private const string SigTolken = "CSQ:";

        /// <summary>
        /// Parse the serial read log file
        /// </summary>
        /// <returns></returns>
        public MobileData Parse(string fileName)
        {
            MobileData data = new MobileData();

            try
            {
                if (!File.Exists(fileName))
                {
                    return null;
                }

                //read file
                string[] lines;
                using (StreamReader streamReader = new StreamReader(fileName))
                {
                    // Splitting on every newline character with RemoveEmptyEntries drops blank
                    // lines. It also drops the empty fragment a "\r\n" pair would leave.
                    lines = streamReader.ReadToEnd().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                }

                //parse lines
                foreach (string line in lines)
                {
                    if (line.IndexOf(SimTolken, StringComparison.CurrentCulture) >= 0)
                    {
                        // The value is taken after the first colon in the whole line, not after
                        // the token. Any colon earlier in the line would therefore shift where the
                        // value starts.
                        data.Sim = line.Substring(line.IndexOf(":", StringComparison.CurrentCulture) + 1).Trim();
                    }
                    else if (line.IndexOf(NetTolken, StringComparison.CurrentCulture) >= 0)
                    {
                        //CNTI: 2c "TIM" input was: AT+CNTI?
                        data.Network = line.Substring(line.IndexOf(":", StringComparison.CurrentCulture) + 1).Trim();
                    }
                    else if (line.IndexOf(SigTolken, StringComparison.CurrentCulture) >= 0)
                    {
                        //CSQ: 12,31 input was: AT+CSQ
                        string[] splitMessage = line.Substring(line.IndexOf(":", StringComparison.CurrentCulture) + 1).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // For "CSQ: 12,31" this gives Signal "12" and Quality "31". A CSQ line
                        // with no comma throws at splitMessage[1], after Signal is set. The catch
                        // then ends the loop, so Quality stays null and later lines are not read.
                        data.Signal = splitMessage[0].Trim();
                        data.Quality = splitMessage[1].Trim();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Reached after a caught exception as well, so the caller gets whatever fields were
            // filled before the failure.
            return data;
        }
    }
}
