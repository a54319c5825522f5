using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SelfServiceComman;

namespace StorageUtil
{
    /// <summary>
    /// The records: the file store (edition "FILE": one XML file per table in the config folder,
    /// a row per Item element, a column per child element) and the SQL of the SQL editions.
    /// </summary>
    public class DMUtil
    {
        private static readonly object fileLock = new object();

        /// <summary>Record file of each table.</summary>
        private static readonly Dictionary<string, string> recordFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { DBVariables.auditData, SSCommanVariables.AuditXml },
            { DBVariables.tokenData, SSCommanVariables.TokenXml },
            { DBVariables.enrollData, SSCommanVariables.EnrollXml },
            { DBVariables.ginaData, SSCommanVariables.GINAXml },
            { DBVariables.verificationData, SSCommanVariables.VerficationXml },
            { DBVariables.InstallationSettings, SSCommanVariables.InstallationSettingsXml }
        };

        /// <summary>The string pool of the record files F_AuditManagement reads, by id.</summary>
        private static readonly Dictionary<int, string> filePool = new Dictionary<int, string>
        {
            { 3578, SSCommanVariables.AuditXml }, { 3692, SSCommanVariables.AuditXml },
            { 3806, SSCommanVariables.AuditXml }, { 3950, SSCommanVariables.AuditXml },
            { 4150, SSCommanVariables.TokenXml }, { 4180, SSCommanVariables.AuditXml },
            { 4244, SSCommanVariables.TokenXml }, { 4274, SSCommanVariables.AuditXml },
            { 4348, SSCommanVariables.TokenXml }, { 4378, SSCommanVariables.AuditXml },
            { 4590, SSCommanVariables.TokenXml }, { 4708, SSCommanVariables.TokenXml }, { 4842, SSCommanVariables.TokenXml },
            { 5152, SSCommanVariables.TokenXml }, { 5208, SSCommanVariables.TokenXml }, { 5272, SSCommanVariables.TokenXml },
            { 5432, SSCommanVariables.TokenXml },
            { 5684, SSCommanVariables.AuditXml }, { 5714, SSCommanVariables.TokenXml },
            { 5770, SSCommanVariables.AuditXml }, { 5800, SSCommanVariables.TokenXml },
            { 5864, SSCommanVariables.AuditXml }, { 5894, SSCommanVariables.TokenXml }
        };

        /// <summary>Columns read back with a type: times as dates, token and audit type as numbers.</summary>
        private static readonly Dictionary<string, Type> typedColumns = new Dictionary<string, Type>
        {
            { DBVariables.Time, typeof(DateTime) },
            { DBVariables.ApprovalTime, typeof(DateTime) },
            { DBVariables.Token, typeof(int) },
            { DBVariables.AuditType, typeof(int) }
        };

        /// <summary>Path of the record file of a table (or of a record file named directly).</summary>
        private static string GetRecordFilePath(string file)
        {
            string name;
            return Path.Combine(SSCommanVariables.GetConfigDirectory, recordFiles.TryGetValue(file, out name) ? name : file);
        }

