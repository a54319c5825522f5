/*
 * Exposes role settings, activity reports, license handling, client-agent status and account
 * settings as service operations of ASNSSManager. Most methods hand the work to helper classes
 * such as ADCommonMethods, ServiceHelperUtil, AuditManagement and LicenceUtil, and catch every
 * exception, returning a fallback instead: an empty collection, false, empty string or
 * LicStatus.Invalid. DBStatus is the one method that passes a failure on, as a typed fault. Role
 * and account settings are stored as XML under a folder named after the scope.
 * LoadDomainSettingsWithRoles and SaveAccountSettings also write to static state
 * (DomainSettings.ConfiguredScopes and AuthorizationManager.accountManagement) that other code can
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using ISSManager;
using SelfServiceComman;
using StorageUtil;
using ADLibrary;
using GeneralLib;
using SydaVan;
using System.Data;
using System.Xml.Linq;

namespace CalneVan
{
    public partial class ASNSSManager : IHDClient, IAdminClient, IUserClient, ICommonClient
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetObjectGuidFromDn(List<string> userdnlist, string domain)
        {
            // Starts empty so a failed lookup returns an empty dictionary rather than null.
            Dictionary<string, string> userDict = new Dictionary<string, string>();
            try
            {
                userDict = ADCommonMethods.GetObjectGuidFromDn(userdnlist, domain);
            }
            catch
            {
            }
            return userDict;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetDefaultNotifyMacros()
        {
            Dictionary<string, string> macrosSupported = new Dictionary<string, string>();
            try
            {
                // Returns the shared MacroSettings field itself; the empty dictionary is used only
                // if reading it throws.
                return MacroSettings.defNotifyMacros;
            }
            catch
            {
            }
            return macrosSupported;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetDNFromObjectGuidForHD(List<string> moList, List<string> hdList, out Dictionary<string, string> hdDictn, string domain)
        {
            Dictionary<string, string> moDnDict = new Dictionary<string, string>();
            hdDictn = new Dictionary<string, string>();
            try
            {
                // The helper-desk list is resolved first, so if the second lookup throws, hdDictn
                // keeps its result while the returned dictionary stays empty; if the first throws,
                // both are empty.
                hdDictn = ADCommonMethods.GetDNFromObjectGuid(hdList, domain);
                moDnDict = ADCommonMethods.GetDNFromObjectGuid(moList, domain);
            }
            catch
            {
            }
            return moDnDict;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetObjectGuidFromDnForHD(List<string> moList, List<string> hdList, out Dictionary<string, string> hdDictn, string domain)
        {
            Dictionary<string, string> moGuidDict = new Dictionary<string, string>();
            hdDictn = new Dictionary<string, string>();
            try
            {
                // Same order as GetDNFromObjectGuidForHD: a failure on moList still leaves hdDictn
                // filled.
                hdDictn = ADCommonMethods.GetObjectGuidFromDn(hdList, domain);
                moGuidDict = ADCommonMethods.GetObjectGuidFromDn(moList, domain);
            }
            catch
            {
            }
            return moGuidDict;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsExistLanguage(string language)
        {
            try
            {
                // Only specific cultures are searched, so a neutral name such as "en" gives false
                // while "en-US" or "en-us" gives true; a null language matches nothing and gives
                // false.
                return System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures)
                               .Any(culture => String.Equals(culture.Name, language, StringComparison.InvariantCultureIgnoreCase));
            }
            catch
            {
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveRoleSettings(string roleManagement, string domain)
        {

            bool status = false;
            try
            {
                // The incoming XML is turned into a RoleManagement object so user lists can be
                // rewritten before storage.
                RoleManagement objRoleManagement = (RoleManagement)StorageUtil.XmlUtil.Deserialize(roleManagement);
                try
                {
                    foreach (var role in objRoleManagement.RoleList)
                    {
                        // Only roles typed "User" have their Users rewritten; other role types are
                        // stored unchanged.
                        if (role.Type == "User")
                        {
                            // Users is replaced by the Values of the dictionary from
                            // GetObjectGuidFromDn, so the stored list holds whatever values that
                            // lookup returns, in the dictionary's order.
                            role.Users = ADCommonMethods.GetObjectGuidFromDn(role.Users, domain).Values.ToList<string>();
                        }
                    }
                }
                catch
                {
                    // Any failure while converting users aborts the save, so no partly converted
                    // file is written.
                    return false;
                }
                // The file goes under a folder named after the domain; the result is whatever
                // XmlSerialize reports.
                status = StorageUtil.XmlUtil.XmlSerialize(XmlUtil.Serialize(objRoleManagement), Path.Combine(domain, SSCommanVariables.RoleSettingsFileName));
            }
            catch
            {
                return false;
            }
            return status;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LoadRoleSettings(string scopeDn)
        {
            RoleManagement roleManagement;
            string rolesXml = string.Empty;
            try
            {
                // An empty or missing file leaves rolesXml empty, which is returned as is.
                rolesXml = StorageUtil.XmlUtil.XmlDeserialize(Path.Combine(scopeDn, SSCommanVariables.RoleSettingsFileName));
                if (!string.IsNullOrEmpty(rolesXml))
                {
                    roleManagement = (RoleManagement)XmlUtil.Deserialize(rolesXml);
                    try
                    {
                        foreach (var role in roleManagement.RoleList)
                        {
                            if (role.Type == "User")
                            {
                                // LoadRoleSettings applies GetDNFromObjectGuid to Users, the
                                // inverse lookup of the one SaveRoleSettings applies.
                                role.Users = ADCommonMethods.GetDNFromObjectGuid(role.Users, scopeDn).Values.ToList<string>();
                            }
                        }
                    }
                    catch
                    {
                    }
                    // Reached even when conversion failed part way: roles converted before the
                    // failure carry the new values and later roles keep the stored ones.
                    return XmlUtil.Serialize(roleManagement);
                }
            }
            catch
            {
            }
            // If parsing the stored XML throws, the raw file text read above is returned
            // unchanged.
            return rolesXml;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LoadDomainSettingsWithRoles(out Dictionary<string, string> domainWithRoleManagementSettings)
        {
            domainWithRoleManagementSettings = new Dictionary<string, string>();
            try
            {
                // Domain settings come from one shared file, not from a scope folder.
                DomainSettings domainSettings = (DomainSettings)StorageUtil.XmlUtil.Deserialize(StorageUtil.XmlUtil.XmlDeserialize(SSCommanVariables.DomainSettingsFileName));
                foreach (ScopeManagement scopeMgmt in domainSettings.Scopes)
                {
                    // Fills the static ConfiguredScopes map by indexer, so a repeated scope name
                    // overwrites the earlier entry instead of throwing.
                    DomainSettings.ConfiguredScopes[scopeMgmt.Scope] = scopeMgmt;
                    // Each scope's role XML is loaded through LoadRoleSettings, so the out
                    // dictionary maps scope name to role XML, or to empty text where none is
                    // stored.
                    domainWithRoleManagementSettings[scopeMgmt.Scope] = this.LoadRoleSettings(scopeMgmt.Scope);
                }
                return StorageUtil.XmlUtil.Serialize(domainSettings);
            }
            catch
            {
            }
            // On failure the out dictionary keeps any scopes added before the exception, while the
            // returned text is empty.
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetSelfServiceReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn)
        {
            try
            {
                // The scope lookup runs first; if it throws, the named empty fallback table is
                // returned.
                GeneralLib.ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // The three report methods differ only in the Features value passed here and the
                // name of the fallback table.
                return AuditManagement.GetAdminReports(action, status, dateFrom, dateTo, scopeDn, SelfServiceComman.Features.SelfService);
            }
            catch
            {
            }
            return new DataTable("SelfServiceActivityLogs");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetHelpDeskReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn)
        {
            try
            {
                GeneralLib.ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                return AuditManagement.GetAdminReports(action, status, dateFrom, dateTo, scopeDn, SelfServiceComman.Features.HelpDesk);
            }
            catch
            {
            }
            return new DataTable("HelpDeskActivityLogs");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetAdminReports(SSActions action, SSStatus status, DateTime? dateFrom, DateTime? dateTo, string scopeDn)
        {
            try
            {
                GeneralLib.ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                return AuditManagement.GetAdminReports(action, status, dateFrom, dateTo, scopeDn, SelfServiceComman.Features.Admin);
            }
            catch
            {
            }
            return new DataTable("AdminActivityLogs");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicStatus IsValidTrialorLicensedVersion(string scopeDn, out string licMessage)
        {
            licMessage = string.Empty;
            try
            {
                // Any exception, including one from the license check itself, yields Invalid.
                return ServiceHelperUtil.CheckDomainLicense(scopeDn,out licMessage);
            }
            catch
            {
            }
            return LicStatus.Invalid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RefreshDomainLicense(string scopeDn)     
        {
            try                                                
            {
               // An empty string signals that the refresh threw.
               return ServiceHelperUtil.RefreshDomainLicense(scopeDn);
            }
            catch
            {
            }
           return string.Empty;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicStatus IsValidLicense(string licenceInfo, out string message)
        {
            message = string.Empty;
            try
            {
                // The "as" cast gives null when the XML does not deserialize to a LicenseInfo, and
                // that null is passed to IsValidLicense as is.
                return SydaVan.LicenceUtil.IsValidLicense(XmlUtil.Deserialize(licenceInfo) as LicenseInfo, out message);
            }
            catch
            {
            }
            return LicStatus.Invalid;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetInstalledDate(out string regLic)
        {
            regLic = string.Empty;
            try
            {
                // regLic stays empty if reading the installed date throws.
                SydaVan.LicenceUtil.GetInstalledDate(out regLic);                                                                  

            }
            catch
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveLicence(string licenseInfo)
        {
            bool status = false;
            try
            {
                // Null or empty input returns false without touching the license file.
                if (!String.IsNullOrEmpty(licenseInfo))
                {
                    try
                    {
                        string licpath = SSCommanVariables.GetLicenseFilePath;

                        // The cast throws if the text does not deserialize to an XElement, leaving
                        // status false.
                        XElement licXml = (XElement)XmlUtil.Deserialize(licenseInfo);

                        // The license path is passed by ref to the serializer.
                        StorageUtil.XmlUtil.Serialize<XElement>(licXml, ref licpath);
                        // Set only after the write returns without an exception.
                        status = true;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return status;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLicenseInfo()
        {
            string message;
            string regLic = string.Empty;
            try
            {
                string licpath = SSCommanVariables.GetLicenseFilePath;
                // Without a license file the method returns an empty string.
                if (File.Exists(licpath))
                {
                    // regLic first holds the file's raw XML, which is returned if the enrichment
                    // below fails.
                    regLic = StorageUtil.XmlUtil.Deserialize<XElement>(licpath).ToString();
                    if (!String.IsNullOrEmpty(regLic))
                    {
                        try
                        {
                            XElement xLicenses = (XElement)XmlUtil.Deserialize(regLic);
                            Licenses licenses = Licenses.GetLicensesFromXml(xLicenses);

                            foreach (LicenseInfo lic in licenses.RegdLicenses)
                            {
                                message = string.Empty;
                                // Each license's status is recomputed from its ScopeDn at read
                                // time, not taken from the file.
                                lic.LicStatus = SydaVan.LicenceUtil.IsValidTrialorLicensedVersion(lic.ScopeDn, out message).ToString();
                                // The license key is read from a per-scope file named
                                // LicensesXmlFileName under the ScopeDn folder.
                                licenses.RegdLicenses[licenses.RegdLicenses.IndexOf(lic)].LicKey = StorageUtil.XmlUtil.XmlDeserialize(Path.Combine(lic.ScopeDn, SSCommanVariables.LicensesXmlFileName));
                            }
                            // Rebuilds the XML with a root named Msg.LICENSES holding one
                            // converted element per license, replacing the raw file text.
                            regLic = new XElement(Msg.LICENSES, licenses.RegdLicenses.Select(l => l.ConvertClassObjToLicKeyXml())).ToString();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return regLic;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetLicInfo()
        {
            // Columns are defined before the try block, so the caller always gets this schema even
            // when no rows could be added.
            DataTable dt = new DataTable("License");
            dt.Columns.Add("ScopeDn");
            dt.Columns.Add("ProductName");
            dt.Columns.Add("Edition");
            dt.Columns.Add("NoUtilizedUsers");
            dt.Columns.Add("LicStatus");
            try
            {
                GeneralLib.DomainSettings domainSettings = (GeneralLib.DomainSettings)StorageUtil.XmlUtil.Deserialize(StorageUtil.XmlUtil.XmlDeserialize(SSCommanVariables.DomainSettingsFileName));
                foreach (GeneralLib.ScopeManagement scopeMgmt in domainSettings.Scopes)
                {
                    // Product name, edition and status are fixed text for every scope; only the
                    // user count is looked up per scope. A failure part way returns the rows added
                    // so far.
                    dt.Rows.Add(scopeMgmt.Scope, "ADSelfService Plus", "Standard", ADCommonMethods.GetObjectsCount(GeneralLib.DesktopControls.ObjectType.User, scopeMgmt), LicStatus.Valid.ToString());
                }
            }
            catch
            {
            }
            return dt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DBManagement DBStatus(out string message)
        {
            message = string.Empty;
            try
            {
                // Unlike the other methods, failures here reach the caller.
                return StorageUtil.DMUtil.DBStatus(out message);
            }
            catch (Exception ex)
            {
                // The full exception text is wrapped in a FormatFault and thrown as
                // FaultException<FormatFault>, so a WCF client receives it as a typed fault.
                FormatFault resultfault = new FormatFault();
                resultfault.AdditionalDetails = ex.ToString();
                throw new FaultException<FormatFault>(resultfault);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetGinaReports(string domainName)
        {
            try
            {
                return VerificationManagement.GetAllGinaDataByDomain(domainName);
            }
            catch
            {
            }
            // The fallback table has no columns.
            return new DataTable();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, int> StatisticsReport(string scopeDn, string reportType, SSActions action, SSStatus status, DateTime? startDate, DateTime? endDate, out string message)
        {
            message = string.Empty;
            try
            {
                return ServiceHelperUtil.StatisticReportData(scopeDn, reportType, action, status, startDate, endDate, out message);
            }
            catch
            {
            }
            // An empty dictionary signals failure; message keeps whatever the helper set before
            // throwing, or stays empty.
            return new Dictionary<string, int>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LoadLanguageSettings()
        {
            try
            {
                // Returns the stored language settings XML as raw text, or empty on failure.
                return StorageUtil.XmlUtil.XmlDeserialize(SSCommanVariables.LanguageSettingsFileName);
            }
            catch
            {
            }
            return string.Empty;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GinaManagement CheckGinaStatus(string machineName, string scopeDn, out string message)
        {
            GinaManagement ginaRes = new GinaManagement();
            message = string.Empty;
            try
            {
                // The scope lookup runs before the machine name check, so a bad scope fills
                // message with the exception even when machineName is empty.
                GeneralLib.ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                if (string.IsNullOrEmpty(machineName))
                {
                    // An empty machine name only logs and returns a new GinaManagement, with
                    // message left empty.
                    LogInvalidData();
                }
                else
                {
                    ginaRes = SydaVan.ClientInstUtil.CheckGinaStatus(machineName, scopeMgmt, out message);
                }
            }
            catch (Exception ex)
            {
                // message carries the full exception text, not just its Message.
                message = ex.ToString();
            }
            return ginaRes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetComputerName(string compuerDn, string scopeDn, out string message)
        {
            string value = string.Empty;
            message = string.Empty;
            try
            {
                GeneralLib.ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                // GetConnectedDC may set message; it is kept unless a later step throws.
                string connectedDC = ADCommonMethods.GetConnectedDC(scopeMgmt, out message);
                string adPath = string.IsNullOrEmpty(connectedDC) ? "LDAP://" + compuerDn : "LDAP://" + connectedDC + "/" + compuerDn;
                // Binds with the scope's stored username and password; the using block disposes
                // the entry.
                using (System.DirectoryServices.DirectoryEntry computerEntry = new System.DirectoryServices.DirectoryEntry(adPath, scopeMgmt.Username, scopeMgmt.Password))
                {
                    // Takes the first sAMAccountName value; if the attribute is absent the indexer
                    // throws and the method returns empty with the exception in message.
                    value = computerEntry.Properties["sAMAccountName"][0].ToString();
                }
            }
            catch (Exception e)
            {
                message = e.ToString();
            }
            return value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SaveAccountSettings(string accMgmtXml, string scopeDn, out string message)
        {
            bool status;
            try
            {
                message = string.Empty;
                // The XML is written before it is parsed, so a parse failure returns false with
                // the file already stored and the in-memory settings unchanged.
                StorageUtil.XmlUtil.XmlSerialize(accMgmtXml, Path.Combine(scopeDn, SSCommanVariables.AccMgmtSettingsFileName));
                status = true;
                AccountManagement accMgmt = (AccountManagement)XmlUtil.Deserialize(accMgmtXml);
                // Replaces the static accountManagement object, so later readers of
                // AuthorizationManager see the new settings without reloading the file.
                SydaVan.AuthorizationManager.accountManagement = accMgmt;
            }
            catch (Exception e)
            {
                // On failure message holds the full exception text and the result is false.
                message = e.ToString();
                status = false;
            }
            return status;
        }
    }
}
