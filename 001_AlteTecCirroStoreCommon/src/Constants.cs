using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Xml.Serialization;

namespace AlteTec.CirroStore.Common
{
    /// <summary>
    /// Holds the client's fixed settings. Relative paths here are relative to the base application
    /// path, as the rsync and ssh executable note below says, so the templates only work when run
    /// from that folder.
    /// </summary>
    public class Constants
    {
        //----------------------------------------------------------------------
        // Application String Constants
        //----------------------------------------------------------------------
        // Version String
        public const string Version = "1.16.0001 Built 2012-09-17";

        // Constant prefix on all job status log messages
        public const string BackupStatusPrefix = "Backup Status: ";

        // Support number for footer
        public const string SupportNumber = "(03) 5550 0100";

        // Link to the page for the seeding KB page
        public const string SeedingWebsite 
            = "http://cirrostore.provider.example/help/Seeding.html";

        // Placeholder used in the rsync argument strings
        public const string BackupSourcePlaceholder
            = "%CS_BACKUP_SOURCE%";
        // Placeholder used in the rsync argument strings
        public const string BackupDestinationPlaceholder
            = "%CS_BACKUP_DESTINATION%";
        // Placeholder used in the rsync argument strings
        public const string CustomArgsPlaceholder
            = "%CS_CUSTOM_ARGS%";
        // Placeholder used in the rsync argument strings
        public const string UserNamePlaceholder
            = "%CS_USERNAME%";
        // Placeholder used in the rsync argument strings
        public const string FiltersFilePlaceholder
            = "%CS_FILTERS_FILE%";
        // Placeholder used in the rsync argument strings
        public const string FileTypeFiltersFilePlaceholder
            = "%CS_FILETYPE_FILTERS_FILE%";
        // Placeholder used in the rsync argument strings
        public const string BackupPathPlaceholder
            = "%CS_BACKUP_PATH%";
        // Placeholder used in the rsync argument strings
        public const string RsyncVerbosityPlaceholder
            = "%CS_RSYNC_VERBOSITY%";
        // Placeholder used in the rsync argument strings
        public const string RemotePathsPlaceholder
            = "%CS_REMOTE_PATHS%";
        /// <summary>
        /// Filled with a single remote path. The restore, listing and delete templates use it,
        /// while RemotePathsPlaceholder takes the joined list built from it.
        /// </summary>
        public const string RemotePathPlaceholder
            = "%CS_REMOTE_PATH%";
        /// <summary>
        /// Filled with a local folder. Both the restore destination and the ACL reset target use
        /// it, each in double quotes.
        /// </summary>
        public const string LocalPathPlaceholder
            = "%CS_LOCAL_PATH%";
        // Placeholder used in rsync argument strings
        public const string BandwidthLimitPlaceholder
            = "%CS_BANDWIDTH_LIMIT%";
        // Place holder used in ssh argument strings
        public const string OldNamePlaceholder
            = "%CS_OLD_NAME%";
        // Place holder used in ssh argument strings 
        public const string NewNamePlaceholder
            = "%CS_NEW_NAME%";

        //----------------------------------------------------------------------
        // Default Values for Configuration Options
        //----------------------------------------------------------------------
        // Default applied to generated daily schedule
        public const int DefaultScheduleTime = 20;

        // Default hour after which backup should complete for daily backup
        public const int DefaultDailyStopHour = 8;

        // Include weekends in schedule by default
        public const bool DefaultDailyScheduleIncludeWeekends = true;

        // Minutes of user idle time considered to be sufficient to
        // start an automated backup
        public const int DefaultIdleScheduleMinutesIdleBeforeBackup = 15;

        // Minimum hours between idle-time backups (to avoid spamming them)
        public const int DefaultIdleScheduleHoursBetweenBackups = 4;

        // Default minutes between frequent backups
        public const int DefaultFrequentScheduleFrequency = 30;

        // Default verbosity of rsync output (none)
        public const int DefaultRsyncVerbosity = 0;

        // Default place to look for default include/exclude filters
        public const string DefaultFiltersFile = @"config\default.flt";

