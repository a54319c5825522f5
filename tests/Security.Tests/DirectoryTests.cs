using System.Collections.Generic;
using System.DirectoryServices;
using ADLibrary;
using GeneralLib;
using SelfServiceComman;
using Xunit;

namespace Security.Tests
{
    // Issue 4: the directory calls the product makes, against the LDAP stand-in's seed.
    public class DirectoryTests : IClassFixture<LdapServer>
    {
        const string Alice = "CN=Alice Able,OU=Staff," + LdapServer.Domain;
        readonly LdapServer server;

        public DirectoryTests(LdapServer server)
        {
            this.server = server;
        }

        [Fact]
        public void ScopeChecksAsConnectedAndAWrongPasswordGivesTheServersMessage()
        {
            Assert.True(ADCommonMethods.CheckScopeStatus(server.Scope(), null, out string message), message);
            Assert.Contains(server.Address, message);

            Assert.False(ADCommonMethods.CheckScopeStatus(server.Scope(password: "wrong"), null, out message));
            Assert.Contains("Invalid Credentials", message);
        }

        [Fact]
        public void ResetPasswordLetsTheUserLogInWithTheNewOneOnly()
        {
            Assert.True(ADCommonMethods.ResetPassword("CN=Dave Dunn,OU=Staff," + LdapServer.Domain, "Dave#456", server.Scope(), PasswordChangeOptions.NoChange, out string message), message);

            Assert.True(SydaVan.AuthorizationManager.IsLogin("dave", "Dave#456", server.Scope(), out message), message);
            Assert.False(SydaVan.AuthorizationManager.IsLogin("dave", "Dave#123", server.Scope(), out message));
            Assert.Contains("Invalid Credentials", message);
        }

        [Fact]
        public void ChangePasswordRefusesAWrongCurrentPasswordAndAcceptsTheRightOne()
        {
            Assert.False(ADCommonMethods.ChangePassword("alice", server.Scope(), "nope", "Alice#456", out string message));
            Assert.NotEmpty(message);

            Assert.True(ADCommonMethods.ChangePassword("alice", server.Scope(), "Alice#123", "Alice#456", out message), message);
            Assert.True(SydaVan.AuthorizationManager.IsLogin("alice", "Alice#456", server.Scope(), out message), message);
        }

        [Fact]
        public void UnlockClearsTheLockout()
        {
            string bob = "CN=Bob Baker,OU=Staff," + LdapServer.Domain;
            Assert.False(ADCommonMethods.CheckScopeStatus(server.Scope("bob", "Bob#123"), null, out string message));

            Assert.True(ADCommonMethods.Unlock(bob, server.Scope(), out message), message);

            Assert.Equal(0L, System.Convert.ToInt64(Read(bob, "lockoutTime")));
            Assert.True(SydaVan.AuthorizationManager.IsLogin("bob", "Bob#123", server.Scope(), out message), message);
        }

        [Fact]
        public void LogOnNameFindsTheUserByMail()
        {
            List<string> found = ADCommonMethods.LogOnName(server.Scope(), "mail", "alice@gardalin.test", out string message);
            Assert.Equal(new[] { "alice" }, found);
            Assert.Empty(ADCommonMethods.LogOnName(server.Scope(), "mail", "nobody@gardalin.test", out message));
        }

        [Fact]
        public void UpdateObjectChangesAnAttributeThatReadsBack()
        {
            var entry = new DirectoryEntry("LDAP://" + server.Address + "/" + Alice, "administrator", "Admin#123");
            string result = ADObjectCreationUtil.UpdateObject(entry, new Dictionary<string, object> { { "telephoneNumber", "+1 555 0101" } },
                GeneralLib.ADUtil.AttributeUpdationMode.IgnoreAttrbMissing, server.Scope(), AuditType.Profile, out bool success, null, out string message);

            Assert.True(success, result + message);
            Assert.Equal("+1 555 0101", Read(Alice, "telephoneNumber"));
        }

        [Fact]
        public void ObjectPickerSearchFindsTheUsersThatMatchWithTheirDNsAndAGroupSearchOnlyGroups()
        {
            Assert.Equal(new[] { "CN=Administrator,CN=Users," + LdapServer.Domain, Alice, "CN=Bob Baker,OU=Staff," + LdapServer.Domain,
                "CN=Carol Clark,OU=Staff," + LdapServer.Domain, "CN=Dave Dunn,OU=Staff," + LdapServer.Domain }, PickerSearch(GeneralLib.DesktopControls.ObjectType.User, "a*"));
            Assert.Equal(new[] { "CN=Domain Admins,CN=Users," + LdapServer.Domain, "CN=Domain Users,CN=Users," + LdapServer.Domain },
                PickerSearch(GeneralLib.DesktopControls.ObjectType.Group, "a*"));
        }

        // as FormObjectPicker runs it: over the scope, with the columns of SearchSetting.Load; the DNs of its "Displayed name in result" column
        string[] PickerSearch(GeneralLib.DesktopControls.ObjectType type, string keyword)
        {
            var columns = new List<string>(GeneralLib.DesktopControls.SearchSetting.Load(LdapServer.Domain).searchPars[type].propColList.Keys);
            var dns = new List<string>();
            bool canceled = false;
            GeneralLib.ADUtil.ObjectPickerUtil.SearchADObjects("", LdapServer.Domain, type, server.Scope(), keyword, null,
                (values, count) => dns.Add(values[columns.IndexOf(ValriRix.FormObjectPicker.SelectColumn)]), ref canceled);
            dns.Sort(System.StringComparer.Ordinal);
            return dns.ToArray();
        }

        object Read(string dn, string attribute)
        {
            using (var entry = new DirectoryEntry("LDAP://" + server.Address + "/" + dn, "administrator", "Admin#123"))
                return entry.Properties[attribute].Value;
        }
    }
}
