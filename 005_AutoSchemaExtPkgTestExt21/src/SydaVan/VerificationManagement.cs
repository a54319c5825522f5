/*
 * Stores and reads verification codes keyed by an integer token, and keeps one install-status row
 * per computer and domain in the Gina table. Writes build a column-to-value dictionary, with the
 * table name under DBVariables.TableName, and pass it to the DbUtil insert or update helpers.
 * GetVerificationCode, GetAllGinaDataByDomain and IsInstalled reload and parse the database
 * settings file on every call. When the edition is "FILE" they hand off to
 * F_VerificationManagement; otherwise they build SQL text and query it through DMUtil. No state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using ADLibrary;
using System.DirectoryServices;

using GeneralLib;
using SelfServiceComman;
using StorageUtil;

namespace SydaVan
{
    public class VerificationManagement
    {
        /// <summary>
        /// Inserts one row and returns DbUtil's result, with its message in the out parameter. The
        /// time is written as invariant-culture text, so it reads back the same whatever the server
        /// culture is.
        /// </summary>
        public static bool SaveVerificationCode(int token, DateTime time, string code, out string message)
        {
            Dictionary<string,string> verificationData = new Dictionary<string,string>();

            verificationData[DBVariables.TableName] = DBVariables.verificationData;
            verificationData[DBVariables.Token] = token.ToString();
            verificationData[DBVariables.Time] = time.ToString(CultureInfo.InvariantCulture);
            verificationData[DBVariables.Code] = code;

            return DbUtil.InsertCommon(DBVariables.verificationData, verificationData, out message);
        }

        public static string GetVerificationCode(int token)
        {
            // A token of zero or below counts as absent. It returns an empty string before the
            // settings or the database are read.
            if (token <= 0)
            {
                return string.Empty;
            }

            SelfServiceComman.DBManagement dBManagement = SelfServiceComman.DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dBManagement.Edition == "FILE")
            {
                return F_VerificationManagement.GetVerificationCode(token);
            }


            // The token is an int, so it goes into the SQL unquoted. For example, token 42 gives
            // "where <Token column> = 42".
            string sql = string.Format("Select {0} from {1} where {2} = {3}", DBVariables.Code, DBVariables.verificationData, DBVariables.Token, token);
            DataTable dt = DMUtil.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                // If several rows share the token, only the first one returned is used. When no
                // row matches, the result is the same empty string as an empty stored code.
                return dt.Select()[0][DBVariables.Code].ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Records an install attempt, stamped with the local current time. The message argument is
        /// stored in the row and is then also used as DbUtil's out message.
        /// </summary>
        public static bool SaveGinaInstallDetail(string computerName, string installedFrom, string installedBy, string status, string message, string domainName, string action, string version, string link, string linkText)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data[DBVariables.TableName] = DBVariables.ginaData;
            data[DBVariables.ComputerName] = computerName;
            data[DBVariables.InstalledFrom] = installedFrom;
            data[DBVariables.InstalledBy] = installedBy;
            data[DBVariables.Time] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            data[DBVariables.Message] = message;
            data[DBVariables.Status] = status;
            data[DBVariables.DomainName] = domainName;
            data[DBVariables.Action] = action;
            data[DBVariables.Version] = version;
            data[DBVariables.Link] = link;
            data[DBVariables.LinkText] = linkText;

            // The row key is computer name plus domain. IsInstalled makes the same
            // FILE-or-database choice, so this picks between update and insert.
            if (IsInstalled(computerName, domainName))
            {
                return DbUtil.UpdateCommon(DBVariables.ginaData, data, DBVariables.ComputerName, computerName, out message, DBVariables.DomainName, domainName);
            }
            else
            {
                return DbUtil.InsertCommon(DBVariables.ginaData, data, out message);
            }
        }

        /// <summary>
        /// Only status, message, version, link and link text are sent, together with the two key
        /// columns. Installed-by, installed-from, time and action are not in the dictionary.
        /// </summary>
        public static bool UpdateGinaInstallDetail(GinaManagement ginaManagement, out string message)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data[DBVariables.TableName] = DBVariables.ginaData;
            data[DBVariables.Status] = ginaManagement.Status;
            data[DBVariables.Message] = ginaManagement.Message;
            data[DBVariables.Version] = ginaManagement.Version;
            data[DBVariables.Link] = ginaManagement.Link;

            data[DBVariables.ComputerName] = ginaManagement.ComputerName;
            data[DBVariables.DomainName] = ginaManagement.DomainName;
            data[DBVariables.LinkText] = ginaManagement.LinkText;

            return DbUtil.UpdateCommon(DBVariables.ginaData, data, DBVariables.ComputerName, ginaManagement.ComputerName, out message, DBVariables.DomainName, ginaManagement.DomainName);
        }

        public static GinaManagement GetGinaObjectByComputer(string domainName, string computerName)
        {
            GinaManagement gina;

            // EscapeSql doubles single quotes, so a domain like O'Neil becomes 'O''Neil' inside
            // the quoted literal.
            string sqlString = string.Format("Select * from {0} where {1} = '{2}' and {3} = '{4}'", DBVariables.ginaData, DBVariables.DomainName, EscapeSql(domainName), DBVariables.ComputerName, EscapeSql(computerName));
            DataTable dt = DMUtil.GetDataTable(sqlString);
            if (dt.Rows.Count > 0)
            {
                // Link and LinkText are not copied into the returned object.
                gina = new GinaManagement();
                gina.DomainName = dt.Rows[0][DBVariables.DomainName].ToString();
                gina.ComputerName = dt.Rows[0][DBVariables.ComputerName].ToString();
                gina.InstalledBy = dt.Rows[0][DBVariables.InstalledBy].ToString();
                gina.InstalledFrom = dt.Rows[0][DBVariables.InstalledFrom].ToString();
                // A null Time column leaves gina.Time unset instead of throwing in
                // Convert.ToDateTime.
                if (dt.Rows[0][DBVariables.Time] != DBNull.Value)
                {
                    gina.Time = Convert.ToDateTime(dt.Rows[0][DBVariables.Time], CultureInfo.InvariantCulture);
                }
                gina.Message =  dt.Rows[0][DBVariables.Message].ToString();
                gina.Status = dt.Rows[0][DBVariables.Status].ToString();
                gina.Action = dt.Rows[0][DBVariables.Action].ToString();
                gina.Version = dt.Rows[0][DBVariables.Version].ToString();
            }
            else
            {
                // Returns null when no row matches both the domain and the computer name.
                gina = null;
            }

            return gina;
        }

        public static DataTable GetAllGinaDataByDomain(string domainName)
        {
            SelfServiceComman.DBManagement dBManagement = SelfServiceComman.DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dBManagement.Edition == "FILE")
            {
                return F_VerificationManagement.GetAllGinaDataByDomain(domainName);
            }

            // Returns the raw table, which callers can turn into objects with
            // ConvertGinaListFromDataTable.
            string sql = string.Format("Select * from {0} where {1} = '{2}'", DBVariables.ginaData, DBVariables.DomainName , EscapeSql(domainName));
            return DMUtil.GetDataTable(sql);
        }

        /// <summary>
        /// Maps each row in table order with the same column mapping as GetGinaObjectByComputer. An
        /// empty table gives an empty list. DataRow indexing throws if a named column is missing
        /// from the table.
        /// </summary>
        public static List<GinaManagement> ConvertGinaListFromDataTable(DataTable dt)
        {
            List<GinaManagement> retvalue = new List<GinaManagement>();
            GinaManagement ginaManagement;
            foreach (DataRow dr in dt.Rows)
            {
                ginaManagement = new GinaManagement();

                ginaManagement.DomainName = dr[DBVariables.DomainName].ToString();
                ginaManagement.ComputerName = dr[DBVariables.ComputerName].ToString();
                ginaManagement.InstalledBy = dr[DBVariables.InstalledBy].ToString();
                ginaManagement.InstalledFrom = dr[DBVariables.InstalledFrom].ToString();
                if (dr[DBVariables.Time] != DBNull.Value)
                {
                    ginaManagement.Time = Convert.ToDateTime(dr[DBVariables.Time], CultureInfo.InvariantCulture);
                }
                ginaManagement.Message = dr[DBVariables.Message].ToString();
                ginaManagement.Status = dr[DBVariables.Status].ToString();
                ginaManagement.Action = dr[DBVariables.Action].ToString();
                ginaManagement.Version = dr[DBVariables.Version].ToString();

                retvalue.Add(ginaManagement);
            }

            return retvalue;
        }

        public static bool IsInstalled(string computerName, string domain)
        {
            SelfServiceComman.DBManagement dBManagement = SelfServiceComman.DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
            if (dBManagement.Edition == "FILE")
            {
                return F_VerificationManagement.IsInstalled(computerName, domain);
            }

            DataTable dt = DMUtil.GetDataTable(string.Format("Select * from {0} where {1} = '{2}' and {3} = '{4}'", DBVariables.ginaData, DBVariables.ComputerName, EscapeSql(computerName), DBVariables.DomainName, EscapeSql(domain)));
            // Any number of matching rows above zero counts as installed.
            return dt.Rows.Count > 0;
        }

        private static string EscapeSql(string value)
        {
            // Null passes through unchanged, and string.Format renders it as empty text, so the
            // query then compares against ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
