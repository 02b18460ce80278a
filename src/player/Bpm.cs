/*
 * Maps between numeric beats per minute and the band names Low, Medium and High, using 90 and 115
 * as the band edges.
 */
using System;

namespace com.torrino.player
{
    public static class Bpm
    {
        public const int LowBpm = 90;
        public const int MedBpm = 115;
        public const string HighBpmName = "High";
        public const string LowBpmName = "Low";
        public const string MedBpmName = "Medium";

        public static string ConvertBpm(int bpm)
        {
            // Below 90 is Low, above 115 is High, and 90 through 115 inclusive is Medium, so 90
            // gives Medium and 116 gives High.
            if (bpm < LowBpm)
                return LowBpmName; // Low
            else if (bpm > MedBpm)
                return HighBpmName; // High
            else 
                return MedBpmName; // Medium
        }

        public static void ConvertStringToBpm(String name, out int low, out int high)
        {
            low = 0;
            high = 0;

            if (name == null)
                return;
            // Matching is exact and case sensitive, so null, "low" or any other name leaves both
            // bounds at 0. Adjacent bands share edge values: Low ends at 90, where Medium starts.
            switch (name)
            {
                case "Low":
                    low = 0;
                    high = LowBpm;
                    break;
                case "Medium":
                    low = LowBpm;
                    high = MedBpm;
                    break;
                case "High":
                    low = MedBpm;
                    high = 999;
                    break;
                default:
                    break;
            }
        }
    }
}
