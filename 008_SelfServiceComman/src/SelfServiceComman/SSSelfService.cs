/*
 * Holds the self-service settings: a list of self-service entries, a password-reset settings
 * object, the email notifications by type and six page visibility flags. The constructor gives
 * each instance its own list, settings object and dictionary, separate from those of any HDMgr
 * instance, and sets every Show flag to true.
 */
using System.Collections.Generic;

namespace SelfServiceComman
{
     public class SSSelfService
    {
        public List<string> ListSelfService;
        public SSPasswordResetSettings ssPasswordResetSettings;
        public Dictionary<EmailNotifyType, EmailNotify> emailNotify;

        public bool ShowReset;
        public bool ShowUnlock;
        public bool ShowFinLogOnName;
        public bool ShowChangePassword;
        public bool ShowMyRequest;
        public bool ShowProfileUpdation;


        public SSSelfService()
        {

            ListSelfService = new List<string>();
            ssPasswordResetSettings = new SSPasswordResetSettings();
            ShowReset = true;
            ShowUnlock = true;
            ShowFinLogOnName = true;
            ShowChangePassword = true;
            ShowMyRequest = true;
            ShowProfileUpdation = true;
            emailNotify = new Dictionary<EmailNotifyType, EmailNotify>();
        }

    }
}
