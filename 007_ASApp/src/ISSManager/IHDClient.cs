using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using GeneralLib.ADUtil;
using SelfServiceComman;
using SydaVan;

namespace ISSManager
{
    /// <summary>
    /// Service operations for help-desk members (endpoint AuthorizationType.HelpDesk), opened after CheckUserStatus
    /// </summary>
    [ServiceContract]
    public interface IHDClient
    {
        #region IHDClient Members

        [OperationContract]
        void BeforeResetOrUnlockInit(string username, string scopeDn, string computerName, ClientInterface interfaceType, SSActions action, out int token, out SelfServiceComman.State state, out bool hasSelfsevice, string language, out string message);

        [OperationContract]
        int GetResetUnlockQuestionSteps(string domain, out SelfServiceComman.State state, out int trytime, out int locktime);

        [OperationContract]
        string GetLocalDomainSetting();

        [OperationContract]
        bool CheckScopeStatus(string scopeDn, out string message);

        #endregion

        #region Sign-in and rights

        [OperationContract]
        bool LoginHelpDesk(string userName, string password, string scopeDn, out string message);

        [OperationContract]
        bool IsValidHelpDesk(string userName, string password, string scopeDn, ClientInterface clientUI, string clientMachine, out string message, out LicStatus licStatus);

        [OperationContract]
        bool HDHasPermission(string helpdeskName, string userName, string scopeDn, out string message);

        [OperationContract]
        void HDControlVisibility(string scopeDn, out bool reset, out bool unlock, out bool updateprofile, out bool other);

        [OperationContract]
        HDMgr GetHelpDeskSettings(string username, string scopeDn);

        #endregion

        #region Requests

        [OperationContract]
        int HDPasswordResetInit(string userName, string scopeDn, string helpDesk, ClientInterface clientUI, string clientMachine, out string passwordInfo, out string message);

        [OperationContract]
        bool HDPasswordReset(string userName, string scopeDn, int token, bool enable, bool unlock, string password, PasswordChangeOptions passwordOption, out string message);

        [OperationContract]
        bool HDProcessRequest(int tokenId, string domainName, string helpDesk, ClientInterface clientUI, string clientMachine, SSStatus status, string message);

        [OperationContract]
        bool HDProcessResetRequest(TokenManagement tokenManagement, bool isChangeNextlogon, bool unlock, bool enable, string password, out string message);

        [OperationContract]
        bool HDProcessUnlockRequest(TokenManagement tokenManagement, out string message);

        [OperationContract]
        bool HDProcessUnlock(string helpDesk, string computerName, string username, string scopeDn, ClientInterface clientInterface, out string message);

        [OperationContract]
        string HDProcessUpdateRequest(AttributeUpdationMode updateMode, TokenManagement tokenManagement, out string message);

        [OperationContract]
        TokenManagement GetTokenObjectByToken(int token);

        [OperationContract]
        string GetTokenMessage(int token);

        [OperationContract]
        bool UpdateToken(int token, SSStatus status, ClientInterface approvalInterface, string data, DateTime? approvalTime, string approvalComputer, string approvalBy, string message);

        [OperationContract]
        Dictionary<string, object[]> GetUpdateProfileData(int token);

        [OperationContract]
        Dictionary<string, string> GetOtherRequestData(int token);

        [OperationContract]
        string GetUserLogonName(string userDn, string scopeDn, out string message);

        #endregion

        #region Profile

        [OperationContract]
        string HDLoadTemplateWithValues(string helpdesk, string username, string scopeDn, out string message);

        [OperationContract]
        string HDUpdateObject(string helpdesk, string username, Dictionary<string, object> objData, string updateMode, string domainName, string computerName, ClientInterface interfaceType, out string message);

        #endregion

        #region Reports

        [OperationContract]
        DataTable GetHelpDeskProcessReports(string helpDesk, string scopeDn, SSActions action, SSStatus status, DateTime? from, DateTime? to, out string message);

        [OperationContract]
        DataTable GetHelpDeskNotifyReports(string helpDesk, string scopeDn, DateTime lastNotifyTime, out string message);

        #endregion
    }
}
