/*
 * Runs a backup of the profile's folders as a CirroStoreProcess. Preparation checks that the
 * configured scripts, the rsync executable and both filter files exist, mounts the network
 * mappings for the backed-up volumes, and keeps only the folders that are currently available.
 * Processing then runs the pre-script, builds the shadow copy for the drives of those folders,
 * runs one rsync per folder from the snapshot path, and runs the post-script. When an earlier step
 * fails, the post-script still runs before the exception is thrown. Cleanup disposes the snapshot
 * and unmounts the shares. The three fields carry state from preparation to processing and
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;

namespace AlteTec.CirroStore.Backup
{
    public class BackupProcess : CirroStoreProcess
    {
        /// <summary>
        /// Existing folder paths chosen in DoPreparations. Each one gets its own rsync, and its
        /// first three characters (the drive root) are looked up in the shadow copy's mappings.
        /// </summary>
        private String[] foldersToBackup;
        /// <summary>
        /// Stays null unless the profile has network mappings. The LINQ Where is deferred, so the
        /// filter is evaluated again each time the mappings are mounted, unmounted or counted.
        /// </summary>
        private IEnumerable<NetworkMapping> activeMappings;
        /// <summary>
        /// Null until DoVolumeShadowCopy succeeds. CleanVolumeSnapshot skips it when null, which is
        /// the case after a failed preparation.
        /// </summary>
        private VolumeShadowCopy volumeShadowCopy;
     
        public override string ProcessName
        {
            get { return "Backup"; }
        }

        #region Constructor
        public BackupProcess(ProfileConfig profile, GlobalConfig global) : base(profile, global) { }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Called from the base constructor and again by Restart. Clearing activeMappings means a
        /// later run never unmounts mappings chosen by the run before it.
        /// </summary>
        protected override void Initialise()
        {
            base.Initialise();

            activeMappings = null;
        }
        #endregion

        #region Preparations
        protected override void DoPreparations()
        {
            // Scripts are looked up relative to the current directory under config\scripts. A
            // blank name means no script, so only a named but missing script stops the run.
            if (!String.IsNullOrWhiteSpace(Profile.PreScriptFile) && !File.Exists(Path.Combine("config\\scripts", Profile.PreScriptFile)))
                throw new Exception("Could not find Pre-Script file: " + Profile.PreScriptFile);

            if (!File.Exists("cygwin\\bin\\rsync.exe"))
                throw new Exception("Could not find Rsync file: cygwin\\bin\\rsync.exe");

            if (!File.Exists(Profile.FiltersFile))
                throw new Exception("Could not find Filters file: " + Profile.FiltersFile);
            // The existence check comes first, so a missing filter file gives this message rather
            // than an error from the conversion call. Both files are later passed to rsync as
            // merge-filter files.
            Util.ConvertToUnixLineEndings(Profile.FiltersFile);

            if (!File.Exists(Profile.FileTypeFiltersFile))
                throw new Exception("Could not find File-Type Filters file: " + Profile.FileTypeFiltersFile);
            Util.ConvertToUnixLineEndings(Profile.FileTypeFiltersFile);

            if (!String.IsNullOrWhiteSpace(Profile.PostScriptFile) && !File.Exists(Path.Combine("config\\scripts", Profile.PostScriptFile)))
                throw new Exception("Could not find Post-Script File: " + Profile.PostScriptFile);

            // A null or empty volume list fails preparation. RunPreparations then runs cleanup and
            // rethrows to the caller of Start.
            String[] volumes = Util.GetVolumesList(Profile.BackupFolders);
            if (volumes == null || volumes.Length == 0)
                throw new Exception("There were no folders to " + this.ProcessName + " in the configuration");
            if (Profile.NetworkMappings != null && Profile.NetworkMappings.Length > 0)
            {
                // Only mappings whose VolumeName is among the backup volumes are mounted. For
                // example, a mapping for a volume that no backup folder uses is left alone.
                this.activeMappings = Profile.NetworkMappings.Where(m => volumes.Contains(m.VolumeName));
                NetworkShareManager.MountNetworkShares(activeMappings);
            }

            // Shares are mounted before this check, so folders on mapped drives can count as
            // available.
            this.foldersToBackup = Util.DetermineFoldersAvailable(Util.GetActualFolders(Profile.BackupFolders));

            foreach (BackupFolder folder in Profile.BackupFolders)
            {
                // A warning is logged for each configured folder that has no actual path or is not
                // available. Processing goes on with the rest.
                if (Util.GetActualFolder(folder) == null || !foldersToBackup.Contains(Util.GetActualFolder(folder)))
                    logger.Warn("Skipping " + this.ProcessName + " of folder: {0} on volume: {1} because it can not be found", folder.FolderPath, folder.VolumeName);
            }

            // Preparation fails only when every folder is missing. A partial set is backed up with
            // a warning for each skipped folder.
            if (foldersToBackup.Length == 0)
                throw new Exception("None of the selected folders are available to " + this.ProcessName);
        }
        #endregion

        #region Main Processing
        /// <summary>
        /// Each failure path runs the post-script first and ignores its result, then throws.
        /// RunProcess turns the exception into Failed, or into Aborted if Abort was called. The
        /// post-script is forced, so it also runs during an abort.
        /// </summary>
        protected override void DoProcess()
        {

            if (!RunPreScript())
            {
                RunPostScript();
                throw new Exception("Pre-Script Failure");
            }

            if (!RunVolumeShadowCopy())
            {
                RunPostScript();
                throw new Exception("Volume Shadow Copy Failure");
            }

            if (!RunRsyncs())
            {
                RunPostScript();
                throw new Exception("Rsync Failure");
            }

            // A failing post-script fails the run even after every rsync succeeded.
            if (!RunPostScript())
            {
                throw new Exception("Post-Script Failure");
            }
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// This also runs after a failed preparation, when the snapshot or the mappings may not
        /// exist yet. The snapshot is released before the shares are unmounted.
        /// </summary>
        protected override void DoCleanup()
        {
            this.CleanVolumeSnapshot();

            NetworkShareManager.UnmountNetworkShares(this.activeMappings);
        }
        #endregion

        #region Script & Syncronisation Methods
        private Boolean RunPreScript()
        {
            if (String.IsNullOrWhiteSpace(this.Profile.PreScriptFile))
            {
                logger.Info("No Pre-Script specified, skipping Pre-Script Execution");
                return true;
            }

            return RunExternalCommand("Pre-Script", Path.Combine("config\\scripts", this.Profile.PreScriptFile), null);
        }

        /// <summary>
        /// Returns true both when some drive mapping points somewhere new and when none do. The
        /// loop only picks the log message, and the first changed entry ends it.
        /// </summary>
        private Boolean RunVolumeShadowCopy()
        {
            try
            {
                if (DoVolumeShadowCopy())
                {
                    foreach (KeyValuePair<string, string> mapping in this.volumeShadowCopy.VolumeMappings)
                    {
                        if (mapping.Key != mapping.Value)
                        {
                            logger.Info("VolumeShadowCopy: Completed with no errors");
                            return true;
                        }
                    }

                    logger.Info("VolumeShadowCopy: No drives required shadow copies");
                    return true;
                }
                else
                {
                    logger.Error("VolumeShadowCopy: Failed");
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorException("VolumeShadowCopy: Failed with error", ex);
                return false;
            }
        }

        /// <summary>
        /// Folders are synced in the order of foldersToBackup. The first folder whose rsync still
        /// fails after three attempts stops the loop, and the remaining folders are not attempted.
        /// HOME and CWRSYNCHOME are absolute paths built from the current directory.
        /// </summary>
        private Boolean RunRsyncs()
        {
            StringDictionary environment = new StringDictionary()
            {
                {"HOME", Path.Combine(Environment.CurrentDirectory, "config")},
                {"CYGWIN", "nontsec"},
                {"CWRSYNCHOME", Path.Combine(Environment.CurrentDirectory, "cygwin")}
            };

            String source = null;
            String destination = null;

            foreach (String folder in this.foldersToBackup)
            {
                logger.Info(this.ProcessName + " running Rsync for folder {0}", folder);

                // The source comes from the snapshot mapping, so this call depends on
                // RunVolumeShadowCopy having succeeded.
                source = CalculateSourcePath(folder);
                destination = Util.GetEffectiveVolumeNameForFolder(folder);

                // Its result is ignored. If creating the remote folders fails, the main rsync for
                // this folder still runs.
                CreateRemoteDirectoryStructure(destination);

                String args = ConstructRsyncArgumentString(destination, source);

                // The name "Rsync" is what makes the base class wait ten minutes between attempts.
                // A folder that fails every time therefore costs about twenty minutes of waiting
                // plus three runs.
                if (!RunExternalCommand("Rsync", "cygwin\\bin\\rsync.exe", args, maxAttempts: 3, environment: environment))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds an empty local tree
        /// &lt;temp&gt;\CirroStore\CreateRemoteFolders\&lt;destination&gt; and sends it to the
        /// daily module. This makes the destination path exist remotely before the main rsync
        /// writes to daily/&lt;destination&gt;.
        /// </summary>
        private void CreateRemoteDirectoryStructure(String destination)
        {
            var environment = new StringDictionary()
            {
                {"HOME", Path.Combine(Environment.CurrentDirectory, "config")},
                {"CYGWIN", "nontsec"},
                {"CWRSYNCHOME", Path.Combine(Environment.CurrentDirectory, "cygwin")}
            };

            String tempFolder = Path.Combine(Path.GetTempPath(), "CirroStore", "CreateRemoteFolders");

            // The folder is removed first, so leftovers from the previous folder's destination are
            // not sent again.
            if (Directory.Exists(tempFolder))
            {
                DirectoryInfo di = new DirectoryInfo(tempFolder);
                di.Delete(true);
            }

            // CreateDirectory makes every level, so a destination with several path segments is
            // created in one call.
            Directory.CreateDirectory(Path.Combine(tempFolder, destination));

            // The source ends in a backslash, doubled so it does not escape the closing quote, which
            // becomes a trailing slash, so the contents of the temp folder are sent rather than the
            // folder itself. No --delete is used, so existing remote data is untouched.
            String args = @"--recursive --times --protect-args --partial-dir=.rsync-partial --filter ""P .rsync-partial"" --modify-window=2 --itemize-changes --rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" ""%CS_BACKUP_SOURCE%\\"" ""%CS_USERNAME%@backup.example::daily""";

            args = args.Replace("%CS_USERNAME%", Global.UserName);
            args = args.Replace("%CS_BACKUP_SOURCE%", tempFolder);
            // The conversion runs on the whole argument string after both substitutions, so it
            // also reaches the temp folder path that was just inserted.
            args = Util.ConvertWindowsPathsToCygwinPaths(args);

            // The command name is not "Rsync", so a failed attempt is retried at once, and the
            // result is dropped.
            RunExternalCommand("Rsync Create Remote Directory Structure", "cygwin\\bin\\rsync.exe", args, maxAttempts: 3, environment: environment);
        }

        /// <summary>
        /// force: true lets the post-script run even after Abort, when every other external command
        /// is refused.
        /// </summary>
        private Boolean RunPostScript()
        {
            if (String.IsNullOrWhiteSpace(Profile.PostScriptFile))
            {
                logger.Info("No Post-Script specified, skipping Post-Script Execution");
                return true;
            }

            return RunExternalCommand("Post-Script", Path.Combine("config\\scripts", Profile.PostScriptFile), null, force: true);
        }
        #endregion

        #region Helper Script & Syncronisation Methods

        /// <summary>
        /// The VolumeShadowCopy constructor does all the snapshot work. Its exceptions are logged
        /// here and returned as false, so the outer catch in RunVolumeShadowCopy only covers the
        /// mapping loop.
        /// </summary>
        private Boolean DoVolumeShadowCopy()
        {
            try
            {
                String[] drives = Util.GetDrivesList(foldersToBackup);
                this.volumeShadowCopy = new VolumeShadowCopy(drives);

                return true;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error during VolumeShadowCopy", ex);
                return false;
            }
        }

        /// <summary>
        /// A failure here is only a warning. It does not change the status, and the shares are
        /// still unmounted afterwards.
        /// </summary>
        private void CleanVolumeSnapshot()
        {
            try
            {
                if (this.volumeShadowCopy != null)
                {
                    logger.Info("Cleaning volume snapshot...");
                    this.volumeShadowCopy.Dispose();
                    logger.Info("Cleaning volume snapshot succeeded");
                }
            }
            catch (Exception ex)
            {
                logger.WarnException("Cleaning volume snapshot failed with error", ex);
            }
        }

        private string CalculateSourcePath(string folder)
        {
            String drive = folder.Substring(0, 3);
            // For folder "C:\Data\Docs", drive is "C:\". The mapping's value V replaces it, giving
            // V + "./Data\Docs", so only the part after "./" is kept by --relative. The drive must
            // be a key in VolumeMappings for the lookup to succeed.
            String volume = this.volumeShadowCopy.VolumeMappings[drive];

            // Construct source path & replace windows path with cygwin coresponding path
            // We use the "/./" path with -R & --relative to indicate the remote path
            // See: http://stackoverflow.com/questions/1374257/how-to-rsync-a-specific-list-of-files-in-source-subdirectories-from-different-so

            // We Exclude the top level as documented here - http://stackoverflow.com/questions/4018936/can-i-rsync-without-including-the-top-level-directory-or-a-half-way-point
            // Change "c/." to "c/" to exclude the top folder

            String sourceFolder = folder.Replace(drive, volume + "./");

            return sourceFolder;
        }


        /// <summary>
        /// Virtual, so a subclass can supply its own template and still reuse the substitutions.
        /// --delete with --delete-excluded keeps daily/&lt;destination&gt; as a mirror of the
        /// filtered source, and the protect filter keeps the partial directory from being deleted.
        /// The file-type merge file comes before the profile filters, so its rules are matched
        /// first.
        /// </summary>
        protected virtual string ConstructRsyncArgumentString(string destination, string source)
        {
            string args = @"--recursive --relative --links --times --compress --delete  --protect-args --partial-dir=.rsync-partial --filter ""P .rsync-partial"" --modify-window=2 --itemize-changes --delete-excluded --bwlimit=%CS_BANDWIDTH_LIMIT% %CS_RSYNC_VERBOSITY% --filter="". %CS_FILETYPE_FILTERS_FILE%"" --filter="". %CS_FILTERS_FILE%"" --rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -oServerAliveInterval=60 -oServerAliveCountMax=3 -o UserKnownHostsFile=config\.ssh\known_hosts"" %CS_CUSTOM_ARGS% ""%CS_BACKUP_SOURCE%"" ""%CS_USERNAME%@backup.example::daily/%CS_BACKUP_DESTINATION%""";

            args = PerformStandardArgumentStringSubstitutions(args, destination, source);

            return args;
        }

        /// <summary>
        /// Each placeholder is replaced in turn. RsyncVerbosity 3 gives "-vvv", while 0 or less
        /// leaves an empty string. A null CustomArguments removes its placeholder, since
        /// String.Replace treats a null replacement as empty. BandwidthLimit 0 passes --bwlimit=0,
        /// which rsync treats as no limit.
        /// </summary>
        protected string PerformStandardArgumentStringSubstitutions(string args, string destination, string source)
        {
            args = args.Replace("%CS_BANDWIDTH_LIMIT%", this.Profile.BandwidthLimit.ToString());
            args = args.Replace("%CS_FILTERS_FILE%", Profile.FiltersFile);
            args = args.Replace("%CS_FILETYPE_FILTERS_FILE%", Profile.FileTypeFiltersFile);
            args = args.Replace("%CS_USERNAME%", this.Global.UserName);
            args = args.Replace("%CS_CUSTOM_ARGS%", this.Profile.CustomArguments);
            args = args.Replace("%CS_BACKUP_SOURCE%", source);
            args = args.Replace("%CS_BACKUP_DESTINATION%", destination);

            string verbosity = "";
            if (this.Profile.RsyncVerbosity > 0)
            {
                verbosity = "-";
                for (int i = 0; i < this.Profile.RsyncVerbosity; i++)
                    verbosity += "v";
            }
            args = args.Replace("%CS_RSYNC_VERBOSITY%", verbosity);

            // The conversion runs last over the whole string, so it covers the inserted source,
            // the filter file paths and the ssh key paths in the template.
            args = Util.ConvertWindowsPathsToCygwinPaths(args);

            return args;
        }
        #endregion
    }
}
