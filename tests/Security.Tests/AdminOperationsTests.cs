using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CalneVan;
using GeneralLib;
using GeneralLib.DesktopControls;
using GeneralLib.PasswordUtil;
using ISSManager;
using SelfServiceComman;
using SydaVan;
using Xunit;

namespace Security.Tests
{
    // The admin portal's jobs, through ServiceClient.GetAdminClient / GetCommonClient against the running service.
    public class AdminOperationsTests : IClassFixture<RunningService>, IDisposable
    {
        const string Domain = LdapServer.Domain;
        const string Staff = "OU=Staff,DC=gardalin,DC=test";
        const string Alice = "CN=Alice Able,OU=Staff,DC=gardalin,DC=test";
        const string Dave = "CN=Dave Dunn,OU=Staff,DC=gardalin,DC=test";
        readonly RunningService service;
        readonly ServiceClient client;
        readonly ICommonClient common;
        readonly IAdminClient admin;
        string message;

        public AdminOperationsTests(RunningService service)
        {
            this.service = service;
            client = service.Listens ? new ServiceClient("localhost", service.Port.ToString()) : service.Start();
            common = client.GetCommonClient(out message);
            admin = client.GetAdminClient("administrator", "Admin#123", Domain, out message);
            // the scope's own settings folder, as configuring the scope makes it (once)
            admin.DoCopyDefaultSettingsToDomainFolder(Domain, out message);
        }

        public void Dispose()
        {
            client.Dispose();
        }

        [Fact]
        public void AnAdministratorSignsInAndOthersAreRefused()
        {
            Assert.True(admin.LoginAdmin("administrator", "Admin#123", Domain, out string scope, out message));
            Assert.Equal(service.Ldap.Address, ScopeManagement.GetInstanceFromXmlStr(scope).DomainControllers.Single());
            Assert.DoesNotContain("administrator rights", message);
            Assert.False(admin.LoginAdmin("administrator", "wrong", Domain, out scope, out message));
            Assert.Contains("Invalid Credentials", message);
            Assert.False(admin.LoginAdmin("alice", "Alice#123", Domain, out scope, out message));
            Assert.Equal("You do not have administrator rights on this scope.", message);
        }

        [Fact]
        public void TheDomainAdminsAreTheMembersOfTheDirectorysDomainAdminsGroup()
        {
            Assert.Equal(new[] { "CN=Administrator,CN=Users,DC=gardalin,DC=test" }, AuthorizationManager.GetDomainAdmins(service.Ldap.Scope(), out message).Keys);
        }

        [Fact]
        public void ARoleSavedForAUserLetsThemSignInAsAdministrator()
        {
            Assert.False(admin.LoginAdmin("dave", "Dave#123", Domain, out string scope, out message));
            var role = new RoleManagement();
            role.Users.Add(Dave);
            Assert.True(admin.SaveRoleSettings(role.GetXmlStringFromInstance(), Domain));

            Assert.Contains("a0d1e5f0-0000-4000-8000-000000001104", service.Records(Path.Combine(Domain, SSCommanVariables.RoleSettingsFileName)));
            Assert.Equal(new[] { Dave }, RoleManagement.GetInstanceFromXmlString(admin.LoadRoleSettings(Domain)).Users);
            admin.LoadDomainSettingsWithRoles(out Dictionary<string, string> roles);
            Assert.Contains(Dave, roles[Domain]);
            Assert.True(admin.LoginAdmin("dave", "Dave#123", Domain, out scope, out message));
        }

        [Fact]
        public void AScopeIsAddedListedGivenTheSettingsAndDeleted()
        {
            ScopeManagement staff = service.Ldap.Scope();
            staff.Scope = Staff;
            staff.ScopeName = "staff";
            Assert.False(admin.CheckScopeNameExist("Staff", out message));
            Assert.True(admin.CheckScopeStatusBeforeConfigure(staff.ConvertInstanceToString(), out message), message);
            Assert.True(admin.SaveDomainSettings(staff.ConvertInstanceToString(), out message), message);

            Assert.Equal(new[] { "gardalin", "staff" }, common.LoadConfiguredDomainsXml().Values);
            Assert.True(admin.CheckScopeNameExist("Staff", out message));
            Assert.Equal("staff", ScopeManagement.GetInstanceFromXmlStr(common.GetScopeManagement(Staff)).ScopeName);
            Assert.True(common.SaveMacroSettings(false, Domain, "<macros><macro key=\"${SITEID}\" value=\"Site\" /></macros>", out message), message);
            admin.CopyMacroSettingsToAllDomains(false, Domain, out string result);
            admin.CopySettingsToAllDomains(Domain, SSCommanVariables.AccMgmtSettingsFileName, out result);
            Assert.Equal("Settings copied to " + Domain + ": " + Environment.NewLine + "Settings copied to " + Staff + ": Success" + Environment.NewLine, result);
            Assert.Contains("Site", common.LoadMacroSettings(false, Staff));

            DomainSettings settings = DomainSettings.ConvertStringToInstance(admin.LoadSettings(SSCommanVariables.DomainSettingsFileName));
            settings.Scopes.RemoveAll(s => s.Scope == Staff);
            Assert.True(common.SaveSettings(settings.ConvertInstanceToString(), SSCommanVariables.DomainSettingsFileName));
            admin.DeleteScope(Staff);
            Assert.Equal(new[] { "gardalin" }, common.LoadConfiguredDomainsXml().Values);
            Assert.False(Directory.Exists(Path.Combine(service.Config, Staff)));
        }

