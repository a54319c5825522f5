using System.Collections.Generic;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;
using ADLibrary;
using GeneralLib;
using SelfServiceComman;
using Xunit;

namespace Security.Tests
{
    // The directory calls the product makes, against the LDAP stand-in's seed.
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

            // a photo file that is not there fails, though the title after it is written
            ADObjectCreationUtil.UpdateObject(entry, new Dictionary<string, object> { { "jpegPhoto", "/no/such/photo.jpg" }, { "title", "Clerk" } },
                GeneralLib.ADUtil.AttributeUpdationMode.IgnoreAttrbMissing, server.Scope(), AuditType.Profile, out success, null, out message);
            Assert.False(success, message);
            Assert.Equal("Clerk", Read(Alice, "title"));
        }

        [Fact]
        public void UpdateObjectRemovesTheUserFromAGroupWithAHyphenInItsName()
        {
            string group = "CN=Tier-1 Support,OU=Staff," + LdapServer.Domain;
            using (var staff = new DirectoryEntry("LDAP://" + server.Address + "/OU=Staff," + LdapServer.Domain, "administrator", "Admin#123"))
            using (DirectoryEntry created = staff.Children.Add("CN=Tier-1 Support", "group"))
            {
                created.Properties["cn"].Add("Tier-1 Support");
                created.Properties["groupType"].Add(-2147483646);
                created.Properties["member"].Add(Alice);
                created.CommitChanges();
            }
            var entry = new DirectoryEntry("LDAP://" + server.Address + "/" + Alice, "administrator", "Admin#123");
            ADObjectCreationUtil.UpdateObject(entry, new Dictionary<string, object> { { "member", "-" + group } },
                GeneralLib.ADUtil.AttributeUpdationMode.IgnoreAttrbMissing, server.Scope(), AuditType.Profile, out _, null, out _);

            Assert.Null(Read(group, "member"));
        }

        [Fact]
        public void AttributeValueGivesTheSidAndGuidOfAUser()
        {
            DomainSettings.ConfiguredScopes = new Dictionary<string, ScopeManagement> { { LdapServer.Domain.ToLower(), server.Scope() } };
            try
            {
                Assert.Equal("S-1-5-21-1111111111-2222222222-3333333333-1101", ADCommonMethods.GetAttributeValue("alice", LdapServer.Domain, "objectSid", out string message));
                Assert.Equal("a0d1e5f0-0000-4000-8000-000000001101", ADCommonMethods.GetAttributeValue("alice", LdapServer.Domain, "objectGUID", out message));
            }
            finally
            {
                DomainSettings.ConfiguredScopes = null;
            }
        }

        [Fact]
        public void PasswordPoliciesGiveAgesInDaysAndDurationsInMinutes()
        {
            using (var pso = new DirectoryEntry("LDAP://" + server.Address + "/CN=Staff PSO,CN=Password Settings Container,CN=System," + LdapServer.Domain, "administrator", "Admin#123"))
            {
                pso.Properties["msDS-LockoutDuration"].Value = -54000000000L; // 90 minutes
                pso.CommitChanges();
            }
            PasswordPolicyInfo staff = Assert.Single(ADCommonMethods.GetPolicies(server.Scope()));
            Assert.Equal(new object[] { "Staff PSO", 10, 12, true, 10, 1, 60, 3, 90, 30 }, new object[] { staff.PolicyName, staff.MinPasswordLength,
                staff.PasswordHistoryLength, staff.PasswordComplexity, staff.Precedence, staff.MinPasswordAge, staff.MaxPasswordAge, staff.LockoutThreshold, staff.LockoutDuration, staff.LockoutObservation });

            PasswordPolicyInfo domain = ADCommonMethods.GetLocalPasswordPolicy(server.Scope());
            Assert.Equal(new[] { 7, 24, 1, 42, 5, 30, 30 }, new[] { domain.MinPasswordLength, domain.PasswordHistoryLength, domain.MinPasswordAge,
                domain.MaxPasswordAge, domain.LockoutThreshold, domain.LockoutDuration, domain.LockoutObservation });
        }

        [Fact]
        public void ObjectPickerSearchFindsTheUsersThatMatchWithTheirDNsAndAGroupSearchOnlyGroups()
        {
            Assert.Equal(new[] { "CN=Administrator,CN=Users," + LdapServer.Domain, Alice, "CN=Bob Baker,OU=Staff," + LdapServer.Domain,
                "CN=Carol Clark,OU=Staff," + LdapServer.Domain, "CN=Dave Dunn,OU=Staff," + LdapServer.Domain }, PickerSearch(GeneralLib.DesktopControls.ObjectType.User, "a*"));
            Assert.Equal(new[] { "CN=Domain Admins,CN=Users," + LdapServer.Domain, "CN=Domain Users,CN=Users," + LdapServer.Domain },
                PickerSearch(GeneralLib.DesktopControls.ObjectType.Group, "a*"));
        }

        [Fact]
        public void ObjectPickerShowsWhyASearchFailed()
        {
            ScopeManagement scope = server.Scope();
            scope.DomainControllers[0] = "127.0.0.1:" + LdapServer.FreePort(); // a directory that does not answer
            var settings = new DomainSettings();
            settings.Scopes.Add(scope);
            SSCommonMethods.SaveSettings(settings.ConvertInstanceToString(), SSCommanVariables.DomainSettingsFileName);
            ValriRix.FormBase.CurrentDomainScope = LdapServer.Domain;
            using (var picker = new ValriRix.FormObjectPicker())
            using (var timer = new Timer { Interval = 100 })
            {
                Control progress = picker.Controls.Find("lbl_Progress", true)[0];
                int ticks = 0;
                timer.Tick += (s, e) => { if (progress.Text != "Searching..." || ++ticks == 100) picker.Close(); };
                picker.Shown += (s, e) => timer.Start();
                picker.SearchFromOutSide("a*");
                Application.Run(picker);
                Assert.Contains("Connect Error", progress.Text);
            }
        }

        [Fact]
        public void PickerControlsPaintTheirBackgroundAndEditBox()
        {
            // the progress bar's part not yet filled shows its background
            var bar = new ValriRix.BELLARIAProgressBar { Maximum = 100, Value = 50, Size = new Size(100, 14) };
            var image = new Bitmap(100, 14);
            bar.DrawToBitmap(image, new Rectangle(0, 0, 100, 14));
            Assert.Equal(bar.BackColor.ToArgb(), image.GetPixel(90, 7).ToArgb());

            // an editable combo box shows one edit box with its text, however often it paints
            var combo = new ValriRix.BELLARIAComboBox { DropDownStyle = ComboBoxStyle.DropDown, Text = "User" };
            combo.DrawToBitmap(new Bitmap(combo.Width, combo.Height), combo.ClientRectangle);
            combo.DrawToBitmap(new Bitmap(combo.Width, combo.Height), combo.ClientRectangle);
            Assert.Equal("User", Assert.IsType<TextBox>(Assert.Single(combo.Controls)).Text);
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
