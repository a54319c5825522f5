namespace SelfServiceComman
{
    // Values of the account-management settings (AccountManagement.xml) and of the mails they drive.

    public enum VisibleTypes
    {
        None,
        Visible,
        Hidden
    }

    public enum HDVerifyType
    {
        QA,
        Email
    }

    public enum PasswordChangeOptions
    {
        NoChange, DEFAULT = NoChange,
        UserMustChangePassword, ChangeNextLogon = UserMustChangePassword, CHANGE_NEXT_LOGON = UserMustChangePassword,
        PasswordNeverExpires
    }

    public enum EmailNotifyType
    {
        EntrolNotify,
        ResetNotify,
        UnlockNotify,
        ChangePassword,
        ProfileUpdateNotify,
        HBResetRequestNotify,
        HBResetReplyNotify,
        HBUnlockRequestNotify,
        HBUnlockReplyNotify,
        HBProfileRequestNotify,
        HBProfileReplyNotify,
        UBResetRequestNotify,
        UBResetReplyNotify,
        UBUnlockRequestNotify,
        UBUnlockReplyNotify,
        UBProfileRequestNotify,
        UBProfileReplyNotify,
        Password,
        User,
        UserLock,
        PasswordLock,
        PasswordSync,
        InformAdmin,
        AdminNoReply,
        SelfServiceEnrollment,
        SelfServiceEnrollmentAdmin,
        GeneralNotification,
        GeneralNotificationAdmin,
        SyncPasswordDomainLogon,
        SyncPasswordWindowsLogon,
        HelpDeskPassword,
        HelpDeskPasswordSet,
        HelpDeskUser,
        HelpDeskUserAdmin
    }

    // The mail a job asks ServiceHelperUtil.SendNotifyMail for; the job's spelling and the switch's share one value.
    public enum EmailAction
    {
        None,
        ResetPassword, PasswordReset = ResetPassword,
        PasswordResetRequest,
        Unlock, AccountUnlocked = Unlock,
        AccountUnlockRequest,
        EnrollSelfService, Enrollment = EnrollSelfService,
        HelpDeskResetPassword, HDResetPassword = HelpDeskResetPassword,
        HelpDeskUnlockUser, PrivilegedUserUnlock = HelpDeskUnlockUser,
        Unlock_to_User,
        InformAdmin,
        CreateDatabase,
        DeleteDatabase,
        ControlPanel,
        WeakPassword,
        WeakAndLocked,
        WeakAndExpired,
        WeakAndExpiredandLocked,
        PasswordChange,
        ForgotPassword,
        ProfilePassword,
        ResetProfile,
        PrivilegedUserUpdation,
        ApprovalUpdation,
        ApprovalUpdationForForgotPassword,
        ApprovalUpdationForProfileEdit
    }
}
