/*
 * Handles the self-service operations for an Active Directory account once a session token exists:
 * resetting a password, unlocking an account, checking security-question answers and mailed codes,
 * looking up language text and writing audit rows. Each token-based method first loads the token
 * record and matches it against the caller. Reset and unlock then call the AD helpers, store the
 * outcome on the token, write an audit row and send a notification mail. IsValidAnswer and
 * IsValidCode are what move a token to Verified, which ResetPassword and Unlock require before
 * acting. Every method catches all exceptions and returns whatever its result variable holds at
 * that point.
 */
namespace CalneVan
{
    using ADLibrary;
    using SydaVan;
    using SydaVan.Properties;
    using GeneralLib;
    using ISSManager;
    using SelfServiceComman;
    using System;
    using System.DirectoryServices;
    using System.ServiceModel;

    public partial class ASNSSManager : IHDClient, IAdminClient, IUserClient, ICommonClient
    {
        /// <summary>
        /// Only an auditType of Modify changes the password in AD. Any other auditType records a
        /// Pending request and returns true without touching the account. Because result is set
        /// before the later calls, an exception after a successful reset still returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ResetPassword(int token, string username, bool isChangeNextlogon, bool enable, bool unlock, string password, AuditType auditType, string data, out string message)
        {
            bool result = false;
            message = string.Empty;
            try
            {
                var tokObj = TokenManagement.GetTokenObjectByToken(token);
                // The user name must match exactly (ordinal ==), and the token must already be
                // Verified. If the lookup returns null, the dereference throws and the catch
                // returns false.
                if (tokObj.UserName != username || tokObj.Status != SSStatus.Verified)
                {
                    message = Resources.SSMNoAccessToManagerOnScope;
                    return false;
                }

                var scopeObj = ServiceHelperUtil.GetScopeMgmtInstance(tokObj.DomainName);
                // GetUserDn runs before the scope check, so a null scope returns false with
                // whatever message GetUserDn left behind.
                string userDn = ServiceHelperUtil.GetUserDn(tokObj.UserName, tokObj.DomainName, out message);
                if (scopeObj == null)
                {
                    return false;
                }

                SSStatus status;
                if (auditType == AuditType.Modify)
                {
                    // isChangeNextlogon is mapped to CHANGE_NEXT_LOGON; otherwise DEFAULT options
                    // are used.
                    result = ADCommonMethods.ResetPassword(userDn, password, scopeObj, isChangeNextlogon ? PasswordChangeOptions.CHANGE_NEXT_LOGON : PasswordChangeOptions.DEFAULT, out message);
                    status = result ? SSStatus.Success : SSStatus.Failed;
                }
                else
                {
                    result = true;
                    status = SSStatus.Pending;
                }

                // The token is stamped with Success, Failed or Pending, and the message from the
                // AD call, so the token record holds the result of this request.
                TokenManagement.UpdateToken(token, status, ClientInterface.WEBC, data, null, string.Empty, string.Empty, message);
                AuditManagement.CreateLog(tokObj.UserName, tokObj.ComputerName, DateTime.UtcNow, tokObj.Interface, auditType, SelfServiceComman.SSActions.ResetPassword, status, message, token, tokObj.DomainName);
                if (status == SSStatus.Success)
                {
                    // The trial check runs only after a completed reset, not after a failure or a
                    // pending request.
                    ServiceHelperUtil.CheckTrailLimitation(tokObj.DomainName);
                }

                // A mail goes out on every path, including Failed. Modify sends PasswordReset and
                // anything else sends PasswordResetRequest, and the new password is passed along.
                ServiceHelperUtil.MailNotifications(tokObj.UserName, tokObj.ComputerName, tokObj.DomainName, auditType == AuditType.Modify ? EmailAction.PasswordReset : EmailAction.PasswordResetRequest, tokObj.Interface, SelfServiceComman.SSActions.ResetPassword, token, auditType == AuditType.Modify, password);

                // Unlock and enable run only after a successful reset. Their own success is
                // discarded through out _, so they cannot change the returned result or message.
                if (unlock && status == SSStatus.Success)
                {
                    ADCommonMethods.Unlock(userDn, scopeObj, out _);
                }

                if (enable && status == SSStatus.Success)
                {
                    // Inside this branch enable is always true, so this call can only enable the
                    // account, never disable it.
                    ADCommonMethods.EnableDisableAcc(userDn, enable, scopeObj, out _);
                }
            }
            catch
            {
                //Will avoid showing server internal error
            }
            return result;
        }

