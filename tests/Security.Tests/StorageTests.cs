using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GeneralLib.PasswordUtil;
using Microsoft.Win32;
using SelfServiceComman;
using StorageUtil;
using SydaVan;
using Xunit;

namespace Security.Tests
{
    // The records in file mode (DatabaseSettings.xml edition "FILE"), through the SydaVan classes.
    public class StorageTests : IDisposable
    {
        const string Domain = "DC=gardalin,DC=test";

        public StorageTests()
        {
            var db = new DBManagement { Edition = "FILE" };
            Directory.CreateDirectory(SSCommanVariables.GetConfigDirectory);
            SSCommonMethods.SaveSettings(db.GetXmlStringFromInstance(), SSCommanVariables.DatabaseSettingsFileName);
            DbUtil.DatabaseInstance = db;
            foreach (string file in new[] { SSCommanVariables.AuditXml, SSCommanVariables.TokenXml, SSCommanVariables.EnrollXml, SSCommanVariables.VerficationXml, SSCommanVariables.GINAXml })
                File.Delete(Path.Combine(SSCommanVariables.GetConfigDirectory, file));
            Dispose();
        }

        // A machine without the product: no install date or request count, no licence file.
        public void Dispose()
        {
            RegistryKey classesRoot = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            classesRoot.DeleteSubKeyTree("Version", false);
            File.Delete(SSCommanVariables.GetLicenseFilePath);
        }

        [Fact]
        public void AuditEntryIsFoundInAdminReportsForItsFeatureAndDates()
        {
            Assert.True(AuditManagement.CreateLog("alice", "PC1", DateTime.Now, ClientInterface.HelpDesk, AuditType.HDResetPassword,
                SSActions.Reset, SSStatus.Success, "reset by the help desk", 0, Domain));
            Assert.True(AuditManagement.CreateLog("bob", "PC2", DateTime.Now, ClientInterface.Web, AuditType.Login,
                SSActions.Login, SSStatus.Success, "logged on", 0, Domain));

            DataTable helpDesk = AuditManagement.GetAdminReports(SSActions.NullValue, SSStatus.NullValue, DateTime.Today, DateTime.Today, Domain, Features.HelpDesk);
            Assert.Equal(new[] { "alice" }, helpDesk.Rows.Cast<DataRow>().Select(r => r[DBVariables.UserName].ToString()));
            Assert.Equal(SSActions.Reset.ToString(), helpDesk.Rows[0][DBVariables.Action]);

            DataTable selfService = AuditManagement.GetAdminReports(SSActions.NullValue, SSStatus.NullValue, DateTime.Today, DateTime.Today, Domain, Features.SelfService);
            Assert.Equal(2, selfService.Rows.Count);
            Assert.Empty(AuditManagement.GetAdminReports(SSActions.NullValue, SSStatus.NullValue, DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1), Domain, Features.SelfService).Rows);
            Assert.Empty(AuditManagement.GetAdminReports(SSActions.NullValue, SSStatus.NullValue, DateTime.Today, DateTime.Today, "DC=other,DC=test", Features.SelfService).Rows);
        }

