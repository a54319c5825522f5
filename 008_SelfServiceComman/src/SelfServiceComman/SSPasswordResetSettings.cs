/*
 * Holds the self-service password reset options as public fields. The constructor sets all four
 * VisibleTypes options to None, and ShowPassword keeps the bool default of false.
 */
namespace SelfServiceComman
{
    public class SSPasswordResetSettings
    {
        public VisibleTypes EnableDisableUser;
        public VisibleTypes UnlockLockedUser;
        public VisibleTypes PasswordChangeOption;
        public VisibleTypes RandomPasswordSettings;
        public bool ShowPassword;

        public SSPasswordResetSettings()
        {
            EnableDisableUser = VisibleTypes.None;
            UnlockLockedUser = VisibleTypes.None;
            PasswordChangeOption = VisibleTypes.None;
            RandomPasswordSettings = VisibleTypes.None;

        }

    }
}
