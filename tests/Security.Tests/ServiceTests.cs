using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using CalneVan;
using GeneralLib;
using ISSManager;
using Microsoft.Win32;
using SelfServiceComman;
using SydaVan;
using Xunit;

namespace Security.Tests
{
    // Issue 5: GardaLinPMService.exe under mono-service, reached as the portal reaches it (ISSManager.ServiceClient).
    public class ServiceTests : IClassFixture<LdapServer>, IDisposable
    {
        readonly LdapServer server;
        readonly string install = Path.Combine(Path.GetTempPath(), "gardalin-service-" + Guid.NewGuid().ToString("N"));
        readonly int port = LdapServer.FreePort();

        public ServiceTests(LdapServer server)
        {
            this.server = server;
            // The install folder: the programs of out/ (not its settings) with the scope of the stand-in and the records in file mode.
            Directory.CreateDirectory(Path.Combine(install, "ConfigFiles"));
            foreach (string file in Directory.GetFiles(Path.Combine(LdapServer.RepoRoot, "out")).Where(f => !f.EndsWith(".xml")))
                File.Copy(file, Path.Combine(install, Path.GetFileName(file)));
            var domains = new DomainSettings();
            domains.Scopes.Add(server.Scope());
            File.WriteAllText(Path.Combine(install, "ConfigFiles", SSCommanVariables.DomainSettingsFileName), domains.ConvertInstanceToString());
            File.WriteAllText(Path.Combine(install, "ConfigFiles", SSCommanVariables.DatabaseSettingsFileName), new DBManagement { Edition = "FILE", Status = true }.GetXmlStringFromInstance());
        }

        public void Dispose()
        {
            Directory.Delete(install, true);
        }

        // mono-service as the README runs it, the registry of the run kept in the install folder.
        Process MonoService(params string[] options)
        {
            var start = new ProcessStartInfo("mono-service", string.Join(" ", options) + " -l:" + Lock + " -d:" + install + " " + Path.Combine(install, "GardaLinPMService.exe"))
            { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(install, "registry");
            return Process.Start(start);
        }

        string Lock { get { return Path.Combine(install, "service.lock"); } }

        bool Listens()
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        [Fact]
        public void ServiceListensOnItsPortAndAnswersThePortalsClients()
        {
            new ServiceSetting { TcpPort = port, Host = "localhost" }.Save(Path.Combine(install, SSCommanVariables.ServiceSettingsXmlFileName));
            MonoService().WaitForExit();
            for (int i = 0; i < 120 && !Listens(); i++)
                System.Threading.Thread.Sleep(500);
            try
            {
                using (var client = new ServiceClient("localhost", port.ToString()))
                {
                    ICommonClient common = client.GetCommonClient(out string message);
                    Assert.True(common.CheckUserStatus("alice", "Alice#123", LdapServer.Domain, out message), message);
                    Assert.False(common.CheckUserStatus("alice", "wrong", LdapServer.Domain, out message));
                    Assert.Contains("Invalid Credentials", message);
                    common.RefreshDBManagement();

                    IHDClient helpDesk = client.GetHDClient("dave", "Dave#123", LdapServer.Domain, out message);
                    Assert.Equal(CommunicationState.Opened, ((IClientChannel)helpDesk).State);
                    Assert.Equal("gardalin.test", helpDesk.GetLocalDomainSetting());

                    IUserClient user = client.GetUserClient("alice", "Alice#123", LdapServer.Domain, out message);
                    user.LoginUser("alice", "Alice#123", "PC1", ClientInterface.Web, LdapServer.Domain, out message, out bool registered, out bool selfService, out bool isHelpDesk, out bool licensed, "en");
                    Assert.Null(client.GetAdminClient("alice", "wrong", LdapServer.Domain, out message));
                }
                // The service's audit entry of the login, in its record file.
                string audit = File.ReadAllText(Path.Combine(install, "ConfigFiles", SSCommanVariables.AuditXml));
                Assert.Contains("<UserName>alice</UserName>", audit);
                Assert.Contains("<Action>Login</Action>", audit);
            }
            finally
            {
                Process.Start("kill", File.ReadAllText(Lock).Trim()).WaitForExit();
                for (int i = 0; i < 60 && Listens(); i++)
                    System.Threading.Thread.Sleep(500);
            }
            Assert.False(Listens());
        }

        [Fact]
        public void WithoutItsSettingsFileTheServiceStopsAtStart()
        {
            Process service = MonoService("--no-daemon");
            Assert.True(service.WaitForExit(60000));
            Assert.NotEqual(0, service.ExitCode);
            Assert.False(File.Exists(Lock));
        }

        [Fact]
        public void FirstStartOfTheServiceGivesATrialThatExpiresAtItsRequestLimit()
        {
            RegistryKey classesRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            classesRoot.DeleteSubKeyTree("Version", false);
            File.Delete(SSCommanVariables.GetLicenseFilePath);
            File.Delete(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.InstallationSettingsXml));
            Directory.CreateDirectory(SSCommanVariables.GetConfigDirectory);
            SSCommonMethods.SaveSettings(new DBManagement { Edition = "FILE", Status = true }.GetXmlStringFromInstance(), SSCommanVariables.DatabaseSettingsFileName);
            try
            {
                ServiceHelperUtil.ServiceStartupConfiguration();
                Assert.Equal(LicStatus.Valid, LicenceUtil.IsValidTrialorLicensedVersion(LdapServer.Domain, out string message));
                Assert.Equal("Evaluation period 50 days ", message);

                ServiceHelperUtil.RegisterTokenCount(50);
                Assert.Equal(LicStatus.Expired, LicenceUtil.IsValidTrialorLicensedVersion(LdapServer.Domain, out message));
            }
            finally
            {
                classesRoot.DeleteSubKeyTree("Version", false);
                File.Delete(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.InstallationSettingsXml));
            }
        }
    }
}