        // Default place to look for default file type filters
        public const string DefaultFileTypeFiltersFile
            = @"config\default_filetypes.flt";

        // Default place to look for a pre-backup script
        public const string DefaultPreScriptFile = "";

        // Default place to look for a post-backup script
        public const string DefaultPostScriptFile = "";

        // Default place to look for custom arguments
        public const string DefaultCustomArguments = "";

        // Default value controlling whether system is forced
        // to remain on during a backup
        public const bool DefaultPreventSleepDuringBackup = true;

        // Default port for SMTP server
        public const int DefaultSmtpPort = 25;

        // Default path for restores
        public const string DefaultRestoreFolder = @"C:\CirroStore_Restore";

        // Default value for bandwidth limit in KB/sec 
        public const int DefaultBandwidthLimit = 0;

        // Default value for monitoring backup folders for changes 
        public const bool DefaultMonitorBackupFolders = false;

        // Default value for maximum log age in days
        public const int DefaultMaxLogAgeDays = 60;

        //----------------------------------------------------------------------
        // File System Monitoring Wait Times
        // 
        // How long to wait after a change finishes before re-initiating a 
        // backup for the given folder. Each change event restarts the shorter
        // of the two timers, with the longer timer providing an upper limit
        // if changes are frequent.
        //----------------------------------------------------------------------
        // Wait this amount after the last change in a stream of changes
        public const int FileSystemMonitorMaximumWaitTime = 300000;
        // But wait at least this long after a change
        public const int FileSystemMonitorMinimumWaitTime = 30000;

        //----------------------------------------------------------------------
        // How often to check network folders to see if they are still available
        //----------------------------------------------------------------------
        // Time in milliseconds between checks
        public const int CheckFoldersExistInterval = 60000;

        //----------------------------------------------------------------------
        // Internal program files
        //----------------------------------------------------------------------
        public const string BackupInvokerExecutable 
            = @"AlteTec.CirroStore.BackupInvoker.exe";

        // Private and Public Key File Constants
        public const string PrivateKeyFile = @"config\.ssh\sshkey";
        /// <summary>
        /// ssh-keygen writes this file next to PrivateKeyFile, adding ".pub" to that name, so the
        /// two constants must change together.
        /// </summary>
        public const string PublicKeyFile = @"config\.ssh\sshkey.pub";

        // Rsync and SSH executables, paths relative to base application path
        public const string RsyncExe = @"cygwin\bin\rsync.exe";

        // Template string directing how to call rsync for backups
        public const string RsyncBackupArgumentString
            = @"--recursive " +
              @"--relative " +                              // preserve full source path (for ACLs)
              @"--links " +                                 // preserve soft links
              @"--times " +                                 // preserve modification times                                  
              @"--compress " +                              // compress file data during transfer
              @"--delete  " +                               // delete removed files
              @"--protect-args " +                          // Prevent globbing
              @"--partial-dir=.rsync-partial " +            // Check for partial transfer files
              @"--filter ""P .rsync-partial"" " +           // .. and don't delete or send them
              @"--modify-window=2 " +                       // Two second time window
              @"--itemize-changes " +                       // List file changes
              @"--delete-excluded " +          // delete filtered files from dest
              @"--bwlimit=%CS_BANDWIDTH_LIMIT% "            // Bandwidth limit
              + @"%CS_RSYNC_VERBOSITY% "
              // filter rules
              + @"--filter="". %CS_FILETYPE_FILTERS_FILE%"" "
              + @"--filter="". %CS_FILTERS_FILE%"" "    
              // Use ssh unless a local folder
              + @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -oServerAliveInterval=60 -oServerAliveCountMax=3 -o UserKnownHostsFile=config\.ssh\known_hosts"" "  
              + @"%CS_CUSTOM_ARGS% "
              + @"""%CS_BACKUP_SOURCE%"" "           // Source
              + @"""%CS_USERNAME%@backup.provider.example::daily/%CS_BACKUP_DESTINATION%""";   // Destination

        // Template string directing rsync to dump into an existing directory instead of the daily directory
        public const string RsyncSeedArgumentString
            = @"--recursive " +
              @"--relative " +                              // preserve full source path (for ACLs)
              @"--links " +                                 // preserve soft links
              @"--times " +                                 // preserve modification times                                  
              @"--delete  " +                               // delete removed files
              @"--protect-args " +                          // Prevent globbing
              @"--partial-dir=.rsync-partial " +            // Check for partial transfer files
              @"--filter ""P .rsync-partial"" " +           // .. and don't delete or send them
              @"--modify-window=2 " +                       // Two second time window
              @"--itemize-changes " +                       // List file changes
              @"--delete-excluded " +                       // delete filtered files from dest
              @"%CS_RSYNC_VERBOSITY% "
              // filter rules
              + @"--filter="". %CS_FILETYPE_FILTERS_FILE%"" "
              + @"--filter="". %CS_FILTERS_FILE%"" "
              + @"%CS_CUSTOM_ARGS% "
              + @"""%CS_BACKUP_SOURCE%"" "    // Source
              + @"""%CS_BACKUP_PATH%/%CS_BACKUP_DESTINATION%""";   // Destination


