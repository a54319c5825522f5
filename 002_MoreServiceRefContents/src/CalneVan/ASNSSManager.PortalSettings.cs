/*
 * Implements the portal-facing settings and self-service operations of the manager. These add and
 * validate a domain scope, build home statistics, email a user's logon name, describe enrollment
 * rules, report whether actions are visible, and return the self-service, help-desk and
 * password-reset settings for a scope. Most methods load the per-scope account management settings
 * by scope DN, then consult the license status or directory lookups. Outcomes are turned into
 * language-specific messages looked up by key and language. Failures are caught and turned into
 * false, an empty string or a freshly constructed settings object, so callers get a value back
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.DirectoryServices;

namespace CalneVan
{
    public partial class ASNSSManager : ISSManager.IHDClient, ISSManager.IAdminClient, ISSManager.IUserClient, ISSManager.ICommonClient
    {
        /// <summary>
        /// Registers a new scope only if CheckScopeStatus accepts it. It appends the scope to the
        /// persisted domain settings, saves them, and records the scope in the in-memory
        /// ConfiguredScopes dictionary under its lowercased name, so "Corp.Local" and "corp.local"
        /// map to one entry. The returned bool is the result of Save, and message ends up holding
        /// whatever the default-settings copy reports.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SaveDomainSettings(string scopeManagementString, out string message)
        {
            bool result;
            message = string.Empty;
            try
            {
                GeneralLib.DomainSettings domainSettings = GeneralLib.DomainSettings.Load();
                // The cast throws if the XML does not deserialize to a ScopeManagement; the catch
                // below then returns false.
                GeneralLib.ScopeManagement scopeManagement = (GeneralLib.ScopeManagement)StorageUtil.XmlUtil.Deserialize(scopeManagementString);
                if (!ADLibrary.ADCommonMethods.CheckScopeStatus(scopeManagement, null, out message))
                {
                    return false;
                }
                // The in-memory dictionary update on the following lines runs whether Save
                // returned true or false.
                domainSettings.Scopes.Add(scopeManagement);
                result = domainSettings.Save();
                GeneralLib.DomainSettings.ConfiguredScopes[scopeManagement.Scope.ToLower()] = scopeManagement;
                // The copy's own return value does not feed into result; only its message output
                // is kept.
                DoCopyDefaultSettingsToDomainFolder(scopeManagement.Scope, out message);
            }
            catch
            {
                // message keeps its last assigned value here, which may be the text from
                // CheckScopeStatus if the exception came after validation.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Runs the same validation as SaveDomainSettings without persisting anything, so a client
        /// can check a scope before configuring it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckScopeStatusBeforeConfigure(string scopeManagementString, out string message)
        {
            bool result;
            message = string.Empty;
            try
            {
                GeneralLib.ScopeManagement scopeManagement = (GeneralLib.ScopeManagement)StorageUtil.XmlUtil.Deserialize(scopeManagementString);
                result = ADLibrary.ADCommonMethods.CheckScopeStatus(scopeManagement, null, out message);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Serializes the gathered statistics to XML and writes them to a file named by the scope
        /// DN plus the statistics file suffix. If only the file write throws, the XML is still
        /// returned because result was already assigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetHomeStatistics(string scopeDn, out string message)
        {
            message = string.Empty;
            string result = string.Empty;
            try
            {
                result = SelfServiceComman.StatisticsData.GetXmlString(ServiceHelperUtil.GetAllStatisticsData(scopeDn, out message));
                SelfServiceComman.SSCommonMethods.SaveToFile(result, scopeDn + SelfServiceComman.SSCommanVariables.StatisticsFile);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Looks up accounts whose configured LDAP attribute equals attrValue and emails the logon
        /// name to the single match. The steps run in order: settings file present, license active,
        /// exactly one match, role permitted, mail address known, mail sent. The first failed step
        /// picks the message key. A missing settings file or invalid license returns before any
        /// audit entry is written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool FindUserLogonName(string scopeDn, string attrValue, SelfServiceComman.ClientInterface clinetinterface, string computername, string language, out string message)
        {
            bool result = false;
            message = string.Empty;
            string messageKey = string.Empty;
            try
            {
                string auditText = string.Empty;
                string mailAddress = string.Empty;
                SelfServiceComman.SSStatus status = SelfServiceComman.SSStatus.ATTRIBUTE_NOT_FOUND;
                // Only emptiness of this string is tested; the settings themselves are reloaded by
                // scope DN through AccountManagement.Load.
                string accountSettings = SelfServiceComman.SSCommonMethods.LoadSettings(scopeDn + SelfServiceComman.SSCommanVariables.AccountManagementFile);
                if (string.IsNullOrEmpty(accountSettings))
                {
                    message = SelfServiceComman.LanguageSettings.GetLanguageValue("CONFIGURATION_LOADING_ERR", language);
                    return false;
                }
                SelfServiceComman.LicStatus licStatus = SydaVan.LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out message);
                if (licStatus == SelfServiceComman.LicStatus.ActiveTrialLicense || licStatus == SelfServiceComman.LicStatus.ActiveLicense)
                {
                    try
                    {
                        SelfServiceComman.AccountManagement accountManagement = SelfServiceComman.AccountManagement.Load(scopeDn);
                        GeneralLib.ScopeManagement scopeMgmtInstance = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                        List<string> logonNames = ADLibrary.ADCommonMethods.LogOnName(scopeMgmtInstance, accountManagement.ulogonSettings.ldabAttr, attrValue, out message);
                        // This value is provisional; it is overwritten from status after the try
                        // block, so true is returned only when the mail was actually sent.
                        result = logonNames.Count == 1;
                        if (result)
                        {
                            mailAddress = SydaVan.TokenManagement.ResolveMacros(accountManagement.ulogonSettings.emailattr, string.Empty, 0, logonNames[0], scopeDn, out message);
                            bool hasSelfService = SydaVan.AuthorizationManager.HasSelfService(logonNames[0], scopeMgmtInstance, out message);
                            bool hasHelpDesk = SydaVan.AuthorizationManager.HasHelpDesk(logonNames[0], scopeMgmtInstance, out message);
                            if (!hasSelfService && !hasHelpDesk)
                            {
                                messageKey = "AUTH_ERROR";
                                message = string.Format(SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language), new object[0]);
                            }
                            else if (!((hasHelpDesk && accountManagement.hdMgrObj.ShowFinLogOnName) || (hasSelfService && accountManagement.ssSelfService.ShowFinLogOnName)))
                            {
                                messageKey = "INVALID_USER_INPUT";
                                message = string.Format(SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language), new object[0]);
                            }
                            else
                            {
                                string subject = SydaVan.TokenManagement.ResolveMacros(accountManagement.ulogonSettings.subject, string.Empty, 0, logonNames[0], scopeDn, out message);
                                string body = SydaVan.TokenManagement.ResolveMacros(accountManagement.ulogonSettings.content, string.Empty, 0, logonNames[0], scopeDn, out message);
                                // An empty resolved address means the account has no value in the
                                // configured email attribute, so the attribute name is appended to
                                // the message.
                                if (string.IsNullOrEmpty(mailAddress))
                                {
                                    messageKey = "SELFSERVICENOTENABLE";
                                    message = SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language) + accountManagement.ulogonSettings.emailattr;
                                }
                                else
                                {
                                    List<string> recipients = new List<string>();
                                    recipients.Add(mailAddress);
                                    SelfServiceComman.SSCommonMethods.Sendmail(scopeDn, subject, body, recipients, out message);
                                    // Sendmail signals success by leaving message empty. Any text
                                    // means failure, so status stays ATTRIBUTE_NOT_FOUND and the
                                    // mail error becomes both the returned and the audited
                                    // message.
                                    if (message == string.Empty)
                                    {
                                        status = SelfServiceComman.SSStatus.GET_LOGONINFO_SUCCESS;
                                        // For attrValue "1234" and match "user1" the audit text is
                                        // "1234=user1".
                                        auditText = string.Format("{0}={1}", attrValue, logonNames[0]);
                                        messageKey = "LOGONINFORMATION";
                                        message = SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language) + mailAddress;
                                    }
                                }
                            }
                        }
                        else if (logonNames.Count > 1)
                        {
                            messageKey = "MULTIPLE_USERS_FOUND";
                            // Only the first two matches are written into the audit text, however
                            // many were found.
                            auditText = string.Format("{0} {1} {2}", attrValue, logonNames[0], logonNames[1]);
                            message = string.Format(SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language), new object[0]);
                        }
                        else
                        {
                            messageKey = "USER_NOT_FOUND";
                            message = SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language) + attrValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // status is left unchanged, so an exception here still yields false and is
                        // still audited with this message.
                        message = GeneralLib.ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
                    }
                    result = status == SelfServiceComman.SSStatus.GET_LOGONINFO_SUCCESS;
                    // Every outcome inside the licensed branch is audited, including lookup
                    // exceptions, stamped with local time.
                    SydaVan.AuditManagement.CreateLog(auditText, computername, DateTime.Now, clinetinterface, SelfServiceComman.AuditType.SELFSERVICE, SelfServiceComman.SSActions.GET_LOGON_INFORMATION, status, message, 0, scopeDn);
                }
                else
                {
                    messageKey = "LICENSE_INVALID";
                    message = SelfServiceComman.LanguageSettings.GetLanguageValue(messageKey, language);
                }
            }
            catch
            {
            }
            // Exceptions from loading, the license check or the audit call fall through silently,
            // returning whatever result held at that point.
            return result;
        }

        /// <summary>
        /// Returns the display name configured in the logon settings for the given domain, or an
        /// empty string if loading fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string SearchLdapName(string domain)
        {
            string displayName;
            try
            {
                SelfServiceComman.AccountManagement accountManagement = SelfServiceComman.AccountManagement.Load(domain);
                displayName = accountManagement.ulogonSettings.displayName;
            }
            catch
            {
                displayName = string.Empty;
            }
            return displayName;
        }

        /// <summary>
        /// Builds the registration rules shown to a user as localized sentences, and reports
        /// through regMessage whether the user is already registered. Example: 3 questions, 10
        /// characters per question, minimum answer length 0, answers barred from questions, same
        /// answers allowed. That gives three rules: the question count, the character count and the
        /// answer-not-in-question rule.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<string> GetEntrollInfo(string username, string scopeDn, string language, out string regMessage)
        {
            List<string> rules = new List<string>();
            regMessage = string.Empty;
            try
            {
                bool isRegistered = SydaVan.EnrollManagement.IsRegistered(username, scopeDn);
                ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                SelfServiceComman.AccountManagement accountManagement = SelfServiceComman.AccountManagement.Load(scopeDn);
                SelfServiceComman.SSRegistration ssRegObj = accountManagement.ssRegObj;
                regMessage = ((!isRegistered) ? SelfServiceComman.LanguageSettings.GetLanguageValue("NOT_REGISTERED", language) : SelfServiceComman.LanguageSettings.GetLanguageValue("ALREADY_REGISTERED", language));
                // A question count of zero or less uses the generic message with no number.
                rules.Add((ssRegObj.noofUserQuestn <= 0) ? SelfServiceComman.LanguageSettings.GetLanguageValue("NO_OF_QUESTIONS_ENABLED", language) : string.Format(SelfServiceComman.LanguageSettings.GetLanguageValue("NO_OF_QUESTIONS_VALUE_ENABLED", language), ssRegObj.noofUserQuestn));
                // The per-question character rule is listed only when user-defined questions are
                // also enabled.
                if (ssRegObj.noofCharinQue > 0 && ssRegObj.noofUserQuestn > 0)
                {
                    rules.Add(string.Format(SelfServiceComman.LanguageSettings.GetLanguageValue("CHARACTER_IN_QUESTIONS_VALUE_ENABLED", language), ssRegObj.noofCharinQue));
                }
                if (ssRegObj.minAnsLength > 0)
                {
                    rules.Add(string.Format(SelfServiceComman.LanguageSettings.GetLanguageValue("ANSWER_MIN_CHARACTER_VALUE_ENABLED", language), ssRegObj.minAnsLength));
                }
                if (ssRegObj.ansNotExistinQue)
                {
                    rules.Add(SelfServiceComman.LanguageSettings.GetLanguageValue("ANSWER_CANNOT_IN_QUESTIONS_ENABLED", language));
                }
                // The flag is inverted: the unique-answer rule appears when identical answers are
                // not allowed.
                if (!ssRegObj.sameAnsForQue)
                {
                    rules.Add(SelfServiceComman.LanguageSettings.GetLanguageValue("UNIQUE_ANSWER_FOR_QUESTIONS_ENABLED", language));
                }
            }
            catch
            {
            }
            // After an exception the rules gathered so far are still returned, possibly an empty
            // list.
            return rules;
        }

        /// <summary>
        /// Returns the stored self-service section, or a default-constructed one when loading fails
        /// or yields null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelfServiceComman.SSSelfService GetSelfServiceSettings(string scopeDn)
        {
            try
            {
                SelfServiceComman.AccountManagement accountMgmtInstance = SelfServiceComman.AccountManagement.Load(scopeDn);
                if (accountMgmtInstance != null)
                {
                    return accountMgmtInstance.ssSelfService;
                }
            }
            catch
            {
            }
            return new SelfServiceComman.SSSelfService();
        }

        /// <summary>
        /// Delegates to the report filter's generator; an empty string signals that generation
        /// threw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetRandomPassword(int minimumLength)
        {
            string result;
            try
            {
                result = HelpDeskReports.HelpDeskReportFilter.GenerateRandomPassword(minimumLength);
            }
            catch
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Finds the password policy that applies to the user so the caller can learn its minimum
        /// length. It then returns the reset settings from the self-service section if the user has
        /// self-service, and otherwise from the help-desk section.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelfServiceComman.SSPasswordResetSettings GetPasswordResetSettings(string userName, string scopeDn, SelfServiceComman.ClientInterface clientInterface, SelfServiceComman.SSActions action, string language, out int pwdMinimumLength, out string message)
        {
            pwdMinimumLength = 0;
            try
            {
                SelfServiceComman.AccountManagement accountMgmtInstance = SelfServiceComman.AccountManagement.Load(scopeDn);
                GeneralLib.ScopeManagement scopeMgmtInstance = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                bool hasSelfService = SydaVan.AuthorizationManager.HasSelfService(userName, scopeMgmtInstance, out message);
                // message is reassigned by several calls here; only the value set after policy
                // resolution reaches the caller unless an exception occurs.
                string userDn = ADLibrary.ADCommonMethods.GetUserDn(userName, ADLibrary.ADCommonMethods.GetDirectoryEntry(scopeMgmtInstance, out message), out message);
                List<SelfServiceComman.PasswordPolicyInfo> policies = ADLibrary.ADCommonMethods.GetPolicies(scopeMgmtInstance);
                SelfServiceComman.PasswordPolicyInfo passwordPolicyInfo = null;
                string policyName = ADLibrary.ADCommonMethods.GetResolvedPolicy(userDn, scopeMgmtInstance);
                // A named policy is looked up in the domain's policy list; "NONE", or an empty
                // list, falls back to the local password policy.
                if (policyName != "NONE" && policies.Count > 0)
                {
                    try
                    {
                        // Single throws when no policy, or more than one, has that name; the catch
                        // leaves the policy null and pwdMinimumLength at 0.
                        passwordPolicyInfo = policies.Single((SelfServiceComman.PasswordPolicyInfo policy) => policy.PolicyName == policyName);
                        pwdMinimumLength = passwordPolicyInfo.MinPasswordLength;
                    }
                    catch
                    {
                        passwordPolicyInfo = null;
                    }
                }
                else
                {
                    passwordPolicyInfo = ADLibrary.ADCommonMethods.GetLocalPasswordPolicy(scopeMgmtInstance);
                    pwdMinimumLength = passwordPolicyInfo.MinPasswordLength;
                }
                // With a resolved policy of minimum length 8, message becomes the localized
                // PWD_MIN_POLICY_SETT text followed by "8"; without one it is empty.
                message = ((passwordPolicyInfo == null) ? string.Empty : (SelfServiceComman.LanguageSettings.GetLanguageValue("PWD_MIN_POLICY_SETT", language) + passwordPolicyInfo.MinPasswordLength));
                if (accountMgmtInstance != null)
                {
                    if (hasSelfService)
                    {
                        return accountMgmtInstance.ssSelfService.ssPasswordResetSettings;
                    }
                    // Any user without self-service gets the help-desk reset settings, whether or
                    // not they have help-desk rights.
                    return accountMgmtInstance.hdMgrObj.ssPasswordResetSettings;
                }
            }
            catch (Exception ex)
            {
                message = GeneralLib.ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
            }
            // Reached on a null settings object or an exception; pwdMinimumLength may already hold
            // a value set before the failure.
            return new SelfServiceComman.SSPasswordResetSettings();
        }

        /// <summary>
        /// Returns the stored help-desk section for the scope, or a default-constructed one when
        /// loading fails or yields null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelfServiceComman.HDMgr GetHelpDeskSettings(string username, string scopeDn)
        {
            try
            {
                SelfServiceComman.AccountManagement accountMgmtInstance = SelfServiceComman.AccountManagement.Load(scopeDn);
                if (accountMgmtInstance != null)
                {
                    return accountMgmtInstance.hdMgrObj;
                }
            }
            catch
            {
            }
            return new SelfServiceComman.HDMgr();
        }

        /// <summary>
        /// Reports whether an action should be shown. With an active license, unlock, reset and
        /// logon-name actions are visible if either the self-service or the help-desk section
        /// enables them. Check-request status depends on the help-desk section alone, and any other
        /// action stays false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ActionVisibilty(string scopeDn, SelfServiceComman.SSActions action, string language, out string message)
        {
            bool visible = false;
            try
            {
                // Settings are loaded before the license check, so a load failure reports the
                // exception message even when the license is invalid.
                SelfServiceComman.AccountManagement accountMgmtInstance = SelfServiceComman.AccountManagement.Load(scopeDn);
                SelfServiceComman.LicStatus licStatus = SydaVan.LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out message);
                if (licStatus == SelfServiceComman.LicStatus.ActiveTrialLicense || licStatus == SelfServiceComman.LicStatus.ActiveLicense)
                {
                    message = SelfServiceComman.LanguageSettings.GetLanguageValue("LICENSE_VALID", language);
                    if (action == SelfServiceComman.SSActions.GET_UNLOCK_AUTH)
                    {
                        visible = (accountMgmtInstance.ssSelfService.ShowUnlock || accountMgmtInstance.hdMgrObj.ShowUnlock);
                    }
                    else if (action == SelfServiceComman.SSActions.GET_RESETPASSWORD_AUTH)
                    {
                        visible = (accountMgmtInstance.ssSelfService.ShowReset || accountMgmtInstance.hdMgrObj.ShowReset);
                    }
                    else if (action == SelfServiceComman.SSActions.GET_LOGON_INFORMATION)
                    {
                        visible = (accountMgmtInstance.ssSelfService.ShowFinLogOnName || accountMgmtInstance.hdMgrObj.ShowFinLogOnName);
                    }
                    else if (action == SelfServiceComman.SSActions.GET_CHECK_REQUEST_STATUS)
                    {
                        visible = accountMgmtInstance.hdMgrObj.ShowCheckRequestStatus;
                    }
                }
                else
                {
                    // Any non-active license status, not only an expired one, produces the
                    // LICENSE_EXPIRED message and a false result.
                    message = SelfServiceComman.LanguageSettings.GetLanguageValue("LICENSE_EXPIRED", language);
                }
            }
            catch (Exception ex)
            {
                message = GeneralLib.ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
            }
            return visible;
        }
    }
}
