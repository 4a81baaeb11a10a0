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

        [Fact]
        public void NoServicePrintsUnableToContactAndFails()
        {
            Assert.False(InstallFolder.ServiceAnswers(), "another service answers on 127.0.0.1:8732");
            string output;
            Assert.Equal(255, InstallFolder.Run("AlteTec.CirroStore.BackupInvoker.exe", "/start default", out output));
            Assert.Contains("Unable to contact CirroStore service, please ensure it is running and try again", output);
        }
    }
}
