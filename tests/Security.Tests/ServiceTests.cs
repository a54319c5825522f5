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
    // GardaLinPMService.exe under mono-service, reached as the portal reaches it (ISSManager.ServiceClient).
    public class ServiceTests : IDisposable
    {
        readonly RunningService service = new RunningService();

        public void Dispose()
        {
            service.Dispose();
        }

        [Fact]
        public void ServiceListensOnItsPortAndAnswersThePortalsClients()
        {
            try
            {
                using (ServiceClient client = service.Start())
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

                    // a channel no longer open (faulted, aborted) is replaced by the client's next one
                    ((IClientChannel)common).Abort();
                    Assert.True(client.GetCommonClient(out message).CheckUserStatus("alice", "Alice#123", LdapServer.Domain, out message), message);
                }
                // The service's audit entry of the login, in its record file.
                string audit = service.Records(SSCommanVariables.AuditXml);
                Assert.Contains("<UserName>alice</UserName>", audit);
                Assert.Contains("<Action>Login</Action>", audit);
            }
            finally
            {
                service.Stop();
            }
            Assert.False(service.Listens);
        }

        [Fact]
        public void WithoutItsSettingsFileTheServiceStopsAtStart()
        {
            Process process = service.MonoService("--no-daemon");
            Assert.True(process.WaitForExit(60000));
            Assert.NotEqual(0, process.ExitCode);
            Assert.False(service.LockExists);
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
                Assert.Equal(LicStatus.Tampered, LicenceUtil.IsValidTrialorLicensedVersion(LdapServer.Domain, out string message));

                ServiceHelperUtil.ServiceStartupConfiguration();
                Assert.Equal(LicStatus.Valid, LicenceUtil.IsValidTrialorLicensedVersion(LdapServer.Domain, out message));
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
