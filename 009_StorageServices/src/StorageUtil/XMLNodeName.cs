namespace StorageUtil
{
    /// <summary>SQL formats of the enrolment queries of the SQL editions.</summary>
    public static class XMLNodeName
    {
        /// <summary>{0} column, {1} table, {2}='{3}' user, {4}='{5}' domain.</summary>
        public const string CheckEnrollmentQuestionStatusForUser = "SELECT {0} FROM {1} WHERE {2}='{3}' AND {4}='{5}'";

        /// <summary>{0} table, {1}='{2}' user, {3}='{4}' domain.</summary>
        public const string GetRegisteredQuestionForUser = "SELECT * FROM {0} WHERE {1}='{2}' AND {3}='{4}'";

        /// <summary>{0} table, {1} time column between the @startDate and @endDate parameters.</summary>
        public const string GetQuestionByDatetimeRangeForAdmin = "SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate";
    }
}
