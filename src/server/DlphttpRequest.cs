/*
 * Turns a remote-control request URL into a PlayerCommand. Parse unescapes the URL and checks that
 * the text after '?' ends with either the accepted code or the shared remote key. It also requires
 * the path to start with HttpVersion, then reads the zone number, the command name and any
 * trailing arguments from the remaining path segments. Malformed input makes it return false,
 * either directly or through the caught exception: no query, a missing segment, an unknown command
 * or a non-numeric zone. ValidAuthCode is a separate check that compares the second path segment
 * with a code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Timers;
using com.torrino.common;
using com.torrino.player;

namespace com.torrino.server
{
    public class DlphttpRequest
    {
        public string Arguments = "";
        public string BaseUrl = "";
        public PlayerCommand Command = new PlayerCommand();
        public string FileName = "";
        public string FullUrl = "";
        public List<PlayerData> Parameters = new List<PlayerData>();
        public string Request = "";

        /// <summary>
        /// Example: "/v1/remote/zone/2/command/pause?X", with X ending in validcode, gives ChNo 2,
        /// Code Pause and an empty Value. The query is matched with EndsWith, so any text before
        /// the code is accepted.
        /// </summary>
        public bool Parse(string url, string validcode)
        {
            try
            {
                bool MagicKey = false;

                FullUrl = Uri.UnescapeDataString(url);

                if (!url.Contains('?'))
                {
                    return false;
                }

                string[] urlSplit = FullUrl.Split(new[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
                // With nothing after '?', RemoveEmptyEntries leaves a single element and this
                // index throws, which the catch turns into false.
                string code = urlSplit[1];

                // magic remote control key which overrides the authentication code for use by newer clients
                if (code.EndsWith(com.torrino.common.GLOBAL.REMOTE_MAGIC_KEY))
                {
                    MagicKey = true; // all channels are valid
                }

                if (!MagicKey && !code.EndsWith(validcode))
                {
                    // card validation is handled off by authentication code not the card no
                    return false; // if we fail to auth
                }

                if (!urlSplit[0].StartsWith(HttpVersion, StringComparison.CurrentCulture))
                {
                    // valid - but the protocol is incorrect for processing
                    return false;
                }

                // Strips "/v1/remote" so the segments start at the first keyword. For example,
                // "/zone/2/command/pause" splits into zone, 2, command, pause.
                urlSplit[0] = urlSplit[0].Substring(HttpVersion.Length);

                string[] urlArguments = urlSplit[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                Command = new PlayerCommand
                              {
                                  Value = new List<string>()
                              };

                int i = 0;
                // Each keyword takes the next segment as its value. A keyword in last position
                // throws IndexOutOfRangeException, and Parse returns false.
                for (int t = 0; t < urlArguments.Length; i++, t++)
                {
                    switch (urlArguments[t])
                    {
                        case "zone":
                            Command.ChNo = Convert.ToInt32(urlArguments[i + 1]);
                            break;

                        case "command":
                            // The name is matched against the enum without regard to case, and an
                            // unknown name throws and is caught.
                            Command.Code = (PlayerCommands)Enum.Parse(typeof(PlayerCommands), urlArguments[i + 1], true);
                            if (Command.Code == PlayerCommands.Pause)
                            {
                                Console.WriteLine("");
                            }
                            if (t < urlArguments.Length)
                            {
                                // Every segment after the command name becomes an argument, so
                                // "command/x/a/b" gives Value [a, b]. The outer loop still visits
                                // those segments as well.
                                for (int j = t + 2; j < urlArguments.Length; j++)
                                {
                                    Command.Value.Add(urlArguments[j]);
                                }
                            }

                            break;
                    }
                }

                LogWriter.WriteLine(Command.Channel, "Remote Command " + Command.Code, LogMode.Verbose, SourceThread.Server);

                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("Http Stop Failure " + ex.Message, LogMode.Error, SourceThread.RemoteServer);
                return false;
            }
        }

        public const string HttpVersion = "/v1/remote";
        private const int PositionVersion = 0;
        private const int PositionApikey = 1;

        public int Channel;

        public bool ValidAuthorisationCode;

        /// <summary>
        /// Splits on '/' and drops empty entries, so for "/v1/KEY/..." index 1 is KEY, compared
        /// with ==. A URL with fewer than two segments throws, and the catch returns false without
        /// changing ValidAuthorisationCode.
        /// </summary>
        public bool ValidAuthCode(string url, string validcode)
        {
            try
            {
                if ((url.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[PositionApikey]) == validcode)
                {
                    ValidAuthorisationCode = true;
                    return true;
                }
                else
                {
                    ValidAuthorisationCode = false;
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
