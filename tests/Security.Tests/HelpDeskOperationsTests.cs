using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using GeneralLib;
using GeneralLib.ADUtil;
using GeneralLib.DesktopControls;
using ISSManager;
using SelfServiceComman;
using SydaVan;
using Xunit;

namespace Security.Tests
{
    // The help desk's operations, reached as the help-desk portal reaches them (ServiceClient.GetHDClient),
    // with one help-desk role: the group "Help Desk" (dave) serves the members of "Self Service Users" (alice, bob, carol).
    public class HelpDeskOperationsTests : IClassFixture<HelpDeskOperationsTests.HelpDeskService>
    {
        const string HelpDesk = "Help Desk", Scope = LdapServer.Domain, Machine = "HD-PC";
        readonly HelpDeskService service;
        readonly IHDClient hd;

        public class HelpDeskService : IDisposable
        {
            public readonly RunningService Service = new RunningService();
            public readonly ServiceClient Client;
            public readonly IHDClient HelpDeskClient;

            public HelpDeskService()
            {
                var am = new AccountManagement();
                am.hdMgrObj.helpdeskRolesDic[Guid(1201)] = Guid(1202);
                am.hdMgrObj.ShowUnlock = false;
                am.hdMgrObj.emailNotify[EmailNotifyType.HelpDeskUser] = new EmailNotify { NotifyType = EmailNotifyType.HelpDeskUser, Status = true, Subject = "Account unlocked", Content = "Your account is unlocked." };
                am.propertiesObj.AdPropertyTabs.Add(new ADPropertiesTabConfig { Name = "General", AdPropertyParams = new List<ADPropertyParameters> { new ADPropertyParameters { LdapName = "department", DisplayName = "Department", Editable = true } } });
                Service.WriteConfig(Path.Combine(Scope, SSCommanVariables.AccMgmtSettingsFileName), am.GetXMLFromInstance());
                Service.WriteConfig(Path.Combine(Scope, SSCommanVariables.MailServerConfigurationFileName), new MailServerConfiguration { HostName = "127.0.0.1", Port = Service.MailPort, SenderId = "helpdesk@gardalin.test" }.ConvertInstanceToXml());
                Client = Service.Start();
                // one help-desk channel for the class, as one portal session holds it
                HelpDeskClient = Client.GetHDClient("dave", "Dave#123", Scope, out string message);
                ((System.ServiceModel.IContextChannel)HelpDeskClient).OperationTimeout = TimeSpan.FromMinutes(1);
            }

            static string Guid(int number)
            {
                return "a0d1e5f0-0000-4000-8000-00000000" + number.ToString("D4");
            }

            public void Dispose()
            {
                Client.Dispose();
                Service.Dispose();
            }
        }

        public HelpDeskOperationsTests(HelpDeskService service)
        {
            this.service = service;
            hd = service.HelpDeskClient;
            Assert.NotNull(hd);
        }

        string Records(string file)
        {
            return service.Service.Records(file);
        }

        object Read(string user, string attribute)
        {
            using (var entry = new DirectoryEntry("LDAP://" + service.Service.Ldap.Address + "/CN=" + user + ",OU=Staff," + Scope, "administrator", "Admin#123"))
                return entry.Properties[attribute].Value;
        }

        void LockOut(string user)
        {
            using (var entry = new DirectoryEntry("LDAP://" + service.Service.Ldap.Address + "/CN=" + user + ",OU=Staff," + Scope, "administrator", "Admin#123"))
            {
                entry.Properties["lockoutTime"].Value = "133600000000000000";
                entry.CommitChanges();
            }
        }

        [Fact]
        public void HelpDeskMemberSignsInWithTheRightsOfItsRole()
        {
            Assert.True(hd.IsValidHelpDesk("dave", "Dave#123", Scope, ClientInterface.HelpDesk, Machine, out string message, out LicStatus licStatus), message);
            Assert.Equal(LicStatus.Valid, licStatus);
            Assert.True(hd.LoginHelpDesk("dave", "Dave#123", Scope, out message), message);
            Assert.True(hd.HDHasPermission(HelpDesk, "alice", Scope, out message), message);

            hd.HDControlVisibility(Scope, out bool reset, out bool unlock, out bool updateProfile, out bool other);
            Assert.True(reset && updateProfile && other);
            Assert.False(unlock);
            Assert.Single(hd.GetHelpDeskSettings("dave", Scope).helpdeskRolesDic);
            Assert.Contains("<UserName>dave</UserName>", Records(SSCommanVariables.AuditXml));
        }

