namespace com.torrino.device
{
    using global::System;

    /// <summary>
    /// Holds disk usage results; the default thresholds are 90 for warning and 95 for critical.
    /// </summary>
    public class DiskData
    {
        protected String DiskPath = "";

        public string Message { get; set; } = "";

        public string ExtraMessage { get; set; } = "";

        public string WriteMessage { get; set; } = "";

        public bool WriteAccess { get; set; }

        public bool Recheck { get; set; }

        public DiskUsageStatus Status { get; set; }

        public int WarningLevel { get; set; } = 90; //warning is at 90%

        public int ThresholdLevel { get; set; } = 95; //critical is at 95%

        public int Value { get; set; }

        /// <summary>
        /// Network/unix path to the data folder
        /// </summary>
        public string Path
        {
            get
            {
                // Backslashes become forward slashes, so "data\\music" reads as "data/music".
                return DiskPath.Replace('\\', '/');
            }
        }

        /// <summary>
        /// The total amount of space that can be used for data.
        /// </summary>
        public long TotalSpace { get; set; }

        /// <summary>
        /// Free space available
        /// </summary>
        public long FreeSpace { get; set; }

        /// <summary>
        /// Amount of space that is currently used.
        /// </summary>
        public long UsedSpace { get; set; }
    }
}
