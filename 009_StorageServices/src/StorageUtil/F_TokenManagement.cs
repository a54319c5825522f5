/*
 * Reads the shared token table and the home audit and request tables through
 * DMUtil.GetDataFromFile, filters them with DataTable.Select, and hands back the results as
 * detached DataTables. Most methods follow one pattern: load the table, build a filter expression
 * with string.Format, copy the source columns with their names and types into a new table, then
 * import the matching rows. User-supplied text is passed through EscapeFilterValue before it is
 * placed inside a quoted filter literal. GetNewToken gives the next token number as the highest
 * stored one plus one. IsLockedUser works out how long a lock recorded in the audit table still
 * applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;
using SelfServiceComman;
using System.Globalization;

namespace StorageUtil
{
    /// <summary>
    /// Contains the methods used to handle tokens.
    /// </summary>
    public partial class F_TokenManagement
    {
        #region Regular Functions

        /// <summary>
        /// Generates new token form the available ones in the token table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetNewToken()
        {
            // Starting at zero means an empty or fully filtered table gives token 1 after the
            // increment below.
            int token = 0;

            string message = string.Empty;
            // The message output is read into a local and never checked, so a failed read only
            // shows up as whatever table GetDataFromFile returns.
            DataTable availableTokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);
            DataTable notAvailableTokens = new DataTable("Temp");

            if (availableTokenTable.Rows.Count > 0)
            {
                // The copy gives the Time column the DateTime type and keeps every other column's
                // type; the sort below orders by the Token column.
                foreach (DataColumn column in availableTokenTable.Columns)
                {
                    if (column.ColumnName == "Time")
                    {
                        notAvailableTokens.Columns.Add(column.ColumnName, typeof(DateTime));
                    }
                    else
                    {
                        notAvailableTokens.Columns.Add(column.ColumnName, column.DataType);
                    }
                }

                foreach (DataRow row in availableTokenTable.Rows)
                {
                    notAvailableTokens.ImportRow(row);
                }

                // An empty filter keeps every row, and the descending order puts the highest token
                // at index 0. For example, tokens 3, 7 and 5 come back as 7, 5, 3.
                DataRow[] availableTokensRow = notAvailableTokens.Select(string.Empty, DBVariables.Token + " DESC");

                if (availableTokensRow.Count() > 0)
                {
                    // The value is parsed from its string form, so the stored token must be text
                    // that int.Parse accepts.
                    token = int.Parse(availableTokensRow[0][DBVariables.Token].ToString());
                }
            }

            // Continuing the example, the highest token 7 gives 8 here.
            token++;

            return token;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable CloseOpenTokens(string username, string domainname, AuditType auditType)
        {
            DataTable availableTokenTable, notAvailableTokens;
            DataRow[] availableRows;
            string message = string.Empty;
            notAvailableTokens = new DataTable("Temp");
            availableTokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);

            if (availableTokenTable.Rows.Count > 0)
            {
                // Matches rows whose user name and domain equal the arguments and whose Status
                // equals the text of SSStatus.Done; the two names are escaped because they sit
                // inside single quotes.
                availableRows = availableTokenTable.Select(string.Format("{0}='{1}' AND {2}='{3}' AND {4}='{5}'", DBVariables.UserName, EscapeFilterValue(username),
                    DBVariables.DomainName, EscapeFilterValue(domainname), DBVariables.Status, SSStatus.Done.ToString()));

                // The schema is copied only when the source has rows, so an empty source gives a
                // table with no columns.
                foreach (DataColumn column in availableTokenTable.Columns)
                {
                    notAvailableTokens.Columns.Add(column.ColumnName, column.DataType);
                }

                for (int i = 0; i < availableRows.Length; i++)
                {
                    DataRow row = availableRows[i];
                    notAvailableTokens.ImportRow(row);
                }
            }

            // Rows are imported into a fresh table, so changes to the result do not reach the
            // loaded source table.
            return notAvailableTokens;
        }

        /// <summary>
        /// Gets a token data by the provided token number.
        /// </summary>
        /// <param name="token">The token number.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetTokenObjectByToken(int token)
        {
            DataTable tokenTable, returnedTable;
            DataRow[] tokenRows;

            string message = string.Empty;
            returnedTable = new DataTable("SharedTokenRows");
            tokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);

            // When the source is empty, the returned table has neither rows nor columns.
            if (tokenTable.Rows.Count > 0)
            {
                // The token is an int and goes into the filter without quotes, so it is compared
                // as a number against the Token column.
                tokenRows = tokenTable.Select(string.Format("{0}={1}", DBVariables.Token, token));

                foreach (DataColumn column in tokenTable.Columns)
                {
                    returnedTable.Columns.Add(column.ColumnName, column.DataType);
                }
                foreach (DataRow dataRow in tokenRows)
                {
                    returnedTable.ImportRow(dataRow);
                }
            }
            return returnedTable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetDataByUser(string userName, string domain)
        {
            DataTable returnedTable, TokenTable;
            DataRow[] tokenRows;
            string message = string.Empty;
            returnedTable = new DataTable("TokenGrid");
            // The table is named TokenGrid and keeps every source column, unlike GetStaticData,
            // which removes some.
            TokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);

            if (TokenTable.Rows.Count > 0)
            {
                // Filters on user name and domain only, so rows of every status and action come
                // back.
                tokenRows = TokenTable.Select(string.Format("{0}='{1}' AND {2}='{3}'",
                    DBVariables.UserName, EscapeFilterValue(userName),
                    DBVariables.DomainName, EscapeFilterValue(domain)));

                foreach (DataColumn column in TokenTable.Columns)
                {
                    returnedTable.Columns.Add(column.ColumnName, column.DataType);
                }

                foreach (DataRow dataRow in tokenRows)
                {
                    returnedTable.ImportRow(dataRow);
                }
            }

            // An empty source leaves the table with no columns; adding a NoData column gives the
            // caller a table with at least one column to bind.
            if (returnedTable.Columns.Count == 0)
            {
                returnedTable.Columns.Add("NoData");
            }

            if (returnedTable.Columns.Count == 0)
            {
                string[] columns = { DBVariables.Token, DBVariables.UserName, DBVariables.DomainName, DBVariables.ComputerName,
                                         DBVariables.Time, DBVariables.Interface, DBVariables.Action, DBVariables.Status, DBVariables.Message,
                                         DBVariables.ApprovalTime, DBVariables.ApprovalInterface, DBVariables.ApprovalComp, DBVariables.ApprovalBy,
                                         DBVariables.Data};

                for (int i = 0; i < columns.Length; i++)
                {
                    returnedTable.Columns.Add(columns[i]);
                }
            }

            return returnedTable;
        }

        /// <summary>
        /// Checks if the provided user has requested a blocked action before.
        /// </summary>
        /// <param name="userName">The username of the WinUser.</param>
        /// <param name="domain">The domain name of the WinUser.</param>
        /// <param name="action">The action performed by the user.</param>
        /// <param name="remMin">The remaining minutes until which the user in banned.</param>
        /// <returns> True if the user is still blocked, False if not.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLockedUser(string userName, string domain, string action, out int remMin)
        {
            AccountManagement account;
            bool response;
            // The account settings for the domain decide whether blocking is enabled and how many
            // minutes a block lasts.
            account = AccountManagement.Load(domain);
            remMin = 0;
            response = false;

            // With blocking turned off, the method returns false and remMin stays 0 without
            // reading the audit table.
            if (account.ssVerificationObj.isUserBlock)
            {
                DataTable tokenTable;
                DataRow[] tokenRows;
                string message = string.Empty;
                tokenTable = DMUtil.GetDataFromFile(HomeAuditTableName, out message);
                if (tokenTable.Rows.Count > 0)
                {
                    // Selects LOCK audit rows for this user and action, newest first by Time, so
                    // row 0 is the most recent lock.
                    tokenRows = tokenTable.Select(string.Format("{0}={1} AND {2}='{3}' AND {4}='{5}'", DBVariables.AuditType, (int)AuditType.LOCK,
                            DBVariables.UserName, EscapeFilterValue(userName), DBVariables.Action, EscapeFilterValue(action)), DBVariables.Time + " DESC");
                    if (tokenRows.Count() > 0)
                    {
                        // The cast requires the Time column to hold DateTime values in the loaded
                        // table.
                        DateTime time = (DateTime)tokenRows[0][DBVariables.Time];
                        // Remaining time is the lock time plus the block length, minus now. For
                        // example, a lock at 10:00 with blocktime 30, checked at 10:12, gives 18
                        // minutes.
                        TimeSpan span = time.AddMinutes(account.ssVerificationObj.blocktime) - DateTime.Now;
                        // TimeSpan.Minutes is only the minutes part, from -59 to 59. An expired
                        // lock gives a negative value; at 10:40 in the example it is -10 while the
                        // result stays false.
                        remMin = span.Minutes;
                        // Only a positive total remaining time counts as still locked.
                        if (span.TotalMinutes > 0.0)
                        {
                            response = true;
                        }
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Checks if the user has pending requests in the token table.
        /// </summary>
        /// <param name="username">The username of the WinUser.</param>
        /// <param name="domain">The domain name of the WinUser.</param>
        /// <param name="action">The requested action.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasPendingRequest(string username, string domain, SSActions action)
        {
            DataTable tokenTable;
            DataRow[] tokenRows;

            string message = string.Empty;
            tokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);
            // An empty token table means there can be no open request.
            if (tokenTable.Rows.Count <= 0)
            {
                return false;
            }

            // Matches rows with Status OPEN for this user and action; the action enum is written
            // by its name, unquoted inside the literal.
            tokenRows = tokenTable.Select(string.Format("{0}='{1}' AND {2}='{3}' AND {4}='{5}'", DBVariables.Status, SSStatus.OPEN,
                DBVariables.UserName, EscapeFilterValue(username),
                DBVariables.Action, action));

            return tokenRows.Count() > 0;
        }

        /// <summary>
        /// Gets the user requests in the token table within the provided period.
        /// </summary>
        /// <param name="userName">The username of the WinUser.</param>
        /// <param name="startDate">The first day of the period.</param>
        /// <param name="endDate">The end of the period.</param>
        /// <param name="action">The requested action, or Initial for all actions.</param>
        /// <param name="domain">The domain name of the WinUser.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetUserRequests(string userName, DateTime startDate, DateTime endDate, SSActions action, string domain)
        {
            DataTable TokenTable, returnedTable;
            DataRow[] tokenRows;

            string message = string.Empty;
            returnedTable = new DataTable("TokenGrid");

            // Both branches load the same table and filter on the same date range, user and
            // domain; only this branch also filters on Action.
            if (action != SSActions.Initial)
            {
                TokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);

                if (TokenTable.Rows.Count > 0)
                {
                    // The schema is copied only when the source has rows, so an empty source gives
                    // a table with no columns.
                    foreach (DataColumn column in TokenTable.Columns)
                    {
                        returnedTable.Columns.Add(column.ColumnName, column.DataType);
                    }

                    // Moves the end to 23:59 on its own day so the range covers that day. For
                    // example, 5 March 14:20 becomes 5 March 23:59.
                    endDate = endDate.Date.AddHours(23.0).AddMinutes(59.0);
                    // Dates are written with the invariant culture and sit in quotes, so the
                    // filter text does not depend on the machine's regional date format.
                    tokenRows = TokenTable.Select(string.Format("{0}>='{1}' AND {0}<='{2}' AND {3}='{4}' AND {5}='{6}' AND {7}='{8}'",
                        DBVariables.Time, startDate.Date.ToString(CultureInfo.InvariantCulture), endDate.ToString(CultureInfo.InvariantCulture),
                        DBVariables.UserName, EscapeFilterValue(userName),
                        DBVariables.DomainName, EscapeFilterValue(domain),
                        DBVariables.Action, action));

                    for (int i = 0; i < tokenRows.Length; i++)
                    {
                        var tokenRow = tokenRows[i];
                        returnedTable.ImportRow(tokenRow);
                    }
                }
            }
            else
            {
                TokenTable = DMUtil.GetDataFromFile(SharedTokenTableName, out message);

                if (TokenTable.Rows.Count > 0)
                {
                    foreach (DataColumn column in TokenTable.Columns)
                    {
                        returnedTable.Columns.Add(column.ColumnName, column.DataType);
                    }

                    // Same end-of-day adjustment as the other branch; startDate is cut to midnight
                    // in the filter below.
                    DateTime date = endDate.Date;
                    endDate = date.AddHours(23.0).AddMinutes(59.0);

                    // No Action condition here, so requests of every action in the range are
                    // returned.
                    tokenRows = TokenTable.Select(string.Format("{0}>='{1}' AND {0}<='{2}' AND {3}='{4}' AND {5}='{6}'",
                        DBVariables.Time, startDate.Date.ToString(CultureInfo.InvariantCulture), endDate.ToString(CultureInfo.InvariantCulture),
                        DBVariables.UserName, EscapeFilterValue(userName),
                        DBVariables.DomainName, EscapeFilterValue(domain)));

                    for (int i = 0; i < tokenRows.Length; i++)
                    {
                        var tokenRow = tokenRows[i];
                        returnedTable.ImportRow(tokenRow);
                    }
                }
            }

            return returnedTable;
        }

        /// <summary>
        /// Gets the statistics rows of the last ten days for the provided domain.
        /// </summary>
        /// <param name="domainName">The domain name of the current machine.</param>
        /// <param name="action">The statistics heading that is requested.</param>
        /// <param name="message">The error message, if any.</param>
        /// <returns> A table holding the user name, computer name, domain name, action and time of the requests.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetStaticData(string domainName, string action, out string message)
        {
            DataTable returnedTable;
            string audit = string.Empty;
            returnedTable = new DataTable("ReturnedTable");
            message = string.Empty;
            try
            {
                DataRow[] rows;
                DateTime endTime;
                // The window runs from midnight ten days back to 23:59 today. For example, on the
                // 20th it covers the 10th 00:00 to the 20th 23:59, eleven calendar days.
                DateTime startTime = DateTime.Now.AddDays(-10.0).Date;
                endTime = DateTime.Now.Date;
                DataTable home = DMUtil.GetDataFromFile(HomeAuditTableName, out message);
                // This call overwrites message from the previous one, and message is reset again
                // before the rows are selected.
                DataTable requests = DMUtil.GetDataFromFile(HomeRequestTableName, out message);
                // Merge appends the request rows to the audit table and adds any request columns
                // the audit table lacks, so one Select covers both sources.
                home.Merge(requests);
                // The first two keys of HomeStatisticsHeadings select the Verification audit
                // condition; any other heading uses the SessionInjection condition.
                if (SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[0].Equals(action)
                    || SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[1].Equals(action))
                {
                    // The returned condition is appended directly after the closing quote of the
                    // time filter, so it has to be empty or begin with its own spacing and
                    // operator.
                    audit = F_AuditManagement.GetAuditCondition(Features.Verification, SSActions.Initial);
                }
                else
                {
                    audit = F_AuditManagement.GetAuditCondition(Features.SessionInjection, SSActions.Initial);
                }

                foreach (DataColumn column in home.Columns)
                {
                    returnedTable.Columns.Add(column.ColumnName, column.DataType);
                }

                rows = null;
                message = string.Empty;
                if (home.Rows.Count > 0)
                {
                    if (SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[0].Equals(action)
                    || SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[1].Equals(action))
                    {
                        // Verification headings count ChangePassword, UnlockUser, ResetPassword
                        // and EnrollSelfService rows for the domain within the window.
                        rows = home.Select(string.Format("{0}='{1}' AND ({2}='{3}' OR {2}='{4}' OR {2}='{5}' OR {2}='{6}') AND {7}>='{8}' AND {7}<='{9}'{10}", DBVariables.DomainName, EscapeFilterValue(domainName),
                        DBVariables.Action, SSActions.ChangePassword,
                        SSActions.UnlockUser,
                        SSActions.ResetPassword,
                        SSActions.EnrollSelfService,
                        DBVariables.Time, startTime.Date.ToString(CultureInfo.InvariantCulture), endTime.Date.AddHours(23.0).AddMinutes(59.0).ToString(CultureInfo.InvariantCulture), audit));
                    }
                    else
                    {
                        // Other headings count the same first three actions, with
                        // SynchronizePasswords in place of EnrollSelfService.
                        rows = home.Select(string.Format("{0}='{1}' AND ({2}='{3}' OR {2}='{4}' OR {2}='{5}' OR {2}='{6}') AND {7}>='{8}' AND {7}<='{9}'{10}", DBVariables.DomainName, EscapeFilterValue(domainName),
                        DBVariables.Action, SSActions.ChangePassword,
                        SSActions.UnlockUser,
                        SSActions.ResetPassword,
                        SSActions.SynchronizePasswords,
                        DBVariables.Time, startTime.Date.ToString(CultureInfo.InvariantCulture), endTime.Date.AddHours(23.0).AddMinutes(59.0).ToString(CultureInfo.InvariantCulture), audit));
                    }
                    foreach (DataRow row in rows)
                    {
                        returnedTable.ImportRow(row);
                    }
                }
                // The loop walks home.Columns while removing from returnedTable, so the collection
                // being enumerated is never changed. Only UserName, ComputerName, DomainName,
                // Action and Time are kept.
                foreach (DataColumn column in home.Columns)
                {
                    if (!column.ColumnName.Equals(DBVariables.UserName.ToString()) && !column.ColumnName.Equals(DBVariables.ComputerName.ToString())
                         && !column.ColumnName.Equals(DBVariables.DomainName.ToString()) && !column.ColumnName.Equals(DBVariables.Action.ToString())
                         && !column.ColumnName.Equals(DBVariables.Time.ToString())
                         && returnedTable.Columns.Contains(column.ColumnName))
                    {
                        returnedTable.Columns.Remove(column.ColumnName);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the caller gets the message and the table as built so far,
                // which may hold only columns or only part of the rows.
                message = ex.Message;
            }
            return returnedTable;
        }

        #endregion

        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes so the value cannot end the quoted literal in a Select
            // expression. For example, O'Neil becomes O''Neil. Null is returned unchanged, and
            // string.Format writes it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
