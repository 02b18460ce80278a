/*
 * Provides static helpers for local files and folders: deleting empty files, listing a folder,
 * writing, copying and moving files, creating and removing folders, merging one folder into
 * another, pruning entries by age and testing whether a mount point exists. Each method works
 * through System.IO. Most catch exceptions and report them to LogWriter or the console, returning
 * false, an empty string or nothing. DirectoryInfomation, and DeleteFiles when listing its folder,
 * let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using com.torrino.common;

namespace com.torrino.device
{
    public static class FileSystem
    {
        /// <summary>
        /// Deletes fileName only if it exists and is 0 bytes long, logging a warning first. Other
        /// files are left alone, and any exception is logged as an error.
        /// </summary>
        public static void DeleteIf0KFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    FileInfo fileInfo = new FileInfo(fileName);

                    if (fileInfo.Length == 0)
                    {
                        LogWriter.WriteLine("DeleteIf0KFile " + fileName, LogMode.Warning, SourceThread.System);
                        File.Delete(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("DeleteIf0KFile " + ex, LogMode.Error, SourceThread.System);
            }
        }
        /// <summary>
        /// Lists subfolders first, then files, each as name, tab, size, tab, attributes in 8 hex
        /// digits. Folders always report size 0, so a folder "docs" with only the Directory
        /// attribute gives "docs\t0\t00000010". Exceptions, such as a missing directory, are not
        /// caught.
        /// </summary>
        public static string[] DirectoryInfomation(string directory)
        {
            List<string> fileInfo = new List<string>();

            string[] directories = Directory.GetDirectories(directory);
            foreach (string dir in directories)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(dir);

                fileInfo.Add(directoryInfo.Name + "\t" + 0 + "\t" + directoryInfo.Attributes.ToString("X"));
            }

            string[] files = Directory.GetFiles(directory);
            foreach (string file in files)
            {
                FileInfo currentInfo = new FileInfo(file);

                fileInfo.Add(currentInfo.Name + "\t" + currentInfo.Length.ToString() + "\t" + currentInfo.Attributes.ToString("X"));
            }
            return fileInfo.ToArray();
        }

        

        /// <summary>
        /// Replaces fileName with a new file holding fileContents, or an empty file when they are
        /// null or empty. An existing file is first removed with this class's DeleteFile, and every
        /// error is swallowed.
        /// </summary>
        public static void Touch(string fileName,string fileContents)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    DeleteFile(fileName);
                }
                using (StreamWriter sr = new StreamWriter(fileName))
                {
                    if (!string.IsNullOrEmpty(fileContents))
                    {
                        sr.Write(fileContents);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies each non-null path into destinationPath under its own file name, overwriting.
        /// Copy prints its own failures and the loop goes on. False comes only from an exception
        /// raised here, such as a null array.
        /// </summary>
        public static bool CopyMedia(string[] sourceFiles, string destinationPath)
        {
            try
            {
                foreach (string file in sourceFiles)
                {
                    if (file != null)
                    {
                        string fileName = Path.GetFileName(file);
                        Copy(file, Path.Combine(destinationPath, fileName));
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
        /// Overwrites destinationFile; prints the exception and returns false on failure.
        /// </summary>
        public static bool Copy(string sourceFile, string destinationFile)
        {
            try
            {
                File.Copy(sourceFile, destinationFile, true);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.ToString());
                return false;
            }
            return true;
        }
        public static void CreateDirectory(string sourcePath)
        {
            try
            {
                if (!Directory.Exists(sourcePath))
                {
                    Directory.CreateDirectory(sourcePath);
                }
            }
            catch (Exception E)
            {
                Console.WriteLine(E.ToString());
            }
        }
        /// <summary>
        /// With recursive, builds the path one segment at a time, adding GLOBAL.DIRECTORY_SEPERATOR
        /// after each, and creates each missing prefix. A segment containing ':', such as a drive
        /// C:, is kept in the prefix but not created itself. The first failure stops the remaining
        /// segments.
        /// </summary>
        public static void CreateDirectory(string sourcePath, bool recursive)
        {

            if (!recursive)
            {
                CreateDirectory(sourcePath);
                return;
            }

            try
            {
                string[] parts = sourcePath.Split(GLOBAL.DIRECTORY_SEPERATOR.ToCharArray());
                string dirs = "";
                foreach (string part in parts)
                {
                    dirs += (part + GLOBAL.DIRECTORY_SEPERATOR);
                    if (!part.Contains(":"))
                    {
                        if (!Directory.Exists(dirs))
                        {
                            Directory.CreateDirectory(dirs);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                Console.WriteLine(E.ToString());
            }
        }

        /// <summary>
        /// Removes sourcePath and all its contents when present; failures are logged, not thrown.
        /// </summary>
        public static void DeleteDirectory(string sourcePath)
        {
            try
            {
                if (Directory.Exists(sourcePath))
                {
                    Directory.Delete(sourcePath, true);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("DeleteDirectory " + sourcePath + " " + ex, LogMode.Error, SourceThread.System);
            }
        }

        /// <summary>
        /// Deletes every subfolder of sourcePath recursively but keeps the files directly in it.
        /// The catch sits outside the loop, so the first folder that cannot be deleted stops the
        /// rest.
        /// </summary>
        public static void DeleteDirectories(string sourcePath)
        {
            try
            {
                string[] directories = Directory.GetDirectories(sourcePath);

                foreach (string directory in directories)
                {
                    Directory.Delete(directory, true);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("DeleteDirectory " + sourcePath + " " + ex, LogMode.Error, SourceThread.System);
            }
        }


        /// <summary>
        /// Moves the top-level files of sourceFolder into a same-named folder under
        /// destinationFolder; subfolders are not visited. A failure on one file is logged and the
        /// loop goes on.
        /// </summary>
        public static void MergeFolders(string sourceFolder, string destinationFolder, bool deleteSource)
        {
            try
            {
                // Text after the last '/': "/media/usb/photos" gives "photos". A path ending in
                // '/' gives "", and Path.Combine then returns destinationFolder itself.
                string sourceFolderName = sourceFolder.Substring(sourceFolder.LastIndexOf('/') + 1).Trim();

                string destinationDirectory = Path.Combine(destinationFolder, sourceFolderName);

                if (!Directory.Exists(destinationDirectory))
                {
                    CreateDirectory(destinationDirectory);
                }

                //In case there were files in the root directory
                string[] files = Directory.GetFiles(sourceFolder);

                for (int i = 0; i < files.Length; i++)
                {
                    string sourceFileName = Path.GetFileName(files[i]);
                    string destinationFile = Path.Combine(destinationDirectory, sourceFileName);

                    //Move files over that don't exist
                    if (!File.Exists(destinationFile))
                    {
                        try
                        {
                            // If the destination appears after the check, the move throws; that is
                            // logged and the file stays in the source.
                            File.Move(files[i], destinationFile);
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteLine("Move " + files[i] + " " + ex, LogMode.Error, SourceThread.System);
                        }
                    }
                    else //Overwrite files that do exist this will favor the latest sync timestamps
                    {
                        try
                        {
                            // The copy overwrites the destination before the source is deleted. If
                            // the copy fails, the source file is kept.
                            File.Copy(files[i], destinationFile, true);
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteLine("Copy " + files[i] + " " + ex, LogMode.Error, SourceThread.System);
                            continue;
                        }

                        try
                        {
                            File.Delete(files[i]);
                        }
                        catch (Exception ex)
                        {
                            LogWriter.WriteLine("Delete " + files[i] + " " + ex, LogMode.Error, SourceThread.System);
                        }
                    }
                }


                //Remove source folder if neccessary
                if (deleteSource)
                {
                    // With deleteSource, the source folder is removed only when it is empty, so
                    // unmerged files and subfolders are kept.
                    try
                    {
                        Directory.Delete(sourceFolder, false);
                    }
                    catch (Exception ex)
                    {
                        LogWriter.WriteLine("Delete " + sourceFolder + " " + ex, LogMode.Error, SourceThread.System);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("MergeFolders " + ex, LogMode.Error, SourceThread.System);
            }
        }

        /// <summary>
        /// Deletes files in directory matching a wildcard such as "*.tmp". A file that cannot be
        /// deleted is printed and skipped, but a missing directory throws to the caller.
        /// </summary>
        public static void DeleteFiles(string directory, string search)
        {
            foreach (String file in Directory.GetFiles(directory, search))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Can't delete " + file + " " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Also returns true when the file did not exist, since File.Delete does not throw for a
        /// missing file.
        /// </summary>
        public static bool DeleteFile(string filename)
        {
            try
            {
                File.Delete(filename);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Can't delete " + filename + " " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns the whole file untrimmed, or "" on any error, so an unreadable file and an empty
        /// one look alike.
        /// </summary>
        public static string Cat(string filename)
        {
            try
            {
                string outStr;
                using (StreamReader sr = new StreamReader(filename))
                {
                    outStr = sr.ReadToEnd();
                    sr.Close();
                }
                return outStr;
            }
            catch
            {
            }
            return "";
        }



        /// <summary>
        /// Deletes each subfolder of groupDirectory created at or before now plus daysOldNegative
        /// days. -7 removes folders 7 or more days old; a positive value puts the cutoff in the
        /// future.
        /// </summary>
        public static void CleanUpDirectories(string groupDirectory, int daysOldNegative)
        {
            try
            {
                List<string> oldGroups = new List<string>();

                string[] allDirectories = Directory.GetDirectories(groupDirectory);

                foreach (string groupDir in allDirectories)
                {
                    DirectoryInfo info = new DirectoryInfo(groupDir);

                    if (DateTime.Compare(info.CreationTime, DateTime.Now.AddDays(daysOldNegative)) <= 0)
                    {
                        oldGroups.Add(groupDir);
                    }
                }

                // Candidates are collected first and then deleted one by one; a failed delete is
                // printed and the rest continue.
                foreach (string deleteGroupDirectory in oldGroups)
                {
                    try
                    {
                        Directory.Delete(deleteGroupDirectory, true);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("CleanUpGroups Error " + ex.Message);
                    }
                }
            }
            catch (Exception E)
            {
                System.Console.WriteLine("CleanUpGroups Error " + E);
            }
        }

        /// <summary>
        /// Same age rule as CleanUpDirectories, applied to the files directly in groupDirectory; a
        /// missing folder returns at once.
        /// </summary>
        public static void CleanUpFiles(string groupDirectory, int daysOldNegative)
        {
            try
            {
                if (!Directory.Exists(groupDirectory))
                    return;

                List<string> oldGroups = new List<string>();

                string[] allFiles = Directory.GetFiles(groupDirectory);

                foreach (string groupFile in allFiles)
                {
                    FileInfo info = new FileInfo(groupFile);

                    if (DateTime.Compare(info.CreationTime, DateTime.Now.AddDays(daysOldNegative)) <= 0)
                    {
                        oldGroups.Add(groupFile);
                    }
                }

                foreach (string deleteGroupFile in oldGroups)
                {
                    try
                    {
                        File.Delete(deleteGroupFile);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("CleanUpFiles Error " + ex);
                    }
                }
            }
            catch (Exception E)
            {
                System.Console.WriteLine("CleanUpFiles Error " + E);
            }
        }

        /// <summary>
        /// Checks Mount Point File existence to determine mounted or not
        /// </summary>
        /// <returns></returns>
        public static string ExternalStorageState(string mountPointFile)
        {
            try
            {
                // Only a file counts: a folder at this path reports "unmounted".
                if (File.Exists(mountPointFile))
                {
                    return "mounted";
                }
                else
                {
                    return "unmounted";
                }
            }
            catch
            {
                return "unmounted";
            }
        }


        /// <summary>
        /// Checks Mount Point Directory existence to determine mounted or not
        /// </summary>
        /// <returns></returns>
        public static string ExternalStoragePath(string mountPointFile)
        {
            try
            {
                // Only a folder counts: a plain file at this path reports "unmounted".
                if (Directory.Exists(mountPointFile))
                {
                    return "mounted";
                }
                else
                {
                    return "unmounted";
                }
            }
            catch
            {
                return "unmounted";
            }
        }
    }
}
