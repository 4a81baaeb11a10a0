using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlteTec.CirroStore.Backup;
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using Xunit;

namespace AlteTec.CirroStore.Tests
{
    /// <summary>
    /// A copy of the install folder with its own stand-in provider (user "tester") and a key pair
    /// made by KeyGenerationProcess; the processes run with the copy as working folder.
    /// </summary>
    public sealed class BackupFixture : IDisposable
    {
        public const string User = "tester";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "cs-backup-" + Guid.NewGuid().ToString("N"));
        public string Install { get { return Path.Combine(Root, "install"); } }
        public string Provider { get { return Path.Combine(Install, "provider"); } }
        public readonly GlobalConfig Global = new GlobalConfig { UserName = User };

        public BackupFixture()
        {
            Directory.CreateDirectory(Root);
            Sh("cp -a \"" + InstallFolder.Path + "\" install && rm -rf install/provider install/logs install/config/*.v2.history");
            Environment.SetEnvironmentVariable("CIRROSTORE_PROVIDER_ROOT", Provider);
            Directory.CreateDirectory(Path.Combine(Provider, User, "daily"));
            Assert.Equal(ProcessStatus.Succeeded, Run(new KeyGenerationProcess(Global)));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CIRROSTORE_PROVIDER_ROOT", null);
            Sh("rm -rf \"" + Root + "\"");
        }

        public void Sh(string command)
        {
            InstallFolder.Sh(Root, command);
        }

