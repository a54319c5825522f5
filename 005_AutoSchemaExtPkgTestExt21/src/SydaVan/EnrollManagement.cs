/*
 * Stores and reads per-user enrollment records (security questions with encrypted answers), keyed
 * by user name plus domain. The read methods load the database settings on every call; when the
 * edition is "FILE" they hand off to F_EnrollManagemnet, and otherwise they build SQL from format
 * strings with user values passed through EscapeSqlValue. SaveEnroll and GetEnrollByDuration skip
 * that edition check and go straight to DbUtil. SaveEnroll's isRegistered flag picks update or
 * insert, which is the question IsRegistered answers.
 */
using GeneralLib.PasswordUtil;
using SelfServiceComman;
using StorageUtil;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
namespace SydaVan
{
    public class EnrollManagement
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SaveEnroll(string userName, string computerName, DateTime time, string data, ClientInterface interfaceType, AuthorizationType enrollType, bool isRegistered, string domainName, out string message)
        {
            message = string.Empty;
            // Column values for the row; the table name travels in the same dictionary under its
            // own key.
            var dictionary = new Dictionary<string, string>();
            dictionary[DBVariables.TableName] = DBVariables.enrollData;
            dictionary[DBVariables.UserName] = userName;
            dictionary[DBVariables.ComputerName] = computerName;
            dictionary[DBVariables.Data] = data;
            dictionary[DBVariables.Interface] = interfaceType.ToString();
            // Invariant culture keeps the stored time text the same regardless of the machine's
            // regional settings.
            dictionary[DBVariables.Time] = time.ToString(CultureInfo.InvariantCulture);
            dictionary[DBVariables.EnrollType] = enrollType.ToString();
            dictionary[DBVariables.DomainName] = domainName;
            if (isRegistered)
            {
                // The update matches on both user name and domain, so the same user name in
                // another domain is left alone.
                return DbUtil.UpdateCommon(DBVariables.enrollData, dictionary, DBVariables.UserName, userName, out message, DBVariables.DomainName, domainName);
            }

            return DbUtil.InsertCommon(DBVariables.enrollData, dictionary, out message);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRegistered(string userName, string domain)
        {
            var dbManagement = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbManagement.Edition == "FILE")
            {
                return StorageUtil.F_EnrollManagemnet.IsRegistered(userName, domain);
            }

            // Only the UserName column is selected; any returned row means the user is enrolled.
            var dataTable = DMUtil.GetDataTable(string.Format(XMLNodeName.CheckEnrollmentQuestionStatusForUser, DBVariables.UserName, DBVariables.enrollData, DBVariables.UserName, EscapeSqlValue(userName), DBVariables.DomainName, EscapeSqlValue(domain)));
            if (dataTable.Rows.Count <= 0)
            {
                return false;
            }

            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRegisteredQuestins(string username, string domain, out string message)
        {
            message = string.Empty;
            var dbManagement = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbManagement.Edition == "FILE")
            {
                return F_EnrollManagemnet.GetRegisteredQuestins(username, domain, out message);
            }

            try
            {
                var dataTable = DMUtil.GetDataTable(string.Format(XMLNodeName.GetRegisteredQuestionForUser, DBVariables.enrollData, DBVariables.UserName, EscapeSqlValue(username), DBVariables.DomainName, EscapeSqlValue(domain)));
                if (dataTable.Rows.Count > 0)
                {
                    // Only the first row is read; the question texts are the keys of the stored
                    // XML, joined with "<@<". Any failure is reported through message, and an
                    // empty string is returned.
                    return string.Join("<@<", F_EnrollManagemnet.GetQuestionFromXML(dataTable.Rows[0][DBVariables.Data].ToString()).Keys.ToList());
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return string.Empty;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetEnrollByDuration(DateTime startDate, DateTime endDate)
        {
            // The query names only the table and time column; the date range itself is applied by
            // DbUtil.
            string query = string.Format(XMLNodeName.GetQuestionByDatetimeRangeForAdmin, DBVariables.enrollData, DBVariables.Time);
            return DbUtil.GetDatabetweenDate(query, startDate, endDate);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAnswer(string username, string domain, string question)
        {
            var dbManagement = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbManagement.Edition == "FILE")
            {
                return F_EnrollManagemnet.GetAnswer(username, domain, question);
            }

            // The same format string as in IsRegistered, but it selects the Data column, so
            // ItemArray[0] below is that XML.
            string query = string.Format(XMLNodeName.CheckEnrollmentQuestionStatusForUser, DBVariables.Data, DBVariables.enrollData, DBVariables.UserName, EscapeSqlValue(username), DBVariables.DomainName, EscapeSqlValue(domain));
            var dataTable = DMUtil.GetDataTable(query);
            if (dataTable.Rows.Count <= 0)
            {
                return string.Empty;
            }

            foreach (KeyValuePair<string, string> current in F_EnrollManagemnet.GetQuestionFromXML(dataTable.Rows[0].ItemArray[0].ToString()))
            {
                // The comparison is case-sensitive, and the matching answer is decrypted before it
                // is returned. An unknown question and a missing enrollment both give an empty
                // string.
                if (current.Key.Equals(question, StringComparison.InvariantCulture))
                {
                    return PasswordUtils.GetDecryptedPasswordString(current.Value);
                }
            }

            return string.Empty;
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a value stays inside its SQL literal, for example "it's"
            // becomes "it''s"; null is passed through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
