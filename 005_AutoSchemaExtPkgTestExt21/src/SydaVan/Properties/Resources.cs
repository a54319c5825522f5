namespace SydaVan.Properties
{
    /// <summary>
    /// Messages of the self-service verification steps (ASNSSManager ResetPassword, Unlock, IsValidAnswer, IsValidCode).
    /// </summary>
    internal class Resources
    {
        internal static string SSMNoAccessToManagerOnScope { get { return "You have no access to this request."; } }
        internal static string SSMWrongAnswer { get { return "The answer is wrong."; } }
        internal static string SSMCodeMismatch { get { return "The verification code does not match."; } }
    }
}
