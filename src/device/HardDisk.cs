/*
 * Reads a volume's serial number through the Windows GetVolumeInformation API and returns it as
 * decimal text, or an empty string when calling the API throws.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace com.torrino.device
{
    public static class HardDisk
    {
        [DllImport("kernel32.dll")]
        static extern long GetVolumeInformation(
            string pathName,
            System.Text.StringBuilder volumeNameBuffer,
            UInt32 volumeNameSize,
            ref UInt32 volumeSerialNumber,
            ref UInt32 maximumComponentLength,
            ref UInt32 fileSystemFlags,
            System.Text.StringBuilder fileSystemNameBuffer,
            UInt32 fileSystemNameSize);

        public static string Serial(string driveLetter)
        {
            try
            {
                UInt32 serialNum = 0;
                UInt32 maxLength = 0;
                System.Text.StringBuilder volLabel = new System.Text.StringBuilder(256); // Label
                UInt32 volFlags = 0;
                System.Text.StringBuilder sysName = new System.Text.StringBuilder(256);	// File System Name

                // "C" becomes C:\, so callers pass the letter alone.
                driveLetter += ":\\";

                //This actually gets the serial number   
                GetVolumeInformation(
                    driveLetter, volLabel, (UInt32)volLabel.Capacity,   ref serialNum, ref maxLength, ref volFlags,
                    sysName, (UInt32)sysName.Capacity);

                // The API's return value is not checked, and serialNum starts at 0, so "0" comes
                // back if the call leaves it unset.
                return Convert.ToString(serialNum);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.ToString());
                return "";
            }
        }
    }
}
