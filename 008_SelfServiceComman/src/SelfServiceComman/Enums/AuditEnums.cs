namespace SelfServiceComman
{
    // The values a job writes into the audit and token records and the report filters read back.
    // Names the code spells two ways share one value; NullValue (and its other spellings) means
    // "no value / no filter".

    public enum SSActions
    {
        NullValue = -1, Null = NullValue, UNKNOWN = NullValue, Initial = NullValue, All = NullValue, GetAllActions = NullValue,
        None = 0,
        Login, Logon = Login, UserLogin = Login, AUTHENTICATE = Login,
        Register, EnrollSelfService = Register, CreateOrModifyEnrollment = Register, SETUP = Register,
        UnEnrollSelfService, UNSETUP = UnEnrollSelfService,
        Reset, ResetPassword = Reset, RESET = Reset, ForgotPassword = Reset,
        Unlock, UnlockAccount = Unlock, UnlockUser = Unlock, UNLOCK = Unlock,
        ChangePassword, ChangePasswordSyncPwd = ChangePassword, PASSWORDCHANGE = ChangePassword,
        UpdateProfile, UpdateProperties = UpdateProfile, UPDATE = UpdateProfile,
        FindLogonName, GET_LOGON_INFORMATION = FindLogonName,
        CheckRequestStatus, GET_CHECK_REQUEST_STATUS = CheckRequestStatus,
        NotifyMailSend, EmailNotificationSend = NotifyMailSend,
        Other,
        GET_RESETPASSWORD_AUTH,
        GET_UNLOCK_AUTH,
        HelpDeskRequest,
        SelfApproveHelpDeskRequest,
        NotifyHDReports,
        SynchronizePasswords,
        UnSynchronizePasswords,
        SetPassword,
        ChangeQuestionAndAnswers,
        IdentifyUser,
        ChangePasswordInPortalPage,
        UnlockAccountInPortalPage,
        CheckConditionInPortalPage,
        SSVerifyUser,
        SSVerifyPassword,
        SSResetPassword,
        SSUnlockAccount,
        CheckBox
    }

    public enum SSStatus
    {
        NullValue = -1, Null = NullValue, UNKNOWN = NullValue, All = NullValue, GetAllStatus = NullValue,
        None = 0,
        Success, SUCCESS = Success, Succeed = Success, GET_LOGONINFO_SUCCESS = Success,
        Failed, Failure = Failed, FAILURE = Failed, Fail = Failed, ActionFailed = Failed, ATTRIBUTE_NOT_FOUND = Failed,
        Pending, PENDING = Pending, OPEN = Pending, Initiated = Pending, Start = Pending,
        Progress,
        Process,
        ProgressAndFail,
        Canceled,
        Rejected,
        Verified,
        New,
        Done,
        CLOSED,
        Installed,
        CreationSuccess,
        ResetSuccess,
        SetSuccess
    }

    // Stored as numbers: the record readers select Authentication = 2, QuestionAnswer = 4, VerifyMailbox = 23.
    public enum AuditType
    {
        NullValue = -1,
        None = 0,
        Login = 1,
        Authentication = 2, ValidateInformation_SSPAdminHasVerifiedEmployeeWithAnInvalidAttempt = Authentication,
        LOCK = 3, ValidateInformation_SSPAdminCouldNotValidateEmployeeBecauseOfTooMuchWrongAttempts = LOCK,
        QuestionAnswer = 4, ValidateInformation_SSPAdminHasVerifiedEmployeeWithASuccessfulAttempt = QuestionAnswer,
        Success = 5,
        Failure = 6,
        HDResetPassword = 7, HelpDesk_Reset_Password = HDResetPassword,
        HelpdeskChange = 8,
        UnlockAccount = 9,
        Authorization = 10,
        ResetPassword = 11,
        ChangePassword = 12,
        ForgotPassword = 13,
        Modify = 14,
        CreateObject = 15,
        Profile = 16,
        PropertiesUpdation = 17,
        HelpDesk_Unlock_User = 18,
        HelpDeskUpdates = 19,
        HDUpdateProfile = 20,
        HelptDeskLogin = 21,
        PeformHelpDeskActions = 22,
        VerifyMailbox = 23, ValidateInformation_VerifyMailCode = VerifyMailbox,
        ProcessUnlockOrEnrollRequest = 24,
        PasswordManagement = 25,
        UpdateOrResetProperties = 26,
        Reset_Password_Request = 27,
        Unlock_User_Request = 28,
        Reset_Password_Failure = 29,
        Unlock_User_Failure = 30,
        Deny = 31,
        SELFSERVICE = 32
    }

    public enum ClientInterface
    {
        NullValue = 0, UNKNOWN = NullValue, None = NullValue,
        Web, WEBC = Web,
        GINA,
        FP,
        HelpDesk,
        Console,
        Server,
        NetPrivilege
    }

    public enum Features
    {
        SelfService = 0,
        Helpdesk, HelpDesk = Helpdesk,
        Admin,
        PasswordManagement, PASSWORD = PasswordManagement,
        ConsoleManagement,
        ACCOUNT,
        Verification,
        SessionInjection
    }
}
