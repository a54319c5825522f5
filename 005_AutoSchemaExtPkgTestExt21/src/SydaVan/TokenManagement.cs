/*
 * Stores and reads self-service request tokens in a token table, choosing on each call between SQL
 * text built from templates and a path through F_TokenManagement when the database settings report
 * the "FILE" edition. A token row is created by CreateToken, which returns its identity as the
 * token number. UpdateToken then rewrites parts of that row. Rows are read back as DataTables or
 * mapped into TokenManagement instances by GetTokenObjectByToken and GetListTokenObjectByToken.
 * CloseOpenTokens and ResolveMacros build on that single-token lookup: the first closes and audits
 * a user's tokens, the second fills <<name>> placeholders in text. Settings are reloaded on every
 * call, the static methods share no state, and user-name and domain strings placed in query text
 * go through SqlValue first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using StorageUtil;
using SelfServiceComman;

namespace SydaVan
{
    /// <summary>
    /// An instance is a plain in-memory copy of one token row, and changing its properties writes
    /// nothing back. Changes must go through UpdateToken with the token number.
    /// </summary>
    public class TokenManagement
    {
        #region PROPERTIES

        string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        string _computerName;
        public string ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }
        DateTime _time;
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }
        ClientInterface _interface;
        public ClientInterface Interface
        {
            get { return _interface; }
            set { _interface = value; }
        }
        SSActions _action;
        public SSActions Action
        {
            get { return _action; }
            set { _action = value; }
        }
        SSStatus _status;
        public SSStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        ClientInterface _approvalInterface;
        public ClientInterface ApprovalInterface
        {
            get { return _approvalInterface; }
            set { _approvalInterface = value; }
        }
        DateTime _approvalTime;
        public DateTime ApprovalTime
        {
            get { return _approvalTime; }
            set { _approvalTime = value; }
        }
        string _approvalComputer;
        public string ApprovalComputer
        {
            get { return _approvalComputer; }
            set { _approvalComputer = value; }
        }
        string _approvalBy;
        public string ApprovalBy
        {
            get { return _approvalBy; }
            set { _approvalBy = value; }
        }
        string _data;
        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }
        string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// Token holds the identity assigned by the insert in CreateToken, and it is the key used
        /// by UpdateToken and by the lookups.
        /// </summary>
        int _token;
        public int Token
        {
            get { return _token; }
            set { _token = value; }
        }
        string _domainName;
        public string DomainName
        {
            get { return _domainName; }
            set { _domainName = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Doubles every apostrophe so that the apostrophes in a value stay part of the
        /// single-quoted SQL literal it is placed in. For example, O'Neil becomes O''Neil. Null is
        /// returned as null.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a map from column name to value, with the table name under the TableName key, and
        /// passes it to DbUtil.InsertAndReturnIdentity. The returned identity becomes the new token
        /// number. UNKNOWN enum values are stored as empty strings, and so are null computer,
        /// approval computer, approval-by and data. userName, message and domainName are stored as
        /// given.
        /// </summary>
        public static int CreateToken(string userName, string computerName, DateTime time, ClientInterface interfaceType,
            SSActions action, SSStatus status, ClientInterface approvalInterface, DateTime? approvalTime,
            string approvalComputer, string approvalBy, string data, string message,string domainName)
        {
                Dictionary<string, string> columns;
                columns = new Dictionary<string, string>();
                columns[DBVariables.TableName] = DBVariables.tokenData;
                columns[DBVariables.UserName] = userName;
                columns[DBVariables.Message] = message;
                columns[DBVariables.ComputerName] = computerName == null ? string.Empty : computerName;
                // Formatting with the invariant culture matches the invariant-culture
                // Convert.ToDateTime in the readers below, whatever the server's regional
                // settings.
                columns[DBVariables.Time] = time.ToString(CultureInfo.InvariantCulture);

                columns[DBVariables.Interface] = interfaceType == ClientInterface.UNKNOWN ? string.Empty
                    : interfaceType.ToString();
                columns[DBVariables.Action] = action == SSActions.UNKNOWN ? string.Empty : action.ToString();
                columns[DBVariables.Status] = status == SSStatus.UNKNOWN ? string.Empty : status.ToString();
                // When no approval time is given, the approval time column is left out of the
                // insert altogether.
                if (approvalTime != null)
                {
                    columns[DBVariables.ApprovalTime] = ((DateTime)approvalTime).ToString(CultureInfo.InvariantCulture);
                }
                columns[DBVariables.ApprovalInterface] = approvalInterface == ClientInterface.UNKNOWN ? string.Empty
                    : approvalInterface.ToString();
                columns[DBVariables.ApprovalComp] = approvalComputer == null ? string.Empty : approvalComputer;
                columns[DBVariables.ApprovalBy] = approvalBy == null ? string.Empty : approvalBy;
                columns[DBVariables.Data] = data == null ? string.Empty : data;
                columns[DBVariables.DomainName] = domainName;
                // The identity is converted through its string form, so it must be an integer that
                // fits in an int.
                return int.Parse(DbUtil.InsertAndReturnIdentity(SSCommonMethods.TableNames("TOKENDATA"), columns, out message).ToString());
        }

        /// <summary>
        /// Writes only the columns the caller actually supplies, keyed on the token column. An
        /// UNKNOWN status or interface, a null approval time, and a null or empty approval computer
        /// or data leave those columns unchanged. Message and approvalBy are written every time,
        /// even when empty. For example, the call in CloseOpenTokens writes only status CLOSED, an
        /// empty message and an empty approvalBy.
        /// </summary>
        public static bool UpdateToken(int token, SSStatus status, ClientInterface approvalInterface, string data, DateTime? approvalTime,
            string approvalComputer, string approvalBy, string message)
        {
                Dictionary<string, string> columns;
                columns = new Dictionary<string, string>();
                columns[DBVariables.TableName] = DBVariables.tokenData;
                columns[DBVariables.Message] = message;
                if (status != SSStatus.UNKNOWN)
                {
                    columns[DBVariables.Status] = status.ToString();
                }
                if (approvalTime != null)
                {
                    columns[DBVariables.ApprovalTime] = ((DateTime)approvalTime).ToString(CultureInfo.InvariantCulture);
                }
                if (approvalInterface != ClientInterface.UNKNOWN)
                    columns[DBVariables.ApprovalInterface] = approvalInterface.ToString();
                if (!string.IsNullOrEmpty(approvalComputer))
                    columns[DBVariables.ApprovalComp] = approvalComputer;
                columns[DBVariables.ApprovalBy] = approvalBy;
                if (!string.IsNullOrEmpty(data))
                    columns[DBVariables.Data] = data;
                return DbUtil.UpdateCommon(SSCommonMethods.TableNames("TOKENDATA"),
                    columns, DBVariables.Token, token.ToString(), out message);
        }

        /// <summary>
        /// Finds this user's and domain's token rows whose number appears in an audit row with
        /// status SUCCESS. For each one it reloads the token, sets its status to CLOSED and writes
        /// an audit entry of the given type. The return value is the token number of the last row
        /// handled, or 0 when nothing matches; it is not a count.
        /// </summary>
        public static int CloseOpenTokens(string username, string domainname, AuditType auditType)
        {
                int rowsAffected = 0;
                DataTable dt = null;
                    DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
                    if (dbMg.Edition != "FILE")
                    {
                        string query;
                        // The subquery takes tokens from the audit table (placeholder 7) filtered
                        // by user, domain and SUCCESS status. The inner join keeps only
                        // token-table rows with those numbers, so a token listed twice in the
                        // audit table yields duplicate rows and is closed twice.
                        query = string.Format("select {0}.* from {0} inner join "
                                      + " (select token from {7} where {1} = '{2}' and {3} = '{4}' and {5} = '{6}') as tbl2 "
                                      + " on tbl2.token = {0}.token",
                                      DBVariables.tokenData, DBVariables.UserName, SqlValue(username), DBVariables.DomainName, SqlValue(domainname),
                                      DBVariables.Status, SSStatus.SUCCESS.ToString(), DBVariables.auditData);
                        dt = DMUtil.GetDataTable(query);
                    }
                    else
                    {
                        dt = F_TokenManagement.CloseOpenTokens(username, domainname, auditType);
                    }

                if (dt.Rows.Count > 0)
                {
                    TokenManagement tokenObj;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The typed values for the audit entry are read before the update, so the
                        // logged status is the token's status from before it was closed.
                        tokenObj = TokenManagement.GetTokenObjectByToken(int.Parse(dr[DBVariables.Token].ToString()));
                        TokenManagement.UpdateToken(tokenObj.Token,
                            SSStatus.CLOSED, ClientInterface.UNKNOWN, string.Empty, null, string.Empty, string.Empty, string.Empty);
                        // The audit entry is stamped with the current time, not with the token's
                        // stored time.
                        AuditManagement.CreateLog(tokenObj.UserName, tokenObj.ComputerName,
                            DateTime.Now, tokenObj.Interface, auditType, tokenObj.Action, tokenObj.Status,
                            tokenObj.Message, tokenObj.Token, tokenObj.DomainName);

                        rowsAffected = int.Parse(dr[DBVariables.Token].ToString());
                    }
                }
                return rowsAffected;
        }

        /// <summary>
        /// Returns every token row, using the SELECTALL template with the token table name as its
        /// only argument.
        /// </summary>
        public static DataTable GetAllTokenData()
        {
            string query = string.Format(SSCommonMethods.TableNames("SELECTALL"),
                DBVariables.tokenData);
            return DMUtil.GetDataTable(query);
        }

        /// <summary>
        /// Fills the SELECTWHERE template with the table, the token column and the token number;
        /// the int is formatted straight into the text.
        /// </summary>
        public static DataTable GetDataByToken(int token)
        {
            string query = string.Format(SSCommonMethods.TableNames("SELECTWHERE"),
                DBVariables.tokenData, DBVariables.Token, token);
            return DMUtil.GetDataTable(query);
        }

        /// <summary>
        /// Builds exactly the same query as GetDataByToken.
        /// </summary>
        public static DataTable GetTokenDataByToken(int token)
        {
            string query = string.Format(SSCommonMethods.TableNames("SELECTWHERE"),
                DBVariables.tokenData, DBVariables.Token, token);
            return DMUtil.GetDataTable(query);
        }

        /// <summary>
        /// Maps the first row found for the token into a new instance and ignores any further rows;
        /// returns null when no row exists. The token, user, domain, computer, data and message
        /// columns must exist. A DBNull in these columns becomes an empty string through ToString,
        /// except Token, where the empty text makes int.Parse throw.
        /// </summary>
        public static TokenManagement GetTokenObjectByToken(int token)
        {
            TokenManagement tokenObj;
            DataTable tokenList;
            DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbMg.Edition == "FILE")
            {
                tokenList = F_TokenManagement.GetTokenObjectByToken(token);
            }
            else
            {
                string query = string.Format(SSCommonMethods.TableNames("SELECTWHERE"),
                    DBVariables.tokenData, DBVariables.Token, token);
                tokenList = DMUtil.GetDataTable(query);
            }
            if (tokenList.Rows.Count > 0)
            {
                tokenObj = new TokenManagement();
                tokenObj.Token = int.Parse(tokenList.Rows[0][DBVariables.Token].ToString());
                tokenObj.UserName = tokenList.Rows[0][DBVariables.UserName].ToString();
                tokenObj.DomainName = tokenList.Rows[0][DBVariables.DomainName].ToString();
                tokenObj.ComputerName = tokenList.Rows[0][DBVariables.ComputerName].ToString();
                tokenObj.Data = tokenList.Rows[0][DBVariables.Data].ToString();
                // The approval columns are read only when the table has them; without them,
                // ApprovalBy and ApprovalComputer stay null.
                if (tokenList.Columns.Contains(DBVariables.ApprovalBy))
                    tokenObj.ApprovalBy = tokenList.Rows[0][DBVariables.ApprovalBy].ToString();
                if (tokenList.Columns.Contains(DBVariables.ApprovalComp))
                    tokenObj.ApprovalComputer = tokenList.Rows[0][DBVariables.ApprovalComp].ToString();
                // Enum text is parsed by member name, matching the ToString form that CreateToken
                // and UpdateToken store. The later enum and time checks also skip empty text,
                // which is how UNKNOWN values are stored.
                if (tokenList.Columns.Contains(DBVariables.Interface)
                    && tokenList.Rows[0][DBVariables.Interface] != DBNull.Value)
                    tokenObj.Interface = (ClientInterface)Enum.Parse(typeof(ClientInterface), tokenList.Rows[0][DBVariables.Interface].ToString());
                if (tokenList.Columns.Contains(DBVariables.ApprovalInterface)
                    && tokenList.Rows[0][DBVariables.ApprovalInterface] != DBNull.Value
                    && tokenList.Rows[0][DBVariables.ApprovalInterface].ToString() != "")
                    tokenObj.ApprovalInterface = (ClientInterface)Enum.Parse(typeof(ClientInterface), tokenList.Rows[0][DBVariables.ApprovalInterface].ToString());
                // Times are parsed with the invariant culture to match how the writers format
                // them. When the column is missing, DBNull or empty, Time and ApprovalTime stay
                // DateTime.MinValue.
                if (tokenList.Columns.Contains(DBVariables.Time)
                    && tokenList.Rows[0][DBVariables.Time] != DBNull.Value
                    && tokenList.Rows[0][DBVariables.Time].ToString() != "")
                    tokenObj.Time = Convert.ToDateTime(tokenList.Rows[0][DBVariables.Time], CultureInfo.InvariantCulture);
                if (tokenList.Columns.Contains(DBVariables.ApprovalTime)
                    && tokenList.Rows[0][DBVariables.ApprovalTime] != DBNull.Value
                    && tokenList.Rows[0][DBVariables.ApprovalTime].ToString() != "")
                    tokenObj.ApprovalTime = Convert.ToDateTime(tokenList.Rows[0][DBVariables.ApprovalTime], CultureInfo.InvariantCulture);
                if (tokenList.Columns.Contains(DBVariables.Action)
                    && tokenList.Rows[0][DBVariables.Action] != DBNull.Value
                    && tokenList.Rows[0][DBVariables.Action].ToString() != "")
                    tokenObj.Action = (SSActions)Enum.Parse(typeof(SSActions), tokenList.Rows[0][DBVariables.Action].ToString());
                tokenObj.Message = tokenList.Rows[0][DBVariables.Message].ToString();
                if (tokenList.Columns.Contains(DBVariables.Status)
                    && tokenList.Rows[0][DBVariables.Status] != DBNull.Value
                    && tokenList.Rows[0][DBVariables.Status].ToString() != "")
                    tokenObj.Status = (SSStatus)Enum.Parse(typeof(SSStatus), tokenList.Rows[0][DBVariables.Status].ToString());

            }
            else
            {
                tokenObj = null;
            }
            return tokenObj;
        }

        /// <summary>
        /// Maps every row of an already fetched table into instances, in row order, and returns an
        /// empty list for an empty table. Unlike GetTokenObjectByToken, it requires every token
        /// column, the approval ones included. It skips an enum or time column only when the value
        /// is DBNull.
        /// </summary>
        public static List<TokenManagement> GetListTokenObjectByToken(DataTable dt)
        {
            List<TokenManagement> objList = new List<TokenManagement>();
            if (dt.Rows.Count > 0)
            {
                TokenManagement tokenObj;
                foreach (DataRow tokenList in dt.Rows)
                {
                    tokenObj = new TokenManagement();
                    tokenObj.Token = int.Parse(tokenList[DBVariables.Token].ToString());
                    tokenObj.UserName = tokenList[DBVariables.UserName].ToString();
                    tokenObj.DomainName = tokenList[DBVariables.DomainName].ToString();
                    tokenObj.ComputerName = tokenList[DBVariables.ComputerName].ToString();
                    tokenObj.Data = tokenList[DBVariables.Data].ToString();
                    tokenObj.ApprovalBy = tokenList[DBVariables.ApprovalBy].ToString();
                    tokenObj.ApprovalComputer = tokenList[DBVariables.ApprovalComp].ToString();
                    if (tokenList[DBVariables.Interface] != DBNull.Value)
                        tokenObj.Interface = (ClientInterface)Enum.Parse(typeof(ClientInterface), tokenList[DBVariables.Interface].ToString());
                    if (tokenList[DBVariables.ApprovalInterface] != DBNull.Value)
                        tokenObj.ApprovalInterface = (ClientInterface)Enum.Parse(typeof(ClientInterface), tokenList[DBVariables.ApprovalInterface].ToString());
                    if (tokenList[DBVariables.Time] != DBNull.Value)
                        tokenObj.Time = Convert.ToDateTime(tokenList[DBVariables.Time], CultureInfo.InvariantCulture);
                    if (tokenList[DBVariables.ApprovalTime] != DBNull.Value)
                        tokenObj.ApprovalTime = Convert.ToDateTime(tokenList[DBVariables.ApprovalTime], CultureInfo.InvariantCulture);
                    if (tokenList[DBVariables.Action] != DBNull.Value)
                        tokenObj.Action = (SSActions)Enum.Parse(typeof(SSActions), tokenList[DBVariables.Action].ToString());
                    tokenObj.Message = tokenList[DBVariables.Message].ToString();
                    if (tokenList[DBVariables.Status] != DBNull.Value)
                        tokenObj.Status = (SSStatus)Enum.Parse(typeof(SSStatus), tokenList[DBVariables.Status].ToString());
                    objList.Add(tokenObj);
                }
            }
            return objList;
        }

        /// <summary>
        /// On SQL editions, the TOKENSIGNLE template receives the table, the user column, the
        /// escaped user, the domain column and the escaped domain. On the FILE edition,
        /// F_TokenManagement performs the same lookup.
        /// </summary>
        public static DataTable GetDataByUser(string userName, string domain)
        {
            DataTable userTokens;
            DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbMg.Edition != "FILE")
            {
                string query = string.Format(SSCommonMethods.TableNames("TOKENSIGNLE"),
                    DBVariables.tokenData, DBVariables.UserName, SqlValue(userName), DBVariables.DomainName, SqlValue(domain));
                userTokens = DMUtil.GetDataTable(query);
            }
            else
            {
                userTokens = F_TokenManagement.GetDataByUser(userName, domain);
            }
            return userTokens;
        }
        /// <summary>
        /// The template receives only the table and the time column. The start and end dates are
        /// passed separately to DbUtil.GetDatabetweenDate rather than formatted into the text.
        /// </summary>
        public static DataTable GetDataByDuration(DateTime startDate, DateTime endDate)
        {
            string query = string.Format(SSCommonMethods.TableNames("SELECTBETWEEN"),
                DBVariables.tokenData, DBVariables.Time);
            return DbUtil.GetDatabetweenDate(query, startDate, endDate);
        }

        /// <summary>
        /// OPEN and PENDING are formatted into the template by enum name, which is the same text
        /// UpdateToken stores in the status column.
        /// </summary>
        public static DataTable GetPendingRequests(DateTime startDate, DateTime endDate)
        {
            string query = string.Format(SSCommonMethods.TableNames("GETPENDINGREQUESTS"),
                DBVariables.tokenData, DBVariables.Time, DBVariables.Status,
                SSStatus.OPEN, SSStatus.PENDING);
            return DbUtil.GetDatabetweenDate(query, startDate, endDate);
        }

        /// <summary>
        /// The escaped user and domain go into the template, and the date range is passed
        /// separately, as in GetDataByDuration.
        /// </summary>
        public static DataTable GetUserDataByDuration(string userName, string domain, DateTime startDate, DateTime endDate)
        {
            string query = string.Format(SSCommonMethods.TableNames("SELECTBETWEENUSER"),
                DBVariables.tokenData, DBVariables.Time, DBVariables.UserName,
                SqlValue(userName), DBVariables.DomainName, SqlValue(domain));
            return DbUtil.GetDatabetweenDate(query, startDate, endDate);
        }

        /// <summary>
        /// AuditType.LOCK is formatted by its name here and placed into the template alongside the
        /// token table's action column.
        /// </summary>
        public static DataTable GetLockedUsers()
        {
            string query = string.Format(SSCommonMethods.TableNames("GETLOCKEDUSERS"), DBVariables.tokenData, DBVariables.Action, AuditType.LOCK);
            return DMUtil.GetDataTable(query);
        }

        /// <summary>
        /// On SQL editions, a user counts as locked only when the domain's account settings enable
        /// blocking and the newest LOCK audit entry for this user and action is less than blocktime
        /// minutes old; remMin is then set from the remaining time. With blocking off, or with no
        /// such entry, the result is false and remMin is 0. On the FILE edition, both outputs come
        /// from F_TokenManagement.
        /// </summary>
        public static bool IsLockedUser(string userName, string domain, string action, out int remMin)
        {
            string query;
            bool isUserLocked = false;
            DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbMg.Edition != "FILE")
            {
                AccountManagement acMg = AccountManagement.Load(domain);

                remMin = 0;
                isUserLocked = false;
                if (acMg.ssVerificationObj.isUserBlock)
                {
                    // The audit type is formatted here as its integer value, whereas
                    // GetLockedUsers formats LOCK by name against the token table.
                    query = string.Format(SSCommonMethods.TableNames("GETLOCKEDUSERQUERY"), DBVariables.auditData, DBVariables.AuditType,
                            (int)AuditType.LOCK, DBVariables.UserName, SqlValue(userName), DBVariables.Action, SqlValue(action));
                    DataTable dt = DMUtil.GetDataTable(query);

                    if (dt.Rows.Count > 0)
                    {
                        // Sorting by time, descending, puts the most recent lock first. The Time
                        // column must hold DateTime values for the cast below to succeed.
                        DataRow[] dr = dt.Select(string.Empty, string.Format("{0} DESC", DBVariables.Time));

                        DateTime timeLock = (DateTime)(dr[0][DBVariables.Time]);
                        TimeSpan timeElapsed = timeLock.AddMinutes(acMg.ssVerificationObj.blocktime) - DateTime.Now;
                        // Minutes is only the minutes component of the remaining span, not its
                        // total. Example: lock at 10:00, blocktime 90, now 10:15 leaves 1:15, so
                        // remMin is 15 while TotalMinutes of 75 marks the user locked. With
                        // blocktime 30 and now 10:40, the span is -10 minutes, remMin is -10 and
                        // the user is not locked.
                        remMin = timeElapsed.Minutes;
                        if (timeElapsed.TotalMinutes > 0)
                        {
                            isUserLocked = true;
                        }
                    }
                }
            }
            else
            {
                return F_TokenManagement.IsLockedUser(userName, domain, action, out remMin);
            }

            return isUserLocked;
        }

        /// <summary>
        /// Returns true when the QUERYFOREXPIREDREQUEST template returns any row. The template is
        /// filled with the OPEN status, the escaped user name and the action's enum name.
        /// </summary>
        public static bool HasPendingRequest(string username, string domain, SSActions action)
        {
            string query;
            bool hasRequest;
            DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbMg.Edition != "FILE")
            {
                query = string.Format(SSCommonMethods.TableNames("QUERYFOREXPIREDREQUEST"),
                    DBVariables.tokenData, DBVariables.Status, SSStatus.OPEN,
                    DBVariables.UserName, SqlValue(username), DBVariables.Action, action);
                DataTable dt = DMUtil.GetDataTable(query);
                if (dt.Rows.Count > 0)
                {
                    hasRequest = true;
                }
                else
                {
                    hasRequest = false;
                }
            }
            else
            {
                return F_TokenManagement.HasPendingRequest(username, domain, action);
            }
            return hasRequest;
        }

        public static DataTable GetUserRequests(string userName, DateTime startDate, DateTime endDate, SSActions action, string domain)
        {
            string query = string.Empty;
            DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dbMg.Edition != "FILE")
            {
                // An UNKNOWN action selects the GETUSERLOCKEDREQUESTS template instead of
                // GETUSERREQUESTS. Both templates get the same arguments, the action name
                // included, and the date range is applied through DbUtil.GetDatabetweenDate.
                if (SSActions.UNKNOWN == action)
                {
                    query = string.Format(SSCommonMethods.TableNames("GETUSERLOCKEDREQUESTS"),
                        DBVariables.tokenData, DBVariables.Time, DBVariables.UserName,
                        SqlValue(userName), DBVariables.DomainName, SqlValue(domain), DBVariables.Action, action);
                }
                else
                {
                    query = string.Format(SSCommonMethods.TableNames("GETUSERREQUESTS"),
                        DBVariables.tokenData, DBVariables.Time, DBVariables.UserName,
                        SqlValue(userName), DBVariables.DomainName, SqlValue(domain), DBVariables.Action, action);
                }

                return DbUtil.GetDatabetweenDate(query, startDate, endDate);
            }
            else
            {
                return F_TokenManagement.GetUserRequests(userName, startDate, endDate, action, domain);
            }

        }

        /// <summary>
        /// Replaces each &lt;&lt;name&gt;&gt; placeholder in macroVal with a value. The value is
        /// the token row's computer name, the current short date or time, the token's verification
        /// code, the given password, or otherwise the user's directory attribute of that name. The
        /// verification code and the token row are fetched before any placeholder is checked. Text
        /// lacking either marker, or with unequal numbers of them, is returned unchanged.
        /// </summary>
        public static string ResolveMacros(string macroVal, string password, int token, string username, string domainName, out string message)
        {
            string verCode, pattern, resolvedValue;
            TokenManagement tokenObj;
            List<int> startIndexes, endIndexes;
            MatchCollection matches;
            string outputStr;
            message = string.Empty;
            verCode = VerificationManagement.GetVerificationCode(token);
            tokenObj = GetTokenObjectByToken(token);
            outputStr = macroVal;
            if (macroVal.Contains("<<") && macroVal.Contains(">>"))
            {
                #region Questions Resolving
                pattern = "<<";
                startIndexes = new List<int>();
                // Records the index of every "<<"; the loop below does the same for ">>". The i-th
                // start is then paired with the i-th end, so placeholders must not nest or
                // interleave.
                matches = Regex.Matches(macroVal, pattern);
                foreach (Match m in matches)
                {
                    startIndexes.Add(m.Index);
                }
                pattern = ">>";
                #endregion

                endIndexes = new List<int>();
                matches = Regex.Matches(macroVal, pattern);
                foreach (Match m in matches)
                {
                    endIndexes.Add(m.Index);
                }

                if (startIndexes.Count > 0 && startIndexes.Count == endIndexes.Count)
                {
                    int i = 0;
                    string macroCmd, macroName;
                    foreach (int startIndex in startIndexes)
                    {
                        // Example: in "Code <<_verificationCode>>" the start is 5 and the end is
                        // 24. The length is 24 + 2 - 5 = 21, so macroCmd is the whole placeholder,
                        // markers included.
                        macroCmd = macroVal.Substring(startIndex, endIndexes[i] + 2 - startIndex);
                        // Trimming removes every leading '<' and every trailing '>' to leave the
                        // bare name used by the switch.
                        macroName = macroCmd.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });
                        switch (macroName)
                        {
                            case "_computerName":
                                // The token row is used only here, and a missing computer name
                                // becomes an empty string.
                                resolvedValue = tokenObj.ComputerName ?? string.Empty;
                                break;
                            case "_SSP_DATE":
                                resolvedValue = DateTime.Now.ToShortDateString();
                                break;
                            case "_SSP_TIME":
                                resolvedValue = DateTime.Now.ToShortTimeString();
                                break;
                            case "_verificationCode":
                                resolvedValue = verCode;
                                break;
                            case "_password":
                                resolvedValue = password;
                                break;
                            default:
                                // Any name not matched above is looked up as a directory attribute
                                // for the user and domain. message ends up holding the outcome of
                                // the last such lookup.
                                resolvedValue = ADLibrary.ADCommonMethods.GetAttributeValue(username, domainName, macroName, out message).ToString();
                                break;
                        }
                        // Replace runs on the accumulated output, so the first pass substitutes
                        // every copy of a repeated placeholder, and later copies of it find
                        // nothing left to replace.
                        outputStr = outputStr.Replace(macroCmd, resolvedValue);
                        i++;
                    }
                }
            }
            return outputStr;
        }
        /// <summary>
        /// This Method is get the Static data for the HomePage
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="action"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static DataTable GetStaticData(string domainName,string action, out string message)
        {

            DBManagement dbMg = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            DateTime fromDate;
            string joinQuery=string.Empty;
            DateTime toDate=DateTime.Now;
            string selectCond;
            string query=string.Empty;
            DataTable tokenList = new DataTable();
            // The statistics window is the ten days ending now; it is passed to
            // DbUtil.GetDatabetweenDate at the end.
            fromDate = DateTime.Now.AddDays(-10);
            message = string.Empty;

            if (dbMg.Edition == "FILE")
            {
                return F_TokenManagement.GetStaticData(domainName, action, out message);
            }

            // An action equal to either of the first two HomeStatisticsHeadings keys selects the
            // account-feature audit condition; any other action selects the password-feature one.
            // This check runs before the try, so exceptions raised here reach the caller.
            if (SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[0].Equals(action) || SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[1].Equals(action))
            {
                selectCond = F_AuditManagement.GetAuditCondition(Features.ACCOUNT, SSActions.UNKNOWN);
            }
            else
            {
                selectCond = F_AuditManagement.GetAuditCondition(Features.PASSWORD, SSActions.UNKNOWN);
            }
            try
            {
                message = string.Empty;

                // In the account branch, the join fragment lists AUTHENTICATE, UNSETUP and UPDATE.
                // It is embedded as the last argument of WITHACTIONSSAUDIT, which also receives
                // the token table and PASSWORDCHANGE.
                joinQuery = string.Format(SSCommonMethods.TableNames("WITHAUTHONLY"),
                    DBVariables.Action, SSActions.AUTHENTICATE, SSActions.UNSETUP, SSActions.UPDATE);
                if (SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[0].Equals(action) || SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[1].Equals(action))
                {
                    query = string.Format(SSCommonMethods.TableNames("WITHACTIONSSAUDIT"),
                     DBVariables.UserName, DBVariables.ComputerName, DBVariables.DomainName, DBVariables.Action, DBVariables.Time, DBVariables.auditData, SqlValue(domainName), selectCond, DBVariables.tokenData, SSActions.PASSWORDCHANGE, joinQuery);
                }
                else
                {
                    // The password branch replaces the fragment with WITHAUTHONLYSSAUDIT, which
                    // adds SETUP. It then uses the WITHAUTHONLY1 template, which does not receive
                    // the token table.
                    joinQuery = string.Format(SSCommonMethods.TableNames("WITHAUTHONLYSSAUDIT"),
                        DBVariables.Action, SSActions.AUTHENTICATE, SSActions.UNSETUP, SSActions.UPDATE, SSActions.SETUP);
                    query = string.Format(SSCommonMethods.TableNames("WITHAUTHONLY1"),
                            DBVariables.UserName, DBVariables.ComputerName, DBVariables.DomainName, DBVariables.Action, DBVariables.Time, DBVariables.auditData, SqlValue(domainName), selectCond, joinQuery);
                }
                tokenList = DbUtil.GetDatabetweenDate(query, fromDate, toDate);
            }
            catch (Exception ex)
            {
                // Any failure while building or running the query is reported through message, and
                // an empty table named NoRecord is returned in place of an exception.
                message = ex.Message;
                return new DataTable("NoRecord");
            }
            return tokenList;

        }
        #endregion
    }
}
