using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using GeneralLib;
using GeneralLib.DesktopControls;
using GeneralLib.PasswordUtil;
using ISSManager;
using SelfServiceComman;
using Xunit;

namespace Security.Tests
{
    // The service with the scope's self-service settings (written through the product's own classes
    // under the names the service reads), reached as the user portal reaches it (ISSManager.ServiceClient).
    public sealed class UserPortal : IDisposable
    {
        public const string Domain = LdapServer.Domain, Language = "en-GB";
        public static readonly string[] Questions = { "Name of your first school?", "City where you were born?", "Name of your first pet?" };
        public static readonly string[] Answers = { "Hillside", "Lyon city", "Rexford" };
        public readonly RunningService Service = new RunningService();
        public readonly Dictionary<string, string> Passwords = new Dictionary<string, string> { { "alice", "Alice#123" }, { "bob", "Bob#123" }, { "dave", "Dave#123" } };
        public readonly ServiceClient Client;
        public readonly ICommonClient Common;

        public UserPortal()
        {
            WriteSettings(Settings());
            var mail = new MailServerConfiguration { HostName = "127.0.0.1", Port = Service.MailPort, SenderId = "selfservice@gardalin.test", LoginMailId = string.Empty, LoginPassword = string.Empty };
            Service.WriteConfig(Path.Combine(Domain, SSCommanVariables.MailServerConfigurationFileName), mail.ConvertInstanceToXml());

            Client = Service.Start();
            Common = Client.GetCommonClient(out string message);
        }

        /// <summary>The scope's self-service settings of these tests: enrolment of three questions, verification by the
        /// questions (all three enrolled, though two is the minimum) then a mailed code, find logon name by mail,
        /// notifications, a profile page with the department.</summary>
        public AccountManagement Settings()
        {
            var am = new AccountManagement();
            am.ssRegObj.Questionlist.AddRange(Questions);
            am.ssVerificationObj.noofAnsNeeded = 2;
            am.ssVerificationObj.chkEmail = true;
            am.ssVerificationObj.isUserBlock = true;
            am.ssVerificationObj.emailattr = SSCommanVariables.DefaultMailAttr;
            am.ssVerificationObj.subject = "Your verification code";
            am.ssVerificationObj.content = "Your code is <<_verificationCode>>.";
            am.ulogonSettings.ldabAttr = "mail";
            am.ulogonSettings.displayName = "Mail address";
            am.ulogonSettings.emailattr = SSCommanVariables.DefaultMailAttr;
            am.ulogonSettings.subject = "Your logon name";
            am.ulogonSettings.content = "Your logon name is <<sAMAccountName>>.";
            am.ssSelfService.ListSelfService.Add(ObjectGuid("CN=Self Service Users,OU=Staff," + Domain));
            am.ssSelfService.ssPasswordResetSettings.RandomPasswordSettings = VisibleTypes.Visible;
            foreach (EmailNotifyType type in new[] { EmailNotifyType.SelfServiceEnrollment, EmailNotifyType.Password, EmailNotifyType.User })
                am.ssSelfService.emailNotify[type] = new EmailNotify { NotifyType = type, Status = true, Subject = type + " notification", Content = "Dear <<displayName>>, done." };
            var tab = new ADPropertiesTabConfig { Name = "General" };
            tab.AdPropertyParams.Add(new ADPropertyParameters { LdapName = "department", DisplayName = "Department", Editable = true });
            am.propertiesObj.AdPropertyTabs.Add(tab);
            return am;
        }

        public void WriteSettings(AccountManagement am)
        {
            Service.WriteConfig(Path.Combine(Domain, SSCommanVariables.AccMgmtSettingsFileName), am.GetXMLFromInstance());
        }

        /// <summary>The directory as its administrator sees it (the ADSI stand-in).</summary>
        public DirectoryEntry Entry(string dn)
        {
            return new DirectoryEntry("LDAP://" + Service.Ldap.Address + "/" + dn, "administrator", "Admin#123");
        }

        string ObjectGuid(string dn)
        {
            using (DirectoryEntry entry = Entry(dn))
                return new Guid((byte[])entry.Properties["objectGUID"].Value).ToString();
        }

        public IUserClient User(string name)
        {
            IUserClient user = Client.GetUserClient(name, Passwords[name], Domain, out string message);
            Assert.True(user != null, message);
            return user;
        }

