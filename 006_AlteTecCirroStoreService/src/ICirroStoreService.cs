/*
 * Declares the WCF service contract a client uses to drive the backup service. It covers system
 * status and shutdown, starting and watching a single active backup, seed or restore process, and
 * browsing and changing remote top-level folders. It also covers account, mail and per-profile
 * settings, key handling, schedules and history. Each member carries [OperationContract], so each
 * becomes its own request-reply operation. Many settings come as Get/Set pairs, and most
 * profile-level calls take the profile name as their first argument. The contract holds no state
 * itself; any order that calls must follow rests with the implementing class.
 */
namespace AlteTec.CirroStore.Service
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Common;

    /// <summary>
    /// With no Name or Namespace set, the contract takes the interface name as its WCF contract
    /// name, so renaming the interface, an operation or a parameter changes the messages that
    /// existing clients and generated proxies expect.
    /// </summary>
    [ServiceContract]
    public interface ICirroStoreService
    {
        // General system
        [OperationContract]
        String GetVersion();

        /// <summary>
        /// The status comes back as the return value and the description through the out parameter;
        /// WCF carries both in the same reply, so a client gets them in one round trip.
        /// </summary>
        [OperationContract]
        SystemStatus GetStatus(out String description);

        [OperationContract]
        void Shutdown();

        // Backup/seed operations
        [OperationContract]
        void StartBackup(String profileName);

        [OperationContract]
        void StartSeedBackup(String profileName,
                             String path);

        /// <summary>
        /// This and the four members below all refer to one active process, since none of them
        /// takes an identifier to choose between processes.
        /// </summary>
        [OperationContract]
        Boolean HasActiveProcess();

        [OperationContract]
        String GetActiveProcessProfile();

        [OperationContract]
        String GetActiveProcessName();

        [OperationContract]
        ProcessStatus GetActiveProcessStatus();

        /// <summary>
        /// The reason travels with the abort request, and the operation returns nothing, so the
        /// call itself does not tell the client whether a process was stopped.
        /// </summary>
        [OperationContract]
        void AbortActiveProcess(String reason);

        // Server directories and files

        [OperationContract]
        String[] GetTopLevelFolders();

        [OperationContract]
        void RenameTopLevelFolder(String oldName,
                                  String newName);

        /// <summary>
        /// Top-level folders are addressed by their name alone in rename and delete.
        /// </summary>
        [OperationContract]
        void DeleteTopLevelFolder(String name);

        [OperationContract]
        RemoteFileInfo[] GetRemoteFileListing(String directory);

        // Restore

        [OperationContract]
        void StartRestore(String profile,
                          String remoteDirectory,
                          String[] remoteFiles);

        // Account

        [OperationContract]
        String GetUserName();

        [OperationContract]
        void SetUserName(String value);

        [OperationContract]
        String GetEmailAddress();

        [OperationContract]
        void SetEmailAddress(String value);

        // System

        [OperationContract]
        String GetSmtpServer();

        [OperationContract]
        void SetSmtpServer(String value);

        [OperationContract]
        Int32 GetSmtpPort();

        [OperationContract]
        void SetSmtpPort(Int32 value);

        [OperationContract]
        String GetSmtpUsername();

        [OperationContract]
        void SetSmtpUsername(String value);

        /// <summary>
        /// No operation returns the stored SMTP password; a client can only ask whether one is set
        /// and replace it through SetSmtpPassword.
        /// </summary>
        [OperationContract]
        Boolean HasSmtpPassword();

        [OperationContract]
        void SetSmtpPassword(String value);

        [OperationContract]
        Boolean GetAutoSendDiagnostics();

        [OperationContract]
        void SetAutoSendDiagnostics(Boolean value);

        [OperationContract]
        Boolean GetPreventSleepDuringProcesses();

        [OperationContract]
        void SetPreventSleepDuringProcesses(Boolean value);

        /// <summary>
        /// The log age is exchanged as a whole number of days in an Int32, and the contract itself
        /// places no range on it.
        /// </summary>
        [OperationContract]
        Int32 GetMaxLogAgeDays();

        [OperationContract]
        void SetMaxLogAgeDays(Int32 value);

        // Profile

        [OperationContract]
        String GetPreScriptFile(String profile);

        [OperationContract]
        void SetPreScriptFile(String profile,
                              String value);

        [OperationContract]
        String GetPostScriptFile(String profile);

        [OperationContract]
        void SetPostScriptFile(String profile,
                               String value);

        [OperationContract]
        String GetCustomArguments(String profile);

        [OperationContract]
        void SetCustomArguments(String profile,
                                String value);

        /// <summary>
        /// Backup folders are exchanged as whole arrays in both directions rather than through
        /// separate add or remove operations.
        /// </summary>
        [OperationContract]
        BackupFolder[] GetBackupFolders(String profile);

        [OperationContract]
        void SetBackupFolders(String profile,
                              BackupFolder[] value);

        /// <summary>
        /// The legacy folder list has no matching setter in the contract, so it can be read here
        /// but not written.
        /// </summary>
        [OperationContract]
        String[] GetLegacyBackupFolders(String profile);

        [OperationContract]
        String GetRestoreFolder(String profile);

        [OperationContract]
        void SetRestoreFolder(String profile,
                              String value);

        [OperationContract]
        String GetFiltersFile(String profile);

        [OperationContract]
        void SetFiltersFile(String profile,
                            String value);

        [OperationContract]
        String GetFileTypeFiltersFile(String profile);

        [OperationContract]
        void SetFileTypeFiltersFile(String profile,
                                    String value);

        [OperationContract]
        Int32 GetRsyncVerbosity(String profile);

        [OperationContract]
        void SetRsyncVerbosity(String profile,
                               Int32 value);

        [OperationContract]
        Int32 GetBandwidthLimit(String profile);

        [OperationContract]
        void SetBandwidthLimit(String profile,
                               Int32 value);

        [OperationContract]
        NetworkMapping[] GetNetworkMappings(String profile);

        [OperationContract]
        void SetNetworkMappings(String profile,
                                NetworkMapping[] value);

        [OperationContract]
        Boolean GetMonitorBackupFolders(String profile);

        [OperationContract]
        void SetMonitorBackupFolders(String profile,
                                     Boolean value);

        // Profile list

        [OperationContract]
        Boolean DoesProfileExist(String profileName);

        /// <summary>
        /// Declared as List&lt;String&gt;, this is sent as a collection, and proxies generated from
        /// metadata may expose it as an array unless they are configured to use lists.
        /// </summary>
        [OperationContract]
        List<String> GetProfileNames();

        // Public key

        [OperationContract]
        void GenerateKeys();

        [OperationContract]
        void UploadPublicKey();

        [OperationContract]
        void ValidatePublicKey();

        /// <summary>
        /// ImportKeys and ExportKeys each take a keys file path and return a String whose content
        /// is defined by the implementation.
        /// </summary>
        [OperationContract]
        String ImportKeys(String keysFile);

        [OperationContract]
        String ExportKeys(String keysFile);

        [OperationContract]
        Boolean KeysExist();

        [OperationContract]
        Boolean IsKeyValidated();

        /// <summary>
        /// The upload date is a plain, non-nullable DateTime, so this call cannot report a missing
        /// upload as null.
        /// </summary>
        [OperationContract]
        DateTime GetKeyUploadDate();

        // Schedules

        [OperationContract]
        void SetDailySchedule(String profileName,
                              Int32[] startHoursOfDay,
                              Int32 stopHourOfDay,
                              Boolean includeWeekends);

        [OperationContract]
        void SetIdleSchedule(String profileName,
                             Int32 minutesBeforeBackup,
                             Int32 hoursBetweenBackups);

        [OperationContract]
        void SetFrequentSchedule(String profileName,
                                 Int32 frequencyInMinutes);

        [OperationContract]
        void SetNoSchedule(String profileName);

        /// <summary>
        /// A daily schedule can have several start hours, sent as an Int32 array, but only one stop
        /// hour, so the two getters below return an array and a single value respectively.
        /// </summary>
        [OperationContract]
        Int32[] GetDailyScheduleHours(String profileName);

        [OperationContract]
        Int32 GetDailyScheduleStopHour(String profileName);

        [OperationContract]
        Boolean GetDailyScheduleIncludeWeekends(String profileName);

        [OperationContract]
        Int32 GetIdleScheduleHoursBetweenBackups(String profileName);

        [OperationContract]
        Int32 GetIdleScheduleMinutesIdleBeforeBackup(String profileName);

        [OperationContract]
        Int32 GetFrequentScheduleFrequency(String profileName);

        [OperationContract]
        ScheduleType GetScheduleType(String profileName);

        [OperationContract]
        void ReconstructScheduledTasks();

        [OperationContract]
        DateTime GetNextBackupTime(String profileName);

        // History

        [OperationContract]
        DateTime GetLastSuccessfulBackupTime(String profileName);

        [OperationContract]
        ProcessHistory GetLastBackupHistory(String profileName);

        [OperationContract]
        ProcessHistory GetLastProcessHistory(String profileName);

        [OperationContract]
        ProcessHistory[] GetFullProcessHistory(String profileName);

        [OperationContract]
        DateTime GetLastSuccessfulSeedTime(String profileName);

        [OperationContract]
        DateTime GetBackupConfigChanged(String profileName);

        /// <summary>
        /// TestMapping checks a single NetworkMapping without a profile name and reports its
        /// outcome as a String.
        /// </summary>
        [OperationContract]
        String TestMapping(NetworkMapping mapping);

        /// <summary>
        /// The mail server, port, username and password are passed in as arguments instead of being
        /// read through the SMTP setters above, so a client can try values before storing them.
        /// </summary>
        [OperationContract]
        String SendTestEmail(String server,
                                 Int32 port,
                                 String username,
                                 String password);
    }
}
