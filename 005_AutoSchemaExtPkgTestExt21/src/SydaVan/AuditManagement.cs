/*
 * Records self-service events in an audit table and reads them back as raw rows, counts, a single
 * object or report tables, some of which join the audit table to a token table. CreateLog turns
 * one event into a column-to-value dictionary for insertion, and the lookup methods build SQL text
 * from DBVariables names and pass it to StorageUtil helpers, with named @startDate and @endDate
 * parameters for date ranges. From GetSucceedQuestionCount onward, the storage methods reload the
 * database settings on each call. When the edition is "FILE", they pass the same arguments to
 * StorageUtil.F_AuditManagement instead of running SQL. String inputs placed inside quoted SQL
 * literals go through EscapeSqlValue first. Enum filters are written the same way CreateLog stores
 * them: audit type as its integer value, and action and status as their names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Security;
using System.Globalization;
using SelfServiceComman;


namespace SydaVan
{
    /// <summary>
    /// Static members do the storage work, and the instance properties hold one audit row as read
    /// back by GetAuditObjectByToken.
    /// </summary>
    public class AuditManagement
    {
        #region ----- Static -----
        /// <summary>
        /// Create the Audit Log
        /// </summary>
        public static bool CreateLog(string userName, string computerName, DateTime time,
            ClientInterface interfaceType, AuditType auditType, SSActions action, SSStatus status, string message, int token, string domainName)
        {
            // Keys are column names and values are text. The table name is also stored under
            // DBVariables.TableName, and the table is passed separately to InsertCommon.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic[DBVariables.TableName] = DBVariables.auditData;
            dic[DBVariables.UserName] = userName;
            dic[DBVariables.ComputerName] = computerName;
            // The invariant-culture format is the one GetAuditObjectByToken expects when it
            // converts the Time column back with Convert.ToDateTime.
            dic[DBVariables.Time] = time.ToString(CultureInfo.InvariantCulture);
            // Optional columns are left out of the dictionary when their argument is the NullValue
            // member, so the insert leaves those columns unset instead of writing a placeholder
            // name.
            if (interfaceType != ClientInterface.NullValue)
            {
                dic[DBVariables.Interface] = interfaceType.ToString();
            }
            dic[DBVariables.DomainName] = domainName;
            if (auditType != AuditType.NullValue)
            {
                // Audit type is stored as its integer value, while interface, action and status
                // are stored as enum names. Every query below filters with the matching form:
                // unquoted numbers for AuditType, and quoted names for Action and Status.
                dic[DBVariables.AuditType] = ((int)auditType).ToString();
            }

            dic[DBVariables.Message] = message;

            if (action != SSActions.NullValue)
            {
                dic[DBVariables.Action] = action.ToString();
            }
            if (status != SSStatus.NullValue)
            {
                dic[DBVariables.Status] = status.ToString();
            }

            // A token of zero or less means the event belongs to no token, so no Token column is
            // written. For example, token 0 leaves the key out, and token 17 stores "17".
            if (token > 0)
            {
                dic[DBVariables.Token] = token.ToString();
            }

            // The message parameter is reused as the out argument here. Its original text is
            // already copied into the dictionary, so the returned result and any message from
            // InsertCommon are all that come back from this call.
            return StorageUtil.DbUtil.InsertCommon(DBVariables.auditData, dic, out message);
        }

        /// <summary>
        /// Runs directly through DMUtil without the edition check that later methods make.
        /// </summary>
        public static DataTable GetAllAuditData()
        {
            string sql = string.Format("SELECT * FROM {0}", DBVariables.auditData);

            return StorageUtil.DMUtil.GetDataTable(sql);
        }
        /// <summary>
        /// Counts the Authentication-type rows for a token by fetching every row for the token and
        /// filtering the DataTable in memory. GetTryTime reaches the same count with one SQL query
        /// and also honours the FILE edition.
        /// </summary>
        public static int GetWrongAnswersCount(int token)
        {
            int count = 0;

            string sql = string.Format("SELECT * FROM {0} WHERE {1}={2}", DBVariables.auditData, DBVariables.Token, token);
            DataTable dt = StorageUtil.DMUtil.GetDataTable(sql);

            // An empty result skips the in-memory Select and returns 0.
            if (dt.Rows.Count > 0)
            {
                // DataTable.Select uses its own expression syntax. The token condition repeats the
                // SQL filter, and the audit type is compared as its integer, as CreateLog stores
                // it.
                DataRow[] drs = dt.Select(string.Format("{0}={1} and {2}={3}", DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.Authentication));
                count = drs.Count();
            }

            return count;
        }
        public static DataTable GetDataByToken(int token)
        {
            string sql = string.Format("SELECT * FROM {0} WHERE {1}={2}", DBVariables.auditData, DBVariables.Token, token);

            return StorageUtil.DMUtil.GetDataTable(sql);
        }
        /// <summary>
        /// Returns null when the token has no rows. Otherwise only the first returned row is
        /// mapped, whatever the number of matches.
        /// </summary>
        public static AuditManagement GetAuditObjectByToken(int token)
        {
            AuditManagement audit = null;
            string sql = string.Format("SELECT * FROM {0} WHERE {1}={2}", DBVariables.auditData, DBVariables.Token, token);
            DataTable dt = StorageUtil.DMUtil.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                audit = new AuditManagement();
                // int.Parse and Enum.Parse throw when a column is empty or holds a name that is
                // not a member of the enum. Every column read here therefore needs a valid value
                // for the mapping to succeed.
                audit.Token = int.Parse(dt.Rows[0][DBVariables.Token].ToString());
                audit.UserName = dt.Rows[0][DBVariables.UserName].ToString();
                audit.DomainName = dt.Rows[0][DBVariables.DomainName].ToString();
                audit.Interface = (ClientInterface)Enum.Parse(typeof(ClientInterface), dt.Rows[0][DBVariables.Interface].ToString());
                audit.ComputerName = dt.Rows[0][DBVariables.ComputerName].ToString();
                audit.Action = (SSActions)Enum.Parse(typeof(SSActions), dt.Rows[0][DBVariables.Action].ToString());
                audit.Status = (SSStatus)Enum.Parse(typeof(SSStatus), dt.Rows[0][DBVariables.Status].ToString());
                // AuditType is stored as its integer, and Enum.Parse accepts numeric strings, so
                // "3" maps to the member with value 3.
                audit.AuditType = (AuditType)Enum.Parse(typeof(AuditType), dt.Rows[0][DBVariables.AuditType].ToString());
                audit.Message = dt.Rows[0][DBVariables.Message].ToString();
                audit.Time = Convert.ToDateTime(dt.Rows[0][DBVariables.Time], CultureInfo.InvariantCulture);
            }

            return audit;
        }
        public static DataTable GetDataByAuditType(AuditType auditType)
        {
            // Compared unquoted because the column holds the integer form written by CreateLog.
            string sql = string.Format("SELECT * FROM {0} WHERE {1}={2}", DBVariables.auditData, DBVariables.AuditType, (int)auditType);

            return StorageUtil.DMUtil.GetDataTable(sql);
        }
        public static DataTable GetDataByActions(SSActions action)
        {
            // The enum is formatted by its name inside quotes, which matches the action text
            // CreateLog stores.
            string sql = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", DBVariables.auditData, DBVariables.Action, action);

            return StorageUtil.DMUtil.GetDataTable(sql);
        }
        public static DataTable GetDataByStatus(SSStatus status)
        {
            string sql = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", DBVariables.auditData, DBVariables.Status, status);

            return StorageUtil.DMUtil.GetDataTable(sql);
        }
        public static DataTable GetUserData(string userName)
        {
            // The user name is quote-escaped because it is placed inside a string literal, while
            // the enum-based filters above are formatted from member names.
            string sql = string.Format("SELECT * FROM {0} WHERE {1}='{2}'", DBVariables.auditData, DBVariables.UserName, EscapeSqlValue(userName));

            return StorageUtil.DMUtil.GetDataTable(sql);
        }
        public static DataTable GetDataByDuration(DateTime startDate, DateTime endDate)
        {
            // Only the table and column names are formatted in. The two dates go to
            // GetDatabetweenDate as the @startDate and @endDate parameters.
            string sql = string.Format("SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate", DBVariables.auditData, DBVariables.Time);

            return StorageUtil.DbUtil.GetDatabetweenDate(sql, startDate, endDate);
        }
        public static DataTable GetUserDataByDuration(string userName, DateTime startDate, DateTime endDate)
        {
            // Combines the parameterised time range with an escaped user-name literal in one WHERE
            // clause.
            string sql = string.Format("SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate and {2}='{3}' ", DBVariables.auditData, DBVariables.Time, DBVariables.UserName, EscapeSqlValue(userName));

            return StorageUtil.DbUtil.GetDatabetweenDate(sql, startDate, endDate);
        }
        
        /// <summary>
        /// Counts the QuestionAnswer rows for a token whose status is Succeed. Every matching row
        /// adds one to the count.
        /// </summary>
        public static int GetSucceedQuestionCount(int token)
        {
            // Settings are loaded and parsed on every call, so an edition change takes effect on
            // the next call without any cached state.
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
           
            if (dbm.Edition != "FILE")
            {
                string sql = string.Format("SELECT * FROM {0} WHERE {1}={2} and {3}={4} and {5}='{6}'", DBVariables.auditData, DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.QuestionAnswer, DBVariables.Status, SSStatus.Succeed);
                DataTable dt = StorageUtil.DMUtil.GetDataTable(sql);
                return dt.Rows.Count;
            }
            else
            {
                return StorageUtil.F_AuditManagement.GetSucceedQuestionCountFromFile(token);
            }
        }

        /// <summary>
        /// True when at least one VerifyMailbox row for the token has status Succeed.
        /// </summary>
        public static bool IsMailVerifiedToken(int token)
        {
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            
            if (dbm.Edition != "FILE")
            {
                string sql = string.Format("SELECT * FROM {0} WHERE {1}={2} and {3}={4} and {5}='{6}'", DBVariables.auditData, DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.VerifyMailbox, DBVariables.Status, SSStatus.Succeed);
                return StorageUtil.DMUtil.GetDataTable(sql).Rows.Count > 0;
            }
            else
            {
                return StorageUtil.F_AuditManagement.IsMailVerifiedToken(token);
            }
        }

        /// <summary>
        /// Removes the same rows that IsMailVerifiedToken looks for, so that check returns false
        /// for the token afterwards.
        /// </summary>
        public static bool DeleteVerificationRows(int token)
        {
            // Token 0 returns false before the settings are loaded or any storage is touched.
            if (token == 0)
            {
                return false;
            }

            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            
            if (dbm.Edition != "FILE")
            {
                string sql = string.Format("DELETE FROM {0} WHERE {1}={2} and {3}={4} and {5}='{6}'", DBVariables.auditData, DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.VerifyMailbox, DBVariables.Status, SSStatus.Succeed, (int)SSStatus.Succeed);
                return StorageUtil.DbUtil.DeleteRows(sql);
            }
            else
            {
                return StorageUtil.F_AuditManagement.DeleteVerificationRows(token);
            }
        }

        /// <summary>
        /// Counts every Authentication row for the token, whatever its status.
        /// </summary>
        public static int GetTryTime(int token)
        {
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            
            int tryTime = 0;
            if (dbm.Edition != "FILE")
            {
                string sql = string.Format("SELECT * FROM {0} WHERE {1}={2} and {3}={4}", DBVariables.auditData, DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.Authentication);
                tryTime = StorageUtil.DMUtil.GetDataTable(sql).Rows.Count;
            }
            else
            {
                tryTime = StorageUtil.F_AuditManagement.GetTryTime(token);
            }
            return tryTime;
        }
        #endregion
        #region ADMIN REPORTS
        /// <summary>
        /// Builds a report of audit rows joined to the token table for one domain, with optional
        /// action, status, date-range and feature filters.
        /// </summary>
        public static DataTable GetAdminReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string domain, Features feature)
        {
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbm.Edition != "FILE")
            {
                // The escaped domain is used only on the SQL path. The FILE call at the end
                // receives the domain as it was before this line ran.
                domain = EscapeSqlValue(domain);
                string sql = string.Empty;
                string condition = string.Empty;
                // GetAuditCondition returns SQL text that is appended directly after the action
                // and status conditions in the filtered queries.
                string auditCondition = StorageUtil.F_AuditManagement.GetAuditCondition(feature, action);
                // Applies only when feature is 0 and the action is one of the three portal-page
                // actions. The clause then keeps rows whose audit Token is NULL, or rows whose
                // domain and action both match the requested ones.
                string actionCondition = (feature == 0 && (action == SSActions.ChangePasswordInPortalPage 
                    || action == SSActions.UnlockAccountInPortalPage 
                    || action == SSActions.CheckConditionInPortalPage)) ? string.Format(
                    " AND (( {1}.{0} IS NULL) OR ({2} = '{3}' AND {4} = '{5}')) ",
                    DBVariables.Token, DBVariables.auditData, DBVariables.DomainName, domain, DBVariables.Action, action, auditCondition) : "";
                // Each set filter adds its own " and" clause, so action and status combine. For
                // example, an action plus a status filter gives two ANDed equality tests.
                if (action != SSActions.NullValue)
                {
                    condition += string.Format(" and {0}='{1}'", DBVariables.Action, action);
                }
                if (status != SSStatus.NullValue)
                {
                    condition += string.Format(" and {0}='{1}'", DBVariables.Status, status);
                }
                // With no filters at all, the query keeps only the join and the domain test.
                // Because the dates are null, it then falls through to the plain GetDataTable call
                // at the end.
                if (action == SSActions.NullValue && status == SSStatus.NullValue && dateFrom == null && dateTo == null)
                {
                    // AuditType is qualified with the audit table name, because a bare column name
                    // that exists in both joined tables would be ambiguous.
                    sql = "select " + DBVariables.Token + "," + DBVariables.UserName + "," + DBVariables.Time + "," + DBVariables.Action + "," + DBVariables.Status + "," + DBVariables.ApprovalBy + "," + DBVariables.ApprovalTime + ","
                        + DBVariables.auditData + "." + DBVariables.AuditType + "," + DBVariables.ComputerName + "," + DBVariables.Interface + "," + DBVariables.ApprovalComp + "," + DBVariables.ApprovalInterface
                        + "," + DBVariables.Message + " from " + DBVariables.auditData + "," + DBVariables.tokenData + " where " + DBVariables.auditData + "."
                        + DBVariables.Token + "=" + DBVariables.tokenData + "." + DBVariables.Token + " and " + DBVariables.DomainName + "='" + domain + "' ";
                }
                else if (action != SSActions.NullValue || status != SSStatus.NullValue)
                {
                    // Action or status without dates runs here and returns immediately.
                    if (dateFrom == null && dateTo == null)
                    {
                        sql = "select " + DBVariables.Token + "," + DBVariables.UserName + "," + DBVariables.Time + "," + DBVariables.Action + "," + DBVariables.Status + "," + DBVariables.ApprovalBy 
                            + "," + DBVariables.ApprovalTime + "," + DBVariables.auditData + "." + DBVariables.AuditType + "," + DBVariables.ComputerName + "," + DBVariables.Interface + "," 
                            + DBVariables.ApprovalComp + "," + DBVariables.ApprovalInterface + "," + DBVariables.Message + " from " + DBVariables.auditData + "," + DBVariables.tokenData + " where " + DBVariables.DomainName + "='" + domain 
                            + "'" + actionCondition + " and " + DBVariables.auditData + "." + DBVariables.Token + "=" + DBVariables.tokenData + "." + DBVariables.Token + condition + auditCondition;
                        return StorageUtil.DMUtil.GetDataTable(sql);
                    }
                }
                // Both dates must be set for the range filter. The date query also carries any
                // action, status and feature conditions already built.
                if (dateFrom != null && dateTo != null)
                {
                    sql = "select " + DBVariables.Token + "," + DBVariables.UserName + "," + DBVariables.Time + "," + DBVariables.Action + "," + DBVariables.Status + "," + DBVariables.ApprovalBy + "," + DBVariables.ApprovalTime + "," 
                        + DBVariables.auditData + "." + DBVariables.AuditType + "," + DBVariables.ComputerName + "," + DBVariables.Interface + "," + DBVariables.ApprovalComp + "," + DBVariables.ApprovalInterface 
                        + "," + DBVariables.Message + " from " + DBVariables.auditData + "," + DBVariables.tokenData + " where " + DBVariables.DomainName + "='" + domain + "'" + actionCondition + " and " + DBVariables.auditData 
                        + "." + DBVariables.Token + "=" + DBVariables.tokenData + "." + DBVariables.Token + condition + auditCondition
                        + " and " + DBVariables.auditData + "." + DBVariables.Time + " BETWEEN @startDate AND @endDate";
                    // The nullable dates are cast here. This is reached only after both have been
                    // checked for null.
                    return StorageUtil.DbUtil.GetDatabetweenDate(sql, (DateTime)dateFrom, (DateTime)dateTo);
                }
                return StorageUtil.DMUtil.GetDataTable(sql);
            }
            return StorageUtil.F_AuditManagement.GetAdminReports(action, status, dateFrom, dateTo, domain, feature);
        }

        /// <summary>
        /// Get Reports from Helpdesk Request
        /// </summary>
        public static DataTable GetHelpDeskRequests(SSActions action, DateTime? dateFrom, DateTime? dateTo, string domain)
        {
            // Lists help-desk requests from the token table, limited to one domain and to Fail or
            // ProgressAndFail status.
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbm.Edition != "FILE")
            {
                domain = EscapeSqlValue(domain);
                string sql = string.Empty;
                string condition = string.Empty;
                if (action != SSActions.NullValue)
                {
                    condition = string.Format(" and {0}='{1}'", DBVariables.Action, action);
                }
                // The three SQL shapes are: no filters; action only; and both dates, with the
                // action condition included if one was given.
                if (action == SSActions.NullValue && dateFrom == null && dateTo == null)
                {
                    // The status list is fixed, so this report never includes tokens in any other
                    // status.
                    sql = string.Format("select * from {0} where {1}='{2}' and {3} in ('{4}','{5}')",
                        DBVariables.tokenData, DBVariables.DomainName, domain, DBVariables.Status, SSStatus.Fail, SSStatus.ProgressAndFail);
                }
                else
                {
                    if (action != SSActions.NullValue && dateFrom == null && dateTo == null)
                    {
                        sql = string.Format("select * from {0} where {1}='{2}' {3} and {4} in ('{5}','{6}')",
                            DBVariables.tokenData, DBVariables.DomainName, domain, condition, DBVariables.Status, SSStatus.Fail, SSStatus.ProgressAndFail);
                    }
                    else if (dateFrom != null && dateTo != null)
                    {

                        // The date range is applied to the token table's Time column, not to audit
                        // rows.
                        sql = string.Format("select * from {0} where {1}='{2}' {3} and {4} in ('{5}','{6}') and {7} BETWEEN @startDate AND @endDate",
                            DBVariables.tokenData, DBVariables.DomainName, domain, condition, DBVariables.Status, SSStatus.Fail, SSStatus.ProgressAndFail, DBVariables.Time);
                        return StorageUtil.DbUtil.GetDatabetweenDate(sql, (DateTime)dateFrom, (DateTime)dateTo);
                    }
                }
                return StorageUtil.DMUtil.GetDataTable(sql);
            }
            return StorageUtil.F_AuditManagement.GetHelpDeskRequests(action, dateFrom, dateTo, domain);
        }
        /// <summary>
        ///Get Report  Help Desk Process
        /// </summary>
        public static DataTable GetHelpDeskProcessReprts(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string domain)
        {
            // Reads the token table for one domain without a fixed status list, so the status
            // filter is optional here.
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbm.Edition != "FILE")
            {
                domain = EscapeSqlValue(domain);
                string sql = string.Empty;
                string condition = string.Empty;
                if (action != SSActions.NullValue)
                {
                    condition += string.Format(" and {0}='{1}'", DBVariables.Action, action);
                }
                if (status != SSStatus.NullValue)
                {
                    condition += string.Format(" and {0}='{1}'", DBVariables.Status, status);
                }
                // With no action, status or dates, every token row for the domain is returned.
                if (action == SSActions.NullValue && status == SSStatus.NullValue && dateFrom == null && dateTo == null)
                {
                    sql = string.Format("select * from {0} where {1}='{2}' ", DBVariables.tokenData, DBVariables.DomainName, domain);
                }
                else if (action != SSActions.NullValue || status != SSStatus.NullValue)
                {
                    // A date range is used only together with an action or status filter, and it
                    // needs both dates.
                    if (dateFrom == null && dateTo == null)
                    {
                        sql = string.Format("select * from {0} where {1}='{2}' {3} ", DBVariables.tokenData, DBVariables.DomainName, domain, condition);
                    }
                    else if (dateFrom != null && dateTo != null)
                    {
                        sql = string.Format("select * from {0} where {1}='{2}' {3} and {4} BETWEEN @startDate AND @endDate", DBVariables.tokenData, DBVariables.DomainName, domain, condition, DBVariables.Time);
                        return StorageUtil.DbUtil.GetDatabetweenDate(sql, (DateTime)dateFrom, (DateTime)dateTo);
                    }
                }
                return StorageUtil.DMUtil.GetDataTable(sql);
            }
            return StorageUtil.F_AuditManagement.GetHelpDeskProcessReprts(action, status, dateFrom, dateTo, domain);
        }   

        /// <summary>
        /// Returns the domain's failed token rows newer than lastNotifyTime. The comparison is
        /// strictly greater, so a row stamped exactly at that time is excluded.
        /// </summary>
        public static DataTable GetHelpDeskNotification(DateTime lastNotifyTime, string domain)
        {
            DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
           
            if (dbm.Edition != "FILE")
            {
                string sql = string.Format("select * from {0} where {1}='{2}' and {3}='{4}' and {5} > @startDate",
                           DBVariables.tokenData, DBVariables.DomainName, EscapeSqlValue(domain), DBVariables.Status, SSStatus.Fail, DBVariables.Time);
                // GetDataByDate binds lastNotifyTime to the @startDate parameter.
                return StorageUtil.DbUtil.GetDataByDate(sql, lastNotifyTime);
            }

            return StorageUtil.F_AuditManagement.GetHelpDeskNotification(lastNotifyTime, domain);
        }

        /// <summary>
        /// Unlike the other report methods, this one catches exceptions and reports them through
        /// message instead of throwing.
        /// </summary>
        public static DataTable GetStatisticsReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn, out string message)
        {
            try
            {
                DBManagement dbm = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));

                if (dbm.Edition == "FILE")
                {
                    // In the FILE edition, message is filled by the file-based method.
                    return StorageUtil.F_AuditManagement.GetStatisticsReports(action, status, dateFrom, dateTo, scopeDn, out message);
                }
                else
                {
                    // On the SQL path, message is cleared first, so an empty message with a
                    // returned table means no exception occurred.
                    message = string.Empty;
                    // The scopeDn value is matched against the DomainName column.
                    scopeDn = EscapeSqlValue(scopeDn);
                    string sql = string.Empty;
                    string condition = string.Empty;

                    if (action != SSActions.NullValue)
                    {
                        condition += string.Format(" and {0}='{1}'", DBVariables.Action, action);
                    }
                    if (status != SSStatus.NullValue)
                    {
                        condition += string.Format(" and {0}='{1}'", DBVariables.Status, status);
                    }
                    if (action == SSActions.NullValue && status == SSStatus.NullValue && dateFrom == null && dateTo == null)
                    {
                        // Only five columns are selected, and the join on Token in both tables
                        // limits the result to audit rows that have a token row.
                        sql = string.Format("select {0}, {1}, {2}, {3}, {4} from {5}, {6} where {7} = '{8}' and {5}.{0}= {6}.{0}"
                            , DBVariables.Token, DBVariables.UserName, DBVariables.Time, DBVariables.Action, DBVariables.Status, DBVariables.auditData
                            , DBVariables.tokenData, DBVariables.DomainName, scopeDn);
                    }
                    else if (action != SSActions.NullValue || status != SSStatus.NullValue)
                    {
                        if (dateFrom == null && dateTo == null)
                        {
                            sql = string.Format("select {0}, {1}, {2}, {3}, {4} from {5}, {6} where {7} = '{8}' and {5}.{0}= {6}.{0} {9}"
                            , DBVariables.Token, DBVariables.UserName, DBVariables.Time, DBVariables.Action, DBVariables.Status, DBVariables.auditData
                            , DBVariables.tokenData, DBVariables.DomainName, scopeDn, condition);
                        }
                        else if (dateFrom != null && dateTo != null)
                        {
                            // The time range is qualified with the audit table name, so it filters
                            // on when the audit row was written.
                            sql = string.Format("select {0}, {1}, {2}, {3}, {4} from {5}, {6} where {7} = '{8}' and {5}.{0}= {6}.{0} {9} and {5}.{2} BETWEEN @startDate AND @endDate"
                            , DBVariables.Token, DBVariables.UserName, DBVariables.Time, DBVariables.Action, DBVariables.Status, DBVariables.auditData
                            , DBVariables.tokenData, DBVariables.DomainName, scopeDn, condition);
                            return StorageUtil.DbUtil.GetDatabetweenDate(sql, (DateTime)dateFrom, (DateTime)dateTo);
                        }
                    }
                    return StorageUtil.DMUtil.GetDataTable(sql);
                }
            }
            catch (Exception ex)
            {
                // Any failure from loading settings, building the query or running it ends here.
                // The caller gets the exception text and the empty table below.
                message = ex.Message;
            }
            // The empty fallback table is named "SydaVan" and has no columns or rows.
            return new DataTable("SydaVan");
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal. For
            // example, O'Neil becomes O''Neil. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        #region ----- Property -----
        /// <summary>
        /// The properties below are plain auto-properties with no validation. They are filled only
        /// by GetAuditObjectByToken and have no link to the static write path.
        /// </summary>
        public string UserName { get; set; }
        public string ComputerName { get; set; }
        public DateTime Time { get; set; }
        public ClientInterface Interface { get; set; }
        public AuditType AuditType { get; set; }
        public SSActions Action { get; set; }
        public SSStatus Status { get; set; }
        public string Message { get; set; }
        public int Token { get; set; }
        public string DomainName { get; set; }
        #endregion
    }
}
