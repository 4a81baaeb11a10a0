using System;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using NLog;

using AlteTec.CirroStore.Common;

namespace AlteTec.CirroStore.Data
{
    /// <summary>
    /// A wrapper around multiple FileSystemWatcher classes which monitors multiple folders
    /// </summary>
    public class FileSystemMonitor
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private string profile; //The name of the current profile
        private BackupFolder[] foldersToMonitor; //The folders that we want to monitor
        private BackupStarter backupStarter; //The BackupStarter delegate to call
        private bool enabled; //Whether this copy is enabled
        private FileSystemWatcher[] watchers; //Array of watchers

        /// <summary>
        /// Can be shorter than foldersToMonitor. CheckFoldersExist compares against it to notice
        /// folders that appear or disappear.
        /// </summary>
        private string[] actualFoldersBeingMonitored; //The actual folders that we're monitoring. This will not contain actual folders which do not exist.

        private System.Threading.Timer backupMinTimer; //Timer to limit when a file system event causes a back up to be started.
        private System.Threading.Timer backupMaxTimer; //Timer to force a copy to start after the specified amount of time
        private Timer checkFoldersExistTimer; //Checks once a minute if FoldersToMonitor exist. This allows us to monitor network folders which may not otherwise be immediately present.

        private object sync; //Syncronisation object
        private bool waiting; //Whether there are events which are waiting to cause a backup

        public FileSystemMonitor(string profile, BackupFolder[] foldersToMonitor, BackupStarter backupStarter)
        {
            enabled = false;
            waiting = false;
            sync = new object();

            this.profile = profile;
            this.foldersToMonitor = foldersToMonitor;
            this.backupStarter = backupStarter;

            // Both timers share one callback. StartBackup clears waiting, so whichever timer fires
            // first starts the backup and the other does nothing.
            backupMinTimer = new Timer(StartBackup);
            backupMaxTimer = new Timer(StartBackup);
            checkFoldersExistTimer = new Timer(CheckFoldersExist);

            // Watchers are created here but do not raise events until Enable is called.
            CreateFileSystemWatchers();
        }
        /// <summary>
        /// Checks if foldersToMonitor exist and create watchers if they do.
        /// </summary>
        /// <param name="state"></param>
        private void CheckFoldersExist(object state)
        {
            string[] existingFolders = Common.Util.GetActualFolders(this.foldersToMonitor).Where(f => System.IO.Directory.Exists(f)).ToArray();

            // SequenceEqual is order-sensitive. This holds because both arrays come from the same
            // GetActualFolders query.
            if (!existingFolders.SequenceEqual(this.actualFoldersBeingMonitored))
            {
                ChangeBackupFolders(foldersToMonitor);
                // A folder appearing or disappearing counts as a change, so a backup is queued.
                // This does nothing while disabled.
                StartOrExtendBackupTimer();
            }
        }
        /// <summary>
        /// Allows the backup folders to be changed without losing the current state of the FileSystemMonitor
        /// </summary>
        /// <param name="newBackupFolders">The new backup folders</param>
        public void ChangeBackupFolders(BackupFolder[] newBackupFolders)
        {
            lock (sync)
            {
                this.foldersToMonitor = newBackupFolders;
                if (enabled)
                {
                    // Disable clears waiting, so its value is saved first to put back a pending
                    // backup after the rebuild.
                    bool ew = waiting;
                    this.Disable();
                    this.CreateFileSystemWatchers();
                    this.Enable();
                    if(ew)
                        StartOrExtendBackupTimer();
                }
                else
                {
                    this.CreateFileSystemWatchers();
                }
            }
        }
        private void CreateFileSystemWatchers()
        {
            // The old watchers are disposed before new ones are built, so no stale watcher keeps
            // raising events.
            if (watchers != null)
            {
                foreach (FileSystemWatcher watcher in watchers)
                {
                    if (watcher != null)
                        watcher.Dispose();
                }
            }


            this.actualFoldersBeingMonitored = Common.Util.GetActualFolders(this.foldersToMonitor).Where(f => System.IO.Directory.Exists(f)).ToArray();
            
            watchers = new FileSystemWatcher[this.actualFoldersBeingMonitored.Length];

            for(int i = 0; i < watchers.Length; i++)
            {
                try
                {
                    // If a folder disappears between the Exists check and this call, its slot
                    // stays null. Enable, Disable and the next rebuild pass over it.
                    watchers[i] = new FileSystemWatcher(this.actualFoldersBeingMonitored[i]); 
                    watchers[i].IncludeSubdirectories = true;

                    watchers[i].Renamed += FileSystemMonitor_Renamed;
                    watchers[i].Created += FileSystemMonitor_Created;
                    watchers[i].Changed += FileSystemMonitor_Changed;
                    watchers[i].Deleted += FileSystemMonitor_Deleted;
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error creating FileSystemWatcher", ex);
                }
            }
        }
        /// <summary>
        /// Each entry is matched as a case-insensitive substring anywhere in the full path. For
        /// example, "~" excludes any path with a tilde, and "temp" also excludes "C:\Templates".
        /// </summary>
        private static string[] Exclusions = new string[] {
            "System Volume Information",
            "ntuser.dat",
            "pagefile.sys",
            "recycle.bin",
            "recycled",
            "recycler",
            "temp",
            "~"
        };
        private void FileSystemMonitor_Deleted(object sender, FileSystemEventArgs e)
        {
            if(ShouldFileBeBackedUp(e.FullPath))
                StartOrExtendBackupTimer();
        }

