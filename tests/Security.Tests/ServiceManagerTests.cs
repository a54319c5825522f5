using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using GeneralLib.Install;
using GeneralLib.RegUtil;
using GeneralLib.WebServerUtil;
using SelfServiceComman;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    // The service manager's jobs under its window: the port check, install and start, stop,
    // restart with a new TCP port, through the product's classes and the Service Control Manager stand-in.
    public class ServiceManagerTests : IDisposable
    {
        const string Name = SSCommanVariables.ServiceName;

        // An install folder with the programs of out/: the service the window installs is its GardaLinPMService.exe.
        readonly RunningService install = new RunningService();
        readonly string scmDir = Path.Combine(Path.GetTempPath(), "scm-" + Guid.NewGuid().ToString("N"));

        string exePath { get { return Path.Combine(install.Install, "GardaLinPMService.exe"); } }
        string settingsPath { get { return Path.Combine(install.Install, SSCommanVariables.ServiceSettingsXmlFileName); } }
        // the window saves the port next to Security.Core.dll, here the tests' folder; the service reads the install's
        static string windowSettingsPath { get { return SSCommanVariables.InstallationPath + SSCommanVariables.ServiceSettingsXmlFileName; } }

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
            File.Delete(windowSettingsPath);
            install.Dispose();
        }

        // The service manager's window (out/ServiceController.exe); its handlers are called as its buttons call them, a message box they show closed.
        static Form Window()
        {
            return (Form)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(LdapServer.RepoRoot, "out", "ServiceController.exe")).GetType("ServiceController.Form1"));
        }

        static object Call(Form window, string handler, params object[] args)
        {
            using (var timer = new Timer { Interval = 200, Enabled = true })
            {
                timer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != window).ToList()) box.Close(); };
                return window.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, args);
            }
        }

        static TextBox Box(Form window, string name)
        {
            return (TextBox)window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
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

        [Fact]
        public void APortTextThatIsNoNumberIsRefusedByTheChecksAndTheInstall()
        {
            Form window = Window();
            foreach (string[] check in new[] { new[] { "PortTextBox", "RefreshStatus" }, new[] { "TcpPortTextBox", "RefreshTcpPortStatus" } })
            {
                Box(window, "ErrorTextBox").Text = "";
                Box(window, check[0]).Text = "99999999999";
                Call(window, check[1], null, EventArgs.Empty);
                Assert.Equal("Please enter the port number", Box(window, "ErrorTextBox").Text);
            }
            Assert.False((bool)Call(window, "SaveServiceSettings"));
            Assert.Equal(ServiceState.NotInstalled, WinServiceInstallUtil.GetServiceStatus(Name));
        }

        [Fact]
        public void RestartWithANewPortStartsAStoppedService()
        {
            SavePort(LdapServer.FreePort());
            WinServiceInstallUtil.Install(Name, SSCommanVariables.ApplicationName, exePath, null, null);
            Form window = Window();
            Box(window, "TcpPortTextBox").Text = LdapServer.FreePort().ToString();
            Assert.True((bool)Call(window, "RestartServiceWithPort"));
            Assert.Equal(ServiceState.Running, WinServiceInstallUtil.GetServiceStatus(Name));
        }

        [Fact]
        public void InstallAndRestartStopWhenThePortCannotBeSaved()
        {
            File.Delete(windowSettingsPath);
            Directory.CreateDirectory(windowSettingsPath);
            try
            {
                Form window = Window();
                Box(window, "PortTextBox").Text = LdapServer.FreePort().ToString();
                Assert.False((bool)Call(window, "SaveServiceSettings"));
                Assert.Equal(ServiceState.NotInstalled, WinServiceInstallUtil.GetServiceStatus(Name));

                SavePort(LdapServer.FreePort());
                WinServiceInstallUtil.Install(Name, SSCommanVariables.ApplicationName, exePath, null, null);
                WinServiceInstallUtil.StartService(Name);
                Box(window, "TcpPortTextBox").Text = LdapServer.FreePort().ToString();
                Assert.False((bool)Call(window, "RestartServiceWithPort"));
                Assert.Equal(ServiceState.Running, WinServiceInstallUtil.GetServiceStatus(Name));
            }
            finally
            {
                Directory.Delete(windowSettingsPath);
            }
        }
    }
}