        /// <summary>Enrols the questions with the answers given, as the portal's enrolment page does after sign-in.</summary>
        public bool Enrol(IUserClient user, string name, string[] answers, out string message)
        {
            user.LoginUser(name, Passwords[name], "PC1", ClientInterface.Web, Domain, out message, out bool registered, out bool selfService, out bool helpDesk, out bool licensed, Language);
            string data = new XElement("Enrollment", Questions.Zip(answers, (q, a) =>
                new XElement("uidata", new XElement("question", q), new XElement("answer", PasswordUtils.GetEncryptPasswordString(a))))).ToString();
            return user.SaveEnroll(name, "PC1", DateTime.Now, data, ClientInterface.Web, AuthorizationType.User, registered, Domain, true, Language, out message);
        }

        /// <summary>Forgot password / unlock up to a verified request: the questions, then the code mailed to the address.</summary>
        public int Verify(string name, string address, SSActions action)
        {
            Common.BeforeResetOrUnlockInit(name, Domain, "PC1", ClientInterface.Web, action, out int token, out State state, out bool selfService, Language, out string message);
            Assert.True(state == State.QA_VALIDATION, state + ": " + message);
            for (int i = 0; i < Questions.Length; i++)
                Assert.True(Common.IsValidAnswer(token, name, Domain, Questions[i], Answers[i], Language, out message), message);
            Assert.True(Common.IsValidCode(token, Code(address)));
            return token;
        }

        public string Code(string address)
        {
            return Regex.Match(Mail(address, "Your verification code"), "Your code is ([A-Z]+)\\.").Groups[1].Value;
        }

        /// <summary>The last mail the mail stand-in received for the address under the subject (waits for one).</summary>
        public string Mail(string to, string subject)
        {
            for (int i = 0; i < 100; i++)
            {
                string found = (Directory.Exists(Service.Mails) ? Directory.GetFiles(Service.Mails) : new string[0]).OrderBy(f => f).Select(File.ReadAllText)
                    .LastOrDefault(m => Regex.IsMatch(m, "^X-Rcpt-To: " + to + "\r?$(?s:.*)^Subject: " + subject + "\r?$", RegexOptions.Multiline));
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            return string.Empty;
        }

        /// <summary>The audit records of a user's action with the status (and audit type) given (read again while the
        /// service is writing the file, e.g. a notification's record).</summary>
        public List<XElement> Audit(string user, SSActions action, SSStatus status, AuditType? type = null)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return XElement.Parse(Service.Records(SSCommanVariables.AuditXml)).Elements("Item")
                        .Where(i => (string)i.Element("UserName") == user && (string)i.Element("Action") == action.ToString() && (string)i.Element("Status") == status.ToString()
                            && (type == null || (string)i.Element("AuditType") == ((int)type).ToString())).ToList();
                }
                catch (System.Xml.XmlException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            Client.Dispose();
            Service.Dispose();
        }
    }

    public class UserOperationsTests : IClassFixture<UserPortal>
    {
        const string Domain = UserPortal.Domain, Language = UserPortal.Language;
        readonly UserPortal portal;
        readonly ICommonClient common;

        public UserOperationsTests(UserPortal portal)
        {
            this.portal = portal;
            common = portal.Common;
        }

        [Fact]
        public void SignInShowsWhatTheUserMayDoInTheTrialOfANewInstall()
        {
            Assert.True(common.AllSettingsConfigured(out MissingConfiguration missing));
            common.FrontControlVisibility(Domain, out bool reset, out bool unlock, out bool change, out bool profile, out bool history, out bool findLogonName, out bool checkRequest);
            Assert.True(reset && unlock && findLogonName);
            Assert.True(common.ActionVisibilty(Domain, SSActions.GET_RESETPASSWORD_AUTH, Language, out string message), message);
            Assert.Equal(VisibleTypes.Visible, common.GetPasswordResetSettings("alice", Domain, ClientInterface.Web, SSActions.ResetPassword, Language, out int minimumLength, out message).RandomPasswordSettings);

            IUserClient user = portal.User("alice");
            Assert.True(user.LoginUser("alice", portal.Passwords["alice"], "PC1", ClientInterface.Web, Domain, out message, out bool registered, out bool selfService, out bool helpDesk, out bool licensed, Language), message);
            Assert.True(selfService && licensed);
            Assert.True(user.GetSelfServiceSettings(Domain).ShowChangePassword);
            Assert.NotEmpty(portal.Audit("alice", SSActions.Login, SSStatus.Success));
        }