        /// <summary>Runs f with the install folder copy as working folder.</summary>
        public T In<T>(Func<T> f)
        {
            string previous = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Install);
            try { return f(); }
            finally { Directory.SetCurrentDirectory(previous); }
        }

        public ProcessStatus Run(CirroStoreProcess process, Action whileRunning = null)
        {
            return In(() =>
            {
                process.Start();
                if (whileRunning != null)
                    whileRunning();
                process.WaitUntilFinished(60000);
                return process.Status;
            });
        }

        /// <summary>Registers the current public key, or the given key line, for the user.</summary>
        public void RegisterKey(string line = null)
        {
            File.WriteAllText(Server("..", "authorized_keys"), line ?? File.ReadAllText(Path.Combine(Install, "config", ".ssh", "sshkey.pub")));
        }

        /// <summary>A path in the user's daily tree on the stand-in server.</summary>
        public string Server(params string[] parts)
        {
            return Path.GetFullPath(Path.Combine(new[] { Provider, User, "daily" }.Concat(parts).ToArray()));
        }

        public string MakeFolder(string name, params string[] files)
        {
            string folder = Path.Combine(Root, name);
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                File.WriteAllText(Path.Combine(folder, file), file);
            }
            Directory.CreateDirectory(folder);
            return folder;
        }

        public ProfileConfig Profile(string name, params string[] folders)
        {
            return new ProfileConfig { Name = name, BackupFolders = folders.Select(f => new BackupFolder { VolumeName = "/", FolderPath = f.TrimStart('/') }).ToArray() };
        }
    }

    public class BackupTests : IClassFixture<BackupFixture>
    {
        private const string OtherKey = "ssh-ed25519 AAAAC3NzaC1lZDI1NTE5AAAAIBmQ0VJ4fMCwNqO5qKcJ6eoGY0o2RPHnbfUtvnjb3GCd other";
        private readonly BackupFixture f;

        public BackupTests(BackupFixture fixture)
        {
            f = fixture;
            f.RegisterKey();
        }

        [Fact]
        public void BackupCopiesTheAvailableFolderWithScriptsAndDeletesOnTheNextRun()
        {
            string source = f.MakeFolder("backup", "a.txt", "sub/b c.txt");
            var profile = f.Profile("backup", source, source + "-missing");
            profile.PreScriptFile = "pre.sh";
            profile.PostScriptFile = "post.sh";
            f.Sh("cd install/config/scripts && printf '#!/bin/sh\\ntouch pre.ran\\n' > pre.sh && printf '#!/bin/sh\\ntouch post.ran\\n' > post.sh && chmod +x pre.sh post.sh");

            Assert.Equal(ProcessStatus.Succeeded, f.Run(new BackupProcess(profile, f.Global)));
            Assert.True(File.Exists(f.Server("Local Disk", source.TrimStart('/'), "sub", "b c.txt")));
            Assert.True(File.Exists(Path.Combine(f.Install, "pre.ran")) && File.Exists(Path.Combine(f.Install, "post.ran")));
            Assert.Equal(ProcessStatus.Succeeded, f.In(() => HistoryManager.GetLastBackupHistory("backup").Status));

            File.Delete(Path.Combine(source, "a.txt"));
            Assert.Equal(ProcessStatus.Succeeded, f.Run(new BackupProcess(profile, f.Global)));
            Assert.False(File.Exists(f.Server("Local Disk", source.TrimStart('/'), "a.txt")));

            // A missing script fails the start, and the history says so.
            profile.PreScriptFile = "missing.sh";
            Assert.ThrowsAny<Exception>(() => f.Run(new BackupProcess(profile, f.Global)));
            Assert.Equal(ProcessStatus.Failed, f.In(() => HistoryManager.GetLastProcessHistory("backup").Status));
        }

        [Fact]
        public void SeedWritesTheTreeIntoALocalFolder()
        {
            string source = f.MakeFolder("seed-source", "s.txt"), seed = f.MakeFolder("seed");
            Assert.Equal(ProcessStatus.Succeeded, f.Run(new SeedProcess(f.Profile("seed", source), f.Global, seed)));
            Assert.True(File.Exists(Path.Combine(seed, "Local Disk", source.TrimStart('/'), "s.txt")));
        }

        [Fact]
        public void ListingsShowTheServerLeavingOutHiddenTopLevelNames()
        {
            Directory.CreateDirectory(f.Server("Disk A", "dir", ".config"));
            Directory.CreateDirectory(f.Server(".hidden"));
            File.WriteAllText(f.Server("Disk A", "dir", "big file.bin"), new string('x', 12345));

            var top = new ListTopLevelFoldersProcess(f.Global);
            Assert.Equal(ProcessStatus.Succeeded, f.Run(top));
            Assert.Contains("Disk A", top.TopLevelFolders);
            Assert.DoesNotContain(".hidden", top.TopLevelFolders);

            var listing = new DirectoryListingProcess(f.Global, "/Disk A/dir");
            Assert.Equal(ProcessStatus.Succeeded, f.Run(listing));
            Assert.Equal(new[] { ".config", "big file.bin" }, listing.Listing.Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            Assert.Equal(12345, listing.Listing.Single(i => !i.IsDirectory).Size);
        }

        [Fact]
        public void RenameAndDeleteATopLevelFolderWithASpaceAndAQuote()
        {
            Directory.CreateDirectory(f.Server("Old disk", "x"));
            Assert.Equal(ProcessStatus.Succeeded, f.Run(new RenameTopLevelFolderProcess(f.Global, "Old disk", "Bob's disk")));
            Assert.True(Directory.Exists(f.Server("Bob's disk", "x")));
            Assert.False(Directory.Exists(f.Server("Old disk")));

            Assert.Equal(ProcessStatus.Succeeded, f.Run(new DeleteTopLevelFolderProcess(f.Global, "Bob's disk")));
            Assert.False(Directory.Exists(f.Server("Bob's disk")));
        }

        [Fact]
        public void RestoreBringsSelectedFilesBackAndFailsWithAnUnregisteredKey()
        {
            Directory.CreateDirectory(f.Server("Disk R", "srv", "a"));
            File.WriteAllText(f.Server("Disk R", "srv", "a", "f.txt"), "f");
            File.WriteAllText(f.Server("Disk R", "srv", "a", "g.txt"), "g");
            var profile = f.Profile("restore");
            profile.RestoreFolder = f.MakeFolder("restore");

            Assert.Equal(ProcessStatus.Succeeded, f.Run(new RestoreProcess(profile, f.Global, "/Disk R/srv/a", new[] { "f.txt" })));
            Assert.Equal(new[] { "f.txt" }, Directory.GetFiles(Path.Combine(profile.RestoreFolder, "Disk R", "srv", "a")).Select(Path.GetFileName).ToArray());

            f.RegisterKey(OtherKey);
            Assert.Equal(ProcessStatus.Failed, f.Run(new RestoreProcess(profile, f.Global, "/Disk R/srv/a", new[] { "g.txt" })));
            Assert.Equal(ProcessStatus.Failed, f.In(() => HistoryManager.GetLastProcessHistory("restore").Status));
        }

        [Fact]
        public void KeyGenerationReplacesTheKeyThatBothSpellingsRead()
        {
            string before = f.In(() => File.ReadAllText(@"config\.ssh\sshkey.pub"));
            Assert.Equal(ProcessStatus.Succeeded, f.Run(new KeyGenerationProcess(f.Global)));
            f.In(() =>
            {
                Assert.True(File.Exists(@"config\.ssh\sshkey"));
                Assert.NotEqual(before, File.ReadAllText(@"config\.ssh\sshkey.pub"));
                Assert.Equal(File.ReadAllText("config/.ssh/sshkey.pub"), File.ReadAllText(@"config\.ssh\sshkey.pub"));
                return 0;
            });
        }

        [Theory]
        [InlineData(true, ProcessStatus.Succeeded)]
        [InlineData(false, ProcessStatus.Failed)]
        public void KeyValidationSucceedsOnlyWithARegisteredKey(bool registered, ProcessStatus expected)
        {
            if (!registered)
                f.RegisterKey(OtherKey);
            Assert.Equal(expected, f.Run(new KeyValidationProcess(f.Global)));
        }

        [Fact]
        public void AbortEndsALongRsync()
        {
            string source = f.MakeFolder("abort");
            var data = new byte[5000000];
            new Random().NextBytes(data);
            File.WriteAllBytes(Path.Combine(source, "big.bin"), data);
            var profile = f.Profile("abort", source);
            profile.BandwidthLimit = 100;
            var backup = new BackupProcess(profile, f.Global);

            var watch = Stopwatch.StartNew();
            Assert.Equal(ProcessStatus.Aborted, f.Run(backup, () => { Thread.Sleep(3000); backup.Abort("test"); }));
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30));
        }

        [Fact]
        public void AbortInTheRsyncRetryPauseReturnsAtOnce()
        {
            f.RegisterKey(OtherKey);
            var backup = new BackupProcess(f.Profile("retry", f.MakeFolder("retry", "r.txt")), f.Global);
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "active.txt");
            Assert.Equal(ProcessStatus.Aborted, f.Run(backup, () =>
            {
                for (int i = 0; i < 300 && !(File.Exists(log) && File.ReadAllText(log).Contains("before retry")); i++)
                    Thread.Sleep(100);
                Assert.True(Task.Run(() => backup.Abort("test")).Wait(10000));
            }));
        }

        [Fact]
        public void RestartLeavesARunThatOutlivesTheWaitToFinishAlone()
        {
            var profile = f.Profile("restart", f.MakeFolder("restart", "r.txt"));
            profile.PreScriptFile = "long-pre.sh";
            profile.PostScriptFile = "long-post.sh";
            f.Sh("cd install/config/scripts && printf '#!/bin/sh\\nsleep 60\\n' > long-pre.sh && printf '#!/bin/sh\\nsleep 34\\n' > long-post.sh && chmod +x long-pre.sh long-post.sh");
            var backup = new BackupProcess(profile, f.Global);
            Assert.Equal(ProcessStatus.Aborted, f.Run(backup, () =>
            {
                Thread.Sleep(2000);
                // The abort kills the pre-script; the forced post-script then runs past the 30 s wait.
                backup.Restart();
                Assert.Equal(ProcessStatus.Aborting, backup.Status);
            }));
        }

        [Theory]
        [InlineData("drwxr-xr-x          4,096 2026/12/13 15:36:59 .", true, 4096, ".")]
        [InlineData("-rw-r--r--        123,456 2012/07/03 19:55:59 it's a file.jpg\r", false, 123456, "it's a file.jpg")]
        public void ListingLinesParseAsRsyncPrintsThem(string line, bool directory, long size, string name)
        {
            var match = DirectoryListingProcess.regex.Match(line);
            Assert.True(match.Success);
            Assert.Equal(directory, match.Groups["DirectoryFlag"].Value == "d");
            Assert.Equal(size, Convert.ToInt64(match.Groups["Size"].Value.Replace(",", "")));
            Assert.Equal(name, match.Groups["Name"].Value.Trim());
        }
    }
}
