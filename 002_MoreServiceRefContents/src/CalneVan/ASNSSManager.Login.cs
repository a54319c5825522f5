/*
 * Serves the login and account-check operations of the service class that implements the four
 * ISSManager client interfaces. Most methods resolve a scope, either from DomainSettings or
 * through ServiceHelperUtil.GetScopeMgmtInstance(scopeDn), and pass the credential, role or
 * enrollment checks to AuthorizationManager, ADCommonMethods and EnrollManagement. Each method
 * reports through a bool or string return value plus an out message. Every method except
 * GetPageSizes catches all exceptions and returns its defaults instead. LoginUser and
 * SendMailVerificationCode also write an audit record and turn user-facing texts into localized
 * ones through GetLocalizedMessage. The token-based methods read the user name and domain from the
 * record that TokenManagement returns for the token.
 */
using System;
using System.ServiceProcess;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using ISSManager;
using System.ServiceModel;
using System.Linq;
using System.IO;

using SydaVan;
using SelfServiceComman;
using ADLibrary;
using GeneralLib;

namespace CalneVan
{
    [ErrorHandlerBehaviorAttribute]
    public partial class ASNSSManager : ISSManager.IHDClient, ISSManager.IAdminClient, ISSManager.IUserClient, ISSManager.ICommonClient
    {        
        /// <summary>
        /// if scope load fails then returns an empty dictionary
        /// </summary>
        /// <returns> requires scope dictionary. </returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> LoadConfiguredDomainsXml()
        {
            // The dictionary is filled inside the try. If DomainSettings.Load or the loop throws,
            // the caller still gets the entries added before the failure, or an empty dictionary
            // if the load itself failed.
            Dictionary<string, string> scopes = new Dictionary<string, string>();
            try
            {
                List<ScopeManagement> configuredScopes = DomainSettings.Load().Scopes;
                foreach (ScopeManagement scopeManagement in configuredScopes)
                {
                    // Entries are keyed by Scope with ScopeName as the value. The indexer
                    // overwrites, so two scopes with the same Scope keep only the later ScopeName
                    // instead of throwing as Add would.
                    scopes[scopeManagement.Scope] = scopeManagement.ScopeName;
                }
            }
            catch { }
            return scopes;
        }

        /// <summary>
        /// if settings load fails then returns an empty string
        /// </summary>
        /// <param name="fileName">requested file name. </param>
        /// <returns>requires file content. </returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string LoadSettings(string fileName)
        {
            string result = string.Empty;
            try
            {
                // Any exception from SSCommonMethods.LoadSettings is swallowed, and the empty
                // string set above is returned.
                result = SSCommonMethods.LoadSettings(fileName);
            }
            catch { }
            return result;
        }

