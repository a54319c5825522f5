/*
 * Answers audit questions and builds report tables. It reads audit data through
 * DMUtil.GetDataFromFile and filters it in memory with DataTable.Select expressions assembled from
 * DBVariables column names and enum values. The token helpers count or remove the rows for one
 * token, audit type and status. Most report methods follow one pattern: they add optional action
 * and status clauses, pick a branch from the filters and dates given, read one or two data sets
 * (merging two into one table), select matching rows, then import them into a fresh table whose
 * columns are trimmed or filled to a fixed set. GetAuditCondition supplies the extra audit-type
 * clause that GetAdminReports appends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SelfServiceComman;
using GeneralLib;

namespace StorageUtil
{
    /// <summary>
    /// All members are static and the class holds no fields, so each call reads its data afresh and
    /// shares nothing with other calls.
    /// </summary>
    public class F_AuditManagement
    {
        /// <returns>number of row.</returns>
        public static int GetSucceedQuestionCountFromFile(int token)
        {
            string message = string.Empty;
            DataTable dt = DMUtil.GetDataFromFile(3578, out message);
            if (dt.Rows.Count <= 0)
                return 0;
            // Counts rows for this token whose audit type is QuestionAnswer and whose status text
            // equals SSStatus.Succeed. The status is compared as quoted text, while the token and
            // audit type are compared as numbers. For example, three succeeded question-answer
            // rows for the token give 3, and a table with no rows returns 0 before any filter is
            // built.
            return dt.Select(string.Format("{0}={1} and {2}={3} and {4}='{5}'", DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.QuestionAnswer, DBVariables.Status, SSStatus.Succeed)).Length;
        }
        public static bool IsMailVerifiedToken(int token)
        {
            string message = string.Empty;
            DataTable dt = DMUtil.GetDataFromFile(3692, out message);
            if (dt.Rows.Count <= 0)
                return false;
            // True when at least one row for the token records a succeeded VerifyMailbox audit. A
            // table with no rows gives false without filtering.
            return dt.Select(string.Format("{0}={1} and {2}={3} and {4}='{5}'", DBVariables.Token, token, DBVariables.AuditType,(int)(AuditType.VerifyMailbox), DBVariables.Status, SSStatus.Succeed)).Length>0;
        }
        /// <summary>
        /// 23 = VerifyMailCode
        /// </summary>
        public static bool DeleteVerificationRows(int token)
        {
            // Any exception from reading or removing is swallowed and reported as false, so a
            // caller sees the same result for a failure as for a zero token.
            try
            {
                // A zero token skips all work and returns false. Any other token returns true once
                // the steps finish, even when no row matched or the table was empty.
                if (token != 0)
                {
                    string message = string.Empty;
                    DataTable dt = DMUtil.GetDataFromFile(3806, out message);
                    if (dt.Rows.Count > 0)
                    {
                        // Uses the same filter as IsMailVerifiedToken, so it targets exactly the
                        // rows that method counts: succeeded VerifyMailbox audits for this token.
                        DataRow[] drs = dt.Select(string.Format("{0}={1} and {2}={3} and {4}='{5}'", DBVariables.Token, token, DBVariables.AuditType, (int)AuditType.VerifyMailbox, DBVariables.Status, SSStatus.Succeed));
                        for (int i = 0;i<drs.Length;i++)
                        {
                            // Rows are removed from the table that GetDataFromFile returned. The
                            // matches are gathered into an array first, so removing them does not
                            // disturb an enumeration over dt.Rows.
                            dt.Rows.Remove(drs[i]);
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;

        }
        public static int GetTryTime(int token)
        {
            string message = string.Empty;
            DataTable dt = DMUtil.GetDataFromFile(3950, out message);
            // Unlike the other helpers, this guards on the Token column existing rather than on
            // the row count. Select throws when its filter names a column the table lacks.
            if (!dt.Columns.Contains(DBVariables.Token))
                return 0;

            // Counts every row for the token with audit type 2, whatever its status, so failed and
            // succeeded attempts each add one. No such rows give 0.
            return dt.Select(string.Format("{0}={1} and {2}={3}", DBVariables.Token, token, DBVariables.AuditType, 2)).Length;

        }
        /// <summary>
        /// Returns the audit rows of one domain as a table with a fixed set of fourteen columns.
        /// The rows are filtered by action, status, an optional whole-day date range and the audit
        /// condition for the feature.
        /// </summary>
        public static DataTable GetAdminReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string domain, Features feature)
        {
            string message = string.Empty;
            string condition = string.Empty;
            // auditCond is either empty or begins with " and", so it can be appended straight
            // after the domain clause of any filter below.
            string auditCond = GetAuditCondition(feature, action);
            string file = string.Empty;
            DataTable dtResultOld = new DataTable("Result");
            DataTable dtResultNew = new DataTable("NewRows");
            DataTable dtResultTotal = new DataTable("Total");
            DataRow[] drRows = null;
            // Each clause begins with " and", so condition is either empty or a ready suffix. With
            // both filters set it becomes " and Action='X' and Status='Y'", with the enum names
            // quoted as text.
            if (action != SSActions.GetAllActions)
            {
                condition += string.Format(" and {0}='{1}'", DBVariables.Action, action);
            }
            if (status != SSStatus.GetAllStatus)
            {
                condition += string.Format(" and {0}='{1}'", DBVariables.Status, status);
            }
            // One branch runs when neither date or both dates are given. With only one date set,
            // no branch runs: drRows stays null and dtResultTotal stays the empty table created
            // above, so the result is an empty table holding only the required columns.
            if (action == SSActions.GetAllActions && status == SSStatus.GetAllStatus && !dateFrom.HasValue && !dateTo.HasValue)
            {
                #region GetAll
                dtResultNew = DMUtil.GetDataFromFile(4150, out file);
                dtResultTotal = DMUtil.GetDataFromFile(4180, out file);
                // Merge appends the rows of the first read into the second table and adds any
                // columns that table lacks, so the Select below runs over both data sets at once.
                dtResultTotal.Merge(dtResultNew);
                if (dtResultTotal.Rows.Count > 0)
                {
                    // With no action or status filter, only the domain and the audit condition
                    // restrict the rows.
                    drRows = dtResultTotal.Select(string.Format("{0}='{1}'{2}", DBVariables.DomainName, domain, auditCond));
                }
                #endregion
            }
            else if ((action != SSActions.GetAllActions || status != SSStatus.GetAllStatus) && !dateFrom.HasValue && !dateTo.HasValue)
            {
                #region with spacific actions
                // Reached when an action or status filter is set without dates. The condition
                // suffix narrows the domain match.
                dtResultNew = DMUtil.GetDataFromFile(4244, out file);
                dtResultTotal = DMUtil.GetDataFromFile(4274, out file);
                dtResultTotal.Merge(dtResultNew);
                if (dtResultTotal.Rows.Count > 0)
                {
                    drRows = dtResultTotal.Select(string.Format("{0}='{1}'{2}{3}", DBVariables.DomainName, domain, condition, auditCond));
                }
                #endregion
            }
            else if (dateFrom.HasValue && dateTo.HasValue)
            {
                #region From to
                // When both dates are given, the action and status clauses still apply on top of
                // the date window.
                dtResultNew = DMUtil.GetDataFromFile(4348, out file);
                dtResultTotal = DMUtil.GetDataFromFile(4378, out file);
                dtResultTotal.Merge(dtResultNew);
                if (dtResultTotal.Rows.Count > 0)
                {
                    // The window is widened to whole days: dateFrom becomes midnight and dateTo
                    // becomes 23:59 of its day, so a dateTo at 14:30 still admits rows stamped at
                    // 20:00 that day. The bounds are written with the invariant culture, so the
                    // filter text does not depend on the current culture.
                    dateTo = dateTo.Value.Date.AddHours(23).AddMinutes(59);
                    dateFrom = dateFrom.Value.Date;
                    drRows = dtResultTotal.Select(string.Format("{0}='{1}' and {2}>='{3}' and {2}<='{4}'{5}{6}", DBVariables.DomainName, domain, DBVariables.Time, dateFrom.Value.ToString(CultureInfo.InvariantCulture), dateTo.Value.ToString(CultureInfo.InvariantCulture), condition, auditCond));
                }
                #endregion
            }
            //Create Dt
            foreach (DataColumn dc in dtResultTotal.Columns)
            {
                // The result copies the merged schema, both names and types, so ImportRow below
                // can carry every value across. This runs even when nothing matched.
                dtResultOld.Columns.Add(dc.ColumnName, dc.DataType);
            }
            //Merge rows
            if (drRows != null && drRows.Length > 0)
            {
                foreach (DataRow dr in drRows)
                {
                    // ImportRow copies each row, with its values and row state, into the result
                    // and leaves dtResultTotal unchanged.
                    dtResultOld.ImportRow(dr);
                }
            }
            if (dtResultOld.Rows.Count > 0)
            {
                // Columns outside the fixed list are dropped only when rows were imported. An
                // empty result keeps every source column; the Contains check stops Remove from
                // throwing on a name the result does not hold.
                foreach (DataColumn dc in dtResultTotal.Columns)
                {
                    if (dc.ColumnName != DBVariables.Token.ToString()
                         && dc.ColumnName != DBVariables.UserName.ToString()
                         && dc.ColumnName != DBVariables.Time.ToString()
                         && dc.ColumnName != DBVariables.Action.ToString()
                         && dc.ColumnName != DBVariables.Status.ToString()
                         && dc.ColumnName != DBVariables.ApprovalBy.ToString()
                         && dc.ColumnName != DBVariables.ApprovalTime.ToString()
                         && dc.ColumnName != DBVariables.DomainName.ToString()
                         && dc.ColumnName != DBVariables.ComputerName.ToString()
                         && dc.ColumnName != DBVariables.Interface.ToString()
                         && dc.ColumnName != DBVariables.ApprovalComp.ToString()
                         && dc.ColumnName != DBVariables.ApprovalInterface.ToString()
                         && dc.ColumnName != DBVariables.AuditType.ToString()
                         && dc.ColumnName != DBVariables.Message.ToString()
                         && dtResultOld.Columns.Contains(dc.ColumnName))
                        dtResultOld.Columns.Remove(dc.ColumnName);
                }
            }
            string[] requiredColumns = { DBVariables.Token.ToString()
                                                    , DBVariables.UserName.ToString()
                                                    , DBVariables.Time.ToString()
                                                    , DBVariables.Action.ToString()
                                                    , DBVariables.Status.ToString()
                                                    , DBVariables.ApprovalBy.ToString()
                                                    , DBVariables.ApprovalTime.ToString()
                                                    , DBVariables.DomainName.ToString()
                                                    , DBVariables.ComputerName.ToString()
                                                    , DBVariables.Interface.ToString()
                                                    , DBVariables.ApprovalComp.ToString()
                                                    , DBVariables.ApprovalInterface.ToString()
                                                    , DBVariables.AuditType.ToString()
                                                    , DBVariables.Message.ToString()};

            // Any required column still missing is added without a type, so it holds strings.
            // Callers can therefore always find the same fourteen names, even in an empty result.
            foreach (string requiredColumn in requiredColumns)
            {
                if (!dtResultOld.Columns.Contains(requiredColumn))
                    dtResultOld.Columns.Add(requiredColumn);
            }
            return dtResultOld;
        }
        /// <summary>
        /// Returns help-desk requests of one domain whose status is Start or Failed, optionally
        /// narrowed by action and a whole-day date range.
        /// </summary>
        public static DataTable GetHelpDeskRequests(SSActions action, DateTime? dateFrom, DateTime? dateTo, string domain)
        {
            string message = string.Empty;
            string condition = string.Empty;
            DataTable dtResult = new DataTable("Result");
            DataTable dt = new DataTable("dt");
            string file = string.Empty;
            DataRow[] drRows = null;
            if (action != SSActions.GetAllActions)
            {
                // Assigned rather than appended, because action is the only optional clause in
                // this method.
                condition = string.Format(" and {0}='{1}'", DBVariables.Action, action);
            }
            // A call with only one date matches no branch and leaves dt as the empty table created
            // above.
            if (action == SSActions.GetAllActions && !dateFrom.HasValue && !dateTo.HasValue)
            {
                dt = DMUtil.GetDataFromFile(4590, out file);
                if (dt.Rows.Count > 0)
                {
                    // The parentheses group the two-status OR, so it cannot loosen the domain
                    // match.
                    drRows = dt.Select(string.Format("{0}='{1}' and ({2}='{3}' or {2}='{4}')", DBVariables.DomainName, domain, DBVariables.Status, SSStatus.Start, SSStatus.Failed));
                }
            }
            else if (action != SSActions.GetAllActions && !dateFrom.HasValue && !dateTo.HasValue)
            {
                dt = DMUtil.GetDataFromFile(4708, out file);
                if (dt.Rows.Count > 0)
                {
                    drRows = dt.Select(string.Format("{0}='{1}'{2} and ({3}='{4}' or {3}='{5}')", DBVariables.DomainName, domain, condition, DBVariables.Status, SSStatus.Start, SSStatus.Failed));
                }
            }
            else if (dateFrom.HasValue && dateTo.HasValue)
            {
                dt = DMUtil.GetDataFromFile(4842, out file);
                if (dt.Rows.Count > 0)
                {
                    // Both bounds are widened to whole days (midnight to 23:59) and formatted with
                    // the invariant culture, as in GetAdminReports.
                    dateTo = dateTo.Value.Date.AddHours(23).AddMinutes(59);
                    dateFrom = dateFrom.Value.Date;
                    drRows = dt.Select(string.Format("{0}='{1}'{2} and ({3}='{4}' or {3}='{5}') and {6}>='{7}' and {6}<='{8}'", DBVariables.DomainName, domain, condition, DBVariables.Status, SSStatus.Start, SSStatus.Failed, DBVariables.Time, dateFrom.Value.ToString(CultureInfo.InvariantCulture), dateTo.Value.ToString(CultureInfo.InvariantCulture)));
                }
            }
            // The schema is copied whenever the read returned columns, so a query that matches
            // nothing still yields the full column set of the data.
            foreach (DataColumn dc in dt.Columns)
            {
                dtResult.Columns.Add(dc.ColumnName, dc.DataType);
            }
            if (drRows != null && drRows.Length > 0)
            {
                foreach (DataRow dr in drRows)
                {
                    dtResult.ImportRow(dr);
                }
            }
            // Only a table with no columns at all, such as when no branch ran, falls back to this
            // fixed list. The list includes Data, and its columns are added without a type.
            if (dtResult.Columns.Count == 0)
            {
                string[] requiredColumns = { DBVariables.Token
                                                    ,DBVariables.UserName
                                                    ,DBVariables.DomainName
                                                    ,DBVariables.ComputerName
                                               ,DBVariables.Time
                                               ,DBVariables.Interface
                                               ,DBVariables.Action
                                                ,DBVariables.Status
                                                ,DBVariables.Message
                                              ,DBVariables.ApprovalTime
                                        ,DBVariables.ApprovalInterface
                                        ,DBVariables.ApprovalComp
                                        ,DBVariables.ApprovalBy
                                      ,DBVariables.Data};
                foreach (string requiredColumn in requiredColumns)
                {
                    dtResult.Columns.Add(requiredColumn);
                }
            }

            return dtResult;
        }

        /// <summary>
        /// Returns help-desk process rows of one domain, filtered by action, status and an optional
        /// date range. Unlike GetAdminReports, it reads a single data set, adds no audit condition
        /// and does not trim columns.
        /// </summary>
        public static DataTable GetHelpDeskProcessReprts(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string domain)
        {
            string message = string.Empty;
            string condition = string.Empty;
            DataTable dtResult = new DataTable("Result");
            string file = string.Empty;
            DataTable dt = new DataTable("dt");
            DataRow[] drRows = null;
            if (action != SSActions.GetAllActions)
            {
                condition += string.Format(" and {0}='{1}'", DBVariables.Action, action);
            }
            if (status != SSStatus.GetAllStatus)
            {
                condition += string.Format(" and {0}='{1}'", DBVariables.Status, status);
            }

            // The branches follow the same rules as GetAdminReports: a call with only one date
            // runs none of them and leaves drRows null.
            if (action == SSActions.GetAllActions && status == SSStatus.GetAllStatus && !dateFrom.HasValue && !dateTo.HasValue)
            {
                dt = DMUtil.GetDataFromFile(5152, out file);
                if (dt.Rows.Count > 0)
                {
                    drRows = dt.Select(string.Format("{0}='{1}'", DBVariables.DomainName, domain));
                }
            }
            else if ((action != SSActions.GetAllActions || status != SSStatus.GetAllStatus) && !dateFrom.HasValue && !dateTo.HasValue)
            {
                dt = DMUtil.GetDataFromFile(5208, out file);
                if (dt.Rows.Count > 0)
                {
                    drRows = dt.Select(string.Format("{0}='{1}'{2}", DBVariables.DomainName, domain, condition));
                }
            }
            else if (dateFrom.HasValue && dateTo.HasValue)
            {
                dt = DMUtil.GetDataFromFile(5272, out file);
                if (dt.Rows.Count > 0)
                {
                    // The dates are widened to whole days and written with the invariant culture
                    // before the filter is built.
                    dateTo = dateTo.Value.Date.AddHours(23).AddMinutes(59);
                    dateFrom = dateFrom.Value.Date;
                    drRows = dt.Select(string.Format("{0}='{1}'{2} and {3}>='{4}' and {3}<='{5}'", DBVariables.DomainName, domain, condition, DBVariables.Time, dateFrom.Value.ToString(CultureInfo.InvariantCulture), dateTo.Value.ToString(CultureInfo.InvariantCulture)));
                }
            }

            // The schema is copied only when rows matched, so every empty result falls through to
            // the fixed column list below.
            if (drRows != null && drRows.Length > 0)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    dtResult.Columns.Add(dc.ColumnName, dc.DataType);
                }
                foreach (DataRow dr in drRows)
                {
                    dtResult.ImportRow(dr);
                }
            }
            // Because columns are only added together with rows, any empty result here gets the
            // same fourteen untyped columns.
            if (dtResult.Columns.Count == 0)
            {
                string[] requiredColumns = { DBVariables.Token
                                                    ,DBVariables.UserName
                                                    ,DBVariables.DomainName
                                                    ,DBVariables.ComputerName
                                               ,DBVariables.Time
                                               ,DBVariables.Interface
                                               ,DBVariables.Action
                                                ,DBVariables.Status
                                                ,DBVariables.Message
                                              ,DBVariables.ApprovalTime
                                        ,DBVariables.ApprovalInterface
                                        ,DBVariables.ApprovalComp
                                        ,DBVariables.ApprovalBy
                                      ,DBVariables.Data};
                foreach (string requiredColumn in requiredColumns)
                {
                    dtResult.Columns.Add(requiredColumn);
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Returns rows of one domain with status Start stamped strictly after lastNotifyTime.
        /// Passing the time of the previous notification therefore yields only newer requests.
        /// </summary>
        public static DataTable GetHelpDeskNotification(DateTime lastNotifyTime, string domain)
        {
            string temp = string.Empty;
            DataTable dtResult = new DataTable("dt");
            DataTable dt = DMUtil.GetDataFromFile(5432, out temp);
            // Both early returns give a table with no columns rather than the schema of the data,
            // so callers get zero rows and zero columns.
            if (dt.Rows.Count <= 0)
                return dtResult;
            // The strict comparison excludes a row stamped exactly at lastNotifyTime. The time is
            // written with the invariant culture.
            DataRow[] drs = dt.Select(string.Format("{0}='{1}' and {2}='{3}' and {4}>'{5}'", DBVariables.DomainName, domain, DBVariables.Status, SSStatus.Start, DBVariables.Time, lastNotifyTime.ToString(CultureInfo.InvariantCulture)));
            if (drs.Length <= 0)
                return dtResult;
            foreach (DataColumn dc in dt.Columns)
            {
                dtResult.Columns.Add(dc.ColumnName, dc.DataType);
            }
            foreach (DataRow dr in drs)
            {
                dtResult.ImportRow(dr);
            }
            return dtResult;
        }
        /// <summary>
        /// Returns only the Token, UserName, Time, Action and Status columns of the matching audit
        /// rows in scope. Failures are reported through message rather than thrown.
        /// </summary>
        public static DataTable GetStatisticsReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn,out string message)
        {
            
            DataTable dtResult = new DataTable("result");
            try
            {
                // message is assigned at the start of the try and again in the catch, so the out
                // parameter has a value on every path. Each read then overwrites it, leaving
                // whatever the last read reported.
                message = string.Empty;
                DataRow[] drRows = null;
                string file = string.Empty;
                string condition = string.Empty;
                DataTable oldRows = new DataTable("Old");
                DataTable newRows = new DataTable("New");
                if (action != SSActions.GetAllActions)
                {
                    condition += string.Format(" and {0}='{1}'", DBVariables.Action, action);
                }
                if (status != SSStatus.GetAllStatus)
                {
                    condition += string.Format(" and {0}='{1}'", DBVariables.Status, status);
                }
                if (action == SSActions.GetAllActions && status == SSStatus.GetAllStatus && !dateFrom.HasValue && !dateTo.HasValue)
                {
                    oldRows = DMUtil.GetDataFromFile(5684, out message);
                    newRows = DMUtil.GetDataFromFile(5714, out message);
                    // Here oldRows is merged into newRows, the reverse direction of
                    // GetAdminReports. newRows then holds both sets, and its schema is the one
                    // used below.
                    newRows.Merge(oldRows);
                    if (newRows.Rows.Count > 0)
                    {
                        // scopeDn is compared with the domain column by plain equality.
                        drRows = newRows.Select(string.Format("{0}='{1}'", DBVariables.DomainName, scopeDn));
                    }
                }
                else if ((action != SSActions.GetAllActions || status != SSStatus.GetAllStatus) && !dateFrom.HasValue && !dateTo.HasValue)
                {
                    oldRows = DMUtil.GetDataFromFile(5770, out message);
                    newRows = DMUtil.GetDataFromFile(5800, out message);
                    newRows.Merge(oldRows);
                    if (newRows.Rows.Count > 0)
                    {
                        drRows = newRows.Select(string.Format("{0}='{1}'{2}", DBVariables.DomainName, scopeDn, condition));
                    }
                }
                else if (dateFrom.HasValue && dateTo.HasValue)
                {
                    oldRows = DMUtil.GetDataFromFile(5864, out message);
                    newRows = DMUtil.GetDataFromFile(5894, out message);
                    newRows.Merge(oldRows);
                    if (newRows.Rows.Count > 0)
                    {
                        // dateFrom becomes midnight here, so the second .Date in the filter below
                        // changes nothing.
                        dateFrom = dateFrom.Value.Date;
                        dateTo = dateTo.Value.Date.AddHours(23).AddMinutes(59);

                        drRows = newRows.Select(string.Format("{0}='{1}' and {2}>='{3}' and {2}<='{4}'{5}", DBVariables.DomainName, scopeDn, DBVariables.Time, dateFrom.Value.Date.ToString(CultureInfo.InvariantCulture), dateTo.Value.ToString(CultureInfo.InvariantCulture), condition));
                    }
                }
                //Create Dt
                if (drRows != null && drRows.Length > 0)
                {
                    foreach (DataColumn dc in newRows.Columns)
                    {
                        dtResult.Columns.Add(dc.ColumnName, dc.DataType);
                    }
                    foreach (DataRow dr in drRows)
                    {
                        dtResult.ImportRow(dr);
                    }
                }
                // Trimming leaves five columns, and only when rows matched. An empty result has no
                // columns at all, since no fallback list is added in this method.
                if (dtResult.Rows.Count > 0)
                {
                    foreach (DataColumn dc in newRows.Columns)
                    {
                        if (dc.ColumnName != DBVariables.Token.ToString()
                             && dc.ColumnName != DBVariables.UserName.ToString()
                             && dc.ColumnName != DBVariables.Time.ToString()
                             && dc.ColumnName != DBVariables.Action.ToString()
                             && dc.ColumnName != DBVariables.Status.ToString()
                             && dtResult.Columns.Contains(dc.ColumnName))
                            dtResult.Columns.Remove(dc.ColumnName);
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Any exception ends processing, and dtResult is returned as it stood at that
                // point, possibly with some columns or rows already added.
                message = ex.Message;
            }
            return dtResult;
        }
        /// <summary>
        /// Builds the filter suffix, beginning with " and", that limits rows to the audit-type
        /// codes and interfaces tied to a feature and action. Unmatched combinations yield an empty
        /// string, which adds no restriction when appended.
        /// </summary>
        public static string GetAuditCondition(Features feature,SSActions action)
        {
            string auditCond = string.Empty;
            if (feature == Features.PasswordManagement)
            {
                if (action == SSActions.ChangePassword)
                {
                    auditCond = string.Format(" and {0}={1}", DBVariables.AuditType, 12);
                }
                else if (action == SSActions.SetPassword)
                {
                    auditCond = string.Format(" and {0}={1}", DBVariables.AuditType, 11);
                }
                else if (action == SSActions.ChangeQuestionAndAnswers)
                {
                    auditCond = string.Format(" and {0}={1}", DBVariables.AuditType, 10);
                }
                else if (action == SSActions.IdentifyUser)
                {
                    // For password management, IdentifyUser means audit type 0 coming from either
                    // the GINA or the FP interface.
                    auditCond = string.Format(" and ({0}='{1}' or {0}='{2}') and {3}={4}", DBVariables.Interface, ClientInterface.GINA, ClientInterface.FP, DBVariables.AuditType, 0);
                }
                else if (action == SSActions.GetAllActions)
                {
                    // The four alternatives share one outer parenthesis, opened here and closed on
                    // the last OR. This yields " and ((Interface in GINA/FP and type 0) or type 12
                    // or 11 or 10)", followed by an exclusion of SelfApproveHelpDeskRequest
                    // actions, using the DBVariables names as the column names.
                    auditCond = string.Format(" and (({0}='{1}' or {0}='{2}') and {3}={4}", DBVariables.Interface, ClientInterface.GINA, ClientInterface.FP, DBVariables.AuditType, 0);
                    auditCond += string.Format(" or {0}={1}", DBVariables.AuditType, 12);
                    auditCond += string.Format(" or {0}={1}", DBVariables.AuditType, 11);
                    auditCond += string.Format(" or {0}={1})", DBVariables.AuditType, 10);
                    auditCond += string.Format(" and {0}<>'{1}'", DBVariables.Action, SSActions.SelfApproveHelpDeskRequest);
                }
            }
            else if (feature == Features.ConsoleManagement)
            {
                if (action == SSActions.ChangePassword)
                {
                    // Each console action accepts two audit-type codes; for example,
                    // ChangePassword matches 8 or 19.
                    auditCond = string.Format(" and ({0}={1} or {0}={2})", DBVariables.AuditType, 8, 19);
                }
                else if (action == SSActions.SetPassword)
                {
                    auditCond = string.Format(" and ({0}={1} or {0}={2})", DBVariables.AuditType, 7, 18);
                }
                else if (action == SSActions.ChangeQuestionAndAnswers)
                {
                    auditCond = string.Format(" and ({0}={1} or {0}={2})", DBVariables.AuditType, 6, 20);
                }
                else if (action == SSActions.IdentifyUser)
                {
                    auditCond = string.Format(" and ({0}={1} or {0}={2})", DBVariables.AuditType, 21, 25);
                }
                else if (action == SSActions.GetAllActions)
                {
                    // Combines all eight console codes into one parenthesised OR list, which is
                    // closed on the last line.
                    auditCond = string.Format(" and ({0}={1} or {0}={2}", DBVariables.AuditType, 21, 25);
                    auditCond += string.Format(" or {0}={1} or {0}={2}", DBVariables.AuditType, 8, 19);
                    auditCond += string.Format(" or {0}={1} or {0}={2}", DBVariables.AuditType, 7, 18);
                    auditCond += string.Format(" or {0}={1} or {0}={2})", DBVariables.AuditType, 6, 20);
                }
            }
            else if (feature == Features.HelpDesk)
            {
                // For the help-desk feature, only IdentifyUser and GetAllActions add a filter,
                // limiting rows to the HelpDesk or Console interface. Every other action adds
                // nothing.
                if (action == SSActions.IdentifyUser || action == SSActions.GetAllActions)
                {
                    auditCond = string.Format(" and ({0}='{1}' or {0}='{2}')", DBVariables.Interface, ClientInterface.HelpDesk, ClientInterface.Console);
                }
            }
            return auditCond;
        }
    }
}