        // Template string directing rsync to restore
        public const string RsyncRestoreArgumentString
            = @"--recursive " +
              @"--relative " +                              // preserve full source path (for ACLs)
              @"--links " +                                 // preserve soft links              
              @"--times " +                                 // preserve modification times
              @"--compress " +                              // compress file data during transfer
              @"--protect-args " +                          // Prevent globbing charaters from being parsed on remote end
              @"--modify-window=2 " +                       // Two second time window
              @"--itemize-changes " +                       // List file changes
              // re-use any identical file at destination. e.g. a hard link sharing same inode
              @"--copy-dest=/cygdrive "
              // Use ssh 
              + @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" "
              + @"%CS_REMOTE_PATHS%"
              + @"""%CS_LOCAL_PATH%"" ";   // Destination

        // Template used to construct the remote path to be restored
        public const string RsyncRemotePathArgumentString = @"""%CS_USERNAME%@backup.provider.example::all%CS_REMOTE_PATH%"" ";
        // Template used to arrange for a directory listing only
        public const string RsyncDirectoryListingArgumentString
            = @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" "
            + @"""%CS_USERNAME%@backup.provider.example::all%CS_REMOTE_PATH%/""";

        // Template used to arrange for a listing of the top level directories only
        public const string RsyncListTopLevelFoldersArgumentString
            = @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" "
            + @"""%CS_USERNAME%@backup.provider.example::daily/""";

        /// <summary>
        /// There is no --delete and no --relative here, so this only adds the source's contents
        /// under the daily module and never removes anything already on the server.
        /// </summary>
        public const string RsyncCreateDirectoryStructureArgs
            = @"--recursive " +
              @"--times " +
              @"--protect-args " +                          // Prevent globbing
              @"--partial-dir=.rsync-partial " +            // Check for partial transfer files
              @"--filter ""P .rsync-partial"" " +           // .. and don't delete or send them
              @"--modify-window=2 " +                       // Two second time window
              @"--itemize-changes " +
              @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" "
              + @"""%CS_BACKUP_SOURCE%\\"" "
              + @"""%CS_USERNAME%@backup.provider.example::daily""";

        /// <summary>
        /// Fetches the server's /etc/passwd and /etc/group in one run. The second source,
        /// ":/etc/group", is rsync shorthand for another file from the same host. Both land in
        /// cygwin/etc/temp, matching DownloadedCygwinPasswordFileName and
        /// DownloadedCygwinGroupFileName.
        /// </summary>
        public const string RsyncDownloadGroupPasswdArgs
            = @"--links " +
              @"--times " +
              @"--compress " +
              @"--protect-args " +                          // Prevent globbing
              @"--modify-window=2 " +                       // Two second time window
              @"--itemize-changes " +
              @"--rsh=""cygwin\bin\ssh.exe -p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts"" "
              + @"%CS_USERNAME%@backup.provider.example:/etc/passwd :/etc/group "
              + @"cygwin/etc/temp";

        // Tells windows security-resetter to do its thang, without asking
        public const string ResetAclFolderArguments
            = @"-silent "
              // Folder path, separated out so can be quoted to remove confusion caused by sudoers escaping regime
            + "-on \"%CS_LOCAL_PATH%\" "
            + @"-ot file "
            + @"-actn setprot "
            + @"-op ""dacl:np;sacl:np"" "
            + @"-rec cont_obj "
            + @"-actn clear "
            + @"-clr ""dacl,sacl"" "
            + @"-actn rstchldrn "
            + @"-rst ""dacl,sacl"" "
            + @"-actn setowner "
            + @"-ownr ""n:S-1-5-32-544;s:y""";
            

