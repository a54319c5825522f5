/*
 * Holds the shared names and paths of a self-service program. Fixed service and file names are
 * constants, and read-only properties build paths under the folder of the running assembly, which
 * is cached in ExeDirectory; most files sit in a ConfigFiles subfolder of it. A static constructor
 * fills a map from action enum names to lower-case action words. The statistics region builds
 * per-feature tables on first read and caches them. Each table maps an (action, status) pair to
 * localized text, grouped under a localized heading, and GetRowDisplayFilterByCategory flattens
 * one table into display rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace SelfServiceComman
{
    public class SSCommanVariables
    {
        #region Windows services related
        /// <summary>
        /// Name of the installed Windows service; ServiceName further down repeats this value, so
        /// both change together.
        /// </summary>
        public const string WindowsServiceName = "GardaLinPasswordManagerService";
        public const string WindowsServiceDisplayName = "GardaLin Active Directory Self Service";

        /// <summary>
        /// Service names of the SQL Server default instance and of the SQLEXPRESS named instance; a
        /// named instance runs as a service whose name carries the MSSQL$ prefix.
        /// </summary>
        public const string WindowsSQLServiceName = "MSSQLSERVER";
        public const string WindowsSQLExpressServiceName = "MSSQL$SQLEXPRESS";
        public const string WindowsSQLServiceDisplayName = "SQL Server (MSSQLSERVER)";
        public const string WindowsServiceExecutable = "GardaLinPMService.exe";
        #endregion

        #region Default File support Related
        public static readonly string CompanyName = "ExampleCo";
        public static readonly string ApplicationName = "GardaLinPasswordManagerService";
        public static readonly string ProductName = "GardaLin Password Manager";
        public static readonly string InstalledDate;
        public static readonly string Theme;
        /// <summary>
        /// Holds the same text as SearchSettingsFileName below; changing one of them does not
        /// change the other.
        /// </summary>
        public const string SearchSettingsXmlFileName = "SearchSettings.xml";
        public const string CommonSettingsXmlFileName = "CommonSettings.xml";
        public const string ServiceSettingsXmlFileName = "ServiceSettings.xml";
        public const string PageSizeXmlName = "pagesizes.xml";
        /// <summary>
        /// Holds the same text as MailServerConfigurationFileName below, which is the one
        /// GetMailServerConfigurationFilePath resolves under the config folder.
        /// </summary>
        public const string MailConfigurationXmlFileName = "MailConfiguration.xml";
        public const string LanguageSettingsFileName = "Language.xml";
        public const string DisplaySettingsFileName = "DisplaySettings.xml";
        public const string DefaultLanguageSettingsFileName = "Default_LanguageSettings.xml";
        public const string RoleSettingsFileName = "RoleSettings.xml";
        public const string DatabaseSettingsFileName = "DatabaseSettings.xml";
        public const string AutoCompletionFileName = "AutoCompletionContent.xml";
        public const string SQLCompactDatabaseCreatorExe = "CompactDBCreator.exe";
        public const string HomeStatisticsXmlFile = "HomeStatistics.xml";
        public const string WebserviceSettingsXmlFile = "WebserviceSettings.xml";

        public const string GardaLinPMPreLogonClient = "GardaLin Password Manager Pre-Logon Client";

        public const string GardaLinPMInstaller = "GardaLin Password Manager Installer";
        public const string GardaLinPMWebComponents = "GardaLin Password Manager Web Components";

        public const string AuditXml = "auditdata.xml";
        public const string InstallationSettingsXml = "entrydata.xml";
        public const string TokenXml = "tokendata.xml";
        public const string EnrollXml = "enrolldata.xml";
        public const string GINAXml = "ginadata.xml";
        public const string VerficationXml = "verificationdata.xml";

        public const string GardaLinPMPreLogonClientExeName = "GardaLinPMPreLogonClient.exe";

        public const string GardaLinPMInstallerDirectory = "GardaLinPasswordManagerInstaller";
        public const string ASNSpliter = "$EQS";
        public const string DefaultMailAttr = "<<mail>>";

        /// <summary>
        /// Cache for GetExeDirectory; it stays empty until that property is first read.
        /// </summary>
        private static string ExeDirectory = "";
        #endregion

        #region Get Common Settings
        /// <summary>
        /// Keyed by the enum member's name as ToString returns it, for example "NotifyMailSend",
        /// with the default case-sensitive comparer, so a lookup by "notifymailsend" finds nothing.
        /// </summary>
        public static Dictionary<string, string> ActionToString = null;

        /// <summary>
        /// Runs once, before any static member of the class is first used, so ActionToString is
        /// filled before any caller can read it.
        /// </summary>
        static SSCommanVariables()
        {
            ActionToString = new Dictionary<string, string>();
            // Example: SSActions.ChangePassword.ToString() gives "ChangePassword", which maps to
            // "changepassword"; Add throws if two entries produce the same key.
            ActionToString.Add(SSActions.ChangePassword.ToString(), "changepassword");
            ActionToString.Add(SSActions.CheckRequestStatus.ToString(), "checkRequestStatus");
            ActionToString.Add(SSActions.FindLogonName.ToString(), "findLogonName");
            ActionToString.Add(SSActions.Login.ToString(), "login");
            ActionToString.Add(SSActions.None.ToString(), "none");
            ActionToString.Add(SSActions.NotifyMailSend.ToString(), "notify mail send");
            ActionToString.Add(SSActions.Other.ToString(), "other");
            ActionToString.Add(SSActions.Register.ToString(), "register");
            ActionToString.Add(SSActions.Reset.ToString(), "reset");
            ActionToString.Add(SSActions.Unlock.ToString(), "unlock");
            ActionToString.Add(SSActions.UpdateProfile.ToString(), "updateprofile");
        }

        /// <summary>
        /// Folder of the assembly that contains this class, worked out on the first read and reused
        /// afterwards. Example: an assembly loaded from D:\App\Svc.dll gives D:\App. Every other
        /// path in this class starts from this value.
        /// </summary>
        public static string GetExeDirectory
        {
            // GetExecutingAssembly reports the assembly whose code is running, so the getter is
            // kept out of inlining to stay a frame of this assembly.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Because the test is IsNullOrEmpty, a lookup that yields null or an empty string
                // is not cached, and the next read tries again.
                if (string.IsNullOrEmpty(ExeDirectory))
                {
                    ExeDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
                return ExeDirectory;
            }
        }

        public static readonly string ConfigDirName = "ConfigFiles";
        /// <summary>
        /// Example: with the exe folder D:\App this gives D:\App\ConfigFiles, the base folder for
        /// most of the paths below.
        /// </summary>
        public static string GetConfigDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetExeDirectory, ConfigDirName); }
        }

        public static readonly string DomainSettingsFileName = "DomainSettings.xml";
        /// <summary>
        /// Example: D:\App\ConfigFiles\DomainSettings.xml; the path is rebuilt from
        /// GetConfigDirectory on each read.
        /// </summary>
        public static string GetDomainSettingsFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, DomainSettingsFileName); }
        }

        public static readonly string AccMgmtSettingsFileName = "AccountManagement.xml";
        /// <summary>
        /// Example: D:\App\ConfigFiles\AccountManagement.xml; AccountManagementFile below reuses
        /// the same file name for per-scope folders.
        /// </summary>
        public static string GetAccMgmtSettingsFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, AccMgmtSettingsFileName); }
        }

        public static readonly string MailServerConfigurationFileName = "MailConfiguration.xml";
        /// <summary>
        /// Resolves MailConfiguration.xml inside the config folder, for example
        /// D:\App\ConfigFiles\MailConfiguration.xml.
        /// </summary>
        public static string GetMailServerConfigurationFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, MailServerConfigurationFileName); }
        }

        public static readonly string SearchSettingsFileName = "SearchSettings.xml";
        public static string GetSearchSettingsFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, SearchSettingsFileName); }
        }

        public static readonly string ExportSettingsFileName = "ExportSettings.xml";
        public static readonly string MailContentSettingsFileName = "AutomatedMails.xml";
        /// <summary>
        /// Gives the file of the mail texts in use; GetDefaultMailContentFilePath gives the default
        /// copy that sits beside it in the same folder.
        /// </summary>
        public static string GetMailContentFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, MailContentSettingsFileName); }
        }

        public static readonly string DefaultMailContentSettingsFileName = "Default_AutomatedMails.xml";
        public static string GetDefaultMailContentFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, DefaultMailContentSettingsFileName); }
        }

        public static readonly string MacroActionsFileName = "MacroActions.xml";
        public static string GetMacroActionsFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, MacroActionsFileName); }
        }

        public static readonly string MacroMgmtFileName = "MacroManagmnt.xml";
        /// <summary>
        /// Resolves the file name exactly as it is spelled in MacroMgmtFileName, so the file on
        /// disk must carry that spelling.
        /// </summary>
        public static string GetMacroManagementFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, MacroMgmtFileName); }
        }

        public static readonly string ADObjectsCreateTemplateDirName = "ADObjectsCreateTemplates";
        /// <summary>
        /// Example: D:\App\ConfigFiles\ADObjectsCreateTemplates.
        /// </summary>
        public static string GetADObjectsCreateTemplateDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, ADObjectsCreateTemplateDirName); }
        }

        public static readonly string PropertyFilesDirName = "AttributeMappings";
        public static string GetPropertyFilesDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetConfigDirectory, PropertyFilesDirName); }
        }

        public static readonly string DefaultADObjectsCreateTemplateDirName = "DefaultADObjectsCreateTemplates";
        /// <summary>
        /// Nests one folder deeper than GetADObjectsCreateTemplateDirectory. Example:
        /// D:\App\ConfigFiles\ADObjectsCreateTemplates\DefaultADObjectsCreateTemplates.
        /// </summary>
        public static string GetDefaultADObjectsCreateTemplateDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetADObjectsCreateTemplateDirectory, DefaultADObjectsCreateTemplateDirName); }
        }

        public static readonly string DefaultPropertyFilesDirName = "AttributeMappings";
        /// <summary>
        /// The inner name matches the outer one, so the result repeats the folder name. Example:
        /// D:\App\ConfigFiles\AttributeMappings\AttributeMappings.
        /// </summary>
        public static string GetDefaultPropertyFilesDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetPropertyFilesDirectory, DefaultPropertyFilesDirName); }
        }

        /// <summary>
        /// Folder for one domain's settings, named after the domain inside the config folder.
        /// Example: "corp" gives D:\App\ConfigFiles\corp. Path.Combine throws on a null domainName,
        /// and it returns domainName unchanged when domainName is already a rooted path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDomainConfigFolder(string domainName)
        {
            return Path.Combine(GetConfigDirectory, domainName);
        }

        public static readonly string LicensesXmlFileName = "Licenses.xml";
        /// <summary>
        /// The licence file sits in the exe folder itself, not in ConfigFiles, for example
        /// D:\App\Licenses.xml.
        /// </summary>
        public static string GetLicenseFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.Combine(GetExeDirectory, LicensesXmlFileName); }
        }

        public const string ServiceName = WindowsServiceName;

        /// <summary>The product's folder (the exe folder), ending in a separator.</summary>
        public static string InstallationPath
        {
            // Example: D:\App becomes "D:\App\", so a file name can be appended straight after it
            // without adding a separator.
            get { return GetExeDirectory + Path.DirectorySeparatorChar; }
        }

        /// <summary>Files of a scope's folder, to append to the scope's name.</summary>
        public static readonly string AccountManagementFile = Path.DirectorySeparatorChar + AccMgmtSettingsFileName;
        /// <summary>
        /// Example on Windows: "\HomeStatistics.xml"; appended to a scope name "Sales" it gives
        /// "Sales\HomeStatistics.xml".
        /// </summary>
        public static readonly string StatisticsFile = Path.DirectorySeparatorChar + HomeStatisticsXmlFile;

        /// <summary>The common settings (CommonSettings.xml of the config folder).</summary>
        public static System.Xml.Linq.XElement GetAppSettings()
        {
            // Reads the file again on every call, so edits on disk show up on the next call.
            // XElement.Load throws if the file is missing or is not well-formed XML.
            return System.Xml.Linq.XElement.Load(Path.Combine(GetConfigDirectory, CommonSettingsXmlFileName));
        }
        #endregion

        #region Messages and formats
        public const string TblName = "Computers";
        public const string Success = "Success";
        public const string ExceptionOccured = "Exception occurred: ";
        /// <summary>
        /// Format string with two slots; string.Format(SettingsCopy, "X", "done") gives "Settings
        /// copied to X: done".
        /// </summary>
        public const string SettingsCopy = "Settings copied to {0}: {1}";

        // Keys of the language settings (LanguageSettings.GetLanguageValue)
        public const string StsChangedtoConfiguredLang = "STS_CHANGED_TO_CONFIGURED_LANG";
        /// <summary>
        /// Like the key above, these are lookup keys for the language settings and are not the text
        /// shown to the user.
        /// </summary>
        public const string NoObjFound = "NO_OBJ_FOUND";
        public const string NoResultFound = "NO_RESULT_FOUND";

        // Client (pre-logon) push to a remote machine: <windows folder>\Installer as \\machine\C$\...
        public const string ClientTargetFolder = "Installer";
        public const string DriveToken = ":";
        public const string ShareToken = "$";
        /// <summary>
        /// Example: string.Format(RemotePathFormat, "PC01", @"C$\Windows\Installer") gives
        /// \\PC01\C$\Windows\Installer; the "C$" part comes from replacing DriveToken with
        /// ShareToken in "C:".
        /// </summary>
        public const string RemotePathFormat = @"\\{0}\{1}";
        /// <summary>
        /// Starts with "?", so it only forms a valid query when appended to a URL that has no query
        /// string yet.
        /// </summary>
        public const string ClientUrlSuffix = "?interface=GINA";
        public const string RequestInstall = "Install";
        public const string RequestUninstall = "Uninstall";
        #endregion

        #region Statistics related
        /// <summary>
        /// Filled on the first read of FeatursDisplayNames and kept for the life of the process.
        /// </summary>
        static Dictionary<Features, string> featursDisplayNames = null;
        public static Dictionary<Features, string> FeatursDisplayNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The texts are fetched once, at the first read, so any later change in what
                // GetResXStringValue returns is not picked up. The indexer assignments overwrite
                // instead of throwing, unlike Add in the tables below.
                if (featursDisplayNames == null)
                {
                    featursDisplayNames = new Dictionary<Features, string>();
                    featursDisplayNames[Features.Admin] = ASNResourceHandler.GetResXStringValue(AllMessagesEnum.Admin);
                    featursDisplayNames[Features.Helpdesk] = ASNResourceHandler.GetResXStringValue(AllMessagesEnum.Helpdesk);
                    featursDisplayNames[Features.SelfService] = ASNResourceHandler.GetResXStringValue(AllMessagesEnum.SelfService);
                }
                return featursDisplayNames;
            }
        }

        /// <summary>
        /// Outer key is a localized group heading and inner key an (action, status) pair; the value
        /// is the localized row text. Example: SelfServiceFilter[text of LogOn][(Login, Success)]
        /// gives the text of LoggedOn. Built on first read and kept.
        /// </summary>
        static Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> selfservicefilter = null;
        public static Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> SelfServiceFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (selfservicefilter == null)
                {
                    // Outer keys are display texts, so Add throws ArgumentException if two
                    // headings resolve to the same localized string; the same holds for
                    // HelpdeskFilter and AdminFilter.
                    selfservicefilter = new Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>>();
                    var cd1 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    // Status None marks the start of an action; the log-on group has only None,
                    // Success and Failed, while reset and unlock also carry Canceled and Progress.
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.StartToLogOn));
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.LoggedOn));
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.LoginFailed));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.LogOn), cd1);

                    var cd2 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd2.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Register, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.StartToEnroll));
                    cd2.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Register, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.EnrolledSuccessfully));
                    cd2.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Register, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.EnrollmentFailed));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.Enroll), cd2);

                    var cd3 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.StartPasswordReset));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordResetSuccessfully));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordResetFailed));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Canceled), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordResetCanceled));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Progress), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordResetInProgress));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordReset), cd3);

                    var cd4 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.StartUnlockingAccount));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AccountUnlockSuccessful));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AccountUnlockFailed));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Canceled), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AccountUnlockCanceled));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Progress), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AccountUnlockInProgress));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AccountUnlock), cd4);

                    // The update-profile group is added before the change-password group, so it
                    // comes first when the table is enumerated into rows.
                    var cd6 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.StartedUpdateProfile));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AnswersUpdated));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.AnswersUpdateFailed));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.UpdateProfile), cd6);

                    var cd5 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd5.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.ChangePassword, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.StartedChangePassword));
                    cd5.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.ChangePassword, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordChanged));
                    cd5.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.ChangePassword, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.PasswordChangeFailed));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.ChangePassword), cd5);

                    var cd7 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.FindLogonName, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.RetriveLogonNameInitiate));
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.FindLogonName, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.RetriveLogonNameSuccessful));
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.FindLogonName, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.RetriveLogonNameFailed));
                    selfservicefilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.RetriveLogonName), cd7);
                }
                return selfservicefilter;
            }
        }

        /// <summary>
        /// Same shape as selfservicefilter, but with help-desk texts and extra Pending, Process and
        /// Rejected statuses; filled on the first read of HelpdeskFilter.
        /// </summary>
        static Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> helpdeskfilter = null;
        public static Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> HelpdeskFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (helpdeskfilter == null)
                {
                    helpdeskfilter = new Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>>();
                    var cd1 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    // The login group here uses the same resource keys as the single group in
                    // AdminFilter, so the two tables show the same login texts.
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcStartLogin));
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcLoginSuccessful));
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcLoginFailed));
                    helpdeskfilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcConstLogin), cd1);

                    var cd3 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcStartResetPassword));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordFailed));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Canceled), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordCanceled));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Progress), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordInprogress));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Pending), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordPending));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Process), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordProcess));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordSucessful));
                    cd3.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Reset, SSStatus.Rejected), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcResetPasswordRejected));
                    helpdeskfilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcConstResetPassword), cd3);

                    var cd4 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcStartUnlockAccount));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountFailed));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Canceled), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountCanceled));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Progress), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountInprogress));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Process), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountProcess));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Pending), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountPending));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountSucessful));
                    cd4.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Unlock, SSStatus.Rejected), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcUnlockAccountRejected));
                    helpdeskfilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcConstUnlockAccount), cd4);


                    var cd6 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcStartProfileUpdate));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcProfileUpdateFailed));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Process), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcProfileUpdateProcess));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Pending), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcProfileUpdatePending));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcProfileUpdateSuccessful));
                    cd6.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.UpdateProfile, SSStatus.Rejected), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcProfileUpdateRejected));
                    helpdeskfilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcConstUpdateProfile), cd6);

                    // The "other action" group has no Failed entry, so an (Other, Failed) pair
                    // finds no row text in this table.
                    var cd7 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Other, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcStartedOther));
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Other, SSStatus.Pending), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcOtherWait));
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Other, SSStatus.Process), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcOtherProcess));
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Other, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcOtherSuccessful));
                    cd7.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Other, SSStatus.Rejected), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcOtherRejected));
                    helpdeskfilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcConstOtherAction), cd7);

                }
                return helpdeskfilter;
            }
        }

        /// <summary>
        /// Holds a single login group whose headings and texts come from the help-desk resource
        /// keys; it is filled on the first read of AdminFilter.
        /// </summary>
        static Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> adminfilter = null;
        public static Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> AdminFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (adminfilter == null)
                {
                    adminfilter = new Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>>();
                    var cd1 = new Dictionary<KeyValuePair<SSActions, SSStatus>, string>();
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.None), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcStartLogin));
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.Success), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcLoginSuccessful));
                    cd1.Add(new KeyValuePair<SSActions, SSStatus>(SSActions.Login, SSStatus.Failed), ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcLoginFailed));
                    adminfilter.Add(ASNResourceHandler.GetResXStringValue(AllMessagesEnum.HdSelfsvcConstLogin), cd1);
                }
                return adminfilter;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<KeyValuePair<KeyValuePair<SSActions, SSStatus>, string>> GetRowDisplayFilterByCategory(Features feature)
        {
            List<KeyValuePair<KeyValuePair<SSActions, SSStatus>, string>> fileters = new List<KeyValuePair<KeyValuePair<SSActions, SSStatus>, string>>();
            // Starts as an empty table, so a feature value that matches no case below gives an
            // empty list.
            Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>> filterList = new Dictionary<string, Dictionary<KeyValuePair<SSActions, SSStatus>, string>>();

            switch (feature)
            {
                case Features.SelfService:
                    filterList = SelfServiceFilter;
                    break;

                case Features.Helpdesk:
                    filterList = HelpdeskFilter;
                    break;

                case Features.Admin:
                    filterList = AdminFilter;
                    break;
            }

            // Rows follow the enumeration order of the outer and inner dictionaries, which is the
            // order the getters added the entries.
            foreach (var item in filterList)
            {
                // Heading rows reuse the (None, None) key, so callers tell a heading from a real
                // row by that key; each group's own None entry uses its real action instead, such
                // as (Login, None).
                fileters.Add(new KeyValuePair<KeyValuePair<SSActions, SSStatus>, string>(new KeyValuePair<SSActions, SSStatus>(SSActions.None, SSStatus.None), item.Key));

                foreach (var value in item.Value)
                {
                    fileters.Add(new KeyValuePair<KeyValuePair<SSActions, SSStatus>, string>(value.Key, value.Value));
                }
            }

            return fileters;
        }
        #endregion
    }
}
