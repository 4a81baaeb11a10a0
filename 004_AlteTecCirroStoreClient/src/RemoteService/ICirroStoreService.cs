namespace AlteTec.CirroStore.Client.RemoteService {
    using System;
    
    /// <summary>
    /// Service contract for CirroStore.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="RemoteService.ICirroStoreService")]
    public interface ICirroStoreService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetBackupConfigChanged", ReplyAction="http://tempuri.org/ICirroStoreService/GetBackupConfigChangedResponse")]
        System.DateTime GetBackupConfigChanged(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/TestMapping", ReplyAction="http://tempuri.org/ICirroStoreService/TestMappingResponse")]
        string TestMapping(AlteTec.CirroStore.Common.NetworkMapping mapping);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SendTestEmail", ReplyAction="http://tempuri.org/ICirroStoreService/SendTestEmailResponse")]
        string SendTestEmail(string server, int port, string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/DoesProfileExist", ReplyAction="http://tempuri.org/ICirroStoreService/DoesProfileExistResponse")]
        bool DoesProfileExist(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetProfileNames", ReplyAction="http://tempuri.org/ICirroStoreService/GetProfileNamesResponse")]
        string[] GetProfileNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GenerateKeys", ReplyAction="http://tempuri.org/ICirroStoreService/GenerateKeysResponse")]
        void GenerateKeys();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/UploadPublicKey", ReplyAction="http://tempuri.org/ICirroStoreService/UploadPublicKeyResponse")]
        void UploadPublicKey();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/ValidatePublicKey", ReplyAction="http://tempuri.org/ICirroStoreService/ValidatePublicKeyResponse")]
        void ValidatePublicKey();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/ImportKeys", ReplyAction="http://tempuri.org/ICirroStoreService/ImportKeysResponse")]
        string ImportKeys(string keysFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/ExportKeys", ReplyAction="http://tempuri.org/ICirroStoreService/ExportKeysResponse")]
        string ExportKeys(string keysFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/KeysExist", ReplyAction="http://tempuri.org/ICirroStoreService/KeysExistResponse")]
        bool KeysExist();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/IsKeyValidated", ReplyAction="http://tempuri.org/ICirroStoreService/IsKeyValidatedResponse")]
        bool IsKeyValidated();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetKeyUploadDate", ReplyAction="http://tempuri.org/ICirroStoreService/GetKeyUploadDateResponse")]
        System.DateTime GetKeyUploadDate();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetDailySchedule", ReplyAction="http://tempuri.org/ICirroStoreService/SetDailyScheduleResponse")]
        void SetDailySchedule(string profileName, int[] startHoursOfDay, int stopHourOfDay, bool includeWeekends);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetIdleSchedule", ReplyAction="http://tempuri.org/ICirroStoreService/SetIdleScheduleResponse")]
        void SetIdleSchedule(string profileName, int minutesBeforeBackup, int hoursBetweenBackups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetFrequentSchedule", ReplyAction="http://tempuri.org/ICirroStoreService/SetFrequentScheduleResponse")]
        void SetFrequentSchedule(string profileName, int frequencyInMinutes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetNoSchedule", ReplyAction="http://tempuri.org/ICirroStoreService/SetNoScheduleResponse")]
        void SetNoSchedule(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetDailyScheduleHours", ReplyAction="http://tempuri.org/ICirroStoreService/GetDailyScheduleHoursResponse")]
        int[] GetDailyScheduleHours(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetDailyScheduleStopHour", ReplyAction="http://tempuri.org/ICirroStoreService/GetDailyScheduleStopHourResponse")]
        int GetDailyScheduleStopHour(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetDailyScheduleIncludeWeekends", ReplyAction="http://tempuri.org/ICirroStoreService/GetDailyScheduleIncludeWeekendsResponse")]
        bool GetDailyScheduleIncludeWeekends(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetIdleScheduleHoursBetweenBackups", ReplyAction="http://tempuri.org/ICirroStoreService/GetIdleScheduleHoursBetweenBackupsResponse")]
        int GetIdleScheduleHoursBetweenBackups(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetIdleScheduleMinutesIdleBeforeBackup", ReplyAction="http://tempuri.org/ICirroStoreService/GetIdleScheduleMinutesIdleBeforeBackupResponse")]
        int GetIdleScheduleMinutesIdleBeforeBackup(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetFrequentScheduleFrequency", ReplyAction="http://tempuri.org/ICirroStoreService/GetFrequentScheduleFrequencyResponse")]
        int GetFrequentScheduleFrequency(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetScheduleType", ReplyAction="http://tempuri.org/ICirroStoreService/GetScheduleTypeResponse")]
        AlteTec.CirroStore.Common.ScheduleType GetScheduleType(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/ReconstructScheduledTasks", ReplyAction="http://tempuri.org/ICirroStoreService/ReconstructScheduledTasksResponse")]
        void ReconstructScheduledTasks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetNextBackupTime", ReplyAction="http://tempuri.org/ICirroStoreService/GetNextBackupTimeResponse")]
        System.DateTime GetNextBackupTime(string profileName);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ICirroStoreService/GetLastSuccessfulBackupTime", ReplyAction = "http://tempuri.org/ICirroStoreService/GetLastSuccessfulBackupTimeResponse")]
        System.DateTime GetLastSuccessfulBackupTime(string profileName);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ICirroStoreService/GetLastBackupHistory", ReplyAction = "http://tempuri.org/ICirroStoreService/GetLastBackupHistoryResponse")]
		AlteTec.CirroStore.Common.ProcessHistory GetLastBackupHistory(string profileName);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ICirroStoreService/GetLastProcessHistory", ReplyAction = "http://tempuri.org/ICirroStoreService/GetLastProcessHistoryResponse")]
		AlteTec.CirroStore.Common.ProcessHistory GetLastProcessHistory(string profileName);

		[System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ICirroStoreService/GetFullProcessHistory", ReplyAction = "http://tempuri.org/ICirroStoreService/GetFullProcessHistoryResponse")]
		AlteTec.CirroStore.Common.ProcessHistory[] GetFullProcessHistory(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetLastSuccessfulSeedTime", ReplyAction="http://tempuri.org/ICirroStoreService/GetLastSuccessfulSeedTimeResponse")]
        System.DateTime GetLastSuccessfulSeedTime(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetAutoSendDiagnostics", ReplyAction="http://tempuri.org/ICirroStoreService/SetAutoSendDiagnosticsResponse")]
        void SetAutoSendDiagnostics(bool value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetPreventSleepDuringProcesses", ReplyAction="http://tempuri.org/ICirroStoreService/GetPreventSleepDuringProcessesResponse")]
        bool GetPreventSleepDuringProcesses();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetPreventSleepDuringProcesses", ReplyAction="http://tempuri.org/ICirroStoreService/SetPreventSleepDuringProcessesResponse")]
        void SetPreventSleepDuringProcesses(bool value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetMaxLogAgeDays", ReplyAction="http://tempuri.org/ICirroStoreService/GetMaxLogAgeDaysResponse")]
        int GetMaxLogAgeDays();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetMaxLogAgeDays", ReplyAction="http://tempuri.org/ICirroStoreService/SetMaxLogAgeDaysResponse")]
        void SetMaxLogAgeDays(int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetPreScriptFile", ReplyAction="http://tempuri.org/ICirroStoreService/GetPreScriptFileResponse")]
        string GetPreScriptFile(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetPreScriptFile", ReplyAction="http://tempuri.org/ICirroStoreService/SetPreScriptFileResponse")]
        void SetPreScriptFile(string profile, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetPostScriptFile", ReplyAction="http://tempuri.org/ICirroStoreService/GetPostScriptFileResponse")]
        string GetPostScriptFile(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetPostScriptFile", ReplyAction="http://tempuri.org/ICirroStoreService/SetPostScriptFileResponse")]
        void SetPostScriptFile(string profile, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetCustomArguments", ReplyAction="http://tempuri.org/ICirroStoreService/GetCustomArgumentsResponse")]
        string GetCustomArguments(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetCustomArguments", ReplyAction="http://tempuri.org/ICirroStoreService/SetCustomArgumentsResponse")]
        void SetCustomArguments(string profile, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetBackupFolders", ReplyAction="http://tempuri.org/ICirroStoreService/GetBackupFoldersResponse")]
        AlteTec.CirroStore.Common.BackupFolder[] GetBackupFolders(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetBackupFolders", ReplyAction="http://tempuri.org/ICirroStoreService/SetBackupFoldersResponse")]
        void SetBackupFolders(string profile, AlteTec.CirroStore.Common.BackupFolder[] value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetLegacyBackupFolders", ReplyAction="http://tempuri.org/ICirroStoreService/GetLegacyBackupFoldersResponse")]
        string[] GetLegacyBackupFolders(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetRestoreFolder", ReplyAction="http://tempuri.org/ICirroStoreService/GetRestoreFolderResponse")]
        string GetRestoreFolder(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetRestoreFolder", ReplyAction="http://tempuri.org/ICirroStoreService/SetRestoreFolderResponse")]
        void SetRestoreFolder(string profile, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetFiltersFile", ReplyAction="http://tempuri.org/ICirroStoreService/GetFiltersFileResponse")]
        string GetFiltersFile(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetFiltersFile", ReplyAction="http://tempuri.org/ICirroStoreService/SetFiltersFileResponse")]
        void SetFiltersFile(string profile, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetFileTypeFiltersFile", ReplyAction="http://tempuri.org/ICirroStoreService/GetFileTypeFiltersFileResponse")]
        string GetFileTypeFiltersFile(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetFileTypeFiltersFile", ReplyAction="http://tempuri.org/ICirroStoreService/SetFileTypeFiltersFileResponse")]
        void SetFileTypeFiltersFile(string profile, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetRsyncVerbosity", ReplyAction="http://tempuri.org/ICirroStoreService/GetRsyncVerbosityResponse")]
        int GetRsyncVerbosity(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetRsyncVerbosity", ReplyAction="http://tempuri.org/ICirroStoreService/SetRsyncVerbosityResponse")]
        void SetRsyncVerbosity(string profile, int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetBandwidthLimit", ReplyAction="http://tempuri.org/ICirroStoreService/GetBandwidthLimitResponse")]
        int GetBandwidthLimit(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetBandwidthLimit", ReplyAction="http://tempuri.org/ICirroStoreService/SetBandwidthLimitResponse")]
        void SetBandwidthLimit(string profile, int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetNetworkMappings", ReplyAction="http://tempuri.org/ICirroStoreService/GetNetworkMappingsResponse")]
        AlteTec.CirroStore.Common.NetworkMapping[] GetNetworkMappings(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetNetworkMappings", ReplyAction="http://tempuri.org/ICirroStoreService/SetNetworkMappingsResponse")]
        void SetNetworkMappings(string profile, AlteTec.CirroStore.Common.NetworkMapping[] value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetMonitorBackupFolders", ReplyAction="http://tempuri.org/ICirroStoreService/GetMonitorBackupFoldersResponse")]
        bool GetMonitorBackupFolders(string profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetMonitorBackupFolders", ReplyAction="http://tempuri.org/ICirroStoreService/SetMonitorBackupFoldersResponse")]
        void SetMonitorBackupFolders(string profile, bool value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetVersion", ReplyAction="http://tempuri.org/ICirroStoreService/GetVersionResponse")]
        string GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetStatus", ReplyAction="http://tempuri.org/ICirroStoreService/GetStatusResponse")]
        AlteTec.CirroStore.Common.SystemStatus GetStatus(out string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/Shutdown", ReplyAction="http://tempuri.org/ICirroStoreService/ShutdownResponse")]
        void Shutdown();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/StartBackup", ReplyAction="http://tempuri.org/ICirroStoreService/StartBackupResponse")]
        void StartBackup(string profileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/StartSeedBackup", ReplyAction="http://tempuri.org/ICirroStoreService/StartSeedBackupResponse")]
        void StartSeedBackup(string profileName, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/HasActiveProcess", ReplyAction="http://tempuri.org/ICirroStoreService/HasActiveProcessResponse")]
        bool HasActiveProcess();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetActiveProcessProfile", ReplyAction="http://tempuri.org/ICirroStoreService/GetActiveProcessProfileResponse")]
        string GetActiveProcessProfile();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetActiveProcessName", ReplyAction="http://tempuri.org/ICirroStoreService/GetActiveProcessNameResponse")]
        string GetActiveProcessName();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetActiveProcessStatus", ReplyAction="http://tempuri.org/ICirroStoreService/GetActiveProcessStatusResponse")]
        AlteTec.CirroStore.Common.ProcessStatus GetActiveProcessStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/AbortActiveProcess", ReplyAction="http://tempuri.org/ICirroStoreService/AbortActiveProcessResponse")]
        void AbortActiveProcess(string reason);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetTopLevelFolders", ReplyAction="http://tempuri.org/ICirroStoreService/GetTopLevelFoldersResponse")]
        string[] GetTopLevelFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/RenameTopLevelFolder", ReplyAction="http://tempuri.org/ICirroStoreService/RenameTopLevelFolderResponse")]
        void RenameTopLevelFolder(string oldName, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/DeleteTopLevelFolder", ReplyAction="http://tempuri.org/ICirroStoreService/DeleteTopLevelFolderResponse")]
        void DeleteTopLevelFolder(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetRemoteFileListing", ReplyAction="http://tempuri.org/ICirroStoreService/GetRemoteFileListingResponse")]
        AlteTec.CirroStore.Common.RemoteFileInfo[] GetRemoteFileListing(string directory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/StartRestore", ReplyAction="http://tempuri.org/ICirroStoreService/StartRestoreResponse")]
        void StartRestore(string profile, string remoteDirectory, string[] remoteFiles);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetUserName", ReplyAction="http://tempuri.org/ICirroStoreService/GetUserNameResponse")]
        string GetUserName();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetUserName", ReplyAction="http://tempuri.org/ICirroStoreService/SetUserNameResponse")]
        void SetUserName(string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetEmailAddress", ReplyAction="http://tempuri.org/ICirroStoreService/GetEmailAddressResponse")]
        string GetEmailAddress();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetEmailAddress", ReplyAction="http://tempuri.org/ICirroStoreService/SetEmailAddressResponse")]
        void SetEmailAddress(string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetSmtpServer", ReplyAction="http://tempuri.org/ICirroStoreService/GetSmtpServerResponse")]
        string GetSmtpServer();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetSmtpServer", ReplyAction="http://tempuri.org/ICirroStoreService/SetSmtpServerResponse")]
        void SetSmtpServer(string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetSmtpPort", ReplyAction="http://tempuri.org/ICirroStoreService/GetSmtpPortResponse")]
        int GetSmtpPort();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetSmtpPort", ReplyAction="http://tempuri.org/ICirroStoreService/SetSmtpPortResponse")]
        void SetSmtpPort(int value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetSmtpUsername", ReplyAction="http://tempuri.org/ICirroStoreService/GetSmtpUsernameResponse")]
        string GetSmtpUsername();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetSmtpUsername", ReplyAction="http://tempuri.org/ICirroStoreService/SetSmtpUsernameResponse")]
        void SetSmtpUsername(string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/HasSmtpPassword", ReplyAction="http://tempuri.org/ICirroStoreService/HasSmtpPasswordResponse")]
        bool HasSmtpPassword();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/SetSmtpPassword", ReplyAction="http://tempuri.org/ICirroStoreService/SetSmtpPasswordResponse")]
        void SetSmtpPassword(string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICirroStoreService/GetAutoSendDiagnostics", ReplyAction="http://tempuri.org/ICirroStoreService/GetAutoSendDiagnosticsResponse")]
        bool GetAutoSendDiagnostics();
    }
}