        /// <summary>
        /// Follows the same steps as ResetPassword. Only an auditType of UnlockAccount unlocks the
        /// account in AD; any other auditType records a Pending request and returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Unlock(int token, string username, AuditType auditType, string data, out string message)
        {
            bool result = false;
            message = string.Empty;
            try
            {
                var tokObj = TokenManagement.GetTokenObjectByToken(token);
                if (tokObj.UserName != username || tokObj.Status != SSStatus.Verified)
                {
                    message = Resources.SSMNoAccessToManagerOnScope;
                    return false;
                }

                var scopeObj = ServiceHelperUtil.GetScopeMgmtInstance(tokObj.DomainName);
                var userDn = ServiceHelperUtil.GetUserDn(tokObj.UserName, tokObj.DomainName, out message);
                if (scopeObj == null)
                {
                    return false;
                }

                SSStatus status;
                if (auditType == AuditType.UnlockAccount)
                {
                    result = ADCommonMethods.Unlock(userDn, scopeObj, out message);
                    status = result ? SSStatus.Success : SSStatus.Failed;
                }
                else
                {
                    result = true;
                    status = SSStatus.Pending;
                }

                TokenManagement.UpdateToken(token, status, ClientInterface.WEBC, data, null, string.Empty, string.Empty, message);
                AuditManagement.CreateLog(tokObj.UserName, tokObj.ComputerName, DateTime.UtcNow, tokObj.Interface, auditType, SelfServiceComman.SSActions.Unlock, status, message, token, tokObj.DomainName);
                if (status == SSStatus.Success)
                {
                    ServiceHelperUtil.CheckTrailLimitation(tokObj.DomainName);
                }

                // The same mail call as in ResetPassword, but with an empty string where the
                // password would go.
                ServiceHelperUtil.MailNotifications(tokObj.UserName, tokObj.ComputerName, tokObj.DomainName, auditType == AuditType.UnlockAccount ? EmailAction.AccountUnlocked : EmailAction.AccountUnlockRequest, tokObj.Interface, SelfServiceComman.SSActions.Unlock, token, auditType == AuditType.UnlockAccount, string.Empty);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Checks one security-question answer. Unlike reset and unlock, it does not require a
        /// Verified token, and it compares the domain case-insensitively. A true return means the
        /// answer was right, not that verification is complete.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsValidAnswer(int token, string username, string domain, string question, string answer, string language, out string message)
        {
            message = string.Empty;
            try
            {
                var tokObj = TokenManagement.GetTokenObjectByToken(token);
                if (tokObj.UserName != username || !string.Equals(tokObj.DomainName, domain, StringComparison.InvariantCultureIgnoreCase))
                {
                    message = Resources.SSMNoAccessToManagerOnScope;
                    return false;
                }
                AccountManagement accObj = AccountManagement.Load(domain);

                // Both checks must pass. Example: stored "Blue" and given "blue" pass the
                // case-insensitive test. With isCaseSensitve set, the exact comparison "Blue" ==
                // "blue" fails, so the answer is rejected; without it, the answer is accepted. The
                // stored answer is fetched twice.
                bool isCorrect = string.Equals(EnrollManagement.GetAnswer(username, domain, question), answer, StringComparison.InvariantCultureIgnoreCase) && (!accObj.ssVerificationObj.isCaseSensitve || EnrollManagement.GetAnswer(username, domain, question) == answer);

                if (!isCorrect)
                {
                    message = Resources.SSMWrongAnswer;
                    // Example: with noofInvAttempt = 3, a try count of 2 or more logs the
                    // too-many-attempts type; a lower count logs the single invalid attempt.
                    AuditType failureAuditType = AuditManagement.GetTryTime(token) >= (accObj.ssVerificationObj.noofInvAttempt - 1)
                        ? AuditType.ValidateInformation_SSPAdminCouldNotValidateEmployeeBecauseOfTooMuchWrongAttempts
                        : AuditType.ValidateInformation_SSPAdminHasVerifiedEmployeeWithAnInvalidAttempt;
                    AuditManagement.CreateLog(username, tokObj.ComputerName, DateTime.UtcNow, tokObj.Interface, failureAuditType, tokObj.Action, SSStatus.Failed, message, token, domain);
                    return false;
                }

                AuditManagement.CreateLog(username, tokObj.ComputerName, DateTime.UtcNow, tokObj.Interface, AuditType.ValidateInformation_SSPAdminHasVerifiedEmployeeWithASuccessfulAttempt, tokObj.Action, SSStatus.Success, string.Empty, token, domain);

                // The target is every registered answer when chkAnsAllRegQue is set, otherwise
                // noofAnsNeeded. The comparison is ==, so a count that has already passed the
                // target does not trigger verification again.
                if (AuditManagement.GetSucceedQuestionCount(token) == (accObj.ssVerificationObj.chkAnsAllRegQue ? accObj.ssRegObj.noofAnswersToReg : accObj.ssVerificationObj.noofAnsNeeded))
                {
                    // When no mail check is configured, or the mail code was already accepted, the
                    // token becomes Verified and the verification rows are removed. Otherwise a
                    // code is mailed and IsValidCode finishes the process.
                    if (!accObj.ssVerificationObj.chkEmail || AuditManagement.IsMailVerifiedToken(token))
                    {
                        TokenManagement.UpdateToken(token, SSStatus.Verified, ClientInterface.WEBC, string.Empty, null, string.Empty, string.Empty, string.Empty);
                        AuditManagement.DeleteVerificationRows(token);
                    }
                    else
                    {
                        SendMailVerificationCode(token, out message, language);
                    }
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Compares the mailed code exactly (ordinal). It does not check the token's user name. A
        /// true return means the code matched, even if answers are still outstanding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsValidCode(int token, string code)
        {
            try
            {
                var tokObj = TokenManagement.GetTokenObjectByToken(token);
                if (VerificationManagement.GetVerificationCode(token) != code)
                {
                    AuditManagement.CreateLog(tokObj.UserName, tokObj.ComputerName, DateTime.UtcNow, tokObj.Interface, AuditType.ValidateInformation_VerifyMailCode, tokObj.Action, SSStatus.Failed, Resources.SSMCodeMismatch, token, tokObj.DomainName);
                    return false;
                }

                AuditManagement.CreateLog(tokObj.UserName, tokObj.ComputerName, DateTime.UtcNow, tokObj.Interface, AuditType.ValidateInformation_VerifyMailCode, tokObj.Action, SSStatus.Success, string.Empty, token, tokObj.DomainName);

                AccountManagement accObj = AccountManagement.Load(tokObj.DomainName);
                // When question answering is off, the code alone verifies the token. Otherwise the
                // token is verified only once the successful answer count equals the same target
                // IsValidAnswer uses.
                if (!accObj.ssVerificationObj.chkAnsQue)
                {
                    TokenManagement.UpdateToken(token, SSStatus.Verified, ClientInterface.WEBC, string.Empty, null, string.Empty, string.Empty, string.Empty);
                    AuditManagement.DeleteVerificationRows(token);
                }
                else
                {
                    int answersNeeded = accObj.ssVerificationObj.chkAnsAllRegQue ? accObj.ssRegObj.noofAnswersToReg : accObj.ssVerificationObj.noofAnsNeeded;
                    if (AuditManagement.GetSucceedQuestionCount(token) == answersNeeded)
                    {
                        TokenManagement.UpdateToken(token, SSStatus.Verified, ClientInterface.WEBC, string.Empty, null, string.Empty, string.Empty, string.Empty);
                        AuditManagement.DeleteVerificationRows(token);
                    }
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLanguageSettings()
        {
            string languageSettings = string.Empty;
            try
            {
                // Returns the stored settings text unchanged. It is an empty string if loading
                // throws.
                languageSettings = LanguageSettings.LoadLanuageSettings();
            }
            catch
            {
            }
            return languageSettings;
        }

        /// <summary>
        /// Reloads and parses the settings on every call. It returns the value of the first entry
        /// whose language and key both match exactly (ordinal), and an empty string when there is
        /// no match or on error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLanguageValue(string key, string language)
        {
            string result = string.Empty;
            try
            {
                string languageSettingsXml = LanguageSettings.LoadLanuageSettings();
                foreach (LanguageSettings settings in LanguageSettings.GetListLanguageSetting(languageSettingsXml))
                {
                    if (settings.Language == language)
                    {
                        foreach (LKeysValues values in settings.KeysValues)
                        {
                            if (values.Key == key)
                            {
                                return values.Value;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Passes straight through to CreateLog. Note the order: message is this method's last
        /// parameter, but CreateLog takes it before token and domainName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SaveAudit(string userName, string computerName, DateTime time, ClientInterface interfaceType, AuditType auditType, SelfServiceComman.SSActions action, SSStatus status, int token, string domainName, string message)
        {
            bool result = false;
            try
            {
                result = AuditManagement.CreateLog(userName, computerName, time, interfaceType, auditType, action, status, message, token, domainName);
            }
            catch
            {
            }
            return result;
        }
    }
}
