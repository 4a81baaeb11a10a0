using System;
using System.IO;
using System.Linq;
using System.Threading;
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using Xunit;

namespace AlteTec.CirroStore.Tests
{
    public class DataTests
    {
        [Fact]
        public void ProfileWrittenAndReadBackKeepsItsValuesAndNoPlainPassword()
        {
            using (new TempFolder())
            {
                var profile = ConfigManager.ReadProfileConfig("default");
                Assert.Equal(Constants.DefaultFiltersFile, profile.FiltersFile);
                profile.BackupFolders = new[] { new BackupFolder { VolumeName = "/", FolderPath = "srv/data" } };
                profile.NetworkMappings = new[] { new NetworkMapping { LocalDrive = @"Z:\", NetworkPath = @"\\nas\share", Username = "bob", EncryptedPassword = Util.EncryptString("s3cret") } };
                profile.ScheduleType = ScheduleType.Daily;
                profile.DailyScheduleHours = new[] { 20, 22 };
                profile.BandwidthLimit = 128;
                ConfigManager.WriteProfileConfig(profile);

                var read = ConfigManager.ReadProfileConfig("default");
                Assert.Equal("srv/data", read.BackupFolders.Single().FolderPath);
                Assert.Equal("s3cret", Util.DecryptString(read.NetworkMappings.Single().EncryptedPassword));
                Assert.Equal(new[] { 20, 22 }, read.DailyScheduleHours);
                Assert.Equal(ScheduleType.Daily, read.ScheduleType);
                Assert.Equal(128, read.BandwidthLimit);
                Assert.DoesNotContain("s3cret", File.ReadAllText(Path.Combine("config", "default.profile")));
                Assert.Equal(new[] { "default" }, ConfigManager.GetSavedProfiles());
            }
        }

        [Fact]
        public void HistoryGivesLastSuccessLastBackupAndFullHistory()
        {
            using (new TempFolder())
            {
                var first = new DateTime(2026, 12, 1, 20, 0, 0);
                var second = first.AddDays(1);
                HistoryManager.RecordProcessResult("Backup", "default", first, ProcessStatus.Succeeded);
                HistoryManager.RecordProcessResult("Backup", "default", second, ProcessStatus.Failed);

                Assert.Equal(first, HistoryManager.GetLastSuccessfulProcessTime("Backup", "default"));
                Assert.Equal(ProcessStatus.Failed, HistoryManager.GetLastBackupHistory("default").Status);
                Assert.Equal(second, HistoryManager.GetLastProcessHistory("default").Date);
                Assert.Equal(new[] { ProcessStatus.Succeeded, ProcessStatus.Failed }, HistoryManager.GetFullProcessHistory("default").Select(h => h.Status).ToArray());
                Assert.Equal(ProcessStatus.None, HistoryManager.GetLastBackupHistory("other").Status);
            }
        }

        [Fact]
        public void FileSystemMonitorStartsABackupAfterAChangeButNotForAnExcludedPath()
        {
            using (var temp = new TempFolder())
            {
                string watched = Path.Combine(temp.Path, "watched"), excluded = Path.Combine(temp.Path, "other");
                Directory.CreateDirectory(watched);
                Directory.CreateDirectory(excluded);
                string started = null, startedForExcluded = null;
                var monitor = new FileSystemMonitor("default", new[] { new BackupFolder { VolumeName = "/", FolderPath = watched.TrimStart('/') } }, p => started = p);
                var excludedMonitor = new FileSystemMonitor("other", new[] { new BackupFolder { VolumeName = "/", FolderPath = excluded.TrimStart('/') } }, p => startedForExcluded = p);
                monitor.Enable();
                excludedMonitor.Enable();

                File.WriteAllText(Path.Combine(watched, "a.txt"), "a");
                File.WriteAllText(Path.Combine(excluded, "a.temp"), "a");
                for (int i = 0; i < 45 && started == null; i++)
                    Thread.Sleep(1000);
                monitor.Disable();
                excludedMonitor.Disable();

                Assert.Equal("default", started);
                Assert.Null(startedForExcluded);
            }
        }

        [Fact]
        public void LogFileNameSplitsBackIntoProcessProfileAndDate()
        {
            var date = new DateTime(2026, 12, 13, 9, 5, 7);
            string[] parts = Path.GetFileName(Util.GetLogFile("Key Upload", "default", date)).Split('.');
            Assert.Equal(new[] { "Key Upload", "default", "2026-12-13T09-05-07" }, parts.Take(3));
            Assert.Equal(Constants.LogArchivesPath, Path.GetDirectoryName(Util.GetLogFile("Backup", "default", date)));
        }

        [Fact]
        public void CygwinConversionRewritesDrivePathsAndBackslashesOnly()
        {
            Assert.Equal(@"--rsh=""cygwin/bin/ssh.exe -i config/.ssh/sshkey"" ""/cygdrive/c/./Users/x"" ""u@backup.provider.example:/etc/passwd""",
                Util.ConvertWindowsPathsToCygwinPaths(@"--rsh=""cygwin\bin\ssh.exe -i config\.ssh\sshkey"" ""C:\./Users\x"" ""u@backup.provider.example:/etc/passwd"""));
        }
    }
}
