using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace AlteTec.CirroStore.Common
{
    /// <summary>
    /// Helpers shared by the service, the processes and the control panel: log file names, path
    /// conversion for the Cygwin tools, stored passwords, process control and the mapping between
    /// backup folders and the volumes that carry them.
    /// </summary>
    public static class Util
    {
        #region Log files
        /// <summary>
        /// The per-run log: process, profile and start time joined by '.', so the name splits back
        /// into those three parts.
        /// </summary>
        public static string GetLogFile(string processName, string profileName, DateTime timeStamp)
        {
            return Path.Combine(Constants.LogArchivesPath,
                processName + "." + profileName + "." + timeStamp.ToString(Constants.LogFileDateFormat) + ".log");
        }
        #endregion

        #region Files and paths
        /// <summary>
        /// Rewrites drive paths ("C:\x" to "/cygdrive/c/x") and then every backslash to a slash,
        /// across the whole argument string.
        /// </summary>
        public static string ConvertWindowsPathsToCygwinPaths(string args)
        {
            args = Regex.Replace(args, @"(?<![\w.])([A-Za-z]):[\\/]", m => "/cygdrive/" + m.Groups[1].Value.ToLowerInvariant() + "/");
            return args.Replace('\\', '/');
        }

        public static void ConvertToUnixLineEndings(string path)
        {
            string text = File.ReadAllText(path);
            if (text.Contains("\r\n"))
                File.WriteAllText(path, text.Replace("\r\n", "\n"));
        }

        public static string ReadEntireFile(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
        #endregion

        #region Stored passwords
        /// <summary>
        /// Encrypted for this machine, so the configuration files never hold a plain password.
        /// </summary>
        public static string EncryptString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(data);
        }

        public static string DecryptString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(data);
        }
        #endregion

        #region Processes and power
        /// <summary>
        /// Kills the process and everything it started, children first.
        /// </summary>
        public static void KillProcessTree(Process process)
        {
            KillProcessTree(process.Id);
        }

        private static void KillProcessTree(int processId)
        {
            foreach (int child in ChildProcessIds(processId))
                KillProcessTree(child);
            try
            {
                Process.GetProcessById(processId).Kill();
            }
            catch (ArgumentException) { } // already gone
            catch (InvalidOperationException) { }
        }

        private static List<int> ChildProcessIds(int processId)
        {
            var children = new List<int>();
            if (Directory.Exists("/proc"))
            {
                // Each /proc/<pid>/stat holds "pid (name) state ppid ...".
                foreach (string dir in Directory.GetDirectories("/proc"))
                {
                    int pid;
                    if (!int.TryParse(Path.GetFileName(dir), out pid))
                        continue;
                    try
                    {
                        string stat = File.ReadAllText(Path.Combine(dir, "stat"));
                        string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                        if (int.Parse(fields[1]) == processId)
                            children.Add(pid);
                    }
                    catch (IOException) { }
                }
                return children;
            }

            using (var searcher = new ManagementObjectSearcher("SELECT ProcessId FROM Win32_Process WHERE ParentProcessId=" + processId))
                foreach (ManagementObject item in searcher.Get())
                    children.Add(Convert.ToInt32(item["ProcessId"]));
            return children;
        }

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint flags);
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;

        /// <summary>
        /// Asks Windows to stay awake. Where the call is not available it does nothing, so a
        /// process always starts.
        /// </summary>
        public static void PreventSleep()
        {
            SetExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
        }

        public static void AllowSleep()
        {
            SetExecutionState(ES_CONTINUOUS);
        }

        private static void SetExecutionState(uint flags)
        {
            try
            {
                SetThreadExecutionState(flags);
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }
        #endregion

        #region Folders and volumes
        /// <summary>
        /// The roots of the network drives, e.g. "Z:\".
        /// </summary>
        public static string[] NetworkDrives
        {
            get
            {
                return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Network).Select(d => d.Name).ToArray();
            }
        }

        /// <summary>
        /// The volume names of the folders, each once.
        /// </summary>
        public static string[] GetVolumesList(BackupFolder[] folders)
        {
            return (folders ?? new BackupFolder[0]).Select(f => f.VolumeName).Distinct().ToArray();
        }

        /// <summary>
        /// The folder's path on the ready drive that now carries its volume, or null when no drive
        /// carries it.
        /// </summary>
        public static string GetActualFolder(BackupFolder folder)
        {
            var drive = DriveInfo.GetDrives().FirstOrDefault(d => d.IsReady && d.VolumeLabel == folder.VolumeName);
            if (drive == null)
                return null;
            return Path.Combine(drive.Name, folder.FolderPath ?? "");
        }

        /// <summary>
        /// The actual folders of those whose volume is present.
        /// </summary>
        public static string[] GetActualFolders(BackupFolder[] folders)
        {
            return (folders ?? new BackupFolder[0]).Select(GetActualFolder).Where(f => f != null).ToArray();
        }

        public static string[] DetermineFoldersAvailable(string[] folders)
        {
            return folders.Where(Directory.Exists).ToArray();
        }

        /// <summary>
        /// Each folder's drive root, taken as its first three characters ("C:\"), once each.
        /// </summary>
        public static string[] GetDrivesList(string[] folders)
        {
            return folders.Select(f => f.Substring(0, 3)).Distinct().ToArray();
        }

        /// <summary>
        /// The drive holding the folder: the one with the longest root that starts the path.
        /// </summary>
        private static DriveInfo GetDriveForFolder(string folder)
        {
            return DriveInfo.GetDrives()
                .Where(d => folder.StartsWith(d.Name, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.Name.Length)
                .FirstOrDefault();
        }

        /// <summary>
        /// The label of the drive holding the folder.
        /// </summary>
        public static string GetActualVolumeNameForFolder(string folder)
        {
            var drive = GetDriveForFolder(folder);
            return drive == null || !drive.IsReady ? null : drive.VolumeLabel;
        }

        /// <summary>
        /// The remote top-level folder that holds the drive's backup: its label without the
        /// characters a folder name cannot have, or "Local Disk" for a drive with no usable label.
        /// </summary>
        public static string GetEffectiveVolumeNameForFolder(string folder)
        {
            string label = GetActualVolumeNameForFolder(folder) ?? "";
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            string name = new string(label.Where(c => !invalid.Contains(c)).ToArray()).Trim();
            return name.Length == 0 ? "Local Disk" : name;
        }

        /// <summary>
        /// True when the two sets of folders differ, whatever their order.
        /// </summary>
        public static bool BackupFoldersChanged(BackupFolder[] a, BackupFolder[] b)
        {
            a = a ?? new BackupFolder[0];
            b = b ?? new BackupFolder[0];
            return a.Length != b.Length || a.Except(b).Any() || b.Except(a).Any();
        }

        /// <summary>
        /// The last drive letter, from Z down to D, that no drive uses.
        /// </summary>
        public static char FindFreeDriveLetter()
        {
            var used = DriveInfo.GetDrives().Select(d => char.ToUpperInvariant(d.Name[0])).ToList();
            for (char letter = 'Z'; letter >= 'D'; letter--)
                if (!used.Contains(letter))
                    return letter;
            throw new Exception("No free drive letter");
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>
        /// The share a mapped drive ("Z:\") points at, or null.
        /// </summary>
        public static string GetPathOfMappedDrive(string drive)
        {
            var remoteName = new StringBuilder(1024);
            int length = remoteName.Capacity;
            try
            {
                if (WNetGetConnection(drive.Substring(0, 2), remoteName, ref length) == 0)
                    return remoteName.ToString();
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
            return null;
        }

        /// <summary>
        /// The user name a persistent drive mapping was made with, or null.
        /// </summary>
        public static string GetUsernameOfMappedDrive(string drive)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(@"Network\" + drive.Substring(0, 1)))
                return key == null ? null : key.GetValue("UserName") as string;
        }
        #endregion
    }
}
