using System.Collections.Generic;

namespace SelfServiceComman
{
    // The resource texts of the reports (SSCommanVariables' report filters and feature names).
    public static class ASNResourceHandler
    {
        private static readonly Dictionary<AllMessagesEnum, string> texts = new Dictionary<AllMessagesEnum, string>
        {
            { AllMessagesEnum.Admin, "Admin" },
            { AllMessagesEnum.Helpdesk, "Help Desk" },
            { AllMessagesEnum.SelfService, "Self Service" },
            { AllMessagesEnum.LogOn, "Log On" },
            { AllMessagesEnum.StartToLogOn, "Started to log on" },
            { AllMessagesEnum.LoggedOn, "Logged on" },
            { AllMessagesEnum.LoginFailed, "Log on failed" },
            { AllMessagesEnum.Enroll, "Enrollment" },
            { AllMessagesEnum.StartToEnroll, "Started to enroll" },
            { AllMessagesEnum.EnrolledSuccessfully, "Enrolled successfully" },
            { AllMessagesEnum.EnrollmentFailed, "Enrollment failed" },
            { AllMessagesEnum.PasswordReset, "Password Reset" },
            { AllMessagesEnum.StartPasswordReset, "Started password reset" },
            { AllMessagesEnum.PasswordResetSuccessfully, "Password reset successfully" },
            { AllMessagesEnum.PasswordResetFailed, "Password reset failed" },
            { AllMessagesEnum.PasswordResetCanceled, "Password reset canceled" },
            { AllMessagesEnum.PasswordResetInProgress, "Password reset in progress" },
            { AllMessagesEnum.AccountUnlock, "Account Unlock" },
            { AllMessagesEnum.StartUnlockingAccount, "Started unlocking account" },
            { AllMessagesEnum.AccountUnlockSuccessful, "Account unlocked successfully" },
            { AllMessagesEnum.AccountUnlockFailed, "Account unlock failed" },
            { AllMessagesEnum.AccountUnlockCanceled, "Account unlock canceled" },
            { AllMessagesEnum.AccountUnlockInProgress, "Account unlock in progress" },
            { AllMessagesEnum.UpdateProfile, "Update Profile" },
            { AllMessagesEnum.StartedUpdateProfile, "Started profile update" },
            { AllMessagesEnum.AnswersUpdated, "Profile updated" },
            { AllMessagesEnum.AnswersUpdateFailed, "Profile update failed" },
            { AllMessagesEnum.ChangePassword, "Change Password" },
            { AllMessagesEnum.StartedChangePassword, "Started password change" },
            { AllMessagesEnum.PasswordChanged, "Password changed" },
            { AllMessagesEnum.PasswordChangeFailed, "Password change failed" },
            { AllMessagesEnum.RetriveLogonName, "Retrieve Logon Name" },
            { AllMessagesEnum.RetriveLogonNameInitiate, "Started retrieving logon name" },
            { AllMessagesEnum.RetriveLogonNameSuccessful, "Logon name retrieved" },
            { AllMessagesEnum.RetriveLogonNameFailed, "Logon name retrieval failed" },
            { AllMessagesEnum.HdSelfsvcConstLogin, "Log On" },
            { AllMessagesEnum.HdSelfsvcStartLogin, "Started to log on" },
            { AllMessagesEnum.HdSelfsvcLoginSuccessful, "Logged on" },
            { AllMessagesEnum.HdSelfsvcLoginFailed, "Log on failed" },
            { AllMessagesEnum.HdSelfsvcConstResetPassword, "Reset Password" },
            { AllMessagesEnum.HdSelfsvcStartResetPassword, "Started password reset" },
            { AllMessagesEnum.HdSelfsvcResetPasswordFailed, "Password reset failed" },
            { AllMessagesEnum.HdSelfsvcResetPasswordCanceled, "Password reset canceled" },
            { AllMessagesEnum.HdSelfsvcResetPasswordInprogress, "Password reset in progress" },
            { AllMessagesEnum.HdSelfsvcResetPasswordPending, "Password reset request pending" },
            { AllMessagesEnum.HdSelfsvcResetPasswordProcess, "Password reset request in process" },
            { AllMessagesEnum.HdSelfsvcResetPasswordSucessful, "Password reset successfully" },
            { AllMessagesEnum.HdSelfsvcResetPasswordRejected, "Password reset request rejected" },
            { AllMessagesEnum.HdSelfsvcConstUnlockAccount, "Unlock Account" },
            { AllMessagesEnum.HdSelfsvcStartUnlockAccount, "Started unlocking account" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountFailed, "Account unlock failed" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountCanceled, "Account unlock canceled" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountInprogress, "Account unlock in progress" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountProcess, "Unlock request in process" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountPending, "Unlock request pending" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountSucessful, "Account unlocked successfully" },
            { AllMessagesEnum.HdSelfsvcUnlockAccountRejected, "Unlock request rejected" },
            { AllMessagesEnum.HdSelfsvcConstUpdateProfile, "Update Profile" },
            { AllMessagesEnum.HdSelfsvcStartProfileUpdate, "Started profile update" },
            { AllMessagesEnum.HdSelfsvcProfileUpdateFailed, "Profile update failed" },
            { AllMessagesEnum.HdSelfsvcProfileUpdateProcess, "Profile update request in process" },
            { AllMessagesEnum.HdSelfsvcProfileUpdatePending, "Profile update request pending" },
            { AllMessagesEnum.HdSelfsvcProfileUpdateSuccessful, "Profile updated successfully" },
            { AllMessagesEnum.HdSelfsvcProfileUpdateRejected, "Profile update request rejected" },
            { AllMessagesEnum.HdSelfsvcConstOtherAction, "Other Action" },
            { AllMessagesEnum.HdSelfsvcStartedOther, "Started other request" },
            { AllMessagesEnum.HdSelfsvcOtherWait, "Other request pending" },
            { AllMessagesEnum.HdSelfsvcOtherProcess, "Other request in process" },
            { AllMessagesEnum.HdSelfsvcOtherSuccessful, "Other request completed" },
            { AllMessagesEnum.HdSelfsvcOtherRejected, "Other request rejected" }
        };

        public static string GetResXStringValue(AllMessagesEnum key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key.ToString();
        }
    }
}
