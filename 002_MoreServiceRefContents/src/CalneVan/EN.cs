namespace CalneVan
{
    /// <summary>
    /// Keys of the language settings the service's messages are read under (LanguageSettings.GetLanguageValue).
    /// </summary>
    public static class EN
    {
        public const string MSG_UNABLEACCESSOBJDATA = "MSG_UNABLEACCESSOBJDATA";
        public const string PROPERTIES_UPDATE_SENT_APPROVER = "PROPERTIES_UPDATE_SENT_APPROVER";
        public const string SELF_PROPERTIES_UPDATE_AUDIT_MSG = "SELF_PROPERTIES_UPDATE_AUDIT_MSG";
        public const string SS_NOT_ENABLED_FOR_USER = "SS_NOT_ENABLED_FOR_USER";
        public const string VALIDATE_INVALID = "VALIDATE_INVALID";
    }
}