        [Fact]
        public void RequestTokenIsCreatedApprovedAndReadBackByNumber()
        {
            int first = TokenManagement.CreateToken("bob", "PC2", DateTime.Now, ClientInterface.Web, SSActions.Reset, SSStatus.Pending,
                ClientInterface.UNKNOWN, null, null, null, "request data", "waiting", Domain);
            int second = TokenManagement.CreateToken("carol", "PC3", DateTime.Now, ClientInterface.Web, SSActions.Unlock, SSStatus.Pending,
                ClientInterface.UNKNOWN, null, null, null, string.Empty, "waiting", Domain);
            Assert.True(first > 0);
            Assert.NotEqual(first, second);

            DateTime approved = DateTime.Now;
            Assert.True(TokenManagement.UpdateToken(first, SSStatus.Success, ClientInterface.HelpDesk, null, approved, "HD-PC", "helpdesk1", "approved"));

            TokenManagement token = TokenManagement.GetTokenObjectByToken(first);
            Assert.Equal("bob", token.UserName);
            Assert.Equal(SSActions.Reset, token.Action);
            Assert.Equal(SSStatus.Success, token.Status);
            Assert.Equal("helpdesk1", token.ApprovalBy);
            Assert.Equal(ClientInterface.HelpDesk, token.ApprovalInterface);
            Assert.Equal(approved.ToString(), token.ApprovalTime.ToString());
            Assert.Equal("request data", token.Data);
            Assert.Equal(SSStatus.Pending, TokenManagement.GetTokenObjectByToken(second).Status);
            Assert.Null(TokenManagement.GetTokenObjectByToken(second + 1));
            Assert.Single(TokenManagement.GetUserRequests("bob", DateTime.Today, DateTime.Today, SSActions.Reset, Domain).Rows);
        }

