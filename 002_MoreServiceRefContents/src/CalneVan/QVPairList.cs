namespace CalneVan
{
    /// <summary>
    /// The registered questions as EnrollManagement.GetRegisteredQuestins lists them from the records.
    /// </summary>
    public static class QVPairList
    {
        /// <summary>Separator between two questions of the list.</summary>
        public const string __CHAR_SEPERATOR = "<@<";
    }
}
