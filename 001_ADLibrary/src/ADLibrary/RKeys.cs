namespace ADLibrary
{
    /// <summary>
    /// Keys of the language file (Language.xml) read through LanguageSettings.GetLanguageValue.
    /// </summary>
    public static class RKeys
    {
        public const string LANGUAGEKEY_AD_STATUS_ATTRBUPDATE_SUCCESS = "AD_STATUS_ATTRBUPDATE_SUCCESS";
        public const string LANGUAGEKEY_AD_STATUS_SUCCESS_ATTRB_UPDATE = "AD_STATUS_SUCCESS_ATTRB_UPDATE";
        public const string LANGUAGEKEY_AD_STATUS_FAILURE_ATTRB_UPDATE = "AD_STATUS_FAILURE_ATTRB_UPDATE";
    }
}
