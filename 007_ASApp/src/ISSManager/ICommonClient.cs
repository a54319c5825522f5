using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using GeneralLib.DesktopControls;
using SelfServiceComman;

namespace ISSManager
{
    /// <summary>
    /// Service operations open to every caller (endpoint AuthorizationType.Common)
    /// </summary>
    [ServiceContract]
    public interface ICommonClient
    {
        #region Sign-in

        [OperationContract]
        Dictionary<string, string> LoadConfiguredDomainsXml();

        [OperationContract]
        bool CheckUserStatus(string userName, string password, string scopeDn, out string message);

        #endregion

        #region ICommonClient Members

        [OperationContract]
        bool AllSettingsConfigured(out MissingConfiguration missingConfig);

        [OperationContract]
        bool DataBaseConfigured();

        [OperationContract]
        bool CheckRequestStatus(string scopeDn, string username, int tokenid, string language, out SSActions action, out SSStatus status, out string message);

        [OperationContract]
        string ServiceVersion();

        [OperationContract]
        void RefreshDBManagement();

        [OperationContract]
        DataTable GetAllComputers(string scopeDn, string scope);

        [OperationContract]
        bool GinaInstallation(string machineName, string clientUrl, string customTxt, string scopeDn, string installedBy, string installedFrom, bool isInstallation, out string message);

        [OperationContract]
        bool SaveSettings(string settingString, string fileName);

        [OperationContract]
        List<string> LoadSchemaAttributes(string scope, ObjectType type, out string message);

        [OperationContract(Name = "GetADobjProperties")]
        DataTable GetADobjProperties(string scope, ObjectType objectType, string keyword, string scopeDn);

        [OperationContract(Name = "GetADobjPropertiesWithCount")]
        DataTable GetADobjProperties(string scopeDN, ObjectType objectType, string keyword, string managedScope, string language, out string message);

        [OperationContract]
        List<string> GetOUAndContainerObjPropertiesFromDN(string distinguishedName, string scopeDn);

        [OperationContract]
        string GetConnectedDC(string scopeDn, out string message);

        [OperationContract]
        string GetScopeManagement(string scopeDn);

        [OperationContract]
        string LoadMacroSettings(bool isNotify, string domain);

        [OperationContract]
        bool SaveMacroSettings(bool isNotify, string domain, string xmlString, out string message);

        #endregion

        #region Forgot password, unlock and find logon name (users who cannot sign in)

        [OperationContract]
        void FrontControlVisibility(string scopeDn, out bool reset, out bool unlock, out bool changepassword, out bool updateprofile, out bool history, out bool findlogonname, out bool checkrequest);

        [OperationContract]
        bool ActionVisibilty(string scopeDn, SSActions action, string language, out string message);

        [OperationContract]
        void BeforeResetOrUnlockInit(string username, string scopeDn, string computerName, ClientInterface interfaceType, SSActions action, out int token, out SelfServiceComman.State state, out bool hasSelfsevice, string language, out string message);

        [OperationContract]
        int GetResetUnlockQuestionSteps(string domain, out SelfServiceComman.State state, out int trytime, out int locktime);

        [OperationContract]
        string GetRegisterdQuestion(int token, string username, out string message);

        [OperationContract]
        bool IsValidAnswer(int token, string username, string domain, string question, string answer, string language, out string message);

        [OperationContract]
        bool SendMailVerificationCode(int token, out string message, string language);

        [OperationContract]
        bool IsValidCode(int token, string code);

        [OperationContract]
        SSPasswordResetSettings GetPasswordResetSettings(string userName, string scopeDn, ClientInterface clientInterface, SSActions action, string language, out int pwdMinimumLength, out string message);

        [OperationContract]
        string GetRandomPassword(int minimumLength);

        [OperationContract]
        bool ResetPassword(int token, string username, bool isChangeNextlogon, bool enable, bool unlock, string password, AuditType auditType, string data, out string message);

        [OperationContract]
        bool Unlock(int token, string username, AuditType auditType, string data, out string message);

        [OperationContract]
        bool FindUserLogonName(string scopeDn, string attrValue, ClientInterface clinetinterface, string computername, string language, out string message);

        [OperationContract]
        string SearchLdapName(string domain);

        #endregion

        #region Audit

        [OperationContract]
        bool SaveAudit(string userName, string computerName, System.DateTime time, ClientInterface interfaceType, AuditType auditType, SSActions action, SSStatus status, int token, string domainName, string message);

        #endregion
    }
}