        private void FileSystemMonitor_Changed(object sender, FileSystemEventArgs e)
        {
            if (ShouldFileBeBackedUp(e.FullPath))
                StartOrExtendBackupTimer();
        }

        private void FileSystemMonitor_Created(object sender, FileSystemEventArgs e)
        {
            if (ShouldFileBeBackedUp(e.FullPath))
                StartOrExtendBackupTimer();
        }

        private void FileSystemMonitor_Renamed(object sender, RenamedEventArgs e)
        {
            // A rename counts if either the old or the new name is eligible, so moving a file into
            // or out of an excluded name still triggers a backup.
            if (ShouldFileBeBackedUp(e.FullPath) || ShouldFileBeBackedUp(e.OldFullPath))
                StartOrExtendBackupTimer();
        }
        private void StartOrExtendBackupTimer()
        {
            lock (sync)
            {
                if (!this.enabled)
                {
                    return;
                }
                // Every event pushes the 30 s timer back again. A steady stream of changes
                // therefore delays the backup until the 5 minute timer fires.
                this.backupMinTimer.Change(30000, Timeout.Infinite); //Set the Min timer to go off in 30 seconds from now

                if (!waiting) //This is the first time an event has triggered the timer
                {
                    // The max timer starts only on the first event of a burst, so a backup begins
                    // at most 5 minutes after that first event.
                    this.backupMaxTimer.Change(300000, Timeout.Infinite); //Set the Max Time to go off in 5 minutes from now.
                    waiting = true;
                }
            }
        }
        /// <summary>
        /// Disables this watcher
        /// </summary>
        public void Disable()
        {
            lock (sync)
            {
                if (!this.enabled)
                    return;

                this.enabled = false;
                this.waiting = false;

                if (watchers != null)
                {
                    foreach (FileSystemWatcher watcher in watchers)
                    {
                        if (watcher != null)
                            watcher.EnableRaisingEvents = false;
                    }
                }

                this.backupMinTimer.Change(Timeout.Infinite, Timeout.Infinite);
                this.backupMaxTimer.Change(Timeout.Infinite, Timeout.Infinite);
                this.checkFoldersExistTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }
        /// <summary>
        /// Enables this watcher
        /// </summary>
        public void Enable()
        {
            lock (sync)
            {
                if (this.enabled)
                    return;

                this.enabled = true;

                if (watchers != null)
                {
                    foreach (FileSystemWatcher watcher in watchers)
                    {
                        if (watcher != null)
                            watcher.EnableRaisingEvents = true;
                    }
                }
                // Checks every 60 s for folders that have appeared, such as network shares mounted
                // later. The first check runs 60 s after enabling.
                this.checkFoldersExistTimer.Change(60 * 1000, 60 * 1000);
            }
        }

        public void StartBackup(object state)
        {
            lock (sync)
            {
                // The enabled and waiting checks stop a second timer firing, or a timer that fired
                // just before Disable, from starting a duplicate backup.
                if (this.enabled && this.waiting)
                {
                    this.waiting = false;
                    this.backupMinTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    this.backupMaxTimer.Change(Timeout.Infinite, Timeout.Infinite);

                    // The backup starter is called while holding the lock, so watcher events and
                    // Enable or Disable wait until it returns.
                    this.backupStarter(this.profile);
                }
            }
        }

        private bool ShouldFileBeBackedUp(string file)
        {
            return !Exclusions.Any(pattern => Regex.IsMatch(file, Regex.Escape(pattern), RegexOptions.IgnoreCase));
        }
    }
}
