/*
 * Reports disk information. GetDevices lists mount points from /proc/mounts. GetWriteStatus checks
 * that a folder is writable by writing and deleting a probe file. GetDiskUsage turns used space
 * into a percentage and a DiskUsageStatus. Results are also stored in members such as WriteAccess,
 * WriteMessage, Value, Message and Status for later reads, and each method catches its own
 * exceptions and reports failure through its return value.
 */
using System;
using System.Collections.Generic;
using com.torrino.common;
using System.IO;


namespace com.torrino.device
{
    public class DiskUsage : DiskData
    {
        public DiskUsage()
        {

        }

        /// <summary>
        /// Each /proc/mounts line is space-separated with the mount point second, so "/dev/sda1
        /// /media/usb vfat rw 0 0" adds "/media/usb". Blank lines have a single field and are
        /// skipped, as are entries whose second field is not an absolute path. If the file cannot
        /// be read, an empty list is returned.
        /// </summary>
        public List<String> GetDevices()
        {
            List<String> devList = new List<String>();
            try
            {
                using (StreamReader sr = new StreamReader("/proc/mounts")) /* or /etc/mtab */
                {
                    String[] strList = sr.ReadToEnd().Split('\n');
                    {
                        foreach (String n in strList)
                        {
                            String[] mI = n.Split(' ');
                            if (mI.GetUpperBound(0) >= 1 && mI[1].StartsWith("/"))
                            {
                                devList.Add(mI[1]);
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch
            {
                // PASS SILENTLY
            }
            return devList;
        }


        /// <summary>
        /// A missing folder is created first. The probe file ims.txt is deleted before and after
        /// the test write, so an existing file of that name in the folder is removed. On success,
        /// message is "Write Access OK". On failure, message holds only the exception text while
        /// WriteMessage carries it with a prefix, and a null path ends in the general catch.
        /// </summary>
        public bool GetWriteStatus(String path, out String message)
        {
            try
            {
                if (!path.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal))
                    path += GLOBAL.DIRECTORY_SEPERATOR;

                WriteMessage = "";
                WriteAccess = false;

                if (Directory.Exists(path))
                {
                    if (File.Exists(path + "ims.txt") == true)
                        File.Delete(path + "ims.txt");

                    using (StreamWriter sw = new StreamWriter(path + "ims.txt"))
                    {
                        sw.Write("test");
                        WriteAccess = true;
                    }

                    if (File.Exists(path + "ims.txt") == true)
                    {
                        File.Delete(path + "ims.txt");
                    }
                }
                else
                {
                    Directory.CreateDirectory(path);

                    if (File.Exists(path + "ims.txt") == true)
                        File.Delete(path + "ims.txt");

                    using (StreamWriter sw = new StreamWriter(path + "ims.txt"))
                    {
                        sw.Write("test");
                        WriteAccess = true;
                    }

                    if (File.Exists(path + "ims.txt") == true)
                    {
                        File.Delete(path + "ims.txt");
                    }
                }

                WriteMessage = "Write Access OK";
                message = WriteMessage;
                return WriteAccess;
            }
            catch (UnauthorizedAccessException uEx)
            {
                WriteMessage = "Unauthorised Write Access Failed: " + uEx.Message;
                message = uEx.Message;
                return false;
            }
            catch (IOException iEx)
            {
                WriteMessage = "Write Access Failed: " + iEx.Message;
                message = iEx.Message;
                return false;
            }
            catch (Exception e)
            {
                WriteMessage = "Write Access Failed: " + e.Message;
                message = e.Message;
                return false;
            }
        }


        /// <summary>
        /// Returns text such as "75% Used" and updates Value and Status. A null or empty argument
        /// returns a notice and changes neither. On an exception the error is logged and its
        /// message returned, with Status left as it was.
        /// </summary>
        public virtual String GetDiskUsage(String driveletter)
        {
            try
            {
                if (String.IsNullOrEmpty(driveletter))
                    return "No drive or mount point specified.";

                // Use DriveInfo is Map 3
                if (SystemInformation.PlayerHardware == PlayerType.Map3)
                {
                    DriveInfo d = new DriveInfo(driveletter);

                    UsedSpace = d.TotalSize - d.TotalFreeSpace;
                    TotalSpace = d.TotalSize;
                    FreeSpace = d.TotalFreeSpace;

                    // Example: TotalSize 1000 and TotalFreeSpace 250 give 750 / 1000 * 100 = 75.
                    // Convert.ToInt32 rounds half to even, so 62.5 becomes 62. A zero TotalSize
                    // gives NaN, which Convert.ToInt32 rejects, ending in the catch.
                    Double ret = Convert.ToDouble(UsedSpace) / Convert.ToDouble(TotalSpace) * 100.00;
                    Message = Convert.ToString(Convert.ToInt32(ret)) + "% Used";
                    Value = Convert.ToInt32(ret);
                }
                else
                {
                    Value = Convert.ToInt32(Exec.GetDiskUsage(driveletter));
                    Message = Convert.ToString(Value) + "% Used";
                }
                // The comparisons are strict: a Value equal to ThresholdLevel is not Stop, and one
                // equal to WarningLevel is not Warning. ThresholdLevel is tested first, so it wins
                // when both are exceeded.
                if (Value > ThresholdLevel)
                    Status = DiskUsageStatus.Stop;
                else if (Value > WarningLevel)
                    Status = DiskUsageStatus.Warning;
                else
                    Status = DiskUsageStatus.Normal;
                return Message;
            }
            catch (Exception e)
            {
                com.torrino.common.LogWriter.WriteLine("Disk Space " + e.Message, LogMode.Error, SourceThread.Downloader);
                Message = e.Message;
                return Message;
            }
        }
    }
}
