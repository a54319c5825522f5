namespace CalneVan
{
    /// <summary>
    /// Names of the tables the service's reports return.
    /// </summary>
    public static class DBTables
    {
        public const string DATAREPORTS = "DataReports";
    }
}
