/*
 * Holds the self-service verification settings. The constructor turns both answer checks on, sets
 * three needed answers, three invalid attempts and a block time of 15, and empties the email
 * texts.
 */
namespace SelfServiceComman
{
    public class SSVerificationSettings
    {
        public bool chkAnsAllRegQue;
        public bool chkAnsQue;
        public bool chkEmail;
        public int noofAnsNeeded;
        /// <summary>
        /// The constructor does not set this flag, isUserBlock, chkEmail or verifyType, so they
        /// keep their type defaults.
        /// </summary>
        public bool isCaseSensitve;
        public bool isUserBlock;
        public int noofInvAttempt;
        public int blocktime;
        public string subject;
        public string content;
        public string emailattr;
        public HDVerifyType verifyType;

        public SSVerificationSettings()
        {
            chkAnsAllRegQue = true;
            chkAnsQue = true;
            noofAnsNeeded = 3;
            noofInvAttempt = 3;
            blocktime = 15;
            subject = string.Empty;
            content = string.Empty;
            emailattr = string.Empty;
        }

    }
}
