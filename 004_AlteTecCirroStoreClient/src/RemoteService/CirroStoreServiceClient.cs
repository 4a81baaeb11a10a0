using System;
using System.Diagnostics;
using System.ServiceModel;
using AlteTec.CirroStore.Common;


namespace AlteTec.CirroStore.Client.RemoteService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CirroStoreServiceClient : System.ServiceModel.ClientBase<ICirroStoreService>, ICirroStoreService
    {
    
        public CirroStoreServiceClient()
        {
        }

        public CirroStoreServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
    
        public CirroStoreServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
    
        public CirroStoreServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
    
        public CirroStoreServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public System.DateTime GetBackupConfigChanged(string profileName)
        {
            return base.Channel.GetBackupConfigChanged(profileName);
        }

        public string TestMapping(NetworkMapping mapping)
        {
            return base.Channel.TestMapping(mapping);
        }

        public string SendTestEmail(string server, int port, string username, string password)
        {
            return base.Channel.SendTestEmail(server, port, username, password);
        }

        public bool DoesProfileExist(string profileName)
        {
            return base.Channel.DoesProfileExist(profileName);
        }

        public string[] GetProfileNames()
        {
            return base.Channel.GetProfileNames();
        }

        public void GenerateKeys()
        {
            base.Channel.GenerateKeys();
        }

        public void UploadPublicKey()
        {
            base.Channel.UploadPublicKey();
        }

        public void ValidatePublicKey()
        {
            base.Channel.ValidatePublicKey();
        }

        public string ImportKeys(string keysFile)
        {
            return base.Channel.ImportKeys(keysFile);
        }

        public string ExportKeys(string keysFile)
        {
            return base.Channel.ExportKeys(keysFile);
        }

        public bool KeysExist()
        {
            return base.Channel.KeysExist();
        }

        public bool IsKeyValidated()
        {
            return base.Channel.IsKeyValidated();
        }

        public System.DateTime GetKeyUploadDate()
        {
            return base.Channel.GetKeyUploadDate();
        }
    
        public void SetDailySchedule(string profileName, System.Int32[] startHoursOfDay, System.Int32 stopHourOfDay, System.Boolean includeWeekends)
        {
            base.Channel.SetDailySchedule(profileName, startHoursOfDay, stopHourOfDay, includeWeekends);
        }
    
        public void SetIdleSchedule(string profileName, System.Int32 minutesBeforeBackup, System.Int32 hoursBetweenBackups)
        {
            base.Channel.SetIdleSchedule(profileName, minutesBeforeBackup, hoursBetweenBackups);
        }
    
        public void SetFrequentSchedule(string profileName, System.Int32 frequencyInMinutes)
        {
            base.Channel.SetFrequentSchedule(profileName, frequencyInMinutes);
        }
    
        public void SetNoSchedule(string profileName)
        {
            base.Channel.SetNoSchedule(profileName);
        }
    
        public System.Int32[] GetDailyScheduleHours(string profileName)
        {
            return base.Channel.GetDailyScheduleHours(profileName);
        }
    
        public System.Int32 GetDailyScheduleStopHour(string profileName)
        {
            return base.Channel.GetDailyScheduleStopHour(profileName);
        }
    
        public System.Boolean GetDailyScheduleIncludeWeekends(string profileName)
        {
            return base.Channel.GetDailyScheduleIncludeWeekends(profileName);
        }
    
        public System.Int32 GetIdleScheduleHoursBetweenBackups(string profileName)
        {
            return base.Channel.GetIdleScheduleHoursBetweenBackups(profileName);
        }
    
        public System.Int32 GetIdleScheduleMinutesIdleBeforeBackup(string profileName)
        {
            return base.Channel.GetIdleScheduleMinutesIdleBeforeBackup(profileName);
        }

        public int GetFrequentScheduleFrequency(string profileName)
        {
            return base.Channel.GetFrequentScheduleFrequency(profileName);
        }

        public AlteTec.CirroStore.Common.ScheduleType GetScheduleType(string profileName)
        {
            return base.Channel.GetScheduleType(profileName);
        }
    
        public void ReconstructScheduledTasks()
        {
            base.Channel.ReconstructScheduledTasks();
        }

        public System.DateTime GetNextBackupTime(string profileName)
        {
            return base.Channel.GetNextBackupTime(profileName);
        }

        public System.DateTime GetLastSuccessfulBackupTime(string profileName)
        {
            return base.Channel.GetLastSuccessfulBackupTime(profileName);
        }

        public AlteTec.CirroStore.Common.ProcessHistory GetLastBackupHistory(string profileName)
        {
            return base.Channel.GetLastBackupHistory(profileName);
        }

        public AlteTec.CirroStore.Common.ProcessHistory GetLastProcessHistory(string profileName)
        {
            return base.Channel.GetLastProcessHistory(profileName);
        }

        public AlteTec.CirroStore.Common.ProcessHistory[] GetFullProcessHistory(string profileName)
        {
            return base.Channel.GetFullProcessHistory(profileName);
        }

        public System.DateTime GetLastSuccessfulSeedTime(string profileName)
        {
            return base.Channel.GetLastSuccessfulSeedTime(profileName);
        }

        public void SetAutoSendDiagnostics(bool value)
        {
            base.Channel.SetAutoSendDiagnostics(value);
        }

        public bool GetPreventSleepDuringProcesses()
        {
            return base.Channel.GetPreventSleepDuringProcesses();
        }

        public void SetPreventSleepDuringProcesses(bool value)
        {
            base.Channel.SetPreventSleepDuringProcesses(value);
        }

        public int GetMaxLogAgeDays()
        {
            return base.Channel.GetMaxLogAgeDays();
        }

        public void SetMaxLogAgeDays(int value)
        {
            base.Channel.SetMaxLogAgeDays(value);
        }

        public string GetPreScriptFile(string profile)
        {
            return base.Channel.GetPreScriptFile(profile);
        }

        public void SetPreScriptFile(string profile, string value)
        {
            base.Channel.SetPreScriptFile(profile, value);
        }

        public string GetPostScriptFile(string profile)
        {
            return base.Channel.GetPostScriptFile(profile);
        }

        public void SetPostScriptFile(string profile, string value)
        {
            base.Channel.SetPostScriptFile(profile, value);
        }

        public string GetCustomArguments(string profile)
        {
            return base.Channel.GetCustomArguments(profile);
        }

        public void SetCustomArguments(string profile, string value)
        {
            base.Channel.SetCustomArguments(profile, value);
        }

        public BackupFolder[] GetBackupFolders(string profile)
        {
            return base.Channel.GetBackupFolders(profile);
        }

        public void SetBackupFolders(string profile, BackupFolder[] value)
        {
            base.Channel.SetBackupFolders(profile, value);
        }

        public string[] GetLegacyBackupFolders(string profile)
        {
            return base.Channel.GetLegacyBackupFolders(profile);
        }

        public string GetRestoreFolder(string profile)
        {
            return base.Channel.GetRestoreFolder(profile);
        }

        public void SetRestoreFolder(string profile, string value)
        {
            base.Channel.SetRestoreFolder(profile, value);
        }

        public string GetFiltersFile(string profile)
        {
            return base.Channel.GetFiltersFile(profile);
        }

        public void SetFiltersFile(string profile, string value)
        {
            base.Channel.SetFiltersFile(profile, value);
        }

        public string GetFileTypeFiltersFile(string profile)
        {
            return base.Channel.GetFileTypeFiltersFile(profile);
        }

        public void SetFileTypeFiltersFile(string profile, string value)
        {
            base.Channel.SetFileTypeFiltersFile(profile, value);
        }

        public int GetRsyncVerbosity(string profile)
        {
            return base.Channel.GetRsyncVerbosity(profile);
        }

        public void SetRsyncVerbosity(string profile, int value)
        {
            base.Channel.SetRsyncVerbosity(profile, value);
        }

        public int GetBandwidthLimit(string profile)
        {
            return base.Channel.GetBandwidthLimit(profile);
        }

        public void SetBandwidthLimit(string profile, int value)
        {
            base.Channel.SetBandwidthLimit(profile, value);
        }

        public NetworkMapping[] GetNetworkMappings(string profile)
        {
            return base.Channel.GetNetworkMappings(profile);
        }

        public void SetNetworkMappings(string profile, NetworkMapping[] value)
        {
            base.Channel.SetNetworkMappings(profile, value);
        }

        public bool GetMonitorBackupFolders(string profile)
        {
            return base.Channel.GetMonitorBackupFolders(profile);
        }

        public void SetMonitorBackupFolders(string profile, bool value)
        {
            base.Channel.SetMonitorBackupFolders(profile, value);
        }

        public string GetVersion()
        {
            return base.Channel.GetVersion();
        }

        public SystemStatus GetStatus(out string description)
        {
            return base.Channel.GetStatus(out description);
        }

        public void Shutdown()
        {
            base.Channel.Shutdown();
        }

        public void StartBackup(string profileName)
        {
            base.Channel.StartBackup(profileName);
        }

        public void StartSeedBackup(string profileName, string path)
        {
            base.Channel.StartSeedBackup(profileName, path);
        }

        public bool HasActiveProcess()
        {
            return base.Channel.HasActiveProcess();
        }

        public string GetActiveProcessProfile()
        {
            return base.Channel.GetActiveProcessProfile();
        }

        public string GetActiveProcessName()
        {
            return base.Channel.GetActiveProcessName();
        }

        public ProcessStatus GetActiveProcessStatus()
        {
            return base.Channel.GetActiveProcessStatus();
        }

        public void AbortActiveProcess(string reason)
        {
            base.Channel.AbortActiveProcess(reason);
        }

        public string[] GetTopLevelFolders()
        {
            return base.Channel.GetTopLevelFolders();
        }

        public void RenameTopLevelFolder(string oldName, string newName)
        {
            base.Channel.RenameTopLevelFolder(oldName, newName);
        }

        public void DeleteTopLevelFolder(string name)
        {
            base.Channel.DeleteTopLevelFolder(name);
        }

        public RemoteFileInfo[] GetRemoteFileListing(string directory)
        {
            return base.Channel.GetRemoteFileListing(directory);
        }

        public void StartRestore(string profile, string remoteDirectory, string[] remoteFiles)
        {
            base.Channel.StartRestore(profile, remoteDirectory, remoteFiles);
        }

        public string GetUserName()
        {
            return base.Channel.GetUserName();
        }

        public void SetUserName(string value)
        {
            base.Channel.SetUserName(value);
        }

        public string GetEmailAddress()
        {
            return base.Channel.GetEmailAddress();
        }

        public void SetEmailAddress(string value)
        {
            base.Channel.SetEmailAddress(value);
        }

        public string GetSmtpServer()
        {
            return base.Channel.GetSmtpServer();
        }

        public void SetSmtpServer(string value)
        {
            base.Channel.SetSmtpServer(value);
        }

        public int GetSmtpPort()
        {
            return base.Channel.GetSmtpPort();
        }

        public void SetSmtpPort(int value)
        {
            base.Channel.SetSmtpPort(value);
        }

        public string GetSmtpUsername()
        {
            return base.Channel.GetSmtpUsername();
        }

        public void SetSmtpUsername(string value)
        {
            base.Channel.SetSmtpUsername(value);
        }

        public bool HasSmtpPassword()
        {
            return base.Channel.HasSmtpPassword();
        }

        public void SetSmtpPassword(string value)
        {
            base.Channel.SetSmtpPassword(value);
        }

        public bool GetAutoSendDiagnostics()
        {
            return base.Channel.GetAutoSendDiagnostics();
        }
    }
}
