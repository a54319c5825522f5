using System;
using System.Collections.Generic;
using System.ServiceModel;
using SelfServiceComman;

namespace ISSManager
{
    /// <summary>
    /// Service operations for users (endpoint AuthorizationType.User), opened after CheckUserStatus
    /// </summary>
    [ServiceContract]
    public interface IUserClient
    {
        #region Sign-in

        [OperationContract]
        bool LoginUser(string username, string password, string computerName, ClientInterface interfaceType, string scopeDn, out string message, out bool isReguser, out bool hasSelfService, out bool isHDReqMem, out bool licStatus, string language);

        [OperationContract]
        bool ActionVisibilty(string scopeDn, SSActions action, string language, out string message);

        [OperationContract]
        SSSelfService GetSelfServiceSettings(string scopeDn);

        [OperationContract]
        SSPasswordResetSettings GetPasswordResetSettings(string userName, string scopeDn, ClientInterface clientInterface, SSActions action, string language, out int pwdMinimumLength, out string message);

        #endregion

        #region Enrolment

        [OperationContract]
        List<string> GetEntrollInfo(string username, string scopeDn, string language, out string regMessage);

        [OperationContract]
        bool SaveEnroll(string userName, string computerName, DateTime time, string data, ClientInterface interfaceType, AuthorizationType entrollType, bool isRegistered, string scopeDn, bool selfservice, string language, out string message);

        #endregion

        #region Forgot password and unlock

        [OperationContract]
        string GetRegisterdQuestion(int token, string username, out string message);

        [OperationContract]
        bool IsValidAnswer(int token, string username, string domain, string question, string answer, string language, out string message);

        [OperationContract]
        bool SendMailVerificationCode(int token, out string message, string language);

        [OperationContract]
        bool IsValidCode(int token, string code);

        [OperationContract]
        string GetRandomPassword(int minimumLength);

        [OperationContract]
        bool ResetPassword(int token, string username, bool isChangeNextlogon, bool enable, bool unlock, string password, AuditType auditType, string data, out string message);

        [OperationContract]
        bool Unlock(int token, string username, AuditType auditType, string data, out string message);

        #endregion

        #region Change password

        [OperationContract]
        bool ChangePassword(string userName, string scopeDn, ClientInterface intrefaceType, string computerName, string currentPassword, string newPassword, string language, out string message);

        #endregion

        #region Find logon name

        [OperationContract]
        bool FindUserLogonName(string scopeDn, string attrValue, ClientInterface clinetinterface, string computername, string language, out string message);

        [OperationContract]
        string SearchLdapName(string domain);

        #endregion

        #region Profile

        [OperationContract]
        string LoadTemplateWithValues(string username, string scopeDn, out string message);

        [OperationContract]
        string UpdateObject(string username, Dictionary<string, object> objData, string updateMode, string scopeDn, out string message, AuditType auditType, string computerName, ClientInterface interfaceType, SSActions action, DateTime time, out bool success, string language);

        #endregion
    }
}