        [Fact]
        public void UpdateOfAnUnknownTokenFails()
        {
            Assert.False(TokenManagement.UpdateToken(42, SSStatus.Success, ClientInterface.HelpDesk, null, DateTime.Now, "HD-PC", "helpdesk1", "approved"));
            Assert.False(File.Exists(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.TokenXml)));
        }

        [Fact]
        public void RequestIsPendingUntilProcessed()
        {
            int token = TokenManagement.CreateToken("dave", "PC4", DateTime.Now, ClientInterface.Web, SSActions.Unlock, SSStatus.Initiated,
                ClientInterface.UNKNOWN, null, null, null, null, string.Empty, Domain);
            Assert.True(TokenManagement.HasPendingRequest("dave", Domain, SSActions.Unlock));
            Assert.False(TokenManagement.HasPendingRequest("dave", Domain, SSActions.Reset));

            TokenManagement.UpdateToken(token, SSStatus.Success, ClientInterface.HelpDesk, null, DateTime.Now, "HD-PC", "helpdesk1", "unlocked");
            Assert.False(TokenManagement.HasPendingRequest("dave", Domain, SSActions.Unlock));
        }

        [Fact]
        public void UserIsBlockedForTheBlockTimeAfterHisLatestLock()
        {
            SSCommonMethods.DoCopyDefaultSettingsToDomainFolder(Domain, out string message);
            var am = new AccountManagement();
            am.ssVerificationObj.isUserBlock = true;
            am.ssVerificationObj.blocktime = 30;
            Assert.True(am.Save(Domain, out message), message);

            AuditManagement.CreateLog("erin", "PC5", DateTime.Now.AddDays(-1), ClientInterface.Web, AuditType.LOCK, SSActions.Reset, SSStatus.Failed, "too many wrong answers", 0, Domain);
            Assert.False(TokenManagement.IsLockedUser("erin", Domain, SSActions.Reset.ToString(), out int minutes));

            AuditManagement.CreateLog("erin", "PC5", DateTime.Now.AddMinutes(-10), ClientInterface.Web, AuditType.LOCK, SSActions.Reset, SSStatus.Failed, "too many wrong answers", 0, Domain);
            Assert.True(TokenManagement.IsLockedUser("erin", Domain, SSActions.Reset.ToString(), out minutes));
            Assert.InRange(minutes, 18, 20);
            Assert.False(TokenManagement.IsLockedUser("erin", Domain, SSActions.Unlock.ToString(), out minutes));
        }

        [Fact]
        public void EnrolmentIsSavedAndItsQuestionsReturned()
        {
            string data = new XElement("Enrollment",
                new XElement("uidata", new XElement("question", "First pet?"), new XElement("answer", PasswordUtils.GetEncryptPasswordString("Rex"))),
                new XElement("uidata", new XElement("question", "Home town?"), new XElement("answer", PasswordUtils.GetEncryptPasswordString("Oslo")))).ToString();

            Assert.False(EnrollManagement.IsRegistered("carol", Domain));
            Assert.True(EnrollManagement.SaveEnroll("carol", "PC3", DateTime.Now, data, ClientInterface.Web, AuthorizationType.User, false, Domain, out string message), message);

            Assert.True(EnrollManagement.IsRegistered("carol", Domain));
            Assert.False(EnrollManagement.IsRegistered("carol", "DC=other,DC=test"));
            Assert.Equal("First pet?<@<Home town?", EnrollManagement.GetRegisteredQuestins("carol", Domain, out message));
            Assert.Equal("Oslo", EnrollManagement.GetAnswer("carol", Domain, "Home town?"));
            Assert.DoesNotContain("Oslo", File.ReadAllText(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.EnrollXml)));

            // a re-enrolment leaves the enrolment of the same name in another domain as it was
            string other = new XElement("Enrollment", new XElement("uidata", new XElement("question", "Best friend?"), new XElement("answer", "x"))).ToString();
            Assert.True(EnrollManagement.SaveEnroll("carol", "PC9", DateTime.Now, other, ClientInterface.Web, AuthorizationType.User, false, "DC=other,DC=test", out message), message);
            Assert.True(EnrollManagement.SaveEnroll("carol", "PC3", DateTime.Now, data, ClientInterface.Web, AuthorizationType.User, true, Domain, out message), message);
            Assert.Equal("Best friend?", EnrollManagement.GetRegisteredQuestins("carol", "DC=other,DC=test", out message));
        }

        [Fact]
        public void MailVerificationCodeIsReadBackForItsToken()
        {
            Assert.True(VerificationManagement.SaveVerificationCode(7, DateTime.Now, "482913", out string message), message);
            Assert.True(VerificationManagement.SaveVerificationCode(8, DateTime.Now, "100200", out message), message);

            Assert.Equal("482913", VerificationManagement.GetVerificationCode(7));
            Assert.Equal(string.Empty, VerificationManagement.GetVerificationCode(9));
        }

        [Fact]
        public void ClientInstallIsRecordedPerDomain()
        {
            foreach (string[] install in new[] { new[] { Domain, "Installed" }, new[] { "DC=other,DC=test", "Installed" }, new[] { Domain, "Failed" } })
                Assert.True(VerificationManagement.SaveGinaInstallDetail("WS01", "ADMINPC", "administrator", install[1], string.Empty, install[0], "Install", "1.0", "http://localhost/portal", "Forgot your password?"));

            Assert.Equal("Failed", VerificationManagement.GetAllGinaDataByDomain(Domain).Rows.Cast<DataRow>().Single()[DBVariables.Status]);
            Assert.Equal("Installed", VerificationManagement.GetAllGinaDataByDomain("DC=other,DC=test").Rows.Cast<DataRow>().Single()[DBVariables.Status]);
        }

        [Fact]
        public void LicenceFileWhoseLicenceHasExpired()
        {
            // an evaluation licence that ran out yesterday, saved as the product saves one, in the form the service's start gives it
            var licence = new LicenseInfo { ScopeDn = Domain, NoOfLics = 10, ValidFrom = DateTime.Now.AddDays(-60), ValidUntil = DateTime.Now.AddDays(-1) };
            Assert.True(LicenceUtil.SaveEvaluationLicense(licence, out string message), message);
            var licences = new Licenses();
            licences.RegdLicenses.Add(LicenseInfo.ConvertLicKeyStrToClass(File.ReadAllText(SSCommanVariables.GetLicenseFilePath)));
            licences.GetXmlFromInstance().Save(SSCommanVariables.GetLicenseFilePath);

            Assert.Equal(LicStatus.LimitExceeds, LicenceUtil.IsValidTrialorLicensedVersion(Domain.ToLower(), out message));
            Assert.StartsWith("This license has expired.", message);
        }
    }
}
