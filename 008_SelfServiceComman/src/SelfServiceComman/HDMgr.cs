/*
 * Groups the helpdesk settings: a role dictionary, its own password-reset settings, the email
 * notifications by type, the access flags and the page visibility flags. The constructor creates
 * fresh empty collections and a new SSPasswordResetSettings, so each instance owns its settings
 * and none of these references starts null.
 */
using System.Collections.Generic;

namespace SelfServiceComman
{
    public class HDMgr
    {
        public Dictionary<string, string> helpdeskRolesDic;
        public SSPasswordResetSettings ssPasswordResetSettings;
        /// <summary>
        /// Keyed by notification type, so it holds at most one EmailNotify for each type.
        /// </summary>
        public Dictionary<EmailNotifyType, EmailNotify> emailNotify;
        public bool isVerifyNeed;
        public bool allowDirectMembersToAccessHD;
        public bool allowDirectMembersToHDRequest;
        public bool allowAllChildToHDRequest;

        public bool ShowReset;
        public bool ShowUnlock;
        public bool ShowFinLogOnName;
        public bool ShowCheckRequestStatus;
        public bool ShowChangePassword;
        public bool ShowMyRequest;
        public bool ShowProfileUpdation;

        /// <summary>
        /// ShowCheckRequestStatus is the only bool field not assigned here, so it starts false
        /// while every other bool field starts true.
        /// </summary>
        public HDMgr()
        {
            helpdeskRolesDic = new Dictionary<string, string>();
            ssPasswordResetSettings = new SSPasswordResetSettings();
            emailNotify = new Dictionary<EmailNotifyType, EmailNotify>();
            isVerifyNeed = true;
            allowDirectMembersToAccessHD = true;
            allowAllChildToHDRequest = true;
            allowDirectMembersToHDRequest = true;
            ShowReset = true;
            ShowUnlock = true;
            ShowFinLogOnName = true;
            ShowChangePassword = true;
            ShowMyRequest = true;
            ShowProfileUpdation = true;
        }
    }
}
