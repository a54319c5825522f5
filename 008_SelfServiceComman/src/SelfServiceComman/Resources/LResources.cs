namespace SelfServiceComman
{
    // Column names of the language table (LanguageSettings.GetLanguageData).
    public static class LResources
    {
        public const string Class = "Class";
        public const string Key = "Key";
        public const string DynamicValue = "DynamicValue";
    }
}
