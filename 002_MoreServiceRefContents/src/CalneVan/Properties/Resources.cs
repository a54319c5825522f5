namespace CalneVan.Properties
{
    /// <summary>
    /// The service's messages (ASNSSManager).
    /// </summary>
    internal class Resources
    {
        internal static string LoginAuthUserFailMessage { get { return "You are not allowed to use self-service or the help desk."; } }
        internal static string Credentialstoreativate { get { return "The licence is not valid. Activate the product to continue."; } }
        internal static string USSLoginFailureMessage { get { return "Login failed. The user name or password is incorrect."; } }
        internal static string DomainAdminsFile { get { return System.IO.Path.DirectorySeparatorChar + SelfServiceComman.SSCommanVariables.RoleSettingsFileName; } }
        internal static string NoAdminRight { get { return "You do not have administrator rights on this scope."; } }
        internal static string QueNotFoundMessage { get { return "No registered questions were found for this user."; } }
        internal static string VCodeNotSendMessage { get { return "The verification code was not sent: no mail address is set for your account."; } }
        internal static string VCodeSendMessage { get { return "A verification code has been sent to your mail address."; } }
    }
}
