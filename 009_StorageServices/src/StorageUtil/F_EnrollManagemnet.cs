using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using GeneralLib.PasswordUtil;
using SelfServiceComman;

namespace StorageUtil
{
    public class F_EnrollManagemnet
    {
        #region EnrollForm

        /// <summary>
        /// Get Logged User Data from the File
        /// </summary>
        /// <param name="userName">Logged in User Name</param>
        /// <param name="domain">Domain for that user</param>
        /// <returns></returns>
        public static bool IsRegistered(string userName,string domain)
        {
            DataTable dtCompleteData = new DataTable();
            DataRow[] userRows;
            // Get Data from the file
            dtCompleteData =  DMUtil.GetDataFromFile(DBVariables.enrollData, out string strMessage);
            if (dtCompleteData.Rows.Count > 0)
            {
                // Select data from the Loaded File
                userRows = dtCompleteData.Select(string.Format("{0}='{1}' and {2}='{3}'",
                                                DBVariables.UserName, EscapeFilterValue(userName),
                                                DBVariables.DomainName, EscapeFilterValue(domain)));
                if (userRows.Count() > 0)
                    return true;
            }
            return false;
            
        }

        /// <summary>
        /// Get Logged User Data from the File
        /// </summary>
        /// <param name="username"></param>
        /// <param name="domain"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string GetRegisteredQuestins(string username,string domain,out string message)
        {
            // Variable Declaration
            DataTable dtCompleteData = new DataTable();
            DataRow[] userData;
            string questions = "";
            //End
            // Get Data from the file
            dtCompleteData = DMUtil.GetDataFromFile(DBVariables.enrollData, out message);
            message = string.Empty;
            // Select data from the Loaded File
            try
            {
                if (dtCompleteData.Rows.Count > 0)
                {
                    userData = dtCompleteData.
                        Select(string.Format("{0}='{1}' and {2}='{3}'",
                                    DBVariables.UserName, EscapeFilterValue(username),
                                    DBVariables.DomainName, EscapeFilterValue(domain)));
                    if (userData.Count() > 0)
                    {
                        // collect the Question 
                        questions = string.Join("<@<", GetQuestionFromXML(userData[0][DBVariables.Data].ToString()).Keys.ToList());
                        return questions;
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                
            }
            return string.Empty;
        }

        /// <summary>
        /// Get Answer from the File
        /// </summary>
        /// <param name="username"></param>
        /// <param name="domain"></param>
        /// <param name="question"></param>
        /// <returns></returns>
        public static string GetAnswer(string username,string domain, string question)
        {
            // Variable Declaration
            DataTable dtCompleteData = new DataTable();
            string strAnswer = "";
            DataRow[] userData;
            string message = string.Empty;
            //End
            // Get Data from the file
            dtCompleteData = DMUtil.GetDataFromFile(
                DBVariables.enrollData,out message);
            // Select data from the Loaded File
            if (dtCompleteData.Rows.Count > 0)
            {
                userData = dtCompleteData.
                        Select(string.Format("{0}='{1}' and {2}='{3}'",
                                    DBVariables.UserName,EscapeFilterValue(username),
                                    DBVariables.DomainName,EscapeFilterValue(domain)));
                if (userData.Count() > 0)
                {
                    foreach (var item in GetQuestionFromXML(userData[0][DBVariables.Data].ToString()))
                    {
                        if (item.Key.Equals(question, StringComparison.InvariantCulture))
                        {
                            strAnswer = PasswordUtils.GetDecryptedPasswordString(item.Value);
                            break;
                        }
                    }
                    return strAnswer;
                }
            }
            return string.Empty;
        }

        public static Dictionary<string, string> GetQuestionFromXML(string xmlString)
        {
            Dictionary<string, string> dicData = new Dictionary<string, string>();
            XElement xelement = XElement.Parse(xmlString);
            foreach (var item in xelement.Elements("uidata"))
            {
                dicData[item.Element("question").Value] = item.Element("answer").Value;
            }
            return dicData;
        }

        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