        [Fact]
        public void AUserOutsideTheSelfServiceGroupsIsRefusedAtSignIn()
        {
            Assert.False(portal.User("dave").LoginUser("dave", portal.Passwords["dave"], "PC2", ClientInterface.Web, Domain, out string message, out bool registered, out bool selfService, out bool helpDesk, out bool licensed, Language));
            Assert.Equal("You are not allowed to use self-service or the help desk.", message);
            Assert.NotEmpty(portal.Audit("dave", SSActions.Login, SSStatus.Failed));
        }

        [Fact]
        public void AUserEnrolsThreeQuestionsWithTheAnswersStoredEncrypted()
        {
            IUserClient user = portal.User("alice");
            Assert.Equal(new[] { "You may write up to 2 questions of your own.", "A question of your own must have at least 15 characters.",
                "Each answer must have at least 5 characters.", "Each question must have a different answer." }, user.GetEntrollInfo("alice", Domain, Language, out string message));

            Assert.True(portal.Enrol(user, "alice", UserPortal.Answers, out message), message);

            user.LoginUser("alice", portal.Passwords["alice"], "PC1", ClientInterface.Web, Domain, out message, out bool registered, out bool selfService, out bool helpDesk, out bool licensed, Language);
            Assert.True(registered);
            string records = portal.Service.Records(SSCommanVariables.EnrollXml);
            Assert.Contains(UserPortal.Questions[2], records);
            Assert.DoesNotContain(UserPortal.Answers[2], records);
            Assert.NotEmpty(portal.Audit("alice", SSActions.Register, SSStatus.Success));
            Assert.Contains("Dear Alice Able, done.", portal.Mail("alice@gardalin.test", "SelfServiceEnrollment notification"));
            Assert.NotEmpty(portal.Audit("alice", SSActions.NotifyMailSend, SSStatus.Success));
        }

        [Fact]
        public void EnrolmentRefusesAnswersTooShortOrAlike()
        {
            IUserClient user = portal.User("alice");
            Assert.False(portal.Enrol(user, "alice", new[] { "Hillside", "Lyon", "Rexford" }, out string message));
            Assert.Equal("Your answers were not saved: An answer is too short.", message);
            Assert.False(portal.Enrol(user, "alice", new[] { "Hillside", "Hillside", "Rexford" }, out message));
            Assert.Equal("Your answers were not saved: Each question must have a different answer.", message);
            Assert.Equal(2, portal.Audit("alice", SSActions.Register, SSStatus.Failed).Count);
        }

        [Fact]
        public void ForgotPasswordResetsItAfterTheQuestionsAndTheMailedCode()
        {
            Assert.True(portal.Enrol(portal.User("alice"), "alice", UserPortal.Answers, out string message), message);

            common.BeforeResetOrUnlockInit("alice", Domain, "PC1", ClientInterface.Web, SSActions.ResetPassword, out int token, out State state, out bool selfService, Language, out message);
            Assert.Equal(State.QA_VALIDATION, state);
            Assert.Equal(3, common.GetResetUnlockQuestionSteps(Domain, out state, out int tries, out int lockMinutes));
            Assert.Equal(UserPortal.Questions, common.GetRegisterdQuestion(token, "alice", out message).Split(new[] { "<@<" }, StringSplitOptions.None));

            Assert.False(common.IsValidAnswer(token, "alice", Domain, UserPortal.Questions[0], "Nowhere", Language, out message));
            for (int i = 0; i < 3; i++)
                Assert.True(common.IsValidAnswer(token, "alice", Domain, UserPortal.Questions[i], UserPortal.Answers[i], Language, out message), message);
            Assert.Equal("A verification code has been sent to your mail address.", message);
            string code = portal.Code("alice@gardalin.test");
            Assert.False(common.IsValidCode(token, "WRONGCODE"));
            Assert.True(common.IsValidCode(token, code));

            string password = "Alice#" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(common.ResetPassword(token, "alice", false, false, false, password, AuditType.Modify, string.Empty, out message), message);
            Assert.False(common.CheckUserStatus("alice", portal.Passwords["alice"], Domain, out message));
            portal.Passwords["alice"] = password;
            Assert.True(common.CheckUserStatus("alice", password, Domain, out message), message);

            Assert.Single(portal.Audit("alice", SSActions.ResetPassword, SSStatus.Failed, AuditType.Authentication));
            Assert.NotEmpty(portal.Audit("alice", SSActions.ResetPassword, SSStatus.Success, AuditType.Modify));
            Assert.Contains("Dear Alice Able, done.", portal.Mail("alice@gardalin.test", "Password notification"));
        }