        /// <summary>
        /// CheckScopeNameExist method for check whether the scope name exist or not.
        /// </summary>
        /// <param name="scopeName">scope name</param>
        /// <param name="message">out parameter message </param>
        /// <returns> result </returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool CheckScopeNameExist(string scopeName, out string message)
        {

            bool result = false;
            try
            {
                // An out parameter must be assigned on every path. This sets it first, and the
                // catch overwrites it with the exception text.
                message = string.Empty;
                foreach (ScopeManagement scopeManagement in DomainSettings.Load().Scopes)
                {
                    // The match ignores case through culture-sensitive ToLower. A null scopeName,
                    // or a scope with a null ScopeName, throws here, so the method returns false
                    // with the exception message. With no scopes configured the loop never runs,
                    // and the result is false with an empty message.
                    if (scopeManagement.ScopeName.ToLower() == scopeName.ToLower())
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns whatever AuthorizationManager.IsLogin decides for the credentials in the
        /// resolved scope, along with its message. No role, licence or enrollment check follows,
        /// and no audit record is written. Any exception yields false.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool CheckUserStatus(string userName, string password, string scopeDn, out string message)
        {
            bool result = false;
            message = string.Empty;
            try
            {
                ScopeManagement scopeManagement = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                result = AuthorizationManager.IsLogin(userName, password, scopeManagement, out message);
            }
            catch
            {

            }
            return result;
        }


        /// <summary>
        /// This is the only method here without a try/catch, so an exception from
        /// SSCommonMethods.GetPageSize leaves the method instead of becoming a default value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<string> GetPageSizes()
        {
            return SSCommonMethods.GetPageSize();
        }

        /// <summary>
        /// checks the user login for user
        /// </summary>
        /// <param name="username">user name. </param>
        /// <param name="password">password. </param>
        /// <param name="computerName">machine name. </param>
        /// <param name="interfaceType"> requested interface. </param>
        /// <param name="scopeDn">scope name. </param>
        /// <param name="message">returns error or warning message.</param>
        /// <param name="isReguser">out TRUE if registered user.</param>
        /// <param name="hasSelfService">out TRUE if user has self service privileges.</param>
        /// <param name="isHDReqMem">out TRUE if user has  is helpdesk account.</param>
        /// <param name="licStatus">out TRUE if license is valid.</param>
        /// <param name="language">requested language.</param>
        /// <returns>returns TRUE if request succeeded else FALSE.</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool LoginUser(string username, string password,
            string computerName, ClientInterface interfaceType,
            string scopeDn, out string message, out bool isReguser, out bool hasSelfService,
            out bool isHDReqMem, out bool licStatus, string language)
        {
            bool result = false;

            // Set only for outcomes that need a localized text. While it stays empty, message
            // keeps whatever the last AuthorizationManager call wrote into it.
            string nonAdminmessage = string.Empty;
            AuditType auditType = AuditType.None;

            SSStatus status = SSStatus.Failed;

            SSActions action = SSActions.UserLogin;
            string licMessage = string.Empty;
            // Fully qualified because, inside namespace CalneVan, the bare name LicStatus binds to
            // CalneVan.LicStatus ahead of the SelfServiceComman using directive.
            SelfServiceComman.LicStatus licStatus1;

            // All out flags start false, so a rejected password, or an exception before they are
            // set, returns them unset.
            isReguser = isHDReqMem = hasSelfService = result = false;
            licStatus = false;
            message = string.Empty;

            try
            {
                ScopeManagement scopeManagement = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);

                if (AuthorizationManager.IsLogin(username, password, scopeManagement, out message))
                {
                    result = true;

                    // The licence is checked only after the password is accepted. licStatus is
                    // true for Trial or Licensed and false for any other state, and licMessage is
                    // not passed on.
                    licStatus1 = SydaVan.LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out licMessage);
                    licStatus = licStatus1 == SelfServiceComman.LicStatus.Trial || licStatus1 == SelfServiceComman.LicStatus.Licensed;

                    // Both calls write into message, so afterwards it holds the text from
                    // HasHelpDesk, replacing the one from IsLogin.
                    hasSelfService = AuthorizationManager.HasSelfService(username, scopeManagement, out message);
                    isHDReqMem = AuthorizationManager.HasHelpDesk(username, scopeManagement, out message);

                    isReguser = EnrollManagement.IsRegistered(username, scopeDn);

                    // Example: a helpdesk member without self-service gets the HelptDeskLogin
                    // audit type, Success status and a true result. A user with neither right gets
                    // AuditType.None, Failed status and, below, a result reset to false.
                    auditType = isHDReqMem ? AuditType.HelptDeskLogin : AuditType.None;
                    status = (hasSelfService || isHDReqMem) ? SSStatus.Success : SSStatus.Failed;

                    // Rights are tested before the licence, so a user with no rights gets the
                    // rights-failure text even when the licence is also invalid. An invalid
                    // licence does not clear result: the login still succeeds, and only the
                    // message changes.
                    if (!hasSelfService && !isHDReqMem)
                    {
                        result = false;
                        nonAdminmessage = Properties.Resources.LoginAuthUserFailMessage;
                    }
                    else if (!licStatus)
                    {
                        nonAdminmessage = Properties.Resources.Credentialstoreativate;
                    }
                }
                else
                {
                    nonAdminmessage = Properties.Resources.USSLoginFailureMessage;
                }

                if (!string.IsNullOrEmpty(nonAdminmessage))
                    message = GetLocalizedMessage(nonAdminmessage, language);

                // The audit record is written for accepted and rejected logins alike, carrying the
                // final message. If any earlier call throws, no record is made.
                AuditManagement.CreateLog(username, computerName, DateTime.Now, interfaceType, auditType, action, status, message, 0, scopeDn);
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// loads the login process of helpdesk
        /// </summary>
        /// <param name="userName">user name. </param>
        /// <param name="password">user password. </param>
        /// <param name="scopeDn">scope name. </param>
        /// <param name="message">returns error or waringing messages. </param>
        /// <returns>returns TRUE if request succeeded else FALSE.</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool LoginHelpDesk(string userName, string password, string scopeDn, out string message)
        {
            bool result = false;
            message = string.Empty;
            try
            {
                ScopeManagement scopeManagement = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // The result comes from IsLogin alone, with no role check or audit step after it.
                if (AuthorizationManager.IsLogin(userName, password, scopeManagement, out message))
                    result = true;
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// User login for Admin client
        /// </summary>
        /// <param name="userName">login  user name</param>
        /// <param name="password">login user password</param>
        /// <param name="scopeDn">login scope name</param>
        /// <param name="scopeManagement">out scpeManagement object</param>
        /// <param name="message">out message for the result of checking</param>
        /// <returns>status of the user login</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool LoginAdmin(string userName, string password, string scopeDn, out string scopeManagement, out string message)
        {
            bool result = false;
            scopeManagement = "";
            message = string.Empty;
            try
            {
                ScopeManagement scope = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // Continues only when CheckScopeStatus accepts the scope. Otherwise the result is
                // false, scopeManagement stays empty, and message keeps the text that check
                // returned.
                if (ADCommonMethods.CheckScopeStatus(scope, null, out message))
                {
                    string userDn = null;
                    RoleManagement roleObj;

                    // Both nested calls write into message. A null userDn skips the admin test
                    // below.
                    userDn = ADCommonMethods.GetUserDn(userName, ADCommonMethods.GetDirectoryEntry(scope, out message), out message);

                    // The admin list comes from a settings file whose name is scopeDn followed by
                    // the DomainAdminsFile resource. Empty content leaves the freshly created
                    // RoleManagement in place.
                    string rolesContent = SSCommonMethods.LoadSettings(scopeDn + Properties.Resources.DomainAdminsFile);
                    roleObj = new RoleManagement();
                    if (rolesContent != "")
                    {
                        roleObj = RoleManagement.GetInstanceFromXmlString(rolesContent);
                        // Users is passed through GetDNFromObjectGuid and replaced with the values
                        // of the returned dictionary. The Contains test below then runs against
                        // that converted list.
                        roleObj.Users = ADCommonMethods.GetDNFromObjectGuid(roleObj.Users, scopeDn).Values.ToList();
                    }

                    if (userDn != null)
                    {
                        // A user counts as admin if listed in the roles file, found among the keys
                        // of GetDomainAdmins, or equal to the scope's own Username ignoring case.
                        // The password is checked only after one of these matches.
                        if (roleObj.Users.Contains(userDn)
                            || AuthorizationManager.GetDomainAdmins(scope, out message).Keys.Contains(userDn)
                            || string.Equals(scope.Username, userName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // This is filled before the password check. A non-empty
                            // scopeManagement therefore means the admin test passed, and result
                            // alone says whether the password was accepted.
                            scopeManagement = scope.ConvertInstanceToString();
                            result = AuthorizationManager.IsLogin(userName, password, scope, out message);
                        }
                    }
                    // Every path that passed the scope check but missed the admin match, including
                    // a null userDn, ends with the NoAdminRight text replacing earlier messages.
                    if (string.IsNullOrEmpty(scopeManagement))
                        message = Properties.Resources.NoAdminRight;
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// return the registered questions of the throgh the token.
        /// </summary>
        /// <param name="token">requstiong token number genratated from token management.</param>
        /// <param name="username">user name</param>
        /// <param name="message">out message.</param>
        /// <returns>returns question, else empty string. </returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetRegisterdQuestion(int token, string username, out string message)
        {
            string result = string.Empty;
            message = string.Empty;
            try
            {
                TokenManagement tokenManagement = TokenManagement.GetTokenObjectByToken(token);
                // string.Equals here is ordinal and case-sensitive. A name that differs from the
                // token's user only in case gets QueNotFoundMessage and an empty result.
                if (tokenManagement.UserName.Equals(username))
                {
                    // Questions are looked up with the token's own user name and domain.
                    result = EnrollManagement.GetRegisteredQuestins(tokenManagement.UserName, tokenManagement.DomainName, out message);
                }
                else
                    message = Properties.Resources.QueNotFoundMessage;
            }
            catch
            {

            }
            return result;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool SendMailVerificationCode(int token, out string message, string language)
        {
            bool result = false;
            message = string.Empty;
            try
            {
                Random random = new Random();
                // Random.Next excludes its upper bound, so the code is 7, 8 or 9 characters long.
                int randomNumber = random.Next(7, 10);
                string code = ServiceHelperUtil.RandomString(randomNumber);

                // The code is stored against the token before any mail is built. ResolveMacros
                // below receives only the token, user name and domain, not the code.
                VerificationManagement.SaveVerificationCode(token, DateTime.Now, code, out message);

                TokenManagement tokenManagement = TokenManagement.GetTokenObjectByToken(token);
                AccountManagement accountManagementObj = AccountManagement.Load(tokenManagement.DomainName);

                // Address, subject and body come from the domain's verification templates. Each
                // call overwrites message, and the reset below discards those texts.
                string emailAddress = TokenManagement.ResolveMacros(accountManagementObj.ssVerificationObj.emailattr, string.Empty, token, tokenManagement.UserName, tokenManagement.DomainName, out message);

                string emailSubject = TokenManagement.ResolveMacros(accountManagementObj.ssVerificationObj.subject, string.Empty, token, tokenManagement.UserName, tokenManagement.DomainName, out message);

                string emailBody = TokenManagement.ResolveMacros(accountManagementObj.ssVerificationObj.content, string.Empty, token, tokenManagement.UserName, tokenManagement.DomainName, out message);

                message = string.Empty;

                // An address that resolves to empty stops the send, giving the localized
                // VCodeNotSendMessage and a false result. The saved code is not removed.
                if (string.IsNullOrEmpty(emailAddress))
                {
                    message = GetLocalizedMessage(Properties.Resources.VCodeNotSendMessage, language);
                }
                else
                {
                    SSCommonMethods.Sendmail(tokenManagement.DomainName, emailSubject, emailBody, new List<string> { emailAddress }, out message);

                    // Success is judged only by Sendmail leaving message exactly empty. Any other
                    // text, or null, keeps result false and passes that text to the caller.
                    if (message == string.Empty)
                    {
                        message = GetLocalizedMessage(Properties.Resources.VCodeSendMessage, language);
                        result = true;
                    }
                }

                // The audit record takes the token's user, computer, interface, action and domain.
                // It is written whether or not the mail went out, unless an earlier step threw.
                AuditManagement.CreateLog(tokenManagement.UserName, tokenManagement.ComputerName, DateTime.Now, tokenManagement.Interface, AuditType.PasswordManagement, tokenManagement.Action, result ? SSStatus.Success : SSStatus.Failed, message, tokenManagement.Token, tokenManagement.DomainName);
            }
            catch
            {

            }
            return result;
        }
    }
}
