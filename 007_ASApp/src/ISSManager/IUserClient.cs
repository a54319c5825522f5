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
        SSSelfService GetSelfServiceSettings(string scopeDn);

        #endregion

        #region Enrolment

        [OperationContract]
        List<string> GetEntrollInfo(string username, string scopeDn, string language, out string regMessage);

        [OperationContract]
        bool SaveEnroll(string userName, string computerName, DateTime time, string data, ClientInterface interfaceType, AuthorizationType entrollType, bool isRegistered, string scopeDn, bool selfservice, string language, out string message);

        #endregion

        #region Change password

        [OperationContract]
        bool ChangePassword(string userName, string scopeDn, ClientInterface intrefaceType, string computerName, string currentPassword, string newPassword, string language, out string message);

        #endregion

        #region Profile

        [OperationContract]
        string LoadTemplateWithValues(string username, string scopeDn, out string message);

        [OperationContract]
        string UpdateObject(string username, Dictionary<string, object> objData, string updateMode, string scopeDn, out string message, AuditType auditType, string computerName, ClientInterface interfaceType, SSActions action, DateTime time, out bool success, string language);

        #endregion
    }
}
