/*
 * Describes one storage location: its name and path, total size and free space, a status message
 * and usage status, plus a previous-install flag and count.
 */
namespace com.torrino.device
{
    public class StorageDevice
    {
        public StorageDevice(string name, string path, long size, long free, string message, DiskUsageStatus status)
        {
            Name = name;
            Path = path;
            Size = size;
            Free = free;
            Message = message;
            Status = status;
            PreviousInstall = false;
            PreviousInstallCount = 0;
        }

        /// <summary>
        /// Strings start empty rather than null and sizes start at zero, while Status keeps the
        /// enum default. Both constructors start with the install flag false and the count zero.
        /// </summary>
        public StorageDevice()
        {
            Name = "";
            Path = "";
            Size = 0;
            Free = 0;
            Message = "";
            PreviousInstall = false;
            PreviousInstallCount = 0;
        }

        public string Name { get; set; }

        public string Path { get; set; }

        public long Size { get; set; }

        public long Free { get; set; }

        public string Message { get; set; }

        public DiskUsageStatus Status { get; set; }

        public bool PreviousInstall { get; set; }

        public int PreviousInstallCount { get; set; }
    }
}
