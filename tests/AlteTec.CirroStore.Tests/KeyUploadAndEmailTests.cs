using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using AlteTec.CirroStore.Backup;
using AlteTec.CirroStore.Client;
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using Ionic.Zip;
using Xunit;

namespace AlteTec.CirroStore.Tests
{
    /// <summary>
    /// Key upload against the account service stand-in, and mail to the SMTP stand-in (stubs/): through
    /// the server run from the fixture's install folder copy, and the not-"ok" rule and the test mail in
    /// process. The account stand-in listens on 127.0.0.1:443 as services.provider.example, which
    /// stubs/account-service/setup.sh prepares (hosts line, trusted certificate).
    /// </summary>
    public class KeyUploadAndEmailTests : IClassFixture<BackupFixture>, IDisposable
    {
        private readonly BackupFixture f;
        private readonly string mail = Path.Combine(Path.GetTempPath(), "cs-mail-" + Guid.NewGuid().ToString("N"));
        private readonly int port;

        public KeyUploadAndEmailTests(BackupFixture fixture)
        {
            f = fixture;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }

        public void Dispose()
        {
            if (Directory.Exists(mail))
                Directory.Delete(mail, true);
        }

        private static StandIn AccountService()
        {
            Assert.True(File.Exists("/etc/cirrostore-stand-in/services.provider.example.crt"),
                "The account service stand-in is not set up: run stubs/account-service/setup.sh as root.");
            return new StandIn("stubs/account-service/account_service.py", "");
        }

        private StandIn MailServer()
        {
            return new StandIn("stubs/smtp-server/smtp_server.py", "--port " + port + " --dir \"" + mail + "\"");
        }

        private static T Call<T>(Func<Client.RemoteService.CirroStoreServiceClient, T> call)
        {
            using (var client = ServiceInterface.NewClient())
                return call(client);
        }

        [Fact]
        public void GeneratedKeysAreUploadedAndValidated()
        {
            using (AccountService())
            using (new StandIn("mono", "AlteTec.CirroStore.Server.exe -console", f.Install))
            {
                Call(c => { c.SetUserName(BackupFixture.User); c.GenerateKeys(); return 0; });
                for (int i = 0; i < 300 && !Call(c => c.IsKeyValidated()); i++)
                    Thread.Sleep(200);
                Assert.True(Call(c => c.IsKeyValidated()));
                Assert.True(Call(c => c.KeysExist()));
                Assert.NotEqual(DateTime.MinValue, Call(c => c.GetKeyUploadDate()));
            }
            Assert.Equal(File.ReadAllText(Path.Combine(f.Install, "config", ".ssh", "sshkey.pub")).Trim(),
                File.ReadAllText(Path.Combine(f.Provider, BackupFixture.User, "authorized_keys")).Trim());
        }

        [Fact]
        public void KeyUploadFailsUnlessTheAnswerIsOk()
        {
            using (AccountService())
                Assert.Equal(ProcessStatus.Failed, f.Run(new KeyUploadProcess(new GlobalConfig { UserName = "" })));
            Assert.Equal(ProcessStatus.Failed, f.Run(new KeyUploadProcess(f.Global)));
        }

        [Fact]
        public void TestEmailReachesTheMailServerOrSaysItCouldNotBeSent()
        {
            var global = new GlobalConfig { UserName = "tester", EmailAddress = "tester@example.org" };
            using (MailServer())
            {
                Assert.StartsWith("Test email sent to \"tester@example.org\"", DiagnosticsManager.SendTestEmail(global, "127.0.0.1", port, "", ""));
                // A user name and password go only over an encrypted connection, which the stand-in lacks.
                Assert.StartsWith("Test email could not be sent to tester@example.org.", DiagnosticsManager.SendTestEmail(global, "127.0.0.1", port, "tester", "secret"));
            }
            Assert.False(File.Exists(Path.Combine(mail, "2.eml")));
            string received = File.ReadAllText(Path.Combine(mail, "1.eml"));
            Assert.Contains("Subject: CirroStore Test Email", received);
            Assert.Contains("To: cs-test@backupvendor.example, tester@example.org", received);

            Assert.StartsWith("Test email could not be sent to tester@example.org.", DiagnosticsManager.SendTestEmail(global, "127.0.0.1", port, "", ""));
        }

        [Fact]
        public void ABackupRunEndsWithADiagnosticsMailHoldingItsLogAndProfile()
        {
            f.RegisterKey();
            string source = f.MakeFolder("diagnostics", "d.txt");
            using (MailServer())
            using (new StandIn("mono", "AlteTec.CirroStore.Server.exe -console", f.Install))
            {
                Call(c =>
                {
                    c.SetUserName(BackupFixture.User);
                    c.SetEmailAddress("tester@example.org");
                    c.SetSmtpServer("127.0.0.1");
                    c.SetSmtpPort(port);
                    c.SetAutoSendDiagnostics(true);
                    c.SetBackupFolders("default", new[] { new BackupFolder { VolumeName = "/", FolderPath = source } });
                    c.StartBackup("default");
                    return 0;
                });
                for (int i = 0; i < 300 && Call(c => c.GetLastProcessHistory("default").Status) == ProcessStatus.None; i++)
                    Thread.Sleep(200);
                Assert.Equal(ProcessStatus.Succeeded, Call(c => c.GetLastProcessHistory("default").Status));
            }
            string log = Path.Combine(Constants.LogArchivesPath, Path.GetFileName(
                Directory.GetFiles(Path.Combine(f.Install, Constants.LogArchivesPath), "Backup.default.*.log").Single()));
            using (var zip = ZipFile.Read(Path.Combine(mail, "1", "DiagnosticData.zip")))
            {
                Assert.Contains(log, zip.EntryFileNames);
                Assert.Contains("config/default.profile", zip.EntryFileNames);
            }
        }
    }

    /// <summary>
    /// A server program run until disposed: a stand-in of stubs/ (python3), or with "mono" the service
    /// host, whose standard input stays open while it runs. It is ready once it answers.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn(string program, string args, string folder = null)
        {
            string repo = Path.GetDirectoryName(InstallFolder.Path);
            bool mono = program == "mono";
            if (mono && InstallFolder.ServiceAnswers())
                throw new Exception("Another service answers on 127.0.0.1:8732: stop it first.");
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : "python3", mono ? args : "\"" + Path.Combine(repo, program) + "\" " + args)
            {
                UseShellExecute = false,
                WorkingDirectory = folder ?? repo,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            var stdout = process.StandardOutput.ReadToEndAsync();
            if (mono)
            {
                process.StandardError.ReadToEndAsync();
                for (int i = 0; i < 100 && !process.HasExited && !InstallFolder.ServiceAnswers(); i++)
                    Thread.Sleep(200);
                return;
            }
            // A python stand-in's first line says it listens; anything else is why it did not start.
            string line = process.StandardError.ReadLine();
            if (line == null || !line.Contains(" stand-in on "))
            {
                string rest = process.StandardError.ReadToEnd();
                Dispose();
                throw new Exception(program + " did not start: " + line + "\n" + rest);
            }
            process.StandardError.ReadToEndAsync();
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(process.StartInfo.FileName == "mono" ? 30000 : 0))
            {
                try { process.Kill(); } catch (InvalidOperationException) { }
                process.WaitForExit();
            }
            process.Dispose();
        }
    }
}
