/*
 * Counts played and rejected tracks and total play seconds, and formats them with uptime since
 * creation and managed memory as text.
 */
using System;

namespace com.torrino.player
{
    public class PlayerStats
    {

        public PlayerStats()
        {
            // Start time is taken in ticks of local time and is the base for the uptime figure.
            this.StartTime = DateTime.Now.Ticks;
        }

        public Int64 TrackPlays {get; set;}
        public Int64 TrackRejects {get; set;}
        public Int64 PlayDuration {get; set;}
        public Int64 StartTime {get; set;}

        /// <summary>
        /// A property, so it is read without parentheses. Uptime divides the tick difference by
        /// 10,000,000 ticks per second, so 36,000,000,000 ticks gives 3600. Memory is
        /// GC.GetTotalMemory in bytes, without forcing a collection.
        /// </summary>
        public String ToString
        {
            get
            {
                return "Tracks Played:\t" + this.TrackPlays.ToString() + "\nTracks Rejected:\t" + this.TrackRejects.ToString() + 
                        "\nTotal Playtime:\t" + this.PlayDuration + 
                        "\nTotal Uptime:\t" + ((DateTime.Now.Ticks-this.StartTime)/ 10000000).ToString() + 
                        "\nTotal Memory:\t" + GC.GetTotalMemory(false);
            }
        }

        public void UpdatePlayStatistics(Int32 durationInSeconds)
        {
            this.TrackPlays += Convert.ToInt64(1);
            // Adds the given seconds, so PlayDuration is a total in seconds.
            this.PlayDuration += durationInSeconds;
        }

        public void UpdateRejectStatistics()
        {
            this.TrackRejects += Convert.ToInt64(1);

        }
    }

}