        [Fact]
        public void AScopeTheDirectoryRefusesIsNotSaved()
        {
            ScopeManagement wrong = service.Ldap.Scope("administrator", "wrong");
            wrong.ScopeName = "wrong";
            Assert.False(admin.CheckScopeStatusBeforeConfigure(wrong.ConvertInstanceToString(), out message));
            Assert.Contains("Invalid Credentials", message);
            Assert.False(admin.SaveDomainSettings(wrong.ConvertInstanceToString(), out message));
            Assert.DoesNotContain("wrong", common.LoadConfiguredDomainsXml().Values);
        }

        [Fact]
        public void AccountSettingsAreSavedAndReloaded()
        {
            string file = Path.Combine(Domain, SSCommanVariables.AccMgmtSettingsFileName);
            AccountManagement settings = AccountManagement.GetInstanceFromXML(admin.LoadSettings(file));
            settings.ssRegObj.minAnsLength = 6;
            Assert.True(admin.SaveAccountSettings(settings.GetXMLFromInstance(), Domain, out message), message);

            AccountManagement reloaded = AccountManagement.GetInstanceFromXML(admin.LoadSettings(file));
            Assert.Equal(6, reloaded.ssRegObj.minAnsLength);
            Assert.Contains("a0d1e5f0-0000-4000-8000-000000000001", reloaded.ssSelfService.ListSelfService);
        }

        [Fact]
        public void PageSizesComeFromTheirSettingsFile()
        {
            Assert.Equal(new[] { "10", "25", "50", "100" }, admin.GetPageSizes());
        }

        [Fact]
        public void MacrosAreSavedAndReloaded()
        {
            MacroSettings macros = MacroSettings.GetInstanceFromXmlString(common.LoadMacroSettings(true, Domain), true);
            macros.Macros["${TICKET}"] = "Ticket number";
            Assert.True(common.SaveMacroSettings(true, Domain, macros.GetXmlStringFromInstance(), out message), message);

            Assert.Equal("Ticket number", MacroSettings.GetInstanceFromXmlString(common.LoadMacroSettings(true, Domain), true).Macros["${TICKET}"]);
            Assert.Equal(MacroSettings.defNotifyMacros.Keys, admin.GetDefaultNotifyMacros().Keys);
        }

        [Fact]
        public void ALanguageValueIsSavedAndRead()
        {
            List<LanguageSettings> languages = LanguageSettings.GetListLanguageSetting(admin.LoadLanguageSettings());
            languages.Single(l => l.Language == "en-GB").KeysValues.Add(new LKeysValues { Key = "GREETING", Value = "Welcome" });
            Assert.True(common.SaveSettings(LanguageSettings.GetXMlFromListInstance(languages), SSCommanVariables.LanguageSettingsFileName));

            Assert.Equal("Welcome", admin.GetLanguageValue("GREETING", "en-GB"));
            Assert.Equal("Welcome", admin.GetKeysAndValues("en-GB")["GREETING"]);
            Assert.Contains("GREETING", admin.GetLanguageSettings());
            Assert.Contains("GREETING", admin.LoadLanguageSettings());
            Assert.Equal("The licence is valid.", admin.GetLanguageValue("LICENSE_VALID", "en-GB"));
            Assert.True(admin.IsExistLanguage("en-GB"));
            Assert.False(admin.IsExistLanguage("xx-XX"));
        }

