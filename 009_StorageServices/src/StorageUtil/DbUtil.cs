/*
 * Provides static data access for the storage service, sending each insert or update either to
 * file-system storage through DMUtil or to SQL Server. The choice depends on the Edition of a
 * lazily loaded DBManagement settings object. SQL work goes through one cached connection:
 * GetDBConnection reuses it while it is open. Otherwise it makes sure the matching Windows SQL
 * service is running and then opens a new connection against the configured catalog. Each method
 * that runs SQL through GetDBConnection holds sqlLock for the whole command, so calls from
 * different threads run one at a time. Server-level work, such as creating or dropping a database,
 * uses GetServerConnection, which opens a connection with no catalog and stores it in the same
 * private field.
 */
using SelfServiceComman;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using GeneralLib;
using GeneralLib.Install;

namespace StorageUtil
{
    public class DbUtil
    {
        #region Fields

        /// <summary>
        /// Cached connection returned by GetDBConnection and also overwritten by
        /// GetServerConnection. It starts as a closed connection with no connection string, so the
        /// first GetDBConnection call opens a fresh one.
        /// </summary>
        private static SqlConnection connection;
        /// <summary>
        /// Settings cache behind DatabaseInstance. It is null until the first read, or after the
        /// setter stores null.
        /// </summary>
        private static DBManagement databaseInstance;
        /// <summary>
        /// Set to the result of GetDBConnection inside each locked method, so it refers to the same
        /// object as the private cached connection.
        /// </summary>
        public static SqlConnection sqlConnection;
        /// <summary>
        /// Serializes all SQL that runs through GetDBConnection, because those methods share one
        /// SqlConnection object and SqlConnection is not safe for concurrent use.
        /// </summary>
        public static readonly object sqlLock;

        #endregion Fields

        #region Constructors