        /// <summary>The database settings with the state of the store: its size in MB and whether it can be reached.</summary>
        public static DBManagement DBStatus(out string message)
        {
            message = string.Empty;
            DBManagement database = DbUtil.DatabaseInstance;
            try
            {
                if (database.Edition == "FILE")
                {
                    long bytes = recordFiles.Values.Select(GetRecordFilePath).Where(File.Exists).Sum(f => new FileInfo(f).Length);
                    database.Size = (bytes / 1048576.0).ToString("0.##", CultureInfo.InvariantCulture);
                    database.Status = true;
                }
                else
                {
                    DataTable size = GetDataTable("SELECT CAST(SUM(size) * 8 / 1024.0 AS varchar(20)) FROM sys.database_files");
                    database.Status = size.Rows.Count > 0;
                    database.Size = database.Status ? size.Rows[0][0].ToString() : string.Empty;
                    message = database.Status ? string.Empty : "Database " + database.DatabaseName + " on " + database.SqlInstance + " can't be reached.";
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                database.Status = false;
            }
            database.Message = message;
            return database;
        }

        /// <summary>Rows of a record file given by its id in the string pool.</summary>
        public static DataTable GetDataFromFile(int fileId, out string message)
        {
            return GetDataFromFile(filePool[fileId], out message);
        }

        /// <summary>Rows of a table's record file; an empty table when it has none.</summary>
        public static DataTable GetDataFromFile(string file, out string message)
        {
            message = string.Empty;
            DataTable table = new DataTable(file);
            table.Locale = CultureInfo.InvariantCulture;
            try
            {
                string path = GetRecordFilePath(file);
                List<XElement> items;
                lock (fileLock)
                {
                    items = File.Exists(path) ? XElement.Load(path).Elements().ToList() : new List<XElement>();
                }
                foreach (string column in items.SelectMany(i => i.Elements()).Select(c => c.Name.LocalName).Distinct())
                {
                    Type type;
                    table.Columns.Add(column, typedColumns.TryGetValue(column, out type) ? type : typeof(string));
                }
                foreach (XElement item in items)
                {
                    DataRow row = table.NewRow();
                    foreach (XElement cell in item.Elements())
                    {
                        Type type = table.Columns[cell.Name.LocalName].DataType;
                        if (type == typeof(string))
                            row[cell.Name.LocalName] = cell.Value;
                        else if (cell.Value.Length > 0)
                            row[cell.Name.LocalName] = Convert.ChangeType(cell.Value, type, CultureInfo.InvariantCulture);
                    }
                    table.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return table;
        }

        /// <summary>Adds a row (the dictionary's columns and values) to a table's record file.</summary>
        public static bool InsertFileSystem(string file, Dictionary<string, string> tableData, out string message)
        {
            message = string.Empty;
            try
            {
                lock (fileLock)
                {
                    string path = GetRecordFilePath(file);
                    XElement root = File.Exists(path) ? XElement.Load(path) : new XElement(Path.GetFileNameWithoutExtension(path));
                    XElement item = new XElement("Item");
                    foreach (KeyValuePair<string, string> pair in tableData.Where(p => p.Key != DBVariables.TableName))
                    {
                        item.Add(new XElement(pair.Key, pair.Value ?? string.Empty));
                    }
                    root.Add(item);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    root.Save(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        /// <summary>Sets the dictionary's values in the rows of a table's record file whose column (and column2, if given) has the given value.</summary>
        public static bool UpdateFileSystem(string file, Dictionary<string, string> tableData, string column, string value, out string message, string column2 = null, string value2 = null)
        {
            message = string.Empty;
            try
            {
                lock (fileLock)
                {
                    string path = GetRecordFilePath(file);
                    XElement root = File.Exists(path) ? XElement.Load(path) : new XElement(Path.GetFileNameWithoutExtension(path));
                    List<XElement> items = root.Elements().Where(i => (string)i.Element(column) == value && (column2 == null || (string)i.Element(column2) == value2)).ToList();
                    if (items.Count == 0)
                    {
                        message = string.Format("No record with {0} {1}.", column, value);
                        return false;
                    }
                    foreach (XElement item in items)
                    {
                        foreach (KeyValuePair<string, string> pair in tableData.Where(p => p.Key != DBVariables.TableName))
                        {
                            item.SetElementValue(pair.Key, pair.Value ?? string.Empty);
                        }
                    }
                    root.Save(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        /// <summary>Runs a query on the SQL edition's database; an empty table when it can't.</summary>
        public static DataTable GetDataTable(string query)
        {
            DataTable table = new DataTable("Local");
            try
            {
                lock (DbUtil.sqlLock)
                {
                    DbUtil.sqlConnection = DbUtil.GetDBConnection();
                    using (SqlCommand command = new SqlCommand(query, DbUtil.sqlConnection))
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
            }
            catch (Exception)
            {
            }
            return table;
        }

        /// <summary>INSERT of the dictionary's columns and values into the table its TableName entry names.</summary>
        public static string GetDBInsertQuery(Dictionary<string, string> tableData)
        {
            var columns = tableData.Where(p => p.Key != DBVariables.TableName).ToList();
            return string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", tableData[DBVariables.TableName],
                string.Join(",", columns.Select(p => "[" + p.Key + "]")), string.Join(",", columns.Select(p => SqlString(p.Value))));
        }

        /// <summary>UPDATE of the dictionary's columns in the rows whose column (and column2, if given) has the given value.</summary>
        public static string GetDBUpdateQuery(Dictionary<string, string> tableData, string column, string value, string column2 = null, string value2 = null)
        {
            return string.Format("UPDATE [{0}] SET {1} WHERE [{2}]={3}{4}", tableData[DBVariables.TableName],
                string.Join(",", tableData.Where(p => p.Key != DBVariables.TableName).Select(p => "[" + p.Key + "]=" + SqlString(p.Value))),
                column, SqlString(value), column2 == null ? string.Empty : " AND [" + column2 + "]=" + SqlString(value2));
        }

        private static string SqlString(string value)
        {
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }
    }
}
