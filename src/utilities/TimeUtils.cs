/*
 * Converts between durations in seconds and display strings such as "01:02:05", "03:45" or "2
 * minutes", and checks a day of the week against seven per-day flags. The formatters catch
 * conversion failures and return a zero time, except FormatToHumanFrendly, which lets them
 * propagate. The two ValidToday overloads use the same day mapping; one reads the local clock, the
 * other takes the day from the caller.
 */
using System;
using System.Globalization;

namespace com.torrino.utilities
{
    /// <summary>
    /// Summary description for TimeUtils
    /// </summary>
    public static class TimeUtils
    {
        /// <summary>
        /// Equals the .NET tick count per second, one tick being 100 nanoseconds.
        /// </summary>
        public static long TicksInSecond = 10000000;
        public static int AverageTrackLengthInSeconds = 200;

        /// <summary>
        /// Formats a '00:03:45' to '225 seconds'
        /// </summary>
        public static int FormatToSeconds(this string time)
        {
            try
            {
                if (string.IsNullOrEmpty(time))
                {
                    return 0;
                }
                // Needs at least three colon-separated parts, read as hours, minutes and seconds:
                // "00:03:45" gives 0*3600 + 3*60 + 45 = 225. Extra parts are ignored, and too few
                // parts or a non-number throw into the catch, which returns 0.
                string[] ts = time.Split(':');
                return Convert.ToInt32(ts[0]) * 60 * 60 + Convert.ToInt32(ts[1]) * 60 + Convert.ToInt32(ts[2]);
            }
            catch
            {
                return 0;
            }
        }

        public static string FormatToHumanFrendly(double value, string hourString, string minuteString)
        {
            // Rounds to whole seconds; NaN or out-of-range values throw here, since this method
            // has no catch.
            int secondsTotal = Convert.ToInt32(value);
            if (secondsTotal< 60) return "< 1 " + minuteString;
            int minutesTotal = secondsTotal / 60;
            int hoursTotal = minutesTotal / 60;
            // Whole hours take over once the total reaches 3600 and are truncated: 5400 seconds
            // gives "1 " plus hourString, while 3599 gives "59 " plus minuteString.
            if (hoursTotal >= 1) return hoursTotal + " " + hourString;
            return minutesTotal + " " + minuteString; 
        }
        /// <summary>
        /// Converts from seconds to HH:mm:ss - Argument is passed as a double, since
        /// the TrackPosition.SeekPosition property uses double values for seconds.
        /// </summary>
        public static string FormatToHourMinutesSeconds(this double value, bool showMilliseconds)
        {
            try
            {
                int minutes = 0;
                int hours = 0;
                // The value is rounded to whole seconds before splitting into h:m:s; with milliseconds
                // shown it is rounded to whole milliseconds and the seconds are the whole part.
                int totalSeconds = showMilliseconds ? Convert.ToInt32(Math.Floor(Math.Round(value * 1000) / 1000)) : Convert.ToInt32(value);

                // Convert.ToInt32 rounds halves to even, so without milliseconds 59.5 becomes 60
                // and prints "00:01:00". Zero, negative values and anything under one second after
                // rounding print as all zeros, with no fraction even when milliseconds are
                // requested, so 0.5 gives "00:00:00".
                if (totalSeconds <= 0)
                {
                    return "00:00:00";
                }

                int seconds;
                if (totalSeconds < 60)
                {
                    seconds = totalSeconds;
                }
                else
                {
                    minutes = totalSeconds / 60;
                    seconds = totalSeconds - (minutes * 60);
                }

                // 3725 seconds gives 62 minutes and 5 seconds, then 1 hour and 2 minutes, printed
                // as "01:02:05". Hours are not capped at 24, so 90000 seconds prints "25:00:00".
                if (minutes >= 60)
                {
                    hours = minutes / 60;
                    minutes = minutes - (hours * 60);
                }

                if (showMilliseconds)
                {
                    // The fraction is a millisecond count written with three digits, so 12.5 gives ".500"
                    // and 12.05 gives ".050".
                    int milliseconds = Convert.ToInt32(Math.Round(value * 1000) % 1000);
                    return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00") + "." + milliseconds.ToString("000");
                }
                return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
            }
            catch
            {
                // NaN or values outside the int range make Convert.ToInt32 throw and end here.
                return "00:00:00";
            }
        }

        /// <summary>
        /// Converts from seconds to mm:ss - Argument is passed as a double, since
        /// the TrackPosition.SeekPosition property uses double values for seconds.
        /// </summary>
        public static string FormatToMinutesSeconds(double value)
        {
            try
            {
                int minutes = 0;
                int hours = 0;
                // Rounds to whole seconds as in FormatToHourMinutesSeconds without milliseconds.
                int totalSeconds = Convert.ToInt32(value);

                if (totalSeconds <= 0)
                {
                    return "00:00";
                }

                int seconds;
                if (totalSeconds < 60)
                {
                    seconds = totalSeconds;
                }
                else
                {
                    minutes = totalSeconds / 60;
                    seconds = totalSeconds - (minutes * 60);
                }

                if (minutes >= 60)
                {
                    hours = minutes / 60;
                    minutes = minutes - (hours * 60);
                }

                // Hours appear only when non-zero: 225 gives "03:45", and 3725 gives "01:02:05".
                if (hours == 0)
                {
                    return minutes.ToString("00") + ":" + seconds.ToString("00");
                }

                return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
            }
            catch
            {
                // This failure result has three fields, unlike the two-field "00:00" returned for
                // zero.
                return "00:00:00";
            }
        }

        /// <summary>
        /// Determines if this file is valid for playback today
        /// </summary>
        /// <returns></returns>
        public static bool ValidToday(bool monday, bool tuesday, bool wednesday, bool thursday, bool friday, bool saturday, bool sunday)
        {
            try
            {
                // DateTime.Now gives the local day, so the answer follows the machine's time zone
                // and changes at local midnight.
                DateTime d = DateTime.Now;
                switch(d.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        {
                            if(monday) return true;
                            break;
                        }
                    case DayOfWeek.Tuesday:
                        {
                            if (tuesday) return true;
                            break;
                        }
                    case DayOfWeek.Wednesday:
                        {
                            if (wednesday) return true;
                            break;
                        }
                    case DayOfWeek.Thursday:
                        {
                            if (thursday) return true;
                            break;
                        }
                    case DayOfWeek.Friday:
                        {
                            if (friday) return true;
                            break;
                        }
                    case DayOfWeek.Saturday:
                        {
                            if (saturday) return true;
                            break;
                        }
                    case DayOfWeek.Sunday:
                        {
                            if (sunday) return true;
                            break;
                        }
                }
                // A day whose flag is false ends here with false.
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if this file is valid for playback today
        /// </summary>
        /// <returns></returns>
        public static bool ValidToday(DayOfWeek dayOfWeek, bool monday, bool tuesday, bool wednesday, bool thursday, bool friday, bool saturday, bool sunday)
        {
            try
            {
                // Uses the same mapping as the overload above, with the day supplied by the caller
                // instead of the clock.
                switch (dayOfWeek)
                {
                    case DayOfWeek.Monday: { if (monday) return true;break; }
                    case DayOfWeek.Tuesday: { if (tuesday) return true; break; }
                    case DayOfWeek.Wednesday: { if (wednesday) return true; break; }
                    case DayOfWeek.Thursday: { if (thursday) return true; break; }
                    case DayOfWeek.Friday: { if (friday) return true; break; }
                    case DayOfWeek.Saturday: { if (saturday) return true; break; }
                    case DayOfWeek.Sunday: { if (sunday) return true; break; }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
