using System.Data;
using System.Linq;
using SelfServiceComman;

namespace StorageUtil
{
    /// <summary>Mail verification codes and installed pre-logon clients in the file store.</summary>
    public class F_VerificationManagement
    {
        /// <summary>The code last mailed for a token; empty when none.</summary>
        public static string GetVerificationCode(int token)
        {
            string message;
            DataTable codes = DMUtil.GetDataFromFile(DBVariables.verificationData, out message);
            DataRow row = codes.Rows.Count > 0 ? codes.Select(string.Format("{0}={1}", DBVariables.Token, token)).LastOrDefault() : null;
            return row == null ? string.Empty : row[DBVariables.Code].ToString();
        }

        public static DataTable GetAllGinaDataByDomain(string domainName)
        {
            string message;
            DataTable gina = DMUtil.GetDataFromFile(DBVariables.ginaData, out message);
            DataTable result = gina.Clone();
            if (gina.Rows.Count > 0)
            {
                foreach (DataRow row in gina.Select(string.Format("{0}='{1}'", DBVariables.DomainName, Escape(domainName))))
                {
                    result.ImportRow(row);
                }
            }
            return result;
        }

        public static bool IsInstalled(string computerName, string domain)
        {
            string message;
            DataTable gina = DMUtil.GetDataFromFile(DBVariables.ginaData, out message);
            return gina.Rows.Count > 0 && gina.Select(string.Format("{0}='{1}' and {2}='{3}'", DBVariables.ComputerName, Escape(computerName), DBVariables.DomainName, Escape(domain))).Length > 0;
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
