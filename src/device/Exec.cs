/*
 * Wraps Linux command-line tools (unzip, mount, umount, kill, killall, amixer, chmod, rm, cp,
 * eject, reboot, beep) in static methods that build a ProcessStartInfo, start the program and then
 * either wait up to a fixed timeout or return at once. Most methods first check that the tool's
 * path exists and print a console notice and give up when it does not. Most also swallow
 * exceptions, returning false, an empty string or nothing. Three queries write a small shell
 * script to a fixed /tmp path, make it executable through Chmod, run it, read the file the script
 * wrote and delete both files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace com.torrino.device
{
    /// <summary>
    /// The only state is the public, writable tool-path fields, which every method reads at call
    /// time. Methods that wait block the calling thread for up to their timeout.
    /// </summary>
    public static class Exec
    {
        /// <summary>
        /// /eject
        /// </summary>
        public static string ApplicationEject="/usr/bin/eject";

        /// <summary>
        /// /beep
        /// </summary>
        public static string ApplicationBeep="/usr/bin/beep";

        /// <summary>
        /// /mount
        /// </summary>
        public static string ApplicationMount="/bin/mount";

        /// <summary>
        /// /umount
        /// </summary>
        public static string ApplicationUmount="/bin/umount";

        /// <summary>
        /// /killall
        /// </summary>
        public static string ApplicationKillall="/usr/bin/killall";

        /// <summary>
        /// /kill
        /// </summary>
        public static string ApplicationKill="/bin/kill";

        /// <summary>
        /// /amixer
        /// </summary>
        public static string ApplicationAmixer="/usr/bin/amixer";

        /// <summary>
        /// /chmod
        /// </summary>
        public static string ApplicationChmod="/bin/chmod";

        /// <summary>
        /// /rm
        /// </summary>
        public static string ApplicationRm="/bin/rm";

        /// <summary>
        /// /cp
        /// </summary>
        public static string ApplicationCp="/bin/cp";

        /// <summary>
        /// /unzip
        /// </summary>
        public static string ApplicationUnzip = "/usr/bin/unzip";

        /// <summary>
        /// /reboot
        /// </summary>
        public static string ApplicationReboot = "/sbin/reboot";

        public const string OsDirDelimeter = "/";
        /// <summary>
        /// Read by IsMounted; on Linux this file lists one mounted filesystem per line, with the
        /// device and mount point as its first fields.
        /// </summary>
        public const string OsProcMounts = "/proc/mounts";

        /// <summary>
        /// Returns true only when unzip exits with code 0 within 60 seconds. There is no try/catch,
        /// so a failure to create the folder or start the process reaches the caller as an
        /// exception.
        /// </summary>
        static public bool Unzip(string zipFile, string destinationFolder)
        {
            if (!File.Exists(ApplicationUnzip))
            {
                System.Console.Write("\n Application Required doesn't exist " + ApplicationUnzip + " please install it.\n");
                return false;
            }

            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = ApplicationUnzip;
            // -o makes unzip overwrite existing files without asking, and -d names the target
            // folder. Both paths are wrapped in double quotes so a name with spaces stays one
            // argument.
            psi.Arguments = "-o \"" + zipFile + "\" -d \"" + destinationFolder + "\"";

            using (Process prcExt = Process.Start(psi))
            {
                // WaitForExit returns false on timeout; the null test comes first so it is never
                // called on a process that failed to start.
                if ((null != prcExt) && (prcExt.WaitForExit(60 * 1000)))
                {
                    if (0 != prcExt.ExitCode)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    // Reached on timeout or a null process: the still running unzip is killed so
                    // it stops writing into destinationFolder once false has been returned.
                    if (null != prcExt)
                    {
                        prcExt.Kill();
                        prcExt.Close();
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Starts applicationName with no arguments and waits up to execWaitMilliseconds, where -1
        /// waits without limit. Neither the exit code nor a timeout is reported. Start failures are
        /// not caught.
        /// </summary>
        static public void Run(string applicationName, int execWaitMilliseconds)
        {
            if (!File.Exists(applicationName))
            {
                System.Console.Write("\n Application Required doesn't exist " + applicationName + " please install it.\n");
                return;
            }
            ProcessStartInfo psi = new ProcessStartInfo(applicationName);

            // Disposing the Process releases its handle only; a child that outlives the wait keeps
            // running.
            using (Process prcExt = Process.Start(psi))
            {
                if (null != prcExt)
                {
                    prcExt.WaitForExit(execWaitMilliseconds);
                }
            }
        }

        /// <summary>
        /// Copies the program under its own file name into a new, uniquely named folder in /tmp,
        /// marks the copy executable and runs the copy, not the original. Each call uses a fresh folder.
        /// </summary>
        static public void RunInTmpAsRoot(string applicationName, int execWaitMilliseconds)
        {
            // A missing source returns silently, without the console notice the other methods
            // print.
            if (!File.Exists(applicationName))
                return;

            // Format "N" gives 32 hex digits without hyphens, so each call gets its own folder and
            // copies never overwrite one another.
            string tmpDir = "/tmp/" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(tmpDir);
            // The copy keeps the original file name, e.g. /opt/app/update.sh becomes
            // /tmp/<guid>/update.sh.
            string tmpFileName = tmpDir + "/" + Path.GetFileName(applicationName);
            File.Copy(applicationName, tmpFileName,true);

            // Chmod waits up to 2 s for chmod, so the execute bit is normally set before the copy
            // is started; its result is not checked.
            Chmod(tmpFileName,"+x");
            
            ProcessStartInfo psi = new ProcessStartInfo(tmpFileName);

            using (Process prcExt = Process.Start(psi))
            {
                if (null != prcExt)
                {
                    prcExt.WaitForExit(execWaitMilliseconds);
                }
            }
        }

        /// <summary>
        /// Sets the ALSA Master control to 0% and returns without waiting for amixer; any
        /// exception, including a failed start, is ignored.
        /// </summary>
        static public void Mute()
        {
            try
            {
                if (!File.Exists(ApplicationAmixer))
                {
                    System.Console.Write("\n Application Required doesn't exist " + ApplicationAmixer + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationAmixer);

                psi.Arguments = " set Master 0%";
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the whole file and returns it trimmed, or only its last lines when lines is
        /// positive. Any exception, such as a missing file, yields the text "Logging Error" rather
        /// than an empty string.
        /// </summary>
        static public string Cat(string fileName,int lines)
        {
            try
            {
                string outStr;
                using (StreamReader sr = new StreamReader(fileName))
                {
                    outStr = sr.ReadToEnd();
                    sr.Close();
                }

                if (lines == 0)
                {
                    return outStr.Trim();
                }
                else
                {
                    string[] vars = outStr.Split("\n".ToCharArray());

                    // The upper bound is the piece count minus one; a request at or above it
                    // returns everything.
                    if (lines >= vars.GetUpperBound(0))
                        return outStr.Trim();

                    string tmp = "";
                    // Takes lines pieces ending just before the final piece of the split. For
                    // "a\nb\nc\nd\n" the pieces are a, b, c, d and "" (upper bound 4), so lines =
                    // 2 visits n = 2 and 3 and returns "c\nd".
                    for (int n = vars.GetUpperBound(0) - lines; n < vars.GetUpperBound(0); n++)
                    {
                        tmp += vars[n] + "\n";
                    }
                    return tmp.Trim();
                }
            }
            catch
            {
            }
            return "Logging Error";
        }

        /// <summary>
        /// Cuts data to at most numberOfChars characters: ("abcdef", 3) gives "abc" and ("ab", 3)
        /// gives "ab". A null data or a negative count throws, since nothing is caught here.
        /// </summary>
        static public string CatChars(string data, int numberOfChars)
        {
            if (data.Length >= numberOfChars)
            {
                return data.Substring(0,numberOfChars);
            }
            return data;
        }

        /// <summary>
        /// Returns the eth0 IPv4 address as text by running ifconfig through a generated script. It
        /// returns an empty string when the script leaves no output or anything throws. cut -d: -f2
        /// takes the text after "inet addr:" and awk keeps its first word.
        /// </summary>
        static public string GetIfConfig()
        {
            try
            {
                string ifconfigFileCommands = "#!/bin/sh" + "\n" + "ifconfig eth0 | grep 'inet addr:' | cut -d: -f2 | awk '{ print $1}' >/tmp/ip"; ;
                string ifconfigFile = "/tmp/ipaddr";
                string ifconfigTxtFile = "/tmp/ip";

                // Both files are removed first so a result file left by an earlier call cannot be
                // read as this call's output.
                if (File.Exists(ifconfigTxtFile))
                {
                    File.Delete(ifconfigTxtFile);
                }

                if (File.Exists(ifconfigFile))
                {
                    File.Delete(ifconfigFile);
                }

                using (StreamWriter fw = new StreamWriter(ifconfigFile))
                {
                    fw.Write(ifconfigFileCommands);
                }

                // The script needs the execute bit because it is started directly as a program;
                // its #!/bin/sh line picks the interpreter.
                Chmod(ifconfigFile, "+x");

                ProcessStartInfo psi = new ProcessStartInfo(ifconfigFile);

                using (Process prcExt = Process.Start(psi))
                {
                    if (null != prcExt)
                    {
                        // Waits at most 2 s; if the script is still running, whatever /tmp/ip
                        // holds at that moment, possibly nothing, is read.
                        prcExt.WaitForExit(2 * 1000);
                    }
                }

                string output = "";
                if (File.Exists(ifconfigTxtFile))
                {
                    using (StreamReader sr = new StreamReader(ifconfigTxtFile))
                    {
                        output = sr.ReadToEnd();
                    }
                }

                if (File.Exists(ifconfigTxtFile))
                {
                    File.Delete(ifconfigTxtFile);
                }

                if (File.Exists(ifconfigFile))
                {
                    File.Delete(ifconfigFile);
                }

                return output.Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the Use% column of df for every line matching drive, without the percent sign; a
        /// df line ending in "42% /mnt/usb" gives "42". Empty output gives "0", an exception an
        /// empty string.
        /// </summary>
        static public string GetDiskUsage(string drive)
        {
            try
            {
                // Each ' in drive becomes '\'' (close the quote, an escaped quote, reopen), so the
                // whole value stays inside the single-quoted grep pattern; null is treated as "".
                string ifconfigFileCommands = "#!/bin/sh" + "\n" + "df | grep '" + (drive ?? "").Replace("'", "'\\''") + "' | awk '{ print $5}' >/tmp/disk";
                string ifconfigFile = "/tmp/diskusage";
                string ifconfigTxtFile = "/tmp/disk";

                if (File.Exists(ifconfigTxtFile))
                {
                    File.Delete(ifconfigTxtFile);
                }

                if (File.Exists(ifconfigFile))
                {
                    File.Delete(ifconfigFile);
                }

                using (StreamWriter fw = new StreamWriter(ifconfigFile))
                {
                    fw.Write(ifconfigFileCommands);
                }

                Chmod(ifconfigFile, "+x");

                ProcessStartInfo psi = new ProcessStartInfo(ifconfigFile);

                using (Process prcExt = Process.Start(psi))
                {
                    if (null != prcExt)
                    {
                        prcExt.WaitForExit(5 * 1000);
                    }
                }

                string output = "";
                if (File.Exists(ifconfigTxtFile))
                {
                    using (StreamReader sr = new StreamReader(ifconfigTxtFile))
                    {
                        output = sr.ReadToEnd();
                    }
                }
                // This return comes before the cleanup below, so both temporary files remain until
                // the next call deletes them at its start.
                if (string.IsNullOrEmpty(output))
                    return "0";
                // Each % becomes a space before trimming the ends, so several matching lines such
                // as "42%\n7%" become "42 \n7".
                if (output.Contains("%"))
                    output = output.Replace('%',' ').Trim();

                if (File.Exists(ifconfigTxtFile))
                {
                    File.Delete(ifconfigTxtFile);
                }

                if (File.Exists(ifconfigFile))
                {
                    File.Delete(ifconfigFile);
                }

                return output.Trim();
            }
            catch
            {
                return string.Empty;
            }
        }




        /// <summary>
        /// Only sets Master to masterVolume percent, e.g. 75 gives "set Master 75%"; unlike
        /// SetVolume it sends no mute or unmute switch, and it does not wait.
        /// </summary>
        static public void UnMute(int masterVolume)
        {
            try
            {
                if (!File.Exists(ApplicationAmixer))
                {
                    System.Console.Write("\n Application Required doesn't exist " + ApplicationAmixer + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationAmixer);

                psi.Arguments = " set Master " + masterVolume + "%";
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch
            {
            }
        }
        /// <summary>
        /// applicationName is the whole argument string, so a value with spaces reaches killall as
        /// several names. Waits up to 2 s; nothing is reported and exceptions are swallowed.
        /// </summary>
        static public void KillAll(string applicationName)
        {
            try
            {
                if (!File.Exists(ApplicationKillall))
                {
                    System.Console.WriteLine("\n Application Required doesn't exist " + ApplicationKillall + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationKillall);

                psi.Arguments = applicationName;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (null == proc)
                        return;
                    proc.WaitForExit(2000);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends signal 9 (SIGKILL) to the id given as text, which the target cannot catch; waits
        /// up to 2 s and prints exceptions to the console.
        /// </summary>
        static public void TerminateProcess(string processId)
        {
            try
            {
                if (!File.Exists(ApplicationKill))
                {
                   System.Console.Write("\n Application Required doesn't exist " + ApplicationKill + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationKill);

                psi.Arguments = "-9 " + processId;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (null == proc)
                        return;
                    proc.WaitForExit(2000);
                }
            }
            catch(Exception E)
            {
                Console.Write("Error " + ApplicationKill + E.Message);
            }
        }

        /// <summary>
        /// Returns true only when umount exits with code 0; a missing tool, a failed start or an
        /// exception gives false.
        /// </summary>
        static public bool Umount(string mountPoint)
        {
            try
            {
                if (!File.Exists(ApplicationUmount))
                {
                    System.Console.Write("\n Application Required doesn't exist " + ApplicationUmount + " please install it.\n");
                    return false;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationUmount);

                psi.Arguments = mountPoint;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (null != proc)
                    {
                        // 2000 * 100 = 200,000 ms, i.e. 200 s; if umount is still running then,
                        // reading ExitCode throws InvalidOperationException and the catch returns
                        // false.
                        proc.WaitForExit(2000 * 100);
                        if (proc.ExitCode == 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        

        /// <summary>
        /// True when any line of /proc/mounts contains device as a case-insensitive substring,
        /// whether in the device or the mount point field; "sda" also matches a line for /dev/sda1.
        /// A missing file, a null device or a read error gives false.
        /// </summary>
        static public bool IsMounted(string device)
        {
            try
            {
                if (!File.Exists(OsProcMounts))
                {
                    return false;
                }

                using (StreamReader sr = new StreamReader(OsProcMounts))
                {
                    string output = sr.ReadToEnd();
                    // RemoveEmptyEntries drops the empty piece after the trailing newline.
                    string[] mounts = output.Split("\n".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);

                    foreach (string mount in mounts)
                    {
                        if (mount.IndexOf(device, StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            return true;
                        }
                    }
                }
                return false;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs "mount device mountPoint" and returns true only for exit code 0 within 2000 * 10 =
        /// 20,000 ms; a longer run makes ExitCode throw and ends in false. Neither path is quoted,
        /// so both must be free of spaces.
        /// </summary>
        static public bool Mount(string device, string mountPoint, string fileSystemType)
        {
            try
            {
                if (!File.Exists(ApplicationMount))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationMount + " please install it.\n");
                    return false;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationMount);

                psi.Arguments = device +" " + mountPoint;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (null != proc)
                    {
                        proc.WaitForExit(2000 * 10);
                        if (proc.ExitCode == 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Starts fileName with args and waits up to 2 s. True means only that the file existed and
        /// starting threw nothing, not that the program succeeded or finished.
        /// </summary>
        static public bool Run(string fileName, string args)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + fileName + " please install it.\n");
                    return false;
                }

                ProcessStartInfo psi = new ProcessStartInfo(fileName, args);
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                
                using (Process proc = Process.Start(psi))
                {
                    if (null != proc)
                    {
                        proc.WaitForExit(2000);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds "chmod &lt;arguments&gt; &lt;folder&gt;" with the path quoted. Returns true once
        /// chmod was started, not when it succeeded.
        /// </summary>
        static public bool Chmod(string folder,string arguments)
        {
            try
            {
                if (!File.Exists(ApplicationChmod))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationChmod + " please install it.\n");
                    return false;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationChmod);

                // Chmod("/tmp/x", "+x") yields the arguments ' +x "/tmp/x"'.
                psi.Arguments = " " + arguments + " \"" + folder + "\"";
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (null != proc)
                    {
                        // The 2 s wait lets callers that run the file right afterwards normally
                        // see the new mode.
                        proc.WaitForExit(2000);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// With a single argument, mount looks the rest up in /etc/fstab. True only for exit code 0
        /// within 200 s; a longer run ends in false through the catch.
        /// </summary>
        static public bool Mount(string mountPoint)
        {
            try
            {
                if (!File.Exists(ApplicationMount))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationMount + " please install it.\n");
                    return false;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationMount);

                psi.Arguments = mountPoint;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                using (Process proc = Process.Start(psi))
                {
                    if (null != proc)
                    {
                        proc.WaitForExit(2000 * 100);
                        if (proc.ExitCode == 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// With no arguments, eject acts on its default device; the method returns without waiting.
        /// </summary>
        static public void Eject()
        {
            try
            {
                if (!File.Exists(ApplicationEject))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationEject + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationEject);

                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns immediately; nothing tells the caller whether the reboot was accepted.
        /// </summary>
        static public void Reboot()
        {
            try
            {
                if (!File.Exists(ApplicationReboot))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationReboot + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationReboot);

                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch
            {
            }
        }


        
        /// <summary>
        /// Deletes through rm -f, falling back to File.Delete only when rm is missing. The file
        /// name is quoted.
        /// </summary>
        static public void DeleteFile(string filename)
        {
            if (!File.Exists(ApplicationRm))
            {
                System.Console.Write("\n Application Required doesn't exisit " + ApplicationRm + " please install it.\n");

                // Fallback when rm is missing; with no try/catch here, File.Delete can throw to
                // the caller.
                File.Delete(filename);
                return;
            }

            ProcessStartInfo psi = new ProcessStartInfo(ApplicationRm);

            // -f keeps a missing file from being an error for rm.
            psi.Arguments = "-f \"" + filename + "\"";
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;
            psi.UseShellExecute = false;
            using (Process prcExt = Process.Start(psi))
            {
                if (null != prcExt)
                {
                    // Waits up to 10 s; rm's exit code is not examined.
                    prcExt.WaitForExit(10 * 1000);
                }
            }
        }
        /// <summary>
        /// Copies with cp -f, overwriting the destination, or with File.Copy in overwrite mode when
        /// cp is missing. Waits up to 10 s, reports nothing and catches nothing.
        /// </summary>
        static public void CopyFile(string sourcefile,string destinationfile)
        {
            if (!File.Exists(ApplicationCp))
            {
                System.Console.Write("\n Application Required doesn't exisit " + ApplicationRm + " please install it.\n");

                File.Copy(sourcefile,destinationfile, true);
                return;
            }
            ProcessStartInfo psi = new ProcessStartInfo(ApplicationCp);

            // ("/a/x.txt", "/b/y.txt") gives -f "/a/x.txt" "/b/y.txt".
            psi.Arguments = "-f \"" + sourcefile+"\" \"" + destinationfile+ "\"";
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;
            psi.UseShellExecute = false;
            using (Process prcExt = Process.Start(psi))
            {
                if (null != prcExt)
                {
                    prcExt.WaitForExit(10 * 1000);
                }
            }
        }

        /// <summary>
        /// args is placed directly before pattern with no separator, so it must end with a space:
        /// "-rf " and "/tmp/old" give "-rf /tmp/old". Without rm, the fallback deletes pattern as
        /// one literal path. Waits up to 30 s.
        /// </summary>
        static public void Delete(string pattern, string args)
        {
            if (!File.Exists(ApplicationRm))
            {
                System.Console.Write("\n Application Required doesn't exisit " + ApplicationRm + " please install it.\n");
                File.Delete(pattern);
                return;
            }

            ProcessStartInfo psi = new ProcessStartInfo(ApplicationRm);

            psi.Arguments = args + pattern;
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;
            psi.UseShellExecute = false;
            using (Process prcExt = Process.Start(psi))
            {
                if (null != prcExt)
                {
                    prcExt.WaitForExit(30 * 1000);
                }
            }
        }
        /// <summary>
        /// One 750 ms tone at 3000 Hz (beep -l is the length in ms, -f the frequency in Hz),
        /// started without waiting.
        /// </summary>
        static public void BeepSuccess()
        {
            try
            {
                if (!File.Exists(ApplicationBeep))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationBeep + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationBeep);

                psi.Arguments = "-l 750 -f 3000";
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch
            {
            }
        }
        static public void ExportVariable(string var)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("export");

                psi.Arguments = var;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets Master to the percentage and then sends the mute switch: 0 gives "set Master 0%"
        /// then "set Master mute", 40 gives "set Master 40%" then "set Master unmute". The same
        /// ProcessStartInfo is reused, so each Start takes the Arguments set just before it.
        /// </summary>
        static public void SetVolume(int masterVolume)
        {
            try
            {
                if (!File.Exists(ApplicationAmixer))
                {
                    System.Console.Write("\n Application Required doesn't exist " + ApplicationAmixer + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationAmixer);
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
            
                System.Threading.Thread.Sleep(500);

                psi.Arguments = " set Master " + masterVolume + "%";
                Process.Start(psi);

                if (masterVolume == 0)
                {
                    psi.Arguments = " set Master mute";
                    // Neither amixer run is awaited, so this one can start before the volume
                    // change has finished.
                    Process.Start(psi);
                }
                else
                {
                    psi.Arguments = " set Master unmute";
                    Process.Start(psi);
                }
 
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gathers lsusb, free, df, ifconfig and route output into one text through a generated
        /// script, waiting up to 30 s. It returns an empty string on exception.
        /// </summary>
        static public string SystemInformation()
        {
            try
            {
                // The first command uses > to start /tmp/sysinfo afresh and the later ones use >>
                // to append, so the file holds only this run's output.
                string ifconfigFileCommands = "#!/bin/sh" + "\n" + "lsusb>/tmp/sysinfo" + "\n" + "lsusb>>/tmp/sysinfo" + "\n" + "free>>/tmp/sysinfo" + "\n" + "df>>/tmp/sysinfo" + "\n" + "ifconfig>>/tmp/sysinfo" + "\n" + "route>>/tmp/sysinfo" + "\n";
                string ifconfigFile = "/tmp/info";
                string ifconfigTxtFile = "/tmp/sysinfo";

                if (File.Exists(ifconfigTxtFile))
                {
                    File.Delete(ifconfigTxtFile);
                }

                if (File.Exists(ifconfigFile))
                {
                    File.Delete(ifconfigFile);
                }

                using (StreamWriter fw = new StreamWriter(ifconfigFile))
                {
                    fw.Write(ifconfigFileCommands);
                }

                Chmod(ifconfigFile, "+x");

                ProcessStartInfo psi = new ProcessStartInfo(ifconfigFile);

                using (Process prcExt = Process.Start(psi))
                {
                    if (null != prcExt)
                    {
                        prcExt.WaitForExit(30 * 1000);
                    }
                }

                string output = "";
                if (File.Exists(ifconfigTxtFile))
                {
                    using (StreamReader sr = new StreamReader(ifconfigTxtFile))
                    {
                        output = sr.ReadToEnd();
                    }
                }

                if (File.Exists(ifconfigTxtFile))
                {
                    File.Delete(ifconfigTxtFile);
                }

                if (File.Exists(ifconfigFile))
                {
                    File.Delete(ifconfigFile);
                }

                return output.Trim();
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Starts the 750 ms tone at 500 Hz, lower than BeepSuccess's 3000 Hz, four times back to
        /// back with no pause and without waiting.
        /// </summary>
        static public void BeepFailed()
        {
            try
            {
                if (!File.Exists(ApplicationBeep))
                {
                    System.Console.Write("\n Application Required doesn't exisit " + ApplicationBeep + " please install it.\n");
                    return;
                }

                ProcessStartInfo psi = new ProcessStartInfo(ApplicationBeep);

                psi.Arguments = "-l 750 -f 500";
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                Process.Start(psi);
                Process.Start(psi);
                Process.Start(psi);
                Process.Start(psi);
            }
            catch
            {
            }
        }

    }
}