        /// <summary>
        /// Runs only a harmless remote echo. Success shows that the server accepts the key, using
        /// the same port and known_hosts file as the rsync templates.
        /// </summary>
        public const string SshTestArgs
            = @"-p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts %CS_USERNAME%@backup.provider.example echo Validating_SSH_Key";

        /// <summary>
        /// The old and new names are joined in from OldNamePlaceholder and NewNamePlaceholder
        /// rather than typed out, so changing those constants changes this command too. Each name
        /// is wrapped in single quotes inside double quotes, so the remote shell gets each one as a
        /// single word even when it contains spaces.
        /// </summary>
        public const string SshMoveArgumentString
            = @"-p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts %CS_USERNAME%@backup.provider.example mv ""'daily\" + Constants.OldNamePlaceholder + @"'"" ""'daily\" + Constants.NewNamePlaceholder + @"'""";

        /// <summary>
        /// rm -r removes the substituted path and everything under it on the server. The path is
        /// quoted the same way as the move command.
        /// </summary>
        public const string SshDeleteArgumentString
            = @"-p 422 -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts %CS_USERNAME%@backup.provider.example rm -r ""'daily\%CS_REMOTE_PATH%'""";

        /// <summary>
        /// -f sends ssh to the background once it has authenticated, and -N runs no remote command.
        /// Local port 873, the standard rsync daemon port, is forwarded to port 422 on the server,
        /// so anything already listening on 873 locally will clash with it.
        /// </summary>
        public const string SshTunnelArguments
            = @"-fN -L 873:localhost:422 backup.provider.example -i config\.ssh\sshkey -o UserKnownHostsFile=config\.ssh\known_hosts";

        /// <summary>
        /// GlobalConfigName and the profile names are looked up inside this folder.
        /// </summary>
        public const string ConfigurationPath = "config";

        public const string GlobalConfigName = "global";

        public const string LogPath = "logs";

        /// <summary>
        /// static readonly rather than const because Path.Combine runs when the program starts. On
        /// Windows it gives "logs\archives".
        /// </summary>
        public static readonly string LogArchivesPath
            = Path.Combine(LogPath, "archives");

        /// <summary>
        /// Uses only hyphens and a literal 'T', with no colons, because Windows file names cannot
        /// contain colons. A name follows the pattern yyyy-MM-ddTHH-mm-ss, and the fixed-width
        /// fields make names sort in time order.
        /// </summary>
        public const string LogFileDateFormat = @"yyyy'-'MM'-'dd'T'HH'-'mm'-'ss";

        public const string ActiveLogFile = "active.txt";

        public const string KeyGenerationExecutable =
            @"cygwin\bin\ssh-keygen.exe";

        public const string SshExecutable =
            @"cygwin\bin\ssh.exe";

        // external programs
        public const string ResetAclExe = "SetACL.exe";

        public const string CygwinExe = "cmd";

        /// <summary>
        /// These are the live Cygwin account files. Freshly downloaded copies are kept apart in
        /// cygwin\etc\temp.
        /// </summary>
        public const string CygwinPasswordFile = @"cygwin\etc\passwd";
        public const string CygwinGroupsFile = @"cygwin\etc\group";
        /// <summary>
        /// This must match the target folder of RsyncDownloadGroupPasswdArgs plus the file name
        /// rsync writes there.
        /// </summary>
        public const string DownloadedCygwinGroupFileName
            = @"cygwin\etc\temp\group";

        /// <summary>
        /// This must match the same download folder as the group file above.
        /// </summary>
        public const string DownloadedCygwinPasswordFileName
            = @"cygwin\etc\temp\passwd";

