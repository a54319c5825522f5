/*
 * Provides the static helper layer of a service: startup configuration, seeding of per-scope
 * configuration folders, database creation, e-mail notifications sent on worker threads,
 * validation of security-question enrollment, licence and token-count bookkeeping in the registry
 * and in storage, and aggregation of audit rows into statistics. Shared state lives in the
 * DomainsLicenseStatus cache, in DbUtil.DatabaseInstance and in DomainSettings.ConfiguredScopes.
 * ServiceStartupConfiguration is the entry point at start: it loads the database settings, copies
 * client installer files, moves an Enterprise-configured database into file storage, and then
 * refreshes the registry version and token data. Notification requests from MailNotifications run
 * SendNotifyMail on a new thread, which routes each action to user and help desk mail senders that
 * both write an audit entry. CheckTrailLimitation reads the licence cache, fills it if needed, and
 * advances the token counter through RegisterTokenCount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ADLibrary;
using SydaVan;
using GeneralLib;
using GeneralLib.Install;
using GeneralLib.PasswordUtil;
using Microsoft.Win32;
using SelfServiceComman;
using StorageUtil;


namespace CalneVan
{
    /// <summary>
    /// Holds only static members, so every caller shares the same licence cache and database
    /// instance.
    /// </summary>
    public class ServiceHelperUtil
    {
        /// <summary>
        /// Licence cache keyed by scope DN exactly as passed in, with no lowercasing. Slot 0 holds
        /// a boxed LicStatus and slot 1 the message from the licence check. CheckDomainLicense and
        /// RefreshDomainLicense fill it, SetLicenseExpiredStatusToAll and CheckTrailLimitation read
        /// it and change it.
        /// </summary>
        public static Dictionary<string, object[]> DomainsLicenseStatus = new Dictionary<string, object[]>();

        #region GetFunctions

        /// <summary>
        /// Looks up the configured scope by the lowercased DN and returns null when it is not
        /// configured. A null scopeDn throws at ToLower.
        /// </summary>
        public static ScopeManagement GetScopeMgmtInstance(string scopeDn)
        {
            return (!DomainSettings.ConfiguredScopes.ContainsKey(scopeDn.ToLower())) ? null : DomainSettings.ConfiguredScopes[scopeDn.ToLower()];
        }

        public static void ServiceStartupConfiguration()
        {
            // The database instance is replaced only when a settings file has content, so an empty
            // or missing file leaves any earlier DbUtil.DatabaseInstance in place.
            string databaseSettings = SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName);
            if (!string.IsNullOrEmpty(databaseSettings))
            {
                DbUtil.DatabaseInstance = DBManagement.GetInstanceFromXmlString(databaseSettings);
            }

            try
            {
                // Copies the 32-bit and 64-bit client installer packages from the installed
                // product's folder into the service's exe folder, overwriting existing copies. Any
                // failure, including a missing source file, is swallowed so startup carries on.
                ProgramInfo pgmInfo = ProgramInfo.GetProductInfo(SSCommanVariables.GardaLinPMInstaller);

                if (!string.IsNullOrEmpty(pgmInfo.installationPath))
                {
                    string[] clientFiles = new string[]{ClientInstUtil.GardaLinSSLogonProvider32Msi,
                                                        ClientInstUtil.GardaLinSSLogonProvider64Msi};

                    foreach (var clientFile in clientFiles)
                    {
                        // Path.GetFileName strips any folder from the constant, so both the source
                        // and the target use only the bare file name.
                        File.Copy(Path.Combine(pgmInfo.installationPath, Path.GetFileName(clientFile)),
                                    Path.Combine(SSCommanVariables.GetExeDirectory, Path.GetFileName(clientFile)), true);
                    }
                }
            }
            catch { }
            // This runs before the version check. When the settings name an Enterprise edition,
            // their tables are exported to files and the settings are cleared first.
            CompactToFileSystem();

            // The returned flag is discarded here; the call is made for its registry, install-data
            // and licence-file side effects.
            IsExpectedLicenceVersion();
        }


        /// <summary>
        /// Seeds a scope's configuration only when its folder does not exist yet. If the folder is
        /// already there nothing is copied or saved, and message stays empty.
        /// </summary>
        public static void DoCopyDefaultSettingsToDomainFolder(string scopeDn, out string message)
        {
            try
            {
                message = string.Empty;

                string scopeConfigDir = SSCommanVariables.GetDomainConfigFolder(scopeDn);
                if (!Directory.Exists(scopeConfigDir))
                {
                    Directory.CreateDirectory(scopeConfigDir);

                    try
                    {
                        // Copies only the top-level files of the shared configuration folder;
                        // subfolders are not copied in this step.
                        foreach (var file in Directory.GetFiles(SSCommanVariables.GetConfigDirectory, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            string fileName = Path.GetFileName(file).Replace(SSCommanVariables.GetConfigDirectory, string.Empty);
                            string copyFilePath = Path.Combine(scopeConfigDir, fileName);
                            // Files already present in the scope folder are kept, not overwritten.
                            if (!File.Exists(copyFilePath))
                            {
                                File.Copy(file, copyFilePath);
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        // Copies the default property files into the scope's own property folder.
                        string propConfigDirPath = Path.Combine(scopeConfigDir, SSCommanVariables.PropertyFilesDirName);
                        Directory.CreateDirectory(propConfigDirPath);
                        foreach (string file in Directory.GetFiles(Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.PropertyFilesDirName, SSCommanVariables.DefaultPropertyFilesDirName), "*.*", SearchOption.TopDirectoryOnly))
                        {
                            string copyFilePath = Path.Combine(propConfigDirPath, Path.GetFileName(file));
                            // With overwrite set to false, an existing target throws. The
                            // surrounding catch absorbs that, which ends this loop at that file.
                            File.Copy(file, copyFilePath, false);
                        }
                    }
                    catch { }

                    // Adds the scope's own object GUID to the self-service list and saves the
                    // account settings. If the DN does not resolve, the dictionary indexer throws
                    // and the outer catch puts the exception text in message.
                    AccountManagement acntMgr = AccountManagement.Load(scopeDn);
                    acntMgr.ssSelfService.ListSelfService.Add(ADCommonMethods.GetObjectGuidFromDn(new List<string>{scopeDn}, scopeDn)[scopeDn]);
                    acntMgr.Save(scopeDn, out message);
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
        }


        /// <summary>
        /// Points DbUtil at the given settings before creating anything, so the later DbUtil and
        /// TableUtil calls work on this database. The returned message gathers the text from
        /// database creation plus each stage that succeeded, for example "... Database created.
        /// Tables created.". The outcome is stored back on the settings object.
        /// </summary>
        public static bool CreateDatabase(DBManagement dbManagement, out string message)
        {
            bool retVal = false;
            message = string.Empty;
            DbUtil.DatabaseInstance = dbManagement;

            if (DbUtil.CreateSqlDatabase(dbManagement.DatabaseName, out message))
            {
                message = message + " Database created.";

                // Waits 100 ms between creating the database and creating its tables.
                Thread.Sleep(100);
                if (TableUtil.CreateTables())
                {
                    // Seed rows are written only after every table exists.
                    InsertCommonData();

                    message = message + " Tables created.";
                    retVal = true;
                }
            }

            dbManagement.Message = message;
            dbManagement.Status = retVal;
            // Set again so the shared instance carries the Message and Status just written.
            DbUtil.DatabaseInstance = dbManagement;

            return retVal;
        }

        /// <summary>
        /// Writes one InstallationSettings row that holds the encrypted install date and an
        /// encrypted token count of "0". The install date is the date part of now, formatted in the
        /// invariant culture as month/day/year followed by a 00:00:00 time. The insert message is
        /// not checked.
        /// </summary>
        private static void InsertCommonData()
        {
            string message = string.Empty;
            Dictionary<string, string> dataToInsert = new Dictionary<string, string>();

            ////Insert Installation Data Time
            dataToInsert.Add(DBVariables.TableName, DBVariables.InstallationSettings);
            dataToInsert.Add(DBVariables.InstDat, PasswordUtils.GetEncryptPasswordString(DateTime.Now.Date.ToString(CultureInfo.InvariantCulture)));
            dataToInsert.Add(DBVariables.TokCnt, PasswordUtils.GetEncryptPasswordString("0"));

            DbUtil.InsertCommon(DBVariables.InstallationSettings, dataToInsert, out message);
        }

        /// <summary>
        /// Builds one DBManagement entry for each SQL Server instance found on this machine, each
        /// marked as local. If an exception occurs, message holds its text and the entries gathered
        /// so far are still returned.
        /// </summary>
        public static List<DBManagement> GetDBManagementList(out string message)
        {
            message = string.Empty;
            List<DBManagement> DBList = new List<DBManagement>();
            try
            {
                List<string> lstServer = GeneralLib.DBUtil.SQLManager.GetSQLServerInstances(Environment.MachineName, out message);
                foreach (string _instName in lstServer)
                {
                    DBManagement dbMang = new DBManagement();
                    dbMang.SqlInstance = _instName;
                    dbMang.IsLocal = true;
                    // An instance name containing SQLEXPRESS is labelled Express. Otherwise it is
                    // labelled Standard only when the name contains the object's current Edition
                    // value, and in any other case the edition is left as constructed.
                    if (_instName.Contains("SQLEXPRESS"))
                        dbMang.Edition = "Express";
                    else if (_instName.Contains(dbMang.Edition))
                        dbMang.Edition = "Standard";
                    DBList.Add(dbMang);
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            return DBList;
        }


        /// <summary>
        /// Thread entry point that receives an EmailObject as a plain object. For each action it
        /// sends to at most two notification types. A type is sent only when it is present in the
        /// list and its Status is true. Actions that no case lists send nothing. The message from
        /// each send overwrites the last one and is not returned.
        /// </summary>
        public static void SendNotifyMail(object obj)
        {
            EmailObject emailObject = obj as EmailObject;
            string message = string.Empty;
            ScopeManagement scopemgmt = GetScopeMgmtInstance(emailObject.ScopeDn);
            // The user DN is resolved once, before the switch; only the help desk sender uses it,
            // to match the user against help desk role scopes.
            string userDn = ADCommonMethods.GetUserDn(emailObject.Username, ADCommonMethods.GetDirectoryEntry(scopemgmt, out message), out message);
            AccountManagement acntMgmt = AccountManagement.Load(emailObject.ScopeDn);
            Dictionary<EmailNotifyType, EmailNotify> EmailNotifyList;
            // Self-service requests use the self-service notification settings; all others use the
            // help desk manager's settings.
            if (emailObject.selfservice)
            {
                EmailNotifyList = acntMgmt.ssSelfService.emailNotify;
            }
            else
            {
                EmailNotifyList = acntMgmt.hdMgrObj.emailNotify;
            }

            switch (emailObject.emailAction)
            {
                case EmailAction.ResetPassword:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.Password) && EmailNotifyList[EmailNotifyType.Password].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.Password], out message);
                    }
                    break;
                case EmailAction.InformAdmin:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.InformAdmin) && EmailNotifyList[EmailNotifyType.InformAdmin].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.InformAdmin], out message);
                    }
                    break;
                case EmailAction.Unlock:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.User) && EmailNotifyList[EmailNotifyType.User].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.User], out message);
                    }
                    break;
                case EmailAction.EnrollSelfService:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.SelfServiceEnrollmentAdmin) && EmailNotifyList[EmailNotifyType.SelfServiceEnrollmentAdmin].Status)
                    {
                        // In this case the help desk is mailed before the user; some other cases
                        // send in the reverse order.
                        SendHelpDeskNotification(userDn, acntMgmt, emailObject, EmailNotifyList[EmailNotifyType.SelfServiceEnrollmentAdmin], out message);
                    }
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.SelfServiceEnrollment) && EmailNotifyList[EmailNotifyType.SelfServiceEnrollment].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.SelfServiceEnrollment], out message);
                    }
                    break;
                case EmailAction.CreateDatabase:
                case EmailAction.DeleteDatabase:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.GeneralNotificationAdmin) && EmailNotifyList[EmailNotifyType.GeneralNotificationAdmin].Status)
                    {
                        SendHelpDeskNotification(userDn, acntMgmt, emailObject, EmailNotifyList[EmailNotifyType.GeneralNotificationAdmin], out message);
                    }
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.GeneralNotification) && EmailNotifyList[EmailNotifyType.GeneralNotification].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.GeneralNotification], out message);
                    }
                    break;
                case EmailAction.WeakAndLocked:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.UserLock) && EmailNotifyList[EmailNotifyType.UserLock].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.UserLock], out message);
                    }
                    break;
                case EmailAction.ControlPanel:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.AdminNoReply) && EmailNotifyList[EmailNotifyType.AdminNoReply].Status)
                    {
                        SendHelpDeskNotification(userDn, acntMgmt, emailObject, EmailNotifyList[EmailNotifyType.AdminNoReply], out message);
                    }
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.PasswordSync) && EmailNotifyList[EmailNotifyType.PasswordSync].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.PasswordSync], out message);
                    }
                    break;
                case EmailAction.WeakPassword:
                case EmailAction.WeakAndExpired:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.SyncPasswordDomainLogon) && EmailNotifyList[EmailNotifyType.SyncPasswordDomainLogon].Status)
                    {
                        SendHelpDeskNotification(userDn, acntMgmt, emailObject, EmailNotifyList[EmailNotifyType.SyncPasswordDomainLogon], out message);
                    }
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.SyncPasswordWindowsLogon) && EmailNotifyList[EmailNotifyType.SyncPasswordWindowsLogon].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.SyncPasswordWindowsLogon], out message);
                    }
                    break;
                case EmailAction.WeakAndExpiredandLocked:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.PasswordLock) && EmailNotifyList[EmailNotifyType.PasswordLock].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.PasswordLock], out message);
                    }
                    break;
                case EmailAction.HelpDeskResetPassword:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.HelpDeskPassword) && EmailNotifyList[EmailNotifyType.HelpDeskPassword].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.HelpDeskPassword], out message);
                    }
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.HelpDeskPasswordSet) && EmailNotifyList[EmailNotifyType.HelpDeskPasswordSet].Status)
                    {
                        SendHelpDeskNotification(userDn, acntMgmt, emailObject, EmailNotifyList[EmailNotifyType.HelpDeskPasswordSet], out message);
                    }
                    break;
                case EmailAction.HelpDeskUnlockUser:
                case EmailAction.Unlock_to_User:
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.HelpDeskUser) && EmailNotifyList[EmailNotifyType.HelpDeskUser].Status)
                    {
                        SendUserNotification(emailObject, EmailNotifyList[EmailNotifyType.HelpDeskUser], out message);
                    }
                    if (EmailNotifyList.ContainsKey(EmailNotifyType.HelpDeskUserAdmin) && EmailNotifyList[EmailNotifyType.HelpDeskUserAdmin].Status)
                    {
                        SendHelpDeskNotification(userDn, acntMgmt, emailObject, EmailNotifyList[EmailNotifyType.HelpDeskUserAdmin], out message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends one notification to the user and always writes an audit entry. The recipient
        /// address is obtained by passing the default mail-attribute macro through ResolveMacros
        /// with the user's details, and the subject and body are resolved the same way. Each
        /// ResolveMacros call overwrites message, so only the Sendmail result decides the audit
        /// status.
        /// </summary>
        private static void SendUserNotification(EmailObject emailObject, EmailNotify emailNotify, out string message)
        {
            AuditType auditType = AuditType.Failure;
            SSStatus auditStatus = SSStatus.Failure;

            string toMail = SydaVan.TokenManagement.ResolveMacros(SSCommanVariables.DefaultMailAttr, emailObject.password, emailObject.Token, emailObject.Username, emailObject.ScopeDn, out message);
            if (!string.IsNullOrEmpty(toMail))
            {
                string notifySub = SydaVan.TokenManagement.ResolveMacros(emailNotify.Subject, emailObject.password, emailObject.Token, emailObject.Username, emailObject.ScopeDn, out message);
                string notifyContent = SydaVan.TokenManagement.ResolveMacros(emailNotify.Content, emailObject.password, emailObject.Token, emailObject.Username, emailObject.ScopeDn, out message);
                SSCommonMethods.Sendmail(emailObject.ScopeDn, notifySub, notifyContent, new List<string>() { toMail }, out message);
                // Once a send is attempted, the audit type becomes Success. The status is Success
                // only when Sendmail leaves message empty, and ActionFailed otherwise.
                auditType = AuditType.Success;
                auditStatus = (message == string.Empty) ? SSStatus.Success : SSStatus.ActionFailed;
            }
            else
            {
                // With no address, nothing is sent and the audit keeps Failure for both type and
                // status.
                message = string.Format("Email notification was not sent. No mail address found for {0}.", "the user");
            }

            AuditManagement.CreateLog(emailObject.Username, emailObject.ComputerName, DateTime.Now, emailObject.InterfaceType, auditType, SSActions.EmailNotificationSend, auditStatus, message, emailObject.Token, emailObject.ScopeDn);
        }

        /// <summary>
        /// Finds the help desk members responsible for this user and mails them. Each role maps a
        /// semicolon-separated list of help desk GUIDs (key) to a semicolon-separated list of
        /// managed object GUIDs (value). The first role whose managed objects cover the user wins.
        /// Its help desk GUIDs are resolved to DNs, and each entry's mail attribute becomes a
        /// recipient.
        /// </summary>
        private static void SendHelpDeskNotification(string userDn, AccountManagement acntMgmt, EmailObject emailObject, EmailNotify emailNotify, out string message)
        {
            AuditType auditType = AuditType.Failure;
            SSStatus auditStatus = SSStatus.Failure;
            bool roleFound = false;
            List<string> helpDeskDns = new List<string>();

            foreach (KeyValuePair<string, string> helpDeskRole in acntMgmt.hdMgrObj.helpdeskRolesDic)
            {
                foreach (string dn in ADCommonMethods.GetDNFromObjectGuid(helpDeskRole.Value.Split(';').ToList(), emailObject.ScopeDn).Values)
                {
                    // A user matches when the user DN contains the managed DN, which is
                    // case-sensitive, or equals it ignoring case. For example,
                    // "CN=u1,OU=Sales,DC=a,DC=b" contains "OU=Sales,DC=a,DC=b", so a role that
                    // manages that OU matches.
                    if (userDn.Contains(dn) || dn.Equals(userDn, StringComparison.InvariantCultureIgnoreCase))
                    {
                        helpDeskDns = ADCommonMethods.GetDNFromObjectGuid(helpDeskRole.Key.Split(';').ToList(), emailObject.ScopeDn).Values.ToList<string>();
                        roleFound = true;
                        break;
                    }
                }

                if (roleFound)
                {
                    break;
                }
            }

            List<string> toMail = new List<string>();
            ScopeManagement scopeMgmt = GetScopeMgmtInstance(emailObject.ScopeDn);
            foreach (string helpDeskDn in helpDeskDns)
            {
                // Binds to each help desk entry through LDAP on the scope's connected domain
                // controller with the scope's credentials. Entries whose mail attribute is empty
                // are skipped.
                using (DirectoryEntry helpDesk = new DirectoryEntry("LDAP://" + ADCommonMethods.GetConnectedDC(scopeMgmt, out message) + "/" + helpDeskDn, scopeMgmt.Username, scopeMgmt.Password))
                    if (!string.IsNullOrEmpty(Convert.ToString(helpDesk.Properties["mail"].Value)))
                        toMail.Add(Convert.ToString(helpDesk.Properties["mail"].Value));
            }

            if (toMail.Count > 0)
            {
                string Subject = SydaVan.TokenManagement.ResolveMacros(emailNotify.Subject, emailObject.password, emailObject.Token, emailObject.Username, emailObject.ScopeDn, out message);
                string Body = SydaVan.TokenManagement.ResolveMacros(emailNotify.Content, emailObject.password, emailObject.Token, emailObject.Username, emailObject.ScopeDn, out message);
                SSCommonMethods.Sendmail(emailObject.ScopeDn, Subject, Body, toMail, out message);
                // A send attempt is audited with type HelpdeskChange. The status follows the same
                // empty-message rule as in the user sender.
                auditType = AuditType.HelpdeskChange;
                auditStatus = (message == string.Empty) ? SSStatus.Success : SSStatus.ActionFailed;
            }
            else
            {
                message = string.Format("Email notification was not sent. No mail address found for {0}.", "the help desk");
            }

            AuditManagement.CreateLog(emailObject.Username, emailObject.ComputerName, DateTime.Now, emailObject.InterfaceType, auditType, SSActions.EmailNotificationSend, auditStatus, message, emailObject.Token, emailObject.ScopeDn);
        }

        /// <summary>
        /// Returns size random uppercase letters from A to Z, drawn from the cryptographic
        /// generator. A size of zero or less gives an empty string.
        /// </summary>
        public static string RandomString(int size)
        {
            StringBuilder builder;
            char ch;
            int i;
            byte[] buffer = new byte[4];

            i = 0;

            builder = new StringBuilder();
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                while (i < size)
                {
                    random.GetBytes(buffer);
                    // Four random bytes become a uint, and dividing by 2^32 gives a sample from 0
                    // up to but not including 1.
                    double sample = BitConverter.ToUInt32(buffer, 0) / (uint.MaxValue + 1.0);
                    // 26 * sample + 65 is floored into 65..90, the codes for 'A'..'Z'. For
                    // example, a sample of 0.5 gives floor(78), which is 'N'.
                    ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * sample + 65)));
                    builder.Append(ch);
                    i++;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// The message from the directory-entry lookup is overwritten by the message from the DN
        /// lookup.
        /// </summary>
        public static string GetUserDn(string username, string scopeDn, out string message)
        {
            DirectoryEntry entry = ADCommonMethods.GetDirectoryEntry(GetScopeMgmtInstance(scopeDn), out message);
            return ADCommonMethods.GetUserDn(username, entry, out message);
        }

        /// <summary>
        /// Packs the request into an EmailObject and starts a new thread that runs SendNotifyMail.
        /// It returns at once, without waiting for the mail or reporting its result.
        /// </summary>
        public static void MailNotifications(string username, string computername, string domain, EmailAction emailAction, ClientInterface interfaceType, SSActions action, int token, bool selfservice = false, string password = "")
        {
            EmailObject mailobj;
            ParameterizedThreadStart childthreadstart;
            Thread childthread;

            mailobj = new EmailObject();
            mailobj.ComputerName = computername;
            mailobj.emailAction = emailAction;
            mailobj.Username = username;
            mailobj.InterfaceType = interfaceType;
            mailobj.action = action;
            mailobj.Token = token;
            mailobj.ScopeDn = domain;
            mailobj.selfservice = selfservice;
            mailobj.password = password;
            childthreadstart = new ParameterizedThreadStart(SendNotifyMail);

            childthread = new Thread(childthreadstart);

            childthread.Start(mailobj);
        }

        /// <summary>
        /// Serialises pending profile changes as ProfileItem elements under a ProfileUpdate root.
        /// Name is the attribute name, DisplayValue is the supplied value and Value is what
        /// GetAttributeValue returns for that attribute, or empty when it returns null. A null
        /// value in data throws at ToString.
        /// </summary>
        public static string GetProfileUpdateXmlData(Dictionary<string, object> data, string userName, string domain)
        {
            XElement profileUpdateEle = new XElement("ProfileUpdate");
            string message = string.Empty;
            foreach (KeyValuePair<string, object> item in data)
            {
                XElement ele = new XElement("ProfileItem");
                ele.Add(new XAttribute("Name", item.Key));
                ele.Add(new XAttribute("DisplayValue", item.Value.ToString()));
                ele.Add(new XAttribute("Value", ADCommonMethods.GetAttributeValue(userName, domain, item.Key, out message) ?? string.Empty));
                profileUpdateEle.Add(ele);
            }
            return profileUpdateEle.ToString();
        }

        /// <summary>
        /// Reverses GetProfileUpdateXmlData and maps each Name to [DisplayValue, Value]. An empty
        /// string gives an empty dictionary. If a Name repeats, the later item wins. An item
        /// missing any of the three attributes throws.
        /// </summary>
        public static Dictionary<string, object[]> GetProfileUpdateDataFromXml(string data)
        {
            Dictionary<string, object[]> profileUpdatedData = new Dictionary<string, object[]>();
            if (data != string.Empty)
            {
                XElement element = XElement.Parse(data);
                foreach (XElement ele in element.Elements("ProfileItem"))
                {
                    object[] newData = new object[2];
                    newData[0] = ele.Attribute("DisplayValue").Value;
                    newData[1] = ele.Attribute("Value").Value;
                    profileUpdatedData[ele.Attribute("Name").Value] = newData;
                }
            }
            return profileUpdatedData;
        }
        #endregion

        #region Check
        /// <summary>
        /// Parses uidata elements into a question-to-answer map with each answer decrypted. A
        /// repeated question keeps the last answer.
        /// </summary>
        private static Dictionary<string, string> GetQuestionAnswerDic(string questionAnswer)
        {
            Dictionary<string, string> questAnsDic = new Dictionary<string, string>();
            XElement xEle = XElement.Parse(questionAnswer);
            foreach (XElement ele in xEle.Elements("uidata"))
            {
                questAnsDic[ele.Element("question").Value] = PasswordUtils.GetDecryptedPasswordString(ele.Element("answer").Value);
            }
            return questAnsDic;
        }


        /// <summary>
        /// Checks a submitted enrollment against the scope's registration rules and returns false
        /// with a localised message at the first rule broken. Single throws when the language
        /// matches no setting, or more than one.
        /// </summary>
        public static bool IsValidEnroll(string questionAnswer, string domain, string language, out string message)
        {
            LanguageSettings languageSettings;
            Dictionary<string, string> QuestionAnswerDic;
            AccountManagement acntMgr;
            SSRegistration ssRegObj;
            List<string> ansList;
            int count;
            message = string.Empty;

            languageSettings = LanguageSettings.GetListLanguageSetting(LanguageSettings.LoadLanuageSettings()).Single(o => o.Language == language);

            QuestionAnswerDic = GetQuestionAnswerDic(questionAnswer);

            acntMgr = AccountManagement.Load(domain);
            ssRegObj = acntMgr.ssRegObj;
            ansList = new List<string>();
            count = 0;

            // The number of distinct questions must equal the configured number of answers. For
            // example, with 3 required answers, a submission of 2 or 4 questions fails here.
            if (ssRegObj.noofAnswersToReg != QuestionAnswerDic.Keys.Count)
            {
                message = LanguageSettings.GetLanguageValue("Error_AnswersNeedsToMatchNoofAnswersToEnroll", languageSettings);
                return false;
            }

            foreach (var qAndAns in QuestionAnswerDic)
            {
                // Questions that are not in the administrator's list count as custom questions and
                // must be at least noofCharinQue characters long.
                if (!acntMgr.ssRegObj.Questionlist.Contains(qAndAns.Key))
                {
                    count++;
                    if (ssRegObj.noofCharinQue > qAndAns.Key.Length)
                    {
                        message = LanguageSettings.GetLanguageValue("Error_NoOfCharsInQuestionNotEnough", languageSettings);
                        return false;
                    }
                }

                // An empty answer is always rejected here when this rule is on, because every
                // string contains the empty string.
                if (ssRegObj.ansNotExistinQue && qAndAns.Key.Contains(qAndAns.Value))
                {
                    message = LanguageSettings.GetLanguageValue("Error_AnswerIsPartOfQuestion", languageSettings);
                    return false;
                }

                // For example, with minAnsLength 4 the answer "cat" (3 characters) fails.
                if (ssRegObj.minAnsLength > qAndAns.Value.Length)
                {
                    message = LanguageSettings.GetLanguageValue("Error_AnswerLengthAsNoRequirement", languageSettings);
                    return false;
                }

                // Duplicate answers are compared by exact, case-sensitive string match, so "Blue"
                // and "blue" count as different.
                if (!ssRegObj.sameAnsForQue && ansList.Contains(qAndAns.Value))
                {
                    message = LanguageSettings.GetLanguageValue("Error_AnswersMustBeDifferent", languageSettings);
                    return false;
                }

                ansList.Add(qAndAns.Value);
            }

            // Rejects the enrollment when the number of custom questions is above the required
            // answer count.
            if (count > ssRegObj.noofAnswersToReg)
            {
                message = LanguageSettings.GetLanguageValue("Error_MoreAnswersProvided", languageSettings);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps the registry "Version" key under the classes root current, using the 64-bit or
        /// 32-bit view to match the OS. It returns true when the key was created, the version was
        /// first written, or the stored version was raised. Registry errors are swallowed. The
        /// install data insert and the licence file repair below run even when the registry step
        /// fails.
        /// </summary>
        private static bool IsExpectedLicenceVersion()
        {
            bool flag = false;
            try
            {
                RegistryKey hklm;
                if (Environment.Is64BitOperatingSystem)
                {
                    hklm = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                }
                else
                {
                    hklm = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
                }

                var registryKey = hklm.OpenSubKey(@"Version", true);
                Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

                // A new key gets an encrypted timestamp as its default value, the assembly version
                // and an encrypted token count of "0".
                if (registryKey == null)
                {
                    registryKey = hklm.CreateSubKey("Version", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (registryKey != null)
                    {
                        registryKey.SetValue("", PasswordUtils.GetEncryptPasswordString(DateTime.Now.ToString(CultureInfo.InvariantCulture)));
                        registryKey.SetValue(@"version", currentVersion.ToString(), RegistryValueKind.String);
                        registryKey.SetValue(DBVariables.TokCnt, PasswordUtils.GetEncryptPasswordString("0"), RegistryValueKind.String);
                        flag = true;
                    }
                }
                else
                {
                    // A key without a token count gets an encrypted "0", without changing the
                    // flag.
                    if (registryKey.GetValue(DBVariables.TokCnt) == null)
                    {
                        registryKey.SetValue(DBVariables.TokCnt, PasswordUtils.GetEncryptPasswordString("0"), RegistryValueKind.String);
                    }

                    if (registryKey.GetValue(@"version") == null)
                    {
                        registryKey.SetValue(@"version", currentVersion.ToString(), RegistryValueKind.String);
                        flag = true;
                    }
                    else
                    {
                        Version expectedVersion;
                        if (!Version.TryParse(registryKey.GetValue(@"version").ToString(), out expectedVersion))
                        {
                            expectedVersion = new Version(4, 0);
                        }

                        // Only a newer assembly rewrites the version and resets the encrypted
                        // timestamp; an equal or older one leaves the key unchanged.
                        if (currentVersion > expectedVersion)
                        {
                            registryKey.SetValue(@"version", currentVersion.ToString(), RegistryValueKind.String);
                            registryKey.SetValue("", PasswordUtils.GetEncryptPasswordString(DateTime.Now.ToString(CultureInfo.InvariantCulture)));
                            flag = true;
                        }
                    }
                }

                registryKey.Close();
                hklm.Close();
            }
            catch (Exception)
            {
            }

            // Inserts the install-date and token-count seed row on every call.
            InsertCommonData();

            if (File.Exists(SSCommanVariables.GetLicenseFilePath))
            {
                try
                {
                    XElement licenseElement = XElement.Load(SSCommanVariables.GetLicenseFilePath);
                    // A licence file that is not in the expected XML form is treated as a single
                    // licence key. It is wrapped into a fresh Licenses document that replaces the
                    // file. Errors leave the file as it was.
                    if (!Licenses.IsValidXml(licenseElement))
                    {
                        Licenses freshLicense = new Licenses();
                        freshLicense.RegdLicenses.Add(LicenseInfo.ConvertLicKeyStrToClass(licenseElement.ToString()));
                        freshLicense.GetXmlFromInstance().Save(SSCommanVariables.GetLicenseFilePath);
                    }
                }
                catch
                {
                }
            }

            return flag;
        }

        /// <summary>
        /// Lists computer names in every domain or workgroup that the WinNT provider enumerates.
        /// The SchemaFilter limits children to computers, and entries named "Schema" are left out.
        /// </summary>
        public static List<string> GetNetworkMachines()
        {
            List<string> lstMachine = new List<string>();
            using (var domainEntry = new DirectoryEntry("WinNT:"))
            {
                foreach (DirectoryEntry item in domainEntry.Children)
                {
                    item.Children.SchemaFilter.Add("Computer");
                    foreach (DirectoryEntry machineEntry in item.Children)
                    {
                        if (machineEntry.Name != "Schema")
                        {
                            lstMachine.Add(machineEntry.Name);
                        }
                    }
                }
            }
            return lstMachine;
        }

        /// <summary>
        /// Runs the licence check, stores the status and message for the scope, replacing any
        /// cached pair, and returns the status.
        /// </summary>
        public static LicStatus CheckDomainLicense(string scopeDn, out string message)
        {
            object[] lic = new object[2];
            lic[0] = SydaVan.LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out message);
            lic[1] = message;
            DomainsLicenseStatus[scopeDn] = lic;
            return (LicStatus)lic[0];
        }

        /// <summary>
        /// Recomputes the licence for a scope and returns the status as its enum name. Removing the
        /// key first is followed by the indexer assignment, which adds the entry again.
        /// </summary>
        public static string RefreshDomainLicense(string scopeDn)
        {
            string message = string.Empty;
            object[] lic = new object[2];
            if (DomainsLicenseStatus.ContainsKey(scopeDn))
            {
                DomainsLicenseStatus.Remove(scopeDn);
            }
            lic[0] = SydaVan.LicenceUtil.IsValidTrialorLicensedVersion(scopeDn, out message);
            lic[1] = message;
            DomainsLicenseStatus[scopeDn] = lic;
            return lic[0].ToString();
        }

        /// <summary>
        /// Marks every scope cached as Valid as Expired, with the given message. Only the array
        /// contents change and no key is added or removed, so enumerating Keys while writing is
        /// allowed.
        /// </summary>
        public static void SetLicenseExpiredStatusToAll(string message)
        {
            foreach (var currentDomainKey in DomainsLicenseStatus.Keys)
            {
                LicStatus status = (LicStatus)DomainsLicenseStatus[currentDomainKey][0];
                if (status == LicStatus.Valid)
                {
                    DomainsLicenseStatus[currentDomainKey][0] = LicStatus.Expired;
                    DomainsLicenseStatus[currentDomainKey][1] = message;
                }
            }
        }

        /// <summary>
        /// Applies the token limit to a scope with a Valid licence. If the scope is not cached yet,
        /// its licence is loaded first. With no error and a count below 50, the count is increased
        /// by one. Otherwise every valid scope is set to Expired with the returned message, which
        /// may be empty. For example, a count of 49 is stored as 50; on the next call 50 is not
        /// below 50, so all scopes expire.
        /// </summary>
        public static void CheckTrailLimitation(string scopeDn)
        {
            LicStatus licstatus;

            if (!DomainsLicenseStatus.ContainsKey(scopeDn))
            {
                RefreshDomainLicense(scopeDn);
            }

            if (DomainsLicenseStatus.ContainsKey(scopeDn))
            {
                licstatus = (LicStatus)DomainsLicenseStatus[scopeDn][0];
                string message = string.Empty;

                if (licstatus == LicStatus.Valid)
                {
                    int tokenCount = SydaVan.LicenceUtil.GetTokenCount(out message);
                    if (string.IsNullOrEmpty(message) && tokenCount < 50)
                    {
                        RegisterTokenCount(tokenCount + 1);
                    }
                    else
                    {
                        SetLicenseExpiredStatusToAll(message);
                    }
                }
            }
        }

        #endregion

        #region Check Number

        /// <summary>
        /// Stores the token count, encrypted, in the registry and then in storage, but only when
        /// the "Version" key already exists. Every error, including a missing database instance, is
        /// swallowed.
        /// </summary>
        public static void RegisterTokenCount(int token)
        {
            try
            {
                RegistryKey hklm;
                if (Environment.Is64BitOperatingSystem)
                {
                    hklm = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                }
                else
                {
                    hklm = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
                }

                var registryKey = hklm.OpenSubKey(@"Version", true);
                if (registryKey != null)
                {
                    registryKey.SetValue(DBVariables.TokCnt, PasswordUtils.GetEncryptPasswordString(token.ToString()), RegistryValueKind.String);

                    // The Express edition keeps installation settings in a settings file. The
                    // first row's install date is copied unchanged, and the file is rewritten with
                    // the new encrypted count. Nothing is written when no row exists.
                    if (DbUtil.DatabaseInstance.Edition == "Express")
                    {
                        string message = string.Empty;
                        DataTable data = DMUtil.GetDataFromFile(DBVariables.InstallationSettings, out message);
                        if (data.Rows.Count > 0)
                        {
                            XElement element = new XElement("InstallationSettings");
                            XElement settings = new XElement("Item");
                            settings.Add(new XElement(DBVariables.InstDat, data.Rows[0][DBVariables.InstDat].ToString()));
                            settings.Add(new XElement(DBVariables.TokCnt, PasswordUtils.GetEncryptPasswordString(token.ToString())));
                            element.Add(settings);
                            SSCommonMethods.SaveSettings(element.ToString(), DBVariables.InstallationSettings);
                        }
                    }
                    else
                    {
                        // Other editions update the count column on every row of the installation
                        // settings table. Single quotes in the encrypted text are doubled to keep
                        // the SQL literal intact.
                        string sql = string.Format("Update {0} Set {1} = '{2}'", DBVariables.InstallationSettings, DBVariables.TokCnt, PasswordUtils.GetEncryptPasswordString(token.ToString()).Replace("'", "''"));

                        DbUtil.ExecuteCustomQuery(sql);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Statistics Report Methonds

        /// <summary>
        /// Builds one StatisticsData for each home heading, in the dictionary's key order. The
        /// headings at positions 1 and 3 hold per-action counts. All others hold daily counts for
        /// the last 10 days, from nine days ago through today, keyed by the short date in the
        /// current culture. At least four headings are needed, or the index at position 3 throws.
        /// message ends up holding the result of the last audit lookup.
        /// </summary>
        public static List<StatisticsData> GetAllStatisticsData(string scopeDn, out string message)
        {
            message = string.Empty;
            List<StatisticsData> statisticsDataList = new List<StatisticsData>();

            foreach (KeyValuePair<string, string> heading in SSCommonClasses.HomeStatisticsHeadings)
            {
                StatisticsData statisticsData = new StatisticsData();
                DataTable auditDataTable = SydaVan.TokenManagement.GetStaticData(scopeDn, heading.Key, out message);
                statisticsData.Name = heading.Key;
                statisticsData.Title = heading.Value;
                statisticsData.UpdatedTime = DateTime.Now.ToString();

                // Because || short-circuits, position 3 is read only when the key is not the one
                // at position 1.
                if (heading.Key.Equals(SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[1])
                                    || heading.Key.Equals(SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[3]))
                {
                    foreach (string action in Enum.GetNames(typeof(SSActions)))
                    {
                        SSActions ssAction = (SSActions)Enum.Parse(typeof(SSActions), action);

                        switch (ssAction)
                        {
                            case SSActions.ResetPassword:
                            case SSActions.UnlockUser:
                            case SSActions.EnrollSelfService:
                                statisticsData.Values[ssAction.ToString()] = StatisticsData.GetActionsCount(auditDataTable, ssAction);
                                break;
                            // ChangePassword is counted only for the heading at position 1.
                            case SSActions.ChangePassword:
                                if (heading.Key.Equals(SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[1]))
                                {
                                    statisticsData.Values[ssAction.ToString()] = StatisticsData.GetActionsCount(auditDataTable, ssAction);
                                }
                                break;
                            case SSActions.SynchronizePasswords:
                                if (heading.Key.Equals(SSCommonClasses.HomeStatisticsHeadings.Keys.ToList()[3]))
                                {
                                    // At position 3 the synchronisation count is stored under the
                                    // label "Change Password", which is separate from the
                                    // "ChangePassword" key used at position 1.
                                    statisticsData.Values["Change Password"] = StatisticsData.GetActionsCount(auditDataTable, ssAction);
                                }

                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    for (int i = -9; i <= 0; i++)
                    {
                        DateTime date = DateTime.Now.AddDays(i);
                        statisticsData.Values[date.ToShortDateString()] = StatisticsData.GetDateCount(auditDataTable, date);
                    }
                }

                statisticsDataList.Add(statisticsData);
            }

            return statisticsDataList;
        }



        /// <summary>
        /// Loads audit rows for the filters and narrows them by the scope's help desk roles when
        /// reportType is "User", or by role otherwise. The shape of the result depends on the
        /// filters. With no dates, all statuses and all actions, it counts per action. With no
        /// dates, all statuses and one action, it counts per status. Otherwise it gives a total or
        /// counts per day.
        /// </summary>
        public static Dictionary<string, int> StatisticReportData(string scopeDn, string reportType, SSActions action, SSStatus status, DateTime? startDate, DateTime? endDate, out string message)
        {
            message = string.Empty;
            Dictionary<string, int> dataList = new Dictionary<string, int>();

            DataTable actionDataTable = SydaVan.AuditManagement.GetStatisticsReports(action, status, startDate, endDate, scopeDn, out message);
            if (reportType == "User")
            {
                actionDataTable = HelpDeskReports.HelpDeskReportFilter.FilterRowsByHelpDeskRoles(GetScopeMgmtInstance(scopeDn), actionDataTable, out message);
            }
            else
            {
                actionDataTable = HelpDeskReports.HelpDeskReportFilter.FilterRowsByRole(GetScopeMgmtInstance(scopeDn), actionDataTable, out message);
            }

            if (!startDate.HasValue && !endDate.HasValue && status == SSStatus.All && action == SSActions.All)
            {
                foreach (string name in Enum.GetNames(typeof(SSActions)))
                {
                    SSActions ssAction = (SSActions)Enum.Parse(typeof(SSActions), name);
                    switch (ssAction)
                    {
                        // These actions, and the All value itself, are left out of the per-action
                        // breakdown.
                        case SSActions.EmailNotificationSend:
                        case SSActions.UnEnrollSelfService:
                        case SSActions.All:
                            break;
                        case SSActions.SynchronizePasswords:
                            // Synchronisation is reported under "Change Password", while
                            // ChangePassword keeps its own enum-name key.
                            dataList["Change Password"] = StatisticsData.GetActionsCount(actionDataTable, ssAction);
                            break;
                        default:
                            dataList[ssAction.ToString()] = StatisticsData.GetActionsCount(actionDataTable, ssAction);
                            break;
                    }
                }
            }

            else if (!startDate.HasValue && !endDate.HasValue && status == SSStatus.All)
            {
                string[] statusList = Enum.GetNames(typeof(SSStatus));
                foreach (string currentStatus in statusList)
                {
                    SSStatus ssStatus = (SSStatus)Enum.Parse(typeof(SSStatus), currentStatus);
                    // Only the listed actions produce status buckets; any other single action
                    // returns an empty dictionary.
                    switch (action)
                    {
                        case SSActions.SynchronizePasswords:
                        case SSActions.UnSynchronizePasswords:
                            // Synchronisation actions report only the Success and ActionFailed
                            // counts.
                            if (ssStatus == SSStatus.Success || ssStatus == SSStatus.ActionFailed)
                            {
                                dataList[ssStatus.ToString()] = StatisticsData.GetStatusCount(actionDataTable, ssStatus);
                            }
                            break;
                        case SSActions.ResetPassword:
                        case SSActions.UnlockUser:
                        case SSActions.EnrollSelfService:
                        case SSActions.ChangePassword:
                            // These actions report every status except All and the Creation, Reset
                            // and Set success values.
                            if (ssStatus != SSStatus.All && ssStatus != SSStatus.CreationSuccess && ssStatus != SSStatus.ResetSuccess && ssStatus != SSStatus.SetSuccess)
                            {
                                dataList[ssStatus.ToString()] = StatisticsData.GetStatusCount(actionDataTable, ssStatus);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            else
            {
                if (!startDate.HasValue && !endDate.HasValue)
                {
                    // With no dates but a specific status, the result is a single total keyed by
                    // the status name.
                    dataList[status.ToString()] = actionDataTable.Rows.Count;
                }

                else if (startDate.HasValue == endDate.HasValue && startDate == endDate && startDate.HasValue && endDate.HasValue)
                {
                    // Equal start and end values give one total keyed by that day.
                    dataList[startDate.Value.ToShortDateString()] = actionDataTable.Rows.Count;
                }

                else if (startDate.HasValue && endDate.HasValue)
                {

                    // Days counts only whole days. For example, a start at 10:00 and an end at
                    // 09:00 two days later differ by 1 day 23 hours, so Days is 1 and only the
                    // first two days get entries. When only one of the two dates is set, no branch
                    // matches and the result is empty.
                    int days = (endDate.Value - startDate.Value).Days;

                    for (int i = 0; i <= days; i++)
                    {
                        // Each step starts from midnight of the start date, so the time of day of
                        // the start does not shift the buckets.
                        DateTime currentDate = startDate.Value.Date.AddDays(i);
                        dataList[currentDate.ToShortDateString()] = StatisticsData.GetDateCount(actionDataTable, currentDate);
                    }

                }
            }

            return dataList;
        }



        #endregion

        /// <summary>
        /// Uses the same assembly version that IsExpectedLicenceVersion writes to the registry.
        /// </summary>
        public static Version ServiceVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Reloads the domain settings on every call and compares scope names case-insensitively by
        /// lowercasing both. Any exception, including a null name, returns false with the exception
        /// text in message.
        /// </summary>
        public static bool CheckScopeNameExist(string scopeName, out string message)
        {
            bool retVal = false;
            try
            {
                message = string.Empty;

                foreach (ScopeManagement scopeMgmt in DomainSettings.Load().Scopes)
                {
                    if (scopeMgmt.ScopeName.ToLower().Equals(scopeName.ToLower()))
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Reports true only when the saved database settings name exactly "Enterprise" as the
        /// edition; missing or empty settings give false.
        /// </summary>
        private static bool HasSqlEnterpriseEdition()
        {
            string databaseSettings = SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName);
            if (string.IsNullOrEmpty(databaseSettings))
            {
                return false;
            }

            DBManagement database = DBManagement.GetInstanceFromXmlString(databaseSettings);
            return database.Edition == "Enterprise";
        }

        /// <summary>
        /// For an Enterprise-configured database, copies five tables into file storage and then
        /// saves cleared database settings. Because the edition is saved as empty,
        /// HasSqlEnterpriseEdition is false afterwards and the export does not run again.
        /// </summary>
        public static void CompactToFileSystem()
        {
            if (HasSqlEnterpriseEdition())
            {
                var databaseSettings = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
                string[] settingFilesList = { DBVariables.auditData, DBVariables.enrollData, DBVariables.tokenData, DBVariables.InstallationSettings, DBVariables.ginaData };

                foreach (var fileName in settingFilesList)
                {
                    ExportTablesToFiles(fileName);
                }

                databaseSettings.DatabaseName = "";
                databaseSettings.IsLocal = false;
                databaseSettings.Message = "";
                databaseSettings.Size = "";
                databaseSettings.SqlInstance = "";
                databaseSettings.Status = false;
                databaseSettings.Edition = "";
                SSCommonMethods.SaveSettings(databaseSettings.GetXmlStringFromInstance(), SSCommanVariables.DatabaseSettingsFileName);
            }
        }

        /// <summary>
        /// Copies one table row by row into file storage. Each row becomes a map that holds "Key"
        /// set to the table name plus every column as a string. The first failure stops the
        /// remaining rows without any report.
        /// </summary>
        private static void ExportTablesToFiles(string fileName)
        {
            try
            {
                // Brackets quote the table name, and any ] inside it is doubled so the name stays
                // one identifier.
                DataTable dtToConvert = DMUtil.GetDataTable(string.Format("SELECT * From [{0}]", fileName.Replace("]", "]]")));

                string message = string.Empty;
                foreach (DataRow dataRow in dtToConvert.Rows)
                {
                    Dictionary<string, string> datatoInsert = new Dictionary<string, string>();
                    datatoInsert["Key"] = fileName;
                    foreach (DataColumn dataColumn in dtToConvert.Columns)
                    {
                        // A DBNull column value becomes an empty string through ToString.
                        datatoInsert[dataColumn.ColumnName] = dataRow[dataColumn.ColumnName].ToString();
                    }

                    // The table name is matched against the known names case-insensitively. A name
                    // that matches none of them exports nothing.
                    string tableKey = fileName.ToLower();
                    if (tableKey == DBVariables.auditData.ToLower())
                    {
                        DMUtil.InsertFileSystem(DBVariables.auditData, datatoInsert, out message);
                    }
                    else if (tableKey == DBVariables.enrollData.ToLower())
                    {
                        DMUtil.InsertFileSystem(DBVariables.enrollData, datatoInsert, out message);
                    }
                    else if (tableKey == DBVariables.ginaData.ToLower())
                    {
                        DMUtil.InsertFileSystem(DBVariables.ginaData, datatoInsert, out message);
                    }
                    else if (tableKey == DBVariables.InstallationSettings.ToLower())
                    {
                        DMUtil.InsertFileSystem(DBVariables.InstallationSettings, datatoInsert, out message);
                    }
                    else if (tableKey == DBVariables.tokenData.ToLower())
                    {
                        DMUtil.InsertFileSystem(DBVariables.tokenData, datatoInsert, out message);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
