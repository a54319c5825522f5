/*
 * Runs helpdesk and self-service account operations against a directory: unlocking, loading and
 * updating profile properties, password change, enrollment, reports and language key lookup. Most
 * methods resolve a ScopeManagement from a domain or scope DN, act on the user's account and
 * record the outcome as a token through TokenManagement. They then send a mail notification on
 * success or write an audit entry on failure, and call CheckTrailLimitation after a successful
 * change. Every method wraps its work in try/catch and reports problems through its return value
 * and the out message.
 */
namespace CalneVan
{
    using ADLibrary;
    using SydaVan;
    using GeneralLib;
    using GeneralLib.ADUtil;
    using GeneralLib.DesktopControls;
    using ISSManager;
    using ISSManager.HelpdeskLib;
    using SelfServiceComman;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;

    public partial class ASNSSManager : IHDClient, IAdminClient, IUserClient, ICommonClient
    {
        /// <summary>
        /// Completes an unlock request already stored as a token: the scope and user DN come from
        /// the token's domain and user, the account is unlocked, and the result is written back
        /// into that same token. If the scope cannot be resolved, nothing is updated and false is
        /// returned; any exception also yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HDProcessUnlockRequest(TokenManagement tokenManagement, out string message)
        {
            bool retValue=false;
            string sDn="";
            SSStatus eStatus = SSStatus.Failed;
            message = string.Empty;
            try
            {
                ScopeManagement scope = ServiceHelperUtil.GetScopeMgmtInstance(tokenManagement.DomainName);
                sDn = ServiceHelperUtil.GetUserDn(tokenManagement.UserName, tokenManagement.DomainName, out message);
                if (scope != null)
                {
                    // The message set by GetUserDn is replaced here, so after this call the caller
                    // sees only the unlock result text.
                    retValue = ADCommonMethods.Unlock(sDn, scope, out message);
                    eStatus = retValue ? SSStatus.Success : SSStatus.Failed;
                    // The token is rewritten before any notification, keeping its original data
                    // and approval fields and changing only the status, the interface (Server) and
                    // the message.
                    TokenManagement.UpdateToken(tokenManagement.Token, eStatus, ClientInterface.Server, tokenManagement.Data, tokenManagement.ApprovalTime, tokenManagement.ApprovalComputer, tokenManagement.ApprovalBy, message);
                    if (eStatus == SSStatus.Success)
                    {
                        ServiceHelperUtil.CheckTrailLimitation(tokenManagement.DomainName);
                        ServiceHelperUtil.MailNotifications(tokenManagement.UserName, tokenManagement.ComputerName, tokenManagement.DomainName, EmailAction.ApprovalUpdation, tokenManagement.Interface, SSActions.UnlockAccount, tokenManagement.Token);
                    }
                    else
                    {
                        AuditManagement.CreateLog(tokenManagement.UserName, tokenManagement.ComputerName, DateTime.Now, tokenManagement.Interface, AuditType.ProcessUnlockOrEnrollRequest, SSActions.UnlockAccount, eStatus, message, tokenManagement.Token, tokenManagement.DomainName);
                    }
                }
            }
            catch
            {
            }
            return retValue;
        }

        /// <summary>
        /// Any exception during scope lookup or the permission check returns false, with message
        /// holding whatever was set before the throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HDHasPermission(string helpdeskName, string userName, string scopeDn, out string message)
        {
            bool retValue;
            message = string.Empty;
            try
            {
                ScopeManagement scopeObj = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                retValue = AuthorizationManager.HavePermission(helpdeskName, userName, scopeObj, out message);
            }
            catch
            {
                return false;
            }
            return retValue;
        }

