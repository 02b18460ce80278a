/*
 * Manages a shortcut in the Windows Startup folder through the WScript.Shell COM object, which is
 * created once when the class is first used. CreateStartupShortcut builds the .lnk path from the
 * Startup folder and ApplicationShortcutName, asks the shell for a shortcut object, fills it
 * through the IWshShortcut interface and saves it. RemoveStartupShortcut and
 * RemoveStartupShortcutOldName delete the .lnk under the current and the former name. Errors
 * inside each try block are logged instead of thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using com.torrino.common;

namespace com.torrino.device
{
    public static class WindowsShortcut
    {
        /// <summary>
        /// Both fields are filled by the static initializer. If the ProgID is not registered,
        /// GetTypeFromProgID returns null and CreateInstance throws. That surfaces as a
        /// TypeInitializationException on the first call into the class, outside the methods' try
        /// blocks.
        /// </summary>
        private static readonly Type MType = Type.GetTypeFromProgID("WScript.Shell");
        private static readonly object MShell = Activator.CreateInstance(MType);
        private const String ApplicationShortcutName = "DLP";
        private const String ApplicationShortcutExtension = ".lnk";
        private const String ApplicationOldName = "torrino media player";


        public static void CreateStartupShortcut(String applicationName, String relativePath)
        {
            DirectoryInfo d = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Startup));
            // FileInfo is used only for its Name, so the shortcut path becomes the Startup folder,
            // GLOBAL.DIRECTORY_SEPERATOR, ApplicationShortcutName and ".lnk". This path building
            // and the Exists check run before the try.
            FileInfo f = new FileInfo(ApplicationShortcutName);
            FileInfo s = new FileInfo(d.FullName + GLOBAL.DIRECTORY_SEPERATOR + f.Name + ApplicationShortcutExtension);

            // An existing shortcut is left untouched, so a changed target or working directory is
            // not written to it.
            if (s.Exists)
                return;

            try
            {
                // CreateShortcut is called late-bound by name and the result is cast to
                // IWshShortcut. The .lnk file only appears on disk after Save.
                IWshShortcut shortcut = (IWshShortcut)MType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, MShell, new object[] { s.FullName });
                shortcut.Description = "ZendeRa";
                shortcut.TargetPath = applicationName;
                shortcut.WorkingDirectory = relativePath;
                shortcut.Save();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CreateStartupShortcut" + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }


        public static void RemoveStartupShortcut()
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Startup));
                FileInfo f = new FileInfo(ApplicationShortcutName);
                // Builds the same path as CreateStartupShortcut, so it removes exactly the
                // shortcut that method creates.
                FileInfo s = new FileInfo(d.FullName + GLOBAL.DIRECTORY_SEPERATOR + f.Name + ApplicationShortcutExtension);

                if (s.Exists)
                    s.Delete();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CreateStartupShortcut" + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        public static void RemoveStartupShortcutOldName()
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Startup));
                // Uses ApplicationOldName to clear a shortcut left under the earlier name; a
                // missing file is simply skipped.
                FileInfo f = new FileInfo(ApplicationOldName);
                FileInfo s = new FileInfo(d.FullName + GLOBAL.DIRECTORY_SEPERATOR + f.Name + ApplicationShortcutExtension);

                if (s.Exists)
                    s.Delete();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("RemoveStartupShortcutOldName" + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Early-bound view of the object returned by CreateShortcut. The cast and the calls depend
        /// on the Guid and DispId values matching the COM type. Of its members, only Description,
        /// TargetPath, WorkingDirectory and Save are used here.
        /// </summary>
        [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
        interface IWshShortcut
        {
            [DispId(0)]
            string FullName
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0)]
                get;
            }

            [DispId(0x3e8)]
            string Arguments
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3e8)]
                get;
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3e8)]
                set;
            }

            [DispId(0x3e9)]
            string Description
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3e9)]
                get;
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3e9)]
                set;
            }

            [DispId(0x3ea)]
            string Hotkey
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ea)]
                get;
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ea)]
                set;
            }

            [DispId(0x3eb)]
            string IconLocation
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3eb)]
                get;
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3eb)]
                set;
            }

            /// <summary>
            /// RelativePath has only a setter, so it can be assigned but not read through this
            /// interface.
            /// </summary>
            [DispId(0x3ec)]
            string RelativePath
            {
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ec)]
                set;
            }

            [DispId(0x3ed)]
            string TargetPath
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ed)]
                get;
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ed)]
                set;
            }

            [DispId(0x3ee)]
            int WindowStyle
            {
                [DispId(0x3ee)]
                get;
                [param: In]
                [DispId(0x3ee)]
                set;
            }

            [DispId(0x3ef)]
            string WorkingDirectory
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ef)]
                get;
                [param: In, MarshalAs(UnmanagedType.BStr)]
                [DispId(0x3ef)]
                set;
            }

            [TypeLibFunc((short)0x40), DispId(0x7d0)]
            void Load([In, MarshalAs(UnmanagedType.BStr)] string pathLink);

            [DispId(0x7d1)]
            void Save();
        }

    }
}
