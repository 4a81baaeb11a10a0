/*
 * Base for a profile job that runs in three stages. Start runs preparation on the caller's thread,
 * then a new thread runs the processing step, and cleanup follows in either case. Status goes from
 * Initialised to Preparing. It stays Preparing while the work runs and ends as Succeeded, Failed
 * or Aborted. Cleanup removes the per-run log targets, records history and diagnostics, and raises
 * ProcessCompleted. External commands run one at a time in RunExternalCommand, which holds
 * abortLock except while waiting, so Abort can kill the running process tree in between. Restart
 * aborts, waits, re-initialises and starts again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using NLog;

using NLog.Config;

using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using NLog.Targets;
using NLog.Layouts;

namespace AlteTec.CirroStore.Backup
{
    public abstract class CirroStoreProcess
    {
        #region Properties
        /// <summary>
        /// A static logger shared by every instance. The rules added in ConfigureLoggers match
        /// every logger name, so anything logged while they exist also reaches this run's files.
        /// </summary>
        protected static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null until the first Start gets past preparation. IsActive and WaitUntilFinished both
        /// depend on it.
        /// </summary>
        private Thread mainThread;

        protected ProfileConfig Profile { get; private set; }
        protected GlobalConfig Global { get; private set; }
        protected DateTime TimeStamp { get; private set; }
        /// <summary>
        /// The most recently started external process. It is kept after exit so its ExitCode can be
        /// read, and Abort kills its process tree.
        /// </summary>
        private Process activeProcess;
        /// <summary>
        /// Set by Abort and cleared only by Initialise. RunExternalCommand and RunProcess both read
        /// it.
        /// </summary>
        private Boolean aborting;
        /// <summary>
        /// Guards aborting, the Status change in Abort, and the replacement of activeProcess.
        /// </summary>
        private object abortLock;

        public ProcessStatus Status { get; private set; }

        private LoggingRule activeRule;
        private LoggingRule profileRule;

        /// <summary>
        /// Returns "Global" when there is no profile.
        /// </summary>
        public string ProfileName
        {
            get
            {
                if (this.Profile == null)
                    return "Global";
                else
                    return this.Profile.Name;
            }
        }


        /// <summary>
        /// Cleared at the start of each external command, so it only holds the output of the latest
        /// command. Lines from both stdout and stderr are appended in the order they arrive, under a
        /// lock on the builder, as the two streams are read on separate threads.
        /// </summary>
        protected StringBuilder externalCommandResponseBuilder;

        public event EventHandler ProcessCompleted;
        #endregion

        #region Constructor
        /// <summary>
        /// abortLock is created before the virtual Initialise call. Derived overrides run inside
        /// this constructor, before the derived constructor's body has set its own fields.
        /// </summary>
        public CirroStoreProcess(ProfileConfig profile, GlobalConfig global)
        {
            this.Profile = profile;
            this.Global = global;
            this.abortLock = new object();
            this.Initialise();
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Restart calls this too. The fresh TimeStamp gives each run its own log file name and
        /// history entry.
        /// </summary>
        protected virtual void Initialise()
        {
            this.TimeStamp = DateTime.Now;
            this.aborting = false;
            this.Status = ProcessStatus.Initialised;
            this.activeProcess = null;
            this.externalCommandResponseBuilder = new StringBuilder();
        }

        /// <summary>
        /// A per-profile file target is added only when there is a profile. The active.txt target
        /// is always added, and because it deletes its old file on startup, it holds only this
        /// run's messages. ReconfigExistingLoggers makes loggers that already exist, including the
        /// static one, use the new rules.
        /// </summary>
        private void ConfigureLoggers()
        {
            if (this.Profile != null)
            {
                var fileTarget = new NLog.Targets.FileTarget()
                {
                    FileName = Util.GetLogFile(this.ProcessName, this.Profile.Name, this.TimeStamp),
                    KeepFileOpen = false,
                    ConcurrentWrites = true,
                    Name = this.Profile.Name + this.ProcessName + "FileLogger",
                    DeleteOldFileOnStartup = false,
                    Layout = new NLog.Layouts.SimpleLayout("${longdate} | ${message} ${exception:format=message}")
                };
                LogManager.Configuration.AddTarget(fileTarget.Name, fileTarget);
                this.profileRule = new NLog.Config.LoggingRule("*", LogLevel.Info, fileTarget);
                LogManager.Configuration.LoggingRules.Add(this.profileRule);
            }

            var activeTarget = new NLog.Targets.FileTarget()
            {
                FileName = Path.Combine("logs", "active.txt"),
                KeepFileOpen = false,
                ConcurrentWrites = true,
                Name = "Active File Logger",
                DeleteOldFileOnStartup = true,
                Layout = new NLog.Layouts.SimpleLayout("${message} ${exception:format=message}")
            };
            LogManager.Configuration.AddTarget(activeTarget.Name, activeTarget);
            this.activeRule = new NLog.Config.LoggingRule("*", LogLevel.Info, activeTarget);
            LogManager.Configuration.LoggingRules.Add(this.activeRule);

            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// The target names are rebuilt, so they must match the names used in ConfigureLoggers. Any
        /// error is only logged, so cleanup still records history afterwards.
        /// </summary>
        private void RemoveLoggers()
        {
            try
            {
                if (this.Profile != null)
                {
                    String fileTargetName = this.Profile.Name + this.ProcessName + "FileLogger";
                    LogManager.Configuration.RemoveTarget(fileTargetName);
                    LogManager.Configuration.LoggingRules.Remove(this.profileRule);
                }

                String activeTargetName = "Active File Logger";
                LogManager.Configuration.RemoveTarget(activeTargetName);
                LogManager.Configuration.LoggingRules.Remove(this.activeRule);

                LogManager.ReconfigExistingLoggers();
            }
            catch (Exception e)
            {
                logger.ErrorException("Unexpected error removing special loggers", e);
            }
        }
        #endregion

        #region Process Control
        public void Start()
        {
            // Each instance runs at most once. Restart calls Initialise to return the status to
            // Initialised before calling Start again. The check comes before the loggers are
            // configured, so a rejected second Start adds no targets.
            if (this.Status != ProcessStatus.Initialised)
                throw new Exception(this.ProcessName + " Process has already started and cannot be started again");

            // Loggers are added before preparation, so preparation errors reach the run's log
            // files.
            this.ConfigureLoggers();

            logger.Info("START " + this.ProcessName);
            this.Status = ProcessStatus.Preparing;

            // Runs on the caller's thread and rethrows on failure. The caller then sees the
            // exception, cleanup has already run, and no thread is started.
            this.RunPreparations();

            // A new Thread is a foreground thread by default, so it keeps the application alive
            // until cleanup finishes.
            this.mainThread = new Thread(new ThreadStart(this.RunProcess));
            this.mainThread.Start();
        }

        private void RunPreparations()
        {
            // Paired with AllowSleep in RunCleanup, which runs on both the failure path and the
            // normal path.
            if (this.Global.PreventSleepDuringProcesses)
                Util.PreventSleep();

            try
            {
                this.DoPreparations();
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error Starting " + this.ProcessName, ex);
                this.Status = ProcessStatus.Failed;
                // Cleanup records history and raises ProcessCompleted before the exception reaches
                // the caller of Start.
                this.RunCleanup();
                throw;
            }
        }

        /// <summary>
        /// Runs on mainThread. Cleanup always follows, whatever DoProcess does.
        /// </summary>
        private void RunProcess()
        {
            try
            {
                this.DoProcess();

                this.Status = ProcessStatus.Succeeded;
            }
            catch (Exception ex)
            {
                // Any exception thrown after Abort is reported as Aborted rather than Failed,
                // including the exception raised when a killed command returns false.
                if (this.aborting)
                {
                    this.Status = ProcessStatus.Aborted;
                    logger.Warn(this.ProcessName + " Process was Aborted");
                }
                else
                {
                    this.Status = ProcessStatus.Failed;
                    logger.ErrorException("Error Running " + this.ProcessName, ex);
                }
            }
            finally
            {
                RunCleanup();
            }
        }

        /// <summary>
        /// The finally block below runs even if DoCleanup throws. An error during cleanup turns an
        /// otherwise Succeeded status into Failed before history is recorded.
        /// </summary>
        private void RunCleanup()
        {
            try
            {
                this.DoCleanup();
            }
            catch (Exception ex)
            {
                this.Status = ProcessStatus.Failed;
                logger.ErrorException("Error Cleaning Up " + this.ProcessName, ex);
            }
            finally
            {
                // FINISH is logged before RemoveLoggers, so it still reaches the per-run files.
                logger.Info("FINISH");
                this.RemoveLoggers();

                // History and diagnostics are only recorded for a profile run, and both receive
                // the final status.
                if (this.Profile != null)
                {
                    if (this.Global.AutoSendDiagnostics)
                        DiagnosticsManager.SendDiagnosticInfo(this.ProcessName, this.Profile, this.Global, this.TimeStamp, this.Status);

                    HistoryManager.RecordProcessResult(this.ProcessName, this.Profile.Name, this.TimeStamp, this.Status);
                }

                if (Global.PreventSleepDuringProcesses)
                    Util.AllowSleep();

                // The event is raised on the worker thread, or on the caller's thread when
                // preparation failed.
                if (ProcessCompleted != null)
                    ProcessCompleted(this, new EventArgs());
            }
        }
        #endregion

        #region Abstract Methods
        public abstract string ProcessName { get; }
        protected abstract void DoPreparations();
        protected abstract void DoProcess();
        protected abstract void DoCleanup();
        #endregion

        #region Abort Methods
        /// <summary>
        /// The lock is only free while RunExternalCommand waits for a process or sleeps between
        /// retries, so a kill happens between those waits. After the kill, WaitForExit returns and
        /// the command is not retried because aborting is set.
        /// </summary>
        public void Abort(String reason)
        {
            logger.Error("Aborting " + this.ProcessName + " Process for reason: " + reason);
            lock (abortLock)
            {
                this.aborting = true;
                switch (this.Status)
                {
                    case ProcessStatus.Initialised:
                    case ProcessStatus.Succeeded:
                    case ProcessStatus.Failed:
                    case ProcessStatus.Aborted:
                        logger.Warn(this.ProcessName + " Process is not running and cannot be aborted");
                        break;

                    // Status stays Preparing for the whole run, so this case covers aborting while
                    // DoProcess is running.
                    case ProcessStatus.Preparing:
                    case ProcessStatus.Aborting:
                        if (this.activeProcess != null)
                            Util.KillProcessTree(this.activeProcess);
                        // Only a running process becomes Aborting; a later RunProcess outcome
                        // overwrites it.
                        this.Status = ProcessStatus.Aborting;
                        break;

                    // Reached only by a ProcessStatus value that none of the cases above list.
                    default:
                        logger.Fatal("System Error: Unknown Status Detected during Abortion");
                        throw new Exception("System Error: Unknown Status Detected during Abortion");
                }
            }
        }
        #endregion  

        #region Restart
        /// <summary>
        /// Waits at most 30 s for the old run. If that run is still alive, it is left to finish and
        /// no second run starts on the same state.
        /// </summary>
        public void Restart()
        {
            // Restart from Succeeded or Failed skips the abort, because the thread is no longer
            // alive.
            logger.Info("Restarting " + this.ProcessName + " Process");
            if (this.IsActive)
            {
                this.Abort("Process is being restarted");
                this.WaitUntilFinished(30000);

                if (this.IsActive)
                {
                    logger.Warn("Timed out waiting for " + this.ProcessName + " process to finish");
                    return;
                }
            }

            // Initialise returns the status to Initialised, so the check at the start of Start
            // passes.
            this.Initialise();
            this.Start();
        }
        #endregion

        #region Wait For Finished Methods
        /// <summary>
        /// False before the first Start, and also during preparation on the first run, because the
        /// thread is created only afterwards.
        /// </summary>
        public Boolean IsActive
        {
            get
            {
                return mainThread != null && mainThread.IsAlive;
            }
        }

        /// <summary>
        /// Returns at once when the process was never started. The Join result is discarded, so
        /// callers check IsActive afterwards, as Restart does.
        /// </summary>
        public void WaitUntilFinished(int timeout = 30000)
        {
            if (this.mainThread != null)
                this.mainThread.Join(timeout);
        }
        #endregion

        #region External Command Methods
        /// <summary>
        /// A null Data marks the end of the stream and is skipped. Standard output lines are logged
        /// at Info, and standard error lines at Error in the handler below.
        /// </summary>
        private void OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                logger.Info(e.Data);
                lock (this.externalCommandResponseBuilder)
                    this.externalCommandResponseBuilder.AppendLine(e.Data);
            }
        }

        private void ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                logger.Error(e.Data);
                lock (this.externalCommandResponseBuilder)
                    this.externalCommandResponseBuilder.AppendLine(e.Data);
            }
        }

        /// <summary>
        /// Returns true only when the last attempt exits with code 0. It returns false when
        /// aborting before the start unless force is set, after all attempts fail, or on any
        /// exception, such as Process.Start failing for a missing executable. For example, with
        /// maxAttempts 3, an attempt that fails and then one that succeeds gives true.
        /// </summary>
        protected bool RunExternalCommand(String commandName, String exe, String args, bool force = false, int maxAttempts = 1, StringDictionary environment = null)
        {
            try
            {
                // Cleared before the abort check, so a refused command also leaves the builder
                // empty.
                this.externalCommandResponseBuilder.Clear();

                lock (this.abortLock)
                {
                    // Bail out if the process is aborting unless we have forced this command to run
                    if (this.aborting && !force)
                        return false;

                    int attemptCount = 0;
                    do
                    {
                        attemptCount++;
                        logger.Info(this.ProcessName + " Running External Command: " + commandName);
                        ProcessStartInfo psi = new ProcessStartInfo
                        {
                            FileName = exe,
                            Arguments = args,
                            CreateNoWindow = true,
                            RedirectStandardError = true,
                            RedirectStandardOutput = true,
                            UseShellExecute = false,
                            ErrorDialog = false
                        };

                        // These entries are added on top of the variables that ProcessStartInfo
                        // copies from the current process.
                        if (environment != null)
                        {
                            foreach (String key in environment.Keys)
                            {
                                psi.EnvironmentVariables[key] = environment[key];
                            }
                        }

                        logger.Info(commandName + ": Executing command line: " + psi.FileName + " " + psi.Arguments);

                        // The previous command's or attempt's process has exited; it is released
                        // before the next one takes its place.
                        if (this.activeProcess != null)
                            this.activeProcess.Dispose();
                        this.activeProcess = new Process();
                        this.activeProcess.StartInfo = psi;
                        this.activeProcess.OutputDataReceived += OutputDataReceived;
                        this.activeProcess.ErrorDataReceived += ErrorDataReceived;

                        this.activeProcess.Start();
                        // Output is read asynchronously, so a process that fills its pipes cannot
                        // block the wait.
                        this.activeProcess.BeginOutputReadLine();
                        this.activeProcess.BeginErrorReadLine();

                        // The lock taken by the lock statement is released only for the wait, so
                        // Abort can enter. It must be re-entered before the loop goes on, because
                        // leaving the lock statement calls Monitor.Exit, which throws when the
                        // lock is not held.
                        Monitor.Exit(abortLock);
                        this.activeProcess.WaitForExit();
                        Monitor.Enter(abortLock);

                        // An exit caused by Abort's kill skips the retry, and the loop condition
                        // then ends the loop.
                        if (this.activeProcess.ExitCode != 0 && !this.aborting)
                        {
                            logger.Warn(commandName + " terminated with an error on attempt {0} of {1}", attemptCount, maxAttempts);
                            if (attemptCount < maxAttempts)
                            {
                                // Only the "Rsync" command name gets a 10-minute back-off between
                                // attempts, as 600 one-second sleeps. Other commands retry
                                // immediately. The lock is released while sleeping so Abort can
                                // enter, and an abort ends the sleep.
                                if (commandName.Equals("Rsync"))
                                {
                                    logger.Warn(commandName + " sleeping {0} minutes before retry", 10);
                                    int sleepCount = 10 * 60;
                                    Monitor.Exit(abortLock);
                                    while (--sleepCount >= 0 && !this.aborting)
                                        Thread.Sleep(1000);
                                    Monitor.Enter(abortLock);
                                }
                                logger.Warn(commandName + " Retrying...");
                            }
                        }
                    } while (this.activeProcess.ExitCode != 0 && attemptCount < maxAttempts && !this.aborting);
                }

                // Give Threads a chance to flush
                Thread.Sleep(100);

                // The result depends only on the last attempt. With maxAttempts 1, a single
                // non-zero exit gives false at once.
                if (this.activeProcess.ExitCode == 0)
                {
                    logger.Info(commandName + ": Completed with no errors");
                    return true;
                }
                else
                {
                    logger.Error(commandName + ": Failed with exit code: " + this.activeProcess.ExitCode);
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorException(commandName + ": Failed with error", ex);
                return false;
            }
        }
        #endregion
    }
}
