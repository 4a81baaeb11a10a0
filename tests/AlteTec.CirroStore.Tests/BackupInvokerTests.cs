using Xunit;

namespace AlteTec.CirroStore.Tests
{
    public class BackupInvokerTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("/START x")]
        public void WrongArgumentsPrintUsageAndFail(string args)
        {
            string output;
            Assert.Equal(255, InstallFolder.Run("AlteTec.CirroStore.BackupInvoker.exe", args, out output));
            Assert.Contains("Usage: AlteTec.CirroStore.BackupInvoker.exe /start [ProfileName]", output);
        }
    }
}
