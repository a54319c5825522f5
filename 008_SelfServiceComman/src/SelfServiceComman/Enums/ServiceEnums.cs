namespace SelfServiceComman
{
    // The service's endpoints, one per kind of caller.
    public enum AuthorizationType
    {
        Common,
        User,
        HelpDesk,
        Admin
    }

    // LicenceUtil's results; the names its callers test share their values (Trial = 1, Licensed = 2, Expired = 3 as the service contract has them).
    public enum LicStatus
    {
        None = 0,
        Trial = 1, Valid = Trial, ActiveTrialLicense = Trial,
        Licensed = 2, ActiveLicense = Licensed, Licensedbut_Noscopeexists = Licensed,
        Expired = 3, EXPIRED = Expired,
        LimitExceeds, OVERLIMIT = LimitExceeds,
        Invalid, InvalidLicence = Invalid,
        Tampered
    }

    public enum MissingConfiguration
    {
        None,
        NoNeed,
        Scope,
        ServerSettings,
        ServiceTcpMissing,
        ScopeAndDbConfigMissing
    }

    // Where a reset or unlock stands after BeforeResetOrUnlockInit.
    public enum State
    {
        None,
        NO_SELF_SERVICE,
        LICENSE_EXCEPTION,
        USER_LOCKED,
        REQUEST_PENDING,
        ENROLLMENT_FAILED,
        INSUFFICIENT_ANSWERS,
        QA_VALIDATION,
        EMAIL_CODE_VALIDATION,
        EMAIL_CQ_VALIDATION
    }

    // The application names AutoCompletionContent keeps typed values under.
    public enum AutoContentApllication
    {
        AuditUtility,
        NewScopeManagement
    }
}
