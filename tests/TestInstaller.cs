using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using DynamicWebDisclosure;

// The proxy and the environment are process-wide
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DynamicWebDisclosure.Tests
{
    // Makes an Installer without its constructor, which opens the loading window, and the
    // stats and download stub that the fixed host names reach through the proxy
    static class TestInstaller
    {
        public static Installer Create(string defaultBrowser = "IE.HTTP")
        {
            Installer installer = (Installer)RuntimeHelpers.GetUninitializedObject(typeof(Installer));
            installer.InstallConfiguration = new InstallConfiguration();
            installer.dataReporter = new DataReporter(installer);
            installer.DefaultBrowser = defaultBrowser;
            typeof(Installer).GetField("backgroundWorker_DownloadMainProgram", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(installer, new BackgroundWorker { WorkerReportsProgress = true });
            return installer;
        }

        public static object Call(Installer installer, string name, params object[] arguments)
        {
            return typeof(Installer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Invoke(installer, arguments);
        }

        // Points every request at a loopback port, with the stub listening on it when asked
        public static StubServer StartStub(bool listening = true)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);

            StubServer stub = new StubServer { Server = new TelvoFenServer.TelvoFenServer("http://*:" + port + "/") };
            if (listening)
            {
                stub.Server.Start();
            }
            return stub;
        }

        public class StubServer : IDisposable
        {
            public TelvoFenServer.TelvoFenServer Server;

            public void Dispose()
            {
                this.Server.Stop();
            }
        }
    }
}
