/*
 * Handles help-desk work against Active Directory: it checks help-desk logins, opens
 * password-reset tokens, and later carries out the password resets and profile updates recorded on
 * those tokens. Most methods first turn a scope DN into a ScopeManagement and then find the target
 * user's DN. They then change the directory and write the outcome back to the token. On success
 * they check the trial limitation and send mail; on failure they write an audit entry. The token
 * lookups return empty defaults when the lookup throws. Every method catches its own exceptions
 * and reports through its out message or its default return value.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.ServiceProcess;
using System.Diagnostics;
using System.DirectoryServices;

using GeneralLib;
using ADUtil = GeneralLib.ADUtil;
using SydaVan;
using ADLibrary;
using ISSManager;
using SelfServiceComman;
using System.Dynamic;

namespace CalneVan
{
    public partial class ASNSSManager : IHDClient, IAdminClient, IUserClient, ICommonClient
    {
        /// <summary>
        /// Authenticate user for logging into help desk console
        /// </summary>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <param name="scopeDn">Enterprise scope to check</param>
        /// <param name="message">Outgoing message</param>
        /// <param name="licStatus">Client licence status</param>
        /// <returns>Return true if user can login under HelpDesk privilege; otherwise false</returns>
        public bool IsValidHelpDesk(string userName, string password, string scopeDn, ClientInterface clientUI, string clientMachine, out string message, out LicStatus licStatus)
        {
            // These defaults are what the caller gets when the login fails before the licence
            // check.
            bool result = false;
            licStatus = LicStatus.InvalidLicence;
            message = string.Empty;

            try
            {
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // The licence and help-desk checks run only after the credentials pass. Each call
                // overwrites message, so the caller sees the text from the last check that ran.
                if (SydaVan.AuthorizationManager.IsLogin(userName, password, scopeMgmt, out message))
                {
                    licStatus = LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out message);
                    // The return value depends only on the help-desk authorization, not on
                    // licStatus. The licence status is handed back separately for the caller to
                    // act on.
                    result = SydaVan.AuthorizationManager.IsValidHelpDesk(userName, scopeMgmt, out message);
                }

                // Every attempt that gets this far is audited, whether it passed or failed. The
                // token argument is 0 because a login has no token.
                AuditManagement.CreateLog(userName, clientMachine, DateTime.Now, clientUI
                       , AuditType.Login, SSActions.Logon
                       , (result == true) ? SSStatus.Success : SSStatus.Failed
                       , message, 0, scopeDn);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Reset user password, then unlock and enable the account if requested.
        /// </summary>
        /// <param name="userName">User login name</param>
        /// <param name="scopeDn">Enterprise scope</param>
        /// <param name="token">Token id</param>
        /// <param name="enable">Enable flag</param>
        /// <param name="unlock">Unlock flag</param>
        /// <param name="password">Password</param>
        /// <param name="passwordOption">Password setting option</param>
        /// <param name="message">Outgoing message</param>
        /// <returns>Retun true if operation is successful; otherwise false</returns>
        public bool HDPasswordReset(string userName, string scopeDn, int token, bool enable, bool unlock, string password, PasswordChangeOptions passwordOption, out string message)
        {
            bool result = false;
            message = string.Empty;

            try
            {
                SSStatus status = SSStatus.Failed;
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                TokenManagement tokenInfo = null;
                string userDN = string.Empty;
                string outMessage = string.Empty;

                // The stored token is read first because its computer, interface and approval
                // fields feed the mail, the token update and the audit entry below.
                tokenInfo = SydaVan.TokenManagement.GetTokenObjectByToken(token);

                // GetDirectoryEntry and GetUserDn both write to message, and ResetPassword then
                // overwrites it, so only the reset's message reaches the token and the caller.
                userDN = ADCommonMethods.GetUserDn(userName, ADCommonMethods.GetDirectoryEntry(scopeMgmt, out message), out message);
                if (ADCommonMethods.ResetPassword(userDN, password, scopeMgmt, passwordOption, out message))
                {
                    result = true;
                    // Mail and the trial-limitation check run only after a successful reset. The
                    // new password is passed to the mail step.
                    ServiceHelperUtil.MailNotifications(userName, tokenInfo.ComputerName
                        , scopeDn, EmailAction.ResetPassword, tokenInfo.Interface, SSActions.ResetPassword
                        , token, false, password);
                    ServiceHelperUtil.CheckTrailLimitation(scopeDn);
                    status = SSStatus.Success;
                }

                // The token is updated whatever the outcome, to Success or Failed. The approval
                // fields and data are kept from the stored token, and the reset message is
                // recorded.
                SydaVan.TokenManagement.UpdateToken(token, status, tokenInfo.ApprovalInterface, tokenInfo.Data
                    , DateTime.Now, tokenInfo.ApprovalComputer, tokenInfo.ApprovalBy, message);

                // Only failed resets are audited here.
                if (status != SSStatus.Success)
                {
                    AuditManagement.CreateLog(userName, tokenInfo.ComputerName, DateTime.Now
                        , tokenInfo.Interface
                        , AuditType.ResetPassword, SSActions.ResetPassword, status, message, token, scopeDn);
                }

                // Unlock and enable run even when the reset failed. Their messages go to
                // outMessage so they never replace the returned message, and result reflects only
                // the reset.
                if (unlock)
                    ADCommonMethods.Unlock(userDN, scopeMgmt, out outMessage);

                // Inside this branch enable is always true, so EnableDisableAcc can only enable
                // the account here.
                if (enable)
                    ADCommonMethods.EnableDisableAcc(userDN, enable, scopeMgmt, out outMessage);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Displays the user login name for a given dn
        /// </summary>
        /// <param name="userDn">User dn</param>
        /// <param name="message">Outgoing message</param>
        /// <returns>The user login name for the given dn</returns>
        public string GetUserLogonName(string userDn, string scopeDn, out string message)
        {
            string result = string.Empty;
            message = string.Empty;

            try
            {
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);

                string hostname = ADCommonMethods.GetConnectedDC(scopeMgmt, out message);
                string adPath = string.IsNullOrEmpty(hostname) ? "LDAP://" + userDn : "LDAP://" + hostname + "/" + userDn;
                try
                {
                    // The bind uses the scope's stored username and password rather than the
                    // caller's identity.
                    using (DirectoryEntry userEntry = new System.DirectoryServices.DirectoryEntry(adPath, scopeMgmt.Username, scopeMgmt.Password))
                    {
                        // Indexing [0] throws when the entry has no sAMAccountName. The inner
                        // catch then puts the exception text into message, and the result stays
                        // empty.
                        result = userEntry.Properties["sAMAccountName"][0].ToString();
                    }
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Parse profile data from xml string and return pairs
        /// </summary>
        /// <param name="token">Unique id</param>
        /// <returns>Return both att name and att values as a dictionary</returns>
        public Dictionary<string, object[]> GetUpdateProfileData(int token)
        {
            try
            {
                // The token's Data is parsed as XML. A missing token or unparsable data falls
                // through to the empty dictionary returned below.
                return ServiceHelperUtil.GetProfileUpdateDataFromXml(SydaVan.TokenManagement.GetTokenObjectByToken(token).Data);
            }
            catch
            {
            }

            return new Dictionary<string, object[]>();
        }

        /// <summary>
        /// Parse other data from xml string and return pairs
        /// </summary>
        /// <param name="token">Unique id</param>
        /// <returns>Return both att name and att values as a dictionary</returns>
        public Dictionary<string, string> GetOtherRequestData(int token)
        {
            Dictionary<string, string> otherData = new Dictionary<string, string>();

            try
            {
                // Data is read as "name|value". For example, "department|Sales" gives one entry,
                // department to Sales. Parts after the second segment are ignored, and data with
                // no pipe gives an empty dictionary.
                string[] attInfo = SydaVan.TokenManagement.GetTokenObjectByToken(token).Data.Split(new string[] { "|" }, StringSplitOptions.None);

                if (attInfo.Length > 1)
                    otherData[attInfo[0]] = attInfo[1];
            }
            catch
            {
            }

            return otherData;
        }

        /// <summary>
        /// Displays the message related to a token
        /// </summary>
        /// <param name="token">Token id</param>
        /// <returns>Message for the given token</returns>
        public string GetTokenMessage(int token)
        {
            // This starts from a new object, so a lookup that throws returns the Message of a
            // blank token instead of failing.
            TokenManagement tokenInfo = new TokenManagement();

            try
            {
                tokenInfo = SydaVan.TokenManagement.GetTokenObjectByToken(token);
            }
            catch
            {
            }

            return tokenInfo.Message;
        }

        /// <summary>
        /// Returns the token object for a token id
        /// </summary>
        /// <param name="token">Token id</param>
        /// <returns>Token object, or an empty one if it can't be read</returns>
        public TokenManagement GetTokenObjectByToken(int token)
        {
            try
            {
                return SydaVan.TokenManagement.GetTokenObjectByToken(token);
            }
            catch
            {
            }

            // Callers get a blank token object rather than an exception when the lookup fails.
            return new TokenManagement();
        }

        /// <summary>
        /// Display the user password info
        /// </summary>
        /// <param name="userName">User login name</param>
        /// <param name="scopeDn">Enterprise scope</param>
        /// <param name="passwordInfo">Password info string</param>
        /// <returns>Return the created token id; otherwise -1</returns>
        public int HDPasswordResetInit(string userName, string scopeDn, string helpDesk, ClientInterface clientUI, string clientMachine, out string passwordInfo, out string message)
        {
            // -1 means that no token was created, either because a check failed or because
            // something threw.
            int result = -1;
            passwordInfo = string.Empty;
            message = string.Empty;

            try
            {
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);

                if (SydaVan.AuthorizationManager.IsValidUser(userName, scopeMgmt, out message))
                {
                    string userDN = ADCommonMethods.GetUserDn(userName, ADCommonMethods.GetDirectoryEntry(scopeMgmt, out message), out message);

                    List<PasswordPolicyInfo> policies = ADCommonMethods.GetPolicies(scopeMgmt);
                    PasswordPolicyInfo policy = null;

                    // A resolved policy name other than Msg.Default is matched by name among the
                    // listed policies. GetLocalPasswordPolicy is used when the name is the default
                    // or no policies are listed.
                    string policyName = ADCommonMethods.GetResolvedPolicy(userDN, scopeMgmt);
                    if (policyName != Msg.Default && policies.Count > 0)
                    {
                        try
                        {
                            // Single throws when no policy or more than one policy has that name.
                            // Either case sets policy to null, and passwordInfo then becomes
                            // empty.
                            policy = policies.Single(x => x.PolicyName == policyName);
                        }
                        catch
                        {
                            policy = null;
                        }
                    }
                    else
                        policy = ADCommonMethods.GetLocalPasswordPolicy(scopeMgmt);

                    // The policy description is built before the permission check, so the caller
                    // gets it even when the help-desk user is not authorized.
                    passwordInfo = policy == null ? string.Empty : Msg.PasswordInfo + policy.GetDescription();

                    // The permission check pairs the help-desk account with the target user.
                    if (SydaVan.AuthorizationManager.HavePermission(helpDesk, userName, scopeMgmt, out message))
                    {
                        // The new token starts as Initiated. Both the request interface and the
                        // approval interface are clientUI, and helpDesk is recorded as the
                        // approver. This token id is what HDPasswordReset later receives.
                        result = TokenManagement.CreateToken(userName, clientMachine, DateTime.Now, clientUI
                                    , SSActions.ResetPassword, SSStatus.Initiated, clientUI
                                    , null, clientMachine, helpDesk, null, message, scopeDn);
                    }
                    else
                    {
                        message = Msg.NotAuthorized;
                    }
                }
                else
                {
                    message = Msg.InValidUser;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Process a help desk request by updating its token
        /// </summary>
        /// <param name="tokenId">Token id</param>
        /// <param name="domainName">Domain name</param>
        /// <param name="helpDesk">Help desk owner</param>
        /// <param name="clientUI">Client interface</param>
        /// <param name="clientMachine">Client machine, if web then ip or machine name is needed otherwsie empty</param>
        /// <param name="status">Status for processing</param>
        /// <param name="message">Outgoing message</param>
        /// <returns>Return true if successful; otherwise false</returns>
        public bool HDProcessRequest(int tokenId, string domainName, string helpDesk, ClientInterface clientUI, string clientMachine, SSStatus status, string message)
        {
            try
            {
                // Only the status and approval details change here. Data is passed empty and the
                // approval time null, and the result is UpdateToken's own success flag.
                return TokenManagement.UpdateToken(tokenId, status, clientUI, string.Empty, null, clientMachine, helpDesk, message);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Applies the profile changes stored in a token to the user's directory object, then
        /// records the outcome on the token. On failure it writes an audit entry; on success it
        /// checks the trial limitation and sends mail. The return value is the text from
        /// UpdateObject.
        /// </summary>
        public string HDProcessUpdateRequest(ADUtil.AttributeUpdationMode updateMode, TokenManagement tokenManagement, out string message)
        {
            string result = string.Empty;
            message = string.Empty;

            try
            {
                Dictionary<string, object> attDict = new Dictionary<string, object>();

                // Only element 1 of each parsed value array is written to the directory for that
                // attribute.
                foreach (var item in ServiceHelperUtil.GetProfileUpdateDataFromXml(tokenManagement.Data))
                {
                    attDict[item.Key] = item.Value[1];
                }

                bool isLock = false;

                // The user DN is found from the token's user and domain names, and the lock flag
                // from UpdateObject is not used afterwards.
                string userDN = ServiceHelperUtil.GetUserDn(tokenManagement.UserName, tokenManagement.DomainName, out message);
                result = ADObjectCreationUtil.UpdateObject(userDN, attDict, updateMode, tokenManagement.DomainName, out isLock
                        , SelfServiceComman.AuditType.Profile, string.Empty, out message);

                // Success is judged from the result text. "error: access denied" or "update
                // failed" gives Failed, and any other text, including an empty string, gives
                // Success.
                SSStatus status = result.StartsWith("error") || result.EndsWith("failed") ? SSStatus.Failed : SSStatus.Success;
                // The token keeps its stored data and approval time and takes the new status and
                // message.
                TokenManagement.UpdateToken(tokenManagement.Token, status
                        , tokenManagement.ApprovalInterface, tokenManagement.Data
                        , tokenManagement.ApprovalTime, tokenManagement.ApprovalComputer, tokenManagement.ApprovalBy, message);

                if (status != SSStatus.Success)
                {
                    AuditManagement.CreateLog(tokenManagement.UserName, tokenManagement.ComputerName
                                        , DateTime.Now, tokenManagement.Interface
                                        , AuditType.HDUpdateProfile, SSActions.UpdateProfile, status, message, tokenManagement.Token, tokenManagement.DomainName);
                }
                else
                {
                    // On success the trial check runs before the profile mail, and the mail goes
                    // through the approval interface.
                    ServiceHelperUtil.CheckTrailLimitation(tokenManagement.DomainName);
                    ServiceHelperUtil.MailNotifications(tokenManagement.UserName, tokenManagement.ComputerName
                        , tokenManagement.DomainName, EmailAction.ResetProfile, tokenManagement.ApprovalInterface, SSActions.UpdateProfile
                        , tokenManagement.Token, false, string.Empty);
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return result;
        }

        public bool HDProcessResetRequest(TokenManagement tokenManagement, bool isChangeNextlogon, bool unlock, bool enable, string password, out string message)
        {
            bool status = false;
            message = string.Empty;

            try
            {
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(tokenManagement.DomainName);

                string userDN = string.Empty;

                // The DN is resolved before the scope is checked, so its message survives when the
                // scope is null.
                userDN = ServiceHelperUtil.GetUserDn(tokenManagement.UserName, tokenManagement.DomainName, out message);
                // A null scope skips everything below, and the method returns false with the
                // message from GetUserDn.
                if (scopeMgmt != null)
                {
                    // isChangeNextlogon picks between forcing a change at next logon and leaving
                    // the password setting unchanged.
                    status = ADCommonMethods.ResetPassword(userDN, password, scopeMgmt, isChangeNextlogon ? PasswordChangeOptions.ChangeNextLogon : PasswordChangeOptions.NoChange, out message);

                    SSStatus tokenStatus = status ? SSStatus.Success : SSStatus.Failed;
                    // The token's approval interface is always set to HelpDesk here, whatever
                    // interface the stored token had.
                    SydaVan.TokenManagement.UpdateToken(tokenManagement.Token, tokenStatus, ClientInterface.HelpDesk, tokenManagement.Data
                        , tokenManagement.ApprovalTime, tokenManagement.ApprovalComputer, tokenManagement.ApprovalBy, message);

                    if (tokenStatus == SSStatus.Success)
                    {
                        ServiceHelperUtil.CheckTrailLimitation(tokenManagement.DomainName);
                        ServiceHelperUtil.MailNotifications(tokenManagement.UserName, tokenManagement.ComputerName
                            , tokenManagement.DomainName, EmailAction.HDResetPassword, tokenManagement.Interface, SSActions.ResetPassword
                            , tokenManagement.Token, false, password);
                    }
                    else
                    {
                        AuditManagement.CreateLog(tokenManagement.UserName, tokenManagement.ComputerName
                                                , DateTime.Now, tokenManagement.Interface
                                                , AuditType.HDResetPassword, SSActions.ResetPassword, tokenStatus, message, tokenManagement.Token, tokenManagement.DomainName);
                    }

                    // Unlock and enable run even after a failed reset, and their messages are
                    // discarded, so the return value reflects only the reset.
                    if (unlock)
                    {
                        ADCommonMethods.Unlock(userDN, scopeMgmt, out _);
                    }

                    if (enable)
                    {
                        ADCommonMethods.EnableDisableAcc(userDN, true, scopeMgmt, out _);
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return status;
        }
    }
}
