/*
 * Hosts one shared WCF service object that runs at most one tracked background job at a time and
 * exposes global and per-profile settings. The job kinds are backup, seed, restore, remote folder
 * operations and key handling. Each job is a CirroStoreProcess stored in activeProcess: starters
 * take lockObj, give up when shuttingDown is set or HasActiveProcess is true, then replace the
 * field and call Start. Remote listing and folder edits block while their job finishes and only
 * then return. Key setup chains generation, upload and validation through ProcessCompleted
 * handlers, and a five-minute timer retries whichever of the last two steps is still missing.
 * Profile settings come from a cache, are changed in place and are written back through
 * ConfigManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlteTec.CirroStore.Backup;
using AlteTec.CirroStore.Data;
using AlteTec.CirroStore.Common;
using System.ServiceModel;
using NLog;
using System.Threading;
using System.IO;
using System.Globalization;


namespace AlteTec.CirroStore.Service
{
	/// <summary>
	/// The basic CirroStore service, exposed via WCF
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class CirroStoreService : ICirroStoreService
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		#region Fields

		/// <summary>
		/// The one job the service tracks. It is replaced on every start, so a finished job stays
		/// here until the next one; HasActiveProcess, not a null check, decides whether it still
		/// counts.
		/// </summary>
		private CirroStoreProcess activeProcess;
		/// <summary>
		/// Set only by Shutdown while holding lockObj. Most starters check it under that same lock
		/// and return early once it is true.
		/// </summary>
		private bool shuttingDown;
		private System.Timers.Timer keyUploadAndValidationTimer;
		/// <summary>
		/// One monitor per profile name, created at startup and when a profile is first committed.
		/// Each monitor is given StartBackup as the callback for its profile.
		/// </summary>
		private Dictionary<string, FileSystemMonitor> fileSystemMonitors;

		/// <summary>
		/// Loaded once as a field initializer, so it is ready before the constructor body runs.
		/// Setters change this instance and then persist the whole object with CommitGlobalConfig.
		/// </summary>
		private GlobalConfig globalConfig = ConfigManager.ReadGlobalConfig();
		/// <summary>
		/// Cache of profile settings keyed by name. It is guarded by its own lock rather than
		/// lockObj, and the cached instance is the one that setters modify in place.
		/// </summary>
		private Dictionary<string, ProfileConfig> profileConfigs = new Dictionary<string, ProfileConfig>();
		/// <summary>
		/// Serialises job starts, aborts and key steps. Monitor locks are reentrant, so a method
		/// holding it can call others that take it again, as ImportKeys and the timer handler do.
		/// </summary>
		private Object lockObj = new Object();

		#endregion

		#region Constructor / Shutdown

		public CirroStoreService()
		{
			//Start the key management timer and check if any tasks are still running
			StartKeyManagementTimer();
			// The interrupted-job check runs before CleanUpOldLogs, so it sees the newest log and
			// the history before pruning. Monitors start last, so no folder change can start a
			// backup while cleanup is still running.
			CleanUpInterruptedProcesses();
			CleanUpOldLogs();
			StartFileSystemMonitoring();
		}


		/// <summary>
		/// Removes log files and history entries that are no longer relevant
		/// </summary>
		private void CleanUpOldLogs()
		{
			try
			{
				// Example: with MaxLogAgeDays 30, a file last written 30.5 days ago gives
				// TotalDays 30.5 > 30 and is deleted, while one written exactly 30 days ago is
				// kept.
				DateTime today = DateTime.Now;
				int maxAge = globalConfig.MaxLogAgeDays;

				DirectoryInfo logFolder = new DirectoryInfo(Constants.LogArchivesPath);
				var q = from f in logFolder.GetFiles() where today.Subtract(f.LastWriteTime).TotalDays > maxAge select f;
				foreach (FileInfo fi in q)
				{
					// Each delete has its own try, so a file that cannot be removed is logged and
					// the remaining files are still processed.
					try { fi.Delete(); }
					catch (Exception e) { logger.ErrorException("Error removing old log file: " + fi.Name, e); }
				}

				//Rewrite the history files to remove any process histories related to the deleted logfiles
				var profiles = GetProfileNames();
				foreach(string name in profiles)
				{
					// History entries are kept only when their log file still exists. This drops
					// the entries whose logs were just deleted, and also any whose logs were
					// already gone.
					var oldHistory = HistoryManager.GetFullProcessHistory(name);
					var newHistory = new List<ProcessHistory>();
					foreach (var item in oldHistory)
					{
						if (File.Exists(Util.GetLogFile(item.ProcessName, name, item.Date)))
							newHistory.Add(item);
					}
					// RewriteHistory receives the filtered array, which is empty when none of the
					// profile's logs remain.
					HistoryManager.RewriteHistory(name, newHistory.ToArray());
				}
			}
			catch (Exception e)
			{
				// Any failure, such as a missing log folder making GetFiles throw, is logged and
				// construction continues.
				logger.ErrorException("Unexpected error tidying old logfiles", e);
			}
		}


		private void StartFileSystemMonitoring()
		{
			fileSystemMonitors = new Dictionary<string,FileSystemMonitor>();
			var profileNames = GetProfileNames();
			foreach (string name in profileNames)
			{
				ProfileConfig pc = GetProfileConfig(name);
				// Every saved profile gets a monitor even when monitoring is off, so
				// SetMonitorBackupFolders and SetBackupFolders can later find it by name. Only
				// profiles with MonitorBackupFolders set are enabled here.
				fileSystemMonitors[name] = new FileSystemMonitor(name, pc.BackupFolders, StartBackup);
				if (pc.MonitorBackupFolders)
				{
					fileSystemMonitors[name].Enable();
				}
			}
		}


		/// <summary>
		/// Looks through the logfile folder to check if there's a logfile without a corresponding process history entry.
		/// If that's the case, we assume the software experienced some sort of error and information that was in-flight was lost
		/// </summary>
		private void CleanUpInterruptedProcesses()
		{
			try
			{
				DirectoryInfo logFolder = new DirectoryInfo(Constants.LogArchivesPath);
				// Only the most recently written log file is examined, so at most one interrupted
				// job is recorded per startup.
				FileInfo logFile = (from f in logFolder.GetFiles() orderby f.LastWriteTime descending select f).FirstOrDefault();
				if (logFile == null)
					return;

				// The name is split on dots into process, profile and start time. The time uses
				// hyphens in place of colons and has no dots, so it stays one piece and matches
				// the ParseExact pattern below.
				string[] logFileParts = logFile.Name.Split(new char[] { '.' });
				string processName = logFileParts[0];
				string profileName = logFileParts[1];
				string startDate = logFileParts[2];
				DateTime logDate = DateTime.ParseExact(startDate, "yyyy'-'MM'-'dd'T'HH'-'mm'-'ss", CultureInfo.InvariantCulture, DateTimeStyles.None);
				//The history is kept per profile, so the profile's last entry is the one to compare with
				ProcessHistory lastItem = HistoryManager.GetLastProcessHistory(profileName);

				//If the logfile is already in the profile's history file, the process presumably registed something useful
				if (Util.GetLogFile(lastItem.ProcessName, profileName, lastItem.Date) == Path.Combine(Constants.LogArchivesPath, logFile.Name))
					return;

				//If the newest log file isn't in the history, eeek. Let's minimize the damage: report it and
				//record the process as Interrupted in its profile's history (process name first, then profile)
				if (globalConfig.AutoSendDiagnostics)
					DiagnosticsManager.SendDiagnosticInfo(processName, GetProfileConfig(profileName), globalConfig, logDate, ProcessStatus.Interrupted);

				// The start time parsed from the file name is the date stored with the Interrupted
				// result, and this is recorded whether or not diagnostics were sent.
				HistoryManager.RecordProcessResult(processName, profileName, logDate, ProcessStatus.Interrupted);
			}
			catch (Exception e)
			{
				// A name with fewer than three parts, a time that does not parse or any other
				// exception above skips the recording and is only logged.
				logger.ErrorException("Problem occured while attempting to clean up interrupted processes", e);
			}
		}


		/// <summary>
		/// Interval 300000 ms is five minutes, and AutoReset repeats the tick until Shutdown stops
		/// the timer.
		/// </summary>
		private void StartKeyManagementTimer()
		{
			//Validate key every 5 mins
			keyUploadAndValidationTimer = new System.Timers.Timer
			{
				Interval = 300000,
				AutoReset = true,
				Enabled = true
			};
			keyUploadAndValidationTimer.Elapsed += new System.Timers.ElapsedEventHandler(keyUploadAndValidationTimer_Elapsed);
			keyUploadAndValidationTimer.Start();
		}

		#endregion

		#region Service State Methods

		/// <summary>
		/// Used to get the version number of the service
		/// </summary>
		public string GetVersion() { return "1.16.0001 Built 2012-09-17"; }

		
		/// <summary>
		/// Use this to (indirectly) figure out what the system is up to
		/// </summary>
		public SystemStatus GetStatus(out string description)
		{
			// The checks run in a fixed order and the first match wins: a running job, no history,
			// a missing or unuploaded key, an unvalidated key, no successful backup, settings
			// changed since that backup, data older than seven days, and finally a disabled
			// schedule.
			if (HasActiveProcess())
			{
				description = GetActiveProcessName() + " " + GetActiveProcessStatus().ToString();
				return SystemStatus.Busy;
			}

			//Check in with the history
			ProcessHistory lastBackup = GetLastProcessHistory("default");
			// DateTime.MinValue marks a profile with no history; only the "default" profile is
			// examined, so a fresh install shows Idle before any key checks.
			if (lastBackup.Date == DateTime.MinValue)
			{
				description = "Welcome to CirroStore";
				return SystemStatus.Idle;
			}

			ProfileConfig config = GetProfileConfig("default");
			DateTime lastSuccessfulBackup = GetLastSuccessfulBackupTime("default");

			if (globalConfig.KeyUploadDate == DateTime.MinValue || !KeysExist())
			{
				description = "Key is invalid, please regenerate (Advanced Actions)";
				return SystemStatus.Error;
			}

			if (!globalConfig.KeyValidated)
			{
				description = "Waiting for AlteTec to activate your account";
				return SystemStatus.Error;
			}


			if (lastSuccessfulBackup == DateTime.MinValue)
			{
				 description = "Backup has never completed";
				 return SystemStatus.Error;
			}

			// Example: a backup that succeeded 3 days ago, with settings stamped 1 day ago, is
			// earlier than BackupConfigChanged, so Error is returned before the age check is
			// reached.
			if (lastSuccessfulBackup < config.BackupConfigChanged)
			{
				description = "Config changed since the last successful backup";
				return SystemStatus.Error;
			}

			// Example: a last success 8 days ago with no later settings change gives TotalDays of
			// about 8 > 7, so Warning. At 6 days it falls through to the schedule check.
			if ((DateTime.Now.Subtract(lastSuccessfulBackup)).TotalDays > 7)
			{
				description = "Backup data is older than 7 days";
				return SystemStatus.Warning;
			}


			if (config.ScheduleType == ScheduleType.Disabled)
			{
				description = "Automated Backups Disabled";
				return SystemStatus.Warning;
			}
			
			description = "System OK";
			return SystemStatus.Idle;
		}

		/// <summary>
		/// Restarts the non-aborted active process. Used to recover from network error
		/// </summary>
		public void RestartActiveProcess()
		{
			//Enter synchronized block to ensure nothing happens while we're calling this
			lock (lockObj)
			{
				if (shuttingDown) return;
				try
				{
					// Only a job that HasActiveProcess still counts is restarted; a succeeded,
					// aborted or interrupted one is left alone.
					if (HasActiveProcess())
						activeProcess.Restart();
				}
				catch (Exception e)
				{
					logger.ErrorException("Error restarting the active process", e);
				}
			}
		}

		public void Shutdown()
		{
			// The timer and monitors are stopped first, outside the lock. Setting shuttingDown
			// under lockObj then waits for any call already holding it, and later starters that
			// check the flag return early.
			keyUploadAndValidationTimer.Stop();
			foreach (var item in fileSystemMonitors.Values)
				item.Disable();
			lock (lockObj)
			{
				shuttingDown = true;
				if (activeProcess != null)
				{
					// AbortActiveProcess takes lockObj again, which the reentrant lock allows, and
					// aborts only a job still counted as active. WaitUntilFinished is then given
					// 30000 ms.
					AbortActiveProcess("CirroStore service is shutting down");
					activeProcess.WaitUntilFinished(30000);
				}
			}
		}

		
		/// <summary>
		/// Is there a CirroStoreProcess instance that is not finished running?
		/// </summary>
		public bool HasActiveProcess()
		{
			// A job counts as active only while IsActive is true and its status is none of
			// Succeeded, Aborted or Interrupted.
			return activeProcess != null
				&& activeProcess.IsActive
				&& activeProcess.Status != ProcessStatus.Succeeded
				&& activeProcess.Status != ProcessStatus.Aborted
				&& activeProcess.Status != ProcessStatus.Interrupted;
		}

		/// <summary>
		/// Get the namne of the profile that the active process is working on
		/// </summary>
		public string GetActiveProcessProfile()
		{
			if (!HasActiveProcess()) return "None";
			return activeProcess.ProfileName;
		}

		/// <summary>
		/// Gets the name of the currently running process
		/// </summary>
		public string GetActiveProcessName()
		{
			if (!HasActiveProcess()) return "None";
			return activeProcess.ProcessName;
		}

		/// <summary>
		/// Get the status of the currently running process
		/// </summary>
		public ProcessStatus GetActiveProcessStatus()
		{
			// Returns the enum's zero value when nothing counts as active.
			if (!HasActiveProcess()) return default(ProcessStatus);
			return activeProcess.Status;
		}

		/// <summary>
		/// Begins a backup
		/// </summary>
		public void StartBackup(string profileName)
		{
			// This method is also the callback every FileSystemMonitor receives. If another job is
			// running, the request is dropped without a log entry rather than queued.
			lock (lockObj)
			{
				if (shuttingDown) return;
				try
				{
					ProfileConfig cfg = GetProfileConfig(profileName);
					if (!HasActiveProcess())
					{
						activeProcess = new BackupProcess(cfg, globalConfig);
						activeProcess.Start();
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error starting backup", e);
				}
			}
		}

		/// <summary>
		/// Begins a backup (legacy)
		/// </summary>
		public void StartSeedBackup(string profileName, string path)
		{
			lock (lockObj)
			{
				try
				{
					if (shuttingDown) return;
					ProfileConfig cfg = GetProfileConfig(profileName);

					if (!HasActiveProcess())
					{
						// Same gate as StartBackup; the extra path goes to SeedProcess together
						// with the profile and global settings.
						activeProcess = new SeedProcess(cfg, globalConfig, path);
						activeProcess.Start();
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error starting seed", e);
				}
			}
		}

		/// <summary>
		/// Force stop of the running process with notice
		/// </summary>
		/// <param name="reason"></param>
		public void AbortActiveProcess(string reason)
		{
			//Enter synchronized block to ensure nothing happens while we're calling this
			lock (lockObj)
			{
				try
				{
					// Does nothing when no job counts as active; exceptions from Abort are logged
					// rather than passed to the caller.
					if (HasActiveProcess())
						activeProcess.Abort(reason);
				}
				catch (Exception e)
				{
					logger.ErrorException("Error aborting process", e);
				}
			}
		}

		#endregion

		#region Restore Methods

		public string[] GetTopLevelFolders()
		{
			lock (lockObj)
			{
				if (shuttingDown) return null;
				try
				{
					// These remote calls run a short job synchronously. The lock is held while
					// WaitUntilFinished is given 30000 ms, so every other locked call waits
					// meanwhile. Null is returned when shutting down, busy or on error.
					if (!HasActiveProcess())
					{
						activeProcess = new ListTopLevelFoldersProcess(globalConfig);
						activeProcess.Start();
						activeProcess.WaitUntilFinished(30000);
						// The cast reads the result from the job just started. activeProcess keeps
						// pointing to it afterwards, and HasActiveProcess treats it as idle once
						// its status is Succeeded.
						return ((ListTopLevelFoldersProcess)activeProcess).TopLevelFolders.ToArray();
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error getting top level folders", e);
				}
				return null;
			}
		}

		public void RenameTopLevelFolder(string oldName, string newName)
		{
			lock (lockObj)
			{
				if (shuttingDown) return;
				try
				{
					// No result or success flag is returned, so a busy service or a failure is
					// visible only in the log.
					if (!HasActiveProcess())
					{
						activeProcess = new RenameTopLevelFolderProcess(globalConfig, oldName, newName);
						activeProcess.Start();
						activeProcess.WaitUntilFinished(30000);
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error renaming top level folder", e);
				}
			}
		}

		public void DeleteTopLevelFolder(string name)
		{
			lock (lockObj)
			{
				if (shuttingDown) return;
				try
				{
					if (!HasActiveProcess())
					{
						activeProcess = new DeleteTopLevelFolderProcess(globalConfig, name);
						activeProcess.Start();
						activeProcess.WaitUntilFinished(30000);
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error deleting top level folder", e);
				}
			}
		}

		/// <summary>
		/// Used to get a list of files and folders available for restore
		/// </summary>
		public RemoteFileInfo[] GetRemoteFileListing(string directory)
		{
			lock (lockObj)
			{
				if (shuttingDown) return null;
				try
				{
					if (!HasActiveProcess())
					{
						// Same pattern as GetTopLevelFolders, listing the given remote directory
						// instead.
						activeProcess = new DirectoryListingProcess(globalConfig, directory);
						activeProcess.Start();
						activeProcess.WaitUntilFinished(30000);
						return ((DirectoryListingProcess)activeProcess).Listing.ToArray();
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error starting restore", e);
				}
				return null;
			}
		}

		/// <summary>
		/// (Re)start restore
		/// </summary>
		public void StartRestore(string profile, string remoteDirectory, string[] remoteFiles)
		{
			lock (lockObj)
			{
				if (shuttingDown) return;
				
				try
				{
					// The profile config is loaded before the busy check, so a profile name is
					// read and cached even when no restore starts.
					ProfileConfig cfg = GetProfileConfig(profile);
					if (!HasActiveProcess())
					{
						activeProcess = new RestoreProcess(cfg, globalConfig, remoteDirectory, remoteFiles);
						activeProcess.Start();
					}
				}
				catch (Exception e)
				{
					logger.ErrorException("Error starting restore", e);
				}
			}
		}

		#endregion

		#region Global Configuration Access Methods

		/// <summary>
		/// The global setters below change the shared globalConfig without taking lockObj and write
		/// the whole object each time.
		/// </summary>
		public string GetUserName() { return globalConfig.UserName; }
		public void SetUserName(string userName)
		{
			globalConfig.UserName = userName;
			CommitGlobalConfig();
		}

		public string GetEmailAddress() { return globalConfig.EmailAddress; }
		public void SetEmailAddress(string emailAddress)
		{
			globalConfig.EmailAddress = emailAddress;
			CommitGlobalConfig();
		}

		public string GetSmtpServer() { return globalConfig.SmtpServer; }
		public void SetSmtpServer(string value)
		{
			globalConfig.SmtpServer = value;
			CommitGlobalConfig();
		}

		public int GetSmtpPort() { return globalConfig.SmtpPort; }
		public void SetSmtpPort(int value)
		{
			globalConfig.SmtpPort = value;
			CommitGlobalConfig();
		}

		public string GetSmtpUsername() { return globalConfig.SmtpUsername; }
		public void SetSmtpUsername(string value)
		{
			globalConfig.SmtpUsername = value;
			CommitGlobalConfig();
		}

		public bool HasSmtpPassword() { return !String.IsNullOrEmpty(globalConfig.SmtpEncryptedPassword); }
		public void SetSmtpPassword(string value)
		{
			// Only the encrypted form is stored; HasSmtpPassword reports whether one is set, never
			// its value.
			globalConfig.SmtpEncryptedPassword = Util.EncryptString(value);
			CommitGlobalConfig();
		}

		public bool GetAutoSendDiagnostics() { return globalConfig.AutoSendDiagnostics; }
		public void SetAutoSendDiagnostics(bool value)
		{
			globalConfig.AutoSendDiagnostics = value;
			CommitGlobalConfig();
		}

		public bool GetPreventSleepDuringProcesses() { return globalConfig.PreventSleepDuringProcesses; }
		public void SetPreventSleepDuringProcesses(bool value)
		{
			// Writes only when the value actually changes.
			if (globalConfig.PreventSleepDuringProcesses != value)
			{
				globalConfig.PreventSleepDuringProcesses = value;
				CommitGlobalConfig();
			}
		}

		public int GetMaxLogAgeDays() { return globalConfig.MaxLogAgeDays; }
		public void SetMaxLogAgeDays(int value)
		{
			if (globalConfig.MaxLogAgeDays != value)
			{
				globalConfig.MaxLogAgeDays = value;
				CommitGlobalConfig();
				// Any change reruns cleanup at once. Example: lowering the limit from 30 to 7 days
				// deletes logs between 7 and 30 days old right away.
				CleanUpOldLogs();
			}
		}

		#endregion

		#region Profile Configuration Access Methods

		public string GetPreScriptFile(string profile) { return GetProfileConfig(profile).PreScriptFile; }
		public void SetPreScriptFile(string profile, string value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.PreScriptFile != value)
			{
				profileConfig.PreScriptFile = value;
				// Settings that change what is backed up stamp BackupConfigChanged. GetStatus
				// compares that stamp with the last successful backup and reports Error until a
				// newer backup succeeds.
				profileConfig.BackupConfigChanged = DateTime.Now;
				CommitProfileConfig(profileConfig);
			}
		}

		public string GetPostScriptFile(string profile) { return GetProfileConfig(profile).PostScriptFile; }
		public void SetPostScriptFile(string profile, string value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.PostScriptFile != value)
			{
				profileConfig.PostScriptFile = value;
				profileConfig.BackupConfigChanged = DateTime.Now;
				CommitProfileConfig(profileConfig);
			}
		}

		public string GetCustomArguments(string profile) { return GetProfileConfig(profile).CustomArguments; }
		public void SetCustomArguments(string profile, string value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.CustomArguments != value)
			{
				profileConfig.CustomArguments = value;
				profileConfig.BackupConfigChanged = DateTime.Now;
				CommitProfileConfig(profileConfig);
			}
		}

		public BackupFolder[] GetBackupFolders(string profile) { return GetProfileConfig(profile).BackupFolders; }
		public void SetBackupFolders(string profile, BackupFolder[] value)
		{
			var profileConfig = GetProfileConfig(profile);
			// Util.BackupFoldersChanged decides whether anything differs; the profile's monitor is
			// switched to the new folders only after the config is written.
			if (Util.BackupFoldersChanged(value, profileConfig.BackupFolders))
			{
				profileConfig.BackupFolders = value;
				profileConfig.BackupConfigChanged = DateTime.Now;
				CommitProfileConfig(profileConfig);
				fileSystemMonitors[profile].ChangeBackupFolders(value);
			}
		}

		public string[] GetLegacyBackupFolders(string profile) { return GetProfileConfig(profile).LegacyBackupFolders; }

		public string GetRestoreFolder(string profile) { return GetProfileConfig(profile).RestoreFolder; }
		public void SetRestoreFolder(string profile, string value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.RestoreFolder != value)
			{
				// RestoreFolder, RsyncVerbosity and BandwidthLimit don't stamp
				// BackupConfigChanged, so changing them leaves the status unaffected.
				profileConfig.RestoreFolder = value;
				CommitProfileConfig(profileConfig);
			}
		}

		public string GetFiltersFile(string profile) { return GetProfileConfig(profile).FiltersFile; }
		public void SetFiltersFile(string profile, string value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.FiltersFile != value)
			{
				profileConfig.FiltersFile = value;
				profileConfig.BackupConfigChanged = DateTime.Now;
				CommitProfileConfig(profileConfig);
			}
		}

		public string GetFileTypeFiltersFile(string profile) { return GetProfileConfig(profile).FileTypeFiltersFile; }
		public void SetFileTypeFiltersFile(string profile, string value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.FileTypeFiltersFile != value)
			{
				profileConfig.FileTypeFiltersFile = value;
				profileConfig.BackupConfigChanged = DateTime.Now;
				CommitProfileConfig(profileConfig);
			}
		}

		public int GetRsyncVerbosity(string profile) { return GetProfileConfig(profile).RsyncVerbosity; }
		public void SetRsyncVerbosity(string profile, int value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.RsyncVerbosity != value)
			{
				profileConfig.RsyncVerbosity = value;
				CommitProfileConfig(profileConfig);
			}
		}

		public int GetBandwidthLimit(string profile) { return GetProfileConfig(profile).BandwidthLimit; }
		public void SetBandwidthLimit(string profile, int value)
		{
			var profileConfig = GetProfileConfig(profile);
			if (profileConfig.BandwidthLimit != value)
			{
				profileConfig.BandwidthLimit = value;
				CommitProfileConfig(profileConfig);
			}
		}

		public NetworkMapping[] GetNetworkMappings(string profile) { return GetProfileConfig(profile).NetworkMappings; }

		public void SetNetworkMappings(string profile, NetworkMapping[] value)
		{
			var profileConfig = GetProfileConfig(profile);
			// Plain-text passwords are replaced by their encrypted form and cleared before saving.
			// Mappings with an empty password keep whatever EncryptedPassword they already carry.
			if (value != null)
			{
				for(int i = 0; i < value.Length; i++)
				{
					var item = value[i];
					if (!String.IsNullOrEmpty(item.Password))
					{
						item.EncryptedPassword = item.Password == null ? null : Util.EncryptString(item.Password);
						logger.Info("Network mapping password encrypted");
						item.Password = null;
					}
					value[i] = item;
				}
			}
			// Unlike the other setters, this always writes, even when nothing changed, and a null
			// array is stored as given.
			profileConfig.NetworkMappings = value;
			CommitProfileConfig(profileConfig);
		}


		public bool GetMonitorBackupFolders(string profile) { return GetProfileConfig(profile).MonitorBackupFolders; }
		public void SetMonitorBackupFolders(string profile, bool value)
		{
			var profileConfig = GetProfileConfig(profile);
			// Turning monitoring on or off takes effect immediately on the profile's existing
			// monitor.
			if (profileConfig.MonitorBackupFolders != value)
			{
				profileConfig.MonitorBackupFolders = value;
				CommitProfileConfig(profileConfig);
				if (value)
				{
					fileSystemMonitors[profile].Enable();
				}
				else
				{
					fileSystemMonitors[profile].Disable();
				}
			}
		}

		public bool DoesProfileExist(string profileName)
		{
			// Checks the list returned by ConfigManager, not the in-memory cache, so a profile
			// only read through GetProfileConfig does not count.
			return GetProfileNames().Contains(profileName);
		}

		#region Private Methods used to access configuration

		public List<string> GetProfileNames()
		{
			return ConfigManager.GetSavedProfiles();
		}


		private void CommitGlobalConfig()
		{
			ConfigManager.WriteGlobalConfig(globalConfig);
		}

		private void CommitProfileConfig(ProfileConfig pc)
		{
			// A profile not yet in the saved list gets its monitor before its first write, so
			// later monitor lookups by that name succeed.
			if (!DoesProfileExist(pc.Name))
			{
				fileSystemMonitors[pc.Name] = new FileSystemMonitor(pc.Name, pc.BackupFolders, StartBackup);
				if (pc.MonitorBackupFolders)
				{
					fileSystemMonitors[pc.Name].Enable();
				}
			}
			ConfigManager.WriteProfileConfig(pc);
		}

		private ProfileConfig GetProfileConfig(string profileName)
		{
			//Our service is always multi-threaded so we need to control access to the memory collection of profileConfigs
			ProfileConfig pc;
			lock (profileConfigs)
			{
				// The first request for a name loads it from ConfigManager and caches it. Later
				// calls return the same instance, which setters modify in place before committing.
				if (profileConfigs.ContainsKey(profileName))
				{
					//Read in memory version
					pc = profileConfigs[profileName];
				}
				else
				{
					//Read in from disk
					pc = ConfigManager.ReadProfileConfig(profileName);
					// Add it to the cache collection
					profileConfigs[profileName] = pc;
				}
			}
			return pc;
		}

		#endregion

		#endregion

		#region Security Configuration Methods

		public void GenerateKeys()
		{
			//Enter synchronized block to ensure nothing happens while we're calling this
			lock (lockObj)
			{
				//Task cannot be running if shutting down, or if key generation has already started
				if (shuttingDown) return;
				if (HasActiveProcess()) { logger.Error("Could not generate keys because something was already in progress"); return; }

				try
				{
					// The key is marked unuploaded and unvalidated before generation starts, so
					// GetStatus reports the key error until the chain completes.
					globalConfig.KeyValidated = false;
					globalConfig.KeyUploadDate = DateTime.MinValue;
					CommitGlobalConfig();

					activeProcess = new KeyGenerationProcess(globalConfig);
					activeProcess.Start();
					// On success, keyGeneration_ProcessCompleted continues with the upload.
					// Otherwise KeyUploadDate stays at MinValue, and the timer keeps attempting
					// the upload.
					activeProcess.ProcessCompleted += new EventHandler(keyGeneration_ProcessCompleted);
				}
				catch (Exception e)
				{
					logger.ErrorException("Error generating keys", e);
				}
			}
		}
		void keyGeneration_ProcessCompleted(object sender, EventArgs e)
		{
			// UploadPublicKey takes lockObj itself and sees the finished generation job as
			// inactive, because its status is Succeeded.
			if ((sender as CirroStoreProcess).Status == ProcessStatus.Succeeded)
			{
				UploadPublicKey();
			}
		}


		public void UploadPublicKey()
		{
			//Enter synchronized block to ensure nothing happens while we're calling this
			lock (lockObj)
			{
				//Task cannot be running if shutting down, or if key generation has already started
				if (shuttingDown) return;
				// When busy, the attempt is only logged; the timer tries again while KeyUploadDate
				// is still MinValue.
				if (HasActiveProcess()) { logger.Error("Could not upload public key to AlteTec because another process was running, will retry in 5 minutes"); return; }

				try
				{
					activeProcess = new KeyUploadProcess(globalConfig);
					activeProcess.Start();
					activeProcess.ProcessCompleted += new EventHandler(keyUpload_ProcessCompleted);
				}
				catch (Exception e)
				{
					logger.ErrorException("Error sending public key to AlteTec", e);
				}
			}
		}
		void keyUpload_ProcessCompleted(object sender, EventArgs e)
		{
			if ((sender as CirroStoreProcess).Status == ProcessStatus.Succeeded)
			{
				// The upload time set here stops the timer from uploading again; validation is
				// started immediately after.
				globalConfig.KeyUploadDate = DateTime.Now;
				CommitGlobalConfig();
				ValidatePublicKey();
			}
		}

		public string ImportKeys(string keysFileImportSource)
		{
			lock (lockObj)
			{
				if (shuttingDown) return "Cannot import keys - system is shutting down";
				if (HasActiveProcess())
				{
					logger.Error("Could not import public key because another process was running");
					return "Could not import public key because another process was running";
				}
				try
				{
					// The imported keys are parsed and saved, then upload and validation are reset
					// so the new public key goes through the same chain. Null signals success; any
					// other return is an error message for the caller.
					KeysFile importedFile = KeysFile.FromXml(keysFileImportSource);
					KeysFile.SaveCurrent(importedFile);
					//We need to resend and verify this new key
					globalConfig.KeyUploadDate = DateTime.MinValue;
					globalConfig.KeyValidated = false;
					CommitGlobalConfig();
					// Called while lockObj is already held; the reentrant lock lets
					// UploadPublicKey enter its own lock block.
					UploadPublicKey();
					return null;
				}
				catch (Exception e)
				{
					return "Error Importing Key: " + e.Message;
				}
			}
		}


		public string ExportKeys(string keysFileExportDestination)
		{
			lock (lockObj)
			{
				// Only a running job named exactly "Key Generation" blocks the export; other
				// running jobs do not.
				string activeProcessName = GetActiveProcessName();
				if (activeProcessName == "Key Generation") return "Cannot export key while system is still generating it";
				if (!KeysExist()) return "There are no existing keys to export";
				try
				{
					KeysFile keysToExport = KeysFile.LoadCurrent();
					KeysFile.ToXml(keysToExport, keysFileExportDestination);
					return null;
				}
				catch (Exception e)
				{
					return "Error Exporting Key: " + e.Message;
				}
			}
		}

		/// <summary>
		/// Runs on a timer thread every five minutes. Under lockObj it gives a running job 5000 ms
		/// to finish, then retries the first missing step: the upload if there is no upload date,
		/// otherwise validation if the key is not validated. A job that is still running makes that
		/// step log and return.
		/// </summary>
		void keyUploadAndValidationTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			lock (lockObj)
			{
				if (HasActiveProcess())
					activeProcess.WaitUntilFinished(5000);
				if (globalConfig.KeyUploadDate == DateTime.MinValue)
				{
					UploadPublicKey();
				}
				else if (!globalConfig.KeyValidated)
				{
					ValidatePublicKey();
				}
			}
		}

		public void ValidatePublicKey()
		{
			//Enter synchronized block to ensure nothing happens while we're calling this
			lock (lockObj)
			{
				//Task cannot be running if shutting down, or if key generation/validation has already started
				if (shuttingDown) return;
				if (HasActiveProcess()) { logger.Error("Could not validate public key to AlteTec because another process was running, will retry in 5 minutes"); return; }

				try
				{
					activeProcess = new KeyValidationProcess(globalConfig);
					activeProcess.Start();
					activeProcess.ProcessCompleted += new EventHandler(keyValidation_ProcessCompleted);
				}
				catch (Exception e)
				{
					logger.ErrorException("Error validating public key with AlteTec", e);
				}
			}
		}
		void keyValidation_ProcessCompleted(object sender, EventArgs e)
		{
			if ((sender as CirroStoreProcess).Status == ProcessStatus.Succeeded)
			{
				// Setting KeyValidated ends the timer's retries and clears the activation message
				// that GetStatus shows.
				globalConfig.KeyValidated = true;
				CommitGlobalConfig();
			}
		}

		public bool KeysExist()
		{
			// Relative paths resolve against the process's current directory, and both files must
			// exist.
			return File.Exists("config\\.ssh\\sshkey")
				&& File.Exists("config\\.ssh\\sshkey.pub");
		}

		public DateTime GetKeyUploadDate()
		{
			return globalConfig.KeyUploadDate;
		}

		public bool IsKeyValidated()
		{
			return globalConfig.KeyValidated;
		}

		#endregion

		#region Scheduling Access Methods

		/// <summary>
		/// Each schedule setter records the type and its parameters, writes the config, then
		/// registers the matching scheduled task. Parameters of the other schedule types stay in
		/// the config untouched.
		/// </summary>
		public void SetDailySchedule(string profile, int[] startHoursOfDay, int stopHourOfDay, bool includeWeekends)
		{
			var profileConfig = GetProfileConfig(profile);
			profileConfig.ScheduleType = ScheduleType.Daily;
			profileConfig.DailyScheduleHours = startHoursOfDay;
			profileConfig.DailyScheduleIncludeWeekends = includeWeekends;
			profileConfig.DailyScheduleStopHour = stopHourOfDay;
			CommitProfileConfig(profileConfig);
			SchedulingManager.SetDailyScheduledTask(profile, startHoursOfDay, stopHourOfDay, includeWeekends);
		}

		public void SetIdleSchedule(string profile, int minutesIdleBeforeBackup, int hoursBetweenBackups)
		{
			var profileConfig = GetProfileConfig(profile);
			profileConfig.ScheduleType = ScheduleType.WhenIdle;
			profileConfig.IdleScheduleHoursBetweenBackups = hoursBetweenBackups;
			profileConfig.IdleScheduleMinutesIdleBeforeBackup = minutesIdleBeforeBackup;
			CommitProfileConfig(profileConfig);
			SchedulingManager.SetIdleScheduledTask(profile, minutesIdleBeforeBackup, hoursBetweenBackups);
		}

		public void SetFrequentSchedule(string profile, int frequencyInMinutes)
		{
			var profileConfig = GetProfileConfig(profile);
			profileConfig.ScheduleType = ScheduleType.Frequently;
			profileConfig.FrequentScheduleFrequency = frequencyInMinutes;
			CommitProfileConfig(profileConfig);
			SchedulingManager.SetFrequentScheduledTask(profile, frequencyInMinutes);
		}


		public void SetNoSchedule(string profile)
		{
			var profileConfig = GetProfileConfig(profile);
			// Only the type changes, so the earlier daily, idle or frequent parameters remain
			// saved and are still returned by their getters.
			profileConfig.ScheduleType = ScheduleType.Disabled;
			CommitProfileConfig(profileConfig);
			SchedulingManager.RemoveScheduledTask(profile);
		}

		public ScheduleType GetScheduleType(string profile) { return GetProfileConfig(profile).ScheduleType; }

		public int[] GetDailyScheduleHours(string profile) { return GetProfileConfig(profile).DailyScheduleHours; }

		public int GetDailyScheduleStopHour(string profile) { return GetProfileConfig(profile).DailyScheduleStopHour; }

		public bool GetDailyScheduleIncludeWeekends(string profile) { return GetProfileConfig(profile).DailyScheduleIncludeWeekends; }

		public int GetIdleScheduleHoursBetweenBackups(string profile) { return GetProfileConfig(profile).IdleScheduleHoursBetweenBackups; }

		public int GetIdleScheduleMinutesIdleBeforeBackup(string profile) { return GetProfileConfig(profile).IdleScheduleMinutesIdleBeforeBackup; }

		public int GetFrequentScheduleFrequency(string profile) { return GetProfileConfig(profile).FrequentScheduleFrequency; }

		#endregion

		#region Task Scheduler Methods

		public void ReconstructScheduledTasks()
		{
			//Reinforce all of the tasks
			var profiles = GetProfileNames();
			foreach (string profileName in profiles)
			{
				ProfileConfig config = GetProfileConfig(profileName);
				// Re-registers each saved profile's task from its stored settings, so the
				// scheduler matches the config; a ScheduleType without a case here is left as it
				// is.
				switch (config.ScheduleType)
				{
					case ScheduleType.Daily:
						SchedulingManager.SetDailyScheduledTask(profileName, config.DailyScheduleHours, config.DailyScheduleStopHour, config.DailyScheduleIncludeWeekends);
						break;
					case ScheduleType.WhenIdle:
						SchedulingManager.SetIdleScheduledTask(profileName, config.IdleScheduleMinutesIdleBeforeBackup, config.IdleScheduleHoursBetweenBackups);
						break;
					case ScheduleType.Frequently:
						SchedulingManager.SetFrequentScheduledTask(profileName, config.FrequentScheduleFrequency);
						break;
					case ScheduleType.Disabled:
						SchedulingManager.RemoveScheduledTask(profileName);
						break;
				}
			}
		}

		#endregion

		#region History Methods

		public DateTime GetNextBackupTime(string profileName)
		{
			return SchedulingManager.GetNextScheduleTime(profileName);
		}


		public DateTime GetLastSuccessfulBackupTime(string profileName)
		{
			// History is matched by process name: "Backup" here, and "Seed" in
			// GetLastSuccessfulSeedTime.
			return HistoryManager.GetLastSuccessfulProcessTime("Backup", profileName);
		}

		public ProcessHistory GetLastBackupHistory(string profileName)
		{
			return HistoryManager.GetLastBackupHistory(profileName);
		}

		public ProcessHistory GetLastProcessHistory(string profileName)
		{
			return HistoryManager.GetLastProcessHistory(profileName);
		}

		public ProcessHistory[] GetFullProcessHistory(string profileName)
		{
			return HistoryManager.GetFullProcessHistory(profileName);
		}

		public DateTime GetLastSuccessfulSeedTime(string profileName)
		{
			return HistoryManager.GetLastSuccessfulProcessTime("Seed", profileName);
		}

		public DateTime GetBackupConfigChanged(string profileName)
		{
			return GetProfileConfig(profileName).BackupConfigChanged;
		}

		#endregion

		#region Misc Methods

		/// <summary>
		/// Tests a given networkmapping by attempting to send a simple text file to it
		/// </summary>
		/// <param name="mapping"></param>
		public string TestMapping(NetworkMapping mapping)
		{
			return NetworkShareManager.TestMapping(mapping);
		}

		/// <summary>
		/// Attempts to send a test email with the supplied configuration
		/// </summary>
		public string SendTestEmail(string server, int port, string username, string password)
		{
			// The supplied server settings are used for the test, and globalConfig is passed along
			// with them.
			return DiagnosticsManager.SendTestEmail(globalConfig, server, port, username, password);
		}
		#endregion
	}
}
