namespace GeneralLib
{
    /// <summary>
    /// XML names of the domain settings file (DomainSettings / ScopeManagement).
    /// </summary>
    public class CommonLibMessage
    {
        public const string SETTINGS_ELEMENT = "DomainSettings";
        public const string SCOPE_ELEMENT = "ScopeManagement";
        public const string Scope = "Scope";
        public const string ScopeName = "ScopeName";
        public const string Status = "Status";
        public const string Username = "Username";
        public const string Password = "Password";
        public const string DomainName = "DomainName";
        public const string DomainControllers = "DomainControllers";
    }
}