        [Fact]
        public void TheDirectoryIsReadThroughTheScope()
        {
            Assert.Equal(service.Ldap.Address, common.GetConnectedDC(Domain, out message));
            Assert.Contains("mail", common.LoadSchemaAttributes(Domain, ObjectType.User, out message));
            DataTable alice = common.GetADobjProperties(Domain, ObjectType.User, "alice", Domain);
            Assert.Equal(Alice, alice.Rows.Cast<DataRow>().Single()["distinguishedName"]);
            Assert.Contains(Staff, common.GetOUAndContainerObjPropertiesFromDN(Domain, Domain));
            Assert.Equal(1, common.GetAllComputers(Domain, Domain).Rows.Count);
            Assert.Equal("WS01$", admin.GetComputerName("CN=WS01,CN=Computers,DC=gardalin,DC=test", Domain, out message));
        }

        [Fact]
        public void AUsersGuidMapsToItsDnAndBack()
        {
            string guid = admin.GetObjectGuidFromDn(new List<string> { Alice }, Domain)[Alice];
            Assert.Equal("a0d1e5f0-0000-4000-8000-000000001101", guid);
            Assert.Equal("user", admin.GetobjectClassAndDNFormObjectGuid(new List<string> { guid }, Domain)[Alice]);
            Assert.Equal(Alice, admin.GetDNFromObjectGuidForHD(new List<string> { guid }, new List<string> { guid }, out Dictionary<string, string> helpDesk, Domain)[guid]);
            Assert.Equal(Alice, helpDesk[guid]);
            Assert.Empty(admin.GetObjectGuidFromDnForHD(new List<string>(), new List<string> { Alice }, out helpDesk, Domain));
            Assert.Equal(guid, helpDesk[Alice]);
        }

        [Fact]
        public void TheLicenceStateIsTheTrialsUntilALicenceFileIsSavedThenThatFilesCheck()
        {
            Assert.Equal(LicStatus.Valid, admin.IsValidTrialorLicensedVersion(Domain, out message));
            Assert.StartsWith("Evaluation period", message);
            Assert.Equal(string.Empty, admin.GetLicenseInfo());
            Assert.Equal(LicStatus.Valid.ToString(), admin.GetLicInfo().Rows[0]["LicStatus"]);

            // an evaluation licence that ran out last year, as the product saves one, sent as the portal sends a licence file
            var licence = new LicenseInfo { ScopeDn = Domain, NoOfLics = 10, ValidFrom = DateTime.Today.AddYears(-2), ValidUntil = DateTime.Today.AddYears(-1) };
            Assert.True(LicenceUtil.SaveEvaluationLicense(licence, out message), message);
            var licences = new Licenses();
            licences.RegdLicenses.Add(licence = LicenseInfo.ConvertLicKeyStrToClass(File.ReadAllText(SSCommanVariables.GetLicenseFilePath)));
            File.Delete(SSCommanVariables.GetLicenseFilePath);
            try
            {
                Assert.True(admin.SaveLicence(licences.GetXmlFromInstance().ToString()));
                Assert.Equal(LicStatus.LimitExceeds, admin.IsValidLicense(licence.ConvertLicStrToXml().ToString(), out message));
                Assert.Equal(LicStatus.LimitExceeds.ToString(), admin.RefreshDomainLicense(Domain));
                Assert.Equal(LicStatus.LimitExceeds, admin.IsValidTrialorLicensedVersion(Domain, out message));
                Assert.Equal("This license has expired. #HAPPYHOLIDAYS", message);
                Assert.Contains("Status=\"" + LicStatus.LimitExceeds + "\"", admin.GetLicenseInfo());
            }
            finally
            {
                File.Delete(Path.Combine(service.Install, SSCommanVariables.LicensesXmlFileName));
                admin.RefreshDomainLicense(Domain);
            }
        }