        /// <summary>
        /// Sends notifications for a token and then stores its new state. The token is looked up
        /// first so its domain, interface and action can steer the side effects. The method returns
        /// the store's result, or false on any exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateToken(int token, SSStatus status, ClientInterface approvalInterface, string data, DateTime? approvalTime, string approvalComputer, string approvalBy, string message)
        {
            try
            {
                TokenManagement tokenObj = TokenManagement.GetTokenObjectByToken(token);
                if (status == SSStatus.Success)
                {
                    ServiceHelperUtil.CheckTrailLimitation(tokenObj.DomainName);
                }

                // Mail is sent only for interfaces other than NetPrivilege and Web. It is sent
                // whatever the new status is, and before the token is updated.
                if (!(tokenObj.Interface == ClientInterface.NetPrivilege || tokenObj.Interface == ClientInterface.Web))
                {
                    if (tokenObj.Action == SSActions.ForgotPassword || tokenObj.Action == SSActions.UnlockAccount || tokenObj.Action == SSActions.UpdateProperties)
                    {
                        // Picks the mail kind from the token action: ForgotPassword gives
                        // ApprovalUpdationForForgotPassword, UnlockAccount gives ApprovalUpdation,
                        // and UpdateProperties gives ApprovalUpdationForProfileEdit.
                        EmailAction emailAction = (tokenObj.Action == SSActions.ForgotPassword) ? EmailAction.ApprovalUpdationForForgotPassword : ((tokenObj.Action == SSActions.UnlockAccount) ? EmailAction.ApprovalUpdation : EmailAction.ApprovalUpdationForProfileEdit);
                        ServiceHelperUtil.MailNotifications(tokenObj.UserName, tokenObj.ComputerName, tokenObj.DomainName, emailAction, tokenObj.Interface, tokenObj.Action, token);
                    }
                }
                return TokenManagement.UpdateToken(token, status, approvalInterface, data, approvalTime, approvalComputer, approvalBy, message);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Direct unlock by a helpdesk user. The account must be a valid user in the scope and the
        /// helpdesk must hold permission over it. A token is then created already approved, with
        /// helpDesk as approver and the current time as approval time, whether the unlock succeeded
        /// or not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HDProcessUnlock(string helpDesk, string computerName, string username, string scopeDn, ClientInterface clientInterface, out string message)
        {
            bool retValue = false;
            SSStatus status = SSStatus.Failed;
            int token = 0;
            message = string.Empty;
            try
            {
                ScopeManagement scope = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // The DN is resolved before validation, and its message is overwritten by the
                // checks that follow.
                string sAccountDn = ADCommonMethods.GetUserDn(username, ADCommonMethods.GetDirectoryEntry(scope, out message), out message);
                if (!AuthorizationManager.IsValidUser(username, scope, out message))
                {
                    // The message from IsValidUser is replaced by a fixed text, and no token or
                    // audit entry is created on this path.
                    message = Msg.InValidUser;
                }
                else if (!AuthorizationManager.HavePermission(helpDesk, username, scope, out message))
                {
                    message = Msg.NotAuthorized;
                }
                else
                {
                    // Unlock validation
                    if (ADCommonMethods.Unlock(sAccountDn, scope, out message))
                    {
                        status = SSStatus.Success;
                        retValue = true;
                        ServiceHelperUtil.CheckTrailLimitation(scopeDn);
                    }
                    // The token is created after the unlock attempt, so both outcomes are recorded
                    // and its id can be passed to the audit log or the mail.
                    token = TokenManagement.CreateToken(username, computerName, DateTime.Now, clientInterface, SSActions.UnlockAccount, status, clientInterface, DateTime.Now, computerName, helpDesk, string.Empty, message, scopeDn);
                    if (status != SSStatus.Success)
                    {
                        AuditManagement.CreateLog(username, computerName, DateTime.Now, clientInterface, AuditType.PeformHelpDeskActions, SSActions.UnlockAccount, status, message, token, scopeDn);
                    }
                    else
                    {
                        ServiceHelperUtil.MailNotifications(username, computerName, scopeDn, EmailAction.PrivilegedUserUnlock, clientInterface, SSActions.UnlockAccount, token);
                    }
                }
            }
            catch (Exception ex)
            {
                // retValue keeps whatever it held before the throw, so an exception raised after a
                // successful unlock still returns true, with this message attached.
                message = ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
            }
            return retValue;
        }

        /// <summary>
        /// Returns the scope's property template, filled with the user's current values, as an XML
        /// string. This happens only when the user is valid and the helpdesk has permission;
        /// otherwise the result is an empty string and message explains the refusal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string HDLoadTemplateWithValues(string helpdesk, string username, string scopeDn, out string message)
        {
            message = string.Empty;
            try
            {
                ScopeManagement scope = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                if (AuthorizationManager.IsValidUser(username, scope, out message))
                {
                    if (AuthorizationManager.HavePermission(helpdesk, username, scope, out message))
                    {
                        // The template starts from the scope's configured properties and is then
                        // filled in for this user.
                        AccountManagement accountObj = AccountManagement.Load(scopeDn);
                        ADPropertiesTemplate template = accountObj.propertiesObj;
                        template = ADCommonMethods.LoadTemplateWithValues(username, scopeDn, template, out message);
                        return template.GetXmlFromInstance().ToString();
                    }
                    else
                    {
                        message = Msg.NotAuthorized;
                    }
                }
                else
                {
                    message = EN.MSG_UNABLEACCESSOBJDATA;
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Applies a helpdesk profile update and records it as an UpdateProperties token whose data
        /// is the XML built from objData. updateMode must name an AttributeUpdationMode member; an
        /// unknown name makes Enum.Parse throw, which returns the empty sResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string HDUpdateObject(string helpdesk, string username, Dictionary<string, object> objData, string updateMode, string domainName, string computerName, ClientInterface interfaceType, out string message)
        {
            string sResult = string.Empty;
            bool retValue = false;
            message = string.Empty;
            int token = 0;
            try
            {
                string sAccountDN = ServiceHelperUtil.GetUserDn(username, domainName, out message);
                sResult = ADObjectCreationUtil.UpdateObject(sAccountDN, objData, (AttributeUpdationMode)Enum.Parse(typeof(AttributeUpdationMode), updateMode), domainName, out retValue, AuditType.HelpDeskUpdates, string.Empty, out message);
                // A pending approval counts as success. For example, a result that contains the
                // PROPERTIES_UPDATE_SENT_APPROVER text gives Success, just as the exact success
                // string does; any other result gives Failed.
                SSStatus status = (sResult == AdsResources.ADObjectCreationUtil_UpdateObjects_Updation_Success || sResult.Contains(EN.PROPERTIES_UPDATE_SENT_APPROVER)) ? SSStatus.Success : SSStatus.Failed;
                token = TokenManagement.CreateToken(username, computerName, DateTime.Now, interfaceType, SSActions.UpdateProperties, status, ClientInterface.Server, DateTime.Now, computerName, helpdesk, ServiceHelperUtil.GetProfileUpdateXmlData(objData, username, domainName), message, domainName);
                if (status != SSStatus.Success)
                {
                    AuditManagement.CreateLog(username, computerName, DateTime.Now, interfaceType, AuditType.PropertiesUpdation, SSActions.UpdateProperties, status, message, token, domainName);
                }
                else
                {
                    // On success the trail limit is checked and mail is sent. On failure only an
                    // audit entry is written.
                    ServiceHelperUtil.CheckTrailLimitation(domainName);
                    ServiceHelperUtil.MailNotifications(username, computerName, domainName, EmailAction.PrivilegedUserUpdation, interfaceType, SSActions.UpdateProperties, token);
                }
            }
            catch
            {
            }
            return sResult;
        }

        /// <summary>
        /// Each exception is turned into an empty table named DATAREPORTS, so callers always get a
        /// table back. The raw exception text is returned in message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetHelpDeskProcessReports(string helpDesk, string scopeDn, SSActions action, SSStatus status, DateTime? from, DateTime? to, out string message)
        {
            try
            {
                // no other helpdesk user validation
                return HelpDeskReports.HelpDeskReportFilter.GetHelpDeskReport(helpDesk, ServiceHelperUtil.GetScopeMgmtInstance(scopeDn), action, HDReqData.ProcessReports, status, (from != null ? from.Value : from), to != null ? to.Value : to, out message);
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return new DataTable(DBTables.DATAREPORTS);
            }
        }

        /// <summary>
        /// lastNotifyTime acts as the lower bound of the report, with no upper bound and no status
        /// filter (None).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetHelpDeskNotifyReports(string helpDesk, string scopeDn, DateTime lastNotifyTime, out string message)
        {
            try
            {
                // no other helpdesk user validation
                return HelpDeskReports.HelpDeskReportFilter.GetHelpDeskReport(helpDesk, ServiceHelperUtil.GetScopeMgmtInstance(scopeDn), SSActions.NotifyHDReports, HDReqData.OnLineNotifications, SSStatus.None, lastNotifyTime, null, out message);
            }
            catch (Exception ex)
            {
                message = ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
                return new DataTable(DBTables.DATAREPORTS);
            }
        }

        /// <summary>
        /// Does the same template load as HDLoadTemplateWithValues but without the validity and
        /// permission checks. Any failure returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LoadTemplateWithValues(string username, string scopeDn, out string message)
        {
            ADPropertiesTemplate template = null;
            string result = string.Empty;
            message = string.Empty;
            try
            {
                AccountManagement accountObj = AccountManagement.Load(scopeDn);
                template = accountObj.propertiesObj;
                template = ADCommonMethods.LoadTemplateWithValues(username, scopeDn, template, out message);
                result = template.GetXmlFromInstance().ToString();
            }
            catch (Exception ex)
            {
                message = ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Self-service profile update. The directory is written only when auditType is
        /// UpdateOrResetProperties; other audit types only record a token carrying the requested
        /// data, which is then audited and mailed. A token, an audit entry and a mail follow on
        /// every path that does not throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string UpdateObject(string username, Dictionary<string, object> objData, string updateMode, string scopeDn, out string message, AuditType auditType, string computerName, ClientInterface interfaceType, SSActions action, DateTime time, out bool success, string language)
        {
            string sResult = string.Empty;
            // Both start empty. messageKey selects the localized text that later replaces message.
            string messageKey = message = string.Empty;
            AuditType ticketAudit = auditType;
            success = false;
            int token;
            try
            {
                token = 0;
                string accountDN = ServiceHelperUtil.GetUserDn(username, scopeDn, out message);
                if (auditType == AuditType.UpdateOrResetProperties)
                {
                    sResult = ADObjectCreationUtil.UpdateObject(accountDN, objData, (AttributeUpdationMode)Enum.Parse(typeof(AttributeUpdationMode), updateMode), scopeDn, out success, auditType, language, out message);
                    if (success)
                    {
                        ServiceHelperUtil.CheckTrailLimitation(scopeDn);
                    }
                    messageKey = EN.SELF_PROPERTIES_UPDATE_AUDIT_MSG;
                }
                // Status: success with UpdateProperties gives Success, and success with any other
                // action gives None. A failure with an empty sResult gives None, and one with text
                // gives Failed. For example, a ForgotPassword audit type never updates, so sResult
                // is empty and the status is None.
                SSStatus status = success ? ((action == SSActions.UpdateProperties) ? SSStatus.Success : SSStatus.None) : (string.IsNullOrEmpty(sResult) ? SSStatus.None : SSStatus.Failed);
                token = TokenManagement.CreateToken(username, computerName, time, interfaceType, action, status, ClientInterface.Server, null, string.Empty, string.Empty, ServiceHelperUtil.GetProfileUpdateXmlData(objData, username, scopeDn), message, scopeDn);
                // For ForgotPassword, any positive token id counts as success, because the request
                // now waits for an approver.
                if ((ticketAudit == AuditType.ForgotPassword) && token > 0)
                {
                    success = true;
                    messageKey = EN.PROPERTIES_UPDATE_SENT_APPROVER;
                }
                if (!string.IsNullOrEmpty(messageKey))
                {
                    // Only a chosen key localizes the message. Otherwise the text from GetUserDn
                    // or the directory update remains.
                    message = LanguageSettings.GetLanguageValue(messageKey, language);
                }
                AuditManagement.CreateLog(username, computerName, time, interfaceType, auditType, action, status, message, token, scopeDn);
                // The boolean argument is true only for UpdateOrResetProperties, matching the
                // ProfilePassword mail kind; ForgotPassword gets the other kind.
                ServiceHelperUtil.MailNotifications(username, computerName, scopeDn, (auditType == AuditType.UpdateOrResetProperties) ? EmailAction.ProfilePassword : EmailAction.ForgotPassword, interfaceType, action, token, auditType == AuditType.UpdateOrResetProperties, string.Empty);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return sResult;
        }

        /// <summary>
        /// Changes the password with the current one supplied, then checks whether the user has
        /// self-service and sends a PasswordChange mail. A null scope or a rejected change returns
        /// false. The audit entry is written in both cases with token 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ChangePassword(string userName, string scopeDn, ClientInterface intrefaceType, string computerName, string currentPassword, string newPassword, string language, out string message)
        {
            bool retValue = false, selfService=false;
            message = string.Empty;
            try
            {
                ScopeManagement scope = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                if (scope != null && ADCommonMethods.ChangePassword(userName, scope, currentPassword, newPassword, out message))
                {
                    retValue = true;
                    string selfServiceMessage = string.Empty;
                    selfService = AuthorizationManager.HasSelfService(userName, scope, out selfServiceMessage);
                    // Mail Notifications
                    ServiceHelperUtil.MailNotifications(userName, computerName, scopeDn, EmailAction.PasswordChange, intrefaceType, SSActions.UnlockAccount, 0, selfService, newPassword);
                    if (!selfService)
                    {
                        // The call still returns true; only the message signals that self-service
                        // is not enabled.
                        message = LanguageSettings.GetLanguageValue(EN.SS_NOT_ENABLED_FOR_USER, language);
                    }
                }
                AuditManagement.CreateLog(userName, computerName, DateTime.Now, intrefaceType, AuditType.ChangePassword, SSActions.ChangePasswordSyncPwd, retValue ? SSStatus.Success : SSStatus.Failed, message, 0, scopeDn);
            }
            catch (Exception ex)
            {
                message = ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
            }
            return retValue;
        }

        /// <summary>
        /// Returns the key/value pairs of the first language entry whose name equals language
        /// exactly. An unknown language gives an empty dictionary, and an exception leaves whatever
        /// pairs were already copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetKeysAndValues(string language)
        {
            Dictionary<string, string> retValue = new Dictionary<string, string>();
            try
            {
                string settings = SSCommonMethods.LoadSettings(SSCommanVariables.LanguageSettingsFileName);
                List<LanguageSettings> languages = LanguageSettings.GetListLanguageSetting(settings);
                foreach (LanguageSettings languageSettings in languages)
                {
                    if (languageSettings.Language == language)
                    {
                        foreach (LKeysValues keyValue in languageSettings.KeysValues)
                        {
                            // The indexer is used rather than Add, so a repeated key keeps its
                            // last value instead of throwing.
                            retValue[keyValue.Key] = keyValue.Value;
                        }
                        break;
                    }
                }
            }
            catch
            {
            }
            return retValue;
        }

        /// <summary>
        /// Validates enrollment data, saves it and mails an Enrollment notice. The mail goes out
        /// whenever validation passes, even if the save returns false. On invalid data the
        /// localized VALIDATE_INVALID text is put before the validation message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveEnroll(string userName, string computerName, DateTime time, string data, ClientInterface interfaceType, AuthorizationType entrollType, bool isRegistered, string scopeDn, bool selfservice, string language, out string message)
        {
            bool retValue = false;
            try
            {
                if (ServiceHelperUtil.IsValidEnroll(data, scopeDn, language, out message))
                {
                    retValue = EnrollManagement.SaveEnroll(userName, computerName, time, data, interfaceType, entrollType, isRegistered, scopeDn, out message);
                    // Mail Notifications
                    ServiceHelperUtil.MailNotifications(userName, computerName, scopeDn, EmailAction.Enrollment, interfaceType, SSActions.CreateOrModifyEnrollment, 0, selfservice, string.Empty);
                }
                else
                {
                    message = LanguageSettings.GetLanguageValue(EN.VALIDATE_INVALID, language) + message;
                }
                // The audit entry is written for both valid and invalid data, with token 0 and a
                // status taken from the save result.
                AuditManagement.CreateLog(userName, computerName, time, interfaceType, AuditType.Authorization, SSActions.CreateOrModifyEnrollment, retValue ? SSStatus.Success : SSStatus.Failed, message, 0, scopeDn);
            }
            catch (Exception ex)
            {
                message = ExceptionHandlingUtil.GetAsnExceptionMessage(ex);
            }
            return retValue;
        }
    }
}
