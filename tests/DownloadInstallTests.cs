using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace DynamicWebDisclosure.Tests
{
    public class DownloadInstallTests
    {
        private static object Install(string setup)
        {
            MainProgram program = new MainProgram { DownloadFileLocation = setup, Arguments = "/VERYSILENT" };
            MethodInfo install = typeof(Installer).GetMethod("install_Application", BindingFlags.NonPublic | BindingFlags.Static,
                new[] { typeof(MainProgram) });
            return install.Invoke(null, new object[] { program });
        }

        private static string WriteSetup(string script)
        {
            string setup = Path.Combine(Directory.CreateTempSubdirectory().FullName, "setup.sh");
            File.WriteAllText(setup, script);
            File.SetUnixFileMode(setup, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            return setup;
        }

        [Fact]
        public void SetupExitCodeIsHandedOn()
        {
            Assert.Equal(0, Install(WriteSetup("#!/bin/sh\nexit 0\n")));
            Assert.Equal(3, Install(WriteSetup("#!/bin/sh\nexit 3\n")));
        }

        [Fact]
        public void SetupThatCannotRunGivesNull()
        {
            Assert.Null(Install(Path.Combine(Path.GetTempPath(), "no_such_setup.exe")));
        }

        [Fact]
        public void DownloadSavesTheWholeFile()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub())
            {
                Installer installer = TestInstaller.Create();
                string saved = Path.Combine(Directory.CreateTempSubdirectory().FullName, "freeopener_setup.cmd");

                object downloaded = TestInstaller.Call(installer, "get_download", "http://dl.telvofen.example/files/freeopener_setup.cmd",
                    "freeopener_setup.cmd", saved, DownloadApplicationType.MAIN_PROGRAM);

                Assert.Equal(true, downloaded);
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "files", "freeopener_setup.cmd")), File.ReadAllBytes(saved));
            }
        }

        [Fact]
        public void DownloadOfAMissingFileFails()
        {
            using (TestInstaller.StubServer stub = TestInstaller.StartStub())
            {
                Installer installer = TestInstaller.Create();
                string saved = Path.Combine(Directory.CreateTempSubdirectory().FullName, "missing.exe");

                object downloaded = TestInstaller.Call(installer, "get_download", "http://dl.telvofen.example/files/missing.exe",
                    "missing.exe", saved, DownloadApplicationType.MAIN_PROGRAM);

                Assert.Equal(false, downloaded);
            }
        }
    }
}
