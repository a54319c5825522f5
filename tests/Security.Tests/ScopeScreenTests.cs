using System.Collections.Generic;
using System.IO;
using ADLibrary;
using CalneVan;
using GeneralLib;
using ISSManager;
using SelfServiceComman;
using Xunit;

namespace Security.Tests
{
    // The service manager's scope and database screens, through the product's classes as the screens join them.
    public class ScopeScreenTests : IClassFixture<RunningService>
    {
        readonly RunningService service;

        public ScopeScreenTests(RunningService service)
        {
            this.service = service;
        }

        ServiceClient Client
        {
            get { return service.Listens ? new ServiceClient("localhost", service.Port.ToString()) : service.Start(); }
        }

        [Fact]
        public void ScopeSavedAsTheDialogSavesItGetsTheDefaultsAndItsNameIsTaken()
        {
            // FormNewScopeManagement.SaveScope: the directory check, the domain settings file, the scope's folder
            ScopeManagement scope = service.Ldap.Scope();
            string folder = SSCommanVariables.GetDomainConfigFolder(scope.Scope);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            SSCommonMethods.SaveSettings(new DomainSettings().ConvertInstanceToString(), SSCommanVariables.DomainSettingsFileName);
            Assert.False(ServiceHelperUtil.CheckScopeNameExist(scope.ScopeName, out string message));

            Assert.True(ADCommonMethods.CheckScopeStatus(scope, null, out message), message);
            DomainSettings settings = DomainSettings.ConvertStringToInstance(SSCommonMethods.LoadSettings(SSCommanVariables.DomainSettingsFileName));
            settings.Scopes.Add(scope);
            Assert.True(SSCommonMethods.SaveSettings(settings.ConvertInstanceToString(), SSCommanVariables.DomainSettingsFileName));
            ServiceHelperUtil.DoCopyDefaultSettingsToDomainFolder(scope.Scope, out message);

            // UIValidation's duplicate-name check reads the file the dialog saved
            Assert.True(ServiceHelperUtil.CheckScopeNameExist(scope.ScopeName.ToUpper(), out message));
            Assert.Equal("<Users />", File.ReadAllText(Path.Combine(folder, SSCommanVariables.RoleSettingsFileName)).Trim());
            Assert.True(Directory.Exists(Path.Combine(folder, SSCommanVariables.PropertyFilesDirName)));
        }

        [Fact]
        public void DatabaseSettingsSavedAsNextSavesThemReachTheRunningService()
        {
            // UCDBConfiguration.CreateDataBase: DatabaseSettings.xml, then RefreshDBManagement on the service of ServiceSettings.xml;
            // the service's DBStatus is what the screen's Test shows: here an instance that does not answer
            ServiceClient admin = Client;
            var db = new DBManagement { SqlInstance = "127.0.0.1," + LdapServer.FreePort(), DatabaseName = "GardaLinPM", Edition = "Standard" };
            ServiceSetting setting = ServiceSetting.Load(Path.Combine(service.Install, SSCommanVariables.ServiceSettingsXmlFileName));
            var serviceClient = new ServiceClient(setting.Host, setting.TcpPort.ToString());
            ICommonClient common = serviceClient.GetCommonClient(out string message);
            Assert.True(serviceClient.IsServiceRunning, message);
            try
            {
                service.WriteConfig(SSCommanVariables.DatabaseSettingsFileName, db.GetXmlStringFromInstance());
                common.RefreshDBManagement();
                DBManagement status = admin.GetAdminClient("administrator", "Admin#123", LdapServer.Domain, out message).DBStatus(out message);
                Assert.Equal(db.SqlInstance, status.SqlInstance);
                Assert.False(status.Status);
                Assert.Equal("Database GardaLinPM on " + db.SqlInstance + " can't be reached.", message);
            }
            finally
            {
                service.WriteConfig(SSCommanVariables.DatabaseSettingsFileName, new DBManagement { Edition = "FILE", Status = true }.GetXmlStringFromInstance());
                common.RefreshDBManagement();
            }
        }
    }
}
