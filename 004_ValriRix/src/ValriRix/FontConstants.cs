namespace ValriRix
{
    /// <summary>
    /// Font family names the controls ask FontController for.
    /// </summary>
    public static class FontConstants
    {
        public const string ARIAL = "Arial";
    }
}
