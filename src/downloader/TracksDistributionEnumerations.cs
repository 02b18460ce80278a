/*
 * Declares the downloader's status enumerations and a set of error and warning message texts.
 * DistributionProjectStatus is the only data contract here; the other enums are plain CLR types
 * whose numbers are not shared with it.
 */
using System.Runtime.Serialization;
namespace com.torrino.downloader
{
    /// <summary>
    /// Members carry EnumMember, so the data contract serializer can carry these values under
    /// the DataContract name.
    /// </summary>
    [DataContract(Name = "DistributionProjectStatus")]
    public enum DistributionProjectStatus
    {
        [EnumMember] Unassigned = 0,
        [EnumMember] Created = 1,
        [EnumMember] Disabled = 2,
        [EnumMember] Cancelled = 3,
        [EnumMember] Caching = 4,
        [EnumMember] Delivering = 5,
        [EnumMember] Delivered = 6,
        [EnumMember] Delayed = 7,
        [EnumMember] Undeliverable= 8,
        [EnumMember] Warning = 9,
        [EnumMember] Failed = 10,
        [EnumMember] Completed = 11
    }

    /// <summary>
    /// Numbers differ from DistributionProjectStatus for the same names. For example, Completed is
    /// 3 here and 11 there, so convert between the two by name, not by casting the number.
    /// </summary>
    public enum DistributionStatus
    {
        Created = 1,
        Updating = 2,
        Completed = 3,
        Failed = 4,
        Disabled = 5,
        Warning = 6
    }

    public static class DistributionProjectStatusErrorMessage
    {
        /// <summary>
        /// Every message ends with a space, so messages appended to one another still read as
        /// separate sentences. These are const, so their text is compiled into each caller, and a
        /// change needs the callers rebuilt.
        /// </summary>
        public const string ErrorDiskFull = "Disk has reached 95% ";
        public const string ErrorNoMd5UpdateFile = "Error downloading data.zip.md5 file update from server, Aborting. ";
        public const string ErrorNoUpdateFile = "Error downloading data.zip file update from server, Aborting. ";
        public const string ErrorUpdateDownloadException = "Error processing data.zip, Aborting. ";
        public const string ErrorRecurringDownloadException = "Recurring Download Failure, Aborting. ";
        public const string ErrorDownloadStoppedByServer = "Stopped by Server. ";
        public const string ErrorUpdateInvalidNoContentTxt = "Update did not contain content.txt, Aborting. ";
        public const string ErrorUpdateExceedsQuota = "Total update size exceeded the download quota, Aborting. ";
        public const string ErrorUpdateExceedsStorage = "Total media collection size exceeded the storage capacity of the device, Aborting. ";

        public const string ErrorExtractingZip = "Error Extracting Zip File. ";
        public const string WarningDownloadsStoppedBySettings = "Download Day or Time Expired, aborting downloads. ";
    }

    public enum DownloadDaemonStatus
    {
        /// <summary>
        /// Complete and Pause are negative and Waiting is zero, so Downloading is the only positive
        /// state and Waiting is the default.
        /// </summary>
        Complete = -2,
        Pause = -1,
        Waiting = 0,
        Downloading = 1
    }

    public enum DownloadFileStatus
    {
        Undetermined = 0,
        InQueue = 1,
        Downloading = 2,
        Complete = 3,
        Error = 4
    }

    public enum DownloadMode
    {
        Normal = 0,
        Stream = 1
    }

    public enum DownloadPhase
    {
        CurrentPlaylist = 0,
        BackCatalog = 1
    }
}
