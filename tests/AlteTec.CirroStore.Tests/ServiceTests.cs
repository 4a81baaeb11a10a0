/*
 * Tests the backup service in two ways. In-process, a CirroStoreService runs inside a TempFolder
 * that is the current directory, so the relative config, key and log paths land there, and the
 * tests set up state by writing those files directly. Out of process, ServerCopy runs the server
 * under mono from a trimmed copy of the install folder, and the tests drive it through
 * ServiceInterface clients and the invoker executable, then poll the default profile's history
 * with WaitForHistory. ServerCopy keeps at most one child process: Start must come before Stop or
 * Kill, and Dispose kills whatever is still running before deleting the copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Client.RemoteService;
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using AlteTec.CirroStore.Service;
using Xunit;

namespace AlteTec.CirroStore.Tests
{
    /// <summary>
    /// The service's rules in process, in a temporary working folder; the server program, from a
    /// copy of the install folder, on the address every client uses (127.0.0.1:8732).
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Run through InstallFolder.Run with "/start &lt;profile&gt;" or "/stop"; an exit code of
        /// 0 is taken to mean the command was accepted.
        /// </summary>
        private const string Invoker = "AlteTec.CirroStore.BackupInvoker.exe";

        /// <summary>
        /// Each step changes one thing on disk or in settings, and the next assertion pins the
        /// message that results, so the steps only hold in this order.
        /// </summary>
        [Fact]
        public void GetStatusDescribesEachState()
        {
            using (new TempFolder())
            {
                Directory.CreateDirectory(Constants.LogArchivesPath);
                var service = new CirroStoreService();
                Assert.Equal("Idle: Welcome to CirroStore", Status(service));
                // A failed run nine days old, while no key files exist yet, still yields the key
                // message rather than one about the failure.
                RecordBackup(ProcessStatus.Failed, DateTime.Now.AddDays(-9));
                Assert.Equal("Error: Key is invalid, please regenerate (Advanced Actions)", Status(service));

                File.WriteAllText(Constants.PrivateKeyFile, "private");
                File.WriteAllText(Constants.PublicKeyFile, "public");
                // The key files are written first so the restarted service finds them along with a
                // config whose upload date is set but not yet validated.
                service = Restart(service, new GlobalConfig { KeyUploadDate = DateTime.Now });
                Assert.Equal("Error: Waiting for AlteTec to activate your account", Status(service));
                service = Restart(service, new GlobalConfig { KeyUploadDate = DateTime.Now, KeyValidated = true });
                Assert.Equal("Error: Backup has never completed", Status(service));
                // A success eight days old passes the seven-day limit and gives the age warning;
                // the one-hour-old run that follows clears it.
                RecordBackup(ProcessStatus.Succeeded, DateTime.Now.AddDays(-8));
                Assert.Equal("Warning: Backup data is older than 7 days", Status(service));
                RecordBackup(ProcessStatus.Succeeded, DateTime.Now.AddHours(-1));
                Assert.Equal("Warning: Automated Backups Disabled", Status(service));
                // Changing folders after the last success makes the one-hour-old run stale for
                // this config.
                service.SetBackupFolders("default", new[] { new BackupFolder { VolumeName = "/", FolderPath = "tmp" } });
                Assert.Equal("Error: Config changed since the last successful backup", Status(service));
                // Dated two seconds ahead, so this run counts as later than the folder change just
                // made and clears the config-changed error.
                RecordBackup(ProcessStatus.Succeeded, DateTime.Now.AddSeconds(2));
                service.SetDailySchedule("default", new[] { 20 }, 8, true);
                Assert.Equal("Idle: System OK", Status(service));
                service.Shutdown();
            }
        }

        [Fact]
        public void ImportKeysPutsTheExportedKeyPairBackInPlace()
        {
            using (var temp = new TempFolder())
            {
                // As in the install folder: the backslash names the code uses are links into config/.ssh.
                InstallFolder.Sh(temp.Path, "mkdir -p config/.ssh logs/archives && ssh-keygen -q -N '' -f config/.ssh/sshkey"
                    + " && ln -s config/.ssh/sshkey 'config\\.ssh\\sshkey' && ln -s config/.ssh/sshkey.pub 'config\\.ssh\\sshkey.pub'");
                // The originals are kept to compare against after the export, delete and import
                // round trip.
                string privateKey = File.ReadAllText("config/.ssh/sshkey"), publicKey = File.ReadAllText("config/.ssh/sshkey.pub");
                string keysFile = Path.Combine(temp.Path, "keys.xml");
                var service = new CirroStoreService();

                // A null return is taken as success for both export and import.
                Assert.Null(service.ExportKeys(keysFile));
                // Only the real files under config/.ssh are deleted, so the links still point at
                // the spots ImportKeys must refill.
                File.Delete("config/.ssh/sshkey");
                File.Delete("config/.ssh/sshkey.pub");
                Assert.Null(service.ImportKeys(keysFile));
                service.Shutdown();

                Assert.True(service.KeysExist());
                Assert.Equal(privateKey, File.ReadAllText("config/.ssh/sshkey"));
                Assert.Equal(publicKey, File.ReadAllText("config/.ssh/sshkey.pub"));
            }
        }

        [Fact]
        public void SettingsAndScheduleSurviveAServerRestart()
        {
            using (var server = new ServerCopy())
            {
                // Kept so the folders read back after the restart can be compared element by
                // element with what was sent.
                var folders = new[] { new BackupFolder { VolumeName = "/", FolderPath = server.Folder } };
                server.Start();
                using (var client = ServiceInterface.NewClient())
                {
                    client.SetUserName("tester");
                    client.SetEmailAddress("tester@example.org");
                    client.SetBackupFolders("default", folders);
                    client.SetFiltersFile("default", @"config\mine.flt");
                    client.SetFileTypeFiltersFile("default", @"config\mine_filetypes.flt");
                    client.SetDailySchedule("default", new[] { 20 }, 8, true);
                }
                // Stopping and starting the server means the second client can only see values the
                // server persisted.
                server.Stop();
                server.Start();
                using (var client = ServiceInterface.NewClient())
                {
                    Assert.Equal("tester", client.GetUserName());
                    Assert.Equal("tester@example.org", client.GetEmailAddress());
                    Assert.Equal(folders, client.GetBackupFolders("default"));
                    Assert.Equal(@"config\mine.flt", client.GetFiltersFile("default"));
                    Assert.Equal(@"config\mine_filetypes.flt", client.GetFileTypeFiltersFile("default"));
                    Assert.Equal(ScheduleType.Daily, client.GetScheduleType("default"));
                    Assert.Equal(new[] { 20 }, client.GetDailyScheduleHours("default"));
                    Assert.Equal(new[] { "default" }, client.GetProfileNames());
                    DateTime at20 = DateTime.Today.AddHours(20);
                    // Example: at 21:30 the next run is tomorrow at 20:00, and at 09:00 it is
                    // today at 20:00.
                    Assert.Equal(DateTime.Now < at20 ? at20 : at20.AddDays(1), client.GetNextBackupTime("default"));
                }
            }
        }

        [Fact]
        public void InvokerStartsAndStopsBackupsAndAKilledRunIsRecordedInterrupted()
        {
            using (var server = new ServerCopy())
            {
                string source = Path.Combine(server.Folder, "source");
                // The key pair's public half goes into the tester's authorized_keys under
                // provider, the root handed to the server through CIRROSTORE_PROVIDER_ROOT.
                InstallFolder.Sh(server.Folder, "mkdir -p source provider/tester/daily && echo hello > source/a.txt"
                    + " && ssh-keygen -q -N '' -f config/.ssh/sshkey && cp config/.ssh/sshkey.pub provider/tester/authorized_keys");
                server.Start();
                using (var client = ServiceInterface.NewClient())
                {
                    client.SetUserName("tester");
                    client.SetBackupFolders("default", new[] { new BackupFolder { VolumeName = "/", FolderPath = source } });
                }
                string output;
                Assert.Equal(0, InstallFolder.Run(Invoker, "/start default", out output));
                Assert.Equal(ProcessStatus.Succeeded, WaitForHistory(1));
                // Exactly one copy of a.txt anywhere under provider shows the first run
                // transferred the file.
                Assert.Single(Directory.GetFiles(Path.Combine(server.Folder, "provider"), "a.txt", SearchOption.AllDirectories));
                // A restart after a completed run records nothing more for it.
                server.Stop();
                server.Start();

                // A file that takes a minute at 100 KB/s makes a long backup.
                var big = new byte[6000000];
                // 6,000,000 bytes at a limit of 100 gives about 60 seconds, long enough to catch
                // the run busy. The fixed seed gives the same bytes on every run.
                new Random(1).NextBytes(big);
                File.WriteAllBytes(Path.Combine(source, "big.bin"), big);
                using (var client = ServiceInterface.NewClient())
                    client.SetBandwidthLimit("default", 100);
                Assert.Equal(0, InstallFolder.Run(Invoker, "/start default", out output));
                Thread.Sleep(2000);
                using (var client = ServiceInterface.NewClient())
                {
                    string description;
                    // Two seconds in, the long run should still be going, so the service reports
                    // Busy.
                    Assert.Equal(SystemStatus.Busy, client.GetStatus(out description));
                }
                // Stopping through the invoker ends the run and records it as the second entry,
                // Aborted.
                Assert.Equal(0, InstallFolder.Run(Invoker, "/stop", out output));
                Assert.Equal(ProcessStatus.Aborted, WaitForHistory(2));

                using (var client = ServiceInterface.NewClient())
                    client.StartBackup("default");
                Thread.Sleep(2000);
                // Kill uses SIGKILL on the whole process tree, so the run cannot record its own
                // end. The restarted server must find it and record it as the third entry,
                // Interrupted.
                server.Kill();
                server.Start();
                Assert.Equal(ProcessStatus.Interrupted, WaitForHistory(3));
                Assert.False(File.Exists(Path.Combine(server.Folder, "config", "Backup.v2.history")));
            }
        }

        private static string Status(CirroStoreService service)
        {
            string description;
            SystemStatus status = service.GetStatus(out description);
            // Gives strings such as "Idle: System OK", so one assertion checks both the state and
            // the text.
            return status + ": " + description;
        }

        /// <summary>A backup run of the default profile: its history line and its log.</summary>
        private static void RecordBackup(ProcessStatus status, DateTime date)
        {
            // Writes a history line and an empty log whose last write time is set to the run date,
            // so the file's timestamp agrees with the recorded run.
            HistoryManager.RecordProcessResult("Backup", "default", date, status);
            string log = Util.GetLogFile("Backup", "default", date);
            File.WriteAllText(log, "");
            File.SetLastWriteTime(log, date);
        }

        private static CirroStoreService Restart(CirroStoreService service, GlobalConfig global)
        {
            // The old service is shut down before the config is overwritten, and the new service
            // is built only after the config is written.
            service.Shutdown();
            ConfigManager.WriteGlobalConfig(global);
            return new CirroStoreService();
        }

        /// <summary>Waits for the default profile's history to hold count runs and gives the last one's status.</summary>
        private static ProcessStatus WaitForHistory(int count)
        {
            // At most 300 tries 200 ms apart, about a minute, then None. A fresh client each time
            // survives a server that is still restarting, and >= returns the last status even if
            // more runs were recorded.
            for (int i = 0; i < 300; i++)
            {
                using (var client = ServiceInterface.NewClient())
                {
                    var history = client.GetFullProcessHistory("default");
                    if (history.Length >= count)
                        return history.Last().Status;
                }
                Thread.Sleep(200);
            }
            return ProcessStatus.None;
        }

        /// <summary>
        /// The server (console mode) run from a copy of the install folder without its settings,
        /// history, logs, keys or stand-in provider data.
        /// </summary>
        internal sealed class ServerCopy : IDisposable
        {
            /// <summary>
            /// A GUID in "N" form, 32 hex digits with no hyphens, keeps each copy's folder unique.
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "cs-server-" + Guid.NewGuid().ToString("N"));
            private Process process;

            public ServerCopy()
            {
                // Copying "/." brings hidden entries such as config/.ssh along. Settings, history,
                // schedule, keys, logs and provider data are then removed so each server starts
                // empty.
                InstallFolder.Sh(Path.GetTempPath(), "cp -a '" + InstallFolder.Path + "/.' '" + Folder + "' && cd '" + Folder + "' && rm -rf provider logs"
                    + " config/*.config config/*.profile config/*.v2.history config/scheduled-tasks.xml config/.ssh/sshkey config/.ssh/sshkey.pub");
            }

            public void Start()
            {
                // Every client connects to one fixed address, so a server already answering there
                // would take the calls meant for this copy.
                Assert.False(InstallFolder.ServiceAnswers(), "another service answers on 127.0.0.1:8732");
                var psi = new ProcessStartInfo("mono", "AlteTec.CirroStore.Server.exe -console")
                {
                    WorkingDirectory = Folder,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                };
                psi.EnvironmentVariables["CIRROSTORE_PROVIDER_ROOT"] = Path.Combine(Folder, "provider");
                process = Process.Start(psi);
                // Reading the redirected output asynchronously keeps the pipe drained, so the
                // server does not block writing to it.
                process.BeginOutputReadLine();
                // Polls up to 100 times at 200 ms, about 20 seconds. If the service never answers,
                // this loop does not fail; the next client call does.
                for (int i = 0; i < 100 && !InstallFolder.ServiceAnswers(); i++)
                    Thread.Sleep(200);
            }

            /// <summary>Closes the server's standard input, which ends it.</summary>
            public void Stop()
            {
                // Closing standard input is the server's signal to end in console mode, and the
                // server gets 30 seconds to exit cleanly.
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(30000));
                process = null;
            }

            /// <summary>Kills the server and what it started.</summary>
            public void Kill()
            {
                // The shell function prints a process id and then recurses into each child found
                // by pgrep -P, so kill -9 reaches the server and every process below it.
                InstallFolder.Sh(Folder, "tree() { echo $1; for c in $(pgrep -P $1); do tree $c; done; }; kill -9 $(tree " + process.Id + ")");
                process.WaitForExit();
                process = null;
            }

            public void Dispose()
            {
                // A server that was started but never stopped or killed is killed here, before its
                // folder is removed.
                if (process != null)
                    Kill();
                InstallFolder.Sh(Path.GetTempPath(), "rm -rf '" + Folder + "'");
            }
        }
    }
}
