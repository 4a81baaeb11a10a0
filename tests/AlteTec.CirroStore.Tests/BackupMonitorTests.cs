using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace AlteTec.CirroStore.Tests
{
    public class BackupMonitorTests
    {
        [Fact]
        public void ASecondMonitorExitsAtOnceWhileOneRuns()
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(InstallFolder.Path, "AlteTec.CirroStore.BackupMonitor.exe") + "\"")
            {
                UseShellExecute = false,
                WorkingDirectory = InstallFolder.Path
            };
            using (var first = Process.Start(psi))
            {
                try
                {
                    Thread.Sleep(3000);
                    Assert.False(first.HasExited, "the first monitor should keep running");
                    string output;
                    var watch = Stopwatch.StartNew();
                    Assert.Equal(0, InstallFolder.Run("AlteTec.CirroStore.BackupMonitor.exe", "", out output, 10000));
                    Assert.True(watch.ElapsedMilliseconds < 5000);
                }
                finally
                {
                    first.Kill();
                }
            }
        }
    }
}
