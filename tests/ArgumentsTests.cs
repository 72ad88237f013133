using Xunit;

namespace DynamicWebDisclosure.Tests
{
    public class ArgumentsTests
    {
        [Fact]
        public void AcceptedBingOfferPassesTheChoicesToItsSetup()
        {
            Installer installer = TestInstaller.Create();
            BundleProgram bundle = installer.InstallConfiguration.BundleProgram;
            bundle.Id = 1;
            bundle.FileName = "bing_setup.exe";
            bundle.UserAcceptedBundle = true;
            bundle.UserAcceptedHomepage = true;

            TestInstaller.Call(installer, "BuildBundleArguments");

            Assert.True(bundle.InstallBundle);
            Assert.Equal("/c:\"bing_setup.exe silent=true dhp=true dsp=false\"", bundle.Arguments);
        }

        [Fact]
        public void AcceptedDeskBarOfferLeavesOutWhatIsNotPossible()
        {
            Installer installer = TestInstaller.Create();
            BundleProgram bundle = installer.InstallConfiguration.BundleProgram;
            installer.InstallConfiguration.User.CountryCode = "US";
            bundle.Id = 3;
            bundle.UserAcceptedBundle = true;
            bundle.UserAcceptedHomepage = true;
            bundle.UserAcceptedDefaultSearch = true;
            bundle.PossibleDefaultSearch = false;

            TestInstaller.Call(installer, "BuildBundleArguments");

            Assert.True(bundle.InstallBundle);
            Assert.Equal("SOURCE=defaultError DSP=false DHP=true COUNTRY=US", bundle.Arguments);
        }

        [Fact]
        public void AcceptedMelrariaOfferFromTrafficSourceOneNamesTheBrowser()
        {
            Installer installer = TestInstaller.Create("ChromeHTML");
            BundleProgram bundle = installer.InstallConfiguration.BundleProgram;
            installer.InstallConfiguration.Config.TrafficSource = 1;
            bundle.Id = 2;
            bundle.PartnerId = "p7";
            bundle.Campaign = "spring";
            bundle.UserAcceptedBundle = true;
            bundle.UserAcceptedHomepage = true;
            bundle.UserAcceptedChromeHomepage = true;

            TestInstaller.Call(installer, "BuildBundleArguments");

            Assert.True(bundle.InstallBundle);
            Assert.Equal("--silent --partner=p7 --campaign=spring --search=0 --homepage=1 --use-short-cmd --hpgc", bundle.Arguments);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void DeclinedOfferInstallsNoBundle(int bundleId)
        {
            Installer installer = TestInstaller.Create();
            BundleProgram bundle = installer.InstallConfiguration.BundleProgram;
            bundle.Id = bundleId;
            bundle.InstallBundle = true;
            bundle.Arguments = "earlier";

            TestInstaller.Call(installer, "BuildBundleArguments");

            Assert.False(bundle.InstallBundle);
            Assert.Null(bundle.Arguments);
        }

        [Fact]
        public void ThankYouUrlGetsTheConfigurationValues()
        {
            Installer installer = TestInstaller.Create();
            InstallConfiguration configuration = installer.InstallConfiguration;
            configuration.User.SessionId = "s1";
            configuration.Config.CampaignId = "spring";
            configuration.Config.TrafficSource = 2;
            configuration.BundleProgram.UserAcceptedBundle = true;
            configuration.BundleProgram.UserAcceptedFirefoxHomepage = true;

            string url = installer.ReplaceReservedTerms("http://x/ty?p=%programId&s=%userSession&a=%acceptedBundle&hp=%hpff&ds=%dsff&c=%campaign&t=%trafficSource");

            Assert.Equal("http://x/ty?p=freeopener&s=s1&a=1&hp=1&ds=0&c=spring&t=2", url);
        }
    }
}
