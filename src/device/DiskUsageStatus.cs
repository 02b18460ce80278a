/*
 * Disk usage levels with default numbering: Normal 0, Warning 1, Stop 2.
 */
namespace com.torrino.device
{
    public enum DiskUsageStatus
    {
        Normal,
        Warning,
        Stop
    }
}
