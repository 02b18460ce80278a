/*
 * Static, read-only queries about the running platform: which player hardware type applies, the OS
 * and assembly version strings, and how many track files a folder holds. Each member catches its
 * own exceptions. The string members then return the exception message in place of a value, so an
 * error text and a real result have the same type.
 */
namespace com.torrino.device
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Reflection;

    public static class SystemInformation
    {
        /// <summary>
        /// Chosen from marker files: slitaz-release gives Map3 first, then debian_version gives
        /// Map2. Anything else, including an error while checking, gives Map3.
        /// </summary>
        public static PlayerType PlayerHardware
        {
            get
            {
                try
                {
                    if (File.Exists("/etc/slitaz-release"))
                    {
                        return PlayerType.Map3;
                    }

                    if (File.Exists("/etc/debian_version"))
                    {
                        return PlayerType.Map2;
                    }

                    return PlayerType.Map3;
                }
                catch
                {
                    return PlayerType.Map3; // default
                }
            }
        }

        public static string OsVersion
        {
            get
            {
                try
                {
                    // Joins the four Version parts with dots. System.Version reports a Build or
                    // Revision that is not defined as -1, which then appears as "-1" in the text.
                    return Environment.OSVersion.Version.Major + "." +
                           Environment.OSVersion.Version.Minor + "." +
                           Environment.OSVersion.Version.Build + "." +
                           Environment.OSVersion.Version.Revision;
                }
                catch (Exception e)
                {
                    return e.Message;
                }
            }
        }

        public static string PlayerVersion
        {
            get
            {
                try
                {
                    return Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
                catch (Exception e)
                {
                    return e.Message;
                }
            }
        }

        /// <summary>
        /// Counts files directly in path whose extension begins with "m", using the pattern "*.m*".
        /// GetUpperBound(0) + 1 equals the array length, so an empty folder gives "0". A missing
        /// folder gives the exception message instead of a number.
        /// </summary>
        public static string TrackCount(string path)
        {
            try
            {
                string[] files = Directory.GetFiles(path, "*.m*");
                int count = files.GetUpperBound(0) + 1;
                return Convert.ToString(count);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
