/*
 * Inspects and terminates running processes. One check looks for another process with this
 * process's name, and three methods kill processes, either by a fixed name prefix or by id.
 * Failures while killing are caught and passed to LogWriter rather than thrown.
 */
using System;
using System.Diagnostics;

using com.torrino.common;

namespace com.torrino.utilities
{
    /// <summary>
    /// Summary description for ProcessUtils
    /// </summary>
    public static class ProcessUtils
    {
        /// <summary>
        /// Returns whether the current process is the only running instance
        /// </summary>
        public static bool IsOneInstance()
        {
            try
            {
                Process thisProc = Process.GetCurrentProcess();
                Process[] processes = Process.GetProcesses();

                foreach (Process p in processes)
                {
                    // Compares ProcessName exactly, so any other process with the same name counts
                    // as a second instance.
                    if ((thisProc.Id != p.Id) && (thisProc.ProcessName == p.ProcessName))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                // Any failure while listing processes reports false, as if another instance were
                // running.
                return false;
            }
        }

        public static void KillAllInstances()
        {
            try
            {         
                Process[] processes = Process.GetProcesses();

                // One try wraps the whole loop, so the first process that fails to be killed stops
                // the loop and leaves later matches running.
                foreach (Process p in processes)
                {
                    // Matches every process whose name starts with "zendera",
                    // case-insensitive, this process included.
                    if(p.ProcessName.ToLower().StartsWith("zendera"))
                    {
                        p.Kill();
                    }
                }
            }
            catch(Exception ex)
            {
                LogWriter.WriteLine("KillAllInstances() " + ex.ToString(), LogMode.Error, SourceThread.System);
            }
        }

        /// <summary>
        /// Closes all but the current process
        /// </summary>
        public static void KillPreviousInstance()
        {
            try
            {
                Process[] processes = Process.GetProcesses();

                foreach (Process p in processes)
                {
                    // The current process id is looked up again on each pass; excluding it keeps
                    // the caller alive while other matches are killed.
                    if (p.ProcessName.ToLower().StartsWith("zendera") && p.Id != Process.GetCurrentProcess().Id)
                    {
                        p.Kill();
                    }
                }
            }
            catch(Exception ex)
            {
                LogWriter.WriteLine("KillPreviousInstance() " + ex.ToString(), LogMode.Error, SourceThread.System);
            }
        }

        /// <summary>
        /// Kills a running process by it's process id
        /// </summary>
        /// <param name="pid"></param>
        public static void KillInstance(int pid)
        {
            try
            {
                Process[] processes = Process.GetProcesses();

                foreach (Process p in processes)
                {
                    // Process ids are unique among running processes, so at most one matches; an
                    // unknown pid kills nothing and logs nothing.
                    if (p.Id == pid)
                    {
                        p.Kill();
                    }
                }
            }
            catch(Exception ex)
            {
                LogWriter.WriteLine("KillInstance() " + ex.ToString(), LogMode.Error, SourceThread.System);
            }
        }

    }
}