        [Fact]
        public void AUserWhoHasNotEnrolledIsToldSoByTheWizard()
        {
            common.BeforeResetOrUnlockInit("carol", Domain, "PC4", ClientInterface.Web, SSActions.Unlock, out int token, out State state, out bool selfService, Language, out string message);
            Assert.Equal(State.ENROLLMENT_FAILED, state);
            Assert.Equal("You have not enrolled: sign in and answer your security questions first.", message);
            // another user's answers do not verify carol's request
            Assert.True(portal.Enrol(portal.User("alice"), "alice", UserPortal.Answers, out message), message);
            Assert.False(common.IsValidAnswer(token, "alice", Domain, UserPortal.Questions[0], UserPortal.Answers[0], Language, out message));

            // the same with the questions alone (dave, once the help desk's group may use self-service)
            AccountManagement am = portal.Settings();
            am.ssVerificationObj.chkEmail = false;
            am.ssSelfService.ListSelfService.Add("a0d1e5f0-0000-4000-8000-000000001201");
            portal.WriteSettings(am);
            try
            {
                common.BeforeResetOrUnlockInit("dave", Domain, "PC2", ClientInterface.Web, SSActions.Unlock, out token, out state, out selfService, Language, out message);
                Assert.Equal(State.ENROLLMENT_FAILED, state);
            }
            finally
            {
                portal.WriteSettings(portal.Settings());
            }
        }

        [Fact]
        public void VerificationByMailAloneFindsTheMailServerSettings()
        {
            AccountManagement am = portal.Settings();
            am.ssVerificationObj.chkAnsQue = false;
            portal.WriteSettings(am);
            try
            {
                // carol (disabled) has no mail address: the mail step starts, and its code can't be sent
                common.BeforeResetOrUnlockInit("carol", Domain, "PC4", ClientInterface.Web, SSActions.ResetPassword, out int token, out State state, out bool selfService, Language, out string message);
                Assert.Equal(State.EMAIL_CODE_VALIDATION, state);
                Assert.Equal("The verification code was not sent: no mail address is set for your account.", message);
            }
            finally
            {
                portal.WriteSettings(portal.Settings());
            }
        }

        [Fact]
        public void WrongAnswersUpToTheLimitLockTheUserOutOfTheWizardAndOtherNamesGetNoQuestions()
        {
            Assert.True(portal.Enrol(portal.User("alice"), "alice", UserPortal.Answers, out string message), message);
            common.BeforeResetOrUnlockInit("alice", Domain, "PC1", ClientInterface.Web, SSActions.Unlock, out int token, out State state, out bool selfService, Language, out message);
            Assert.Equal(State.QA_VALIDATION, state);
            Assert.Equal(string.Empty, common.GetRegisterdQuestion(token, "ali", out message));

            for (int i = 0; i < 3; i++)
                Assert.False(common.IsValidAnswer(token, "alice", Domain, UserPortal.Questions[i], "Nowhere", Language, out message));
            Assert.False(common.ResetPassword(token, "alice", false, false, false, "Alice#999999", AuditType.Modify, string.Empty, out message));
            Assert.False(common.Unlock(token, "alice", AuditType.UnlockAccount, string.Empty, out message));

            common.BeforeResetOrUnlockInit("alice", Domain, "PC1", ClientInterface.Web, SSActions.Unlock, out token, out state, out selfService, Language, out message);
            Assert.Equal(State.USER_LOCKED, state);
        }