        [Fact]
        public void TheReportsAndStatisticsListTheActionsOfTheDatesGiven()
        {
            DateTime today = DateTime.Today;
            IUserClient user = client.GetUserClient("alice", "Alice#123", Domain, out message);
            user.LoginUser("alice", "Alice#123", "PC1", ClientInterface.Web, Domain, out message, out bool registered, out bool selfService, out bool isHelpDesk, out bool licensed, "en");
            Assert.True(common.SaveAudit("dave", "HDPC", DateTime.Now, ClientInterface.HelpDesk, AuditType.HelpDesk_Unlock_User, SSActions.Unlock, SSStatus.Success, 0, Domain, "bob unlocked"));
            Assert.True(common.SaveAudit("bob", "PC2", today.AddDays(-3).AddHours(12), ClientInterface.Web, AuditType.ResetPassword, SSActions.Reset, SSStatus.Success, 0, Domain, "password reset"));

            Assert.Equal(new[] { "alice", "dave" }, Users(admin.GetSelfServiceReports(SSActions.All, SSStatus.All, today, today, Domain)));
            Assert.Equal(new[] { "dave" }, Users(admin.GetHelpDeskReports(SSActions.All, SSStatus.All, today, today, Domain)));
            Assert.Equal(new[] { "alice", "bob", "dave" }, Users(admin.GetAdminReports(SSActions.All, SSStatus.All, today.AddDays(-7), today, Domain)));
            Assert.Equal(new[] { "bob" }, Users(admin.GetAdminReports(SSActions.Reset, SSStatus.All, null, null, Domain)));

            // the statistics count the actions of self-service users (here the group Self Service Users: alice and bob)
            AccountManagement settings = AccountManagement.GetInstanceFromXML(admin.LoadSettings(Path.Combine(Domain, SSCommanVariables.AccMgmtSettingsFileName)));
            settings.ssSelfService.ListSelfService.Add("a0d1e5f0-0000-4000-8000-000000001202");
            Assert.True(admin.SaveAccountSettings(settings.GetXMLFromInstance(), Domain, out message), message);
            Assert.Equal(1, admin.StatisticsReport(Domain, "Admin", SSActions.All, SSStatus.All, today, today, out message)[today.ToShortDateString()]);
            Dictionary<string, int> byDay = admin.StatisticsReport(Domain, "Admin", SSActions.All, SSStatus.All, today.AddDays(-7), today, out message);
            Assert.Equal(new[] { 8, 1, 1 }, new[] { byDay.Count, byDay[today.AddDays(-3).ToShortDateString()], byDay[today.ToShortDateString()] });
            Dictionary<string, int> byAction = admin.StatisticsReport(Domain, "Admin", SSActions.All, SSStatus.All, null, null, out message);
            Assert.Equal(new[] { 1, 0, 1 }, new[] { SSActions.Login, SSActions.Unlock, SSActions.Reset }.Select(a => byAction[a.ToString()]));
            // the home page: the self-service actions of the last ten days by day and by action
            XElement home = XElement.Parse(admin.GetHomeStatistics(Domain, out message));
            Func<string, string, string> count = (chart, value) => home.Elements("Statistics").Single(c => (string)c.Attribute("Name") == chart)
                .Elements("Value").Single(v => (string)v.Attribute("Name") == value).Attribute("Count").Value;
            Assert.Equal(new[] { "1", "1", "1", "1" }, new[] { count("SelfServiceByAction", SSActions.Reset.ToString()), count("SelfServiceByAction", SSActions.Unlock.ToString()),
                count("SelfServiceByDay", today.ToShortDateString()), count("SelfServiceByDay", today.AddDays(-3).ToShortDateString()) });
            // one entry per action (the enum's other spellings of a value are no entries of their own); no All, notification or unenrolment
            Assert.Equal(Enum.GetValues(typeof(SSActions)).Cast<SSActions>().Distinct().Count() - 3, byAction.Count);
        }

        static string[] Users(DataTable report)
        {
            return report.Rows.Cast<DataRow>().Select(r => r[DBVariables.UserName].ToString()).OrderBy(u => u).ToArray();
        }

        [Fact]
        public void TheServiceReportsItsFileStoreAndVersion()
        {
            DBManagement database = admin.DBStatus(out message);
            Assert.Equal("FILE", database.Edition);
            Assert.True(database.Status);
            Assert.True(common.DataBaseConfigured());
            Assert.True(common.AllSettingsConfigured(out MissingConfiguration missing));
            Assert.Equal(MissingConfiguration.None, missing);
            common.RefreshDBManagement();
            Assert.Equal(typeof(ServiceHelperUtil).Assembly.GetName().Version.ToString(), common.ServiceVersion());
        }

        [Fact]
        public void AClientPushToARemoteMachineIsTriedAndRecorded()
        {
            Assert.False(common.GinaInstallation("WS01", "http://localhost/portal", "Forgot your password?", Domain, "administrator", "ADMINPC", true, out message));
            Assert.Equal("The method or operation is not implemented.", message);
            DataRow push = admin.GetGinaReports(Domain).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "WS01", "Install", "http://localhost/portal?interface=GINA" }, new[] { push["ComputerName"], push["Action"], push["Link"] });

            GinaManagement status = admin.CheckGinaStatus("WS01", Domain, out message);
            Assert.Equal(Domain, status.DomainName);
            Assert.Equal("The method or operation is not implemented.", message);
        }
    }
}
