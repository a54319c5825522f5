namespace SelfServiceComman
{
    // Keys of the report texts ASNResourceHandler gives (feature names, action headings, action/status rows).
    public enum AllMessagesEnum
    {
        Admin, Helpdesk, SelfService,
        LogOn, StartToLogOn, LoggedOn, LoginFailed,
        Enroll, StartToEnroll, EnrolledSuccessfully, EnrollmentFailed,
        PasswordReset, StartPasswordReset, PasswordResetSuccessfully, PasswordResetFailed, PasswordResetCanceled, PasswordResetInProgress,
        AccountUnlock, StartUnlockingAccount, AccountUnlockSuccessful, AccountUnlockFailed, AccountUnlockCanceled, AccountUnlockInProgress,
        UpdateProfile, StartedUpdateProfile, AnswersUpdated, AnswersUpdateFailed,
        ChangePassword, StartedChangePassword, PasswordChanged, PasswordChangeFailed,
        RetriveLogonName, RetriveLogonNameInitiate, RetriveLogonNameSuccessful, RetriveLogonNameFailed,
        HdSelfsvcConstLogin, HdSelfsvcStartLogin, HdSelfsvcLoginSuccessful, HdSelfsvcLoginFailed,
        HdSelfsvcConstResetPassword, HdSelfsvcStartResetPassword, HdSelfsvcResetPasswordFailed, HdSelfsvcResetPasswordCanceled,
        HdSelfsvcResetPasswordInprogress, HdSelfsvcResetPasswordPending, HdSelfsvcResetPasswordProcess, HdSelfsvcResetPasswordSucessful,
        HdSelfsvcResetPasswordRejected,
        HdSelfsvcConstUnlockAccount, HdSelfsvcStartUnlockAccount, HdSelfsvcUnlockAccountFailed, HdSelfsvcUnlockAccountCanceled,
        HdSelfsvcUnlockAccountInprogress, HdSelfsvcUnlockAccountProcess, HdSelfsvcUnlockAccountPending, HdSelfsvcUnlockAccountSucessful,
        HdSelfsvcUnlockAccountRejected,
        HdSelfsvcConstUpdateProfile, HdSelfsvcStartProfileUpdate, HdSelfsvcProfileUpdateFailed, HdSelfsvcProfileUpdateProcess,
        HdSelfsvcProfileUpdatePending, HdSelfsvcProfileUpdateSuccessful, HdSelfsvcProfileUpdateRejected,
        HdSelfsvcConstOtherAction, HdSelfsvcStartedOther, HdSelfsvcOtherWait, HdSelfsvcOtherProcess, HdSelfsvcOtherSuccessful,
        HdSelfsvcOtherRejected
    }
}