        [Fact]
        public void ALockedOutUserIsUnlockedAfterTheQuestionsAndTheMailedCode()
        {
            // bob enrolled before he was locked out; the directory's administrator gave him a mail address
            Assert.True(portal.Enrol(portal.User("alice"), "bob", UserPortal.Answers, out string message), message);
            using (DirectoryEntry bob = portal.Entry("CN=Bob Baker,OU=Staff," + Domain))
            {
                bob.Properties["mail"].Value = "bob@gardalin.test";
                bob.CommitChanges();
            }
            Assert.False(common.CheckUserStatus("bob", portal.Passwords["bob"], Domain, out message));

            // a reset only requested of the help desk leaves him locked out
            int request = portal.Verify("bob", "bob@gardalin.test", SSActions.ResetPassword);
            Assert.True(common.ResetPassword(request, "bob", false, false, true, "Bob#456789", AuditType.Reset_Password_Request, string.Empty, out message), message);
            Assert.False(common.CheckUserStatus("bob", portal.Passwords["bob"], Domain, out message));

            int token = portal.Verify("bob", "bob@gardalin.test", SSActions.Unlock);
            Assert.True(common.Unlock(token, "bob", AuditType.UnlockAccount, string.Empty, out message), message);

            Assert.True(common.CheckUserStatus("bob", portal.Passwords["bob"], Domain, out message), message);
            Assert.NotEmpty(portal.Audit("bob", SSActions.Unlock, SSStatus.Success, AuditType.UnlockAccount));
            Assert.Contains("Dear Bob Baker, done.", portal.Mail("bob@gardalin.test", "User notification"));
        }

        [Fact]
        public void AUserChangesThePasswordOnlyWithTheRightCurrentOne()
        {
            IUserClient user = portal.User("alice");
            string password = "Alice#" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.False(user.ChangePassword("alice", Domain, ClientInterface.Web, "PC1", "wrong", password, Language, out string message));
            Assert.Contains("Invalid Credentials", message);

            Assert.True(user.ChangePassword("alice", Domain, ClientInterface.Web, "PC1", portal.Passwords["alice"], password, Language, out message), message);
            portal.Passwords["alice"] = password;
            Assert.True(common.CheckUserStatus("alice", password, Domain, out message), message);
            Assert.NotEmpty(portal.Audit("alice", SSActions.ChangePassword, SSStatus.Failed));
            Assert.NotEmpty(portal.Audit("alice", SSActions.ChangePassword, SSStatus.Success));
        }

        [Fact]
        public void AUserFindsTheLogonNameByMailAddress()
        {
            Assert.Equal("Mail address", common.SearchLdapName(Domain));
            Assert.True(common.FindUserLogonName(Domain, "alice@gardalin.test", ClientInterface.Web, "PC3", Language, out string message), message);
            Assert.Equal("Your logon name was sent to alice@gardalin.test", message);
            Assert.Contains("Your logon name is alice.", portal.Mail("alice@gardalin.test", "Your logon name"));
            Assert.NotEmpty(portal.Audit("alice@gardalin.test=alice", SSActions.FindLogonName, SSStatus.Success));

            Assert.False(common.FindUserLogonName(Domain, "nobody@gardalin.test", ClientInterface.Web, "PC3", Language, out message));

            // found by name, carol has no mail address to send it to
            AccountManagement am = portal.Settings();
            am.ulogonSettings.ldabAttr = "displayName";
            portal.WriteSettings(am);
            try
            {
                Assert.False(common.FindUserLogonName(Domain, "Carol Clark", ClientInterface.Web, "PC3", Language, out message));
                Assert.StartsWith("Your logon name was not sent", message);
            }
            finally
            {
                portal.WriteSettings(portal.Settings());
            }
        }

        [Fact]
        public void AUserReadsAndUpdatesAProfileAttribute()
        {
            IUserClient user = portal.User("alice");
            Assert.Equal("Sales", Department(user.LoadTemplateWithValues("alice", Domain, out string message)));

            string result = user.UpdateObject("alice", new Dictionary<string, object> { { "department", "Marketing" } }, "IgnoreAttrbMissing", Domain, out message,
                AuditType.UpdateOrResetProperties, "PC1", ClientInterface.Web, SSActions.UpdateProperties, DateTime.Now, out bool success, Language);
            Assert.True(success, result);

            Assert.Equal("Marketing", Department(user.LoadTemplateWithValues("alice", Domain, out message)));
            Assert.NotEmpty(portal.Audit("alice", SSActions.UpdateProperties, SSStatus.Success));
        }

        static string Department(string template)
        {
            return XElement.Parse(template).Descendants("AdPropertyParams").Single(p => (string)p.Attribute("LdapName") == "department").Attribute("Value").Value;
        }
    }
}
