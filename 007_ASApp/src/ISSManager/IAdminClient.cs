using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using SelfServiceComman;

namespace ISSManager
{
    /// <summary>
    /// Service operations for administrators (endpoint AuthorizationType.Admin), opened after CheckUserStatus
    /// </summary>
    [ServiceContract]
    public interface IAdminClient
    {
        #region IAdminClient Members

        [OperationContract]
        void FrontControlVisibility(string scopeDn, out bool reset, out bool unlock, out bool changepassword, out bool updateprofile, out bool history, out bool findlogonname, out bool checkrequest);

        #endregion

        #region Sign-in

        [OperationContract]
        bool LoginAdmin(string userName, string password, string scopeDn, out string scopeManagement, out string message);

        #endregion

        #region Scopes

        [OperationContract]
        bool CheckScopeNameExist(string scopeName, out string message);

        [OperationContract]
        bool CheckScopeStatusBeforeConfigure(string scopeManagementString, out string message);

        [OperationContract]
        bool SaveDomainSettings(string scopeManagementString, out string message);

        [OperationContract]
        void DeleteScope(string domain);

        [OperationContract]
        void CopySettingsToAllDomains(string scopeDn, string fileName, out string result);

        [OperationContract]
        void DoCopyDefaultSettingsToDomainFolder(string scopeDn, out string message);

        #endregion

        #region Settings

        [OperationContract]
        string LoadSettings(string fileName);

        [OperationContract]
        bool SaveAccountSettings(string accMgmtXml, string scopeDn, out string message);

        [OperationContract]
        List<string> GetPageSizes();

        [OperationContract]
        Dictionary<string, string> GetKeysAndValues(string language);

        [OperationContract]
        void CopyMacroSettingsToAllDomains(bool isNotify, string scope, out string result);

        [OperationContract]
        Dictionary<string, string> GetDefaultNotifyMacros();

        [OperationContract]
        string LoadLanguageSettings();

        [OperationContract]
        bool IsExistLanguage(string language);

        [OperationContract]
        string GetLanguageSettings();

        [OperationContract]
        string GetLanguageValue(string key, string language);

        [OperationContract]
        bool SaveRoleSettings(string roleManagement, string domain);

        [OperationContract]
        string LoadRoleSettings(string scopeDn);

        [OperationContract]
        string LoadDomainSettingsWithRoles(out Dictionary<string, string> domainWithRoleManagementSettings);

        #endregion

        #region Directory

        [OperationContract]
        Dictionary<string, string> GetobjectClassAndDNFormObjectGuid(List<string> objGuidlist, string domain);

        [OperationContract]
        Dictionary<string, string> GetObjectGuidFromDn(List<string> userdnlist, string domain);

        [OperationContract]
        Dictionary<string, string> GetDNFromObjectGuidForHD(List<string> moList, List<string> hdList, out Dictionary<string, string> hdDictn, string domain);

        [OperationContract]
        Dictionary<string, string> GetObjectGuidFromDnForHD(List<string> moList, List<string> hdList, out Dictionary<string, string> hdDictn, string domain);

        [OperationContract]
        string GetComputerName(string compuerDn, string scopeDn, out string message);

        #endregion

        #region Licence

        [OperationContract]
        LicStatus IsValidTrialorLicensedVersion(string scopeDn, out string licMessage);

        [OperationContract]
        string RefreshDomainLicense(string scopeDn);

        [OperationContract]
        LicStatus IsValidLicense(string licenceInfo, out string message);

        [OperationContract]
        void GetInstalledDate(out string regLic);

        [OperationContract]
        bool SaveLicence(string licenseInfo);

        [OperationContract]
        string GetLicenseInfo();

        [OperationContract]
        DataTable GetLicInfo();

        #endregion

        #region Reports and statistics

        [OperationContract]
        DataTable GetSelfServiceReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn);

        [OperationContract]
        DataTable GetHelpDeskReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn);

        [OperationContract]
        DataTable GetAdminReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn);

        [OperationContract]
        Dictionary<string, int> StatisticsReport(string scopeDn, string reportType, SSActions action, SSStatus status, DateTime? startDate, DateTime? endDate, out string message);

        [OperationContract]
        string GetHomeStatistics(string scopeDn, out string message);

        [OperationContract]
        DataTable GetGinaReports(string domainName);

        #endregion

        #region Database and clients

        [OperationContract]
        DBManagement DBStatus(out string message);

        [OperationContract]
        GinaManagement CheckGinaStatus(string machineName, string scopeDn, out string message);

        #endregion
    }
}
