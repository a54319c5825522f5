namespace SelfServiceComman
{
    // Licence XML names (Licenses.xml) and the service's fixed messages.
    public static class Msg
    {
        public const string LICENSES = "Licenses";
        public const string LIC = "License";
        public const string KEY = "Key";
        public const string SCOPEDN = "ScopeDn";
        public const string NO_OF_LICENSES = "NoOfLicenses";
        public const string VALID_FROM = "ValidFrom";
        public const string VALID_TO = "ValidTo";
        public const string STATUS = "Status";

        public const string Default = "Default";
        public const string PasswordInfo = "Password policy: ";
        public const string NotAuthorized = "You are not authorized to do this action.";
        public const string InValidUser = "Invalid user.";
    }
}
