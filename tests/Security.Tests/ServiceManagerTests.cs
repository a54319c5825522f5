using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using GeneralLib.Install;
using GeneralLib.RegUtil;
using GeneralLib.WebServerUtil;
using SelfServiceComman;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    // Issue 6: the service manager's jobs under its window: the port check, install and start, stop,
    // restart with a new TCP port, through the product's classes and the Service Control Manager stand-in.
    public class ServiceManagerTests : IDisposable
    {
        const string Name = "GardaLinPMTestService";

        // An install folder with the programs of out/: the service the window installs is its GardaLinPMService.exe.
        readonly RunningService install = new RunningService();
        readonly string scmDir = Path.Combine(Path.GetTempPath(), "scm-" + Guid.NewGuid().ToString("N"));

        string exePath { get { return Path.Combine(install.Install, "GardaLinPMService.exe"); } }
        string settingsPath { get { return Path.Combine(install.Install, SSCommanVariables.ServiceSettingsXmlFileName); } }

        public ServiceManagerTests()
        {
            Environment.SetEnvironmentVariable("SCM_STUB_DIR", scmDir);
        }

        public void Dispose()
        {
            if (WinServiceInstallUtil.GetServiceStatus(Name) == ServiceState.Running)
                new ServiceController(Name).Stop();
            if (WinServiceInstallUtil.GetServiceStatus(Name) != ServiceState.NotInstalled)
                ServiceControlManager.DeleteService(Name);
            Directory.Delete(scmDir, true);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Syvavan", false);
            install.Dispose();
        }

        // mono-service writes its lock file before the service's OnStart has run: give it a few seconds.
        static bool Listens(int port)
        {
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    using (var client = new TcpClient())
                        client.Connect(IPAddress.Loopback, port);
                    return true;
                }
                catch (SocketException)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
            return false;
        }

        void SavePort(int port)
        {
            // as the install and the restart save it
            ServiceSetting ss = ServiceSetting.Load(settingsPath) ?? new ServiceSetting();
            ss.TcpPort = port;
            ss.Host = "127.0.0.1";
            ss.Save(settingsPath);
        }

        [Fact]
        public void PortCheckOffersTheNextFreePortForATakenOne()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int taken = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                Assert.True(IISUtil.GetUnusedSitePort(taken) > taken);
            }
            finally
            {
                listener.Stop();
            }
            int free = LdapServer.FreePort();
            Assert.Equal(free, IISUtil.GetUnusedSitePort(free));
        }

        [Fact]
        public void InstalledServiceIsStoppedAndStartsOnTheSavedPort()
        {
            Assert.Equal(ServiceState.NotInstalled, WinServiceInstallUtil.GetServiceStatus(Name));
            int port = LdapServer.FreePort();
            SavePort(port);

            WinServiceInstallUtil.Install(Name, SSCommanVariables.ApplicationName, exePath, null, null);
            Assert.Equal(ServiceState.Stopped, WinServiceInstallUtil.GetServiceStatus(Name));
            Assert.Equal(SSCommanVariables.ApplicationName, new ServiceController(Name).DisplayName);
            // the window then registers the application under the company key of the local machine
            RegUtils.RegisterApplication(SSCommanVariables.ApplicationName, InstallMode.LocalMachine.ToString(), new Dictionary<string, string> { { "Version", "1.0" } });
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Syvavan\SelneNix Applications\" + SSCommanVariables.ApplicationName + @"\LocalMachine"))
                Assert.Equal("1.0", key?.GetValue("Version"));

            WinServiceInstallUtil.StartService(Name);
            Assert.Equal(ServiceState.Running, WinServiceInstallUtil.GetServiceStatus(Name));
            Assert.True(Listens(port));
        }

        [Fact]
        public void RestartWithANewPortStopsTheServiceAndListensOnTheNewPort()
        {
            int oldPort = LdapServer.FreePort();
            SavePort(oldPort);
            WinServiceInstallUtil.Install(Name, SSCommanVariables.ApplicationName, exePath, null, null);
            WinServiceInstallUtil.StartService(Name);

            int newPort = LdapServer.FreePort();
            SavePort(newPort);
            var sController = new ServiceController(Name);
            sController.Stop();
            Assert.Equal(ServiceControllerStatus.Stopped, sController.Status);
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, oldPort));

            sController.Start();
            Assert.Equal(ServiceControllerStatus.Running, sController.Status);
            Assert.True(Listens(newPort));
            Assert.Equal(newPort, ServiceSetting.Load(settingsPath).TcpPort);
        }
    }
}