        [Fact]
        public void UsersOutsideTheRoleAreRefused()
        {
            Assert.False(hd.IsValidHelpDesk("alice", "Alice#123", Scope, ClientInterface.HelpDesk, Machine, out string message, out LicStatus licStatus));
            Assert.Equal("HelpDesk user is invalid", message);
            Assert.False(hd.IsValidHelpDesk("dave", "wrong", Scope, ClientInterface.HelpDesk, Machine, out message, out licStatus));
            Assert.False(hd.LoginHelpDesk("dave", "wrong", Scope, out message));

            // dave is no member of the users the role serves; "nobody" is no user at all
            Assert.False(hd.HDHasPermission(HelpDesk, "dave", Scope, out message));
            Assert.Equal(-1, hd.HDPasswordResetInit("dave", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out string info, out message));
            Assert.Equal(Msg.NotAuthorized, message);
            Assert.Equal(-1, hd.HDPasswordResetInit("nobody", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out info, out message));
            Assert.Equal(Msg.InValidUser, message);
            Assert.Equal(-1, hd.HDPasswordResetInit(@"al\69ce", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out info, out message));
            Assert.Equal(Msg.InValidUser, message);
            Assert.False(hd.HDProcessUnlock(HelpDesk, Machine, "dave", Scope, ClientInterface.HelpDesk, out message));
            Assert.Equal(Msg.NotAuthorized, message);
        }

        // what the rights checks match a user by: its OU, its groups and (unless direct groups only) the groups they belong to
        [Fact]
        public void RightsMatchTheUsersOuAndTheGroupsItsGroupsBelongTo()
        {
            ScopeManagement scope = service.Service.Ldap.Scope();
            string staff = "OU=Staff," + Scope, helpDesk = "CN=Help Desk," + staff, selfService = "CN=Self Service Users," + staff;
            Assert.Contains(staff.ToLower(), AuthorizationManager.GetPossibleUserOccurances("alice", scope, true, true));

            AuthorizationManager.accountManagement.hdMgrObj.helpdeskRolesDic[helpDesk] = "CN=Alice Able," + staff;
            Assert.Empty(AuthorizationManager.ValidRequestMembers(helpDesk, new List<string> { staff }, scope, out string message));

            using (var group = new DirectoryEntry("LDAP://" + service.Service.Ldap.Address + "/" + selfService, "administrator", "Admin#123"))
            {
                group.Properties["member"].Add(helpDesk);
                group.CommitChanges();
                try
                {
                    Assert.Contains(selfService, AuthorizationManager.GetPossibleUserOccurances("dave", scope, false, false));
                    Assert.DoesNotContain(selfService, AuthorizationManager.GetPossibleUserOccurances("dave", scope, false, true));
                }
                finally
                {
                    group.Properties["member"].Remove(helpDesk);
                    group.CommitChanges();
                }
            }
        }

        [Fact]
        public void ResetRequestIsListedProcessedAndReadAsProcessed()
        {
            DateTime since = DateTime.Now.AddSeconds(-1);
            int token = hd.HDPasswordResetInit("alice", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out string info, out string message);
            Assert.True(token > 0, message);

            DataTable pending = hd.GetHelpDeskNotifyReports(HelpDesk, Scope, since, out message);
            Assert.Contains(token.ToString(), pending.Rows.Cast<DataRow>().Select(r => r[DBVariables.Token].ToString()));

            TokenManagement request = hd.GetTokenObjectByToken(token);
            Assert.Equal("alice", request.UserName);
            Assert.True(hd.HDProcessResetRequest(request, false, false, false, "Alice#456", out message), message);

            ICommonClient common = service.Client.GetCommonClient(out message);
            Assert.True(common.CheckUserStatus("alice", "Alice#456", Scope, out message), message);
            Assert.True(common.CheckRequestStatus(Scope, "alice", token, "en", out SSActions action, out SSStatus status, out message), message);
            Assert.Equal(SSActions.ResetPassword, action);
            Assert.Equal(SSStatus.Success, status);
        }

        [Fact]
        public void ResetWithItsTokenEnablesTheAccount()
        {
            int token = hd.HDPasswordResetInit("carol", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out string info, out string message);
            Assert.True(hd.HDPasswordReset("carol", Scope, token, true, false, "Carol#456", PasswordChangeOptions.NoChange, out message), message);

            Assert.Equal("512", Read("Carol Clark", "userAccountControl").ToString());
            Assert.True(AuthorizationManager.IsLogin("carol", "Carol#456", service.Service.Ldap.Scope(), out message), message);
            Assert.Equal(SSStatus.Success, hd.GetTokenObjectByToken(token).Status);
        }

        [Fact]
        public void UnlockClearsTheLockoutAndItsMailCarriesTheToken()
        {
            LockOut("Bob Baker");
            Assert.True(hd.HDProcessUnlock(HelpDesk, Machine, "bob", Scope, ClientInterface.HelpDesk, out string message), message);
            Assert.Equal(0L, Convert.ToInt64(Read("Bob Baker", "lockoutTime")));

            DataTable done = hd.GetHelpDeskProcessReports(HelpDesk, Scope, SSActions.UnlockAccount, SSStatus.Success, DateTime.Today, DateTime.Today, out message);
            string token = done.Rows.Cast<DataRow>().Last(r => r[DBVariables.UserName].ToString() == "bob")[DBVariables.Token].ToString();
            Assert.Equal(HelpDesk, hd.GetTokenObjectByToken(int.Parse(token)).ApprovalBy);
            for (int i = 0; i < 40 && !Records(SSCommanVariables.AuditXml).Contains("<Token>" + token + "</Token>"); i++)
                System.Threading.Thread.Sleep(250);
            Assert.Contains("<Token>" + token + "</Token>", Records(SSCommanVariables.AuditXml));
        }

