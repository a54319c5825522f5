/*
 * Holds, as static strings, the database file name and path, the table and column names, and a
 * list of SQL CREATE TABLE statements built from those names. The static constructor runs once,
 * before any static member is first used. It assigns every name first and then composes the
 * statements with string.Format, so each table and column name comes from these fields. Because
 * each statement uses IF NOT EXISTS, running the whole list again leaves existing tables in place.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SelfServiceComman
{
    public class DBVariables
    {
        /// <summary>
        /// Bare file name only. It is combined with the executable directory to form fileName.
        /// </summary>
        public static string DBFileName;
        public static string fileName;
        public static string serverName;
        public static string tokenData;
        public static string enrollData;
        public static string auditData;
        public static string verificationData;
        public static string ginaData;
        public static string InstallationSettings;

        public static string UserName;
        public static string ComputerName;
        public static string ReqTime;
        public static string Interface;
        public static string Token;
        public static string ReqStatus;
        public static string Message;
        public static string ApprovalTime;
        public static string ApprovalInterface;
        public static string ApprovalComp;
        public static string ApprovalBy;
        public static string EnrollType ;
        public static string Action;
        public static string Code;
        public static string Data;
        public static string Time;
        public static string Status;
        public static string AuditType;
        public static string DomainName;
        public static string InstalledFrom;
        public static string InstalledBy;
        public static string Version;
        public static string LinkText;
        public static string Link;
        public static string InstDat;
        public static string TokCnt;
        /// <summary>Key of a record's dictionary that names its table.</summary>
        public const string TableName = "TableName";

        /// <summary>
        /// Filled only by the static constructor with six statements, one per table, in this order:
        /// tokenData, enrollData, auditData, verificationData, ginaData, InstallationSettings.
        /// </summary>
        public static List<string> tableCreationQueries;


        /// <summary>
        /// Does nothing, because all state is static and instances carry no data of their own.
        /// </summary>
        public DBVariables()
        { 
        
        }

        /// <summary>
        /// Every field must be assigned before the query block below, since the queries read these
        /// fields. Moving the list construction above the assignments would format null names into
        /// the SQL.
        /// </summary>
        static DBVariables()
        {
            DBFileName = "USER.db";

            // Path.Combine joins the name onto the directory from
            // SSCommanVariables.GetExeDirectory. For example, a directory of C:\Tools gives
            // C:\Tools\USER.db.
            fileName = Path.Combine(SSCommanVariables.GetExeDirectory, DBFileName);
            serverName = "http://192.168.8.100:88/SelfServices_Temp";
            tokenData = "TokenData";
            enrollData = "EnrollData1";
            auditData = "AuditData";
            verificationData = "VerificationData";
            ginaData = "GINAData";
            InstallationSettings = "InstallationSettings";

            // Each of these fields holds a string equal to its own field name. That string is the
            // column name used in the statements below.
            UserName = "UserName";
            ComputerName = "ComputerName";
            ReqTime = "ReqTime";
            Interface = "Interface";
            Token = "Token";
            ReqStatus = "ReqStatus";
            Message = "Message";
            ApprovalTime = "ApprovalTime";
            ApprovalInterface = "ApprovalInterface";
            ApprovalComp = "ApprovalComp";
            ApprovalBy = "ApprovalBy";
            EnrollType = "EnrollType";
            Action = "Action";
            Code = "Code";
            Data = "Data";
            Time = "Time";
            Status = "Status";
            AuditType = "AuditType";
            DomainName = "DomainName";
            InstalledFrom = "InstalledFrom";
            InstalledBy = "InstalledBy";
            Version = "Version";
            LinkText = "LinkText";
            Link = "Link";
            InstDat = "InstDat";
            TokCnt = "TokCnt";


            List<string> queries = new List<string>();
            // Placeholder indexes follow argument order: {0} is the table and {1} through {14} are
            // fourteen columns, all TEXT and quoted with single quotes. A column added here needs
            // both a new placeholder and a matching argument.
            queries.Add(string.Format("CREATE TABLE IF NOT EXISTS '{0}' ('{1}' TEXT, '{2}' TEXT, '{3}' TEXT, '{4}' TEXT, '{5}' TEXT, '{6}' TEXT, '{7}' TEXT, '{8}' TEXT, '{9}' TEXT, '{10}' TEXT, '{11}' TEXT, '{12}' TEXT, '{13}' TEXT, '{14}' TEXT)", tokenData, Token, UserName, DomainName, ComputerName, Time, Interface, Action, Status, Message, ApprovalTime, ApprovalInterface, ApprovalComp, ApprovalBy, Data));
            // UserName is the primary key, so this table holds at most one row per UserName value.
            queries.Add(string.Format("CREATE TABLE IF NOT EXISTS '{0}' ('{1}' TEXT PRIMARY KEY, '{2}' TEXT, '{3}' TEXT, '{4}' TEXT, '{5}' TEXT, '{6}' TEXT, '{7}' TEXT)", enrollData, UserName, DomainName, ComputerName, Time, Data, Interface, EnrollType ));
            // The tokenData field is passed here as a column name, so this table gets a column
            // called TokenData alongside Token.
            queries.Add(string.Format("CREATE TABLE IF NOT EXISTS '{0}' ('{1}' TEXT, '{2}' TEXT, '{3}' TEXT, '{4}' TEXT, '{5}' TEXT, '{6}' TEXT, '{7}' TEXT, '{8}' TEXT, '{9}' TEXT, '{10}' TEXT, '{11}' TEXT)", auditData, UserName, ComputerName, Time, Interface, AuditType, Action, Status, Message, Token, tokenData, DomainName));
            // Four columns. As in the audit table, the tokenData value also serves as a column
            // name.
            queries.Add(string.Format("CREATE TABLE IF NOT EXISTS '{0}' ('{1}' TEXT, '{2}' TEXT, '{3}' TEXT, '{4}' TEXT)", verificationData, Token, tokenData, Time, Code));
            queries.Add(string.Format("CREATE TABLE IF NOT EXISTS '{0}' ('{0}' TEXT, '{1}' TEXT, '{2}' TEXT, '{3}' TEXT, '{4}' TEXT, '{5}' TEXT, '{6}' TEXT, '{7}' TEXT, '{8}' TEXT, '{9}' TEXT, '{10}' TEXT, '{11}' TEXT)", ginaData, ComputerName, DomainName, Time, InstalledFrom, InstalledBy, Action, Status, Version, Link, LinkText, Message));
            queries.Add(string.Format("CREATE TABLE IF NOT EXISTS '{0}' ('{0}' TEXT, '{1}' TEXT, '{2}' TEXT)", InstallationSettings, InstDat, TokCnt));
            // The field is set only after all six statements are added, so readers never see a
            // partly built list.
            tableCreationQueries = queries;
        }
    }
}
