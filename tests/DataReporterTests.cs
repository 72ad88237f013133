using Xunit;

namespace DynamicWebDisclosure.Tests
{
    public class DataReporterTests
    {
        [Fact]
        public void ReportReachesTheStatsServiceWithItsEventAndSession()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub())
            {
                Installer installer = TestInstaller.Create();
                installer.InstallConfiguration.User.SessionId = "s1";
                installer.InstallConfiguration.MainProgram.ReturnCode = "0";

                installer.dataReporter.SendData(InstallerEvents.INSTALL_FINISHED);

                Assert.True(stub.Server.Reports.TryDequeue(out var report));
                Assert.Equal("INSTALL_FINISHED", report["Event"]);
                Assert.Equal("s1", report["SessionId"]);
                Assert.Equal("freeopener", report["Product"]);
                Assert.Equal("0", report["ProductReturnCode"]);
                Assert.Equal((int)InstallerEvents.INSTALL_FINISHED, installer.InstallerEvent);
            }
        }

        [Fact]
        public void CancellationArrivesAsInstallCancelled()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub())
            {
                Installer installer = TestInstaller.Create();

                installer.dataReporter.SendCancellationEvent();

                Assert.True(stub.Server.Reports.TryDequeue(out var report));
                Assert.Equal("INSTALL_CANCELLED", report["Event"]);
            }
        }

        [Fact]
        public void ReportWithNothingListeningDoesNotThrow()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub(listening: false))
            {
                Installer installer = TestInstaller.Create();

                installer.dataReporter.SendData(InstallerEvents.INSTALLER_LOAD);
            }
        }
    }
}
