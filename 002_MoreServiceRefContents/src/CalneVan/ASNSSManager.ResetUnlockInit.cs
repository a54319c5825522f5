/*
 * Runs the server-side checks before a password reset or account unlock, and reports the
 * verification settings and scope details that the reset and unlock clients need.
 * BeforeResetOrUnlockInit checks the request in a fixed order: licence, user validity,
 * self-service or help-desk rights, whether the action is enabled, lockout, pending requests and
 * configured verification. Each failure writes a failure audit entry and returns a state. Only
 * after every check passes does it log a pending audit entry, create a token and choose email-code
 * or question-and-answer validation. GetResetUnlockQuestionSteps reads the same AccountManagement
 * verification settings. GetLocalDomainSetting and CheckScopeStatus read the static DomainSettings
 * state.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Description;
using ISSManager;
using GeneralLib;
using SydaVan;
using ADLibrary;
using SelfServiceComman;
using System.DirectoryServices;
using StorageUtil;

namespace CalneVan
{
    public partial class ASNSSManager : IHDClient, IAdminClient, IUserClient, ICommonClient
    {
        #region IHDClient Members

        /// <summary>
        /// The caller reads state to decide the next wizard step. token stays 0 unless every check
        /// passes and a token is created. message holds either localized error text or the
        /// registered question string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeforeResetOrUnlockInit(string username, string scopeDn, string computerName, ClientInterface interfaceType,
            SSActions action, out int token, out SelfServiceComman.State state, out bool hasSelfsevice, string language, out string message)
        {
            // Filled by TokenManagement.IsLockedUser and formatted into the lockout message.
            int remainingMinutes = 0;
            
            ScopeManagement scopeInfo = null;
            LicStatus status = LicStatus.None;
            bool isHelpDesk = false;
            // Left unassigned until the if/else chain below picks one of four request audit types.
            AuditType auditType;
            string questionRes = string.Empty;
            string registeredQuestion = string.Empty;

            // All out parameters are set before the try, so every early return and the catch leave
            // defined values.
            state = SelfServiceComman.State.None;
            hasSelfsevice = false;
            message = string.Empty;
            token = 0;

            try
            {
                // Holds the help-desk and self-service toggles and the verification settings used
                // by every later check.
                AccountManagement accountMgmt = AccountManagement.Load(scopeDn);
                ServiceHelperUtil.GetUserDn(username, scopeDn, out message);

                scopeInfo = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                status = LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out message);
                // Only EXPIRED and OVERLIMIT stop the request; any other licence status continues.
                if (status == LicStatus.EXPIRED || status == LicStatus.OVERLIMIT)
                {
                    // The resource key is built from the enum name, so EXPIRED looks up
                    // "LICENSE_EXPIRED".
                    message = LanguageSettings.GetLanguageValue("LICENSE_" + status.ToString(), language);
                    // UNLOCK maps to Unlock_User_Failure and any other action to
                    // Reset_Password_Failure; each failure branch below repeats this mapping.
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    state = SelfServiceComman.State.LICENSE_EXCEPTION;
                    return;
                }

                if (!AuthorizationManager.IsValidUser(username, scopeInfo, out message))
                {
                    state = SelfServiceComman.State.NO_SELF_SERVICE;
                    message = LanguageSettings.GetLanguageValue("MSG_INVALID_USER", language);
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    return;
                }

                // Both rights are checked, and the message from the first call is overwritten by
                // the second.
                hasSelfsevice = AuthorizationManager.HasSelfService(username, scopeInfo, out message);
                isHelpDesk = AuthorizationManager.HasHelpDesk(username, scopeInfo, out message);

                // The user needs at least one of the two roles to continue.
                if (!hasSelfsevice && !isHelpDesk)
                {
                    state = SelfServiceComman.State.NO_SELF_SERVICE;
                    message = LanguageSettings.GetLanguageValue("NO_SELF_SERVICE_FOR_USER", language);
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    return;
                }

                // Each role the user holds is checked against its own settings object. For
                // example, a help-desk user with hdMgrObj.ShowReset false who also has
                // self-service with ssSelfService.ShowReset true is still allowed to reset.
                bool allow = (isHelpDesk && (action == SSActions.RESET ? accountMgmt.hdMgrObj.ShowReset : accountMgmt.hdMgrObj.ShowUnlock))
                    || (hasSelfsevice && (action == SSActions.RESET ? accountMgmt.ssSelfService.ShowReset : accountMgmt.ssSelfService.ShowUnlock));
                if (!allow)
                {
                    state = SelfServiceComman.State.NO_SELF_SERVICE;
                    message = LanguageSettings.GetLanguageValue("MSG_ACTION_NOT_ALLOWED", language);
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    return;
                }

                // Lockout is tracked per action name, so an unlock lockout is looked up separately
                // from a reset lockout.
                if (TokenManagement.IsLockedUser(username, scopeDn, action.ToString(), out remainingMinutes))
                {
                    state = SelfServiceComman.State.USER_LOCKED;
                    message = string.Format(LanguageSettings.GetLanguageValue("MSG_INVALID_USERNO_OF_TIMES", language), remainingMinutes);
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    return;
                }

                // An existing pending request for the same action blocks a new one.
                if (TokenManagement.HasPendingRequest(username, scopeDn, action))
                {
                    state = SelfServiceComman.State.REQUEST_PENDING;
                    message = LanguageSettings.GetLanguageValue("MSG_REQUEST_PENDING", language);
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    return;
                }

                // Self-service takes priority. A user with both roles gets the request audit
                // types, and the help-desk types are used only when self-service is absent.
                if (hasSelfsevice && action == SSActions.RESET)
                    auditType = AuditType.Reset_Password_Request;
                else if (hasSelfsevice && action == SSActions.UNLOCK)
                    auditType = AuditType.Unlock_User_Request;
                else if (!hasSelfsevice && action == SSActions.RESET)
                    auditType = AuditType.HelpDesk_Reset_Password;
                else
                    auditType = AuditType.HelpDesk_Unlock_User;

                // This check runs before the pending audit entry and the token are created, so
                // this failure still returns token 0.
                if (!accountMgmt.ssVerificationObj.chkAnsQue && !accountMgmt.ssVerificationObj.chkEmail)
                {
                    state = SelfServiceComman.State.NO_SELF_SERVICE;
                    message = LanguageSettings.GetLanguageValue("MSG_NO_VERIFICATION_CONFIGURED", language);
                    AuditType failureAuditType = (action == SSActions.UNLOCK ? AuditType.Unlock_User_Failure : AuditType.Reset_Password_Failure);
                    AuditManagement.CreateLog(username, computerName, DateTime.Now,
                        interfaceType, failureAuditType, action, SSStatus.FAILURE, message, token, scopeDn);
                    return;
                }

                // The pending entry is logged with token still 0, because the token is created on
                // the next step.
                AuditManagement.CreateLog(username, computerName, DateTime.Now, interfaceType, auditType, action, SSStatus.PENDING, string.Empty, token, scopeDn);

                // After this point, the failures below return a non-zero token, since the token
                // already exists.
                int tokenId = TokenManagement.CreateToken(username, computerName, DateTime.Now, interfaceType, action,
                    SSStatus.PENDING, ClientInterface.None, null, null, null, null, null, scopeDn);
                token = tokenId;

                // When both methods are configured, isMailFirst chooses whether the email code or
                // the questions come first.
                if (accountMgmt.ssVerificationObj.chkAnsQue && accountMgmt.ssVerificationObj.chkEmail)
                {
                    state = accountMgmt.isMailFirst ? SelfServiceComman.State.EMAIL_CODE_VALIDATION : SelfServiceComman.State.QA_VALIDATION;
                    if (accountMgmt.isMailFirst)
                    {
                        // A missing mail configuration or an empty HostName turns the request into
                        // NO_SELF_SERVICE, even though a token was created.
                        if (String.IsNullOrEmpty(Convert.ToString(MailServerConfiguration.Load(scopeDn)?.HostName)))
                        {
                            state = SelfServiceComman.State.NO_SELF_SERVICE;
                            message = LanguageSettings.GetLanguageValue("MSG_MAIL_NOT_CONFIGURED", language);
                            return;
                        }
                        // The message returned to the caller comes from SendMailVerificationCode
                        // for the new token.
                        SendMailVerificationCode(token, out message, language);
                        return;
                    }

                    // The questions are fetched before the registration check; if the user is not
                    // registered, the message is replaced with the enrollment error.
                    questionRes = EnrollManagement.GetRegisteredQuestins(username, scopeDn, out message);
                    if (!EnrollManagement.IsRegistered(username, scopeDn))
                    {
                        state = SelfServiceComman.State.ENROLLMENT_FAILED;
                        message = LanguageSettings.GetLanguageValue("MSG_NO_ENROLLMENT_AVAIABLE", language);
                        return;
                    }

                    // Counts the segments produced by splitting on the separator. With
                    // noofAnsNeeded 3 and a string holding two segments, 3 <= 2 is false, so the
                    // state is INSUFFICIENT_ANSWERS. An empty string still splits into one
                    // element.
                    state = accountMgmt.ssVerificationObj.noofAnsNeeded <= questionRes.Split(new string[] { QVPairList.__CHAR_SEPERATOR }, StringSplitOptions.None).ToList().Count ?
                                      SelfServiceComman.State.QA_VALIDATION : SelfServiceComman.State.INSUFFICIENT_ANSWERS;
                    // On success the raw question string is sent back through message for the
                    // client to display.
                    message = state == SelfServiceComman.State.INSUFFICIENT_ANSWERS ? LanguageSettings.GetLanguageValue("MSG_ANSWER_COUNT_MORE_THAN_ACTUAL", language) : questionRes;
                }
                else if (accountMgmt.ssVerificationObj.chkAnsQue)
                {
                    // The question-only path makes the same registration and count checks, but
                    // sets state from the registration result first.
                    registeredQuestion = EnrollManagement.GetRegisteredQuestins(username, scopeDn, out message);
                    state = EnrollManagement.IsRegistered(username, scopeDn) ?
                                      SelfServiceComman.State.QA_VALIDATION : SelfServiceComman.State.ENROLLMENT_FAILED;
                    message = state == SelfServiceComman.State.QA_VALIDATION ? registeredQuestion : LanguageSettings.GetLanguageValue("MSG_NO_ENROLLMENT_AVAIABLE", language);

                    // The count is compared only when the user is registered, so the enrollment
                    // error message is kept otherwise.
                    if (state == SelfServiceComman.State.QA_VALIDATION && accountMgmt.ssVerificationObj.noofAnsNeeded > registeredQuestion.Split(new string[] { QVPairList.__CHAR_SEPERATOR }, StringSplitOptions.None).ToList().Count)
                    {
                        state = SelfServiceComman.State.INSUFFICIENT_ANSWERS;
                        message = LanguageSettings.GetLanguageValue("MSG_ANSWER_COUNT_MORE_THAN_ACTUAL", language);
                    }
                }
                else
                {
                    // The email-only path needs a mail host before it sends the code.
                    if (String.IsNullOrEmpty(Convert.ToString(MailServerConfiguration.Load(scopeDn)?.HostName)))
                    {
                        state = SelfServiceComman.State.NO_SELF_SERVICE;
                        message = LanguageSettings.GetLanguageValue("MSG_MAIL_NOT_CONFIGURED", language);
                        return;
                    }
                    state = SelfServiceComman.State.EMAIL_CODE_VALIDATION;
                    SendMailVerificationCode(token, out message, language);
                }
            }
            catch (Exception ex) { message = ex.Message; }
        }

        /// <summary>
        /// Gets the Active Directory SS Verification Schema for HD Client to ruler in password reset and unlock wizard
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetResetUnlockQuestionSteps(string domain, out SelfServiceComman.State state, out int trytime, out int locktime)
        {
            // Stays 0 if loading the settings throws.
            int reqOfSteps = 0;
            state = SelfServiceComman.State.None;
            trytime = locktime = 0;
            try
            {
                AccountManagement accountMgmt = AccountManagement.Load(domain);

                // If neither method is enabled, state stays None and the method returns 0.
                if (accountMgmt.ssVerificationObj.chkAnsQue && accountMgmt.ssVerificationObj.chkEmail)
                {
                    state = SelfServiceComman.State.EMAIL_CQ_VALIDATION;
                }
                else if (accountMgmt.ssVerificationObj.chkAnsQue)
                {
                    state = SelfServiceComman.State.QA_VALIDATION;
                }
                else if (accountMgmt.ssVerificationObj.chkEmail)
                {
                    state = SelfServiceComman.State.EMAIL_CODE_VALIDATION;
                }
                // Attempt and block limits are reported only when user blocking is on; otherwise
                // both are 0.
                trytime = accountMgmt.ssVerificationObj.isUserBlock ? accountMgmt.ssVerificationObj.noofInvAttempt : 0;
                locktime = accountMgmt.ssVerificationObj.isUserBlock ? accountMgmt.ssVerificationObj.blocktime : 0;

                // When all registered questions must be answered, the step count is the number
                // required at registration. Otherwise it is the number needed at verification.
                reqOfSteps = accountMgmt.ssVerificationObj.chkAnsAllRegQue ? accountMgmt.ssRegObj.noofAnswersToReg : accountMgmt.ssVerificationObj.noofAnsNeeded;
            }
            catch { }
            // Steps are returned only for states that include questions, so email-only or an
            // unconfigured domain yields 0.
            return (state == SelfServiceComman.State.EMAIL_CQ_VALIDATION || state == SelfServiceComman.State.QA_VALIDATION) ? reqOfSteps : 0;
        }

        /// <summary>
        /// Get the domain setting in which LS is registered name will be used to manage
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLocalDomainSetting()
        {
            string domain = string.Empty;
            try
            {
                // Without the default scope, the domain name comes from a newly constructed
                // ScopeManagement rather than from the configured scopes.
                ScopeManagement scopeInfo = new ScopeManagement();
                if (DomainSettings.UseDefaultScope)
                    scopeInfo = DomainSettings.CurrentScope;
                    
                domain = scopeInfo.DomainName;
            }
            catch { }
            // Any exception leaves the empty string.
            return domain;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckScopeStatus(string scopeDn, out string message)
        {
            bool status = false;
            message = string.Empty;

            try
            {
                ScopeManagement scope = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // Only one retry is made; a second null result is reported as missing.
                if (scope == null)// For over come the caching issue with scope fail value
                {
                    DomainSettings.ConfiguredScopes = null;
                    scope = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                }

                if (scope == null)
                {
                    // A resource key is returned here, not localized text.
                    message = "NO_SCOPE_CONFIGURED";
                    return false;
                }

               // The status and message come from ADCommonMethods. An exception from it leaves
               // status false and message as it was when the exception occurred.
               status = ADCommonMethods.CheckScopeStatus(scope, null, out message);
            }
            catch { }
            return status;
        }
        #endregion

    }
}