        /// <summary>
        /// A line in Cygwin group-file format, with colon-separated fields: name, SID, numeric id,
        /// members. The trailing colon keeps the empty members field, so the field count must not
        /// change.
        /// </summary>
        public const string WellKnownGroups
            = "TrustedInstaller:S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464:80:";

        /// <summary>
        /// A line in passwd-file format: name, password, uid, gid, comment, home, shell. The uid
        /// and gid (80 and 544) and the SID must match the group entry above, and the two trailing
        /// colons keep the home and shell fields empty.
        /// </summary>
        public const string WellKnownPasswords
            = "TrustedInstaller:unused:80:544:" 
              + "Trusted Installer,U-NT SERVICE\\TrustedInstaller,"
              + "S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464::";

        public const string CygwinMakePasswordExe = @"cygwin\bin\mkpasswd.exe";
        public const string CygwinMakeGroupsExe = @"cygwin\bin\mkgroup.exe";

        /// <summary>
        /// -N "" gives the key an empty passphrase, so scheduled runs never stop at a prompt. -f
        /// writes both the private key and the .pub file, matching PrivateKeyFile and
        /// PublicKeyFile.
        /// </summary>
        public const string KeyGenerationArguments
            = @"-N """" -f config\.ssh\sshkey";

        /// <summary>
        /// Path.GetTempPath is read at run time and depends on the current user, so this value
        /// cannot be a const.
        /// </summary>
        public static readonly string ShadowCopyRoot
            = Path.Combine(Path.GetTempPath(), "CirroStore", "ShadowRoot");

        public const string BackupMonitorExecutable = @"AlteTec.CirroStore.BackupMonitor.exe";

        /// <summary>
        /// Unlike the executable name, this has no ".exe", because Windows process names are
        /// matched without the extension.
        /// </summary>
        public const string BackupMonitorProcessName
            = "AlteTec.CirroStore.BackupMonitor";

        public const string BackupAppExecutable = @"AlteTec.CirroStore.App.exe";
        /// <summary>
        /// Like the monitor's name, this must stay equal to the executable name without ".exe".
        /// </summary>
        public const string BackupAppProcessName = "AlteTec.CirroStore.App";

        public const string ScriptsFolder = @"config\scripts";

        public const string AccountServiceUri
            = "https://ws.provider.example/AccountService";

        // default profile name
        public const string DefaultProfile = "default";

        // Rsync Process constants
        public const int MaxRsyncAttempts = 3; // maximum no. of attempts per file
        /// <summary>
        /// With 3 attempts and 10 seconds between them, a file can spend up to 20 seconds waiting
        /// between attempts.
        /// </summary>
        public const int SleepBetweenRsyncAttempts = 10; // seconds between attempts

        // Label used in the local file system list to navigate up a directory
        public const string UpFolderLabel = "..";

        // Maximum number of bytes to read from a log for display in the UI
        public const long MaxLogRead = 1048576; // bytes

        // Maximum size of a log to send in an email error report
        // Perform both a head and a tail But don't exceed the total max size
        public const int SentLogHeadSize = 5242880;  // Take the head of the log first
        /// <summary>
        /// Taken together with the head, a sent log is at most 5242880 + 5242880 = 10485760 bytes.
        /// </summary>
        public const int SentLogTailSize = 5242880; // Take the tail if the log exceeds max size

        // Scheduled task prefix used for both Start and Stop tasks
        public const string ScheduledTaskPrefix = "CirroStore.";

        // When stopping a task, this is added to the task name
        public const string StopScheduledTaskPrefix = "CirroStore.Stop.";

        // When running the task to start a scheduled task, this is
        // added to the task name
        public const string StartScheduledTaskPrefix = "CirroStore.Start.";

        // Process status types
        public const string BackupProcessName = "Backup";
        /// <summary>
        /// These are plain text labels for processes, held as strings in
        /// ProcessHistory.ProcessName. Changing one changes the text shown and logged for that
        /// process.
        /// </summary>
        public const string SeedProcessName = "Seed";
        public const string RestoreProcessName = "Restore";
        public const string KeyGenerationProcessName = "Key Generation";
        public const string KeyUploadProcessName = "Key Upload";
        public const string DirectoryListingProcessName = "Remote Listing";
        public const string KeyValidationProcessName = "Key Validation Test";
        public const string ListTopLevelFoldersProcessName
            = "List Top Level Folders";
        public const string RenameTopLevelFolderProcessName
            = "Rename Top Level Folder";
        public const string DeleteTopLevelFolderProcessName
            = "Delete Top Level Folder";

        public const string DiagnosticsEmailAddress = "cs-logs@provider.example";
        public const string EmailTestEmailAddress = "cs-test@provider.example";
        public const string SupportEmail = "support@provider.example";

        /// <summary>
        /// {0} is filled by string.Format with one of the page names below. Each name must match a
        /// page on the help site, since the name becomes part of the address.
        /// </summary>
        public const string HelpSite
            = @"http://cirrostore.provider.example/help/{0}.html";

        /// <summary>
        /// These page names go into HelpSite's {0} slot, so they must keep the site's exact
        /// spelling and case.
        /// </summary>
        public const string OverviewPageName = @"Overview";
        public const string SummaryPageName = @"Summary";
        public const string RestorePageName = @"Restore";
        public const string LogPageName = @"Log";
        public const string HistoryPageName = @"History";

        public const string AdvancedActionsPageName
            = @"AdvancedActions";

        public const string ConfigurationPageName
            = @"Configuration";

        public const string UsernamePageName
            = @"Username";

        public const string SchedulePageName = @"Schedule";
        public const string FoldersPageName = @"Folders";
        public const string AlertsPageName = @"Alerts";

        public const string AdvancedBackupConfigPageName
            = @"AdvancedBackupConfig";
        
        public const string UpdatesPageName
            = @"Updates";

        public const string KeysPageName
            = @"Keys";

        public const string VolumesPageName = "Volumes";
    }

    /// <summary>
    /// The values are explicit, so existing members keep their numbers if members are added or
    /// reordered.
    /// </summary>
    public enum ScheduleType
    {
        Disabled = 0,
        Daily = 1,
        WhenIdle = 2,
        Frequently = 3
    }

    public enum SystemStatus
    {
        Idle,
        Busy,
        Warning,
        Error,
        Offline
    }

    /// <summary>
    /// Being a struct, a copy is made on assignment, so changing a copy leaves the original as it
    /// was. Both strings start as null.
    /// </summary>
    public struct BackupFolder
    {
        public string VolumeName;
        public string FolderPath;
    }

    /// <summary>
    /// As a struct, Date starts as DateTime.MinValue and Status as None until set.
    /// </summary>
    public struct ProcessHistory
    {
        public DateTime Date;
        public string ProcessName;
        public ProcessStatus Status;
    }

    /// <summary>
    /// None is 0, so this is the value of the Status field in a new or default ProcessHistory.
    /// </summary>
    public enum ProcessStatus
    {
        None = 0, 
        Initialised = 1,
        Running = 2,
        Succeeded = 3,
        Failed = 4,
        Aborting = 5,
        Aborted = 6,
        // Set by Start and kept for the whole run; Abort kills the running command only in this
        // state and Aborting.
        Preparing = 7,
        // Recorded for a run whose log has no history entry, because the service stopped during it.
        Interrupted = 8,
    }

    /// <summary>
    /// Used to surface information about remote files and directories
    /// </summary>
    public struct RemoteFileInfo
    {
        public bool IsDirectory;
        public string Name;
        public long Size;
        public DateTime Date;
    }


    /// <summary>
    /// Copies are independent of each other, as with the other structs here.
    /// </summary>
    public struct NetworkMapping
    {
        public string NetworkPath;
        public string VolumeName;
        public string LocalDrive;
        public string Username;
        public string EncryptedPassword;
        /// <summary>
        /// XmlIgnore means XmlSerializer writes only EncryptedPassword, and Password comes back
        /// empty after reading until it is filled in again.
        /// </summary>
        [XmlIgnore]
        public string Password;
    }
}
