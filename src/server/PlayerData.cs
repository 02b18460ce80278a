/*
 * Holds up to three strings (name, value and extra), either set directly or parsed from a
 * comma-separated message.
 */
using System;

namespace com.torrino.server
{
    public class PlayerData
    {
        public PlayerData(string name, string value)
        {
            KeyName = name;
            KeyValue = value;
        }

        public PlayerData(string name, string value, string extra)
        {
            KeyName = name;
            KeyValue = value;
            KeyExtra = extra;
        }

        /// <summary>
        /// Empty pieces are dropped before counting, so "vol,,50" gives KeyName "vol" and KeyValue
        /// "50". Zero pieces, or more than three, leave all properties null.
        /// </summary>
        public PlayerData(string message)
        {
            string[] parse = message.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // GetUpperBound(0) + 1 equals parse.Length, the piece count.
            int max = parse.GetUpperBound(0) + 1;

            switch (max)
            {
                case 1:
                    KeyName = parse[0];
                    break;

                case 2:
                    KeyName = parse[0];
                    KeyValue = parse[1];
                    break;

                case 3:
                    KeyName = parse[0];
                    KeyValue = parse[1];
                    KeyExtra = parse[2];
                    break;
            }
        }

        public string KeyExtra { get; set; }

        public string KeyName { get; set; }

        public string KeyValue { get; set; }
    }
}
