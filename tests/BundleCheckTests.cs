using System;
using System.IO;
using Xunit;

namespace DynamicWebDisclosure.Tests
{
    public class BundleCheckTests
    {
        // A Firefox profile laid out as the Windows paths read on Linux
        private static void WriteFirefoxPrefs(string prefs)
        {
            string appData = Directory.CreateTempSubdirectory().FullName;
            string profiles = Path.Combine(appData, "Mozilla\\Firefox\\Profiles");
            Directory.CreateDirectory(Path.Combine(profiles, "p1"));
            File.WriteAllText(Path.Combine(profiles, "p1\\prefs.js"), prefs);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
        }

        [Fact]
        public void RestrictedFirefoxHomepageDropsOnlyTheHomepageOffer()
        {
            WriteFirefoxPrefs("user_pref(\"browser.startup.homepage\", \"http://www.msn.com/\");\n");
            Installer installer = TestInstaller.Create("FirefoxURL");
            installer.InstallConfiguration.BundleProgram.Id = 1;

            TestInstaller.Call(installer, "BundleCheck");

            BundleProgram bundle = installer.InstallConfiguration.BundleProgram;
            Assert.False(bundle.PossibleDefaultHomepage);
            Assert.True(bundle.PossibleDefaultSearch);
            Assert.True(bundle.BundlePossible);
        }

        [Fact]
        public void RestrictedFirefoxHomepageAndSearchMakeTheBundleImpossible()
        {
            WriteFirefoxPrefs("user_pref(\"browser.startup.homepage\", \"http://www.bing.com/\");\n" +
                              "user_pref(\"browser.search.selectedengine\", \"Bing Search\");\n");
            Installer installer = TestInstaller.Create("FirefoxURL");
            installer.InstallConfiguration.BundleProgram.Id = 1;

            TestInstaller.Call(installer, "BundleCheck");

            BundleProgram bundle = installer.InstallConfiguration.BundleProgram;
            Assert.False(bundle.PossibleDefaultSearch);
            Assert.False(bundle.BundlePossible);
        }

        [Fact]
        public void ProtectedTermInTheCampaignWithdrawsTheBundleAndIsReported()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub())
            {
                Installer installer = TestInstaller.Create();
                installer.InstallConfiguration.Config.CampaignId = "Summer BING promo";

                new TailProtector(installer);

                Assert.False(installer.InstallConfiguration.BundleProgram.BundlePossible);
                Assert.True(stub.Server.Reports.TryDequeue(out var report));
                Assert.Equal("TAIL_PROTECTED_TERM_FOUND", report["Event"]);
            }
        }

        [Fact]
        public void CampaignWithoutAProtectedWordChangesNothing()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub())
            {
                Installer installer = TestInstaller.Create();
                installer.InstallConfiguration.BundleProgram.Campaign = "bingo-nights";

                new TailProtector(installer);

                Assert.True(installer.InstallConfiguration.BundleProgram.BundlePossible);
                Assert.Empty(stub.Server.Reports);
            }
        }
    }
}