        static DbUtil()
        {
            databaseInstance = null;
            sqlConnection = new SqlConnection();
            connection = new SqlConnection();
            sqlLock = new object();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Database
        /// </summary>
        public static DBManagement DatabaseInstance
        {
            get
            {
                // Loaded on first read. The settings text returned by LoadSettings is handed to
                // DBManagement.GetInstanceFromXmlString.
                if (databaseInstance == null)
                {
                    string xmlPath = SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName);
                    if (false == string.IsNullOrEmpty(xmlPath))
                    {
                        databaseInstance = DBManagement.GetInstanceFromXmlString(xmlPath);
                    }
                    else
                    {
                        // With no settings text, a default instance with Edition "FILE" is used.
                        // Inserts and updates then go to the file system, and GetDBConnection
                        // opens nothing.
                        databaseInstance = new DBManagement();
                        databaseInstance.Edition = "FILE";
                    }
                }
                return databaseInstance;
            }
            set
            {
                // Replacing the instance does not touch an open cached connection. GetDBConnection
                // keeps returning that connection until it is closed, so new SqlInstance or
                // DatabaseName values take effect only after that.
                databaseInstance = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates sql database of the find Name
        /// </summary>
        /// <param name="dbName">Database Name</param>
        /// <param name="message">Message</param>
        /// <returns>True, if sql Database created successfully; otherwise returns false</returns>
        public static bool CreateSqlDatabase(string dbName, out string message)
        {
            bool flagResult = false;
            // GetServerConnection also stores this connection in the shared field, so disposing it
            // here leaves that field closed, and the next GetDBConnection call opens a new one.
            using (SqlConnection connection = GetServerConnection())
            {
                try
                {
                    using (SqlCommand cmd = connection.CreateCommand())
                    {
                        // QuoteName wraps the name in brackets, so a name such as a]b becomes
                        // [a]]b]. A null name leaves the statement without a name, which the
                        // server rejects with a SqlException.
                        cmd.CommandText = string.Format("CREATE DATABASE {0}", QuoteName(dbName));
                        cmd.ExecuteNonQuery();
                        flagResult = true;
                        message = "Database created Successfully";
                    }
                }
                catch (SqlException ex)
                {
                    // Only SqlException is caught. Any other exception type propagates to the
                    // caller, such as the one raised by running a command on a connection that
                    // failed to open.
                    flagResult = false;
                    message = ex.Message;
                }
            }

            return flagResult;
        }

        /// <summary>
        /// Reports the creation of the sql Compact database file.
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="message">Message</param>
        /// <returns>True, if sql Compact database created successfully; otherwise returns false.</returns>
        public static bool CreateSqlCompactDatabase(string filePath, out string message)
        {
            // Returns true with a fixed success message; no file or database is created or checked
            // here.
            bool flag = true;
            try
            {
                message = "Database file created successfully.";
            }
            catch (SqlException exp)
            {
                message = exp.Message;
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Deletes the database.
        /// </summary>
        public static void DeleteDataBase()
        {
            // Every failure is swallowed, including an unopened connection, so callers get no
            // signal of whether the database was dropped.
            using (SqlConnection connection = GetServerConnection())
            {
                try
                {
                    string dropDb = @"DROP DATABASE " + QuoteName(DatabaseInstance.DatabaseName) + @";";

                    SqlCommand sqlCommand = new SqlCommand(dropDb, connection);
                    sqlCommand.ExecuteNonQuery();

                    dropDb = @"DROP DATABASE " + QuoteName(DatabaseInstance.DatabaseName) + @";";

                    // Switches this session to master and repeats the same DROP, since SQL Server
                    // refuses to drop the database a session is using. Both statements share one
                    // try block, so this one runs only after the first succeeds.
                    connection.ChangeDatabase("master");
                    sqlCommand = new SqlCommand(dropDb, connection);
                    sqlCommand.ExecuteNonQuery();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Gets the server connection.
        /// </summary>
        /// <returns>SqlConnection object</returns>
        public static SqlConnection GetServerConnection()
        {
            try
            {
                #region Remote Management

                // Strips a SQLEXPRESS instance suffix (matched case-insensitively) and writes the
                // result back into the settings. For example, HOST\SQLEXPRESS becomes HOST for
                // this and every later connection, including GetDBConnection's. Other instance
                // names are kept.
                string[] serverInfo = DatabaseInstance.SqlInstance.Split(@"\".ToCharArray());
                if (serverInfo.Length > 1 &&
                    true == serverInfo[1].Equals("sqlexpress", StringComparison.InvariantCultureIgnoreCase))
                {
                    DatabaseInstance.SqlInstance = serverInfo[0];
                }

                #endregion Remote Management

                // Assigned to the shared field before Open. If Open fails, the exception is
                // swallowed and the unopened connection is still returned.
                connection = new SqlConnection(@"Data Source = " + DatabaseInstance.SqlInstance + @"; Integrated Security=True;");
                connection.Open();
            }
            catch
            {
            }
            return connection;
        }

        /// <summary>
        /// Gets the database connection.
        /// </summary>
        /// <returns>SqlConnection connection</returns>
        public static SqlConnection GetDBConnection()
        {
            try
            {
                // The getter already loads settings lazily, so this branch runs only when the
                // getter yields null.
                if (DatabaseInstance == null)
                {
                    string xmlPath = SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName);
                    DatabaseInstance = DBManagement.GetInstanceFromXmlString(xmlPath);
                }

                // Exact, case-sensitive match. For "FILE", the cached connection is returned as it
                // is, without being opened.
                if (DatabaseInstance.Edition != "FILE")
                {
                    // An open cached connection is reused. Only a null or Closed one is rebuilt,
                    // so a Broken connection is returned unchanged.
                    if (connection == null || connection.State == ConnectionState.Closed)
                    {
                        string service = string.Empty;
                        // Case-insensitive match: Edition "SQLCE" checks the SQL Express service,
                        // and any other non-FILE edition checks the full SQL Server service.
                        if (string.Equals(DatabaseInstance.Edition, "SQLCE", StringComparison.InvariantCultureIgnoreCase))
                        {
                            service = SSCommanVariables.WindowsSQLExpressServiceName;
                        }
                        else
                        {
                            service = SSCommanVariables.WindowsSQLServiceName;
                        }

                        ServiceState state = WinServiceInstallUtil.GetServiceStatus(service);
                        if (state == ServiceState.Stopped)
                        {
                            // A stopped service is started, and the one-second wait gives it time
                            // to reach StartPending or Running before its status is read again.
                            WinServiceInstallUtil.StartService(service);
                            System.Threading.Thread.Sleep(1000);
                        }

                        state = WinServiceInstallUtil.GetServiceStatus(service);
                        // Opens only in these two states; otherwise the old closed connection is
                        // returned. An open attempt while the service is still StartPending can
                        // fail, and that failure is swallowed.
                        if (state == ServiceState.StartPending || state == ServiceState.Running)
                        {
                            connection = new SqlConnection(@"Data Source = " + DatabaseInstance.SqlInstance + @";Initial Catalog=" + DatabaseInstance.DatabaseName + @"; Integrated Security=True;");
                            connection.Open();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // The result may be closed. Calling methods then fail on ExecuteNonQuery or
            // ExecuteReader and either catch that failure or let it propagate.
            return connection;
        }

        /// <summary>
        /// Determines whether SQL database file exist or not
        /// </summary>
        /// <param name="dbFilePath">SQL database file path</param>
        /// <returns>True, if SQL database file exist; otherwise returns false.</returns>
        public static bool CheckSqlCeDataBaseExist(string dbFilePath)
        {
            bool flagResult = false;

            // Only tests that a file exists at the path; it does not open or validate it.
            if (File.Exists(dbFilePath))
            {
                flagResult = true;
            }

            return flagResult;
        }

        /// <summary>
        /// Executes the custom query.
        /// </summary>
        /// <param name="query">SQL Query</param>
        /// <returns>True, if the query executed successfully; otherwise returns false.</returns>
        public static bool ExecuteCustomQuery(string query)
        {
            bool flag = false;

            try
            {
                // The lock covers both fetching the shared connection and running the command, so
                // no other DbUtil call uses that connection mid-statement.
                lock (sqlLock)
                {
                    sqlConnection = GetDBConnection();
                    SqlCommand command = new SqlCommand(query, sqlConnection);
                    command.ExecuteNonQuery();
                    flag = true;
                }
            }
            catch (Exception)
            {
                // Any failure, including a closed connection, yields false and the exception is
                // discarded.
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Inserts the common - Insert values into DB count table
        /// </summary>
        public static bool InsertCommon(string fileName, Dictionary<string, string> tableData, out string message)
        {
            bool flag = false;

            try
            {
                message = string.Empty;
                // Edition is checked outside the lock. FILE storage goes through DMUtil and never
                // touches SQL.
                if (DatabaseInstance.Edition == "FILE")
                {
                    if (true == DMUtil.InsertFileSystem(fileName, tableData, out message))
                    {
                        // On success, DMUtil's message is replaced; on failure it is passed back
                        // unchanged.
                        message = @"Saved";
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                lock (sqlLock)
                {
                    sqlConnection = GetDBConnection();
                    // The statement text is built by DMUtil.GetDBInsertQuery from the column/value
                    // dictionary.
                    SqlCommand command = new SqlCommand(DMUtil.GetDBInsertQuery(tableData), sqlConnection);
                    command.ExecuteNonQuery();
                }

                message = "Insert Count Success";
                flag = true;
            }
            catch (Exception exceptionObj)
            {
                // Failures inside DMUtil or SQL come back as false with the exception message.
                message = exceptionObj.Message;
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Inserts and returns Identity
        /// </summary>
        /// <remarks>This is applicable only for node insert, device insert
        /// in other tables the first key is not Identity</remarks>
        /// <param name="message"></param>
        /// <param name="fileName">target file name</param>
        /// <param name="tableData">dictionary list</param>
        /// <returns>The new identity if success; otherwise -1.</returns>
        public static object InsertAndReturnIdentity(string fileName, Dictionary<string, string> tableData, out string message)
        {
            object identity = -1;

            try
            {
                message = string.Empty;
                if (DatabaseInstance.Edition == "FILE")
                {
                    // In FILE mode the identity is a new token from F_TokenManagement. It is
                    // written into the caller's dictionary, which therefore changes during the
                    // call.
                    int token = F_TokenManagement.GetNewToken();
                    tableData[DBVariables.Token] = token.ToString();
                    // Adds ApprovalTime as an empty value when the caller did not supply it.
                    if (false == tableData.ContainsKey(DBVariables.ApprovalTime))
                    {
                        tableData[DBVariables.ApprovalTime] = string.Empty;
                    }

                    if (true == DMUtil.InsertFileSystem(fileName, tableData, out message))
                    {
                        // Returned as a boxed int.
                        return token;
                    }
                    else
                    {
                        return -1;
                    }
                }

                lock (sqlLock)
                {
                    sqlConnection = GetDBConnection();
                    SqlCommand command = new SqlCommand(DMUtil.GetDBInsertQuery(tableData), sqlConnection);

                    command.ExecuteNonQuery();

                    // Reuses the same command and connection for SELECT @@IDENTITY, which reports
                    // the last identity value created in that session. Holding the lock keeps
                    // other DbUtil statements from running between the insert and this query.
                    // @@IDENTITY is numeric in SQL Server, so callers can receive -1, 0, an int
                    // token in FILE mode, or a decimal here.
                    command.CommandText = @"SELECT @@IDENTITY";
                    identity = command.ExecuteScalar() ?? 0;
                }
                message = "Insert Count Success";
            }
            catch (Exception exceptionObj)
            {
                message = exceptionObj.Message;
                // Any failure, in either mode, returns -1 with the exception message.
                identity = -1;
            }
            return identity;
        }

        /// <summary>
        /// Updates the common.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="tableData">The dictionary</param>
        /// <param name="columnname">The column name</param>
        /// <param name="specifiedValue">The specified value</param>
        /// <param name="message">Message</param>
        /// <param name="columnname2">A second column the rows must match, if any</param>
        /// <param name="specifiedValue2">Its value</param>
        /// <returns>True, if data updated successfully; otherwise returns false.</returns>
        public static bool UpdateCommon(string fileName, Dictionary<string, string> tableData, string columnname, string specifiedValue, out string message, string columnname2 = null, string specifiedValue2 = null)
        {
            message = string.Empty;
            bool flag = false;

            try
            {
                // Both modes hand the same one or two column/value pairs to DMUtil. FILE mode
                // passes them to UpdateFileSystem; SQL mode passes them to GetDBUpdateQuery, which
                // builds the statement.
                if (DatabaseInstance.Edition == "FILE")
                {
                    if (true == DMUtil.UpdateFileSystem(fileName, tableData, columnname, specifiedValue, out message, columnname2, specifiedValue2))
                    {
                        // The success message differs by mode: "Updated" for FILE, "Update Count
                        // Success" for SQL.
                        message = "Updated";
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                lock (sqlLock)
                {
                    sqlConnection = GetDBConnection();
                    SqlCommand command = new SqlCommand(DMUtil.GetDBUpdateQuery(tableData, columnname, specifiedValue, columnname2, specifiedValue2), sqlConnection);

                    command.ExecuteNonQuery();
                }
                message = "Update Count Success";
                flag = true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Gets the database data between date.
        /// </summary>
        /// <param name="query">Sql query</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns> Return the datatable </returns>
        public static DataTable GetDatabetweenDate(string query, DateTime startDate, DateTime endDate)
        {
            // Moves each bound to a fixed time of day, whatever time was passed in. The start
            // becomes 00:01 on its day and the end becomes 23:59 on its day; a start of 15:30 on
            // day D becomes D at 00:01.
            startDate = startDate.Date.AddMinutes(1);
            endDate = endDate.Date.AddHours(23).AddMinutes(59);

            DataTable dataTable = new DataTable("Local");
            // The query must declare @startDate and @endDate. There is no try block, so SQL errors
            // or an unopened connection throw to the caller; the lock is still released.
            lock (sqlLock)
            {
                sqlConnection = GetDBConnection();

                SqlCommand cmd = new SqlCommand(query, sqlConnection);
                SqlParameter param = new SqlParameter("@startDate", startDate);
                cmd.Parameters.Add(param);

                param = new SqlParameter("@endDate", endDate);
                cmd.Parameters.Add(param);

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // DataTable.Load reads all rows before the reader is disposed, so the table
                    // stays usable after the lock is released.
                    dataTable.Load(reader);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Gets the data by date.
        /// </summary>
        /// <param name="query">The query</param>
        /// <param name="startDate">The start date</param>
        /// <returns>The data on start date</returns>
        public static DataTable GetDataByDate(string query, DateTime startDate)
        {
            DataTable dataTable = new DataTable("Local");

            // Passes startDate unchanged, time included, and the query must use @startDate. Errors
            // propagate as in GetDatabetweenDate.
            lock (sqlLock)
            {
                sqlConnection = GetDBConnection();
                SqlCommand cmd = new SqlCommand(query, sqlConnection);
                SqlParameter param = new SqlParameter("@startDate", startDate);
                cmd.Parameters.Add(param);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    dataTable.Load(reader);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Deletes the rows.
        /// </summary>
        /// <param name="query">SQL query.</param>
        /// <returns>True, if rows deleted successfully; otherwise returns false.</returns>
        public static bool DeleteRows(string query)
        {
            bool flag = false;
            try
            {
                lock (sqlLock)
                {
                    // The query runs as given and no row count is checked, so true means only that
                    // no exception occurred.
                    sqlConnection = GetDBConnection();
                    SqlCommand command = new SqlCommand(query, sqlConnection);
                    command.ExecuteNonQuery();
                    flag = true;
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Checks the database connection.
        /// </summary>
        /// <param name="dbCon">The DB connection</param>
        /// <param name="connstr">The connstr</param>
        /// <returns>True, if database connection success; otherwise returns false.</returns>
        private static bool CheckConnection(object dbCon, object connstr)
        {
            string strQuery;
            bool result = false;
            try
            {
                // The incoming dbCon value is not used; it is replaced by a new connection to the
                // default instance on LOCALHOST.
                dbCon = new SqlConnection(@"Data Source = LOCALHOST; Integrated Security=True;");
                strQuery = @"SELECT count(*) FROM master.dbo.sysdatabases where name=@name";
                using (SqlCommand command = new SqlCommand(strQuery, (SqlConnection)dbCon))
                {
                    // connstr is converted to text and compared, as a parameter, with the database
                    // names in master.dbo.sysdatabases.
                    command.Parameters.AddWithValue("@name", Convert.ToString(connstr));

                    ((SqlConnection)dbCon).Open();
                    int count = (int)command.ExecuteScalar();

                    // True when at least one database by that name exists. Any failure to connect
                    // or query yields false.
                    if (true == count > 0)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Quotes a database name for use in a SQL statement.
        /// </summary>
        /// <param name="name">Database name</param>
        /// <returns>The quoted name, or null if the name is null.</returns>
        private static string QuoteName(string name)
        {
            // Null passes through, so the caller's string building produces a statement without a
            // name instead of throwing here.
            if (name == null)
            {
                return null;
            }

            // Wraps the name in square brackets and doubles any closing bracket, so sales]db
            // becomes [sales]]db], which SQL Server reads back as the original name.
            return "[" + name.Replace("]", "]]") + "]";
        }

        #endregion Methods
    }
}