        [Fact]
        public void ProfileEditByTheHelpDeskLandsInTheDirectory()
        {
            string template = hd.HDLoadTemplateWithValues(HelpDesk, "alice", Scope, out string message);
            Assert.Contains("Value=\"Sales\"", template);

            var data = new Dictionary<string, object> { { "department", "Support" } };
            hd.HDUpdateObject(HelpDesk, "alice", data, AttributeUpdationMode.AbortIfAttrbMissing.ToString(), Scope, Machine, ClientInterface.HelpDesk, out message);
            Assert.Equal("Support", Read("Alice Able", "department"));

            DataTable edits = hd.GetHelpDeskProcessReports(HelpDesk, Scope, SSActions.UpdateProperties, SSStatus.Success, DateTime.Today, DateTime.Today, out message);
            int token = int.Parse(edits.Rows.Cast<DataRow>().Last(r => r[DBVariables.UserName].ToString() == "alice")[DBVariables.Token].ToString());
            Assert.Equal("Support", hd.GetUpdateProfileData(token)["department"][0]);
        }

        [Fact]
        public void RequestTokensKeepTheDataTheHelpDeskGivesThem()
        {
            int token = hd.HDPasswordResetInit("bob", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out string info, out string message);
            Assert.True(hd.UpdateToken(token, SSStatus.Pending, ClientInterface.HelpDesk, "telephoneNumber|+1 555 0102", DateTime.Now, Machine, HelpDesk, "called back"));
            Assert.Equal("+1 555 0102", hd.GetOtherRequestData(token)["telephoneNumber"]);
            Assert.Equal("called back", hd.GetTokenMessage(token));
            // processed as a profile update, data that is none is refused with the reason
            Assert.Equal(string.Empty, hd.HDProcessUpdateRequest(AttributeUpdationMode.AbortIfAttrbMissing, hd.GetTokenObjectByToken(token), out message));
            Assert.NotEmpty(message);

            Assert.True(hd.HDProcessRequest(token, Scope, HelpDesk, ClientInterface.HelpDesk, Machine, SSStatus.Rejected, "not verified"));
            Assert.Equal(SSStatus.Rejected, hd.GetTokenObjectByToken(token).Status);
            Assert.Equal("bob", hd.GetUserLogonName("CN=Bob Baker,OU=Staff," + Scope, Scope, out message));
        }

        [Fact]
        public void RequestIsProcessedAsTheProfileUpdateAndUnlockItAsksFor()
        {
            LockOut("Bob Baker");
            int token = hd.HDPasswordResetInit("bob", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out string info, out string message);
            string data = "<ProfileUpdate><ProfileItem Name=\"telephoneNumber\" DisplayValue=\"+1 555 0199\" Value=\"+1 555 0199\" /></ProfileUpdate>";
            Assert.True(hd.UpdateToken(token, SSStatus.Pending, ClientInterface.HelpDesk, data, DateTime.Now, Machine, HelpDesk, string.Empty));

            TokenManagement request = hd.GetTokenObjectByToken(token);
            Assert.DoesNotContain("error", hd.HDProcessUpdateRequest(AttributeUpdationMode.AbortIfAttrbMissing, request, out message));
            Assert.Equal("+1 555 0199", Read("Bob Baker", "telephoneNumber"));
            Assert.True(hd.HDProcessUnlockRequest(request, out message), message);
            Assert.Equal(0L, Convert.ToInt64(Read("Bob Baker", "lockoutTime")));
            Assert.Equal(SSStatus.Success, hd.GetTokenObjectByToken(token).Status);
        }

        [Fact]
        public void ReportsListTheHelpDesksActionsForTheDatesGiven()
        {
            int token = hd.HDPasswordResetInit("alice", Scope, HelpDesk, ClientInterface.HelpDesk, Machine, out string info, out string message);
            hd.HDUpdateObject(HelpDesk, "dave", new Dictionary<string, object> { { "title", "Help desk lead" } }, AttributeUpdationMode.IgnoreAttrbMissing.ToString(), Scope, Machine, ClientInterface.HelpDesk, out message);

            DataTable today = hd.GetHelpDeskProcessReports(HelpDesk, Scope, SSActions.All, SSStatus.All, DateTime.Today, DateTime.Today, out message);
            List<string> users = today.Rows.Cast<DataRow>().Select(r => r[DBVariables.UserName].ToString()).ToList();
            Assert.Contains(token.ToString(), today.Rows.Cast<DataRow>().Select(r => r[DBVariables.Token].ToString()));
            Assert.DoesNotContain("dave", users);
            Assert.Equal(0, hd.GetHelpDeskProcessReports(HelpDesk, Scope, SSActions.All, SSStatus.All, DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1), out message).Rows.Count);
        }
    }
}
