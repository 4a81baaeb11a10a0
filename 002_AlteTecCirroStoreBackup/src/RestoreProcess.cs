using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.Specialized;

namespace AlteTec.CirroStore.Backup
{
    /// <summary>
    /// Restores selected remote files into the profile's restore folder. The rsync destination is
    /// the subfolder named by the first segment of remoteDirectory.
    /// </summary>
    public class RestoreProcess : CirroStoreProcess
    {

        #region Instance Variables

        /// <summary>
        /// A slash-separated remote path with leading and trailing slashes ignored. Its first
        /// segment names the local subfolder and is the root for the permission reset.
        /// </summary>
        private string remoteDirectory;
        private string[] remoteFiles;
        private IEnumerable<NetworkMapping> activeMappings;
        #endregion

        #region Overriden Properties
        public override string ProcessName
        {
            get { return "Restore"; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// These fields are set after the base constructor has run Initialise. Initialise does not
        /// touch them, so they stay the same across a Restart.
        /// </summary>
        public RestoreProcess(ProfileConfig profileConfig, GlobalConfig globalConfig, string remoteDirectory, String[] remoteFiles ) : base(profileConfig, globalConfig)
        {
            this.remoteDirectory = remoteDirectory;
            this.remoteFiles = remoteFiles;
        }
        #endregion

        #region Overriden Methods

        #region Preparations
        protected override void DoPreparations()
        {
            if (!File.Exists("cygwin\\bin\\rsync.exe"))
                throw new Exception("Could not find Rsync file: cygwin\\bin\\rsync.exe");

            if (Profile.NetworkMappings != null && Profile.NetworkMappings.Length > 0)
            {
                // Mappings are chosen by the restore folder's first three characters. For example,
                // "D:\Restore" matches a mapping whose LocalDrive is "D:\". RestoreFolder must be
                // at least three characters long.
                this.activeMappings = Profile.NetworkMappings.Where(m => Profile.RestoreFolder.Substring(0, 3) == m.LocalDrive);
                NetworkShareManager.MountNetworkShares(activeMappings);
            }

            // The folder is checked after mounting, so a restore folder on a mapped drive can be
            // found.
            if (!Directory.Exists(Profile.RestoreFolder))
                throw new Exception("Could not find restore directory: " + Profile.RestoreFolder);
        }
        #endregion

        #region Main Processing

        protected override void DoProcess()
        {
            var environment = new StringDictionary()
            {
                {"HOME", Path.Combine(Environment.CurrentDirectory, "config")},
                {"CYGWIN", "nontsec"},
                {"CWRSYNCHOME", Path.Combine(Environment.CurrentDirectory, "cygwin")}
            };

            // There is a single attempt, because maxAttempts defaults to 1. Any failure is thrown,
            // and RunProcess turns it into Failed or Aborted.
            if (!RunExternalCommand("Rsync Restore", "cygwin\\bin\\rsync.exe", ConstructRsyncRestoreArgumentString(), environment: environment))
                throw new Exception("Rsync Restore");

            // Permissions are reset only when no mapping is active, so restores onto mapped drives
            // keep the ACLs they arrive with.
            if (this.activeMappings == null || this.activeMappings.Count() == 0)
                if (!RestorePermissions())
                    throw new Exception("Restore Permissions");
        }

        private bool RestorePermissions()
        {
            // For "/C/Data/Docs/", the trimmed path is "C/Data/Docs", basePath is "C", and
            // localPath is RestoreFolder\C.
            string remoteDirectoryTrimmed = remoteDirectory.Trim('/');
            string basePath = remoteDirectoryTrimmed.Split('/')[0];
            string localPath = Path.Combine(this.Profile.RestoreFolder, basePath);

            // SetACL works recursively on localPath, the same subfolder the rsync restore writes
            // into.
            return this.RunExternalCommand("Restore Permissions " + basePath, "SetACL.exe", @"-silent -on ""%CS_LOCAL_PATH%"" -ot file -actn setprot -op ""dacl:np;sacl:np"" -rec cont_obj -actn clear -clr ""dacl,sacl"" -actn rstchldrn -rst ""dacl,sacl"" -actn setowner -ownr ""n:S-1-5-32-544;s:y""".Replace("%CS_LOCAL_PATH%", localPath));
        }

        /// <summary>
        /// For remoteDirectory "/C/Data/Docs/" and file "a.txt", directories become [C, ., Data,
        /// Docs], giving the source ::all/C/./Data/Docs/a.txt and the target RestoreFolder/C. With
        /// --relative, Data/Docs/a.txt is recreated under that target.
        /// </summary>
        private string ConstructRsyncRestoreArgumentString()
        {
            string args = @"--recursive --relative --links --times --compress --protect-args --modify-window=2 --itemize-changes --copy-dest=/cygdrive --rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" %CS_REMOTE_PATHS%""%CS_LOCAL_PATH%"" ";
            String remotePaths = "";
            String remotePath = "";

            //Remove any leading or trailng slashes
            string remoteDirectoryTrimmed = remoteDirectory.Trim('/');
            List<string> directories = remoteDirectoryTrimmed.Split('/').ToList<string>();
            directories.Insert(1, ".");
            remotePath = "/" + string.Join("/", directories);

            foreach (string file in remoteFiles)
            {
                // Each source ends in a space, which separates it from the next source and from
                // the local path that follows.
                remotePaths += @"""%CS_USERNAME%@backup.example::all%CS_REMOTE_PATH%"" ".Replace("%CS_REMOTE_PATH%", remotePath + "/" + file);
            }

            args = args.Replace("%CS_LOCAL_PATH%", Profile.RestoreFolder + "/" + directories[0]);
            args = args.Replace("%CS_REMOTE_PATHS%", remotePaths);
            // The username is substituted after the remote paths are inserted, because each of
            // those paths contains its own %CS_USERNAME%.
            args = args.Replace("%CS_USERNAME%", Global.UserName);
            args = Util.ConvertWindowsPathsToCygwinPaths(args);

            return args;
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Runs after a failed preparation too, when activeMappings may still be null.
        /// </summary>
        protected override void DoCleanup()
        {
            NetworkShareManager.UnmountNetworkShares(this.activeMappings);
        }
        #endregion
        #endregion
    }
}
